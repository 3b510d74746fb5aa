using System;
using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Commons.Models.Preferences
{
    /// <summary>
    /// Preferences of the user playing (AppPrefs.UserId), kept in the engine's player preferences
    /// under keys of that user, so that each user of the installation keeps his own.
    /// </summary>
    public static class UserPrefs
    {
        private const string SYNCHRONIZED = "synchronized";
        private const string PLAYED_VERSION = "playedVersion";
        private const string AB_GROUPS = "abGroups";
        private const string AB_GROUP = "abGroup.";
        private const string SOUND_MUTED = "soundMuted";
        private const string MUSIC_MUTED = "musicMuted";
        private const string NOTIFICATIONS_ENABLED = "notificationsEnabled";
        private const string GAMING_CONNECT_DISMISS = "gamingConnectDismiss";
        private const string USE_SPEND_COINS_CONFIRMATION = "useSpendCoinsConfirmation";
        private const string SERVER_FLAGS = "serverFlags";
        private const string SEQUENCE = "sequence";
        private const string FORCE_NEXT_INIT = "forceNextInit";

        /// <summary>
        /// Whether the user's data has been received from the server.
        /// </summary>
        public static bool Synchronized
        {
            get { return AppPrefs.GetBool(Key(SYNCHRONIZED), false); }
            set { AppPrefs.SetBool(Key(SYNCHRONIZED), value); }
        }

        public static Version PlayedVersion
        {
            get { return AppPrefs.GetVersion(Key(PLAYED_VERSION)); }
            set { AppPrefs.SetVersion(Key(PLAYED_VERSION), value); }
        }

        /// <summary>
        /// Group of the user in each A/B test, by test name; null until the server sends them.
        /// </summary>
        public static Dictionary<string, string> ABGroups
        {
            get
            {
                IList<string> names = GetList(Key(AB_GROUPS));
                if (names == null)
                {
                    return null;
                }
                var groups = new Dictionary<string, string>();
                foreach (string name in names)
                {
                    groups[name] = PlayerPrefs.GetString(Key(AB_GROUP + name));
                }
                return groups;
            }
            set
            {
                SetList(Key(AB_GROUPS), value == null ? null : new List<string>(value.Keys));
                if (value != null)
                {
                    foreach (var group in value)
                    {
                        AppPrefs.SetString(Key(AB_GROUP + group.Key), group.Value);
                    }
                }
            }
        }

        public static bool SoundMuted
        {
            get { return AppPrefs.GetBool(Key(SOUND_MUTED), false); }
            set { AppPrefs.SetBool(Key(SOUND_MUTED), value); }
        }

        public static bool MusicMuted
        {
            get { return AppPrefs.GetBool(Key(MUSIC_MUTED), false); }
            set { AppPrefs.SetBool(Key(MUSIC_MUTED), value); }
        }

        public static bool NotificationsEnabled
        {
            get { return AppPrefs.GetBool(Key(NOTIFICATIONS_ENABLED), true); }
            set { AppPrefs.SetBool(Key(NOTIFICATIONS_ENABLED), value); }
        }

        /// <summary>
        /// Whether the player has dismissed the offer to connect to the gaming network.
        /// </summary>
        public static bool GamingConnectDismiss
        {
            get { return AppPrefs.GetBool(Key(GAMING_CONNECT_DISMISS), false); }
            set { AppPrefs.SetBool(Key(GAMING_CONNECT_DISMISS), value); }
        }

        /// <summary>
        /// Whether spending premium coins asks for a confirmation first.
        /// </summary>
        public static bool UseSpendCoinsConfirmation
        {
            get { return AppPrefs.GetBool(Key(USE_SPEND_COINS_CONFIRMATION), true); }
            set { AppPrefs.SetBool(Key(USE_SPEND_COINS_CONFIRMATION), value); }
        }

        /// <summary>
        /// Flags that the server has set on the user; null until it sends them.
        /// </summary>
        public static IList<string> ServerFlags
        {
            get { return GetList(Key(SERVER_FLAGS)); }
            set { SetList(Key(SERVER_FLAGS), value); }
        }

        /// <summary>
        /// Number of the last message exchanged with the server.
        /// </summary>
        public static int Sequence
        {
            get { return PlayerPrefs.GetInt(Key(SEQUENCE), 0); }
            set
            {
                PlayerPrefs.SetInt(Key(SEQUENCE), value);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Whether the next start must ask the server for the whole user again.
        /// </summary>
        public static bool ForceNextInit
        {
            get { return AppPrefs.GetBool(Key(FORCE_NEXT_INIT), false); }
            set { AppPrefs.SetBool(Key(FORCE_NEXT_INIT), value); }
        }

        private static string Key(string name)
        {
            return "user." + AppPrefs.UserId + "." + name;
        }

        /// <summary>
        /// Names and flags are identifiers, kept comma separated.
        /// </summary>
        private static IList<string> GetList(string key)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return null;
            }
            string value = PlayerPrefs.GetString(key);
            return value.Length == 0 ? new List<string>() : new List<string>(value.Split(','));
        }

        private static void SetList(string key, IList<string> values)
        {
            AppPrefs.SetString(key, values == null ? null : string.Join(",", new List<string>(values).ToArray()));
        }
    }
}
