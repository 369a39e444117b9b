/*
 * A spike that travels one pixel per update in a straight line, bouncing inside a rectangle the
 * level builds around it. It starts moving away from the nearest tile and turns around on leaving
 * that rectangle or hitting a body other than a bullet or wind.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace ProjectExplore
{
    /// <summary>
    /// A spike that moves back and forth within its safety rectangle.
    /// </summary>
    class MovingSpike : ObjectBase
    {
        private Direction direction;
        private Rectangle safetyRectangle;

        public MovingSpike(Vector2 position, Level level)
            : base(position, level, 16, 16)
        {
            body.Tag = "MovingSpike";

            // The spike heads the opposite way from the direction FindNearestTile returns.
            direction = ReverseDirection(currentLevel.FindNearestTile(body, false, false));

            texture = currentLevel.ContentManager.Load<Texture2D>("Images/objects/movingspike");

            /// Make the body static.
            /// Makes it so players cannot move it.
            body.IsStatic = true;
            body.Unmoveable = true;

            /// Let the spike interact with anything.
            body.CollisionNumber = (int)CollisionNumbers.Enemy;

            // The body carries the Enemy collision number and also lists Enemy in its no-collision
            // set.
            body.NoCollisionWith.Add((int)CollisionNumbers.Enemy);

            body.OnCollision += OnCollision;

            safetyRectangle = currentLevel.CreateSafetyRectangle(body, 1);

            // Each side is pulled in by 8 pixels. For example, a rectangle at (0, 0) sized 100 by
            // 50 becomes one at (8, 8) sized 84 by 34.
            safetyRectangle = new Rectangle(safetyRectangle.X + 8, safetyRectangle.Y + 8,
                safetyRectangle.Width - 16, safetyRectangle.Height - 16);

            body.UpdateRectangle();

            // If the body starts fully outside the shrunk area, it is snapped to the edge it will
            // move away from. A DOWN spike goes to the top edge and a LEFT spike to the right
            // edge, so its first steps carry it into the area.
            if (!body.Rectangle.Intersects(safetyRectangle))
            {
                if (direction == Direction.DOWN)
                    initialPosition = new Vector2(initialPosition.X, safetyRectangle.Top);

                if (direction == Direction.UP)
                    initialPosition = new Vector2(initialPosition.X, safetyRectangle.Bottom);

                if (direction == Direction.RIGHT)
                    initialPosition = new Vector2(safetyRectangle.Left, initialPosition.Y);

                if (direction == Direction.LEFT)
                    initialPosition = new Vector2(safetyRectangle.Right, initialPosition.Y);

                // Setting Position also stores the old value as the body's last position.
                body.Position = initialPosition;
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            /// Move spike back and forth within safety rectangle.
            if (body.InSimulation)
            {
                // The rectangle is rebuilt before the bounds test so that the test uses this
                // update's position.
                body.UpdateRectangle();

                // Intersects fails only once the whole 16-pixel body has left the area, so the
                // spike overhangs the shrunk edge before turning back.
                if (!body.Rectangle.Intersects(safetyRectangle))
                    direction = ReverseDirection(direction);

                if (direction == Direction.UP)
                    body.Position = new Vector2(body.Position.X, body.Position.Y - 1f);

                if (direction == Direction.DOWN)
                    body.Position = new Vector2(body.Position.X, body.Position.Y + 1f);

                if (direction == Direction.LEFT)
                    body.Position = new Vector2(body.Position.X - 1f, body.Position.Y);

                if (direction == Direction.RIGHT)
                    body.Position = new Vector2(body.Position.X + 1f, body.Position.Y);
            }
        }

        /// <summary>
        /// Bullets and wind return false and keep the spike's course. Every other body reverses it
        /// and returns true.
        /// </summary>
        private bool OnCollision(CollisionBody body1, CollisionBody body2)
        {
            /// Doesn't collide with bullets or wind particles.
            if (body2.IsBullet || body2.Tag == "Wind")
                return false;

            /// Flip direction and return true.
            direction = ReverseDirection(direction);
            return true;
        }

        /// <summary>
        /// Any value other than the four directions is returned unchanged.
        /// </summary>
        private Direction ReverseDirection(Direction direction)
        {
            /// Turn 1 direction into its opposite.
            if (direction == Direction.LEFT)
                direction = Direction.RIGHT;
            else if (direction == Direction.RIGHT)
                direction = Direction.LEFT;
            else if (direction == Direction.UP)
                direction = Direction.DOWN;
            else if (direction == Direction.DOWN)
                direction = Direction.UP;

            /// Return result.
            return direction;
        }

        /// <summary>
        /// The direction is recomputed from the nearest tile before the base reset runs.
        /// </summary>
        protected override void Reset()
        {
            direction = ReverseDirection(currentLevel.FindNearestTile(body, false, false));

            base.Reset();
        }
    }
}
