/*
 * How BroadcastSystemMessage delivers a message (the Win32 BSF_* flags): TrayAgentCommunicator
 * posts without waiting, skips its own task and goes past hung windows.
 */
using System;

namespace Config
{
    [Flags]
    public enum BroadcastFlags : uint
    {
        BSF_IGNORECURRENTTASK = 0x00000002,
        BSF_POSTMESSAGE = 0x00000010,
        BSF_FORCEIFHUNG = 0x00000020
    }
}
