/*
 * Loads a version 3.0 JSON config file into the program's binding model. ReadBindingsFromFile
 * first makes sure there are four shift slots and deserializes the file through the private
 * LoadFromFile pair. It then fills the shift modificators, the per-device settings and bindings
 * for gamepads, keyboard groups and mouse groups, and finally the masks. When parsing fails with
 * one of a known set of parse or conversion errors, the file is overwritten with the default
 * config and read again. SchemaValidateConfig, GetVersionFromFile and GetAppNameFromFile are
 * lighter readers that reuse the same file-wait or loading path, and the two helpers at the end
 * turn one button's JSON mappings into ActivatorXBBinding entries.
 */
using JalraLia.NET.Common.Utils;
using System;
using System.ComponentModel;
using System.Linq;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.DeviceIdentifiers;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using reWASDCommon.Utils;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Returns true when any gamepad, peripheral or mask read reports a changed binding. It
        /// also returns false when a required sub config or its collection is missing, or when the
        /// shift dictionary cannot be brought to four entries, so false alone does not mean
        /// "nothing changed". With loadOnlyMetadata set, settings are read but no bindings or
        /// masks. Load exceptions outside the recognized parse-error set reach the caller.
        /// </summary>
        public bool ReadBindingsFromFile(string fileName, ConfigData bindingsCollections,
            ShiftModificatorDictionary shiftModificators, bool loadOnlyMetadata, JsonInfo jsonInfo = null)
        {
            // Every reader below combines into this with |=, so one true result stays true to the
            // end.
            var isAnyBindingChanged = false;

            // Example: a dictionary holding only slot 0 gets slots 1, 2 and 3 added, so every
            // index from 0 to 3 used later exists.
            if (shiftModificators.Count < 4)
            {
                // Fills the missing slots from the current count up to four, so new IDs follow
                // the existing ones and stay contiguous.
                for (var i = shiftModificators.Count; i < 4; i++)
                {
                    var shiftId = (ShiftModificatorNum) i;

                    // Each new modificator receives the dictionary it belongs to along with its
                    // own slot number.
                    shiftModificators.Add(shiftId, new ShiftModificator(shiftModificators, shiftId));
                }
            }

            // A dictionary that already held more than four entries is not trimmed and makes the
            // read fail here, before the file is opened.
            if (shiftModificators.Count != 4)
            {
                return false;
            }

            // A failure without an exception (empty name, WaitForFile returning null, or a null
            // deserialization result) skips the recovery block, and reading continues with a null
            // object.
            if (!LoadFromFile(fileName, out var originalRewasdJson, out var jsonException))
            {
                var throwException = true;

                if (jsonException != null)
                {
                    Tracer.TraceException(jsonException, "ReadBindingsFromFile");

                    // Only messages that begin with or contain one of these phrases count as a
                    // broken file. Any other exception is rethrown below, so unrecognized errors
                    // never trigger a reset.
                    if (jsonException.Message.StartsWith("After parsing a value an unexpected character was encountered") ||
                        jsonException.Message.StartsWith("Unexpected character encountered while parsing") ||
                        jsonException.Message.StartsWith("Invalid property identifier character") ||
                        jsonException.Message.StartsWith("Additional text encountered after finished reading JSON content") ||
                        jsonException.Message.StartsWith("Invalid character after parsing property name") ||
                        jsonException.Message.StartsWith("Invalid JavaScript property identifier character") ||
                        jsonException.Message.StartsWith("Cannot deserialize") ||
                        jsonException.Message.StartsWith("Error converting value") ||
                        jsonException.Message.StartsWith("Unexpected end when deserializing object") ||
                        jsonException.Message.StartsWith("JsonToken EndArray is not valid") ||
                        jsonException.Message.StartsWith("Error parsing") ||
                        jsonException.Message.StartsWith("Unterminated string") ||
                        jsonException.Message.Contains("is not a valid") ||
                        jsonException.Message.Contains("is not valid"))
                    {
                        Tracer.TraceWrite($"reWASDconfigWrapper_3.0_read: Error: {jsonException.Message}", false);
                        Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: revert JSON config to default.", false);

                        // This overwrites the file on disk, and its previous contents are gone
                        // before the default is known to load.
                        System.IO.File.WriteAllText(fileName, UtilsCommon.GetDefaultConfig());

                        // The reload replaces originalRewasdJson, so the rest of the method reads
                        // the default config as if it had been the file.
                        if (LoadFromFile(fileName, out originalRewasdJson, out var jsonExceptionNew) && jsonExceptionNew == null)
                        {
                            Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: default config loaded", false);
                            throwException = false;
                        }
                    }

                    // Reached when the message matched nothing or the default also failed to load;
                    // the first exception is thrown, not a reload error.
                    if (throwException && jsonException != null)
                    {
                        throw jsonException;
                    }
                }
            }

            // Flags here are only ever set to true, so a jsonInfo passed in with flags already
            // true keeps them, even for a file without masks, mappings or user commands.
            if (jsonInfo != null && originalRewasdJson != null)
            {
                if (originalRewasdJson.Masks?.Count > 0)
                {
                    jsonInfo.IsMaskExist = true;
                }
                if (originalRewasdJson.Mappings?.Count > 0)
                {
                    jsonInfo.IsMappingExist = true;
                }
                if (originalRewasdJson.UserCommands?.Count > 0)
                {
                    jsonInfo.IsUserCommandExist = true;
                }
            }

            // When no devices section comes back, the whole device read is skipped and the result
            // stays false.
            var jsonGamepad = JsonGetDevices(ref originalRewasdJson);
            if (jsonGamepad != null)
            {
                // Virtual device and LED settings go into bindingsCollections before any
                // per-device data, whatever the hardware list holds.
                ReadVirtualDeviceSettings(ref originalRewasdJson, bindingsCollections);
                ReadLEDSettings(ref originalRewasdJson, bindingsCollections);

                var jsonHardwareList = JsonGetDevicesHardwareList(ref originalRewasdJson);
                var jsonGroupsHardwareList = JsonGetGroupsHardwareList(ref originalRewasdJson);

                // An empty or missing hardware list takes the else branch at the end, which reads
                // only config-level settings.
                if (jsonHardwareList != null && jsonHardwareList.Count > 0)
                {
                    {
                        var jsonShiftList = JsonGetShiftList(ref originalRewasdJson, true);

                        if (jsonShiftList != null && jsonShiftList.Count > 0)
                        {
                            // JSON shift entries are 1-based and ShiftModificatorNum slots are
                            // 0-based, so slot i is matched with ShiftID i + 1. For example, JSON
                            // ShiftID 1 fills slot 0 and ShiftID 4 fills slot 3.
                            for (var shiftId = 0; shiftId < 4; shiftId++)
                            {
                                // Find takes the first entry with that ShiftID; later duplicates
                                // are ignored.
                                var jsonShift = jsonShiftList.Find(x => x.ShiftID == shiftId + 1)?.ShiftShift;
                                // A shift is used only when its Set holds exactly one button. A
                                // null shift, a null or empty Set, or a combination of several
                                // buttons leaves the slot as it was.
                                if (jsonShift?.Set?.Count != 1)
                                {
                                    continue;
                                }

                                // The button's DeviceId selects the hardware entry with the
                                // matching Id, and that device's Name decides how ButtonId is
                                // interpreted.
                                var jsonDevice = jsonHardwareList.Find(x => x.Id == (long)jsonShift.Set[0].DeviceId);
                                if (jsonDevice == null)
                                {
                                    continue;
                                }

                                // These three name checks are separate ifs rather than else-ifs,
                                // but a name can equal only one of them, so at most one branch
                                // runs.
                                if (jsonDevice.Name.ToString() == "gamepad")
                                {
                                    // For a gamepad, ButtonId is compared as a GamepadButtonXE
                                    // value against the description table, and the matching
                                    // description supplies the GamepadButton stored in the slot.
                                    var curButtonDescription = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS,
                                        x => x.ButtonXE == (GamepadButtonXE)jsonShift.Set[0].ButtonId);

                                    if (curButtonDescription.Button.IsShiftModifierable())
                                    {
                                        shiftModificators[(ShiftModificatorNum)shiftId].GamepadButton = curButtonDescription.Button;

                                        // IsToggle is only set to true and never cleared, so a
                                        // slot that was already toggle before the read stays
                                        // toggle when the JSON type is not Toggle.
                                        if (jsonShift.Type == reWASDConfigJSON_3_0.ShiftType.Toggle)
                                        {
                                            shiftModificators[(ShiftModificatorNum)shiftId].IsToggle = true;
                                        }
                                    }
                                }
                                if (jsonDevice.Name.ToString() == "keyboard")
                                {
                                    // For a keyboard, ButtonId is used directly as an index into
                                    // SCAN_CODE_TABLE; this check keeps it at or below the table's
                                    // last index.
                                    if (jsonShift.Set[0].ButtonId <= KeyScanCodeV2.SCAN_CODE_TABLE.Length - 1)
                                    {
                                        var curScanCode = KeyScanCodeV2.SCAN_CODE_TABLE[jsonShift.Set[0].ButtonId];

                                        if (curScanCode.IsShiftModifierable())
                                        {
                                            shiftModificators[(ShiftModificatorNum)shiftId].KeyScanCode = curScanCode;

                                            if (jsonShift.Type == reWASDConfigJSON_3_0.ShiftType.Toggle)
                                            {
                                                shiftModificators[(ShiftModificatorNum)shiftId].IsToggle = true;
                                            }
                                        }
                                    }
                                }
                                if (jsonDevice.Name.ToString() == "mouse")
                                {
                                    // Example: mouse ButtonId 1 gives index 248 and ButtonId 3
                                    // gives 250.
                                    var scanCodeIndex = jsonShift.Set[0].ButtonId + 248 - 1; // Convert mouse button number (from 1) to the KeyScanCode's Mouse_Buttons value

                                    // This is the same upper-bound check as in the keyboard
                                    // branch; an out-of-range mouse button leaves the slot
                                    // unchanged.
                                    if (scanCodeIndex <= KeyScanCodeV2.SCAN_CODE_TABLE.Length - 1)
                                    {
                                        var curScanCode = KeyScanCodeV2.SCAN_CODE_TABLE[scanCodeIndex];

                                        if (curScanCode.IsShiftModifierable())
                                        {
                                            shiftModificators[(ShiftModificatorNum)shiftId].KeyScanCode = curScanCode;

                                            if (jsonShift.Type == reWASDConfigJSON_3_0.ShiftType.Toggle)
                                            {
                                                shiftModificators[(ShiftModificatorNum)shiftId].IsToggle = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // gamepadNum counts gamepad entries in hardware-list order and picks the sub
                    // config, while the hardware Id picks the JSON device data, so the two indices
                    // are independent.
                    byte gamepadNum = 0;
                    foreach (var jsonGamepadHardware in jsonHardwareList.Where(
                             x => x.Name.ToString() == "gamepad"))
                    {
                        // A missing gamepad sub config aborts the whole read with false and drops
                        // the change flag gathered so far, while bindings already written into the
                        // collections stay there.
                        var wrapper = bindingsCollections.FindSubConfigGamepad(gamepadNum);
                        if (wrapper == null)
                        {
                            Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: Error. Gamepad wrapper is NULL.", false);
                            return false;
                        }

                        var gamepadCollection = wrapper.MainXBBindingCollection;
                        if (gamepadCollection == null)
                        {
                            Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: Error. Gamepad collection return NULL bindings.", false);
                            return false;
                        }

                        // Hardware Ids are 1-based and the readers take a 0-based byte index, so
                        // Id 1 becomes index 0. Settings are read here even in metadata-only mode.
                        ReadSettings((byte)(jsonGamepadHardware.Id - 1), ref originalRewasdJson, gamepadCollection);

                        if (!loadOnlyMetadata)
                        {
                            var isGamepadBindingChanged = ReadGamepadBindingsFromFile(ref originalRewasdJson,
                                (byte)(jsonGamepadHardware.Id - 1), gamepadCollection, shiftModificators);
                            isAnyBindingChanged |= isGamepadBindingChanged;
                        }

                        gamepadNum++;

                        // The gamepad's peripheral lookup needs the groups list; without it, only
                        // the gamepad's own bindings are read.
                        if (jsonGroupsHardwareList != null)
                        {
                            var jsonGroupId = jsonGamepadHardware.GroupId;
                            if (jsonGroupId != null)
                            {
                                var gamepadGroupId = (long)jsonGroupId;

                                // Peripheral bindings attached to a gamepad are read only when its
                                // group ID is positive, that group is declared and another device
                                // than the gamepad itself is in it.
                                if (gamepadGroupId > 0 &&
                                    jsonGroupsHardwareList.Exists(x => x.Id == gamepadGroupId) &&
                                    jsonHardwareList.Exists(x => x.GroupId == gamepadGroupId && x.Id != jsonGamepadHardware.Id))
                                {
                                    // Find returns the first other member of the group, so only
                                    // one peripheral per gamepad group is read and any further
                                    // members are ignored.
                                    var jsonPeripheralHardware = jsonHardwareList.Find(x => x.GroupId == gamepadGroupId && x.Id != jsonGamepadHardware.Id);

                                    if (!loadOnlyMetadata)
                                    {
                                        // The group Id is passed as a byte unchanged, while the
                                        // device Id is shifted to 0-based. The fourth argument is
                                        // false here and for keyboards, and true only in the mouse
                                        // loop.
                                        var isPeripheralBindingChanged = ReadPeripheralBindingsFromFile(ref originalRewasdJson,
                                            (byte)gamepadGroupId, (byte)(jsonPeripheralHardware.Id - 1), false,
                                            gamepadCollection, shiftModificators);
                                        isAnyBindingChanged |= isPeripheralBindingChanged;
                                    }
                                }
                            }
                        }
                    }

                    if (jsonGroupsHardwareList != null)
                    {
                        // keyboardNum counts only keyboard groups that have at least one device,
                        // so sub config indices stay dense. For example, an empty group followed
                        // by a group with two devices puts both devices into keyboard sub config
                        // 0.
                        byte keyboardNum = 0;
                        foreach (var jsonKeyboardGroupsHardware in jsonGroupsHardwareList.Where(
                                     x => x.Type.ToString() == "keyboard"))
                        {
                            var jsonDevices = jsonHardwareList.Where(x => x.GroupId == jsonKeyboardGroupsHardware.Id)
                                .ToList();

                            if (jsonDevices.Count > 0)
                            {
                                // As with gamepads, a missing keyboard sub config or collection
                                // ends the whole read with false.
                                var wrapper = bindingsCollections.FindSubConfigKeyboard(keyboardNum);
                                if (wrapper == null)
                                {
                                    Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: Error. Keyboard wrapper is NULL.", false);
                                    return false;
                                }

                                var keyboardCollection = wrapper.MainXBBindingCollection;
                                if (keyboardCollection == null)
                                {
                                    Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: Error. Keyboard collection return NULL bindings.", false);
                                    return false;
                                }

                                // All devices of one group share this one keyboardCollection and
                                // are read into it in hardware-list order.
                                foreach (var jsonKeyboardHardware in jsonDevices)
                                {
                                    ReadSettings((byte)(jsonKeyboardHardware.Id - 1), ref originalRewasdJson,
                                        keyboardCollection);

                                    if (!loadOnlyMetadata)
                                    {
                                        var isPeripheralBindingChanged =
                                            ReadPeripheralBindingsFromFile(ref originalRewasdJson,
                                                (byte)jsonKeyboardGroupsHardware.Id,
                                                (byte)(jsonKeyboardHardware.Id - 1), false, keyboardCollection,
                                                shiftModificators);
                                        isAnyBindingChanged |= isPeripheralBindingChanged;
                                    }
                                }

                                keyboardNum++;
                            }
                        }

                        // Zero here means no keyboard group contained a device.
                        if (keyboardNum == 0)
                        {
                            // virtual Xbox controller unable to send keyboard, so let's mirror its settings in our keyboard wrapper#0
                            var gamepadSubConfig = bindingsCollections.FindSubConfigGamepad(0, false);
                            if (gamepadSubConfig?.MainXBBindingCollection != null)
                            {
                                var keyboardSubConfig = bindingsCollections.FindSubConfigKeyboard(0, false);
                                if (keyboardSubConfig?.MainXBBindingCollection != null)
                                {
                                    XBUtils.CopyVirtualSettings(gamepadSubConfig.MainXBBindingCollection,
                                        keyboardSubConfig.MainXBBindingCollection);
                                }
                            }
                        }

                        // This loop mirrors the keyboard loop: empty mouse groups consume no mouse
                        // sub config index, and all members of a group share one collection.
                        byte mouseNum = 0;
                        foreach (var jsonMouseGroupsHardware in jsonGroupsHardwareList.Where(
                                     x => x.Type.ToString() == "mouse"))
                        {
                            var jsonDevices = jsonHardwareList.Where(x => x.GroupId == jsonMouseGroupsHardware.Id)
                                .ToList();

                            if (jsonDevices.Count > 0)
                            {
                                // A missing mouse sub config or collection likewise ends the read
                                // with false.
                                var wrapper = bindingsCollections.FindSubConfigMouse(mouseNum);
                                if (wrapper == null)
                                {
                                    Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: Error. Mouse wrapper is NULL.", false);
                                    return false;
                                }

                                var mouseCollection = wrapper.MainXBBindingCollection;
                                if (mouseCollection == null)
                                {
                                    Tracer.TraceWrite("reWASDconfigWrapper_3.0_read: Error. Mouse collection return NULL bindings.", false);
                                    return false;
                                }

                                foreach (var jsonMouseHardware in jsonDevices)
                                {
                                    ReadSettings((byte)(jsonMouseHardware.Id - 1), ref originalRewasdJson,
                                        mouseCollection);

                                    if (!loadOnlyMetadata)
                                    {
                                        var isPeripheralBindingChanged =
                                            ReadPeripheralBindingsFromFile(ref originalRewasdJson,
                                                (byte)jsonMouseGroupsHardware.Id,
                                                (byte)(jsonMouseHardware.Id - 1), true, mouseCollection,
                                                shiftModificators);
                                        isAnyBindingChanged |= isPeripheralBindingChanged;
                                    }
                                }

                                mouseNum++;
                            }
                        }

                        if (mouseNum == 0)
                        {
                            // virtual Xbox controller unable to send mouse movements, so let's mirror its settings in our mouse wrapper#0
                            var gamepadSubConfig = bindingsCollections.FindSubConfigGamepad(0, false);
                            if (gamepadSubConfig?.MainXBBindingCollection != null)
                            {
                                var mouseSubConfig = bindingsCollections.FindSubConfigMouse(0, false);
                                if (mouseSubConfig?.MainXBBindingCollection != null)
                                {
                                    XBUtils.CopyVirtualSettings(gamepadSubConfig.MainXBBindingCollection,
                                        mouseSubConfig.MainXBBindingCollection);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Json does not contain groups, so let's mirror the first gamepad's virtual settings in keyboard and mouse wrappers#0
                        var gamepadSubConfig = bindingsCollections.FindSubConfigGamepad(0, false);
                        // Both the keyboard and the mouse copy depend on gamepad sub config 0
                        // having a collection; without it, neither is copied.
                        if (gamepadSubConfig?.MainXBBindingCollection != null)
                        {
                            var keyboardSubConfig = bindingsCollections.FindSubConfigKeyboard(0, false);
                            if (keyboardSubConfig?.MainXBBindingCollection != null)
                            {
                                XBUtils.CopyVirtualSettings(gamepadSubConfig.MainXBBindingCollection,
                                    keyboardSubConfig.MainXBBindingCollection);
                            }

                            var mouseSubConfig = bindingsCollections.FindSubConfigMouse(0, false);
                            if (mouseSubConfig?.MainXBBindingCollection != null)
                            {
                                XBUtils.CopyVirtualSettings(gamepadSubConfig.MainXBBindingCollection,
                                    mouseSubConfig.MainXBBindingCollection);
                            }
                        }
                    }

                    // Masks are read once for the whole config, after every device, and receive
                    // the shift modificators filled above.
                    if (!loadOnlyMetadata)
                    {
                        var isMaskChanged = ReadMasksBindingsFromFile(ref originalRewasdJson, bindingsCollections, shiftModificators);
                        isAnyBindingChanged |= isMaskChanged;
                    }
                }
                else
                {
                    // With no hardware entries, only config-level settings are read, into the
                    // first gamepad's main collection, and the result stays false.
                    var mainBinding = bindingsCollections.FindSubConfigGamepad(0)?.MainXBBindingCollection;
                    if (mainBinding != null)
                    {
                        ReadConfigSettings(ref originalRewasdJson, mainBinding);
                    }
                }
            }

            return isAnyBindingChanged;
        }

        /// <summary>
        /// Returns true only when the file parses and the schema reports it valid. A schema that
        /// cannot be initialized, a file that cannot be opened, or a null parse or validation
        /// result all give false.
        /// </summary>
        public bool SchemaValidateConfig(string fileName)
        {
            // A plain init is tried first; if _jsonSchemaInit is still false, init is retried with
            // true, and a second failure ends validation.
            InitJsonSchema();
            if (!_jsonSchemaInit)
            {
                Tracer.TraceWrite("SchemaValidateConfig: JsonSchemaInit is FALSE -> force InitJsonSchema()", false);
                InitJsonSchema(true);
                if (!_jsonSchemaInit)
                {
                    Tracer.TraceWrite("SchemaValidateConfig: Error! JsonSchemaInit is FALSE", false);
                    return false;
                }
            }

            // Opened with read access and read sharing through the same DSUtils.WaitForFile call
            // LoadFromFile uses, so other readers are not blocked while the text is read.
            using var stream = DSUtils.WaitForFile(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read,
                System.IO.FileShare.Read, 50, 100);
            if (stream == null)
            {
                Tracer.TraceWrite("SchemaValidateConfig: Error! WaitForFile(" + fileName + ") return NULL", false);
                return false;
            }
            using var streamReader = new System.IO.StreamReader(stream);

            var text = streamReader.ReadToEnd();
            // The explicit Close calls release the file before parsing. The using declarations
            // still dispose both at method exit, which is harmless after Close.
            streamReader.Close();
            stream.Close();

            var jsonValue = Manatee.Json.JsonValue.Parse(text);
            if (jsonValue != null)
            {
                // The raw text is validated as a JsonValue, separately from the typed
                // deserialization the readers use.
                var validationResult = _jsonSchema.Validate(jsonValue);
                if (validationResult != null)
                {
                    Tracer.TraceWrite($"SchemaValidateConfig: JsonSchema.Validate() return {validationResult.IsValid}", false);
                    return validationResult.IsValid;
                }

                // A null validation result falls through to the final trace and returns false.
                Tracer.TraceWrite("SchemaValidateConfig: Error! JsonSchema.Validate() return NULL", false);
            }

            Tracer.TraceWrite("SchemaValidateConfig: Error! JsonValue.Parse() return NULL", false);
            return false;
        }

        /// <summary>
        /// Returns 0 whenever the file cannot be loaded or its SchemaVersion is not positive, so 0
        /// covers both cases.
        /// </summary>
        public double GetVersionFromFile(string fileName)
        {
            // A failed load without an exception still leaves rewasdJson null, which the check
            // below also maps to 0.
            if (!LoadFromFile(fileName, out var rewasdJson, out var jsonException) && jsonException != null)
            {
                return 0;
            }

            return rewasdJson != null && rewasdJson.SchemaVersion > 0
                ? rewasdJson.SchemaVersion
                : 0;
        }

        /// <summary>
        /// Returns an empty string when the load throws, or when the config's AppName is null or
        /// empty.
        /// </summary>
        public string GetAppNameFromFile(string fileName)
        {
            var appName = "";

            // A load that fails without an exception continues into JsonGetConfig with a null
            // object; the null-conditional below handles a null config.
            if (!LoadFromFile(fileName, out var originalRewasdJson, out var jsonException) && jsonException != null)
            {
                return "";
            }

            var jsonConfig = JsonGetConfig(ref originalRewasdJson);
            if (!string.IsNullOrEmpty(jsonConfig?.AppName))
            {
                appName = jsonConfig.AppName;
            }
            return appName;
        }

        /// <summary>
        /// Wraps the throwing loader. It returns true only when a non-null object comes back. It
        /// returns false with a null exception for an empty name, an unopened file or a null
        /// result, and false with the caught exception otherwise. ReadBindingsFromFile and the
        /// lighter readers use a non-null exception to tell parse failures apart from these cases.
        /// </summary>
        private bool LoadFromFile(string fileName, out reWASDConfigJSON_3_0.RewasdJson obj, out Exception exception)
        {
            // Both out values are cleared first, so every early return leaves them null.
            exception = null;
            obj = null;

            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            try
            {
                obj = LoadFromFile(fileName);
                return obj != null;
            }
            catch (Exception e)
            {
                exception = e;
            }

            return false;
        }

        /// <summary>
        /// Reads the whole file as text and deserializes it with RewasdJson.FromJson. Exceptions
        /// from reading or from FromJson are not caught here and reach the wrapper above.
        /// </summary>
        private reWASDConfigJSON_3_0.RewasdJson LoadFromFile(string fileName)
        {
            System.IO.FileStream stream = null;
            System.IO.StreamReader streamReader = null;
            var json = "";

            try
            {
                // This exact name is read from an embedded manifest resource, not from disk. If
                // the resource is missing, json stays empty and is still passed to FromJson.
                if (fileName == "LizardMode.rewasd")
                {
                    var streamResource = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("reWASDCommon.Profiles.LizardMode.rewasd");

                    if (streamResource != null)
                    {
                        streamReader = new System.IO.StreamReader(streamResource);
                        json = streamReader.ReadToEnd();
                        Tracer.TraceWrite("ReadBindingsFromFile: LoadFromFile: LizardMode config loaded from resources", false);
                        streamReader.Close();
                    }
                }
                else
                {
                    // A null stream returns null without calling FromJson, which the wrapper turns
                    // into false with no exception.
                    stream = DSUtils.WaitForFile(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read,
                        System.IO.FileShare.Read, 50, 100);
                    if (stream == null)
                    {
                        return null;
                    }
                    streamReader = new System.IO.StreamReader(stream);

                    json = streamReader.ReadToEnd();
                    streamReader.Close();
                    stream.Close();
                }
            }
            finally
            {
                // Calling Dispose after Close is harmless for these types, and the finally block
                // also releases them when ReadToEnd throws.
                stream?.Dispose();
                streamReader?.Dispose();
            }

            return reWASDConfigJSON_3_0.RewasdJson.FromJson(json);
        }

        /// <summary>
        /// Reads the Single activator of one gamepad button from one JSON mapping and stores it in
        /// bindings. Through its ref arguments, ReadSingleActivator fills in the macro, the mapped
        /// binding and the turbo and toggle flags, and can change the description.
        /// </summary>
        private void ReadGemapadButtonSingleActivator(
            ref reWASDConfigJSON_3_0.RewasdJson rewasdJson,
            ref BaseXBBindingCollection bindings,
            reWASDConfigJSON_3_0.Mapping mapping,
            GamepadButton button, GamepadButtonDescription curButtonDescription,
            string mappingDescription)
        {
            BaseRewasdMapping lmappingBindings = null;
            MacroBinding.MacroSequence macroSequence = null;
            bool turboStatusOn = false;
            bool toggleStatusOn = false;

            // Every output starts as null or false, so a mapping that yields nothing leads to no
            // binding being created below.
            ReadSingleActivator(
                ref rewasdJson,
                mapping,
                button,
                ref macroSequence,
                ref lmappingBindings,
                ref turboStatusOn,
                ref toggleStatusOn,
                ref mappingDescription);

            // FixMacroSequenceKeys runs before the validity check, so the check sees the adjusted
            // sequence.
            macroSequence?.FixMacroSequenceKeys();

            // A Single binding is created when there is a mapped binding or a valid macro; a
            // mapped binding alone is enough even without any macro.
            if ((lmappingBindings != null ||
                (macroSequence != null && macroSequence.IsMacroSequenceValid(false))))
            {
                var xbBinding = bindings[button];

                xbBinding.ActivatorXBBindingDictionary[ActivatorType.Single] =
                    new ActivatorXBBinding(curButtonDescription.Button, ActivatorType.Single,
                        macroSequence, lmappingBindings, mappingDescription);

                // A binding with a mapping but an empty macro sequence is switched to
                // HoldUntilRelease. A null macro makes the Count test false, so its type is left
                // unchanged.
                if (lmappingBindings != null && macroSequence?.Count == 0)
                {
                    xbBinding.ActivatorXBBindingDictionary[ActivatorType.Single].MacroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                }

                xbBinding.SingleActivator.SetIsTurboLocal(turboStatusOn);
                xbBinding.SingleActivator.SetIsToggleLocal(toggleStatusOn);

                xbBinding.SingleActivator.turboFlagForCompiler = turboStatusOn;   // used by compiler to determine
                xbBinding.SingleActivator.toggleFlagForCompiler = toggleStatusOn; // singleActivator type (toggle or turbo)

                // Both turbo and toggle set the sequence's RepeatCount to 1 and RepeatInterval to
                // 0 below, after turbo has taken its delay.
                if (turboStatusOn || toggleStatusOn)
                {
                    // TurboDelay is copied only when turbo is on and a macro exists, because the
                    // delay is taken from the sequence.
                    if (turboStatusOn && macroSequence != null)
                    {
                        xbBinding.SingleActivator.TurboDelay = (uint)macroSequence.TurboDelay;
                    }

                    // set default repeat & delay values for Toggle mode
                    xbBinding.SingleActivator.MacroSequence.RepeatCount = 1;
                    xbBinding.SingleActivator.MacroSequence.RepeatInterval = 0;
                }
            }

            // The description is written even when no new binding was created above, onto whatever
            // Single entry the collection already holds for this button.
            if (!string.IsNullOrEmpty(mappingDescription))
            {
                bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single].Description = mappingDescription;
            }
        }

        /// <summary>
        /// Handles each activator type except Single for one button, using the first mapping in the
        /// list whose mask activator type matches; later mappings of the same type are ignored.
        /// </summary>
        private void ReadGamepadButtonOtherActivators(
            ref reWASDConfigJSON_3_0.RewasdJson rewasdJson,
            ref BaseXBBindingCollection bindings,
            System.Collections.Generic.List<reWASDConfigJSON_3_0.Mapping> mappings,
            GamepadButton button, GamepadButtonDescription curButtonDescription)
        {
            if (mappings == null) return;

            // Single has no case, so its mapping stays null and it is skipped; the Single check
            // below repeats that guard.
            foreach (var activatorType in (ActivatorType[])Enum.GetValues(typeof(ActivatorType)))
            {
                BaseRewasdMapping lMappingBindings = null;
                MacroBinding.MacroSequence macroSequence = null;
                bool turboStatus = false;
                bool toggleStatus = false;
                reWASDConfigJSON_3_0.Mapping mapping = null;
                string mappingDescription = "";

                switch (activatorType)
                {
                    case ActivatorType.Long:
                        mapping =
                            mappings.Find(
                            x => x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Long
                            );
                        break;
                    case ActivatorType.Double:
                        mapping =
                            mappings.Find(
                            x => x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Double
                            );
                        break;
                    case ActivatorType.Triple:
                        mapping =
                            mappings.Find(
                            x => x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Triple
                            );
                        break;
                    case ActivatorType.Start:
                        mapping =
                        mappings.Find(
                            x => x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Start
                            );
                        break;
                    case ActivatorType.Release:
                        mapping =
                        mappings.Find(
                            x => x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Release
                            );
                        break;
                }

                if (mapping != null && activatorType != ActivatorType.Single)
                {
                    ReadOtherActivators(
                        ref rewasdJson,
                        activatorType,
                        mapping,
                        button,
                        ref macroSequence,
                        ref lMappingBindings,
                        ref turboStatus,
                        ref toggleStatus,
                        ref mappingDescription);

                    macroSequence?.FixMacroSequenceKeys();

                    // Unlike Single, a mapped binding alone creates no entry here; the macro must
                    // exist and be valid.
                    if (macroSequence != null && macroSequence.IsMacroSequenceValid(false))
                    {
                        bindings[button].ActivatorXBBindingDictionary[activatorType] =
                            new ActivatorXBBinding(
                                curButtonDescription.Button,
                                activatorType,
                                macroSequence,
                                lMappingBindings,
                                mappingDescription
                            );

                        bindings[button].ActivatorXBBindingDictionary[activatorType].SetIsTurboLocal(turboStatus);
                        bindings[button].ActivatorXBBindingDictionary[activatorType].SetIsToggleLocal(toggleStatus);

                        bindings[button].ActivatorXBBindingDictionary[activatorType].turboFlagForCompiler = turboStatus;  // used by compiler to determine
                        bindings[button].ActivatorXBBindingDictionary[activatorType].toggleFlagForCompiler = toggleStatus; // activator type (toggle or turbo)

                        if (turboStatus || toggleStatus)
                        {
                            // Only Long, Double and Triple take the macro's TurboDelay; a turbo
                            // Start or Release binding gets no TurboDelay set here.
                            if (turboStatus && (
                                activatorType == ActivatorType.Long ||
                                activatorType == ActivatorType.Double ||
                                activatorType == ActivatorType.Triple))
                            {
                                bindings[button].ActivatorXBBindingDictionary[activatorType].TurboDelay = (uint)macroSequence.TurboDelay;
                            }

                            // set default repeat & delay values for Toggle mode
                            bindings[button].ActivatorXBBindingDictionary[activatorType].MacroSequence.RepeatCount =
                                1;
                            bindings[button].ActivatorXBBindingDictionary[activatorType].MacroSequence.RepeatInterval =
                                0;
                        }
                    }

                    // As with Single, the description is set even when the macro was invalid and
                    // no entry was created in this pass.
                    if (!string.IsNullOrEmpty(mappingDescription))
                    {
                        bindings[button].ActivatorXBBindingDictionary[activatorType].Description = mappingDescription;
                    }
                }
            }
        }
    }
}
