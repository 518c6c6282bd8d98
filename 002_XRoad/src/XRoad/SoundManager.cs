/*
 * Wraps an XACT audio engine, wave bank and sound bank loaded from fixed content paths, and keeps
 * background music going by starting a fresh cue whenever the last one is missing or stopped.
 * Update must run every frame because it pumps the audio engine; the other methods start or
 * control single cues for callers.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace XRoad
{
    public class SoundManager : Microsoft.Xna.Framework.GameComponent
    {
        
        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;

        Cue Music;
        public SoundManager(XRoadGame game) :
            base(game)
        {
            audioEngine = new AudioEngine("Content\\Audio\\audio.xgs");
            waveBank = new WaveBank(audioEngine, "Content\\Audio\\Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, "Content\\Audio\\Sound Bank.xsb");
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            // The XACT engine has to be updated each frame for cues to advance.
            audioEngine.Update();
            base.Update(gameTime);

            // On the first update Music is null; afterwards a stopped cue is replaced with a new
            // one, since a finished cue is not played again.
            if (Music == null || Music.IsStopped)
            {
                Music = soundBank.GetCue("Strings For Power");
                Music.Play();
            }
        }

        /// <summary>
        /// Plays a cue without returning it, so the caller cannot stop or pause it later.
        /// </summary>
        public void PlayOneShot(string CueName)
        {
            soundBank.PlayCue(CueName);
        }

        /// <summary>
        /// Returns the playing cue so the caller can pause, resume or stop it through the methods
        /// below.
        /// </summary>
        public Cue StartCue(string CueName)
        {
            Cue res = soundBank.GetCue(CueName);
            res.Play();
            return res;
        }

        public void PlayCue(Cue sound)
        {
            if (sound.IsPaused)
            {
                sound.Resume();
            }
            else
            {
                sound.Play();
            }
        }

        public void StopCue(Cue sound)
        {
            // AsAuthored stops the cue using the stop behaviour set in the sound bank rather than
            // cutting it off at once.
            sound.Stop(AudioStopOptions.AsAuthored);
        }

        public void PauseCue(Cue sound)
        {
            sound.Pause();
        }

        public void ResumeCue(Cue sound)
        {
            sound.Resume();
        }
    }
}
