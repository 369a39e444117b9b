using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// An upgrade for the green key. Used when picking up the green key piece
    /// </summary>
    class Upgrade_GREENKEY : Upgrade
    {
        #region Consructor

        public Upgrade_GREENKEY(Vector2 position, Level currentLevel)
            : base(position, currentLevel, currentLevel.ContentManager.Load<Texture2D>("Images/objects/greenkey"),
            "Green Key Found", 3.0, false)
        {
        }

        #endregion

        #region Methods

        protected override void UpgradeBool()
        {
            // The key is stored on the Level and not in the upgrade lists, so it lasts only as
            // long as this Level instance does.
            currentLevel.GreenKeyFound = true;
        }

        #endregion
    }
}
