using UnityEngine;

/// <summary>
/// Base of the persistent audio players (BgmManager, SoundManager): one instance per type, which
/// plays its clips by index on its own AudioSource. A second copy removes itself.
/// </summary>
public class AudioPlayer<T> : MonoBehaviour where T : AudioPlayer<T>
{
    public static T instance;
    public AudioClip[] clips = new AudioClip[0];
    protected AudioSource _audio;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = (T)this;
        _audio = gameObject.AddComponent<AudioSource>();
    }

    public void Play(int index)
    {
        _audio.clip = index < clips.Length ? clips[index] : null;
        _audio.Play();
    }
}
