// Stand-in for Unity's engine (UnityEngine): AudioSource and AudioClip. Nothing is heard; a source
// plays for its clip's length in real time, and what it played can be read back.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency == 0 ? 0f : samples / (float)frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float time;
        bool playing;

        /// <summary>How many times Play started the clip, for the host to read back.</summary>
        public int playCount { get; private set; }

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            time = 0f;
            playCount++;
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
        }

        internal void Advance(float realDeltaTime)
        {
            if (!playing) return;
            time += realDeltaTime * pitch;
            if (!loop && (clip == null || time >= clip.length)) Stop();
        }
    }
}
