/*
 * Plays sound effect clips through the AudioSource components on its own object, also through
 * static helpers that use the most recently started instance. Play picks the first idle source and
 * tracks it in playingAudioList. StopAll copies those sources into fadeAudioList, and Update
 * lowers their volume to zero over SoundFadeOutTime and then stops them. Update also removes
 * sources that have stopped playing from both lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PeldeLio.AREffect.Theme.Unity
{
    public class SoundManager : MonoBehaviour
    {
        public AudioClip[] SoundEffects;
        public float SoundFadeOutTime = 1.0f;

        private AudioSource[] speakers;
        private List<AudioSource> playingAudioList;
        private List<AudioSource> fadeAudioList;
        private bool fadeFlag;
        private float fadeStartTime;

        /// <summary>
        /// Set in Start and cleared in OnDestroy, so the static calls do nothing before Start or
        /// after destruction.
        /// </summary>
        private static SoundManager instance = null;
        // Use this for initialization
        void Start()
        {
            this.speakers = this.GetComponents<AudioSource>();

            instance = this;
            playingAudioList = new List<AudioSource>();
            fadeAudioList = new List<AudioSource>();
            fadeFlag = false;
        }

        void OnDestroy()
        {
            instance = null;
        }

        // Update is called once per frame
        void Update()
        {

            if (fadeFlag)
            {
                float diff = Time.time - fadeStartTime;
                // Linear fade: with SoundFadeOutTime 1, the volume is 0.75 at 0.25 s after StopAll
                // and 0 at 1 s.
                float vol = Mathf.Max(0.0f, 1.0f - diff / SoundFadeOutTime);
                foreach (AudioSource source in fadeAudioList)
                {
                    source.volume = vol;
                    if (diff >= SoundFadeOutTime)
                    {
                        source.Stop();
                        fadeFlag = false;
                    }
                }
            }

            // Walked backwards so that RemoveAt does not shift entries that are not yet checked.
            for (int i = fadeAudioList.Count - 1; i >= 0; i--)
            {
                if (!fadeAudioList[i].isPlaying)
                {
                    fadeAudioList.RemoveAt(i);
                }
            }

            for (int i = playingAudioList.Count - 1; i >= 0; i--)
            {
                if (!playingAudioList[i].isPlaying)
                {
                    playingAudioList.RemoveAt(i);
                }
            }
        }

        public static void PlaySound(int index)
        {
            if (instance != null)
            {
                instance.Play(index);
            }
        }

        public static void PlayOneShotSound(int index)
        {
            if (instance != null)
            {
                instance.PlayOneShot(index);
            }
        }

        public static void StopAllSound()
        {
            if (instance != null)
            {
                instance.StopAll();
            }
        }

        public void Play(int index)
        {
            if (SoundEffects[index] != null)
            {
                foreach (AudioSource speaker in this.speakers)
                {
                    // If every source is busy, the request is dropped without playing.
                    if (!speaker.isPlaying)
                    {
                        playingAudioList.Add(speaker);
                        speaker.volume = 1.0f;
                        speaker.clip = SoundEffects[index];
                        speaker.Play();
                        break;
                    }
                }
            }
        }

        public void PlayOneShot(int index)
        {
            // One-shots always use the first source and are not tracked, so StopAll does not fade
            // them. Volume is reset to 1 because an earlier fade may have left it at 0.
            speakers[0].volume = 1.0f;
            this.speakers[0].PlayOneShot(SoundEffects[index]);
        }

        public void StopAll()
        {
            fadeFlag = true;
            fadeStartTime = Time.time;
            foreach (AudioSource source in playingAudioList)
            {
                fadeAudioList.Add(source);
            }
        }
    }
}
