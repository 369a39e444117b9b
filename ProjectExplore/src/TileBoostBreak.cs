using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// A breakable tile, it destroys when it comes in contact with the player boosting
    /// </summary>
    class TileBoostBreak : SolidTile
    {
        #region Variables

        private Animation animation;

        #endregion

        #region Constructor

        public TileBoostBreak(Vector2 positon, Level currentLevel) : base(positon, currentLevel)
        {
            body.OnCollision += OnCollision;
            animation = new Animation(currentLevel.ContentManager.Load<Texture2D>("Images/tiles/boostbreaktilesheet"),
                                      body, false, false, 0.10f);
        }

        #endregion

        #region Methods

        /// <summary>
        /// CollisionNumber 1 is the player. A boosting player removes the tile from the simulation
        /// and returns false, so the player is not pushed back on the frame the tile breaks.
        /// </summary>
        bool OnCollision(CollisionBody body1, CollisionBody body2)
        {
            // Body2 is always the collision tile
            // If player boosting
            if (body2.CollisionNumber == (int)CollisionNumbers.Player)
                if (body2.PlayerState == PlayerState.Boosting)
                {
                    // Set the body to not be in simulation and change the animation
                    animation.TurnAnimationOn();
                    body.InSimulation = false;
                    return false;
                }
            // Any other contact keeps the tile solid.
            return true;
        }

        #endregion
    }
}
