/*
 * A solid tile that pushes whatever touches it: any non-static body not tagged "MovingSpike" is
 * moved 3 units in the tile's direction on each collision. The collision handler returns false in
 * every case.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectExplore
{
    class BoostTile : SolidTile
    {
        Direction direction;

        public BoostTile(Vector2 positon, Level currentLevel, Direction direction)
            : base(positon, currentLevel)
        {
            this.direction = direction;
            // The tile joins the Object collision group and lists bullets and other Object bodies
            // as excluded, so neither of those kinds reaches the push handler.
            body.CollisionNumber = (int)CollisionNumbers.Object;
            body.NoCollisionWith.Add((int)CollisionNumbers.Bullet);
            body.NoCollisionWith.Add((int)CollisionNumbers.Object);
            body.OnCollision += OnCollision;
            body.CollideWithThisOnce = true;
            body.Tag = "BoostTile";
        }

        private bool OnCollision(CollisionBody body1, CollisionBody body2)
        {
            // This guard covers the whole direction chain below it. A direction other than the
            // four listed moves nothing. Example: direction RIGHT and a body at (100, 50) ends up
            // at (103, 50).
            if(!body2.IsStatic && body2.Tag != "MovingSpike")
            if (direction == Direction.UP)
                body2.Position = new Vector2(body2.Position.X, body2.Position.Y - 3);
            else if (direction == Direction.DOWN)
                body2.Position = new Vector2(body2.Position.X, body2.Position.Y + 3);
            else if (direction == Direction.RIGHT)
                body2.Position = new Vector2(body2.Position.X + 3, body2.Position.Y);
            else if (direction == Direction.LEFT)
                body2.Position = new Vector2(body2.Position.X - 3, body2.Position.Y);

            return false;
        }
    }
}
