// Stands in for the Unity engine: ParticleSystem, holding whether it plays and emits (no particles are simulated).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool playing;

        public bool enableEmission { get; set; } = true;

        public bool isPlaying
        {
            get { return playing; }
        }

        // Plays this system and the particle systems below it, as Unity does.
        public void Play()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
            {
                system.playing = true;
            }
        }
    }
}
