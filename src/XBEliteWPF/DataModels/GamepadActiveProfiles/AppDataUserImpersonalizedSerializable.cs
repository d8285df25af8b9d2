/*
 * Gives derived settings types JSON persistence to one file per type and per Windows user under
 * the program data directory. The constructor sets the static path, so creating the default
 * instance in Load also prepares the path it reads. Loading falls back to the derived type's
 * default instance whenever the file is missing, locked, empty or unreadable, and marks success
 * only for a real deserialization. Saving truncates and rewrites the whole file, then asks the
 * service communicator to set access on it.
 */
using JalraLia.NET.Common.Utils;
using JalraLia.NET.Common.Utils.ExtensionMethods;
using Newtonsoft.Json;
using reWASDCommon.Infrastructure;
using reWASDCommon.Services;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Threading.Tasks;
using reWASDCommon.ViewModel.Base;

#nullable disable
namespace XBEliteWPF.DataModels.GamepadActiveProfiles;

[Serializable]
public abstract class AppDataUserImpersonalizedSerializable<T> : BaseSerializable where T : AppDataUserImpersonalizedSerializable<T>
{
    /// <summary>
    /// Static in a generic class, so each closed type T has its own path; each instance
    /// construction sets it again.
    /// </summary>
    public static string FULL_SAVE_FILE_PATH;

    /// <summary>
    /// Set only by Load or LoadAsync after a non-null deserialization; defaults stay false.
    /// </summary>
    public bool IsLoadSuccess { get; private set; }

    public int Version { get; protected set; } = 1;

    public AppDataUserImpersonalizedSerializable()
    {
        SetSavePath();
    }

    public async Task<bool> Save()
    {
        Tracer.TraceWrite($"{typeof(T) }.Save");
        try
        {
            if (!Directory.Exists(Constants.PROGRAMM_DATA_DIRECTORY_PATH))
            {
                Tracer.TraceWrite($"Creating {Constants.PROGRAMM_DATA_DIRECTORY_PATH}");
                Directory.CreateDirectory(Constants.PROGRAMM_DATA_DIRECTORY_PATH);
            }
            // FileMode.Create truncates an existing file, and FileShare.None keeps other openers
            // out while it is written; a null stream from WaitForFile counts as failure.
            using var fs = DSUtils.WaitForFile(FULL_SAVE_FILE_PATH, FileMode.Create,
                 FileAccess.Write, FileShare.None);
            if (fs == null)
            {
                return false;
            }

            Tracer.TraceWrite($"Opened {FULL_SAVE_FILE_PATH} for writing");
            var sw = new StreamWriter(fs);
            sw.Write(JsonConvert.SerializeObject(this, Formatting.Indented));
            sw.Close();
            fs.Close();
            // The access call runs only after a successful write, and an exception from it still
            // makes the method return false.
            await (await XBServiceCommunicatorLite.GetInstance()).SetFileUsersFullAccess(FULL_SAVE_FILE_PATH);
        }
        catch (Exception ex)
        {
            Tracer.TraceException(ex, "Save");
            return false;
        }

        return true;
    }

    public async Task<bool> SaveAsync()
    {
        Tracer.TraceWrite($"{typeof(T)}.SaveAsync");
        try
        {
            if (!Directory.Exists(Constants.PROGRAMM_DATA_DIRECTORY_PATH))
            {
                Tracer.TraceWrite($"Creating {Constants.PROGRAMM_DATA_DIRECTORY_PATH}");
                Directory.CreateDirectory(Constants.PROGRAMM_DATA_DIRECTORY_PATH);
            }
            // Same steps as Save, except that the file is awaited through WaitForFileAsync.
            using var fs = await DSUtils.WaitForFileAsync(FULL_SAVE_FILE_PATH, FileMode.Create,
                FileAccess.Write, FileShare.None);
            if (fs == null)
            {
                return false;
            }

            Tracer.TraceWrite($"Opened {FULL_SAVE_FILE_PATH} for writing");
            var sw = new StreamWriter(fs);
            sw.Write(JsonConvert.SerializeObject(this, Formatting.Indented));
            sw.Close();
            fs.Close();
            await (await XBServiceCommunicatorLite.GetInstance()).SetFileUsersFullAccess(FULL_SAVE_FILE_PATH);
        }
        catch (Exception ex)
        {
            Tracer.TraceException(ex, "SaveAsync");
            return false;
        }

        return true;
    }

