// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener): silent; keeps clip, volume and loop.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public void Play() { }
        public void Stop() { }
        public void Pause() { }
    }

    public class AudioListener : Behaviour { }
}
