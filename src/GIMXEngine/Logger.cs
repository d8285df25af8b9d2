/*
 * Writes timestamped log lines to a text file and, when EnableConsoleMessages is set, to the
 * console as well. Each public call adds one line to a shared buffer and then flushes that buffer
 * through LogToFile, which picks the folder, appends the text and clears the buffer.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace GIMXEngine
{
    public static class Logger
    {
        public static bool EnableConsoleMessages = false;
        /// <summary>
        /// Holds the text until it is flushed. If File.AppendAllText throws, Clear is skipped and
        /// the exception escapes, so the old text is written again along with the next message.
        /// </summary>
        private static StringBuilder msg = new StringBuilder();
        public static void LogMessage(string message)
        {
            msg.Append(string.Format("{0} {1} {2}", DateTime.Now, message, Environment.NewLine));
            LogToFile();
        }
        public static void LogError(Exception ex)
        {
            msg.Append(string.Format("{0} Error: {1} {2}", DateTime.Now, ex.Message, Environment.NewLine));
            LogToFile();
        }
        private static void LogToFile()
        {
            // The log folder is Logs under the common documents folder, and it is created when
            // missing.
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "reWASD", "Logs");

            if (String.IsNullOrEmpty(path))
            {
                path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
            else if (!String.IsNullOrEmpty(path) && !Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception)
                {
                    // When the folder cannot be created, the log goes next to the executing
                    // assembly.
                    path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                }
            }
            if (!String.IsNullOrEmpty(path))
            {
                File.AppendAllText(Path.Combine(path, "reWASDGIMXlog.txt"), msg.ToString());
            }
            if (EnableConsoleMessages)
            {
                WriteToConsole(msg.ToString());
            }
            // The buffer is cleared only after both outputs, so the console copy holds the same
            // text as the file.
            msg.Clear();
        }
        private static void WriteToConsole(string message)
        {
            Console.WriteLine(message);
        }
    }
}
