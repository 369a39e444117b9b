using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// An upgrade for the player to have more boosting capabilities
    /// </summary>
    class Upgrade_BOOSTUP : Upgrade
    {
        #region Constructor

        public Upgrade_BOOSTUP(Vector2 position, Level currentLevel)
            : base(position, currentLevel, currentLevel.ContentManager.Load<Texture2D>("Images/upgrade/ser_boostup"),
                   "SER-BoostUp Found..\nSystem Boost Capacity\nIncreased...", 3.0, false)
        {
            // If already found, complete it
            if (currentLevel.CurrentUpgrades.boostUpgradeList.Contains(currentLevel.LevelName))
                complete = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each distinct level name adds 25 to BoostLimit. A duplicate name is ignored.
        /// </summary>
        protected override void UpgradeBool()
        {
            // Add it to the lsit
            currentLevel.CurrentUpgrades.AddBoostUpgrades(currentLevel.LevelName);
        }

        #endregion
    }
}
