/*
 * An artifact pickup numbered 1 to 3, where each number is tracked in its own per-level list in
 * CurrentUpgrades.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// An upgrade for the player to have a newly discovered artifact
    /// </summary>
    class Upgrade_ARTIFACT : Upgrade
    {
        #region Variables

        private int artifactNumber;

        #endregion

        #region Constructor

        public Upgrade_ARTIFACT(Vector2 position, Level currentLevel, int artifactNumber)
            : base(position, currentLevel, currentLevel.ContentManager.Load<Texture2D>("Images/upgrade/ser_artifact"),
                   "SER-Artifact Found...\nPower is Unknown...", 3.0, false)
        {
            // Marks the pickup complete when this level is already in the list for its number; any
            // number other than 1, 2 or 3 matches no list, so it is never pre-completed here.
            this.artifactNumber = artifactNumber;
            // If the artifact has already been found, it's already completed
            if (artifactNumber == 1)
                if (currentLevel.CurrentUpgrades.artifactOneList.Contains(currentLevel.LevelName))
                    complete = true;
            if (artifactNumber == 2)
                if (currentLevel.CurrentUpgrades.artifactTwoList.Contains(currentLevel.LevelName))
                    complete = true;
            if (artifactNumber == 3)
                if (currentLevel.CurrentUpgrades.artifactThreeList.Contains(currentLevel.LevelName))
                    complete = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Records the current level in the list for this number; other numbers record nothing, and
        /// repeats are ignored by the list.
        /// </summary>
        protected override void UpgradeBool()
        {
            // Add it to the list
            if (artifactNumber == 1)
                currentLevel.CurrentUpgrades.AddArtifactOne(currentLevel.LevelName);
            if (artifactNumber == 2)
                currentLevel.CurrentUpgrades.AddArtifactTwo(currentLevel.LevelName);
            if (artifactNumber == 3)
                currentLevel.CurrentUpgrades.AddArtifactThree(currentLevel.LevelName);
        }

        #endregion
    }
}
