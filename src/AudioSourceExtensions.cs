/*
 * Extends AudioSource with four helpers: playing a clip once or looped, playing a random clip from
 * an array, and two coroutines. One coroutine waits for a clip to finish and the other fades its
 * volume out, each running a callback at the end. Every helper does nothing while the source
 * component is disabled. The coroutines run only when handed to StartCoroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 关于声音播放器的相关拓展
/// </summary>
public static class AudioSourceExtensions {

    /// <summary>
    /// 播放声音
    /// </summary>
    /// <param name="audioSource">声音播放器</param>
    /// <param name="audioClip">音效</param>
    /// <param name="isloop">是否循环播放</param>
    public static void PlayClip(this AudioSource audioSource, AudioClip audioClip, bool isloop = false) {
        // A disabled source skips the call entirely, leaving the current clip and loop setting
        // untouched.
        if (audioSource.enabled) {
            audioSource.clip = audioClip;
            audioSource.loop = isloop;
            audioSource.Play();
        }
    }

    /// <summary>
    /// 播放声音 并执行后续事件
    /// </summary>
    /// <param name="audioSource">声音播放器</param>
    /// <param name="audioClip">音效</param>
    /// <param name="onComplete">事件参数</param>
    /// <returns></returns>
    public static IEnumerator PlayClip(this AudioSource audioSource, AudioClip audioClip, System.Action onComplete) {
        if (audioSource.enabled) {
            audioSource.PlayClip(audioClip, false);
            
            // Waits one frame at a time while the clip plays; pausing or stopping the source also
            // ends the wait.
            while (audioSource.isPlaying) {
                yield return null;
            }

            // With a disabled source, the coroutine ends at once and onComplete is never called.
            onComplete();
        }
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    /// <param name="audioSource">声音播放器</param>
    /// <param name="clips">音效片段</param>
    public static void PlayRandomClip(this AudioSource audioSource, AudioClip[] clips) {
        if (audioSource.enabled) {
            // The int overload of Random.Range excludes the upper bound, so any index from 0 to
            // Length - 1 can come up.
            int num = UnityEngine.Random.Range(0, clips.Length);
            audioSource.PlayClip(clips[num],false);
        }
    }

    /// <summary>
    /// 设置渐小 并执行后续事件
    /// </summary>
    /// <param name="audioSource">声音播放器</param>
    /// <param name="audioClip">片段</param>
    /// <param name="duration">长度</param>
    /// <param name="onComplete">之后执行的事件</param>
    /// <returns></returns>
    public static IEnumerator FadeOut(this AudioSource audioSource, AudioClip audioClip, float duration, System.Action onComplete) {
        if (audioSource.enabled) {
            audioSource.PlayClip(audioClip, false);
            float startingVolume = audioSource.volume;

            while (audioSource.volume > 0) {
                // Volume drops by a fixed share of the starting volume per second. From 0.8 over 2
                // s it loses 0.4 per second and reaches zero after about 2 s. The source keeps
                // zero volume afterwards.
                audioSource.volume -= Time.deltaTime * startingVolume / duration;
                yield return null;
            }

            if (onComplete != null) {
                onComplete();
            }
        }
    }
}
