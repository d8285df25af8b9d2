/*
 * Keeps the list of links between controllers and external adapters and moves it to and from a
 * version 1.0 JSON file. ExternalDeviceRelationsCollection hands each save or load to a new
 * ExternalDeviceRelationsJSON_1_0. On save, that helper folds the relations into an adapter table
 * with no repeated adapters, plus relation entries that point at adapter ids. On load, it rebuilds
 * the adapter table by id and then turns each complete relation entry back into an
 * ExternalDeviceRelation. File access on both sides goes through DSUtils.WaitForFile, and a save
 * ends with a request to the service to change the file's access that the save does not wait for.
 * Most failures are traced and reported as false rather than thrown.
 */
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using JalraLia.NET.Common.Utils;
using reWASDCommon.Enums;
using reWASDCommon.Services;
using reWASDCommon.Utils;
using XBEliteWPF.Infrastructure.ExternalDevices;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel
{
    /// <summary>
    /// One saved link between a controller, game and config and the external adapter that serves
    /// it, with an optional console target and authorization. A relation whose adapter type is
    /// NotSelected counts as a dummy, and the save path cannot write it because ConvertAdapterName
    /// throws for that type.
    /// </summary>
    public class ExternalDeviceRelation
    {
        public ExternalDeviceType ExternalDeviceType { get; set; }
        public string ExternalDeviceSerialPort { get; set; }
        public string ExternalDeviceAlias { get; set; }
        public bool IsExternalDeviceDummy => ExternalDeviceType == ExternalDeviceType.NotSelected;
        /// <summary>
        /// Zero means there is no console target: save writes an ExternalTarget only for a nonzero
        /// address, and load leaves the value zero when the file holds no address.
        /// </summary>
        public ulong ExternalClientMacAddress { get; set; }
        public ConsoleType ExternalClientConsoleType { get; set; }
        public string ExternalClientAlias { get; set; }
        public string ControllerId { get; set; }
        public string ControllerDescription { get; set; }
        public string GameName { get; set; }
        public string ConfigName { get; set; }
        public string AuthId { get; set; }
        public ControllerTypeEnum AuthType { get; set; }
        public string AuthDescription { get; set; }

        /// <summary>
        /// Key that groups relations by adapter during save. Every Bluetooth relation shares
        /// "Bluetooth", and a GIMX one gets "GIMX" plus its upper-cased port, so port "com3" gives
        /// "GIMXCOM3". Every other type, ESP32 included, yields an empty string.
        /// </summary>
        public string ExternalDeviceId
        {
            get
            {
                switch (ExternalDeviceType)
                {
                    case ExternalDeviceType.Bluetooth:
                        return "Bluetooth";
                    case ExternalDeviceType.GIMX:
                        return $"GIMX{ExternalDeviceSerialPort.ToUpper()}";
                    default:
                        return "";
                }
            }
        }

    }

    /// <summary>
    /// Deserialize appends to whatever the collection already holds, so a caller that wants only
    /// the file's contents has to clear it first.
    /// </summary>
    public class ExternalDeviceRelationsCollection : ObservableCollection<ExternalDeviceRelation>
    {
        public ExternalDeviceRelationsCollection() { }

        public ExternalDeviceRelationsCollection(ObservableCollection<ExternalDeviceRelation> collection) : base(collection) { }

        /// <summary>
        /// Returns false on traced failures, but an adapter type that has no JSON name throws out
        /// of here instead.
        /// </summary>
        public bool Serialize(string filePath)
        {
            var externalDeviceRelationsJson = new ExternalDeviceRelationsJSON_1_0();
            return externalDeviceRelationsJson.SaveRelationsToFile(filePath, this);
        }

        public bool Deserialize(string filePath)
        {
            var externalDeviceRelationsJson = new ExternalDeviceRelationsJSON_1_0();
            return externalDeviceRelationsJson.ReadRelationsFromFile(filePath, this);
        }

        /// <summary>
        /// Only empties the list; nothing else is released.
        /// </summary>
        public void Dispose()
        {
            Clear();
        }
    }

    /// <summary>
    /// Holds one JSON document object and reuses it. Each save clears and refills that document's
    /// adapter and relation lists, while a load parses a separate document and leaves the held one
    /// untouched.
    /// </summary>
    public class ExternalDeviceRelationsJSON_1_0
    {
        private reWASDRelationsJSON_1_0.reWASDRelationsJson _reWASDrelationsJson;
        private bool _jsonSchemaInit;

        private bool JsonSchemaInit => _jsonSchemaInit;

        /// <summary>
        /// A failure here is only traced and leaves the document null; the save path then creates
        /// it again through JsonGet(true).
        /// </summary>
        public ExternalDeviceRelationsJSON_1_0()
        {
            try
            {
                _reWASDrelationsJson = JsonCreate();
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, ".ctor");
            }
        }

        private reWASDRelationsJSON_1_0.reWASDRelationsJson JsonCreate()
        {
            return new reWASDRelationsJSON_1_0.reWASDRelationsJson();
        }

        /// <summary>
        /// With createOnDemand false a missing document stays null; the save path passes true so
        /// that a failed constructor can recover.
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
        /// The ref parameter lets a list created here stay attached to the caller's document. A
        /// null document returns null whatever createOnDemand says.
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
            if (!createOnDemand)
            {
                return null;
            }
            json.ExternalAdapters = new List<reWASDRelationsJSON_1_0.ExternalAdapter>();
            return json.ExternalAdapters;
        }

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
            if (!createOnDemand)
            {
                return null;
            }
            json.Relations = new List<reWASDRelationsJSON_1_0.Relation>();
            return json.Relations;
        }

        /// <summary>
        /// Only the three real adapter types have JSON names. NotSelected or any other value
        /// throws, and SaveRelationsToFile does not catch that exception.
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
                default:
                    throw new Exception("Invalid ExternalDeviceType");
            }
        }

        /// <summary>
        /// Same three-way mapping as ConvertAdapterName, used as the adapter description when a
        /// relation has no alias.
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
                default:
                    throw new Exception("Invalid ExternalDeviceType");
            }
        }

        /// <summary>
        /// Called only for console types other than None; any value besides the four listed throws.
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
                default:
                    throw new Exception("Invalid ExternalDeviceType");
            }
        }

        /// <summary>
        /// Rebuilds the held document from scratch in two passes and then writes it. Pass one gives
        /// each distinct ExternalDeviceId an adapter entry, with ids counting from 1. Pass two
        /// writes one relation per item that points at its adapter id. Returns false on a null
        /// collection, a missing document or list, or a failed write.
        /// </summary>
        public bool SaveRelationsToFile(string filePath, ExternalDeviceRelationsCollection collection)
        {
            if (collection == null)
            {
                Tracer.TraceWrite("ExternalDeviceRelationsJSON_1.0_write: collection is NULL (error, skip saving relation file)", false);
                return false;
            }
            var json = JsonGet(true);
            if (json == null)
            {
                Tracer.TraceWrite("ExternalDeviceRelationsJSON_1.0_write: json object is NULL (error, skip saving relation file)", false);
                return false;
            }
            List<reWASDRelationsJSON_1_0.ExternalAdapter> adapters = JsonGetExternalAdapters(ref json);
            if (adapters == null)
            {
                Tracer.TraceWrite("ExternalDeviceRelationsJSON_1.0_write: jsonExternalAdapters object is NULL (error, skip saving relation file)", false);
                return false;
            }
            List<reWASDRelationsJSON_1_0.Relation> relations = JsonGetRelations(ref json);
            if (relations == null)
            {
                Tracer.TraceWrite("ExternalDeviceRelationsJSON_1.0_write: jsonRelations object is NULL (error, skip saving relation file)", false);
                return false;
            }
            // Clearing matters because the document object is kept between calls; without it a
            // second save on the same helper would append duplicate entries.
            adapters.Clear();
            relations.Clear();
            json.SchemaVersion = 1.0;
            json.AppVersion = "6.2.1";
            // Maps adapter id to ExternalDeviceId. Ids start at 1, so a lookup that comes back
            // with key 0 means nothing was found.
            var adaptersDict = new Dictionary<int, string>();
            int i = 1;
            foreach (ExternalDeviceRelation item in collection)
            {
                // The first item with a given ExternalDeviceId decides that adapter's name, alias
                // and port, and later items with the same key reuse the entry. Example: items on
                // GIMX com3, Bluetooth and GIMX com3 give adapters 1 (GIMXCOM3) and 2 (Bluetooth),
                // and the relations point at 1, 2 and 1.
                if (!adaptersDict.Any(x => x.Value == item.ExternalDeviceId))
                {
                    var adapter = new reWASDRelationsJSON_1_0.ExternalAdapter();
                    adapter.Id = i;
                    adapter.Name = ConvertAdapterName(item.ExternalDeviceType);
                    if (!string.IsNullOrEmpty(item.ExternalDeviceAlias)) adapter.Alias = item.ExternalDeviceAlias;
                    // Bluetooth adapters are written without a serial port; GIMX and ESP32 ports
                    // are stored upper-cased.
                    if (item.ExternalDeviceType != ExternalDeviceType.Bluetooth && !string.IsNullOrEmpty(item.ExternalDeviceSerialPort))
                        adapter.SerialPort = item.ExternalDeviceSerialPort.ToUpper();
                    adapters.Add(adapter);
                    adaptersDict.Add(i, item.ExternalDeviceId);
                    i++;
                }
            }
            foreach (ExternalDeviceRelation item in collection)
            {
                var relation = new reWASDRelationsJSON_1_0.Relation();
                relation.ControllerId = item.ControllerId;
                relation.AppName = item.GameName;
                relation.ConfigName = item.ConfigName;
                if (!string.IsNullOrEmpty(item.ControllerDescription)) relation.ControllerDescription = item.ControllerDescription;
                // FirstOrDefault on a dictionary returns a default pair with Key 0 when nothing
                // matches, and the next check relies on that.
                var adapter = adaptersDict.FirstOrDefault(x => x.Value == item.ExternalDeviceId);
                if (adapter.Key == 0)
                {
                    Tracer.TraceWrite($"ExternalDeviceRelationsJSON_1.0_write: adapter.Key is zero (skip saving relation for {item.ExternalDeviceId})", false);
                }
                else
                {
                    relation.ExternalAdapterId = adapter.Key;
                    // The description is the alias if one is set, otherwise the type name,
                    // followed by the upper-cased port in parentheses. For example, GIMX with no
                    // alias and port "com3" gives "GIMX (COM3)". This step appends a port for
                    // Bluetooth too when one is set.
                    relation.ExternalAdapterDescription = !string.IsNullOrEmpty(item.ExternalDeviceAlias) ? item.ExternalDeviceAlias : ConvertExternalDeviceTypeToString(item.ExternalDeviceType);
                    if (!string.IsNullOrEmpty(item.ExternalDeviceSerialPort))
                        relation.ExternalAdapterDescription += $" ({item.ExternalDeviceSerialPort.ToUpper()})";
                    // The console type is written both as its enum number and as text; None leaves
                    // both out.
                    if (item.ExternalClientMacAddress != 0)
                    {
                        relation.ExternalTarget = new reWASDRelationsJSON_1_0.ExternalTarget();
                        relation.ExternalTarget.Address = reWASDCommon.Utils.UtilsCommon.MacAddressToString(item.ExternalClientMacAddress);
                        relation.ExternalTarget.Alias = item.ExternalClientAlias;
                        if (item.ExternalClientConsoleType != ConsoleType.None)
                        {
                            relation.ExternalTarget.ConsoleType = (int)item.ExternalClientConsoleType;
                            relation.ExternalTarget.ConsoleDescription = ConvertConsoleTypeToString(item.ExternalClientConsoleType);
                        }
                    }
                    // The authorization block exists only when an AuthId is set. Its description
                    // comes from the GetDescription extension on AuthType, not from the stored
                    // AuthDescription.
                    if (!string.IsNullOrEmpty(item.AuthId))
                    {
                        relation.Authorization = new reWASDRelationsJSON_1_0.Authorization();
                        relation.Authorization.Id = item.AuthId;
                        relation.Authorization.Type = (int)item.AuthType;
                        relation.Authorization.Description = item.AuthType.GetDescription();
                    }
                    relations.Add(relation);
                }
            }
            string jsonString = reWASDRelationsJSON_1_0.Serialize.ToJson(json);
            // The two-argument overload writes synchronously, so write failures reach the catch in
            // the wrapper; the access change runs afterwards and only traces its failures.
            if (SaveToFile(filePath, jsonString, out Exception exception)) return true;
            if (exception != null) Tracer.TraceException(exception, "SaveRelationsToFile");
            return false;
        }

        /// <summary>
        /// Parses the file and appends relations to the collection. A load exception is traced and
        /// thrown on to ReadRelationsFromFile, which traces it again and returns false. A null
        /// document, or a missing adapter or relation list, returns false before anything is added.
        /// </summary>
        private bool ReadRelationsFromFileInternal(string filePath, ExternalDeviceRelationsCollection collection)
        {
            bool status =
                LoadFromFile(filePath, out reWASDRelationsJSON_1_0.reWASDRelationsJson json, out Exception exception);
            if (!status && exception != null)
            {
                Tracer.TraceException(exception, "ReadRelationsFromFileInternal");
                throw exception;
            }
            if (json == null)
            {
                Tracer.TraceWrite("ExternalDeviceRelationsJSON_1.0_read: rewasdRelationsJson object is NULL (error, skip reading relation file)", false);
                return false;
            }
            if (json.ExternalAdapters == null)
            {
                Tracer.TraceWrite("ExternalDeviceRelationsJSON_1.0_read: ExternalAdapters is NULL (error, skip reading relation file)", false);
                return false;
            }
            if (json.Relations == null)
            {
                Tracer.TraceWrite("ExternalDeviceRelationsJSON_1.0_read: Relations is NULL (error, skip reading relation file)", false);
                return false;
            }
            Tracer.TraceWrite("ExternalDeviceRelationsJSON_1.0_read: " + $"Adapters = {json.ExternalAdapters.Count}. " + $"Relations = {json.Relations.Count}", false);
            // Adapter entries keyed by their id in the file. A repeated id makes Dictionary.Add
            // throw, which ends the whole read as false before any relation has been added.
            var adapters = new Dictionary<long, ExternalDevice>();
            foreach (reWASDRelationsJSON_1_0.ExternalAdapter adapter in json.ExternalAdapters)
            {
                var externalDevice = new ExternalDevice();
                // An unrecognized adapter name leaves DeviceType as the ExternalDevice constructor
                // set it.
                switch (adapter.Name)
                {
                    case reWASDRelationsJSON_1_0.ExternalAdapterName.Bluetooth:
                        externalDevice.DeviceType = ExternalDeviceType.Bluetooth;
                        break;
                    case reWASDRelationsJSON_1_0.ExternalAdapterName.Gimx:
                        externalDevice.DeviceType = ExternalDeviceType.GIMX;
                        break;
                    case reWASDRelationsJSON_1_0.ExternalAdapterName.Esp32:
                        externalDevice.DeviceType = ExternalDeviceType.ESP32;
                        break;
                }
                if (!string.IsNullOrEmpty(adapter.Alias)) externalDevice.Alias = adapter.Alias;
                // Only GIMX and ESP32 adapters keep a serial port, matching the save side, which
                // never writes one for Bluetooth.
                if ((adapter.Name == reWASDRelationsJSON_1_0.ExternalAdapterName.Gimx || adapter.Name == reWASDRelationsJSON_1_0.ExternalAdapterName.Esp32) && !string.IsNullOrEmpty(adapter.SerialPort))
                    externalDevice.SerialPort = adapter.SerialPort;
                adapters.Add(adapter.Id, externalDevice);
            }
            foreach (reWASDRelationsJSON_1_0.Relation relationItem in json.Relations)
            {
                // Relations that lack an adapter id, controller id, app name or config name are
                // skipped without a trace.
                if (relationItem.ExternalAdapterId != 0 && !string.IsNullOrEmpty(relationItem.ControllerId) && !string.IsNullOrEmpty(relationItem.AppName) && !string.IsNullOrEmpty(relationItem.ConfigName))
                {
                    var item = new ExternalDeviceRelation();
                    // When the id is missing from the table, the default pair has Key 0. That
                    // differs from the nonzero ExternalAdapterId here, so the relation is dropped.
                    var adapter = adapters.FirstOrDefault(x => x.Key == relationItem.ExternalAdapterId);
                    if (adapter.Key == relationItem.ExternalAdapterId)
                    {
                        item.ExternalDeviceType = adapter.Value.DeviceType;
                        item.ExternalDeviceAlias = adapter.Value.Alias;
                        item.ExternalDeviceSerialPort = adapter.Value.SerialPort;
                        item.GameName = relationItem.AppName;
                        item.ConfigName = relationItem.ConfigName;
                        item.ControllerId = relationItem.ControllerId;
                        if (!string.IsNullOrEmpty(relationItem.ControllerDescription)) item.ControllerDescription = relationItem.ControllerDescription;
                        if (relationItem.ExternalTarget != null)
                        {
                            if (!string.IsNullOrEmpty(relationItem.ExternalTarget.Address))
                                item.ExternalClientMacAddress = reWASDCommon.Utils.UtilsCommon.MacAddressToUlong(relationItem.ExternalTarget.Address);
                            if (!string.IsNullOrEmpty(relationItem.ExternalTarget.Alias)) item.ExternalClientAlias = relationItem.ExternalTarget.Alias;
                            // Console and authorization types are nullable numbers in the file.
                            // Only positive values are cast back to the enums, so 0 or a missing
                            // value keeps the item's default.
                            if (relationItem.ExternalTarget.ConsoleType != null && relationItem.ExternalTarget.ConsoleType > 0)
                                item.ExternalClientConsoleType = (ConsoleType)relationItem.ExternalTarget.ConsoleType;
                        }
                        if (relationItem.Authorization != null)
                        {
                            if (!string.IsNullOrEmpty(relationItem.Authorization.Id)) item.AuthId = relationItem.Authorization.Id;
                            if (relationItem.Authorization.Type != null && relationItem.Authorization.Type > 0)
                                item.AuthType = (ControllerTypeEnum)relationItem.Authorization.Type;
                            if (!string.IsNullOrEmpty(relationItem.Authorization.Description))
                                item.AuthDescription = relationItem.Authorization.Description;
                        }
                        collection.Add(item);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false for a null path, a missing file, a file rejected by
        /// XBUtils.CheckProfileFirstChar with '{', or any exception while parsing. The collection
        /// is not cleared first, so loaded items are appended to it.
        /// </summary>
        public bool ReadRelationsFromFile(string filePath, ExternalDeviceRelationsCollection collection)
        {
            bool ret = false;
            if (filePath == null)
            {
                Tracer.TraceWrite("ExternalDeviceRelationsJSON_1.0_read: relations file path is NULL", false);
                return false;
            }
            if (!File.Exists(filePath))
            {
                Tracer.TraceWrite("ExternalDeviceRelationsJSON_1.0_read: relations file is not exist", false);
                return false;
            }
            if (XBUtils.CheckProfileFirstChar(filePath, '{'))
            {
                try
                {
                    ret = ReadRelationsFromFileInternal(filePath, collection);
                }
                catch (Exception ex)
                {
                    Tracer.TraceException(ex, "ReadRelationsFromFile");
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Opens with FileMode.Create and FileShare.None, so an existing file is truncated and no
        /// other handle can open it during the write; exceptions are left to the caller. The
        /// Dispose calls in finally matter only when an exception skipped the Close calls.
        /// </summary>
        private void SaveToFile(string fileName, string jsonString)
        {
            StreamWriter streamWriter = null;
            FileStream file = null;
            try
            {
                file = DSUtils.WaitForFile(fileName, FileMode.Create, FileAccess.Write, FileShare.None, 50, 100);
                streamWriter = new StreamWriter(file);
                streamWriter.WriteLine(jsonString);
                streamWriter.Close();
                file.Close();

                SetFileUsersFullAccess(fileName);

            }
            finally
            {
                streamWriter?.Dispose();
                file?.Dispose();
            }
        }

        /// <summary>
        /// Because this method is async void, callers can neither await it nor see its errors.
        /// Every failure, including getting the communicator instance, therefore has to be caught
        /// and traced here.
        /// </summary>
        private async void SetFileUsersFullAccess(string fileName)
        {
            try
            {
                await (await XBServiceCommunicatorLite.GetInstance()).SetFileUsersFullAccess(fileName);
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, "SaveToFile");
            }
        }

        /// <summary>
        /// A true result means the write finished, not that the access change finished.
        /// </summary>
        private bool SaveToFile(string fileName, string jsonString, out Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName, jsonString);
                return true;
            }
            catch (Exception e)
            {
                exception = e;
            }
            return false;
        }

        /// <summary>
        /// An empty or null name returns false with both out values null, which
        /// ReadRelationsFromFileInternal then reports as a null document.
        /// </summary>
        private bool LoadFromFile(string fileName, out reWASDRelationsJSON_1_0.reWASDRelationsJson obj, out Exception exception)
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
                catch (Exception e)
                {
                    exception = e;
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads all the text under FileShare.Read and releases the file before parsing, so
        /// malformed JSON fails only after the handle is closed. The parsed result goes back to the
        /// caller, which checks it for null.
        /// </summary>
        private reWASDRelationsJSON_1_0.reWASDRelationsJson LoadFromFile(string fileName)
        {
            FileStream file = null;
            StreamReader streamReader = null;
            string jsonString;
            try
            {
                file = DSUtils.WaitForFile(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 50, 100);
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
            return reWASDRelationsJSON_1_0.reWASDRelationsJson.FromJson(jsonString);
        }
    }
}