    public static T Load()
    {
        Tracer.TraceWrite($"{typeof(T)}.Load");

        // Constructing T runs SetSavePath, so FULL_SAVE_FILE_PATH is set before File.Exists checks
        // it.
        var data = Activator.CreateInstance<T>().GenerateDefaultInstance();

        try
        {
            if (File.Exists(FULL_SAVE_FILE_PATH))
            {
                using var fs = DSUtils.WaitForFile(FULL_SAVE_FILE_PATH, FileMode.Open, FileAccess.Read, FileShare.None);
                if (fs == null)
                {
                    // These early returns skip OnAfterLoaded, which runs only when the method
                    // reaches its end: after a successful load, when the file is missing, or after
                    // a caught exception.
                    return data;
                }

                var sr = new StreamReader(fs);
                var json = sr.ReadToEnd();
                sr.Close();

                // A file whose content deserializes to null leaves the default instance in place,
                // with IsLoadSuccess still false.
                var deserialized = JsonConvert.DeserializeObject<T>(json);

                if (deserialized == null)
                {
                    return data;
                }

                data = deserialized;
                data.IsLoadSuccess = true;
            }
        }
        catch (Exception ex)
        {
            Tracer.TraceException(ex, "Load");
        }

        data.OnAfterLoaded();
        return data;
    }

    public static async Task<T> LoadAsync()
    {
        Tracer.TraceWrite($"{typeof(T)}.LoadAsync");

        // Same flow as Load, with the file opened through WaitForFileAsync.
        var collection = Activator.CreateInstance<T>().GenerateDefaultInstance();

        try
        {
            if (File.Exists(FULL_SAVE_FILE_PATH))
            {
                using var fs = await DSUtils.WaitForFileAsync(FULL_SAVE_FILE_PATH, FileMode.Open, FileAccess.Read,
                    FileShare.None);
                if (fs == null)
                {
                    return collection;
                }

                var sr = new StreamReader(fs);
                var json = sr.ReadToEnd();
                sr.Close();
                var deserialized = JsonConvert.DeserializeObject<T>(json);

                if (deserialized == null)
                {
                    return collection;
                }

                collection = deserialized;
                collection.IsLoadSuccess = true;
            }
        }
        catch (Exception ex)
        {
            Tracer.TraceException(ex, "LoadAsync");
        }

        collection.OnAfterLoaded();
        return collection;
    }

    /// <summary>
    /// Derived types supply the fallback returned by Load and LoadAsync when nothing usable is
    /// read.
    /// </summary>
    protected virtual T GenerateDefaultInstance()
    {
        return null;
    }

    public virtual void OnAfterLoaded()
    {

    }

    protected virtual void OnAfterSave()
    {

    }

    /// <summary>
    /// Builds the file name from the given name, or else the runtime type name, plus the user's SID
    /// with '{', '}' and '-' passed to RemoveCharacters; a type Foo with no SID gives
    /// Foo_Anonymous.json.
    /// </summary>
    protected virtual void SetSavePath(string fileName = null)
    {
        string userName = "Anonymous";
        var userSid = WindowsIdentity.GetCurrent().User;
        if (userSid != null)
        {
            userName = userSid.ToString().RemoveCharacters('{', '}', '-');
        }
        FULL_SAVE_FILE_PATH = Path.Combine(Constants.PROGRAMM_DATA_DIRECTORY_PATH, $"{fileName ?? GetType().Name }_{userName}.json");
    }

    protected AppDataUserImpersonalizedSerializable(SerializationInfo info, StreamingContext context)
                : base(info, context)
    {
    }
}
