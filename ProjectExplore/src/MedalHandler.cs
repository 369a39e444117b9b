/*
 * Tracks and shows achievement medals as a drawable game component. Initialize builds the medal
 * list, each medal with a condition delegate that reads the saved game data; Update polls every
 * medal each frame, and Draw paints any medal currently popping up. A medal whose condition turns
 * true unlocks, triggers a save and shows its image at the top right for five seconds, except
 * medals already earned when the save first loads, which unlock silently. The final upgrade medal
 * reads other medals by index, so the order of BuildMedals matters.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class MedalHandler : Microsoft.Xna.Framework.DrawableGameComponent
    {

        /// <summary>
        /// Created in LoadContent; Draw depends on it existing.
        /// </summary>
        private SpriteBatch spriteBatch;
        /// <summary>
        /// Null until BuildMedals runs, so Update and Draw rely on Initialize having run first.
        /// </summary>
        public List<Medal> medalList;

        public MedalHandler(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Updates the component.
        /// </summary>
        /// <param name="gameTime">Snapshot of the game's timing state.</param>
        public override void Update(GameTime gameTime)
        {
            // Update medals - each checks its own conditions
            foreach (Medal medal in medalList)
                medal.Update(gameTime);


            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // One Begin/End pair covers every medal drawn this frame.
            spriteBatch.Begin();
            foreach (Medal medal in medalList)
                medal.Draw(spriteBatch);
            spriteBatch.End();
            base.Draw(gameTime);
        }

        public override void Initialize()
        {
            // The medals are built before base.Initialize, which for a drawable component goes on
            // to LoadContent.
            BuildMedals();
            base.Initialize();
        }

        // All medal conditions
        public void BuildMedals()
        {

            // List
            medalList = new List<Medal>();

            // Medal - on first mission
            medalList.Add(new Medal("Mission Begin:", "Complete\nMission 1", Game.Content.Load<Texture2D>("Images/medals/level1complete")));
            // Each medal is indexed as the last item just added, so this handler attaches to the
            // medal created on the line above.
            medalList[medalList.Count - 1].Condition += delegate
            {
                // Needs at least two completed entries; each later mission medal asks for one
                // more, up to five for mission 4.
                if (SaveHandler.GameSaveData.persistentUpgrades.levelsCompleteList.Count >= 2)
                    return true;

                return false;
            };


            // Medal - on second mission
            medalList.Add(new Medal("Salvage Operation:", "Complete\nMission 2", Game.Content.Load<Texture2D>("Images/medals/level2complete")));
            medalList[medalList.Count - 1].Condition += delegate
            {
                if (SaveHandler.GameSaveData.persistentUpgrades.levelsCompleteList.Count >= 3)
                    return true;

                return false;
            };


            // Medal - on third mission
            medalList.Add(new Medal("On the Way:", "Complete\nMission 3", Game.Content.Load<Texture2D>("Images/medals/level3complete")));
            medalList[medalList.Count - 1].Condition += delegate
            {
                if (SaveHandler.GameSaveData.persistentUpgrades.levelsCompleteList.Count >= 4)
                    return true;

                return false;
            };


            // Medal - on fourth mission
            medalList.Add(new Medal("Mission Complete:", "Complete\nMission 4", Game.Content.Load<Texture2D>("Images/medals/level4complete")));
            medalList[medalList.Count - 1].Condition += delegate
            {
                if (SaveHandler.GameSaveData.persistentUpgrades.levelsCompleteList.Count >= 5)
                    return true;

                return false;
            };


            // Medal - all ship upgrades
            medalList.Add(new Medal("Power Up:", "Obtain All\nShip Upgrades", Game.Content.Load<Texture2D>("Images/medals/allupgrades")));
            medalList[medalList.Count - 1].Condition += delegate
            {
                // All five ship upgrade flags must be set together.
                if (SaveHandler.GameSaveData.persistentUpgrades.gotBOOST
                    && SaveHandler.GameSaveData.persistentUpgrades.gotPHASESHOT
                    && SaveHandler.GameSaveData.persistentUpgrades.gotSHIELD
                    && SaveHandler.GameSaveData.persistentUpgrades.gotSERBOMB
                    && SaveHandler.GameSaveData.persistentUpgrades.gotSERGUN)
                    return true;

                return false;
            };


            // Medal - all health upgrades
            medalList.Add(new Medal("Health-Optimal:", "Obtain All\nHealth Upgrades", Game.Content.Load<Texture2D>("Images/medals/healthObtained")));
            medalList[medalList.Count - 1].Condition += delegate
            {
                // The health and boost medals each unlock once their upgrade list holds four or
                // more entries.
                if (SaveHandler.GameSaveData.persistentUpgrades.healthUpgradeList.Count >= 4)
                    return true;

                return false;
            };


            // Medal - all boost upgrades
            medalList.Add(new Medal("Boost-Efficient:", "Obtain All\nBoost Upgrades", Game.Content.Load<Texture2D>("Images/medals/allboost")));
            medalList[medalList.Count - 1].Condition += delegate
            {
                if (SaveHandler.GameSaveData.persistentUpgrades.boostUpgradeList.Count >= 4)
                    return true;

                return false;
            };


            // Medal - half artifacts found
            medalList.Add(new Medal("What are Artifacts:", "Obtain\n6/12 Artifacts", Game.Content.Load<Texture2D>("Images/medals/artifact6")));
            medalList[medalList.Count - 1].Condition += delegate
            {
                // The artifact medals compare the saved artifact count against 6 and 12.
                if (SaveHandler.GameSaveData.persistentUpgrades.AmountOfArtifacts() >= 6)
                    return true;

                return false;
            };


            // Medal - all artifacts found
            medalList.Add(new Medal("Artifact Get:", "Obtain\n12/12 Artifacts", Game.Content.Load<Texture2D>("Images/medals/artifact12")));
            medalList[medalList.Count - 1].Condition += delegate
            {
                if (SaveHandler.GameSaveData.persistentUpgrades.AmountOfArtifacts() >= 12)
                    return true;

                return false;
            };


            // Medal - 30 minutes played
            medalList.Add(new Medal("No Time:", "Play for\n30 Minutes", Game.Content.Load<Texture2D>("Images/medals/thirtyminutes")));
            medalList[medalList.Count - 1].Condition += delegate
            {
                // Compares the saved timePlayed value against 30.
                if (SaveHandler.GameSaveData.timePlayed >= 30)
                    return true;

                return false;
            };


            // Medal - all upgrade and artifact medals
            medalList.Add(new Medal("100% Salvaged:", "Obtain Every\nUpgrade", Game.Content.Load<Texture2D>("Images/medals/hundredpercent")));
            medalList[medalList.Count - 1].Condition += delegate
            {
                // Indices 4 to 8 are the ship upgrade, health, boost, 6-artifact and 12-artifact
                // medals; Update reaches them before this one in the same pass, so this one can
                // unlock on the same frame as the last of them.
                if (medalList[4].Unlocked
                    && medalList[5].Unlocked
                    && medalList[6].Unlocked
                    && medalList[7].Unlocked
                    && medalList[8].Unlocked)
                    return true;

                return false;
            };


            // Medal - got secret message
            medalList.Add(new Medal("It's a Secret:", "Find the\nSecret Message", Game.Content.Load<Texture2D>("Images/medals/secret")));
            medalList[medalList.Count - 1].Condition += delegate
            {
                if (SaveHandler.GameSaveData.secretMessageSeen)
                    return true;

                return false;
            };

        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            base.LoadContent();
        }

        // Class for each medal
        public class Medal
        {
            // Condition check for unlocking a medal
            public delegate bool Conditional();

            // Medal information
            public string name;
            public string description;
            private bool unlocked;
            public bool Unlocked { get { return unlocked; } }
            /// <summary>
            /// True while the medal's image is showing.
            /// </summary>
            public bool popup;
            /// <summary>
            /// Seconds the popup has been shown, accumulated from game time.
            /// </summary>
            private double popupTimer;
            /// <summary>
            /// Stays true until an Update runs after the save has loaded, so unlocks on those early
            /// checks set no popup.
            /// </summary>
            private bool firstCheck;

            // Condition delegate
            public Conditional Condition;

            // Trophy image
            public Texture2D image;

            // Constructor
            public Medal(string name, string description, Texture2D image)
            {
                this.name = name;
                this.description = description;
                this.image = image;
                // Starting true keeps medals already earned in the loaded save from popping up
                // when first checked.
                firstCheck = true;
            }

            // Update function
            public void Update(GameTime gameTime)
            {
                // Check the condition
                if (Condition.Invoke() && !unlocked)
                {
                    // Nothing in this class clears the flag again, so the save runs only on the
                    // frame a medal first unlocks, although the condition is still evaluated on
                    // every frame.
                    unlocked = true;
                    if (!firstCheck)
                        popup = true;
                    SaveHandler.Save();
                }

                // Delay on medals appearing
                if (popup)
                {
                    // The popup lasts five seconds of game time; at about 1/60 s per frame that is
                    // roughly 300 frames.
                    popupTimer += gameTime.ElapsedGameTime.TotalSeconds;
                    if (popupTimer >= 5)
                    {
                        popup = false;
                        popupTimer = 0;
                    }
                }

                // Cleared only after the check above, so the first update after loading still
                // unlocks without a popup.
                if (SaveHandler.Loaded)
                    firstCheck = false;
            }

            // Simple draw function
            public void Draw(SpriteBatch spriteBatch)
            {
                // Drawn at three times size against the top-right corner; a 32-pixel image on a
                // 1280-wide screen sits at x = 1280 - 96 = 1184.
                if (popup)
                    if (image != null)
                        spriteBatch.Draw(image, new Vector2(ProjectExplore.ScreenWidth - (image.Width * 3), 0), null, Color.White, 0, Vector2.Zero, 3, SpriteEffects.None, 1);
            }
        }
    }
}
