using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// A solid tile. Used for solid collision objects. Used as a base class for more advanced tiles
    /// </summary>
    class SolidTile
    {
        #region Variables

        public const int Width = 16;
        public const int Height = 16;

        // Stored locally for future reference, but not neccesary
        protected Level currentLevel;
        protected CollisionBody body;

        #endregion

        #region Properties

        public CollisionBody Body
        {
            get { return body; }
        }

        #endregion

        #region Constructor

        public SolidTile(Vector2 positon, Level currentLevel)
        {
            this.currentLevel = currentLevel;
            // Every tile is a fixed 16 by 16 body, and its CollisionNumber 9 lets other bodies
            // filter solid tiles through NoCollisionWith.
            body = new CollisionBody(currentLevel.CollisionEngine, Width, Height, positon);
            // Static so not moveable
            body.IsStatic = true;
            // All solid tiles are 9
            body.CollisionNumber = (int)CollisionNumbers.Tile;
        }

        #endregion
    }
}
