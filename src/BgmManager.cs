using System.Collections;
using UnityEngine;

/// <summary>
/// Persistent background music (kept by the DonDestroyObj beside it): Play(0) lobby, Play(1) game,
/// Play(2) boss; fades run in real time so a paused game (timeScale 0) or DOTween.Clear between
/// scenes does not stop them.
/// </summary>
public class BgmManager : AudioPlayer<BgmManager>
{
    const float FadeTime = 1f;

    public void FadeInMusic()
    {
        StopAllCoroutines();
        StartCoroutine(FadeCor(0f, 1f));
    }

    public void FadeOutMusic()
    {
        StopAllCoroutines();
        StartCoroutine(FadeCor(_audio.volume, 0f));
    }

    IEnumerator FadeCor(float from, float to)
    {
        for (float t = 0f; t < FadeTime; t += Time.unscaledDeltaTime)
        {
            _audio.volume = from + (to - from) * t / FadeTime;
            yield return null;
        }
        _audio.volume = to;
    }
}
