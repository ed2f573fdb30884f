// Stands in for the Unity engine: AudioSource, recording the clip played with its settings, and when it is stopped.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool playing;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool mute { get; set; }

        // From Play until Stop (no sound is decoded here, so a clip's length is not known).
        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
