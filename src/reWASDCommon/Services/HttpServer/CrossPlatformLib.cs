/*
 * Loads the native CrossPlatformLib.dll at run time and exposes four of its exports as static
 * methods: InitializeCSharp, Stop, StartDiscoverDevices and FindLostDevice. Init must be called
 * first: it loads the library from a given folder and binds each export to a Cdecl delegate. The
 * public wrappers then check the shared crossPlatformLib handle and do nothing, or return false,
 * while it is zero. FreeLib unloads the library and zeroes the handle, which returns the wrappers
 * to that inert state. ConnDeviceInfo is the device record passed across the boundary, and it can
 * also be serialized to JSON and by data contract.
 */
using JalraLia.NET.Common.Utils;
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json;
using reWASDCommon.Services.HttpServer;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace reWASDCommon.Services.HttpServer
{
    public static class CrossPlatformLib
    {
        /// <summary>
        /// Module handle from LoadLibrary; zero means not loaded, and each wrapper tests it before
        /// calling a bound delegate.
        /// </summary>
        public static IntPtr crossPlatformLib;

        /// <summary>
        /// Marshalled sequentially field by field: devId and ip as ANSI strings, name as a wide
        /// string, then two ints. Field order and string kinds therefore have to match the native
        /// definition.
        /// </summary>
        [JsonObject(MemberSerialization.OptOut)]
        [System.Runtime.Serialization.DataContract]
        public struct ConnDeviceInfo 
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
            [System.Runtime.Serialization.DataMember] // Serialization
            public string devId;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
            [System.Runtime.Serialization.DataMember]
            public string name;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
            [System.Runtime.Serialization.DataMember]
            public string ip;
            [System.Runtime.Serialization.DataMember]
            public int port;
            [System.Runtime.Serialization.DataMember]
            public int devType; 
        }
        [System.Runtime.InteropServices.UnmanagedFunctionPointerAttribute(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate bool HlpFindLostDevice(ref ConnDeviceInfo devInfo, int secToDicover = 5);

        [System.Runtime.InteropServices.UnmanagedFunctionPointerAttribute(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate bool HlpLibInitialize(HlpLibWriteToLog writeToLog, HlpLibDeviceWasFound deviceWasFound, ref ConnDeviceInfo devInfo, int logLvl);

        /// <summary>
        /// Log callback handed to the native side; both the level and the text arrive by reference.
        /// </summary>
        [System.Runtime.InteropServices.UnmanagedFunctionPointerAttribute(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate void HlpLibWriteToLog(
            ref int level,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
            ref string strToLog
        );

        /// <summary>
        /// Called from the native side for a found device, with the fields of ConnDeviceInfo passed
        /// as separate arguments using the same string kinds.
        /// </summary>
        [System.Runtime.InteropServices.UnmanagedFunctionPointerAttribute(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate void HlpLibDeviceWasFound(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
            string devId,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
            string name,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
            string ip,
            int port,
            int devType);

        [System.Runtime.InteropServices.UnmanagedFunctionPointerAttribute(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate void HlpFuncNoParams();

        [System.Runtime.InteropServices.UnmanagedFunctionPointerAttribute(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate bool HlpStartDiscoverDevices(int port);

        private static HlpLibInitialize InitializeCSharpInternal;
        private static HlpFuncNoParams StopInternal;
        private static HlpStartDiscoverDevices StartDiscoverDevicesInternal;
        private static HlpFindLostDevice FindLostDeviceInternal;

        public static bool Init(string folder)
        {
            // Set current dir to point to CrossPlatformLib.dll directory. hcc and others can be inside dll folder  and its dependancies.
            var oldFolder = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(folder);

            crossPlatformLib = Win32.LoadLibrary(folder + "\\CrossPlatformLib.dll");
            // The error code is taken right after LoadLibrary so that the SetCurrentDirectory call
            // below cannot replace it before it is traced.
            int hr = Marshal.GetLastWin32Error();

            // Important to revert back old dir
            Directory.SetCurrentDirectory(oldFolder);

            if (crossPlatformLib == IntPtr.Zero)
            {
                Tracer.TraceWrite("Failed to LoadLibrary: " + hr, false);
                return false;
            }

            // GetDelegateForFunctionPointer throws when GetProcAddress returns zero. A missing
            // export therefore surfaces as an exception from Init rather than a false result, with
            // the library already loaded.
            InitializeCSharpInternal =
      (HlpLibInitialize)
      Marshal.GetDelegateForFunctionPointer(
          UnsafeNativeMethods.GetProcAddress((crossPlatformLib), "InitializeCSharp"), typeof(HlpLibInitialize));

            StopInternal =
      (HlpFuncNoParams)
      Marshal.GetDelegateForFunctionPointer(
          UnsafeNativeMethods.GetProcAddress((crossPlatformLib), "Stop"), typeof(HlpFuncNoParams));

            StartDiscoverDevicesInternal =
    (HlpStartDiscoverDevices)
    Marshal.GetDelegateForFunctionPointer(
        UnsafeNativeMethods.GetProcAddress((crossPlatformLib), "StartDiscoverDevices"), typeof(HlpStartDiscoverDevices));

            FindLostDeviceInternal =
    (HlpFindLostDevice)
    Marshal.GetDelegateForFunctionPointer(
        UnsafeNativeMethods.GetProcAddress((crossPlatformLib), "FindLostDevice"), typeof(HlpFindLostDevice));

            return true;
        }
        /// <summary>
        /// ownInfo is a by-value copy, so anything the native call writes through the ref stays
        /// inside this method. The callback delegates become native pointers, and the caller must
        /// keep those delegate instances referenced while the library may still call them. The
        /// pointer alone does not keep them from being collected.
        /// </summary>
        public static bool Initialize(HlpLibWriteToLog writeToLog, HlpLibDeviceWasFound deviceWasFound, ConnDeviceInfo ownInfo, int logLvl)
        {
            if (crossPlatformLib == IntPtr.Zero)
                return false;
            return InitializeCSharpInternal(writeToLog, deviceWasFound, ref ownInfo, logLvl);
        }
        public static void StartDiscoverDevices(int port)
        {
            if (crossPlatformLib == IntPtr.Zero)
                return;
            // The native success flag is discarded.
            StartDiscoverDevicesInternal(port);
        }
        /// <summary>
        /// Unlike Initialize, devInfo refers to the caller's own variable, so values the native
        /// call writes into it reach the caller.
        /// </summary>
        public static bool FindLostDevice(ref ConnDeviceInfo devInfo, int secToDicover = 5)
        {
            if (crossPlatformLib == IntPtr.Zero)
                return false;
            return FindLostDeviceInternal(ref devInfo, secToDicover);
        }
        public static void Stop()
        {
            if (crossPlatformLib == IntPtr.Zero)
                return;
            StopInternal();
        }
        public static void FreeLib()
        {
            if (crossPlatformLib == IntPtr.Zero)
                return;
            // Zeroing the handle makes later wrapper calls return early instead of calling
            // delegates bound to the unloaded module; Init has to run again before the library can
            // be used.
            Win32.FreeLibrary(crossPlatformLib);
            crossPlatformLib = IntPtr.Zero;
        }
    }
}
