using System.Collections;
using UnityEngine;
using Calnorex.Commons.Models.Sounds.Definitions;

namespace Calnorex.Commons.Managers.Sounds
{
    /// <summary>
    /// Plays the clip of its definition on the AudioSource of its object. A sound that does not
    /// loop completes when its clip and its repeats have played, or when it is stopped; then
    /// OnComplete is raised.
    /// </summary>
    public class Sound : MonoBehaviour, ISound
    {
        private SoundState state = SoundState.Initializing;
        private AudioSource audioSource;
        private float volume = 1f;
        private bool muted;
        private int repeatsLeft;
        private float startTime;
        private float pauseTime;

        public event SoundHandler OnComplete;

        public SoundDefinition Definition { get; set; }

        /// <summary>
        /// The object holding the AudioSource: this sound's own.
        /// </summary>
        public GameObject SoundComponent { get; set; }

        private AudioSource AudioSource
        {
            get
            {
                if (audioSource == null)
                {
                    audioSource = GetComponent<AudioSource>();
                }
                return audioSource;
            }
        }

        private void Awake()
        {
            SoundComponent = gameObject;
        }

        /// <summary>
        /// Starts the clip from its beginning, after the definition's delay; a paused sound goes on
        /// from where it was.
        /// </summary>
        public void Play()
        {
            StopAllCoroutines();
            if (state == SoundState.Pausing)
            {
                startTime += Time.time - pauseTime;
                AudioSource.UnPause();
            }
            else
            {
                repeatsLeft = Definition.Repeat ?? 0;
                startTime = Time.time + (Definition.Delay ?? 0f);
                AudioSource.loop = Definition.Loop;
                AudioSource.Play();
            }
            ApplyVolume();
            state = SoundState.Playing;
        }

        public void Pause()
        {
            if (state == SoundState.Playing)
            {
                pauseTime = Time.time;
                AudioSource.Pause();
                state = SoundState.Pausing;
            }
        }

        /// <summary>
        /// Stops the clip at once and completes the sound.
        /// </summary>
        public void Stop()
        {
            StopAllCoroutines();
            if (state == SoundState.Playing || state == SoundState.Pausing)
            {
                AudioSource.Stop();
                Complete();
            }
        }

        /// <summary>
        /// Lowers the volume to nothing over time, then stops.
        /// </summary>
        public void StopWithFadeOut(float time)
        {
            if (state == SoundState.Playing)
            {
                StopAllCoroutines();
                StartCoroutine(FadeOut(time));
            }
            else
            {
                Stop();
            }
        }

        public void SetVolume(float newVolume)
        {
            volume = newVolume;
            ApplyVolume();
        }

        public void MuteSound()
        {
            muted = true;
            ApplyVolume();
        }

        public void UnmuteSound()
        {
            muted = false;
            ApplyVolume();
        }

        public void Destroy()
        {
            Object.Destroy(gameObject);
        }

        public bool IsPlaying()
        {
            return state == SoundState.Playing;
        }

        public bool IsPausing()
        {
            return state == SoundState.Pausing;
        }

        /// <summary>
        /// Neither playing nor paused: not yet played, or completed.
        /// </summary>
        public bool IsStopped()
        {
            return state == SoundState.Initializing || state == SoundState.Completed;
        }

        public bool IsCompleted()
        {
            return state == SoundState.Completed;
        }

        private void Update()
        {
            if (state != SoundState.Playing)
            {
                return;
            }
            float pitch = Definition.Pitch ?? 1f;
            AudioSource.pitch = Definition.AdjustSpeed ? pitch * Time.timeScale : pitch;
            if (Definition.Loop || AudioSource.clip == null || Time.time - startTime < AudioSource.clip.length / Mathf.Abs(pitch))
            {
                return;
            }
            if (repeatsLeft > 0)
            {
                repeatsLeft--;
                startTime = Time.time;
                AudioSource.Play();
            }
            else
            {
                AudioSource.Stop();
                Complete();
            }
        }

        private IEnumerator FadeOut(float time)
        {
            float start = Time.time;
            float from = volume;
            while (Time.time - start < time)
            {
                AudioSource.volume = muted ? 0f : Mathf.Lerp(from, 0f, (Time.time - start) / time);
                yield return null;
            }
            Stop();
            volume = from;
        }

        private void ApplyVolume()
        {
            AudioSource.volume = muted ? 0f : volume;
        }

        private void Complete()
        {
            state = SoundState.Completed;
            if (OnComplete != null)
            {
                OnComplete(this);
            }
        }
    }
}
