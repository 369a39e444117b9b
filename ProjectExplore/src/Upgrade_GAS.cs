/*
 * A pickup that sets DemoBoost on player one when collected; its constructor checks no saved list.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// An upgrade from demo 2 to increase boost capacity
    /// </summary>
    class Upgrade_GAS : Upgrade
    {
        #region Constructor

        public Upgrade_GAS(Vector2 position, Level currentLevel)
            : base(position, currentLevel, currentLevel.ContentManager.Load<Texture2D>("Images/upgrade/ser_gas"),
                   "SER-GAS Found\nTime to Evacuate!", 3.0, false)
        {
        }

        #endregion

        #region Methods

        protected override void UpgradeBool()
        {
            // Player two, if present, is left unchanged.
            currentLevel.PlayerOne.DemoBoost = true;
        }

        #endregion
    }
}
