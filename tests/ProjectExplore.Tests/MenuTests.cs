/*
 * Drives the menus with a virtual game pad on the shared game fixture and checks the results in
 * the save data and in which menu is open. Tests cover the title screen choosing a storage device,
 * missions unlocking as levels complete, music volume stepping, resizing the screen with undo,
 * deleting data, the trial-mode message and exiting. OpenMenuName and OptionText read menu state
 * by type name and private fields.
 */
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Stubs;
using Xunit;

namespace ProjectExplore.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameHarness game;
        public MenuTests(GameHarness game) { this.game = game; }

        /// <summary>
        /// Option indexes in the main menu, then in the options menu.
        /// </summary>
        const int Play = 0, Options = 2, Exit = 3;
        const int ResizeScreen = 0, Music = 1, DeleteData = 4;

        string OpenMenuName => game.OpenMenu.GetType().Name;

        /// <summary>
        /// Reads the private optionList of the open menu by reflection, then the OptionText field
        /// of one entry.
        /// </summary>
        string OptionText(int index) =>
            GameHarness.Field<string>(GameHarness.Field<IList>(game.OpenMenu, "optionList")[index], "OptionText");

        [Fact]
        public void TitleToMainMenuChoosesTheStorageDevice()
        {
            // The fixture is shared, so an earlier test may already have passed the title screen;
            // the title steps only run when the game has not begun.
            if (!MenuHandler.GameHasBegun)
            {
                // Time passing alone does not leave the title screen; only Start does.
                game.Step(50, 0.1);
                Assert.False(MenuHandler.GameHasBegun);
                game.Tap(Buttons.Start);
            }
            Assert.True(SaveHandler.Loaded);
            Assert.True(SaveHandler.SaveDevice.HasValidStorageDevice);
            Assert.True(MenuHandler.GameHasBegun);
        }

        [Fact]
        public void MissionsUnlockAsLevelsAreCompleted()
        {
            // With no levels complete, only Intro is open and the next mission shows as "???".
            SaveHandler.GameSaveData.persistentUpgrades = new LevelUpgrades();
            game.MainMenu();
            game.Choose(Play);
            Assert.Equal("Intro", OptionText(0));
            Assert.Equal("???", OptionText(1));
            // Choosing a locked "???" entry leaves a plain Menu open instead of opening a level
            // menu.
            game.Choose(1);
            Assert.Equal("Menu", OpenMenuName);

            // Completing Level0 opens "Mission 1" and moves the "???" entry down to index 2.
            SaveHandler.GameSaveData.persistentUpgrades.AddLevelComplete("Level0");
            game.MainMenu();
            game.Choose(Play);
            Assert.Equal("Mission 1", OptionText(1));
            Assert.Equal("???", OptionText(2));
            game.Choose(0);
            Assert.Equal("LevelMenu", OpenMenuName);
            game.Tap(Buttons.B);
            game.Choose(1);
            Assert.Equal("Menu", OpenMenuName);
        }

        [Fact]
        public void MusicVolumeStepsDownAndWrapsToFull()
        {
            // From 1, choosing Music steps it to 0.75; three more taps go 0.5, 0.25, 0, and the
            // next wraps back to 1.
            SaveHandler.GameSaveData.MusicVolume = 1;
            game.MainMenu();
            game.Choose(Options);
            game.Choose(Music);
            Assert.Equal(0.75f, SaveHandler.GameSaveData.MusicVolume);
            for (int i = 0; i < 3; i++)
                game.Tap(Buttons.A);
            Assert.Equal(0f, SaveHandler.GameSaveData.MusicVolume);
            game.Tap(Buttons.A);
            Assert.Equal(1f, SaveHandler.GameSaveData.MusicVolume);
        }

        /// <summary>
        /// Holds the left stick up for two steps and then centres it for two, so each call counts
        /// as one separate move.
        /// </summary>
        void StickUp()
        {
            game.Pad.Move(VirtualGamePad.Axis.LeftY, -1);
            game.Step(2);
            game.Pad.Move(VirtualGamePad.Axis.LeftY, 0);
            game.Step(2);
        }

        [Fact]
        public void ResizeScreenUndoesWithBAndKeepsWithA()
        {
            // Each stick move is expected to raise the ratio by 0.01, so two moves take 0.9 to
            // 0.92; floats are compared to 3 decimals.
            SaveHandler.GameSaveData.titleSafeRatio = 0.9f;
            game.MainMenu();
            game.Choose(Options);
            game.Choose(ResizeScreen);
            StickUp();
            StickUp();
            Assert.Equal(0.92f, SaveHandler.GameSaveData.titleSafeRatio, 3);
            // B throws away the change, putting back 0.9, and ends display changing.
            game.Tap(Buttons.B);
            Assert.Equal(0.9f, SaveHandler.GameSaveData.titleSafeRatio, 3);
            Assert.False(game.Game.menuHandler.changingDisplay);

            game.Choose(ResizeScreen);
            StickUp();
            // A keeps the new 0.91 and returns to the options Menu.
            game.Tap(Buttons.A);
            Assert.Equal(0.91f, SaveHandler.GameSaveData.titleSafeRatio, 3);
            Assert.Equal("Menu", OpenMenuName);
        }

        [Fact]
        public void DeleteDataResetsProgressAndRebuildsTheMenus()
        {
            SaveHandler.GameSaveData.persistentUpgrades.AddLevelComplete("Level0");
            SaveHandler.GameSaveData.MusicVolume = 0.5f;
            game.MainMenu();
            // Keeps the current main menu object so the test can show it gets replaced.
            object mainMenu = GameHarness.Field<object>(game.Game.menuHandler, "mainMenu");
            game.Choose(Options);
            game.Choose(DeleteData);
            // Moves the selection up before confirming with A.
            game.Tap(Buttons.DPadUp);
            game.Tap(Buttons.A);

            Assert.Empty(SaveHandler.GameSaveData.persistentUpgrades.levelsCompleteList);
            // Deleting resets the music volume to 1 as well as clearing completed levels.
            Assert.Equal(1f, SaveHandler.GameSaveData.MusicVolume);
            Assert.NotSame(mainMenu, GameHarness.Field<object>(game.Game.menuHandler, "mainMenu"));
        }

        [Fact]
        public void XInTrialModeShowsTheSignInMessage()
        {
            // Trial mode is expected to be on here; SaveTests sets it back to true after each of
            // its tests.
            Assert.True(Guide.IsTrialMode);
            game.MainMenu();
            game.Tap(Buttons.X);
            Assert.Equal("MessageMenu", OpenMenuName);
        }

        /// <summary>Ends a game loop that has run too long, and says so.</summary>
        class Watchdog : GameComponent
        {
            int frames;
            public bool Fired;
            public Watchdog(Game game) : base(game) { }
            public override void Update(GameTime gameTime)
            {
                if (++frames > 300 && !Fired)
                {
                    Fired = true;
                    Game.Exit();
                }
            }
        }

        [Fact]
        public void ExitGameEndsTheGameLoop()
        {
            game.MainMenu();
            game.Choose(Exit);
            game.Tap(Buttons.DPadUp);
            // Holds A over two steps so the press is seen, then releases it.
            game.Pad.Press(Buttons.A);
            game.Step(2);
            game.Pad.Release(Buttons.A);

            Watchdog watchdog = new Watchdog(game.Game);
            game.Game.Components.Add(watchdog);
            // Run blocks until the game loop ends; Fired staying false shows the menu's Exit ended
            // it before the watchdog did.
            game.Game.Run();
            game.Game.Components.Remove(watchdog);
            Assert.False(watchdog.Fired);
        }
    }
}
