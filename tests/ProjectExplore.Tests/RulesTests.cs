/*
 * Checks the rules of LevelUpgrades and Timer on plain objects, without the game fixture. Upgrade
 * lists keep each level name once, the boost limit grows with upgrades, and Timer fires once per
 * period and raises ticks at equal shares of it for a set length.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace ProjectExplore.Tests
{
    public class RulesTests
    {
        [Fact]
        public void ALevelNameCountsOncePerUpgradeList()
        {
            LevelUpgrades upgrades = new LevelUpgrades();
            // Repeated names are ignored within one list, but artifact one and artifact two are
            // separate lists, so Level1 counts twice in all.
            upgrades.AddArtifactOne("Level1");
            upgrades.AddArtifactOne("Level1");
            upgrades.AddArtifactTwo("Level1");
            upgrades.AddLevelComplete("Level1");
            upgrades.AddLevelComplete("Level1");
            upgrades.AddLevelComplete("Level2");

            Assert.Equal(2, upgrades.AmountOfArtifacts());
            Assert.Equal(new[] { "Level1", "Level2" }, upgrades.levelsCompleteList);
        }

        [Fact]
        public void BoostLimitGrowsWithBoostUpgradesAndBoostPlus()
        {
            LevelUpgrades upgrades = new LevelUpgrades();
            // Starts at 100, is expected to be 150 after two boost upgrades, and 225 once
            // gotBOOSTPLUS is set.
            Assert.Equal(100f, upgrades.BoostLimit);
            upgrades.AddBoostUpgrades("Level1");
            upgrades.AddBoostUpgrades("Level2");
            Assert.Equal(150f, upgrades.BoostLimit);
            upgrades.gotBOOSTPLUS = true;
            Assert.Equal(225f, upgrades.BoostLimit);
        }

        /// <summary>
        /// Only the elapsed time matters to Timer here; total time is left at zero.
        /// </summary>
        static GameTime Elapsed(double seconds) => new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));

        [Fact]
        public void TimerFiresOncePerPeriodAndStartsAgain()
        {
            Timer timer = new Timer(1);
            Assert.False(timer.UpdateTimerAndCheck(Elapsed(0.6)));
            // 0.6 + 0.6 = 1.2 seconds passes the 1-second period, so this call fires.
            Assert.True(timer.UpdateTimerAndCheck(Elapsed(0.6)));
            // After firing, the time starts again at 0 rather than carrying the extra 0.2, so the
            // next 0.6 does not fire.
            Assert.Equal(0, timer.CurrentTime);
            Assert.False(timer.UpdateTimerAndCheck(Elapsed(0.6)));
        }

        [Fact]
        public void TimerTicksAtEqualShares()
        {
            // Four ticks over 4 seconds: one at the start, then at 25, 50 and 75 percent.
            Timer timer = new Timer(4, 4, 0);
            timer.UpdateTimerAndCheck(Elapsed(0.1));
            Assert.Equal(1, timer.TicksReached);
            // A reached tick reports true once, then false until the next tick.
            Assert.True(timer.TickReached());
            Assert.False(timer.TickReached());
            timer.UpdateTimerAndCheck(Elapsed(1.0));
            Assert.Equal(2, timer.TicksReached);
            timer.UpdateTimerAndCheck(Elapsed(2.0));
            Assert.Equal(3, timer.TicksReached);
        }

        [Fact]
        public void TimerTickStaysRaisedForItsLength()
        {
            // The tick length of 0.5 seconds is set once by property and once by the constructor's
            // third argument; both must act alike.
            foreach (Timer timer in new[] { new Timer(10) { TickLength = 0.5 }, new Timer(10, 1, 0.5) })
            {
                timer.UpdateTimerAndCheck(Elapsed(0.1));
                Assert.True(timer.TickReached());
                // Within its length the tick stays raised over repeated checks.
                Assert.True(timer.TickReached());
                timer.UpdateTimerAndCheck(Elapsed(0.6));
                // At 0.7 seconds the tick, now past its 0.5-second length, reports true once more
                // and then false.
                Assert.True(timer.TickReached());
                Assert.False(timer.TickReached());
            }
        }
    }
}
