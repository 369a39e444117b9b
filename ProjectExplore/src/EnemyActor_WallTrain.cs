#region File Description
//
// Enemy object.
// This enemy will aim directly at the player
//
#endregion
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace ProjectExplore
{
    /// <summary>
    /// A wall-mounted enemy that slides along its wall toward the player's position and shoots. The
    /// constructor finds the nearest wall and records the start position. EnemyAction picks its
    /// axis of travel from whether the body is flipped, steps half a unit per call toward the
    /// player, advances the animation, then either shoots at the player or, when a subclass sets
    /// overrideShooting, calls the OverrideAction hook instead.
    /// </summary>
    class EnemyActor_WallTrain : EnemyActorBase
    {
        /// <summary>
        /// Set by subclasses to replace the aimed shot with their own pattern in OverrideAction.
        /// </summary>
        protected bool overrideShooting;
        /// <summary>
        /// Direction returned by the wall search; subclasses such as the tri-shot variant use it to
        /// orient their fire.
        /// </summary>
        protected Direction direction;

        public EnemyActor_WallTrain(Vector2 position, Level level) :
            base(position, level, 32, 18, 6, "WallTrain",level.ContentManager.Load<Texture2D>("Images/actors/enemy_walltrain"))
        {
            // Setup animation
            animation = new Animation(currentLevel.ContentManager.Load<Texture2D>("Images/actors/enemy_walltrainsheet"), body, true, true, 0.2f);

            // Setup gun
            currentGun.maximumTime = 1;

            // Find wall to attach to
            direction = currentLevel.FindNearestTile(body, false,true);
            // Recorded after the wall search, so the start position is the body's position as it
            // stands once that search has run.
            initialPosition = body.Position;
        }

        // Moves along the wall and shoots, or runs the overriding action
        protected override void EnemyAction(GameTime gameTime)
        {
            // Wall Train moves towards the position of the player, if the player is far away
            if (!body.IsFlipped)
            {
                // A 5-unit dead zone stops the body from jittering back and forth across the
                // player's X; for example, a gap of 3 leaves it still, while a gap of 10 moves it
                // 0.5 toward the player this call.
                if (Math.Abs(currentLevel.PlayerOne.Body.Position.X - body.Position.X) > 5)
                {
                    if (currentLevel.PlayerOne.Body.Position.X < body.Position.X)
                        body.Position = new Vector2(body.Position.X - 0.5f, body.Position.Y);
                    else
                        body.Position = new Vector2(body.Position.X + 0.5f, body.Position.Y);
                }
            }
            else
            {
                // A flipped body tracks the player's Y instead, with the same 5-unit dead zone and
                // 0.5 step.
                if (Math.Abs(currentLevel.PlayerOne.Body.Position.Y - body.Position.Y) > 5)
                {
                    if (currentLevel.PlayerOne.Body.Position.Y < body.Position.Y)
                        body.Position = new Vector2(body.Position.X, body.Position.Y - 0.5f);
                    else
                        body.Position = new Vector2(body.Position.X, body.Position.Y + 0.5f);
                }
            }

            // The animation is advanced here on every action call, before shooting or the override
            // runs.
            animation.Update(gameTime);
            if (!overrideShooting)
                ShootAtPlayer(currentGun);
            else
                OverrideAction(gameTime);

        }

        /// <summary>
        /// Empty by default; called every action call only while overrideShooting is true.
        /// </summary>
        protected virtual void OverrideAction(GameTime gameTime)
        {
        }
    }
}
