/*
 * Checks that saving writes progress to disk only in the purchased game and that a newly chosen
 * storage device loads it back. Each test gets its own temporary root folder, and Dispose restores
 * trial mode, fresh save data and the volume that goes with it.
 */
using System;
using System.IO;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace ProjectExplore.Tests
{
    [Collection("Game")]
    public class SaveTests : IDisposable
    {
        readonly GameHarness game;
        readonly string file;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a new folder named with a
        /// fresh Guid and sees no earlier save.
        /// </summary>
        public SaveTests(GameHarness game)
        {
            this.game = game;
            game.MainMenu();
            SaveDevice.RootFolder = Path.Combine(Path.GetTempPath(), "explore-save-" + Guid.NewGuid());
            file = Path.Combine(SaveDevice.RootFolder, "Null Divide", "EXPLORE.XML");
        }

        public void Dispose()
        {
            // Restores trial mode and default save data so the shared game does not keep this
            // test's settings.
            Guide.SimulateTrialMode = true;
            SaveHandler.GameSaveData = new SaveHandler.saveData();
            AudioHandler.SetVolume();
        }

        /// <summary>A new SaveHandler, as at the next start, whose device is then chosen.</summary>
        void SelectDeviceAgain()
        {
            // A new SaveHandler stands in for the next start; choosing the device and running one
            // Update is what loads the saved data.
            new SaveHandler(game.Game);
            SaveHandler.SaveDevice.PromptForDevice();
            SaveHandler.SaveDevice.Update(new GameTime());
        }

        [Fact]
        public void PurchasedGameSavesAndLoadsItsProgress()
        {
            Guide.SimulateTrialMode = false;
            SaveHandler.GameSaveData.MusicVolume = 0.25f;
            SaveHandler.GameSaveData.titleSafeRatio = 1.1f;
            SaveHandler.GameSaveData.persistentUpgrades.AddLevelComplete("Level1");
            SaveHandler.Save();
            Assert.True(File.Exists(file));

            SelectDeviceAgain();
            Assert.Equal(0.25f, SaveHandler.GameSaveData.MusicVolume);
            Assert.Equal(1.1f, SaveHandler.GameSaveData.titleSafeRatio);
            Assert.Equal(new[] { "Level1" }, SaveHandler.GameSaveData.persistentUpgrades.levelsCompleteList);
        }

        [Fact]
        public void TrialWritesNothingAndLoadsNothing()
        {
            // The purchased game saves 0.25 first, so the file exists before the trial save is
            // tried.
            Guide.SimulateTrialMode = false;
            SaveHandler.GameSaveData.MusicVolume = 0.25f;
            SaveHandler.Save();
            Guide.SimulateTrialMode = true;
            SaveHandler.GameSaveData.MusicVolume = 0.5f;
            SaveHandler.Save();
            // The trial save of 0.5 leaves the file as it was.
            Assert.Contains("<MusicVolume>0.25</MusicVolume>", File.ReadAllText(file));

            SelectDeviceAgain();
            // In trial mode nothing is loaded, so the volume stays at its default of 1 rather than
            // the saved 0.25.
            Assert.Equal(1f, SaveHandler.GameSaveData.MusicVolume);
        }
    }
}
