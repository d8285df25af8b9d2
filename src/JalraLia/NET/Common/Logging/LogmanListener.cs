/*
 * One ETW trace session run through Windows' logman tool. A plain session records the provider
 * from Start to Stop into <TraceFolderPath>\<file>.etl; a boot session is registered as an
 * autologger (autosession\<name>) that Windows starts at the next boot, and Stop ends it and
 * removes the registration. Start and Stop give 0 on success, otherwise logman's exit code or the
 * Windows error that kept logman from running.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace JalraLia.NET.Common.Logging
{
    public class LogmanListener
    {
        private readonly string _name;
        private readonly string _guid;
        private readonly string _traceFileName;

        /// <param name="traceFileName">File name of the trace; null gives the session name with .etl.</param>
        public LogmanListener(string name, string guid, bool isBootLogging, string traceFileName = null)
        {
            _name = name;
            _guid = guid;
            IsBootLogging = isBootLogging;
            _traceFileName = traceFileName ?? name + ".etl";
        }

        public bool IsBootLogging { get; }

        public string TraceFolderPath { get; set; }

        private string SessionName => IsBootLogging ? "autosession\\" + _name : _name;

        public int Start()
        {
            string output = Path.Combine(TraceFolderPath ?? string.Empty, _traceFileName);
            return IsBootLogging
                ? RunLogman($"create trace \"{SessionName}\" -p \"{_guid}\" -o \"{output}\"")
                : RunLogman($"start \"{SessionName}\" -p \"{_guid}\" -o \"{output}\" -ets");
        }

        public int Stop()
        {
            int result = RunLogman($"stop \"{_name}\" -ets");
            if (IsBootLogging)
            {
                int deleted = RunLogman($"delete \"{SessionName}\"");
                if (result == 0)
                    result = deleted;
            }
            return result;
        }

        /// <summary>
        /// Whether the session runs (a boot session: whether it is registered).
        /// </summary>
        public bool GetIsLogging()
        {
            return RunLogman(IsBootLogging ? $"query \"{SessionName}\"" : $"query \"{SessionName}\" -ets") == 0;
        }

        private static int RunLogman(string arguments)
        {
            try
            {
                using (Process process = Process.Start(new ProcessStartInfo("logman.exe", arguments)
                       {
                           UseShellExecute = false,
                           CreateNoWindow = true
                       }))
                {
                    process.WaitForExit();
                    return process.ExitCode;
                }
            }
            catch (Win32Exception e)
            {
                Tracer.TraceException(e, "LogmanListener " + arguments);
                return e.NativeErrorCode;
            }
        }
    }
}
