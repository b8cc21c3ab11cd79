using UnityEngine;

/// <summary>
/// Persistent sound effects (kept by the DonDestroyObj beside it), played by SFX index:
/// Play((int)SoundManager.SFX.UpgradeBtn).
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    // Order of clips: boss win, button, box open.
    public enum SFX { BossWin, UpgradeBtn, BoxOpen }
    public AudioClip[] clips = new AudioClip[0];
    AudioSource _audio;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        _audio = gameObject.AddComponent<AudioSource>();
    }

    public void Play(int index)
    {
        _audio.clip = index < clips.Length ? clips[index] : null;
        _audio.Play();
    }
}
