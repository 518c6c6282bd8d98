// Stand-in for XNA Framework 1.0: XACT audio (AudioEngine, WaveBank, SoundBank, Cue), silent; it opens no file.
namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions
    {
        AsAuthored,
        Immediate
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
            return new Cue(name);
        }

        public void PlayCue(string name)
        {
            GetCue(name).Play();
        }
    }

    /// <summary>
    /// Prepared, then played once: it plays (or is paused) until stopped, and a stopped cue stays stopped.
    /// </summary>
    public class Cue
    {
        enum CueState
        {
            Prepared,
            Playing,
            Paused,
            Stopped
        }

        string name;
        CueState state = CueState.Prepared;

        internal Cue(string name)
        {
            this.name = name;
        }

        public string Name { get { return name; } }
        public bool IsPrepared { get { return state == CueState.Prepared; } }
        public bool IsPlaying { get { return state == CueState.Playing || state == CueState.Paused; } }
        public bool IsPaused { get { return state == CueState.Paused; } }
        public bool IsStopped { get { return state == CueState.Stopped; } }

        public void Play()
        {
            if (state == CueState.Prepared)
            {
                state = CueState.Playing;
            }
        }

        public void Pause()
        {
            if (state == CueState.Playing)
            {
                state = CueState.Paused;
            }
        }

        public void Resume()
        {
            if (state == CueState.Paused)
            {
                state = CueState.Playing;
            }
        }

        public void Stop(AudioStopOptions options)
        {
            state = CueState.Stopped;
        }
    }
}
