/*
 * Reads and writes the program's settings under HKEY_CURRENT_USER\Software\JalraLia\reWASD\. Every
 * path the callers pass is relative to that key (e.g. "Config", "Preferences\General\Logger").
 * Reads give the caller's default when the key or value is missing or the registry can't be read
 * (with throwException the error is passed on instead); a failed write is traced and thrown on to
 * the caller, as the settings' setters expect.
 * Flags are stored as DWORD 1/0, so GetValue(..., 0) == 1 reads back what SetValue(..., true)
 * wrote. Windows only: elsewhere every read gives its default and every write fails.
 */
using System;
using Microsoft.Win32;

namespace JalraLia.NET.Common.Utils
{
    public static class RegistryHelper
    {
        public static readonly string strProgramKey = "Software\\JalraLia\\reWASD\\";

        /// <summary>
        /// Where the "don't ask again" answers of the confirmation dialogs are kept.
        /// </summary>
        public static readonly string CONFIRMATION_REG_PATH = "Preferences\\Confirmations";

        public static int GetValue(string path, string name, int defaultValue, bool throwException = false)
        {
            return Read(path, name, defaultValue, throwException, Convert.ToInt32);
        }

        public static long GetValue(string path, string name, long defaultValue, bool throwException = false)
        {
            return Read(path, name, defaultValue, throwException, Convert.ToInt64);
        }

        /// <summary>
        /// A non-zero number reads as true.
        /// </summary>
        public static bool GetBool(string path, string name, bool defaultValue)
        {
            return Read(path, name, defaultValue, false, value => Convert.ToInt64(value) != 0);
        }

        public static string GetString(string path, string name, string defaultValue, bool throwException = false)
        {
            return Read(path, name, defaultValue, throwException, Convert.ToString);
        }

        public static void SetValue(string path, string name, int value)
        {
            Write(path, name, value, RegistryValueKind.DWord);
        }

        public static void SetValue(string path, string name, bool value)
        {
            Write(path, name, value ? 1 : 0, RegistryValueKind.DWord);
        }

        public static void SetString(string path, string name, string value)
        {
            Write(path, name, value ?? string.Empty, RegistryValueKind.String);
        }

        public static bool ValueExists(string path, string name)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(strProgramKey + path))
                {
                    return key?.GetValue(name) != null;
                }
            }
            catch (Exception e)
            {
                Tracer.TraceException(e, nameof(ValueExists));
                return false;
            }
        }

        /// <summary>
        /// Deletes a value under the program key; a missing key or value is no error.
        /// </summary>
        public static void DeleteValue(string path, string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(strProgramKey + path, true))
            {
                key?.DeleteValue(name, false);
            }
        }

        /// <summary>
        /// Deletes a key under the program key with all its subkeys; a missing key is no error.
        /// </summary>
        public static void DeleteKey(string path)
        {
            Registry.CurrentUser.DeleteSubKeyTree(strProgramKey + path, false);
        }

        /// <summary>
        /// Deletes a machine-wide reboot flag key, given by its full path under
        /// HKEY_LOCAL_MACHINE; a missing key is no error. Needs write access to that key.
        /// </summary>
        public static void DeleteGlobalRebootFlag(string path)
        {
            Registry.LocalMachine.DeleteSubKeyTree(path, false);
        }

        private static T Read<T>(string path, string name, T defaultValue, bool throwException, Func<object, T> convert)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(strProgramKey + path))
                {
                    object value = key?.GetValue(name);
                    return value == null ? defaultValue : convert(value);
                }
            }
            catch (Exception)
            {
                if (throwException)
                    throw;
                return defaultValue;
            }
        }

        private static void Write(string path, string name, object value, RegistryValueKind kind)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(strProgramKey + path))
                {
                    key.SetValue(name, value, kind);
                }
            }
            catch (Exception e)
            {
                Tracer.TraceException(e, $"RegistryHelper write {path}\\{name}");
                throw;
            }
        }
    }
}
