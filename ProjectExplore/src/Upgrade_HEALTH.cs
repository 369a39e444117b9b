/*
 * A health pickup recorded per level: the constructor marks it complete when the level is already
 * in healthUpgradeList, and collecting it adds the level name, which the list ignores if present.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    ///  An upgrade to have more health
    /// </summary>
    class Upgrade_HEALTH : Upgrade
    {
        #region Constructor

        public Upgrade_HEALTH(Vector2 position, Level currentLevel)
            : base(position, currentLevel, currentLevel.ContentManager.Load<Texture2D>("Images/upgrade/ser_health"),
                   "SER-HealthUp Found..\nSystem Health\nIncreased...", 3.0, false)
        {
            // If already found, it's completed
            if (currentLevel.CurrentUpgrades.healthUpgradeList.Contains(currentLevel.LevelName))
                complete = true;
        }

        #endregion

        #region Methods

        protected override void UpgradeBool()
        {
            // Add it to the list
            currentLevel.CurrentUpgrades.AddHealthUpgrades(currentLevel.LevelName);
        }

        #endregion
    }
}
