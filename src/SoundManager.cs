/*
 * Loads menu effects, drums, death sounds and five banks of numbered instrument samples from the
 * content manager, then plays them as SoundEffectInstances held in fixed slot arrays. Each
 * instrument has two playback slots and one preloaded next sample: a play call starts the
 * preloaded sample in a free slot, then loads the numbered sample for the following call. Stored
 * per-instrument volumes apply to new notes, and SetVolume also updates notes already sounding.
 * Init must run first because it stores the content manager and creates the slot arrays, and Reset
 * then primes every next sample. Background songs go through MediaPlayer.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace RhythmGame
{
    public static class Sound
    {
        static Song[] music = new Song[10];
        /// <summary>
        /// LoadEffects fills slots 0 to 5; the other entries stay null.
        /// </summary>
        static SoundEffect[] effects = new SoundEffect[10];
        /// <summary>
        /// Shared by playEffect and PlayDeath; a slot is reused once its instance is null, disposed
        /// or stopped.
        /// </summary>
        static SoundEffectInstance[] effectsI = new SoundEffectInstance[20];

        static ContentManager content;

        private static Dictionary<string, float> noteTuningDict;
        private static Dictionary<string, int> noteEffectDict;
        
        static SoundEffect[] noteEffect;
        static SoundEffectInstance[] noteInstance;

        static SoundEffect[] deathSounds;

        /// <summary>
        /// The instrument slot arrays get two entries each, which is why the pause, resume, stop
        /// and volume code walks indices 0 and 1. CheatLoad then loads every numbered instrument
        /// sample up front.
        /// </summary>
        public static void Init(ContentManager _content)
        {
            content = _content;

            LoadEffects(_content);
            LoadDrums(_content);
            LoadDeath(_content);

            bassI = new SoundEffectInstance[2];
            bingI = new SoundEffectInstance[2];
            beepI = new SoundEffectInstance[2];
            brrpI = new SoundEffectInstance[2];
            bangI = new SoundEffectInstance[2];

            CheatLoad(content);
        }

        /// <summary>
        /// Primes each instrument with sample number 1. It needs content from Init and must run
        /// before any Play call, since those call CreateInstance on the next sample.
        /// </summary>
        public static void Reset()
        {
            nextBass = GetSample(bassS + 1);
            nextBing = GetSample(bingS + 1);
            nextBeep = GetSample(beepS + 1);
            nextBrrp = GetSample(brrpS + 1);
            nextBang = GetSample(bangS + 1);
        }
        #region Play stop pause resume
        public static void PauseInstance(SoundEffectInstance i)
        {
            if (i == null) return;
            if (i.IsDisposed) return;

            i.Pause();
        }
        /// <summary>
        /// Stopped instances stay stopped; only paused or playing ones are resumed.
        /// </summary>
        public static void ResumeInstance(SoundEffectInstance i)
        {
            if (i == null) return;
            if (i.IsDisposed) return;
            if (i.State == SoundState.Stopped) return;

            i.Resume();
        }

        /// <summary>
        /// Disposing rather than stopping leaves the slot disposed, which the Play methods treat as
        /// free. Already stopped instances are skipped.
        /// </summary>
        public static void StopInstance(SoundEffectInstance i)
        {
            if (i == null) return;
            if (i.IsDisposed) return;
            if (i.State == SoundState.Stopped) return;

            i.Dispose();
        }
        public static void PauseInstruments()
        {
            for (int i = 0; i < 2; i++)
            {
                PauseInstance(bassI[i]);
                PauseInstance(beepI[i]);
                PauseInstance(brrpI[i]);
                PauseInstance(bingI[i]);
                PauseInstance(bangI[i]);
            }
        }

        public static void ResumeInstruments()
        {
            for (int i = 0; i < 2; i++)
            {
                ResumeInstance(bassI[i]);
                ResumeInstance(beepI[i]);
                ResumeInstance(brrpI[i]);
                ResumeInstance(bingI[i]);
                ResumeInstance(bangI[i]);
            }
        }

        public static void StopInstruments()
        {
            for (int i = 0; i < 2; i++)
            {
                StopInstance(bassI[i]);
                StopInstance(beepI[i]);
                StopInstance(brrpI[i]);
                StopInstance(bingI[i]);
                StopInstance(bangI[i]);
            }
        }
        #endregion

        /// <summary>
        /// Every instrument path goes through here, so the number appended by the Play methods
        /// picks the file.
        /// </summary>
        private static SoundEffect GetSample(string location)
        {
            return content.Load<SoundEffect>(location);
        }

        #region Effects
        private static void LoadEffects(ContentManager content)
        {
            //Menu sounds
            effects[0] = content.Load<SoundEffect>("Sound/Effects/select");

            effects[1] = content.Load<SoundEffect>("Sound/Effects/jump");
            effects[2] = content.Load<SoundEffect>("Sound/Effects/build");

            effects[3] = content.Load<SoundEffect>("Sound/Effects/Die1");
            effects[4] = content.Load<SoundEffect>("Sound/Effects/die2");
            effects[5] = content.Load<SoundEffect>("Sound/Effects/Cheers");
        }
        public static void PlayCheer() { playEffect(5, 1); }
        public static void PlayBuild() { playEffect(2, 0.3f); }
        /// <summary>
        /// Random.Next excludes its upper bound, so this picks effect 3 or 4, one of the two die
        /// sounds.
        /// </summary>
        public static void PlayGameOver() { int r = GamestateManager.random.Next(3, 5); playEffect(r, 1); }

        public static class Effects
        {
            /// <summary>
            /// Matches effects[1], the jump sound.
            /// </summary>
            public const int Jump = 1;
        }
        #endregion

        #region Death
        static void LoadDeath(ContentManager content)
        {
            deathSounds = new SoundEffect[4];
            deathSounds[0] = content.Load<SoundEffect>("Sound/Effects/Death/1");
            deathSounds[1] = content.Load<SoundEffect>("Sound/Effects/Death/2");
            deathSounds[2] = content.Load<SoundEffect>("Sound/Effects/Death/3");
            deathSounds[3] = content.Load<SoundEffect>("Sound/Effects/Death/4");
        }
        #endregion

        #region better instruments
        static SoundEffect[][] instrumentSamples;
        /// <summary>
        /// Bank order here is bang, beep, bing, brrp, bosh, which differs from the instrument
        /// numbers used by SetVolume. Entry x loads file number x + 1, so bang entries 0 to 89 load
        /// "bang 1" to "bang 90".
        /// </summary>
        static void CheatLoad(ContentManager content)
        {
            instrumentSamples = new SoundEffect[5][];

            instrumentSamples[0] = new SoundEffect[90]; //bang
            instrumentSamples[1] = new SoundEffect[88]; //beep
            instrumentSamples[2] = new SoundEffect[91]; //bing
            instrumentSamples[3] = new SoundEffect[89]; //brrp
            instrumentSamples[4] = new SoundEffect[88]; //bosh

            for (int i = 0; i < 5; i++)
            {
                for (int x = 0; x < instrumentSamples[i].Length; x++)
                {
                    switch (i)
                    {
                        case 0:
                            instrumentSamples[i][x] = content.Load<SoundEffect>(bangS + (x + 1));
                            break;
                        case 1:
                            instrumentSamples[i][x] = content.Load<SoundEffect>(beepS + (x + 1));
                            break;
                        case 2:
                            instrumentSamples[i][x] = content.Load<SoundEffect>(bingS + (x + 1));
                            break;
                        case 3:
                            instrumentSamples[i][x] = content.Load<SoundEffect>(brrpS + (x + 1));
                            break;
                        case 4:
                            instrumentSamples[i][x] = content.Load<SoundEffect>(bassS + (x + 1));
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Each path ends in a space, so appending a number gives names such as "bosh 12".
        /// </summary>
        static string bassS = "Sound/Instruments/Freeze Bosh/bosh ";
        static string bingS = "Sound/Instruments/Freeze Bing/bing ";
        static string bangS = "Sound/Instruments/Freeze Bang/bang ";
        static string beepS = "Sound/Instruments/Freeze Beep/beep ";
        static string brrpS = "Sound/Instruments/Freeze Brrp/brrp ";
        #endregion

        #region Drums
        static void LoadDrums(ContentManager content)
        {
            // Only indices 0 to 2 of Drum hold samples, so PlayDrumEffect needs one of those
            // indices.
            Drum[0] = content.Load<SoundEffect>("Sound/Drums/0-kick");
            Drum[1] = content.Load<SoundEffect>("Sound/Drums/1-snare");
            Drum[2] = content.Load<SoundEffect>("Sound/Drums/2-hihat");
        }

        static SoundEffect[] Drum = new SoundEffect[11];
        static SoundEffectInstance[] DrumI = new SoundEffectInstance[11];

        public static void PlayDrum(int i)
        {
            PlayDrumEffect(i, 0);
        }

        public static void PlayDeath()
        {
            if (playFx)
            {
                // If no slot is null, disposed or stopped, freeSlot stays 0 and slot 0 is
                // overwritten.
                int freeSlot = 0;

                for (int i = 0; i < effectsI.Length; i++)
                {
                    if (effectsI[i] == null) { freeSlot = i; break; }
                    else if (effectsI[i].IsDisposed || effectsI[i].State == SoundState.Stopped)
                    {
                        freeSlot = i;
                        break;
                    }
                }
                int rand = GamestateManager.random.Next(0, deathSounds.Length);
                effectsI[freeSlot] = deathSounds[rand].CreateInstance();
                effectsI[freeSlot].Volume = 0.666f;
                // The first two death sounds play at 0.333 and the last two at 0.666.
                if (rand < 2) effectsI[freeSlot].Volume = 0.333f;
                effectsI[freeSlot].Play();
            }
        }

        public static void PlayDrumEffect(int i, float fVolume)
        {
            if (playFx && i >= 0)
            {

                // Disposing the previous instance of the same drum makes a new hit cut off the old
                // one. Each drum never has two copies sounding at once.
                if (DrumI[i] != null && !DrumI[i].IsDisposed)
                {
                    DrumI[i].Dispose();
                }
                DrumI[i] = Drum[i].CreateInstance();

                DrumI[i].Volume = fVolume;
                DrumI[i].Play();
            }
        }
        #endregion

        /// <summary>
        /// Each current volume is applied to new notes, and its default is the base for the Normal,
        /// Half and Quiet levels.
        /// </summary>
        static float bassVol = 0.75f;
        static float defaultBassVol = 0.75f;
        static float beepVol = 0.64f;
        static float defaultBeepVol = 0.64f;
        static float bingVol = 0.75f;
        static float defaultBingVol = 0.75f;
        static float brrpVol = 0.80f;
        static float defaultBrrpVol = 0.8f;
        static float bangVol = 0.7f;
        static float defaultBangVol = 0.7f;

        /// <summary>
        /// Each instrument has two playback slots plus the sample queued to play next.
        /// </summary>
        static SoundEffectInstance[] bassI;
        static SoundEffect nextBass;
        static SoundEffectInstance[] beepI;
        static SoundEffect nextBeep;
        static SoundEffectInstance[] bingI;
        static SoundEffect nextBing;
        static SoundEffectInstance[] brrpI;
        static SoundEffect nextBrrp;
        static SoundEffectInstance[] bangI;
        static SoundEffect nextBang;

        /// <summary>
        /// Scans the two slots for one that is null, disposed or stopped, starts the queued bosh
        /// sample there at bassVol, then queues sample number i. The sound heard is the one queued
        /// on the previous call. If both slots are busy, nothing plays and GamestateManager.Break
        /// is called.
        /// </summary>
        public static void PlayBass(int i)
        {
            if (i > 87) return;
            for (int x = 0; x < bassI.Length; x++)
            {
                bool next = false;
                if (bassI[x] != null)
                {
                    if (bassI[x].IsDisposed) next = true;
                    else if (bassI[x].State == SoundState.Stopped) next = true;
                }
                else next = true;

                if (next)
                {
                    bassI[x] = nextBass.CreateInstance();
                    bassI[x].Volume = bassVol;
                    bassI[x].Play();
                    nextBass = GetSample(bassS + i);
                    return;
                }
            }
            GamestateManager.Break();
        }

        /// <summary>
        /// Same slot and queue scheme as PlayBass, for the beep bank; numbers above 87 are ignored.
        /// </summary>
        public static void PlayBeep(int i)
        {
            if (i > 87) return;
            for (int x = 0; x < beepI.Length; x++)
            {
                bool next = false;
                if (beepI[x] != null)
                {
                    if (beepI[x].IsDisposed) next = true;
                    else if (beepI[x].State == SoundState.Stopped) next = true;
                }
                else next = true;

                if (next)
                {
                    beepI[x] = nextBeep.CreateInstance();
                    beepI[x].Volume = beepVol;
                    beepI[x].Play();
                    nextBeep = GetSample(beepS + i);
                    return;
                }
            }
            GamestateManager.Break();
        }

        /// <summary>
        /// Same scheme for the bang bank; the cutoff here is 88.
        /// </summary>
        public static void PlayBang(int i)
        {
            if (i > 88) return;
            for (int x = 0; x < bangI.Length; x++)
            {
                bool next = false;
                if (bangI[x] != null)
                {
                    if (bangI[x].IsDisposed) next = true;
                    else if (bangI[x].State == SoundState.Stopped) next = true;
                }
                else next = true;

                if (next)
                {
                    bangI[x] = nextBang.CreateInstance();
                    bangI[x].Volume = bangVol;
                    bangI[x].Play();
                    nextBang = GetSample(bangS + i);
                    return;
                }
            }
            GamestateManager.Break();
        }

        /// <summary>
        /// Plays the brrp bank through the same slot and queue scheme; numbers above 87 are
        /// ignored.
        /// </summary>
        public static void PlayMelody(int i)
        {
            if (i > 87) return;
            for (int x = 0; x < brrpI.Length; x++)
            {
                bool next = false;
                if (brrpI[x] != null)
                {
                    if (brrpI[x].IsDisposed) next = true;
                    else if (brrpI[x].State == SoundState.Stopped) next = true;
                }
                else next = true;

                if (next)
                {
                    brrpI[x] = nextBrrp.CreateInstance();
                    brrpI[x].Volume = brrpVol;
                    brrpI[x].Play();
                    nextBrrp = GetSample(brrpS + i);
                    return;
                }
            }
            GamestateManager.Break();
        }

        /// <summary>
        /// Same scheme for the bing bank; the cutoff is 88.
        /// </summary>
        public static void PlayBing(int i)
        {
            if (i > 88) return;
            for (int x = 0; x < bingI.Length; x++)
            {
                bool next = false;
                if (bingI[x] != null)
                {
                    if (bingI[x].IsDisposed) next = true;
                    else if (bingI[x].State == SoundState.Stopped) next = true;
                }
                else next = true;

                if (next)
                {
                    bingI[x] = nextBing.CreateInstance();
                    bingI[x].Volume = bingVol;
                    bingI[x].Play();
                    nextBing = GetSample(bingS + i);
                    return;
                }
            }
            GamestateManager.Break();
        }

        /// <summary>
        /// Instrument numbers are 1 beep, 2 bass, 3 bang, 4 brrp and 5 bing; any other number gives
        /// 0.
        /// </summary>
        public static float GetDefaultVolume(int i)
        {
            switch (i)
            {
                case 1:
                    return defaultBeepVol;
                case 2:
                    return defaultBassVol;
                case 3:
                    return defaultBangVol;
                case 4:
                    return defaultBrrpVol;
                case 5:
                    return defaultBingVol;
                default:
                    return 0;
            }
        }

        public static void HalfVolume(int instrument)
        {
            // Example: bass at its default 0.75 becomes about 0.281.
            SetVolume(instrument, GetDefaultVolume(instrument) / 2.666f);
        }

        public static void QuietVolume(int instrument)
        {
            // Example: beep at its default 0.64 becomes 0.064.
            SetVolume(instrument, GetDefaultVolume(instrument) / 10);
        }

        public static void NormalVolume(int instrument)
        {
            SetVolume(instrument, GetDefaultVolume(instrument));
        }

        /// <summary>
        /// set the volume of an instance to a defined value
        /// </summary>
        /// <param name="i"></param>
        /// <param name="volume"></param>
        private static void SetInstanceVolume(SoundEffectInstance i, float volume)
        {
            if (i == null) return;
            if (!i.IsDisposed) i.Volume = volume;
        }

        /// <summary>
        /// set the volume of all instances of a channel to a defined value
        /// </summary>
        /// <param name="instrument"></param>
        /// <param name="i"></param>
        public static void SetVolume(int instrument, float i)
        {
            switch (instrument)
            {
                case 2:
                    bassVol = i;
                    SetInstanceVolume(bassI[0], bassVol);
                    SetInstanceVolume(bassI[1], bassVol);
                    break;
                case 1:
                    beepVol = i;
                    SetInstanceVolume(beepI[0], beepVol);
                    SetInstanceVolume(beepI[1], beepVol);
                    break;
                case 3:
                    bangVol = i;
                    SetInstanceVolume(bangI[0], bangVol);
                    SetInstanceVolume(bangI[1], bangVol);
                    break;
                case 4:
                    brrpVol = i;
                    SetInstanceVolume(brrpI[0], brrpVol);
                    SetInstanceVolume(brrpI[1], brrpVol);
                    break;
                case 5:
                    bingVol = i;
                    SetInstanceVolume(bingI[0], bingVol);
                    SetInstanceVolume(bingI[1], bingVol);
                    break;

            }
        }

        public static void pauseSoundEffects()
        {
            for (int i = 0; i < effectsI.Length; i++)
            {
                if (effectsI[i] != null)
                    if (!effectsI[i].IsDisposed)
                        effectsI[i].Pause();
            }
        }

        public static void resumeSoundEffects()
        {
            for (int i = 0; i < effectsI.Length; i++)
            {
                if (effectsI[i] != null)
                    if (!effectsI[i].IsDisposed && effectsI[i].State != SoundState.Stopped)
                        effectsI[i].Resume();
            }
        }

        public static void playEffect(int i, float fVolume)
        {
            if (playFx)
            {
                // If every slot is busy, no instance is created, and the instance already in slot
                // 0 gets the new volume and is played.
                int freeSlot = 0;
                for (int a = 0; a < effectsI.Length; a++)
                {
                    if (effectsI[a] == null || effectsI[a].IsDisposed || effectsI[a].State == SoundState.Stopped)
                    {
                        effectsI[a] = effects[i].CreateInstance();
                        freeSlot = a;
                        break;
                    }
                }

                effectsI[freeSlot].Volume = fVolume;
                effectsI[freeSlot].Play();
            }
        }

        public static void PlayEffect(int i)
        {
            playEffect(i, 1);
        }

        /// <summary>
        /// Disposing frees the slot for playEffect and PlayDeath to reuse.
        /// </summary>
        public static void stopEffect(int i)
        {
            if (effectsI[i] != null)
                effectsI[i].Dispose();
        }

        public static void stopAllEffects()
        {
            // Bounded by effects.Length (10), so this covers slots 0 to 9 of effectsI.
            for (int a = 0; a < effects.Length; a++)
            {
                stopEffect(a);
            }
        }
        public static bool MusicEnabled = true;
        /// <summary>
        /// Does nothing when MusicEnabled is false, and any exception from MediaPlayer.Play is
        /// caught and ignored.
        /// </summary>
        public static void playMusic(int i, float fVolume)
        {
            try
            {
                if (MusicEnabled)
                {
                    MediaPlayer.Play(music[i]);
                }
            }
            catch (Exception)
            {

            }
        }
        public static void playMusic(int i, float fVolume, bool loop)
        {
            // IsRepeating is a MediaPlayer-wide setting, so it stays in force for songs played
            // later.
            MediaPlayer.IsRepeating = loop;
            playMusic(i, fVolume);
        }
        public static void playMusic(int i)
        {
            playMusic(i, 1);
        }
        public static void stopMusic()
        {
            MediaPlayer.Stop();
        }

        public static void pauseMusic()
        {
            // Pausing only from Playing and resuming only from Paused leaves a stopped player
            // stopped.
            if (MediaPlayer.State == MediaState.Playing)
            {
                MediaPlayer.Pause();
            }
        }

        public static void resumeMusic()
        {
            if (MediaPlayer.State == MediaState.Paused)
            {
                MediaPlayer.Resume();
            }
        }

        public static void MusicVolume(float newVol)
        {
            // Sets MediaPlayer's volume, which covers whichever song is playing.
            MediaPlayer.Volume = newVol;
        }
        /// <summary>
        /// Gates playEffect, PlayDeath and PlayDrumEffect; while it is false they play nothing.
        /// </summary>
        static bool playFx = true;
    }
}
