/*
 * Writes a JSON string to a file, then asks the service communicator to give users full access to
 * that file. The file is opened through DSUtils.WaitForFile for exclusive writing, and the text is
 * written with a trailing line break. Both streams are closed before the access request is sent.
 */
using Manatee.Json;
using Manatee.Json.Serialization;
using Newtonsoft.Json;
using JalraLia.NET.Common.Utils;
using Newtonsoft.Json.Linq;
using reWASDCommon.Services;
using System;
using System.IO;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        private static async Task SaveToFile(string fileName, string jsonString)
        {
            StreamWriter streamWriter = null;
            FileStream fileStream = null;
            try
            {
                try
                {
                    // FileMode.Create empties an existing file or creates a new one, and
                    // FileShare.None keeps other handles out until the stream closes.
                    fileStream = DSUtils.WaitForFile(fileName, FileMode.Create, FileAccess.Write, FileShare.None, 50, 100);
                    // If the file cannot be opened, nothing is written and no access change is
                    // requested; the save fails.
                    if (fileStream == null)
                    {
                        throw new IOException($"{fileName} cannot be opened for writing");
                    }
                    streamWriter = new StreamWriter(fileStream);
                    streamWriter.WriteLine(jsonString);
                    // Closing the writer flushes its buffered text into the file stream before the
                    // file is released.
                    streamWriter.Close();
                    fileStream.Close();
                    // Access is requested only after the write and close have succeeded.
                    XBServiceCommunicatorLite communicator = await XBServiceCommunicatorLite.GetInstance();
                    await communicator.SetFileUsersFullAccess(fileName);
                }
                catch (Exception ex)
                {
                    // Failures are traced and thrown on, so they fault the returned task.
                    Tracer.TraceException(ex, "SaveToFile");
                    throw;
                }
            }
            finally
            {
                // These Dispose calls cover the paths where an exception left the streams open.
                // Disposing a stream that is already closed does nothing. Errors here are
                // swallowed so they cannot replace an exception already being thrown.
                try
                {
                    streamWriter?.Dispose();
                    fileStream?.Dispose();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
