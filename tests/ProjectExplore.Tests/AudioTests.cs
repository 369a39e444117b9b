/*
 * Drives the static AudioHandler through the shared GameHarness and checks the result by reading
 * its private static fields through GameHarness.Field. Music volume pauses and resumes the menu
 * track, the effect list holds at most four cues, and the once flag skips a cue that is already
 * playing. Every cue name in use must exist in the sound bank, and volumes above one are refused.
 * Volumes and the effect list outlast each test, so the tests reset what they change.
 */
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace ProjectExplore.Tests
{
    [Collection("Game")]
    public class AudioTests
    {
        readonly GameHarness game;
        public AudioTests(GameHarness game) { this.game = game; }

        /// <summary>
        /// Both properties read the field afresh on each access, so they show the state after the
        /// latest stepped frames.
        /// </summary>
        static Cue Music => GameHarness.Field<Cue>(typeof(AudioHandler), "music");
        static List<Cue> SoundEffects => GameHarness.Field<List<Cue>>(typeof(AudioHandler), "soundEffects");

        [Fact]
        public void MenuMusicPausesAtZeroVolumeAndResumes()
        {
            game.MainMenu();
            AudioHandler.ChangeMusicVolume(1);
            // Frames are stepped after each volume change so that the game's update runs before
            // the cue's state is read.
            game.Step(2);
            Assert.Equal("track0", Music.Name);
            Assert.True(Music.IsPlaying);

            AudioHandler.ChangeMusicVolume(0);
            game.Step(2);
            Assert.True(Music.IsPaused);

            AudioHandler.ChangeMusicVolume(0.5f);
            game.Step(2);
            Assert.False(Music.IsPaused);
            Assert.True(Music.IsPlaying);
        }

        [Fact]
        public void SoundEffectsPlayUpToFourAtOnceAndOnceSkipsAPlayingCue()
        {
            AudioHandler.ChangeSoundEffectVolume(1);
            // Lets the effects of earlier tests end and be cleared.
            Thread.Sleep(700);
            game.Step(3);
            Assert.Empty(SoundEffects);

            AudioHandler.PlaySoundEffect("shield");
            Assert.Equal("shield", SoundEffects[0].Name);
            Assert.True(SoundEffects[0].IsPlaying);

            // Passing true skips a cue of that name that is still playing: boost is added, but the
            // second shield is not, which leaves two.
            AudioHandler.PlaySoundEffect("boost", true);
            AudioHandler.PlaySoundEffect("shield", true);
            Assert.Equal(2, SoundEffects.Count);

            AudioHandler.PlaySoundEffect("charge");
            AudioHandler.PlaySoundEffect("rotate");
            AudioHandler.PlaySoundEffect("slower");
            // Five requests leave four cues: slower, the fifth, is not added, and the first four
            // stay in the order they were played.
            Assert.Equal(new[] { "shield", "boost", "charge", "rotate" }, SoundEffects.ConvertAll(c => c.Name));
        }

        [Fact]
        public void EveryCueTheGameNamesIsInTheSoundBank()
        {
            SoundBank bank = GameHarness.Field<SoundBank>(typeof(AudioHandler), "soundBank");
            // The first word of each cues.txt line that is not a comment is fetched from the bank
            // and disposed at once; the test passes only if the bank yields each one.
            foreach (string line in System.IO.File.ReadAllLines("../../../../../ProjectExplore/Content/Audio/cues.txt"))
                if (!line.StartsWith("//"))
                    bank.GetCue(line.Split(' ')[0]).Dispose();
            // Only literal lowercase names passed straight to PlaySoundEffect in the game's source
            // match the pattern.
            foreach (string file in System.IO.Directory.GetFiles("../../../../../ProjectExplore/src", "*.cs"))
                foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(System.IO.File.ReadAllText(file), "PlaySoundEffect\\(\"([a-z]+)\""))
                    bank.GetCue(m.Groups[1].Value).Dispose();
        }

        [Fact]
        public void VolumeChangesAboveOneAreIgnored()
        {
            AudioHandler.ChangeMusicVolume(0.25f);
            AudioHandler.ChangeSoundEffectVolume(0.5f);
            AudioHandler.ChangeMusicVolume(1.5f);
            AudioHandler.ChangeSoundEffectVolume(2f);
            // Neither value above one replaces the saved volumes of 0.25 and 0.5.
            Assert.Equal(0.25f, SaveHandler.GameSaveData.MusicVolume);
            Assert.Equal(0.5f, SaveHandler.GameSaveData.SoundEffectVolume);
            // Full volume is restored for later tests that share the harness.
            AudioHandler.ChangeMusicVolume(1);
            AudioHandler.ChangeSoundEffectVolume(1);
        }
    }
}
