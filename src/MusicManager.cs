using System.Collections;
using UnityEngine;

/// <summary>
/// Singleton that plays the background music and fades between tracks.
/// </summary>
public class MusicManager : SingletonMonoBehavior<MusicManager>
{
    public enum Transition
    {
        FadeOutIn
    }

    [SerializeField] private AudioSource source;
    [SerializeField] private float volume = 1f;

    /// <summary>
    /// FadeOutIn fades the playing music out over the first half of duration, switches to clip and
    /// fades it in over the second half. A new call stops a fade that is still running.
    /// </summary>
    public void PlayMusic(AudioClip clip, Transition transition, float duration)
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutIn(clip, duration / 2));
    }

    private IEnumerator FadeOutIn(AudioClip clip, float fadeTime)
    {
        // Fading out starts from the current volume, so a cut-short fade goes on without a jump.
        float startVolume = source.volume;
        float timer = 0;

        while (timer < fadeTime)
        {
            timer += Time.deltaTime;
            source.volume = Mathf.Lerp(startVolume, 0, timer / fadeTime);
            yield return null;
        }

        source.clip = clip;
        source.Play();

        timer = 0;
        while (timer < fadeTime)
        {
            timer += Time.deltaTime;
            source.volume = Mathf.Lerp(0, volume, timer / fadeTime);
            yield return null;
        }
    }
}
