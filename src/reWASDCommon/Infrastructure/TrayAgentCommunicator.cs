/*
 * Broadcasts named window messages to other desktop applications and keeps the per-user Run
 * registry entry for the engine executable. Shutdown requests go through SendTrayMessage, which
 * turns a string into a system-wide message number and posts it. The registry methods swallow
 * every exception, so a failed read, write or delete goes unreported.
 */
using Config;
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;

namespace reWASDCommon.Infrastructure
{
    public static class TrayAgentCommunicator
    {
        [DllImport("User32.dll")]         
        public static extern uint RegisterWindowMessage(string str);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int BroadcastSystemMessage(uint flags, ref uint lpInfo, uint Msg, uint wParam, uint lParam);

        private const string ShutdownEngineMessageId = "{A8D537A0-84DC-4F31-AA95-0B4DA69D0508}";

        public static void ShutdownAgentAndEngine()
        {
            ShutdownEngine();
        }

        public static void ShutdownEngine()
        {
            SendTrayMessage(ShutdownEngineMessageId);
        }

        public static void SendTrayMessage(string recepient, uint wParam = 0, uint lParam = 0)
        {
            // RegisterWindowMessage gives the same number for the same string in every process, so
            // a receiver registering this identifier recognizes the message.
            var userMessage = RegisterWindowMessage(recepient);
            uint recipients = (uint)BroadcastRecipient.BSM_APPLICATIONS | (uint)BroadcastRecipient.BSM_ALLDESKTOPS;
            // BSF_POSTMESSAGE posts without waiting for replies, and BSF_IGNORECURRENTTASK skips
            // this process's own windows.
            BroadcastSystemMessage((uint)BroadcastFlags.BSF_IGNORECURRENTTASK | (uint)BroadcastFlags.BSF_POSTMESSAGE
                | (uint)BroadcastFlags.BSF_FORCEIFHUNG, ref recipients, userMessage, wParam, lParam);
        }
        public static void SyncAutorunValue()
        {
            try
            {
                // A missing setting defaults to 1, so autorun counts as enabled.
                bool isAutorunEnabled = Convert.ToBoolean(JalraLia.NET.Common.Utils.RegistryHelper.GetValue("Config", "AutorunService", 1));
                // The executable path is quoted so a directory containing spaces still launches;
                // when autorun is disabled nothing is written or removed here.
                if (isAutorunEnabled)
                    Registry.SetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Run", "reWASD Engine",
                    "\"" + Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\reWASDEngine.exe" + "\"");
            }
            catch (Exception) { } //if can't set - forget about it
        }
        public static void DeleteAutorunValue()
        {
            try
            {
                // The Run key is opened writable because DeleteValue needs write access.
                using (RegistryKey rkApp = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true))
                    rkApp.DeleteValue("Rewasd Engine");
            }
            catch (Exception) { }//if can't delete - forget about it
        }
    }
}
