/*
 * Holds the music, sound and vibration switches in static fields mirrored to PlayerPrefs.
 * UpdateSettings reads all three keys. Each Enable method sets its field and writes and saves its
 * key at once, so the stored value follows every change.
 */
using UnityEngine;

namespace FenveFen
{
    /// <summary>
    /// Music, sounds and vibration switches, kept in PlayerPrefs. Everything is on by default.
    /// </summary>
    public static class GameSettings
    {
        private const string MusicKey = "settings:music";
        private const string SoundsKey = "settings:sounds";
        private const string VibroKey = "settings:vibro";

        /// <summary>
        /// Until UpdateSettings runs, the getters report true whatever is stored.
        /// </summary>
        private static bool music = true;
        private static bool sounds = true;
        private static bool vibro = true;

        /// <summary>
        /// Loads the stored settings.
        /// </summary>
        public static void UpdateSettings()
        {
            // A missing key reads as 1, so the switch is on; any stored value other than 1, such
            // as 0 or 2, reads as off.
            music = PlayerPrefs.GetInt(MusicKey, 1) == 1;
            sounds = PlayerPrefs.GetInt(SoundsKey, 1) == 1;
            vibro = PlayerPrefs.GetInt(VibroKey, 1) == 1;
        }

        public static bool IsMusicEnabled()
        {
            return music;
        }

        public static bool IsSoundsEnabled()
        {
            return sounds;
        }

        public static bool IsVibroEnabled()
        {
            return vibro;
        }

        public static void EnableMusic(bool param)
        {
            music = param;
            Save(MusicKey, param);
        }

        public static void EnableSounds(bool param)
        {
            sounds = param;
            Save(SoundsKey, param);
        }

        public static void EnableVibro(bool param)
        {
            vibro = param;
            Save(VibroKey, param);
        }

        private static void Save(string key, bool param)
        {
            PlayerPrefs.SetInt(key, param ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
