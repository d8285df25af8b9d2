/*
 * The program's trace log. Every line goes to the ETW (logman) tracer of the application; with
 * IsNonLogmanTraceEnabled it also goes to System.Diagnostics.Trace, and with IsTextFileTraceEnabled
 * it is appended to a text file, one per process, under the local application data folder
 * (JalraLia\Logs\<process>.log). Tracing never throws: a sink that fails is skipped.
 */
using System;
using System.Diagnostics;
using System.IO;
using JalraLia.NET.Base.Utils;
using JalraLia.NET.Base.Utils.Tracing.LogmanTracing;

namespace JalraLia.NET.Common.Utils
{
    public static class Tracer
    {
        private static readonly object _fileLock = new object();
        private static readonly ILogmanTracer _logmanTracer = new DSETWTracerWrapper();
        private static string _textFilePath;

        /// <summary>
        /// Turns on the text-file log (set by the -tracetext switch or the IsGUILogger preference).
        /// </summary>
        public static bool IsTextFileTraceEnabled { get; set; }

        /// <summary>
        /// Also sends every line to System.Diagnostics.Trace (set by the -trace switch).
        /// </summary>
        public static bool IsNonLogmanTraceEnabled { get; set; }

        /// <summary>
        /// printAdditional adds the process and thread ids to the line; a debugOnly line is written
        /// only while a debugger is attached.
        /// </summary>
        public static void TraceWrite(string message, bool printAdditional = false, bool debugOnly = false)
        {
            if (debugOnly && !Debugger.IsAttached)
                return;

            if (printAdditional)
                message = $"[pid {Environment.ProcessId}, thread {Environment.CurrentManagedThreadId}] {message}";

            Write(message, false);
        }

        /// <summary>
        /// Writes "tag: message". onScreenOutput also prints the line on the console; append writes
        /// the message alone, as a continuation of the previous tagged line; donotTrace keeps the
        /// line out of the ETW trace and writes it to the other sinks only.
        /// </summary>
        public static void TraceWriteTag(string tag, string message, bool onScreenOutput = false, bool append = false, bool donotTrace = false)
        {
            string line = append || string.IsNullOrEmpty(tag) ? message : tag + ": " + message;

            if (onScreenOutput)
                Console.WriteLine(line);

            Write(line, donotTrace);
        }

        public static void TraceException(Exception exception, string where = null)
        {
            string text = exception == null ? "null exception" : exception.ToString();
            Write(string.IsNullOrEmpty(where) ? "Exception: " + text : $"Exception in {where}: {text}", false);
        }

        /// <summary>
        /// Handler for AppDomain.UnhandledException: logs the exception before the process ends.
        /// </summary>
        public static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            TraceException(e.ExceptionObject as Exception, e.IsTerminating ? "UnhandledException (terminating)" : "UnhandledException");
        }

        private static void Write(string message, bool skipLogman)
        {
            string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {message}";

            if (!skipLogman)
            {
                try
                {
                    _logmanTracer.Trace(line);
                }
                catch (Exception)
                {
                }
            }

            if (IsNonLogmanTraceEnabled)
                Trace.WriteLine(line);

            if (IsTextFileTraceEnabled)
            {
                try
                {
                    lock (_fileLock)
                    {
                        if (_textFilePath == null)
                        {
                            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "JalraLia", "Logs");
                            Directory.CreateDirectory(folder);
                            _textFilePath = Path.Combine(folder, Process.GetCurrentProcess().ProcessName + ".log");
                        }
                        File.AppendAllText(_textFilePath, line + Environment.NewLine);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
