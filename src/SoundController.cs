/*
 * Plays fixed sound effects through one shared AudioSource on this object, reached through the
 * static instance. Each method sets the source's pitch and then plays its clip as a one-shot. Burp
 * can defer playback through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class SoundController : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it holds the last controller awoken.
    /// </summary>
    public static SoundController instance;
    public AudioClip jumpScare1;
    public AudioClip jumpScare2;
    public AudioClip laughter1;
    public AudioClip laughter2;
    public AudioClip scaredRun;
    public AudioClip twirlMove;
    public AudioClip burp;
    public AudioClip eatBurp;
    public AudioClip mischievousLaugh;
    public AudioClip yell;

    private AudioSource _audioSource;
    public virtual AudioSource audioSource { get { return _audioSource; } }

    void Awake () {
        instance = this;
        // An AudioSource on the same object is expected; without one, every play call fails.
        _audioSource = GetComponent<AudioSource>();
    }

    public void JumpScareOne (float pitch = 1) {
        // The pitch stays on the source and carries over to later calls.
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(jumpScare1);
    }
    public void JumpScareTwo (float pitch = 1) {
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(jumpScare2);
    }
    public void LaughOne (float pitch = 1) {
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(laughter1);
    }
    public void LaughTwo (float pitch = 1) {
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(laughter2);
    }
    public void ScaredRun (float pitch = 1) {
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(scaredRun);
    }
    public void TwirlMove (float pitch = 1) {
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(twirlMove);
    }
    public void Burp (float delay = 0, float pitch = 1) {
        // A positive delay schedules the coroutine; zero or negative plays at once.
        if(delay > 0f) {
            StartCoroutine(DelayedBurp(delay, pitch));
        } else {
            audioSource.pitch = pitch;
            audioSource.PlayOneShot(burp);
        }
    }
    public void EatBurp (float pitch = 1) {
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(eatBurp);
    }
    public void MischievousLaugh (float pitch = 1) {
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(mischievousLaugh);
    }
    public void Yell (float pitch = 1) {
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(yell);
    }

    IEnumerator DelayedBurp (float delay, float pitch) {
        yield return new WaitForSeconds(delay);
        // Calls Burp with zero delay so the clip plays now instead of scheduling again.
        Burp(0f, pitch);
    }
}
