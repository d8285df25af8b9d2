/*
 * Reports the foreground window's process id, thread id, process, title and module name, and
 * raises Changed. Enabled can be set directly or through Enable and Disable, and
 * EnableRaisingEvents is a separate flag.
 */
using System;
using System.Diagnostics;

namespace XBEliteWPF.Services.Interfaces
{
    public interface IForegroundApplicationMonitorService
    {
        int ProcessId { get; }

        int ThreadId { get; }

        Process Process { get; }

        string WindowTitle { get; }

        string ModuleName { get; }

        bool Enabled { get; set; }

        bool EnableRaisingEvents { get; set; }

        event EventHandler Changed;

        void Enable();

        void Disable();
    }
}
