/*
 * Converts an ExternalDeviceRelationsCollection into a versioned JSON document and back. On save,
 * each distinct adapter in the collection becomes one numbered adapter record, and each relation
 * points at its adapter by that number. On load, adapter records are first read into a dictionary
 * keyed by number, and each relation is then rebuilt by looking its adapter up there. One root
 * JSON object is created at construction and reused by every save on the instance, while each load
 * parses a fresh object from disk. Files are opened through DSUtils.WaitForFile, and a written
 * file is then passed to the service communicator so that all users get full access to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using JalraLia.NET.Base.Utils;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Services;
using reWASDCommon.Utils;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel;
using XBEliteWPF.Infrastructure.ExternalDevices;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel
{
    /// <summary>
    /// Keeps one root JSON object per instance. Each save empties that object's adapter and
    /// relation lists before filling them, so records from an earlier save on the same instance
    /// are not written again.
    /// </summary>
    public class ExternalDeviceRelationsJSON_1_0
    {
        /// <summary>
        /// Root object that saves fill in. It is created by the constructor, or later by JsonGet
        /// when creation failed there. Loads never touch it; they parse into a separate object.
        /// </summary>
        private reWASDRelationsJSON_1_0.reWASDRelationsJson _reWASDrelationsJson;
        private bool _jsonSchemaInit;
        private bool JsonSchemaInit => _jsonSchemaInit;
        /// <summary>
        /// A failure to create the root object is traced and swallowed, leaving the field null;
        /// JsonGet with createOnDemand set tries again on the first save.
        /// </summary>
        public ExternalDeviceRelationsJSON_1_0()
        {
            try
            {
                _reWASDrelationsJson = JsonCreate();
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex);
            }
        }
        private reWASDRelationsJSON_1_0.reWASDRelationsJson JsonCreate()
        {
            return new reWASDRelationsJSON_1_0.reWASDRelationsJson();
        }

        /// <summary>
        /// Returns the cached root object. When it is null, the method returns null unless
        /// createOnDemand is true, in which case it creates and caches a new one.
        /// </summary>
        private reWASDRelationsJSON_1_0.reWASDRelationsJson JsonGet(bool createOnDemand = false)
        {
            if (_reWASDrelationsJson != null)
            {
                return _reWASDrelationsJson;
            }

            if (!createOnDemand)
            {
                return null;
            }

            _reWASDrelationsJson = JsonCreate();
            return _reWASDrelationsJson;
        }

        /// <summary>
        /// Returns the root's adapter list, creating and attaching an empty list when it is missing
        /// and createOnDemand is true. It returns null only for a null root or a missing list with
        /// createOnDemand false.
        /// </summary>
        private List<reWASDRelationsJSON_1_0.ExternalAdapter> JsonGetExternalAdapters(ref reWASDRelationsJSON_1_0.reWASDRelationsJson json, bool createOnDemand = true)
        {
            if (json == null)
            {
                return null;
            }

            if (json.ExternalAdapters != null)
            {
                return json.ExternalAdapters;
            }

            if (createOnDemand == false)
            {
                return null;
            }

            json.ExternalAdapters = new List<reWASDRelationsJSON_1_0.ExternalAdapter>();
            return json.ExternalAdapters;
        }

        /// <summary>
        /// Same rule as JsonGetExternalAdapters, applied to the relation list.
        /// </summary>
        private List<reWASDRelationsJSON_1_0.Relation> JsonGetRelations(ref reWASDRelationsJSON_1_0.reWASDRelationsJson json, bool createOnDemand = true)
        {
            if (json == null)
            {
                return null;
            }

            if (json.Relations != null)
            {
                return json.Relations;
            }

            if (createOnDemand == false)
            {
                return null;
            }

            json.Relations = new List<reWASDRelationsJSON_1_0.Relation>();
            return json.Relations;
        }

        /// <summary>
        /// Maps the five known adapter types to their JSON names. Any other value throws, and since
        /// SaveRelationsToFile does not catch this call, the exception leaves the save before the
        /// file is written.
        /// </summary>
        private reWASDRelationsJSON_1_0.ExternalAdapterName ConvertAdapterName(ExternalDeviceType externalDeviceType)
        {
            switch (externalDeviceType)
            {
                case ExternalDeviceType.Bluetooth:
                    return reWASDRelationsJSON_1_0.ExternalAdapterName.Bluetooth;
                case ExternalDeviceType.GIMX:
                    return reWASDRelationsJSON_1_0.ExternalAdapterName.Gimx;
                case ExternalDeviceType.ESP32:
                    return reWASDRelationsJSON_1_0.ExternalAdapterName.Esp32;
                case ExternalDeviceType.ESP32S2:
                    return reWASDRelationsJSON_1_0.ExternalAdapterName.Esp32s2;
                case ExternalDeviceType.ESP32S3:
                    return reWASDRelationsJSON_1_0.ExternalAdapterName.Esp32s3;
            }

            throw new Exception("Invalid ExternalDeviceType");
        }

        /// <summary>
        /// Produces the readable adapter name that the save uses in a relation's adapter
        /// description when the relation has no alias.
        /// </summary>
        private string ConvertExternalDeviceTypeToString(ExternalDeviceType externalDeviceType)
        {
            switch (externalDeviceType)
            {
                case ExternalDeviceType.Bluetooth:
                    return "Bluetooth";
                case ExternalDeviceType.GIMX:
                    return "GIMX";
                case ExternalDeviceType.ESP32:
                    return "ESP32";
                case ExternalDeviceType.ESP32S2:
                    return "ESP32S2";
                case ExternalDeviceType.ESP32S3:
                    return "ESP32S3";
            }

            throw new Exception("Invalid ExternalDeviceType");
        }

        /// <summary>
        /// Produces the readable ConsoleDescription that sits beside the numeric console type. Any
        /// value outside the four listed types throws.
        /// </summary>
        private string ConvertConsoleTypeToString(ConsoleType consoleType)
        {
            switch (consoleType)
            {
                case ConsoleType.PS4:
                    return "PS4";
                case ConsoleType.PS5:
                    return "PS5";
                case ConsoleType.Xbox:
                    return "Xbox";
                case ConsoleType.NintendoSwitch:
                    return "NintendoSwitch";
            }

            throw new Exception("Invalid ExternalDeviceType");
        }

        /// <summary>
        /// SAVE RELATIONS TO FILE
        /// </summary>
        public bool SaveRelationsToFile(string filePath, ExternalDeviceRelationsCollection collection)
        {
            // A null collection writes nothing and reports failure. An empty collection is still
            // saved, as a file with empty lists.
            if (collection == null)
            {
                Tracer.TraceWrite(
                    $"ExternalDeviceRelationsJSON_1.0_write: collection is NULL (error, skip saving relation file)",
                    debugOnly: false);                
                return false;
            }

            var rewasdRelationsJSON = JsonGet(createOnDemand: true);
            if (rewasdRelationsJSON == null)
            {
                Tracer.TraceWrite(
                    $"ExternalDeviceRelationsJSON_1.0_write: json object is NULL (error, skip saving relation file)",
                    debugOnly: false);
                return false;
            }

            var jsonExternalAdapters = JsonGetExternalAdapters(ref rewasdRelationsJSON, true);
            if (jsonExternalAdapters == null)
            {
                Tracer.TraceWrite(
                    $"ExternalDeviceRelationsJSON_1.0_write: jsonExternalAdapters object is NULL (error, skip saving relation file)",
                    debugOnly: false);
                return false;
            }

            var jsonRelations = JsonGetRelations(ref rewasdRelationsJSON, true);
            if (jsonRelations == null)
            {
                Tracer.TraceWrite(
                    $"ExternalDeviceRelationsJSON_1.0_write: jsonRelations object is NULL (error, skip saving relation file)",
                    debugOnly: false);
                return false;
            }

            jsonExternalAdapters.Clear();
            jsonRelations.Clear();

            // The schema version is fixed at 1.0 for this format. The app version is the three
            // version fields joined by dots, so major 6, minor 2 and patch 1 give "6.2.1".
            rewasdRelationsJSON.SchemaVersion = 1.0;
            rewasdRelationsJSON.AppVersion = $"{GlobalVars.AppVersion.FV_Major}.{GlobalVars.AppVersion.FV_Minor}.{GlobalVars.AppVersion.FV_Patch}";

            //
            // Build adapter records and collect unique relations
            //
            var adaptersDictionary = new Dictionary<int, string>();   // key: adapter internal counter, value: external adapter Id
            // Adapter numbers start at 1, so key 0 is free to mean "not found" when the second
            // loop looks an adapter up.
            int aCounter = 1;
            foreach (var item in collection)
            {
                // Relations sharing an ExternalDeviceId produce one adapter record. For example,
                // two controllers on one ESP32 plus one controller on Bluetooth give adapter 1
                // (ESP32) and adapter 2 (Bluetooth), and the three relations then point to 1, 1
                // and 2.
                if (adaptersDictionary.Any(x => x.Value == item.ExternalDeviceId) == false)
                {
                    //
                    // create new entry
                    //
                    var adapterItem = new reWASDRelationsJSON_1_0.ExternalAdapter
                    {
                        Id = aCounter,
                        Name = ConvertAdapterName(item.ExternalDeviceType)
                    };
                    if (!string.IsNullOrEmpty(item.ExternalDeviceAlias))
                    {
                        adapterItem.Alias = item.ExternalDeviceAlias;
                    }

                    // Bluetooth adapter records never carry a serial port. Other types store the
                    // port upper-cased, so "com3" is written as "COM3".
                    if (item.ExternalDeviceType != ExternalDeviceType.Bluetooth && !string.IsNullOrEmpty(item.ExternalDeviceSerialPort))
                    {
                        adapterItem.SerialPort = $"{item.ExternalDeviceSerialPort}".ToUpper();
                    }

                    if (item.ExternalDeviceType == ExternalDeviceType.ESP32) // write "ESP32"-specific data only for ESP32 adapters
                    {
                        // A baud rate of zero is treated as unset and left out of the record.
                        if (item.ExternalDeviceBaudRate > 0)
                        {
                            adapterItem.BaudRate = item.ExternalDeviceBaudRate;
                        }

                        if (!string.IsNullOrEmpty(item.ExternalDeviceHardwareDongleBluetoothMacAddress))
                        {
                            adapterItem.HardwareDongleBluetoothMacAddress = $"{item.ExternalDeviceHardwareDongleBluetoothMacAddress}".ToUpper();
                        }

                        // Only a true value is written. A false value leaves the property unset,
                        // which the reader also treats as no LED.
                        if (item.ExternalDeviceHardwareDongleLedPresent == true)
                        {
                            adapterItem.hardwareDongleLedPresent = true;
                        }
                    }

                    //
                    // add entry
                    //
                    jsonExternalAdapters.Add(adapterItem);

                    // Records which adapter number was given to this device id, for the relation
                    // loop below.
                    adaptersDictionary.Add(aCounter, item.ExternalDeviceId);
                    aCounter++;
                }
            }

            //
            // Build relation records
            //
            foreach (var item in collection)
            {
                // Every item in the collection yields one relation, including items whose adapter
                // was already written by an earlier item.
                var relationItem = new reWASDRelationsJSON_1_0.Relation
                {
                    ControllerId = item.ControllerId,
                    AppName = item.GameName,
                    ConfigName = item.ConfigName
                };
                if (!string.IsNullOrEmpty(item.ControllerDescription))
                {
                    relationItem.ControllerDescription = item.ControllerDescription;
                }

                // FirstOrDefault on a dictionary returns a default pair with Key 0 when nothing
                // matches, which the next check relies on.
                var adapter = adaptersDictionary.FirstOrDefault(x => x.Value == item.ExternalDeviceId);
                if (adapter.Key == 0)
                {
                    Tracer.TraceWrite(
                        $"ExternalDeviceRelationsJSON_1.0_write: adapter.Key is zero (skip saving relation for {item.ExternalDeviceId})",
                        debugOnly: false);
                    continue;
                }

                relationItem.ExternalAdapterId = adapter.Key;
                // The description is the alias when there is one, otherwise the type name. A
                // serial port and, for ESP32, a dongle MAC are then appended in parentheses, so an
                // unnamed ESP32 on "com3" becomes "ESP32 (COM3)" followed by " (" plus the MAC in
                // upper case plus ")". Unlike the adapter record, this appends the port for any
                // adapter type.
                relationItem.ExternalAdapterDescription = (!string.IsNullOrEmpty(item.ExternalDeviceAlias)) ? item.ExternalDeviceAlias : ConvertExternalDeviceTypeToString(item.ExternalDeviceType);
                if (!string.IsNullOrEmpty(item.ExternalDeviceSerialPort))
                {
                    relationItem.ExternalAdapterDescription += $" ({item.ExternalDeviceSerialPort.ToUpper()})";
                }

                if (item.ExternalDeviceType == ExternalDeviceType.ESP32 && !string.IsNullOrEmpty(item.ExternalDeviceHardwareDongleBluetoothMacAddress))
                {
                    relationItem.ExternalAdapterDescription += $" ({item.ExternalDeviceHardwareDongleBluetoothMacAddress.ToUpper()})";
                }

                // A client MAC of zero means there is no target, so no ExternalTarget block is
                // written. Otherwise the MAC is written as text with colon separators.
                if (item.ExternalClientMacAddress != 0UL)
                {
                    relationItem.ExternalTarget = new reWASDRelationsJSON_1_0.ExternalTarget
                    {
                        Address = UtilsCommon.MacAddressToString(item.ExternalClientMacAddress, ":"),
                        Alias = item.ExternalClientAlias
                    };
                    // A console type of zero means none. Otherwise the numeric value is stored
                    // with a readable name; the reader uses only the number.
                    if ((int)item.ExternalClientConsoleType != 0)
                    {
                        relationItem.ExternalTarget.ConsoleType = (long)item.ExternalClientConsoleType;
                        relationItem.ExternalTarget.ConsoleDescription = ConvertConsoleTypeToString(item.ExternalClientConsoleType);
                    }
                }

                // The authorization block is written only when there is an AuthId. The type is
                // stored as a number, and its description comes from GetDescription on the enum
                // value.
                if (!string.IsNullOrEmpty(item.AuthId))
                {
                    relationItem.Authorization = new reWASDRelationsJSON_1_0.Authorization
                    {
                        Id = item.AuthId,
                        Type = (long)item.AuthType,
                        Description = item.AuthType.GetDescription()
                    };
                }

                jsonRelations.Add(relationItem);
            }

            //
            // Prepare JSON data for save
            //
            var jsonString = reWASDRelationsJSON_1_0.Serialize.ToJson(rewasdRelationsJSON);

            //
            // Save reWASD relation file
            //
            if (SaveToFile(filePath, jsonString, out var ex) == false)
            {
                // The wrapper sets the exception only when it catches one, so a failure without an
                // exception is reported as false with nothing traced.
                if (ex != null)
                {
                    Tracer.TraceException(ex);
                }                
                return false;
            }

            return true;
        }

        /// <summary>
        /// READ RELATIONS FILE
        /// </summary>
        private bool ReadRelationsFromFileInternal(string filePath, ExternalDeviceRelationsCollection collection)
        {
            //
            // Load JSON from file
            //
            if (!LoadFromFile(filePath, out var obj, out var ex))
            {
                // An exception from loading is traced and rethrown here, and ReadRelationsFromFile
                // catches it. A false result without an exception, which occurs only for an empty
                // path, falls through to the null-object check below.
                if (ex != null)
                {
                    Tracer.TraceException(ex);
                    throw ex;
                }
            }

            if (obj == null)
            {
                Tracer.TraceWrite(
                    $"ExternalDeviceRelationsJSON_1.0_read: rewasdRelationsJson object is NULL (error, skip reading relation file)",
                    debugOnly: false);
                return false;
            }

            // Both lists must be present. A file with empty arrays passes, but a missing list
            // rejects the whole file before anything is added to the collection.
            if (obj.ExternalAdapters == null)
            {
                Tracer.TraceWrite(
                    $"ExternalDeviceRelationsJSON_1.0_read: ExternalAdapters is NULL (error, skip reading relation file)",
                    debugOnly: false);
                return false;
            }

            if (obj.Relations == null)
            {
                Tracer.TraceWrite(
                    $"ExternalDeviceRelationsJSON_1.0_read: Relations is NULL (error, skip reading relation file)",
                    debugOnly: false);
                return false;
            }

            Tracer.TraceWrite(
                $"ExternalDeviceRelationsJSON_1.0_read: " +
                $"Adapters = {obj.ExternalAdapters.Count}. " +
                $"Relations = {obj.Relations.Count}",
                debugOnly: false);

            // Adapters are keyed by the Id stored in the file. A repeated Id makes Add throw,
            // which ReadRelationsFromFile turns into a false result.
            var adapters = new Dictionary<long, ExternalDevice>();
            foreach (var item in obj.ExternalAdapters) // read Adapters
            {
                var extDevice = new ExternalDevice();

                // An unrecognised adapter name matches no case, so DeviceType keeps the default
                // that ExternalDevice gives it.
                switch (item.Name)
                {
                    case reWASDRelationsJSON_1_0.ExternalAdapterName.Bluetooth:
                        extDevice.DeviceType = ExternalDeviceType.Bluetooth;
                        break;
                    case reWASDRelationsJSON_1_0.ExternalAdapterName.Gimx:
                        extDevice.DeviceType = ExternalDeviceType.GIMX;
                        break;
                    case reWASDRelationsJSON_1_0.ExternalAdapterName.Esp32:
                        extDevice.DeviceType = ExternalDeviceType.ESP32;
                        break;
                    case reWASDRelationsJSON_1_0.ExternalAdapterName.Esp32s2:
                        extDevice.DeviceType = ExternalDeviceType.ESP32S2;
                        break;
                    case reWASDRelationsJSON_1_0.ExternalAdapterName.Esp32s3:
                        extDevice.DeviceType = ExternalDeviceType.ESP32S3;
                        break;
                }

                if (!string.IsNullOrEmpty(item.Alias))
                {
                    extDevice.Alias = item.Alias;
                }

                // This mirrors the writer, which stores no serial port for Bluetooth, so a port
                // found on a Bluetooth record is ignored.
                if (item.Name != reWASDRelationsJSON_1_0.ExternalAdapterName.Bluetooth && !string.IsNullOrEmpty(item.SerialPort))
                {
                    extDevice.SerialPort = item.SerialPort;
                }                

                // The baud rate, dongle MAC and LED flag are read only for ESP32 records, the same
                // set the writer produces.
                if (item.Name == reWASDRelationsJSON_1_0.ExternalAdapterName.Esp32)
                {
                    if (item.BaudRate != null && item.BaudRate > 0)
                    {
                        // The nullable long is narrowed to uint. Only values above zero reach this
                        // cast.
                        extDevice.BaudRate = (uint)item.BaudRate;
                    }

                    if (!string.IsNullOrEmpty(item.HardwareDongleBluetoothMacAddress))
                    {
                        extDevice.HardwareDongleBluetoothMacAddress = item.HardwareDongleBluetoothMacAddress;
                    }

                    if (item.hardwareDongleLedPresent != null && item.hardwareDongleLedPresent == true)
                    {
                        extDevice.HardwareDongleLedPresent = true;
                    }
                }
                
                adapters.Add(item.Id, extDevice);
            }

            // Relations are read only after every adapter has been loaded, so a relation can refer
            // to an adapter listed anywhere in the file.
            foreach (var relationItem in obj.Relations)
            {
                //
                // read "Relation"
                //
                if (relationItem.ExternalAdapterId == 0 ||
                    string.IsNullOrEmpty(relationItem.ControllerId) ||
                    string.IsNullOrEmpty(relationItem.AppName) ||
                    string.IsNullOrEmpty(relationItem.ConfigName))
                {
                    // A relation with adapter id zero, or without a controller, app name or config
                    // name, is skipped without any trace.
                    continue;
                }

                var externalDeviceRelation = new ExternalDeviceRelation();

                // When no adapter matches, the default pair has Key 0. Zero ids were already
                // skipped, so a failed lookup never passes the equality check, and the relation is
                // dropped.
                var adapter = adapters.FirstOrDefault(x => x.Key == relationItem.ExternalAdapterId); // find external adapter in local dictionary
                // Adapter settings are copied into each relation that refers to the adapter,
                // turning the numbered form back into one flat entry per controller.
                if (adapter.Key == (long)relationItem.ExternalAdapterId)
                {
                    //
                    // copy from "Adapter" to "Relation"
                    //
                    externalDeviceRelation.ExternalDeviceType = adapter.Value.DeviceType;
                    externalDeviceRelation.ExternalDeviceAlias = adapter.Value.Alias;
                    externalDeviceRelation.ExternalDeviceSerialPort = adapter.Value.SerialPort;
                    externalDeviceRelation.ExternalDeviceHardwareDongleBluetoothMacAddress = adapter.Value.HardwareDongleBluetoothMacAddress;
                    externalDeviceRelation.ExternalDeviceHardwareDongleLedPresent = adapter.Value.HardwareDongleLedPresent;
                    externalDeviceRelation.ExternalDeviceBaudRate = adapter.Value.BaudRate;

                    //
                    // copy from "Relation" to "Relation"
                    //
                    externalDeviceRelation.GameName = relationItem.AppName;
                    externalDeviceRelation.ConfigName = relationItem.ConfigName;
                    externalDeviceRelation.ControllerId = relationItem.ControllerId;
                    if (!string.IsNullOrEmpty(relationItem.ControllerDescription))
                    {
                        externalDeviceRelation.ControllerDescription = relationItem.ControllerDescription;
                    }

                    if (relationItem.ExternalTarget != null)
                    {
                        if (!string.IsNullOrEmpty(relationItem.ExternalTarget.Address))
                        {
                            // Converts the colon-separated text written by the saver back to its
                            // numeric form.
                            externalDeviceRelation.ExternalClientMacAddress = UtilsCommon.MacAddressToUlong(relationItem.ExternalTarget.Address);
                        }

                        if (!string.IsNullOrEmpty(relationItem.ExternalTarget.Alias))
                        {
                            externalDeviceRelation.ExternalClientAlias = relationItem.ExternalTarget.Alias;
                        }

                        // Zero or a missing value leaves the client console type unset, matching
                        // the writer, which omits zero.
                        if (relationItem.ExternalTarget.ConsoleType != null && relationItem.ExternalTarget.ConsoleType > 0)
                        {
                            externalDeviceRelation.ExternalClientConsoleType = (ConsoleType)(int)relationItem.ExternalTarget.ConsoleType;
                        }
                    }

                    if (relationItem.Authorization != null)
                    {
                        if (!string.IsNullOrEmpty(relationItem.Authorization.Id))
                        {
                            externalDeviceRelation.AuthId = relationItem.Authorization.Id;
                        }

                        // A type of zero or a missing type leaves AuthType at its default.
                        // Otherwise the stored number is cast back to ControllerType.
                        if (relationItem.Authorization.Type != null && relationItem.Authorization.Type > 0)
                        {
                            externalDeviceRelation.AuthType = (ControllerType)(int)relationItem.Authorization.Type;
                        }

                        if (!string.IsNullOrEmpty(relationItem.Authorization.Description))
                        {
                            externalDeviceRelation.AuthDescription = relationItem.Authorization.Description;
                        }
                    }

                    // Only relations whose adapter was found reach the collection. The collection
                    // is only added to, never cleared, so entries already in it are kept.
                    collection.Add(externalDeviceRelation);
                }
            }

            return true;
        }

        /// <summary>
        /// READ RELATIONS FROM FILE
        /// </summary>
        public bool ReadRelationsFromFile(string filePath, ExternalDeviceRelationsCollection collection)
        {
            // The result stays false unless the file passes every check and parsing completes.
            bool result = false;

            if (filePath == null)
            {
                Tracer.TraceWrite($"ExternalDeviceRelationsJSON_1.0_read: relations file path is NULL", debugOnly: false);
                return false;
            }

            if (File.Exists(filePath) == false)
            {
                Tracer.TraceWrite($"ExternalDeviceRelationsJSON_1.0_read: relations file is not exist", debugOnly: false);
                return false;
            }

            // Parsing is attempted only when XBUtils.CheckProfileFirstChar accepts the file for
            // '{'. Otherwise the method returns false without throwing.
            if (XBUtils.CheckProfileFirstChar(filePath, '{'))
            {
                try
                {
                    // Any exception from reading or parsing is traced and turns into false.
                    // Relations added before an exception inside the relation loop stay in the
                    // caller's collection.
                    result = ReadRelationsFromFileInternal(filePath, collection);
                }
                catch (Exception ex)
                {
                    Tracer.TraceException(ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the text with WriteLine, so the file ends with a line break after the JSON.
        /// Streams are closed before the permission change, so the file handle is released by then.
        /// </summary>
        private async Task SaveToFile(string fileName, string jsonString)
        {
            StreamWriter streamWriter = null;
            FileStream file = null;
            try
            {
                //
                // open file with write lock
                //
                file = DSUtils.WaitForFile(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
                streamWriter = new StreamWriter(file);
                streamWriter.WriteLine(jsonString);
                //
                // release write lock here
                //
                streamWriter.Close();
                file.Close();

                // First obtains the service communicator instance, then asks it to give all users
                // full access to the newly written file.
                await(await XBServiceCommunicatorLite.GetInstance()).SetFileUsersFullAccess(fileName);
            }
            finally
            {
                // After a successful Close these calls have no effect. They matter when opening or
                // writing threw before Close ran.
                streamWriter?.Dispose();
                file?.Dispose();
            }
        }

        /// <summary>
        /// Turns any exception thrown while SaveToFile writes the file into a false result,
        /// passing the exception out for the caller to trace. The file is written before
        /// SaveToFile's first await, so a failed write has already faulted its task here; the
        /// access change that follows goes on without being waited for.
        /// </summary>
        private bool SaveToFile(string fileName, string jsonString, out Exception exception)
        {
            exception = null;
            try
            {
                var saving = SaveToFile(fileName, jsonString);
                if (saving.IsFaulted)
                    saving.GetAwaiter().GetResult();
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            return false;
        }

        /// <summary>
        /// An empty or null file name returns false with both outputs null. A parse or IO failure
        /// returns false with the exception set.
        /// </summary>
        private bool LoadFromFile(string fileName,
            out reWASDRelationsJSON_1_0.reWASDRelationsJson obj,
            out Exception exception)
        {
            exception = null;
            obj = null;
            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    obj = LoadFromFile(fileName);
                    return true;
                }
                catch (Exception ex)
                {
                    exception = ex;
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// The whole file is read into a string and the handles are released before parsing, so a
        /// malformed file does not keep the file open while FromJson throws. FileShare.Read still
        /// lets other readers open it at the same time.
        /// </summary>
        private reWASDRelationsJSON_1_0.reWASDRelationsJson LoadFromFile(string fileName)
        {
            FileStream file = null;
            StreamReader streamReader = null;
            string jsonString;
            try
            {
                file = DSUtils.WaitForFile(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                streamReader = new StreamReader(file);
                jsonString = streamReader.ReadToEnd();
                streamReader.Close();
                file.Close();
            }
            finally
            {
                file?.Dispose();
                streamReader?.Dispose();
            }

            // Parsing failures from FromJson propagate to the LoadFromFile overload that takes an
            // out exception, which captures them.
            return reWASDRelationsJSON_1_0.reWASDRelationsJson.FromJson(jsonString);
        }
    }
}
