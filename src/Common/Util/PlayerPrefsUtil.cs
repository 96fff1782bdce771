/*
 * Wraps Unity PlayerPrefs so every key is scoped to the current player, and adds bool and JSON
 * list/object storage on top of ints and strings.
 */
using System.Collections.Generic;
using Common.ObjectManager;
using Newtonsoft.Json;
using UnityEngine;

namespace Common.Util
{
    public static class PlayerPrefsUtil
    {
        private const int YES = 1;
        private const int NO = 0;

        public static string SettingKeyPrimary;
        public static string SettingKeySecondary;

        public static void SetInt(string key, int intToSet)
        {
            PlayerPrefs.SetInt(ExtendKey(key), intToSet);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(ExtendKey(key), defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(ExtendKey(key), value);
        }

        public static string GetString(string key, string defaultValue = null)
        {
            return PlayerPrefs.GetString(ExtendKey(key), defaultValue);
        }

        public static void SetBool(string key, bool value)
        {
            // Bools are stored as 1 or 0.
            SetInt(key, value ? YES : NO);
        }

        public static bool GetBool(string key, bool defaultValue = true)
        {
            // Any stored int other than 1 reads as false; with no stored value, the result is the
            // default, which is true.
            return GetInt(key, defaultValue ? YES : NO) == YES;
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(ExtendKey(key));
        }

        public static void DeleteKey(string key)
        {
            if (PlayerPrefs.HasKey(ExtendKey(key)))
            {
                PlayerPrefs.DeleteKey(ExtendKey(key));
            }
        }

        /// <summary>
        /// A missing key falls back to "[]", so the result is an empty list rather than null. The
        /// stored value is expected in the JSON form written by SaveObject.
        /// </summary>
        public static List<T> LoadList<T>(string key)
        {
            var serialized = PlayerPrefs.GetString(ExtendKey(key), "[]");
            return JsonConvert.DeserializeObject<List<T>>(serialized);
        }

        public static void SaveObject(string key, System.Object value)
        {
            var serializableObject = JsonConvert.SerializeObject(value);
            PlayerPrefs.SetString(ExtendKey(key), serializableObject);
        }

        #region Methods

        /// <summary>
        /// Prefixes the key as "{playerId}_{key}" once a player exists, and leaves it unchanged
        /// before that. A value written before the player loads is therefore stored under a
        /// different key and will not be found afterwards.
        /// </summary>
        private static string ExtendKey(string key)
        {
            if (ObjectManagerHub.Instance.Player != null)
            {
                return string.Format("{0}_{1}", ObjectManagerHub.Instance.Player.GetId(), key);
            }
            return key;
        }

        #endregion
    }
}
