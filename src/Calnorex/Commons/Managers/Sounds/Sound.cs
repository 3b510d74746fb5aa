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
        private float startAt;
        private bool started;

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
        /// Starts the clip after the definition's delay; a paused sound starts its clip again at
        /// once.
        /// </summary>
        public void Play()
        {
            StopAllCoroutines();
            if (state == SoundState.Pausing)
            {
                AudioSource.Play();
            }
            else
            {
                repeatsLeft = Definition.Repeat ?? 0;
                startAt = Time.time + (Definition.Delay ?? 0f);
                started = false;
                AudioSource.loop = Definition.Loop;
                AudioSource.Stop();
            }
            ApplyVolume();
            state = SoundState.Playing;
            Update();
        }

        public void Pause()
        {
            if (state == SoundState.Playing)
            {
                AudioSource.Stop();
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

        /// <summary>
        /// Starts the clip once the delay is over; when a clip that does not loop has ended, plays
        /// it again while repeats are left, else completes.
        /// </summary>
        private void Update()
        {
            if (state != SoundState.Playing)
            {
                return;
            }
            float pitch = Definition.Pitch ?? 1f;
            AudioSource.pitch = Definition.AdjustSpeed ? pitch * Time.timeScale : pitch;
            if (!started)
            {
                if (Time.time >= startAt)
                {
                    started = true;
                    AudioSource.Play();
                }
            }
            else if (!AudioSource.isPlaying)
            {
                if (repeatsLeft > 0)
                {
                    repeatsLeft--;
                    AudioSource.Play();
                }
                else
                {
                    Complete();
                }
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
            ApplyVolume();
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
