/*
 * Controls one sound tied to a definition and a Unity game object. Callers can play, stop or pause
 * it, set its volume, destroy it and query its state, and it raises a completion event.
 */
#region

using UnityEngine;
using Calnorex.Commons.Models.Sounds.Definitions;

#endregion

namespace Calnorex.Commons.Managers.Sounds
{
    /// <summary>
    /// Internal states; no member of the public interface exposes this enum.
    /// </summary>
    internal enum SoundState
    {
        Initializing,
        Playing,
        Pausing,
        Completed
    }

    /// <summary>
    /// The handler receives the concrete Sound type, not the interface.
    /// </summary>
    public delegate void SoundHandler(Sound sound);

    public interface ISound
    {
        event SoundHandler OnComplete;

        SoundDefinition Definition { get; set; }

        GameObject SoundComponent { get; set; }

        void Play();

        void Stop();

        void Pause();

        void SetVolume(float newVolume);

        void Destroy();

        bool IsPlaying();

        bool IsPausing();

        bool IsStopped();

        bool IsCompleted();
    }
}
