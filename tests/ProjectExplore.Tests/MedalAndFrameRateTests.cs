/*
 * Tests that medals unlock when their conditions are met and show a popup that later closes, and
 * that the frame rate counter reports about 60 frames per second. Both run on the shared game
 * fixture.
 */
using System.Linq;
using Xunit;

namespace ProjectExplore.Tests
{
    [Collection("Game")]
    public class MedalAndFrameRateTests
    {
        readonly GameHarness game;
        public MedalAndFrameRateTests(GameHarness game) { this.game = game; }

        [Fact]
        public void MeetingAConditionUnlocksItsMedalWithAPopup()
        {
            // Starts with no levels complete, so no medal condition is met when the medals are
            // built.
            SaveHandler.GameSaveData.persistentUpgrades = new LevelUpgrades();
            game.MainMenu();
            MedalHandler medals = game.Game.medalHandler;
            medals.BuildMedals();
            game.Step(2);
            Assert.DoesNotContain(medals.medalList, m => m.Unlocked);

            // Completing Level0 and Level1 is expected to unlock exactly one medal, the one named
            // "Mission Begin:".
            SaveHandler.GameSaveData.persistentUpgrades.AddLevelComplete("Level0");
            SaveHandler.GameSaveData.persistentUpgrades.AddLevelComplete("Level1");
            game.Step(2);
            MedalHandler.Medal first = medals.medalList.Single(m => m.Unlocked);
            Assert.Equal("Mission Begin:", first.name);
            Assert.True(first.popup);
            // After 60 more steps (passing 0.1), the popup is expected to be gone.
            game.Step(60, 0.1);
            Assert.False(first.popup);
            // Puts back empty progress so later tests in the collection start without completed
            // levels.
            SaveHandler.GameSaveData.persistentUpgrades = new LevelUpgrades();
        }

        [Fact]
        public void FrameRateCounterCountsTheFramesDrawnEachSecond()
        {
            game.Step(150);
            // Reads the private frameRate field of the game's private frameRateCounter by
            // reflection; 59 to 61 allows for a frame either side of 60.
            int frameRate = GameHarness.Field<int>(GameHarness.Field<FrameRateCounter>(game.Game, "frameRateCounter"), "frameRate");
            Assert.InRange(frameRate, 59, 61);
        }
    }
}
