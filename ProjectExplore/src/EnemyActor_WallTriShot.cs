#region File Description
//
// Enemy object.
// This enemy shoots forwards and to both sides from its wall
//
#endregion
using System.Linq;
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
    /// A wall train that, instead of aiming at the player, fires a fixed spread of three shots
    /// every second while still sliding along its wall. The constructor turns the wall direction
    /// into a base angle, zeroes the inherited gun's timing and sets overrideShooting, so the base
    /// EnemyAction routes to OverrideAction. Reset rebuilds the shot timer so the rhythm restarts
    /// with the enemy.
    /// </summary>
    class EnemyActor_WallTriShot : EnemyActor_WallTrain
    {
        /// <summary>
        /// Base firing angle in degrees; it stays 0 if the wall direction matches none of the four
        /// cases.
        /// </summary>
        int angle;
        Timer shootTimer;
        public EnemyActor_WallTriShot(Vector2 position, Level level)
            : base(position, level)
        {
            // Setup animation/texture
            texture = currentLevel.ContentManager.Load<Texture2D>("Images/actors/enemy_walltrishot");
            // The base constructor already built the animation; only its sheet is swapped, keeping
            // the timing it was given.
            animation.SpriteSheet = currentLevel.ContentManager.Load<Texture2D>("Images/actors/enemy_walltrishotsheet");

            // Angle of shooting (forwards and both sides)
            if (direction == Direction.DOWN)
                angle = 0;
            else if (direction == Direction.LEFT)
                angle = 90;
            else if (direction == Direction.UP)
                angle = 180;
            else if (direction == Direction.RIGHT)
                angle = 270;

            // Setup gun - default shooting turned off
            currentGun.maximumTime = 0;

            // Setup shooting pattern
            shootTimer = new Timer(1);
            // This makes the inherited EnemyAction call OverrideAction rather than ShootAtPlayer.
            overrideShooting = true;

        }

        protected override void OverrideAction(GameTime gameTime)
        {

            // Shoot every second
            if (shootTimer.UpdateTimerAndCheck(gameTime))
            {
                // Center, left, and right
                currentGun.Shoot(MathHelper.ToRadians(angle));
                // The side shots sit 45 degrees either side of the centre; with a LEFT wall, angle
                // 90 gives shots at 90, 135 and 45 degrees, each converted to radians.
                currentGun.Shoot(MathHelper.ToRadians(angle + 45));
                currentGun.Shoot(MathHelper.ToRadians(angle - 45));
            }
        }

        protected override void Reset(bool immediateRestart)
        {
            // A new timer makes the one-second pattern start from zero after a reset.
            shootTimer = new Timer(1);
            base.Reset(immediateRestart);
        }
    }
}
