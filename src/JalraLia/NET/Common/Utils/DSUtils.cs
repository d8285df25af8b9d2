/*
 * Small helpers shared by the program: opening a file another process may still hold (retried,
 * null when it never opens), bit masks, attribute checks, a fresh temporary folder, giving all
 * users access to a written file, and the Windows keyboard mapping (user32 MapVirtualKey).
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JalraLia.NET.Common.Utils
{
    public static class DSUtils
    {
        /// <summary>
        /// The translation kinds of user32 MapVirtualKey.
        /// </summary>
        public enum MapType : uint
        {
            MAPVK_VK_TO_VSC = 0,
            MAPVK_VSC_TO_VK = 1,
            MAPVK_VK_TO_CHAR = 2,
            MAPVK_VSC_TO_VK_EX = 3
        }

        [DllImport("user32.dll")]
        public static extern uint MapVirtualKey(uint uCode, MapType uMapType);

        /// <summary>
        /// Opens the file, trying again up to attempts times, delayMs apart, while it is in use
        /// elsewhere. Gives null when it never opens, at once when the file or its folder is
        /// missing or access is denied.
        /// </summary>
        public static FileStream WaitForFile(string fullPath, FileMode mode, FileAccess access, FileShare share, int attempts = 50, int delayMs = 100)
        {
            for (int attempt = 1; ; attempt++)
            {
                FileStream stream = TryOpen(fullPath, mode, access, share, attempt < attempts, out bool retry);
                if (!retry)
                    return stream;
                Thread.Sleep(delayMs);
            }
        }

        public static async Task<FileStream> WaitForFileAsync(string fullPath, FileMode mode, FileAccess access, FileShare share, int attempts = 50, int delayMs = 100)
        {
            for (int attempt = 1; ; attempt++)
            {
                FileStream stream = TryOpen(fullPath, mode, access, share, attempt < attempts, out bool retry);
                if (!retry)
                    return stream;
                await Task.Delay(delayMs);
            }
        }

        private static FileStream TryOpen(string fullPath, FileMode mode, FileAccess access, FileShare share, bool mayRetry, out bool retry)
        {
            retry = false;
            try
            {
                return new FileStream(fullPath, mode, access, share);
            }
            catch (Exception e) when (e is FileNotFoundException || e is DirectoryNotFoundException || e is UnauthorizedAccessException)
            {
                Tracer.TraceException(e, nameof(WaitForFile));
                return null;
            }
            catch (IOException e)
            {
                // The file is in use by another process (or this one).
                if (mayRetry)
                    retry = true;
                else
                    Tracer.TraceException(e, nameof(WaitForFile));
                return null;
            }
        }

        public static void SetBit(ref ulong mask, int bit, bool value = true)
        {
            if (value)
                mask |= 1UL << bit;
            else
                mask &= ~(1UL << bit);
        }

        /// <summary>
        /// Whether the named property of the type carries an attribute of attributeType (inherited
        /// attributes count); false when the type has no such property.
        /// </summary>
        public static bool HasAttributeDefined(Type type, string propertyName, Type attributeType)
        {
            PropertyInfo property = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            return property != null && Attribute.IsDefined(property, attributeType, true);
        }

        /// <summary>
        /// Creates a new empty folder under the user's temporary folder and gives its path.
        /// </summary>
        public static string GetTemporaryDirectory()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Gives every user full control of the file, so a file written by one user (or the
        /// elevated helper) can be changed by the others. Failures are traced.
        /// </summary>
        public static void GrantAccess(string fullPath)
        {
            try
            {
                FileInfo file = new FileInfo(fullPath);
                FileSecurity security = file.GetAccessControl();
                security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, AccessControlType.Allow));
                file.SetAccessControl(security);
            }
            catch (Exception e)
            {
                Tracer.TraceException(e, nameof(GrantAccess));
            }
        }

        /// <summary>
        /// The characters before the first '\0' (all of them when there is none).
        /// </summary>
        public static string ConvertCharArrayToStringUntilNullSymbol(char[] chars)
        {
            if (chars == null)
                return string.Empty;
            int end = Array.IndexOf(chars, '\0');
            return new string(chars, 0, end < 0 ? chars.Length : end);
        }

        /// <summary>
        /// The keyboard scan code of a WPF key, through its Windows virtual key.
        /// </summary>
        public static int GetScanCodeFromKey(Key key)
        {
            return (int)MapVirtualKey((uint)KeyInterop.VirtualKeyFromKey(key), MapType.MAPVK_VK_TO_VSC);
        }
    }
}
