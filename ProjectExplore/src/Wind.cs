/*
 * A wind tile that pushes bodies. Its collision handler nudges each movable, non-static body 2
 * pixels in the wind's direction, and the sprite is rotated to match that direction. MovingSpike
 * checks the "Wind" tag to ignore these tiles.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace ProjectExplore
{
    /// <summary>
    /// Wind animation.
    /// </summary>
    class Wind : ObjectBase
    {
        private Direction direction;

        public Wind(Vector2 position, Level currentLevel, Direction direction)
            : base(position, currentLevel, 16, 16)
        {
            animation = new Animation(currentLevel.ContentManager.Load<Texture2D>("Images/etc/windanimationsheet"),
                body, true, true, .05f);

            body.OnCollision += OnCollision;

            body.Tag = "Wind";

            body.CollideWithThisOnce = true;

            body.NoCollisionWith.Add((int)CollisionNumbers.Bullet);

            this.direction = direction;

            // UP keeps the default rotation of 0. The other directions turn the sprite clockwise
            // by 90, 180 or 270 degrees.
            if (direction == Direction.DOWN)
                body.Rotation = MathHelper.ToRadians(180f);

            if (direction == Direction.LEFT)
                body.Rotation = MathHelper.ToRadians(270f);

            if (direction == Direction.RIGHT)
                body.Rotation = MathHelper.ToRadians(90f);
        }

        /// <summary>
        /// Move objects.
        /// </summary>
        private bool OnCollision(CollisionBody body1, CollisionBody body2)
        {
            // Static and Unmoveable bodies, such as moving spikes, are never pushed.
            if (!body2.IsStatic && !body2.Unmoveable)
            {
                if (direction == Direction.UP)
                    body2.Position = new Vector2(body2.Position.X, body2.Position.Y - 2f);

                else if (direction == Direction.DOWN)
                    body2.Position = new Vector2(body2.Position.X, body2.Position.Y + 2f);

                else if (direction == Direction.RIGHT)
                    body2.Position = new Vector2(body2.Position.X + 2f, body2.Position.Y);

                else if (direction == Direction.LEFT)
                    body2.Position = new Vector2(body2.Position.X - 2f, body2.Position.Y);

                // Both paths return false, whether or not the other body was pushed.
                return false;
            }

            return false;
        }
    }
}
