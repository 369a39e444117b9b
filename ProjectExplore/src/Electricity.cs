/*
 * Builds a fixed 16 by 16 animated object whose collision body carries the Electricity tag and the
 * negative tile collision number.
 */
#region Using Statements
#endregion

namespace ProjectExplore
{
    class Electricity : ObjectBase
    {
        public Electricity(Microsoft.Xna.Framework.Vector2 position, Level level)
            : base(position, level, 16, 16)
        {
            animation = new Animation(currentLevel.ContentManager.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Images/objects/electricanimation"), body, true, true, 0.01f);
            body.IsStatic = true;
            body.CollisionNumber = (int)CollisionNumbers.NegativeTile;
            // Neighbouring electricity bodies share this number, so they ignore each other.
            body.NoCollisionWith.Add((int)CollisionNumbers.NegativeTile);
            body.Tag = "Electricity";
        }
    }
}
