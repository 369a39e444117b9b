#region Using Statements
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using System.IO;
using EasyStorage;
#endregion

namespace ProjectExplore
{
    /// <summary>
    /// Keeps the settings and permanent upgrades in one static record that the whole game reads,
    /// and links it to the chosen storage device.
    /// </summary>
    public class SaveHandler : DrawableGameComponent
    {
        #region Save Structure

        /// <summary>
        /// Serialized to XML as it stands, so its public fields and their names form the save file
        /// format; renaming one drops that value from saves already on disk.
        /// </summary>
        public class saveData
        {
            public float titleSafeRatio;
            public LevelUpgrades persistentUpgrades;
            public double timePlayed;
            public bool secretMessageSeen;

            public float MusicVolume;
            public float SoundEffectVolume;

            /// <summary>
            /// XmlSerializer calls this before filling in the fields, so any field missing from an
            /// older save file keeps these defaults.
            /// </summary>
            public saveData()
            {
                MusicVolume = 1;
                SoundEffectVolume = 1;
                persistentUpgrades = new LevelUpgrades();
                ResetScreenData();
            }

            public void ResetScreenData()
            {
                titleSafeRatio = 0.9f;
            }
        }

        #endregion

        #region Save Varibales

        static bool resetScreen;

        static saveData gameSaveData;

        /// <summary>
        /// Static so the serializer for saveData is built once and reused by every save and load.
        /// </summary>
        static XmlSerializer GameSaveDataSerializer = new XmlSerializer(typeof(saveData));

        static bool loaded;

        static SharedSaveDevice saveDevice;

        /// <summary>
        /// Lets Update see the change from trial to full version and save once at that moment.
        /// </summary>
        int purchaseState; //0 = Not Purchased, 1 = Purchased. Set initially in initialize method.
       
        #endregion

        #region Accessors

        public static bool ResetScreen
        {
            get { return resetScreen; }
            set { resetScreen = value; }
        }

        public static saveData GameSaveData
        {
            get { return gameSaveData; }
            set { gameSaveData = value; }
        }

        public static bool Loaded
        {
            get { return loaded; }
        }

        public static SharedSaveDevice SaveDevice
        {
            get { return saveDevice; }
        }

        #endregion

        #region Constructor And XNA Methods

        //Purchase state varibles
        const int NOTPURCHASED = 0;
        const int PURCHASED = 1;

        public SaveHandler(Game game) : base(game) 
        {
            // Gives the game usable defaults before a storage device is chosen and anything is
            // loaded.
            gameSaveData = new saveData();

            //sets purchase state to purchased
            if (!Guide.IsTrialMode) purchaseState = PURCHASED;
            else purchaseState = NOTPURCHASED; //trial state

            //gamer services component
            game.Components.Add(new GamerServicesComponent(game));

            //new shared save device
            SharedSaveDevice sharedSaveDevice = new SharedSaveDevice();
            
            game.Components.Add(sharedSaveDevice);
            // Loaded only turns true after a device is picked and Load has run, so code waiting on
            // Loaded never sees the defaults in place of a save.
            sharedSaveDevice.DeviceSelected += (s, e) =>
            {
                saveDevice = (SharedSaveDevice)s; //gets save device
                
                //this loads the save data
                Load(); //loads save file (or not)
                loaded = true; //sets loaded variable to true
                // Runs after Load so the volumes come from the loaded settings and not the
                // defaults.
                AudioHandler.SetVolume(); //sets volume to preferences
            };

            //sets loaded to true when save device reselected
            sharedSaveDevice.DeviceReselectPromptClosed += delegate(object s, SaveDevicePromptEventArgs e)
            {
                // While the state still reads "Reselect" a new device is still on its way, and
                // DeviceSelected will set loaded once it arrives.
                if (sharedSaveDevice.StringState != "Reselect") 
                    loaded = true; //sets loaded variable to true
            };

            //these two methods prevent user from getting locked when canceling the save device selection
            sharedSaveDevice.DeviceSelectorCanceled += delegate(object s, SaveDeviceEventArgs e)
            {
                // Marking it Handled stops the component's own prompt, so cancelling does not
                // leave the player stuck in the selector.
                e.Response = SaveDeviceEventResponse.Handled;
            };

            sharedSaveDevice.DeviceDisconnected += delegate(object s, SaveDeviceEventArgs e)
            {
                e.Response = SaveDeviceEventResponse.Handled; //makes it so no cancel prompt shows

                //pending save (if there is one) back to the main menu
                LevelHandler levelHand = ((ProjectExplore)Game).levelHandler;
                MenuHandler menuHand = ((ProjectExplore)Game).menuHandler;
                // A game in progress is exited first so the level is left before the menu resets;
                // otherwise only the menu is reset.
                if (menuHand.gameInProgress)
                {
                    levelHand.ExitToMenu();
                    menuHand.ResetMainMenu();
                }
                else
                    menuHand.ResetMainMenu();
            };

            // Set here so SaveDevice is never null before a device is picked; Save and Load still
            // check HasValidStorageDevice.
            saveDevice = sharedSaveDevice;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // Fires only once, on the frame the trial becomes a purchase, because Save skips trial
            // mode and nothing was written before.
            if (!Guide.IsTrialMode && purchaseState == NOTPURCHASED) //if not in trial mode and not purchased
            {
                Save(); //saves game
                purchaseState = PURCHASED; //sets save data to purchased state
            }

            // The flag lets the static Load ask for a reset that the instance method then carries
            // out on the next Update.
            if (resetScreen)
            {
                ResetScreenDisplay();
                resetScreen = false;
            }

            base.Update(gameTime);
        }

        #endregion

        #region Save Load Methods

        /// <summary>
        /// Writes nothing in trial mode or with no valid device, so progress made in trial is kept
        /// only in memory.
        /// </summary>
        public static void Save()
        {
            try
            {
                if (SaveDevice.HasValidStorageDevice && !Guide.IsTrialMode)
                    SaveDevice.Save("Null Divide", "EXPLORE.XML", SaveStream);

            }
            catch
            {
                // Any exception while writing, including from serialization, brings up the device
                // selector again.
                SaveDevice.PromptForDevice(); //opens device selctor (in the event of save failure)
            }
            
        }

        private static void SaveStream(Stream stream)
        {
            GameSaveDataSerializer.Serialize(stream, GameSaveData);
        }

        private static void Load()
        {
            try
            {
                if (!Guide.IsTrialMode)
                {
                    if (SaveDevice.HasValidStorageDevice)
                    {
                        // With no save file, fresh defaults are used and the screen data is
                        // flagged to reset on the next Update.
                        if (SaveDevice.FileExists("Null Divide", "EXPLORE.XML"))
                            SaveDevice.Load("Null Divide", "EXPLORE.XML", LoadStream);
                        else
                        {
                            GameSaveData = new saveData(); //new save data since no save file exists
                            ResetScreen = true;
                        }
                    }
                }
            }
            catch
            {
                // A failed read or deserialize keeps the current GameSaveData and asks for a
                // device again.
                SaveDevice.PromptForDevice(); //opens device selctor (in the event of load failure)
            }
        }

        private static void LoadStream(Stream stream)
        {
            // Replaces the whole record, so references held to the old GameSaveData no longer see
            // later changes.
            GameSaveData = (saveData)GameSaveDataSerializer.Deserialize(stream);
        }

        #endregion

        #region Screen Settings

        public void ResetScreenDisplay()
        {
            gameSaveData.ResetScreenData(); //reset screen related data
        }

        #endregion
    }
}
