// Stand-in for the anti-cheat library's obscured types: plain values with no hiding, and prefs
// kept in PlayerPrefs as they are.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        private int value;

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt { value = value };
        }

        public static implicit operator int(ObscuredInt obscured)
        {
            return obscured.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    public struct ObscuredBool
    {
        private bool value;

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool { value = value };
        }

        public static implicit operator bool(ObscuredBool obscured)
        {
            return obscured.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    public static class ObscuredPrefs
    {
        /// <summary>
        /// Unlike the library, which stores its prefs encrypted, these share PlayerPrefs' own
        /// entries, so a value set through either class reads back through the other.
        /// </summary>
        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        // A bool is kept as the int 1 or 0.
        public static bool GetBool(string key, bool defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
