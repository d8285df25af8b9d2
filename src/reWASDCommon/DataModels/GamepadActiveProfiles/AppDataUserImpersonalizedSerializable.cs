/*
 * Persists a settings object as indented JSON in a per-user file under the program-data directory
 * and reads it back, falling back to a default. Constructing any instance computes the file path
 * into a static field, so Load builds a throwaway instance before it touches the file. Subclasses
 * supply the fallback through GenerateDefaultInstance and adjust the result in OnAfterLoaded. Both
 * save methods report failure by returning false rather than throwing.
 */
using reWASDCommon.ViewModel.Base;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Threading.Tasks;
using JalraLia.NET.Common.Utils.ExtensionMethods;
using Newtonsoft.Json;
using JalraLia.NET.Base.Utils;
using reWASDCommon.Services;
using reWASDCommon.Infrastructure;

namespace reWASDCommon.DataModels.GamepadActiveProfiles;

[Serializable]
public abstract class AppDataUserImpersonalizedSerializable<T> : BaseSerializable where T : AppDataUserImpersonalizedSerializable<T>
{
    /// <summary>
    /// Because the class is generic, there is one copy of this static field per closed type T,
    /// shared by all its instances. Every constructor call overwrites it, and Save and Load read
    /// whichever value was set last.
    /// </summary>
    public static string FULL_SAVE_FILE_PATH;
    /// <summary>
    /// Set only by Load and LoadAsync, after the file parsed to a non-null object; it stays false
    /// whenever the default is returned.
    /// </summary>
    public bool IsLoadSuccess { get; private set; }

    public int Version { get; protected set; } = 1;

    public AppDataUserImpersonalizedSerializable()
    {
        // The path is computed at construction, which is why Load creates an instance before it
        // reads FULL_SAVE_FILE_PATH.
        SetSavePath();
    }

    /// <summary>
    /// This serialization constructor skips SetSavePath, so it does not recompute the path.
    /// </summary>
    protected AppDataUserImpersonalizedSerializable( SerializationInfo info, StreamingContext context ) : base( info, context )
    {
    }

    public async Task<bool> Save()
    {
        Tracer.TraceWrite($"{( typeof( T ) )}.Save");

        try
        {
            // The directory is created first because opening with FileMode.Create does not create
            // missing folders.
            if (!Directory.Exists( Constants.PROGRAMM_DATA_DIRECTORY_PATH ))
            {
                Tracer.TraceWrite( "Creating " + Constants.PROGRAMM_DATA_DIRECTORY_PATH );
                Directory.CreateDirectory( Constants.PROGRAMM_DATA_DIRECTORY_PATH );
            }

			// FileMode.Create truncates any existing file, and a null stream means the file could
			// not be opened, so the save ends with false.
			var fs = DSUtils.WaitForFile(FULL_SAVE_FILE_PATH, FileMode.Create, FileAccess.Write, FileShare.None, 50, 100);
            if( fs == null ) return false;

            using (fs)
            {
                Tracer.TraceWrite("Opened " + FULL_SAVE_FILE_PATH + " for writing");

                var sw = new StreamWriter(fs);
                // Serializes the whole object, including the derived type's members; closing the
                // writer flushes the JSON into the file.
                sw.Write(JsonConvert.SerializeObject(this, Formatting.Indented));
                sw.Close();

                fs.Close();
            }

            // Runs after the file is closed, so if granting access throws, the method returns
            // false even though the file was already written.
            await (await XBServiceCommunicatorLite.GetInstance()).SetFileUsersFullAccess( FULL_SAVE_FILE_PATH );
            }
        catch (Exception ex)
        {
            Tracer.TraceException( ex, "Save" );
            return false;
        }

        return true;
    }
    /// <summary>
    /// Follows the same steps as Save; the only difference is that it waits for the file
    /// asynchronously.
    /// </summary>
    public async Task<bool> SaveAsync()
    {
        Tracer.TraceWrite($"{( typeof( T ) )}.SaveAsync" );

        try
        {
            if (!Directory.Exists( Constants.PROGRAMM_DATA_DIRECTORY_PATH ))
            {
                Tracer.TraceWrite( "Creating " + Constants.PROGRAMM_DATA_DIRECTORY_PATH );
                Directory.CreateDirectory( Constants.PROGRAMM_DATA_DIRECTORY_PATH );
            }

			var fs = await DSUtils.WaitForFileAsync(FULL_SAVE_FILE_PATH, FileMode.Create, FileAccess.Write, FileShare.None, 50, 100);
			if (fs == null) return false;

			using (fs)
            {
                Tracer.TraceWrite("Opened " + FULL_SAVE_FILE_PATH + " for writing");

                var sw = new StreamWriter(fs);
                sw.Write(JsonConvert.SerializeObject(this, Formatting.Indented));
                sw.Close();

                fs.Close();
            }

            await (await XBServiceCommunicatorLite.GetInstance()).SetFileUsersFullAccess(FULL_SAVE_FILE_PATH);
		}
		catch (Exception ex)
        {
            Tracer.TraceException( ex, "SaveAsync" );
            return false;
        }

        return true;
    }

