/*
 * Who a BroadcastSystemMessage reaches (the Win32 BSM_* recipient flags); TrayAgentCommunicator
 * sends its engine message to the applications of every desktop.
 */
using System;

namespace Config
{
    [Flags]
    public enum BroadcastRecipient : uint
    {
        BSM_APPLICATIONS = 0x00000008,
        BSM_ALLDESKTOPS = 0x00000010
    }
}
