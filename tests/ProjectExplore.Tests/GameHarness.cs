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

        VirtualGamePad padTwo;
        /// <summary>A second pad, attached on first use.</summary>
        public VirtualGamePad PadTwo
        {
            get
            {
                if (padTwo == null)
                {
                    padTwo = new VirtualGamePad();
                    Step(2);
                }
                return padTwo;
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

        /// <summary>Leaves any level, rebuilds the menus and stands on the main menu.</summary>
        public void MainMenu()
        {
            if (!MenuHandler.GameHasBegun)
            {
                Step(50, 0.1);
                Tap(Buttons.Start);
            }
            if (Game.menuHandler.gameInProgress && Level != null)
                Game.levelHandler.ExitToMenu();
            Game.menuHandler.gameInProgress = false;
            Game.menuHandler.Enabled = Game.menuHandler.Visible = true;
            Game.levelHandler.Enabled = Game.levelHandler.Visible = false;
            Game.menuHandler.BuildMenu();
            Step(2);
        }

        /// <summary>Moves down the open menu by the given count, then presses A.</summary>
        public void Choose(int down)
        {
            for (int i = 0; i < down; i++)
                Tap(Buttons.DPadDown);
            Tap(Buttons.A);
        }

        /// <summary>From the main menu, opens mission n's page and begins it, then plays past the fade in.</summary>
        public void BeginMission(int mission)
        {
            // The mission list opens on Mission 1 once anything is complete, else on Intro.
            int first = SaveHandler.GameSaveData.persistentUpgrades.levelsCompleteList.Count > 0 ? 1 : 0;
            Choose(0);
            Choose(mission - first);
            Choose(0);
            Step(70, 0.1);
        }

        /// <summary>The level being played, or null.</summary>
        internal Level Level => Field<Level>(Game.levelHandler, "currentLevel");

        /// <summary>The deepest open menu under the main menu.</summary>
        public object OpenMenu
        {
            get
            {
                object menu = Field<object>(Game.menuHandler, "mainMenu");
                while (Field<bool>(menu, "onLowerMenu"))
                    menu = Field<object>(menu, "nextMenu");
                return menu;
            }
        }

        /// <summary>Reads a field the game keeps to itself; a static one when target is a type.</summary>
        public static T Field<T>(object target, string name)
        {
            System.Type type = target as System.Type ?? target.GetType();
            for (; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (field != null)
                    return (T)field.GetValue(field.IsStatic ? null : target);
            }
            throw new MissingFieldException(name);
        }

        public void Dispose()
        {
            // Sounds still playing when the game goes keep OpenAL from shutting down.
            AudioHandler.StopImmediately();
            System.Threading.Thread.Sleep(700);
            Step(2);
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameHarness> { }
}
