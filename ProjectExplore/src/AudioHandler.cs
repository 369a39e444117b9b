/*
 * Runs all game audio through one static XACT engine, sound bank and wave bank, which are loaded
 * when the class is first used. One music cue is kept at a time. Update pauses it while the Guide
 * is showing, while the music volume is 0, or while the user's own music holds the media player;
 * it resumes or first plays the cue once none of these holds. Sound effects live in a small list
 * of cues that Update prunes once they finish. Update also calls audioEngine.Update every frame,
 * which XACT needs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
namespace ProjectExplore
{
    public class AudioHandler : DrawableGameComponent
    {
        static private AudioEngine audioEngine = new AudioEngine("Content/Audio/exploreAudio.xgs");
        static private SoundBank soundBank = new SoundBank(audioEngine, "Content/Audio/Sound bank.xsb");
        static WaveBank waveBank = new WaveBank(audioEngine, "Content/Audio/Wave Bank.xwb");
        /// <summary>
        /// The single current music cue; it is null when none was fetched or fetching failed, and
        /// then Update leaves music alone.
        /// </summary>
        static private Cue music;
        /// <summary>
        /// Sound-effect cues that are still alive; Update disposes finished ones, and
        /// PlaySoundEffect refuses new ones while more than 3 are held.
        /// </summary>
        static private List<Cue> soundEffects = new List<Cue>();
        public AudioHandler(Game game)
            : base(game)
        {

        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // The menuup cue fetched here is stopped and disposed straight away by
            // PlayImmediately(0), which leaves the track0 cue as the music.
            music = soundBank.GetCue("menuup");

            PlayImmediately(0); 

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            if (music != null)
            {
                if (!music.IsPaused && (Guide.IsVisible ||
                    (!music.IsPaused && SaveHandler.GameSaveData.MusicVolume == 0) ||
                    (!music.IsPaused && !MediaPlayer.GameHasControl)))
                {
                    music.Pause();
                }

                if ((music.IsPaused || !music.IsPlaying) &&
                    (!Guide.IsVisible && SaveHandler.GameSaveData.MusicVolume != 0 &&
                    MediaPlayer.GameHasControl))
                {
                    if (music.IsPaused)
                        music.Resume();
                    else
                        music.Play();
                }
            }

            // Finished cues are disposed and dropped from the list, so the cap in PlaySoundEffect
            // counts only sounds still playing.
            for (int i = 0; i < soundEffects.Count; i++)
            {
                if (soundEffects[i].IsPlaying == false)
                {
                    soundEffects[i].Dispose();
                    soundEffects.RemoveAt(i);
                }
            }

            audioEngine.Update();

            base.Update(gameTime);
        }


        /// <summary>
        /// A disposed cue cannot be reused, so music is set to null, and Update then skips it until
        /// a new cue is fetched.
        /// </summary>
        static public void StopImmediately()
        {
            if (music != null)
            {
                music.Stop(AudioStopOptions.Immediate);
                music.Dispose();
                music = null;
            }
        }

        /// <summary>
        /// Only fetches the cue named "track" plus the number, so 2 gives "track2"; it does not
        /// start it. Update plays it on a later frame once the pause conditions are clear. A failed
        /// fetch leaves music null and silent.
        /// </summary>
        static public void PlayImmediately(int song)
        {
            StopImmediately();
            try
            {
                music = soundBank.GetCue("track" + song);
            }
            catch (Exception)
            {
                music = null;
            }

        }

        /// <summary>
        /// Plays nothing while the saved effect volume is 0. New cues are accepted while the list
        /// holds 0 to 3, so at most 4 play at once. Any exception from fetching or playing is
        /// swallowed, and then nothing plays.
        /// </summary>
        static public void PlaySoundEffect(string audioString)
        {
            if (SaveHandler.GameSaveData.SoundEffectVolume == 0)
                return;

            try
            {
                if (soundEffects.Count > 3)
                    return;
                Cue cue = soundBank.GetCue(audioString);

                soundEffects.Add(cue);

                soundEffects[soundEffects.Count - 1].Play();
            }
            catch (Exception)
            {


            }
        }

        /// <summary>
        /// With once set, a temporary cue is fetched only to learn its name, and the effect is
        /// skipped if a live cue with that name already exists. If that lookup throws, play stays
        /// true and the plain overload is still called.
        /// </summary>
        static public void PlaySoundEffect(string audioString, bool once)
        {
            bool play = true;

            if (once)
            {
                try
                {
                    Cue cue = soundBank.GetCue(audioString);

                    for (int i = 0; i < soundEffects.Count; i++)
                        if (soundEffects[i].Name == cue.Name)
                            play = false;
                    // The cue is only read for its name, so it is disposed here.
                    cue.Dispose();
                }
                catch (Exception)
                {


                }
            }

            if (play)
                PlaySoundEffect(audioString);
        }

        static public void ChangeSoundEffectVolume(float value)
        {
            ChangeVolume("Sound Effect", value, ref SaveHandler.GameSaveData.SoundEffectVolume);
        }

        static public void ChangeMusicVolume(float value)
        {
            ChangeVolume("Music", value, ref SaveHandler.GameSaveData.MusicVolume);
        }

        /// <summary>
        /// Values above 1 are ignored. An accepted value sets the XACT category volume and is
        /// written through the ref into the save data. The category names must match categories
        /// defined in the audio project.
        /// </summary>
        static private void ChangeVolume(string categoryName, float value, ref float displayedVolume)
        {
            if (value > 1f)
                return;

            audioEngine.GetCategory(categoryName).SetVolume(value);
            displayedVolume = value;
        }


        /// <summary>
        /// Pushes the saved volumes into the engine; each saved value is passed both as the new
        /// value and as its own target, so it is rewritten unchanged.
        /// </summary>
        static public void SetVolume()
        {
            ChangeVolume("Music", SaveHandler.GameSaveData.MusicVolume, ref SaveHandler.GameSaveData.MusicVolume);
            ChangeVolume("Sound Effect", SaveHandler.GameSaveData.SoundEffectVolume, ref SaveHandler.GameSaveData.SoundEffectVolume);
        }
    }
}
