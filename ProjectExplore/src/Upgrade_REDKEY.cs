using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// An upgrade of the red key. Used when finding the red key piece
    /// </summary>
    class Upgrade_REDKEY : Upgrade
    {
        #region Constructor

        public Upgrade_REDKEY(Vector2 position, Level currentLevel)
            : base(position, currentLevel, currentLevel.ContentManager.Load<Texture2D>("Images/objects/redkey"),
            "Red Key Found", 3.0, false)
        {
        }

        #endregion

        #region Methods

        protected override void UpgradeBool()
        {
            // The key is stored on the Level and not in the upgrade lists, so it lasts only as
            // long as this Level instance does.
            currentLevel.RedKeyFound = true;
        }

        #endregion
    }
}