    public static T Load()
    {
        Tracer.TraceWrite($"{( typeof( T ) )}.Load");

        // The instance's constructor sets FULL_SAVE_FILE_PATH before it is read here, and
        // GenerateDefaultInstance then supplies the fallback, which is null unless a subclass
        // overrides it.
        var collection = Activator.CreateInstance<T>().GenerateDefaultInstance();
		try
        {
            if (File.Exists( FULL_SAVE_FILE_PATH ))
            {

				// FileShare.None keeps other readers and writers out while the file is open; if it
				// cannot be opened, the default is returned without calling OnAfterLoaded.
				var fs = DSUtils.WaitForFile(FULL_SAVE_FILE_PATH, FileMode.Open, FileAccess.Read, FileShare.None, 50, 100);
				if (fs == null) return collection;

				using (fs)
                {
					var sr = new StreamReader(fs);
                    var dataString = sr.ReadToEnd();
                    sr.Close();

                    var loadedCollection = JsonConvert.DeserializeObject<T>(dataString);
                    // Empty or "null" content deserializes to null, and the default is then
                    // returned, again without calling OnAfterLoaded.
                    if( loadedCollection == null ) return collection;

                    collection = loadedCollection;
                    collection.IsLoadSuccess = true;
                }
            }
        }
        catch (Exception ex)
        {
            // Parse and IO errors are only traced, and the default continues to OnAfterLoaded with
            // IsLoadSuccess still false.
            Tracer.TraceException( ex, "Load" );
        }

        // Runs both for a loaded object and for the default after a missing file or an exception.
        collection.OnAfterLoaded();
        return collection;
    }
    /// <summary>
    /// Mirrors Load, but waits for the file asynchronously; the fallbacks are the same.
    /// </summary>
    public static async Task<T> LoadAsync()
    {
        Tracer.TraceWrite($"{( typeof( T ) )}.LoadAsync");

        var collection = Activator.CreateInstance<T>().GenerateDefaultInstance();
        try
        {
            if (File.Exists( FULL_SAVE_FILE_PATH ))
            {

				var fs = await DSUtils.WaitForFileAsync(FULL_SAVE_FILE_PATH, FileMode.Open, FileAccess.Read, FileShare.None, 50, 100);
				if (fs == null) return collection;

				using (fs)
                {
					var sr = new StreamReader(fs);
                    var dataString = sr.ReadToEnd();
                    sr.Close();

                    var loadedCollection = JsonConvert.DeserializeObject<T>(dataString);
                    if( loadedCollection == null ) return collection;

                    collection = loadedCollection;
                    collection.IsLoadSuccess = true;
				}
			}
		}
        catch (Exception ex)
        {
            Tracer.TraceException( ex, "LoadAsync" );
		}

		collection.OnAfterLoaded();
        return collection;
    }

	/// <summary>
	/// Supplies the object that Load returns when there is no usable file; the base version returns
	/// null.
	/// </summary>
	protected virtual T GenerateDefaultInstance()
	{
		return default;
	}

	/// <summary>
	/// Load and LoadAsync call this hook on the object they are about to return.
	/// </summary>
	public virtual void OnAfterLoaded()
    {

    }

    protected virtual void OnAfterSave()
    {

    }

	/// <summary>
	/// The file name is fileName, or the runtime type name, followed by the user's SID with braces
	/// and dashes removed, or "Anonymous" when there is no SID. For example, type Foo with SID
	/// S-1-5-21-7 gives Foo_S15217.json in the program-data directory.
	/// </summary>
	protected virtual void SetSavePath(string fileName = null)
	{
		var userName = "Anonymous";
		var currentUser = WindowsIdentity.GetCurrent().User;
		if (currentUser != null)
			userName = currentUser.ToString().RemoveCharacters(new char[] { '{', '}', '-' });

		FULL_SAVE_FILE_PATH = Path.Combine(Constants.PROGRAMM_DATA_DIRECTORY_PATH, (fileName ?? GetType().Name) + "_" + userName + ".json");
	}
}
