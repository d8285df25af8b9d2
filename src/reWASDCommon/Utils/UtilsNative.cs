namespace reWASDCommon.Utils
{
    /// <summary>
    /// Checks of the operating system the program runs on.
    /// </summary>
    public static class UtilsNative
    {
        /// <summary>
        /// Windows 10 (or 11, which reports 10.0) or later; false on any other system.
        /// </summary>
        public static bool IsWindows10OrHigher()
        {
            return System.OperatingSystem.IsWindowsVersionAtLeast(10);
        }
    }
}
