/*
 * Stand-in for Unity's AudioSource and ParticleSystem: they keep their settings and playing state;
 * nothing sounds or is drawn.
 */
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void PlayScheduled(double time) { Play(); }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioSettings
    {
        public static double dspTime { get { return Time.time; } }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
