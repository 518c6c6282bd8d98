// Stand-in for XNA Framework 1.0: XACT audio (AudioEngine, WaveBank, SoundBank, Cue), silent; it opens no file.
namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions
    {
        AsAuthored
    }

    public class AudioEngine
    {
        public AudioEngine(string settingsFile)
        {
        }

        public void Update()
        {
        }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
        }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
        }

        /// <summary>
        /// A new cue, prepared and not yet played.
        /// </summary>
        public Cue GetCue(string name)
        {
            return new Cue();
        }

        public void PlayCue(string name)
        {
            GetCue(name).Play();
        }
    }

    /// <summary>
    /// Prepared, then played once: it plays (or is paused) until stopped, and a stopped cue stays stopped.
    /// Being silent, it keeps only whether it is paused or was stopped.
    /// </summary>
    public class Cue
    {
        bool stopped;
        bool paused;

        internal Cue()
        {
        }

        public bool IsStopped { get { return stopped; } }

        public bool IsPaused { get { return paused; } }

        public void Play()
        {
        }

        public void Pause()
        {
            paused = true;
        }

        public void Resume()
        {
            paused = false;
        }

        public void Stop(AudioStopOptions options)
        {
            stopped = true;
        }
    }
}
