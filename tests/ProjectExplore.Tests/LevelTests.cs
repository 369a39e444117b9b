/*
 * Plays the shipped game through the shared GameHarness. It builds levels from the map text files
 * and compares them with a code table, walks the menus into missions and forces boss fights by
 * reflection. It then checks completion, saving, trigger fire, the second pad and the pause menu.
 * Tests reach a level by calling MainMenu and then BeginMission, after first setting the completed
 * levels, because those decide where the mission list opens. xUnit disposes each test's instance
 * after the test, and Dispose restores trial mode, returns to the main menu and replaces the save
 * data, so each test starts from the same state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ProjectExplore.Tests
{
    [Collection("Game")]
    public class LevelTests : IDisposable
    {
        readonly GameHarness game;
        public LevelTests(GameHarness game) { this.game = game; }

        public void Dispose()
        {
            Guide.SimulateTrialMode = true;
            game.MainMenu();
            SaveHandler.GameSaveData = new SaveHandler.saveData();
        }

        static readonly string Maps = "../../../../../ProjectExplore/Content/Maps/";

        /// <summary>The classes Level.CreateData builds for each layer two code.</summary>
        static readonly Dictionary<int, string> Classes = new Dictionary<int, string>
        {
            { 500, "EnemyActor_Grunt" }, { 501, "EnemyActor_WallTrain" }, { 502, "EnemyActor_Wall" },
            { 503, "EnemyActor_ColorWall" }, { 504, "EnemyActor_ColorWall" }, { 505, "EnemyActor_ColorWall" },
            { 506, "EnemyActor_SpinSaw" }, { 507, "EnemyActor_Destroyer" }, { 508, "EnemyActor_Rotator" },
            { 509, "EnemyActor_WallTriShot" }, { 510, "EnemyActor_Retaliator" }, { 511, "EnemyActor_CrossShot" },
            { 512, "EnemyActor_PlayerSlower" }, { 513, "EnemyActor_Absorber" }, { 514, "EnemyActor_Pest" },
            { 515, "EnemyActor_PhaseShot" }, { 516, "EnemyActor_Turret" }, { 517, "EnemyActor_ColorWall" },
            { 5000, "EnemyActor_BossKnife" }, { 5001, "EnemyActor_BossDrill" }, { 5002, "EnemyActor_BossLaser" },
            { 5003, "EnemyActor_FinalBoss" },
            { 20, "Checkpoint" }, { 200, "MovingSpike" }, { 201, "Decontainment" }, { 202, "Recontainment" },
            { 100, "Upgrade_SERGUN" }, { 101, "Upgrade_REDKEY" }, { 102, "Upgrade_BLUEKEY" }, { 103, "Upgrade_GREENKEY" },
            { 104, "Upgrade_BOOST" }, { 105, "Upgrade_ARTIFACT" }, { 106, "Upgrade_ARTIFACT" }, { 107, "Upgrade_ARTIFACT" },
            { 108, "Upgrade_HEALTH" }, { 109, "Upgrade_SHIELD" }, { 110, "Upgrade_PHASESHOT" }, { 111, "Upgrade_BOMB" },
            { 112, "Upgrade_BOOSTUP" }, { 113, "Upgrade_SERPLUS" }, { 114, "Upgrade_GAS" },
            { 600, "WindGenerator" }, { 601, "ElectricPC" }, { 602, "Electricity" }, { 603, "Warp" },
        };

        /// <summary>
        /// Runs once for each shipped level, 0 to 5.
        /// </summary>
        [Theory]
        [InlineData(0)] [InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)]
        public void ShippedLevelBuildsItsPlayerStartAndItsCodes(int number)
        {
            // Each legend line that is not a comment maps its first character to the number in its
            // third space-separated field.
            Dictionary<char, int> layerTwo = File.ReadAllLines(Maps + "legend.txt").Where(l => !l.StartsWith("//"))
                .ToDictionary(l => l[0], l => int.Parse(l.Split(' ')[2]));
            string[] rows = File.ReadAllLines(Maps + "Level" + number + ".txt");
            List<string> expected = new List<string>();
            Vector2 start = Vector2.Zero;
            for (int y = 0; y < rows.Length; y++)
                for (int x = 0; x < rows[y].Length; x++)
                {
                    // A map character that has no legend entry throws here and fails the test.
                    int code = layerTwo[rows[y][x]];
                    // Code 999 marks the player start, at 16 units per cell: column 3, row 2 gives
                    // (48, 32). If there are several, the last one wins; if there is none, the
                    // start stays at zero.
                    if (code == 999) start = new Vector2(x * 16, y * 16);
                    // Codes that have no class in the table are not expected to build anything.
                    if (Classes.ContainsKey(code)) expected.Add(Classes[code]);
                }

            Level level = new Level(game.Game.levelHandler, number);
            Assert.Equal(start, level.StartPosition);
            Assert.NotNull(level.PlayerOne);
            // Enemies and objects are pooled and filtered to the table's class names, so unrelated
            // objects do not count. Duplicates still count, so each coded cell must build exactly
            // one object.
            List<string> built = GameHarness.Field<List<EnemyActorBase>>(level, "enemyList").Select(e => e.GetType().Name)
                .Concat(level.ObjectList.Select(o => o.GetType().Name)).Where(n => Classes.ContainsValue(n)).ToList();
            // Both lists are sorted because the order of building need not follow the map's order.
            Assert.Equal(expected.OrderBy(n => n), built.OrderBy(n => n));
            // Levels 1 to 4 map to boss codes 5000 to 5003: level 2 gives 4999 + 2 = 5001,
            // EnemyActor_BossDrill.
            if (number >= 1 && number <= 4)
                Assert.Equal(Classes[4999 + number], level.Boss.GetType().Name);
        }

        [Fact]
        public void IntroPlaysIntoMissionOne()
        {
            // With nothing complete, the mission list opens on Intro, so two A presses from the
            // main menu begin level 0.
            SaveHandler.GameSaveData.persistentUpgrades = new LevelUpgrades();
            game.MainMenu();
            game.Choose(0);
            game.Choose(0);
            game.Step(3);
            Assert.Equal(0, game.Level.LevelNumber);
            // 230 frames of 0.1 s give 23 s of game time, enough for the intro to end, load level
            // 1 and record Level0.
            game.Step(230, 0.1);
            Assert.Equal(1, game.Level.LevelNumber);
            Assert.Contains("Level0", SaveHandler.GameSaveData.persistentUpgrades.levelsCompleteList);
        }

        /// <summary>Brings player one beside the boss until the fight is under way, then sets the boss's health.</summary>
        void FightBoss(int health)
        {
            Level level = game.Level;
            // Places the player 48 units from the boss on the Y axis, then runs 8 s of game time
            // for the fight to begin.
            level.PlayerOne.Body.Position = level.Boss.Body.Position + new Vector2(0, 48);
            game.Step(80, 0.1);
            Assert.True(level.FightingBoss);
            // Health is private, so it is set by reflection once the fight has begun.
            typeof(EnemyActorBase).GetField("health", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(level.Boss, health);
        }

        /// <summary>Brings player one beside the boss, then lands a hit that leaves it no health.</summary>
        void DefeatBoss()
        {
            FightBoss(1);
            Level level = game.Level;
            // The bullet sits on the boss and does int.MaxValue damage. Calling OnCollision
            // directly lands the hit without any flight, and with health at 1 it ends the boss.
            CollisionBody bullet = new CollisionBody(level.CollisionEngine, 6, 6, level.Boss.Body.Position) { IsBullet = true, Damage = int.MaxValue };
            typeof(EnemyActorBase).GetMethod("OnCollision", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(level.Boss, new object[] { level.Boss.Body, bullet });
            game.Step(3);
            Assert.True(level.LevelComplete);
        }

        [Fact]
        public void BossDeathCompletesTheMissionAndSavesIt()
        {
            // Trial mode is turned off for this test only, and Dispose turns it back on. The fresh
            // save folder means the file read below can only have been written by this test.
            Guide.SimulateTrialMode = false;
            SaveDevice.RootFolder = Path.Combine(Path.GetTempPath(), "explore-level-" + Guid.NewGuid());
            SaveHandler.GameSaveData.persistentUpgrades = new LevelUpgrades();
            // With Level0 complete, the list opens on Mission 1, so BeginMission(1) moves down
            // zero times.
            SaveHandler.GameSaveData.persistentUpgrades.AddLevelComplete("Level0");
            game.MainMenu();
            game.BeginMission(1);
            Assert.Equal(1, game.Level.LevelNumber);

            DefeatBoss();
            // 12 s of game time carries the game from the boss's death back out of the level.
            game.Step(120, 0.1);
            Assert.Null(game.Level);
            Assert.False(game.Game.menuHandler.gameInProgress);
            Assert.Equal(new[] { "Level0", "Level1" }, SaveHandler.GameSaveData.persistentUpgrades.levelsCompleteList);
            Assert.Contains("<string>Level1</string>", File.ReadAllText(Path.Combine(SaveDevice.RootFolder, "Null Divide", "EXPLORE.XML")));
            game.MainMenu();
            game.Choose(0);
            // Moving one entry down from where the mission list opens and pressing A must land on
            // a LevelMenu page.
            game.Choose(1);
            Assert.Equal("LevelMenu", game.OpenMenu.GetType().Name);
        }

        [Fact]
        public void MissionFourLeadsToTheOutroAndTheOutroToTheMenu()
        {
            SaveHandler.GameSaveData.persistentUpgrades = new LevelUpgrades();
            // With four levels complete, BeginMission(4) moves three entries down from Mission 1.
            foreach (string name in new[] { "Level0", "Level1", "Level2", "Level3" })
                SaveHandler.GameSaveData.persistentUpgrades.AddLevelComplete(name);
            game.MainMenu();
            game.BeginMission(4);
            Assert.Equal(4, game.Level.LevelNumber);

            DefeatBoss();
            game.Step(120, 0.1);
            // Defeating the fourth boss loads level 5, whose 75 s of stepped game time (300 ×
            // 0.25) must run out to the menu.
            Assert.Equal(5, game.Level.LevelNumber);
            game.Step(300, 0.25);
            Assert.Null(game.Level);
            Assert.False(game.Game.menuHandler.gameInProgress);
            Assert.Contains("Level5", SaveHandler.GameSaveData.persistentUpgrades.levelsCompleteList);
        }

        [Fact]
        public void LaserBoxBringsPlayerOneBackIntoTheArena()
        {
            SaveHandler.GameSaveData.persistentUpgrades = new LevelUpgrades();
            foreach (string name in new[] { "Level0", "Level1", "Level2" })
                SaveHandler.GameSaveData.persistentUpgrades.AddLevelComplete(name);
            game.MainMenu();
            game.BeginMission(3);
            Level level = game.Level;
            // Leaves the laser boss with 85 health once the fight is under way.
            FightBoss(85);
            game.Step(1);

            // Above the opening in the arena's top wall, then past the five second laser-box timer;
            // steps that hang end the run instead of stalling it.
            level.PlayerOne.Body.Position = new Vector2(12 * 16, 30 * 16);
            // The timer fires once after 60 s (a period of -1 means no repeat) and ends the
            // process. The using block disposes it once the steps return, so it cannot fire later.
            using (new System.Threading.Timer(_ => Environment.FailFast("The laser-box steps hung."), null, 60000, -1))
                game.Step(30, 0.2);
            Rectangle arena = GameHarness.Field<Rectangle>(level.Boss, "safetyRectangle");
            Assert.True(level.PlayerOne.Body.Rectangle.Intersects(arena));
            Assert.Contains(GameHarness.Field<List<ObjectBase>>(level.Boss, "spawnedObjects"),
                o => o is EnemyActor_BossLaser.LaserBox && arena.Contains(o.Body.Position));
        }

        [Fact]
        public void RightTriggerFiresTheGunAtAGrunt()
        {
            SaveHandler.GameSaveData.persistentUpgrades = new LevelUpgrades();
            SaveHandler.GameSaveData.persistentUpgrades.AddLevelComplete("Level0");
            game.MainMenu();
            game.BeginMission(1);
            Level level = game.Level;
            // Both triggers are set to rest. A trigger at 0 is sent as short.MinValue and must
            // read as 0, not as pressed.
            game.Pad.Move(Stubs.VirtualGamePad.Axis.LeftTrigger, 0);
            game.Pad.Move(Stubs.VirtualGamePad.Axis.RightTrigger, 0);
            game.Step(2);
            GamePadState rest = GamePad.GetState(PlayerIndex.One);
            Assert.Equal(new GamePadTriggers(0, 0), rest.Triggers);
            Assert.False(rest.IsButtonDown(Buttons.RightTrigger) || rest.IsButtonDown(Buttons.LeftTrigger));

            // Cell (8, 4) is (128, 64) in units; standing there must give the gun.
            level.PlayerOne.Body.Position = new Vector2(8 * 16, 4 * 16);
            game.Step(3);
            Assert.True(level.CurrentUpgrades.gotSERGUN);
            EnemyActorBase grunt = GameHarness.Field<List<EnemyActorBase>>(level, "enemyList").First(e => e is EnemyActor_Grunt);
            // The player stands 48 units left of the grunt, with the right stick aimed right and
            // the trigger held for two frames. Sixty more frames let the shots land.
            level.PlayerOne.Body.Position = grunt.Body.Position - new Vector2(48, 0);
            game.Pad.Move(Stubs.VirtualGamePad.Axis.RightX, 1);
            game.Pad.Move(Stubs.VirtualGamePad.Axis.RightTrigger, 1);
            game.Step(2);
            game.Pad.Move(Stubs.VirtualGamePad.Axis.RightTrigger, 0);
            game.Step(60);
            game.Pad.Move(Stubs.VirtualGamePad.Axis.RightX, 0);
            Assert.Equal(0, grunt.Health);

            // A grunt that reaches player one's own spot stays beside it.
            grunt = GameHarness.Field<List<EnemyActorBase>>(level, "enemyList").Last(e => e is EnemyActor_Grunt);
            // After 6 s of game time, the grunt is set onto the player's own spot, and one frame
            // later it must be within 32 units.
            level.PlayerOne.Body.Position = grunt.Body.Position - new Vector2(100, 0);
            game.Step(60, 0.1);
            grunt.Body.Position = level.PlayerOne.Body.Position;
            game.Step(1);
            Assert.InRange(Vector2.Distance(grunt.Body.Position, level.PlayerOne.Body.Position), 0, 32);
        }

        [Fact]
        public void SecondPadDropsInAndOut()
        {
            SaveHandler.GameSaveData.persistentUpgrades = new LevelUpgrades();
            SaveHandler.GameSaveData.persistentUpgrades.AddLevelComplete("Level0");
            game.MainMenu();
            game.BeginMission(1);
            Level level = game.Level;

            // The first Start on pad two adds player two at player one's position. The second
            // removes player two, and the third does not bring it back but shows a message.
            game.Tap(Buttons.Start, game.PadTwo);
            Assert.NotNull(level.PlayerTwo);
            Assert.Equal(level.PlayerOne.Body.Position, level.PlayerTwo.Body.Position);

            game.Tap(Buttons.Start, game.PadTwo);
            Assert.Null(level.PlayerTwo);
            game.Tap(Buttons.Start, game.PadTwo);
            Assert.Null(level.PlayerTwo);
            Assert.True(GameHarness.Field<bool>(level, "showMessage"));
        }

        [Fact]
        public void PauseMenuReturnsToTheLevelOrLeavesItSaved()
        {
            SaveHandler.GameSaveData.persistentUpgrades = new LevelUpgrades();
            SaveHandler.GameSaveData.persistentUpgrades.AddLevelComplete("Level0");
            game.MainMenu();
            game.BeginMission(1);

            // Start pauses the level, which disables the level handler; the first entry resumes
            // it.
            game.Tap(Buttons.Start);
            Assert.False(game.Game.levelHandler.Enabled);
            game.Choose(0);
            game.Step(2);
            Assert.True(game.Game.levelHandler.Enabled);

            game.Tap(Buttons.Start);
            // The fifth entry, followed by up and A, leaves the level and ends the game in
            // progress.
            game.Choose(4);
            game.Tap(Buttons.DPadUp);
            game.Tap(Buttons.A);
            Assert.Null(game.Level);
            Assert.False(game.Game.menuHandler.gameInProgress);
        }
    }
}
