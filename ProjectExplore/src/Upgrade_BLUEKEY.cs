using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// An upgrade for the blue key. Used when picking up the blue key piece
    /// </summary>
    class Upgrade_BLUEKEY : Upgrade
    {
        #region Constructor

        public Upgrade_BLUEKEY(Vector2 position, Level currentLevel)
            : base(position, currentLevel, currentLevel.ContentManager.Load<Texture2D>("Images/objects/bluekey"),
            "Blue Key Found", 3.0, false)
        {
        }

        #endregion

        #region Methods

        protected override void UpgradeBool()
        {
            // The key is stored on the Level and not in the upgrade lists, so it lasts only as
            // long as this Level instance does.
            currentLevel.BlueKeyFound = true;
        }

        #endregion
    }
}
