/*
 * Wraps Unity PlayerPrefs so that every key, and most values, are stored as text passed through
 * Encrypt. The numeric, bool and string setters encrypt the value's text and store it under the
 * encrypted key; their getters pass the stored text through Encrypt again before parsing. Bools go
 * through SetInt as 1 or 0, and times are kept as plain text. Save flushes PlayerPrefs to disk;
 * Unity also does so on a normal quit.
 */
using Drasavo.MrGun.Utils;
using System;
using UnityEngine;

namespace Drasavo.MrGun.Database
{
    public class DatabaseManager
    {
        #region Encrypt
        /// <summary>
        /// All keys and values go through this one call with its fixed number, so stored data is
        /// found and read back only by repeating the same transform.
        /// </summary>
        private static string Encrypt(string text)
        {
            return Utility.Encrypt(text, 910867680);
        }
        #endregion

        //save
        public static void Save()
        {
            PlayerPrefs.Save();
        }

        public static void RemoveKey(string key)
        {
            string encKey = Encrypt(key);
            PlayerPrefs.DeleteKey(encKey);
        }

        //ints
        public static void SetInt(string key, int value)
        {
            string encKey = Encrypt(key);
            var encryptedValue = Encrypt(value.ToString());
            PlayerPrefs.SetString(encKey, encryptedValue);
        }

        /// <summary>
        /// A missing key reads as empty text, so defaultValue is returned when the key is absent or
        /// its stored text is empty.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0)
        {
            string encKey = Encrypt(key);
            string encValue = PlayerPrefs.GetString(encKey, string.Empty);
            return string.IsNullOrEmpty(encValue) ? defaultValue : int.Parse(Encrypt(encValue));
        }

        //floats
        public static void SetFloat(string key, float value)
        {
            string encKey = Encrypt(key);
            var encryptedValue = Encrypt(value.ToString());
            PlayerPrefs.SetString(encKey, encryptedValue);
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            string encKey = Encrypt(key);
            string encValue = PlayerPrefs.GetString(encKey, string.Empty);
            return string.IsNullOrEmpty(encValue) ? defaultValue : float.Parse(Encrypt(encValue));
        }

        //double
        public static void SetDouble(string key, double value)
        {
            string encKey = Encrypt(key);
            var encryptedValue = Encrypt(value.ToString());
            PlayerPrefs.SetString(encKey, encryptedValue);
        }

        public static double GetDouble(string key, double defaultValue = 0)
        {
            string encKey = Encrypt(key);
            string encValue = PlayerPrefs.GetString(encKey, string.Empty);
            return string.IsNullOrEmpty(encValue) ? defaultValue : double.Parse(Encrypt(encValue));
        }

        //strings
        public static void SetString(string key, string value)
        {
            string encKey = Encrypt(key);
            string encryptedValue = Encrypt(value);
            PlayerPrefs.SetString(encKey, encryptedValue);
        }

        //time
        public static void SetTime(string key, DateTime value)
        {
            string encKey = Encrypt(key);
            PlayerPrefs.SetString(encKey, value.ToBinary().ToString());
        }

        /// <summary>
        /// A missing key gives empty text, on which Convert.ToInt64 throws, so the catch returns
        /// defaultValue, as it does for any text that does not parse.
        /// </summary>
        public static DateTime GetTime(string key, DateTime defaultValue)
        {
            string encKey = Encrypt(key);
            string encValue = PlayerPrefs.GetString(encKey, string.Empty);
            try
            {
                return DateTime.FromBinary(Convert.ToInt64(encValue));
            }
            catch
            {
                return defaultValue;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string encKey = Encrypt(key);
            // A key never stored gives the default as it was given; only a stored value is decoded.
            if (!PlayerPrefs.HasKey(encKey))
                return defaultValue;
            string encValue = PlayerPrefs.GetString(encKey, defaultValue);
            return Encrypt(encValue);
        }

        //bool
        public static void SetBool(string key, bool value)
        {
            SetInt(key, value ? 1 : 0);
        }

        /// <summary>
        /// The default goes in as 1 or 0, and only a stored 1 reads as true: GetBool(key, true) on
        /// an unset key returns true, while a stored 0 returns false whatever the default.
        /// </summary>
        public static bool GetBool(string key, bool defaultValue = false)
        {
            return GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public static bool HasKey(string key)
        {
            string encKey = Encrypt(key);
            return PlayerPrefs.HasKey(encKey);
        }
    }
}
