// Stand-in for the Unity engine (UnityEngine): audio is silent; AudioSource holds its clip, volume and play state.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public void Play() { }
    }
}
