using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProjectExplore.Tests
{
    /// <summary>
    /// The real game, stepped frame by frame with scaled game time, with a virtual pad as player
    /// one. One instance serves every test in the "Game" collection.
    /// </summary>
    public class GameHarness : IDisposable
    {
        public readonly ProjectExplore Game;
        public readonly VirtualGamePad Pad;
        readonly MethodInfo pumpEvents;
        readonly object platform;

        public GameHarness()
        {
            EasyStorage.SaveDevice.RootFolder = Path.Combine(Path.GetTempPath(), "explore-tests-" + Guid.NewGuid());
            Game = new ProjectExplore();
            Game.RunOneFrame();
            platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            pumpEvents = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
            Pad = new VirtualGamePad();
            Step(1);
            Assert.True(GamePad.GetState(PlayerIndex.One).IsConnected);
        }

        /// <summary>Runs frames, each passing the given seconds of game time.</summary>
        public void Step(int frames, double seconds = 1 / 60.0)
        {
            for (int i = 0; i < frames; i++)
            {
                pumpEvents.Invoke(platform, null);
                GameTime time = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
                typeof(Game).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game, new object[] { time });
                typeof(Game).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game, new object[] { time });
            }
        }

        /// <summary>Presses a button for two frames and releases it for two.</summary>
        public void Tap(Buttons button, VirtualGamePad pad = null)
        {
            (pad ?? Pad).Press(button);
            Step(2);
            (pad ?? Pad).Release(button);
            Step(2);
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameHarness> { }
}
