/*
 * kernel32 GetProcAddress: the address of a function exported by a loaded native library.
 */
using System;
using System.Runtime.InteropServices;

namespace JalraLia.NET.Common.Utils
{
    public static class UnsafeNativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
    }
}
