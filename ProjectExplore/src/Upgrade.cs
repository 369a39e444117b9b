/*
 * Collectible pickups: on a player's touch, each plays a sound, shows its dialog, sets one
 * progress flag through UpgradeBool, restores both players, and then leaves the simulation and
 * marks itself complete. Subclasses choose the texture, text and flag, and most mark themselves
 * complete at once if their flag is already set. One pickup picks its text and flag by level
 * number, and another writes to save data instead of the level's upgrades.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    abstract class Upgrade : ObjectBase
    {
        protected String dialogText;
        private double dialogTimer;
        private Boolean halfFrameRate;

        public Upgrade(Vector2 position, Level currentLevel, Texture2D upgradeTexture,
            String dialogText, double dialogTimer, Boolean halfFrameRate)
            : base(position, currentLevel, 16, 16)
        {
            texture = upgradeTexture;
            this.dialogText = dialogText;
            this.dialogTimer = dialogTimer;
            this.halfFrameRate = halfFrameRate;
            body.OnCollision += new CollisionBody.CollisionHandler(OnCollision);
        }

        private Boolean OnCollision(CollisionBody body1, CollisionBody body2)
        {
            if (body2.CollisionNumber == (int)CollisionNumbers.Player)
            {
                AudioHandler.PlaySoundEffect("powerup");
                currentLevel.ShowDialogText(dialogText, dialogTimer, halfFrameRate, 1);
                // The flag is set before RestoreStuff, so the restore already sees the new
                // upgrade.
                UpgradeBool();
                currentLevel.PlayerOne.RestoreStuff();
                if (currentLevel.PlayerTwo != null)
                    currentLevel.PlayerTwo.RestoreStuff();
                // Removing the body from the simulation stops further collisions, so the pickup
                // grants once.
                body.InSimulation = false;
                complete = true;
            }
            return false;
        }

        protected abstract void UpgradeBool();
    }

    class Upgrade_SERGUN : Upgrade
    {
        public Upgrade_SERGUN(Vector2 position, Level currentLevel) : 
            base(position, currentLevel, currentLevel.ContentManager.Load<Texture2D>("Images/upgrade/ser_gun"), 
            "You Have Restored\nSER-GUN Functionality\nRight Stick + Right Trigger\nWill Now Shoot...", 5, true)
        {
            // An upgrade already collected marks itself complete at creation.
            if (currentLevel.CurrentUpgrades.gotSERGUN) complete = true;
        }

        protected override void UpgradeBool()
        { currentLevel.CurrentUpgrades.gotSERGUN = true; }
    }

    class Upgrade_PHASESHOT : Upgrade
    {
        public Upgrade_PHASESHOT(Vector2 position, Level currentLevel) :
            base(position, currentLevel, currentLevel.ContentManager.Load<Texture2D>("Images/upgrade/ser_phaseshot"),
            "You Have Restored\nthe SER-PHASESHOT\nHold RT + Release to\nShoot Special Bullets...", 5, true)
        {
            if (currentLevel.CurrentUpgrades.gotPHASESHOT) complete = true;
        }

        protected override void UpgradeBool()
        { currentLevel.CurrentUpgrades.gotPHASESHOT = true; }
    }
    class Upgrade_SERPLUS : Upgrade
    {
        public Upgrade_SERPLUS(Vector2 position, Level currentLevel) :
            base(position, currentLevel, currentLevel.ContentManager.Load<Texture2D>("Images/upgrade/ser_plus"),
            "BLAH BLAH", 5, true)
        {
            // Levels 1 to 4 each get their own text and flag; any other level keeps the default
            // text, and UpgradeBool sets no flag for it.
            if (currentLevel.LevelNumber == 1)
            {
                dialogText = "SER-GUN Upgraded\nShot Capacity Upgraded ...";
                if (currentLevel.CurrentUpgrades.gotSERGUNPLUS) complete = true;
            }
            if (currentLevel.LevelNumber == 2)
            {
                dialogText = "SER-BOOST Upgraded\nBoost Capacity Upgraded...";
                if (currentLevel.CurrentUpgrades.gotBOOSTPLUS) complete = true;
            }
            if (currentLevel.LevelNumber == 3)
            {
                dialogText = "SER-BOMB Upgraded\nBomb Capacity Upgraded...";
                if (currentLevel.CurrentUpgrades.gotSERBOMBPLUS) complete = true;
            }
            if (currentLevel.LevelNumber == 4)
            {
                dialogText = "SER-PHASESHOT Upgraded\nPhase Shot Will Now Shatter\nThank You for Playing...";
                if (currentLevel.CurrentUpgrades.gotPHASESHOTPLUS) complete = true;
            }
        }

        protected override void UpgradeBool()
        {
            if (currentLevel.LevelNumber == 1)
                currentLevel.CurrentUpgrades.gotSERGUNPLUS = true;
            if (currentLevel.LevelNumber == 2)
                currentLevel.CurrentUpgrades.gotBOOSTPLUS = true;
            if (currentLevel.LevelNumber == 3)
                currentLevel.CurrentUpgrades.gotSERBOMBPLUS = true;
            if (currentLevel.LevelNumber == 4)
                currentLevel.CurrentUpgrades.gotPHASESHOTPLUS = true;
        }
    }

    class Upgrade_BOMB : Upgrade
    {
        public Upgrade_BOMB(Vector2 position, Level currentLevel) :
            base(position, currentLevel, currentLevel.ContentManager.Load<Texture2D>("Images/upgrade/ser_bomb"),
            "You Have Restored\nthe SER-BOMB\nRB Will Release an\nElectric Shock...", 5, true)
        {
            if (currentLevel.CurrentUpgrades.gotSERBOMB) complete = true;
        }

        protected override void UpgradeBool()
        { currentLevel.CurrentUpgrades.gotSERBOMB = true; }
    }

    class Upgrade_SHIELD : Upgrade
    {
        public Upgrade_SHIELD(Vector2 position, Level currentLevel) :
            base(position, currentLevel, currentLevel.ContentManager.Load<Texture2D>("Images/upgrade/ser_shield"),
            "You Have Restored\nthe SER-SHIELD\nLB Will Activate a\nBullet Stopping Shield...", 5, true)
        {
            if (currentLevel.CurrentUpgrades.gotSHIELD) complete = true;
        }

        protected override void UpgradeBool()
        { currentLevel.CurrentUpgrades.gotSHIELD = true; }
    }

    class HIDDEN_MESSAGE : Upgrade
    {
        /// <summary>
        /// It has no texture or completion check, so it triggers every time the level creates it.
        /// </summary>
        public HIDDEN_MESSAGE(Vector2 position, Level currentLevel) :
            base(position, currentLevel, null,
            "Hey what are you\ndoing here!\nThis is where I work!\nYou best leave!", 5, true)
        {
        }

        /// <summary>
        /// Sets a flag in save data instead of the level's upgrade set.
        /// </summary>
        protected override void UpgradeBool()
        { SaveHandler.GameSaveData.secretMessageSeen = true; }
    }

     class Upgrade_BOOST : Upgrade
     {
         public Upgrade_BOOST(Vector2 position, Level currentLevel) :
             base(position, currentLevel, currentLevel.ContentManager.Load<Texture2D>("Images/upgrade/ser_boost"),
             "You Have Restored\nSER-BOOST Functionality\nHolding LT Will Now\nInitiate Boost...", 5, true)
         {
             if (currentLevel.CurrentUpgrades.gotBOOST) complete = true;
         }

         protected override void UpgradeBool()
         { currentLevel.CurrentUpgrades.gotBOOST = true; }
     }
}
