namespace Calnorex.Commons.Models.Sounds.Definitions
{
    /// <summary>
    /// A sound of the sound settings: the clip at AssetPath and how it plays.
    /// </summary>
    public class SoundDefinition
    {
        /// <summary>
        /// The type that marks music: it follows the music's mute state instead of the sounds'.
        /// </summary>
        public const string MUSIC_TYPE = "music";

        public SoundDefinition(string name, string id, string assetPath, bool loop, int? repeat, float? fadeTime,
            float? pitch, float? delay, float volume, bool adjustSpeed, string soundType)
        {
            Name = name;
            Id = id;
            AssetPath = assetPath;
            Loop = loop;
            Repeat = repeat;
            FadeTime = fadeTime;
            Pitch = pitch;
            Delay = delay;
            Volume = volume;
            AdjustSpeed = adjustSpeed;
            SoundType = soundType;
        }

        public string Name { get; private set; }
        public string Id { get; private set; }

        /// <summary>
        /// Resource path of the clip, without extension.
        /// </summary>
        public string AssetPath { get; private set; }

        public bool Loop { get; private set; }

        /// <summary>
        /// Times the clip plays again after the first; null for none.
        /// </summary>
        public int? Repeat { get; private set; }

        /// <summary>
        /// Seconds the volume takes to fade out when the sound is stopped with a fade.
        /// </summary>
        public float? FadeTime { get; private set; }

        public float? Pitch { get; private set; }

        /// <summary>
        /// Seconds between the call to play and the start of the clip.
        /// </summary>
        public float? Delay { get; private set; }

        public float Volume { get; private set; }

        /// <summary>
        /// Whether the pitch follows the game speed.
        /// </summary>
        public bool AdjustSpeed { get; private set; }

        public string SoundType { get; private set; }

        public bool IsMusic
        {
            get { return SoundType == MUSIC_TYPE; }
        }
    }
}
