/*
 * Process-wide values: AppVersion is the running program's version (major, minor, patch), read
 * once from the entry assembly (the framework assembly when there is none).
 */
using System;
using System.Reflection;

namespace JalraLia.NET.Base.Utils;

public static class GlobalVars
{
    public static readonly AppVersionInfo AppVersion = new AppVersionInfo((Assembly.GetEntryAssembly() ?? typeof(GlobalVars).Assembly).GetName().Version ?? new Version());

    public class AppVersionInfo
    {
        public AppVersionInfo(Version version)
        {
            FV_Major = version.Major;
            FV_Minor = version.Minor;
            FV_Patch = Math.Max(0, version.Build);
        }

        public int FV_Major { get; }

        public int FV_Minor { get; }

        public int FV_Patch { get; }
    }
}
