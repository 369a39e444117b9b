/*
 * An enemy that hovers at a fixed 80-pixel offset on one randomly chosen side of the player,
 * sliding along that side and firing penetrating bullets. Each update rebuilds its position from
 * the player's current position, so it follows the player exactly and is never moved by physics.
 * Its body is static, and its collision handler answers true only for bullets.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace ProjectExplore
{
    class EnemyActor_Pest : EnemyActorBase
    {
        Random random;
        Direction direction;
        int switchDirection;
        int meter;

        public EnemyActor_Pest(Vector2 position, Level level)
            : base(position, level, 25, 25, 5, "Pest", level.ContentManager.Load<Texture2D>(
            "Images/actors/enemy_pest"))
        {
            this.animation = new Animation(level.ContentManager.Load<Texture2D>(
                "Images/actors/enemy_pestanimation"), body, true, true, .05f);

            currentGun.maximumTime = 2;
            currentGun.penetrates = true;

            random = new Random();

            // Next(4) yields 0 to 3, so exactly one of the four branches below sets the side.
            int d = random.Next(4);

            if (d == 0)
                direction = Direction.DOWN;
            if (d == 1)
                direction = Direction.UP;
            if (d == 2)
                direction = Direction.LEFT;
            if (d == 3)
                direction = Direction.RIGHT;

            switchDirection = 1;

            body.OnCollision += OnCollision;

            body.IsStatic = true;
        }

        protected override void EnemyAction(GameTime gameTime)
        {
            /// Move back and forth around player.
            body.UpdateRectangle();

            int range = 80;

            // meter starts at 0 and falls by one per update while switchDirection is 1.
            if (switchDirection == 1)
                meter--;
            else
                meter++;


            if (direction == Direction.DOWN)
                body.Position = new Vector2(currentLevel.PlayerOne.Body.Position.X + meter, currentLevel.PlayerOne.Body.Position.Y - range);

            if (direction == Direction.UP)
                body.Position = new Vector2(currentLevel.PlayerOne.Body.Position.X + meter, currentLevel.PlayerOne.Body.Position.Y + range);

            if (direction == Direction.LEFT)
                body.Position = new Vector2(currentLevel.PlayerOne.Body.Position.X - range, currentLevel.PlayerOne.Body.Position.Y + meter);

            if (direction == Direction.RIGHT)
                body.Position = new Vector2(currentLevel.PlayerOne.Body.Position.X + range, currentLevel.PlayerOne.Body.Position.Y + meter);

            // With meter falling from 0, the test first passes at -101 and switchDirection becomes
            // -1. meter then rises back through 0, flips again at 101, and sweeps between these
            // ends.
            if (Math.Abs(meter) > 100)
                switchDirection = -switchDirection;

            ShootAtPlayer(currentGun);
        }

        private bool OnCollision(CollisionBody body1, CollisionBody body2)
        {
            if (body2.IsBullet)
                return true;

            return false;
        }

        /// <summary>
        /// Only the sweep is restarted; the side chosen in the constructor is kept.
        /// </summary>
        protected override void Reset(bool immediateRestart)
        {
            meter = 0;
            switchDirection = 1;

            base.Reset(immediateRestart);
        }
    }
}
