using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ProjectExplore.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameHarness game;
        public MenuTests(GameHarness game) { this.game = game; }

        [Fact]
        public void TitleToMainMenuChoosesTheStorageDevice()
        {
            game.Step(50, 0.1);
            Assert.False(MenuHandler.GameHasBegun);
            game.Tap(Buttons.Start);
            Assert.True(SaveHandler.Loaded);
            Assert.True(SaveHandler.SaveDevice.HasValidStorageDevice);
            Assert.True(MenuHandler.GameHasBegun);
        }
    }
}
