/*
 * Compiles one config file into one slot of a REWASD_CONTROLLER_PROFILE through the static
 * CompileConfigToControllerProfileSlot method. It parses the config and then runs checks that can
 * stop the apply and queue bundle dialogs: empty config, dead-end shifts, unmapped mouse, external
 * device, steamxbox driver and the extended-mode warning. It then fills the external and virtual
 * gamepad fields, compiles the slot broadcast, the button bitmask and the virtual global buttons,
 * and walks the controller collections into a 15-by-5 remap table, first for the main layer and
 * then once per shift. Macro counters, the slot macro list and the virtual button counter pass by
 * ref through these steps in that order. At the end it stores the layer-0 remaps and appends the
 * slot's macro bytes at initSlotMacroIndex.
 */
#pragma warning disable CS0162, CS0219

namespace reWASDCommon.MacroCompilers
{
    using JalraLia.NET.Common.Localization;
    using JalraLia.NET.Common.Utils;
    using JalraLia.NET.Common.View.SecondaryWindows;
    using BelsaZo;
    using Microsoft.Win32;
    using reWASDCommon.Enums;
    using reWASDCommon.Infrastructure;
    using reWASDCommon.Utils;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Windows;
    using XBEliteWPF.DataModels.ControllerProfileInfo;
    using XBEliteWPF.Infrastructure;
    using XBEliteWPF.Infrastructure.ExternalDevices;
    using XBEliteWPF.Infrastructure.KeyBindingsModel;
    using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
    using XBEliteWPF.Services.Interfaces;
    using XBEliteWPF.Utils;
    using XBEliteWPF.Utils.Extensions;
    using XBEliteWPF.Utils.XBUtilModel;

    public static partial class MacroCompiler
    {

        /// <summary>
        /// Returns true only at the very end, after the slot's macro bytes fit into the profile's
        /// table. Every other exit returns false. The out flags, shouldCancelApply,
        /// shouldReloadConfig and errorStatus are assigned first, so each early return leaves them
        /// defined. macroCounter and the two Steam skip flags are ref parameters, so a caller
        /// compiling several slots carries them from one call to the next. initSlotMacroIndex is
        /// the byte offset in controllerProfile.Macros where this slot's macro block starts.
        /// </summary>
        public static bool CompileConfigToControllerProfileSlot(
            ref REWASD_CONTROLLER_PROFILE controllerProfile,
            ref uint macroCounter,
            Slot slot,
            string configPath,
            out bool needMacroFeature,
            out bool needAdvancedMappingFeature,
            out bool needRapidFireFeature,
            out uint totalMacroSizeError,
            out List<byte[]> slotMacroList,
            uint initSlotMacroIndex,
            LicenseData licenseData,
            out bool shouldCancelApply,
            out bool shouldReloadConfig,
            out ApplyResultStatus errorStatus,
            IUserSettingsService userSettingsService,
            ref bool skipSteamExtendedWarning,
            ref bool skipSteamExtendedBsodWarning,
            bool sendStatistics = false,
            ControllerProfileInfoCollection[] controllerInfos = null,
            ObservableCollection<XBEliteWPF.Infrastructure.ExternalDeviceRelations.ExternalDeviceRelation>
                externalDeviceRelationsCollection = null,
            List<Tuple<ulong, SimpleDeviceInfo>> simpleDeviceInfoList = null,
            List<Tuple<ulong, uint>> duplicateGamepadCollection = null,
            List<REWASD_CONTROLLER_INFO> fullControllersList = null,
            bool showGuiMessages = true,
            string gameName = "",
            string configName = "",
            EnableRemapBundle enableRemapBundle = null,
            EnableRemapResponse enableRemapResponse = null,
            bool adaptiveLeftTriggerPresent = false,
            bool adaptiveRightTriggerPresent = false)
        {
            // The virtual global button counter starts at 1, and every compile step passes it
            // along by ref.
            uint virtualGlobalButtonsCommonCounter = 1;
            // Set only in the Steam limitations block. When it ends up true, the extended-mode
            // warning is shown or queued there, and the skip flag is set so that later calls do
            // not warn again.
            bool gamepadShouldBeExtended = false;
            // Success is the starting value. Only a parse failure, the external device checks and
            // a conflicting steamxbox driver change it, so many false returns still report Success
            // and the caller must look at shouldCancelApply as well.
            errorStatus = ApplyResultStatus.Success;
            shouldCancelApply = false;
            shouldReloadConfig = false;
            // MacroInfo is passed by ref to the mask, gamepad and peripheral compile calls, which
            // fill it. In this method it is read only by the statistics block, which takes the
            // jump-to-shift hold and toggle counts from it and passes the whole object to the
            // applied-profile event.
            var macroInfo = new MacroInfo();
            // Travels by ref together with virtualGlobalButtonsCommonCounter through the analyzer
            // and the compile helpers. Buttons set aside by one step therefore stay reserved when
            // the next step hands out more.
            var virtualGlobalButtons = new VirtualGlobalButtons();
            // A compile helper sets this when it meets a PowerShell macro. It is only read after
            // the layer manager, where it turns on CheatsEnabled for the whole profile.
            var hasPowerShellMacros = false;
            needMacroFeature = false;
            needAdvancedMappingFeature = false;
            needRapidFireFeature = false;
            totalMacroSizeError = 0;
            // Starts false and becomes true after the first hidden gamepad in the main pass that
            // has gyro or accelerometer and a mapped gyro tilt group compiles successfully. From
            // then on, the main-pass hardware-to-virtual calls for later pads pass false as their
            // motion sensor argument, so only one pad supplies motion in the main layer. The shift
            // passes pass gyroOrAccelIsPresent as it is, without this flag.
            var isMotionSensorMapped = false;
            // When the registry value is missing, the default of 1 enables paddle locking.
            var disablePaddlesOnLocked = Convert.ToBoolean(RegistryHelper.GetValue(@"Config", "DisablePaddlesOnLocked", 1));

            // The tag is either this default, with an optional bracketed folder and file suffix,
            // or LizardMode. It is therefore never empty in this method, and every guarded
            // TraceWriteTag call below writes.
            string tagTrc = " - Apply";

            // A label used only for statistics events. It stays Unknown when controllerInfos is
            // null or when none of its collections is a mouse, keyboard or gamepad.
            string virtualTypeName = "Unknown";

            // Without controller infos, the code works on 15 empty slots: every type is the
            // default and every id is 0.
            ControllerTypeEnum[] controllerTypes = controllerInfos != null
                ? controllerInfos.GetControllerTypes(false, fullControllersList)
                : new ControllerTypeEnum[15];
            // The physical type codes are kept alongside the enums for the per-slot check near the
            // end.
            uint[] controllerTypesInts = ControllerTypeExtensions.ConvertEnumsToPhysicalTypes(controllerTypes);
            // The ids follow the same slot order as controllerTypes, so index i of both arrays
            // describes one slot. The Steam check with indexed Where, the Shield block and the
            // final remap hand-over all depend on this pairing.
            ulong[] controllerIds = controllerInfos != null
                ? controllerInfos.GetControllerIds(false, fullControllersList)
                : new ulong[15];
            // Hidden controllers are worked out only from a non-empty full list. Otherwise the
            // list is empty, and the filter below gets nothing to remove.
            List<REWASD_CONTROLLER_INFO> hiddenControllers = fullControllersList?.Count > 0
                ? UtilsCommon.GetHiddenControllers(fullControllersList)
                : new List<REWASD_CONTROLLER_INFO>();
            // The filtered ids are the ones used to look up external device relations.
            ulong[] filteredControllerIds =
                UtilsCommon.FilterControllersIdsWithHiddenControllers(controllerIds, controllerTypes, hiddenControllers);
            // IsJoyconPair receives the collections by ref. Its result is passed to CompileGamepad
            // in the main pass and to CompileGamepadShift in each shift pass.
            bool isJoyconPair = IsJoyconPair(ref controllerInfos);

            if (controllerInfos != null)
            {
                // Each count is over collections, not devices: a single collection holding several
                // devices of one family counts once.
                int mouseCount = controllerInfos.Count(x => x.ControllerFamily == ControllerFamily.Mouse);
                int keyboardCount = controllerInfos.Count(x => x.ControllerFamily == ControllerFamily.Keyboard);
                int gamepadCount = controllerInfos.Count(x => x.ControllerFamily == ControllerFamily.Gamepad);

                // Any two or more devices together, whatever their families, make the virtual type
                // name Composite. It is only used for statistics labels.
                if (mouseCount > 1 || keyboardCount > 1 || gamepadCount > 1 ||
                    keyboardCount + mouseCount + gamepadCount >= 2)
                {
                    virtualTypeName = ControllerFamily.Composite.ToString();
                }
                else if (mouseCount == 1)
                {
                    // Reached only when exactly one mouse, keyboard or gamepad collection exists,
                    // because the sum test above catches every case with two or more. For example,
                    // one mouse collection plus one collection of another family still gives
                    // Mouse, since the other family is not counted.
                    virtualTypeName = ControllerFamily.Mouse.ToString();
                }
                else if (keyboardCount == 1)
                {
                    virtualTypeName = ControllerFamily.Keyboard.ToString();
                }
                else if (gamepadCount == 1)
                {
                    virtualTypeName = ControllerFamily.Gamepad.ToString();
                }
            }

            // The LizardMode config gets its own trace tag, and later it skips the slot and mode
            // broadcast.
            if (configPath == @"LizardMode.rewasd")
            {
                // The LizardMode config keeps its fixed tag and never gets the folder suffix built
                // in the other branch.
                tagTrc = "LizardMode";
            }
            else
            {
                // For a bare file name, GetDirectoryName gives an empty string, and the suffix is
                // then skipped by the check below.
                string configDir = Path.GetDirectoryName(configPath);

                // The extension test is case-sensitive, so a path ending in .REWASD keeps the
                // plain tag without a suffix.
                if (configPath.EndsWith(@".rewasd") && !String.IsNullOrEmpty(configDir))
                {
                    // The extension is dropped so that the last path element is the bare config
                    // name used in the tag.
                    string configCleanPath = Path.Combine(configDir, Path.GetFileNameWithoutExtension(configPath));

                    if (!String.IsNullOrEmpty(configCleanPath))
                    {
                        // Length greater than 3 makes sure the game folder element is not the
                        // drive itself. For C:\Foo\Controller\Bar the parts are C:, Foo,
                        // Controller and Bar, giving Foo. With only three parts, index Length - 3
                        // would be the drive C:.
                        string[] splitPath = configCleanPath.Split('\\');
                        // The tag gets the folder two levels above the file and the file name, but
                        // only when the parent folder is named Controller. For example,
                        // ...\Games\Foo\Controller\Bar.rewasd gives " - Apply [Foo - Bar]".
                        if (splitPath.Length > 3 && !string.IsNullOrEmpty(splitPath[splitPath.Length - 1]) &&
                            !string.IsNullOrEmpty(splitPath[splitPath.Length - 3]) &&
                            splitPath[splitPath.Length - 2] == @"Controller")
                        {
                            tagTrc += " [" + splitPath[splitPath.Length - 3] + " - " +
                                      splitPath[splitPath.Length - 1] + "]";
                        }
                    }
                }
            }

            // The compile helpers append the byte blocks they produce to this list. The blocks are
            // joined and copied into the profile's macro array only at the end, after every size
            // check has passed.
            slotMacroList = new List<byte[]>();
            // Macro offsets for this slot continue from the index given by the caller, so the
            // slots share one macro table.
            uint currentMacroStoredIndex = initSlotMacroIndex;

            // ----------------------------------------------------------------
            // Parsing
            // ----------------------------------------------------------------

            ConfigData configData = XBUtils.CreateConfigData(false);
            // Read from the registry only when the config maps a virtual gamepad. Otherwise it
            // stays false, and no controller is hidden or switched to the hardware-to-virtual path
            // for this reason.
            bool hidePhysicalControllerOnVirtualCreation = false;
            // Set during the main pass once hiding applies. The condition does not depend on the
            // pad, so once set it stays true for every later pad and for all shift passes, where
            // it picks the hardware-to-virtual path over the real DualShock path.
            bool hideController = false;
            // This and the next flag are filled by CompileVirtualGlobalButtons through ref and are
            // read only by the statistics event.
            bool isMotionSensorUsed = false;
            bool isSteamFollow = false;
            bool containsKeyboardOutput = false;
            // Set only in the main pass, and read once after all layers to decide whether extra
            // FOD controllers are added for Shield 2015 pads.
            bool isNVidiaShield2015TapAndClickUnmapped = false;

            // The table holds one remap per controller slot (15) and per layer (the main layer
            // plus four shifts). The compile helpers fill it, the passes hand parts of it to
            // controller infos, and at the end layer 0 is copied into the profile.
            JALRALIA_KERNEL_REMAP[,] _jalralia_acg_analog_remap =
                GeneratorUtils.CreateInitialized2DimensionalArray<JALRALIA_KERNEL_REMAP>(15, 5);
            for (int controllerIndex = 0; controllerIndex < 15; controllerIndex++)
            {
                for (int layerIndex = 0; layerIndex < 5; layerIndex++)
                {
                    // Each cell is replaced by a blank instance, so every slot and layer starts
                    // from the same empty remap before any compile step writes into it.
                    _jalralia_acg_analog_remap[controllerIndex, layerIndex] = JALRALIA_KERNEL_REMAP.CreateBlankInstance();
                }
            }

            // A bundle without a response gets a fresh one, so the dialogs below always have
            // somewhere to go.
            if (enableRemapBundle != null && enableRemapResponse == null)
            {
                enableRemapResponse = new EnableRemapResponse();
            }

            if (!String.IsNullOrEmpty(tagTrc))
            {
                // These opening lines mark the start of one slot compile in the tagged trace. The
                // closing marker is written near the end, after the counters are known.
                Tracer.TraceWriteTag(tagTrc, ">>>>>>>>>>>>>>>>>>>>>>>>>>>");
                Tracer.TraceWriteTag(tagTrc, "Config path: \"" + configPath + "\"");
                Tracer.TraceWriteTag(tagTrc, "reWASD version: " + 6 + "." + 2 + "." + 1 + "." + 6168);
            }

            bool adaptiveTriggersPresent;
            // The parse fills this. Later its mapping, user command and mask flags choose the
            // remap mask passed for hidden gamepads.
            var jsonInfo = new JsonInfo();

            // On parse failure, the config data is freed and the apply is cancelled with
            // ConfigParseError.
            if (!ParseConfigFile(configPath, configData, out adaptiveTriggersPresent, jsonInfo, showGuiMessages))
            {
                if (!String.IsNullOrEmpty(tagTrc))
                    Tracer.TraceWriteTag(tagTrc, "ParseConfigFile failed");

                Tracer.TraceWrite("CompileConfigToControllerProfileSlot: ParseConfigFile failed");
                ConfigData.FreeConfigData(ref configData);
                // ConfigParseError is the only status that reports a parse failure, and
                // shouldCancelApply tells the caller to stop the whole apply.
                errorStatus = ApplyResultStatus.ConfigParseError;
                shouldCancelApply = true;
                return false;
            }

            // A bundle call whose parse reported no adaptive trigger data stops here. The dialog
            // is added only until the user has answered it. DontReCallEnableRemap is set in both
            // cases.
            if (enableRemapBundle != null && !adaptiveTriggersPresent)
            {
                // UserActions lists the buttons the user already pressed in earlier rounds. Once
                // ConfigIsEmpty is among them, the dialog is not added again, but the compile
                // still stops and cancels.
                if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.ConfigIsEmpty))
                {
                    // The message and the button text come from localized strings looked up by id.
                    var enableRemapResponseDialog = new EnableRemapResponseDialog
                    {
                        Message = DTLocalization.GetString(12209)
                    };

                    enableRemapResponseDialog.AddButton(new EnableRemapResponseButton
                    {
                        Text = DTLocalization.GetString(5004),
                        ButtonAction = EnableRemapButtonAction.ConfigIsEmpty
                    }, enableRemapBundle.IsUI);

                    enableRemapResponse.AddDialog(enableRemapResponseDialog);
                }

                // The empty-config case always cancels, whether the dialog was added now or
                // answered before.
                enableRemapResponse.DontReCallEnableRemap = true;
                shouldCancelApply = true;
                return false;
            }

            // Only non-LizardMode configs compile the slot broadcast. The same flag is passed on
            // to CompileLayerManager.
            bool compileSlotAndModeBroadcast = configPath != @"LizardMode.rewasd";

            if (!String.IsNullOrEmpty(tagTrc))
            {
                Tracer.TraceWriteTag(tagTrc, "ParseConfigFile return success");

                // The broadcast flag is traced both with the tag and untagged, so it shows up in
                // either trace view.
                Tracer.TraceWriteTag(tagTrc, String.Format("compileSlotAndModeBroadcast: {0}", compileSlotAndModeBroadcast));
            }

            Tracer.TraceWrite(String.Format("compileSlotAndModeBroadcast: {0}", compileSlotAndModeBroadcast));

            // Dead-end shifts are reported in a sorted, comma-separated list, for example "1, 3".
            // Once the user has chosen JumpToLayerDeadEnd, applying goes on.
            List<int> emptyShiftList = configData.GetDeadEndShifts();

            // The dead-end check runs only for bundle calls. A plain GUI call with dead-end shifts
            // goes on compiling.
            if (enableRemapBundle != null && emptyShiftList.Count > 0)
            {
                if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.JumpToLayerDeadEnd))
                {
                    string text = "";
                    // Sorting in place makes the numbers read in ascending order, whatever order
                    // GetDeadEndShifts returned them in.
                    emptyShiftList.Sort();

                    foreach (int shiftIndex in emptyShiftList)
                    {
                        // The separator goes before every number except the first, so the text
                        // never starts or ends with a comma.
                        if (!String.IsNullOrEmpty(text))
                        {
                            text += ", ";
                        }

                        text += shiftIndex;
                    }

                    var enableRemapResponseDialog = new EnableRemapResponseDialog
                    {
                        Message = DTLocalization.GetString(12423)
                            .Replace("{0}", text)
                    };

                    // The JumpToLayerDeadEnd button gets true as the second AddButton argument and
                    // the NoAction button gets false. Only a recorded JumpToLayerDeadEnd lets a
                    // later call pass this check.
                    enableRemapResponseDialog.AddButton(new EnableRemapResponseButton
                    {
                        Text = DTLocalization.GetString(11824),
                        ButtonAction = EnableRemapButtonAction.JumpToLayerDeadEnd
                    }, true);

                    enableRemapResponseDialog.AddButton(new EnableRemapResponseButton
                    {
                        Text = DTLocalization.GetString(11584),
                        ButtonAction = EnableRemapButtonAction.NoAction
                    }, false);

                    enableRemapResponse.AddDialog(enableRemapResponseDialog);

                    // DontReCallEnableRemap is not set here, unlike the empty-config and external
                    // device cases.
                    shouldCancelApply = true;
                    return false;
                }
            }

            // The unmapped-mouse warning is offered only when a mouse and a gamepad are both
            // present and a GUI or bundle is available.
            if ((showGuiMessages || enableRemapBundle != null) && controllerInfos != null)
            {
                // Both families must be present, checked over the collections, before the warning
                // helper is even called.
                if (controllerInfos.Any(x => x.ControllerFamily == ControllerFamily.Mouse))
                {
                    // Если у нас необходимо отобразить мышь, то.............
                    if (controllerInfos.Any(x => x.ControllerFamily == ControllerFamily.Gamepad))
                    {
                        // The helper fills both shouldCancelApply and shouldReloadConfig. Only the
                        // cancel result stops the compile here. A reload request reaches the
                        // caller through the out parameter while compiling goes on.
                        TryShowUnmappedMouseWarning(configPath, configData, licenseData, tagTrc, out shouldCancelApply,
                            out shouldReloadConfig, showGuiMessages, enableRemapBundle, enableRemapResponse);

                        if (shouldCancelApply)
                        {
                            Tracer.TraceWrite(
                                "TryShowUnmappedMouseWarning return shouldCancelApply");
                            return false;
                        }
                    }
                }
            }

            // This decides the whole external device and virtual type section below. Without a
            // virtual gamepad mapping, VirtualFlags, VirtualType, AuthControllerId and the hide
            // setting are left as the caller passed them.
            bool virtualGamepadMapping = configData.IsVirtualGamepadMappingPresent();


            // External Devices
            if (virtualGamepadMapping)
            {
                // A local copy that the checks below turn off one by one. configData.IsExternal
                // keeps the original value, so comparing the two afterwards shows whether any
                // check failed.
                bool isExternal = configData.IsExternal;
                XBEliteWPF.Infrastructure.ExternalDeviceRelations.ExternalDeviceRelation externalDeviceRelation = null;
                ExternalDevice externalDevice = null;
                // Zero means no client address was found. Only a Bluetooth device treats that as
                // an error.
                ulong remoteBthAddr = 0;
                // Zero means no auth gamepad. The value is still written to AuthControllerId for
                // every external device type that passes the checks.
                ulong authId = 0;

                // The relation lookup needs both names. With an empty game or config name the
                // relation stays null, and an external config then fails with
                // ExternalDeviceInvalidParameter because no device is found.
                if (isExternal && externalDeviceRelationsCollection != null &&
                    !String.IsNullOrEmpty(gameName) && !String.IsNullOrEmpty(configName))
                {
                    // The first relation lookup uses online, non-hidden ids. When it fails, it is
                    // retried with offline controllers included.
                    externalDeviceRelation = GetExternalDeviceRelation(externalDeviceRelationsCollection, gameName, configName, filteredControllerIds);

                    if (externalDeviceRelation == null)
                    {
                        // The id list for the trace keeps only non-zero ids, each followed by a
                        // comma and a space. Ids 12 and 34, for example, give "12, 34, ".
                        string str1 = filteredControllerIds.Where(x => x != 0).ToList().Aggregate("", (current, id1) => current + id1 + ", ");

                        Tracer.TraceWrite("CompileConfigToControllerProfileSlot: ------");
                        Tracer.TraceWrite("CompileConfigToControllerProfileSlot: Error! Can't find relations:");
                        Tracer.TraceWrite("CompileConfigToControllerProfileSlot: GameName: " + gameName);
                        Tracer.TraceWrite("CompileConfigToControllerProfileSlot: ConfigName: " + configName);
                        Tracer.TraceWrite("CompileConfigToControllerProfileSlot: ControllerIds: " + str1);

                        Tracer.TraceWrite("CompileConfigToControllerProfileSlot: ------");

                        Tracer.TraceWrite("CompileConfigToControllerProfileSlot: try get relation with offline controllers");


                        // With true, the accessors include offline controllers. When
                        // controllerInfos is null, 15 zero ids and default types are used instead.
                        ulong[] allControllersIds = controllerInfos?.GetControllerIds(true, fullControllersList) ?? new ulong[15];
                        ControllerTypeEnum[] allControllerInfosTypes = controllerInfos?.GetControllerTypes(true, fullControllersList) ?? new ControllerTypeEnum[15];

                        ulong[] controllersIdWithHiddenIds =
                            UtilsCommon.FilterControllersIdsWithHiddenControllers(allControllersIds, allControllerInfosTypes, hiddenControllers);

                        // The retry uses the same game and config names with the wider id list. If
                        // it also fails, the relation stays null and the external checks below
                        // reject the config.
                        externalDeviceRelation = GetExternalDeviceRelation(externalDeviceRelationsCollection, gameName,
                            configName,
                            controllersIdWithHiddenIds);

                        if (externalDeviceRelation == null)
                        {
                            str1 = controllersIdWithHiddenIds.Where(x => x != 0).ToList()
                                .Aggregate("", (current, id1) => current + id1 + ", ");

                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: ------");
                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: Error! Can't find relations:");
                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: ControllerIds: " + str1);

                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: ------");
                        }
                    }
                }

                // Every relation field is read with null checks, so a relation without a client or
                // auth gamepad still yields its device.
                if (externalDeviceRelation != null)
                {
                    externalDevice = externalDeviceRelation.ExternalDevice;

                    // A MAC address of 0 counts as no client address, and it later fails the
                    // Bluetooth check.
                    if (externalDeviceRelation.ExternalClient != null && externalDeviceRelation.ExternalClient.MacAddress != 0)
                    {
                        remoteBthAddr = externalDeviceRelation.ExternalClient.MacAddress;
                    }

                    if (externalDeviceRelation.AuthGamepad != null && !String.IsNullOrEmpty(externalDeviceRelation.AuthGamepad.ID)
                        && configData.VirtualGamepadType == VirtualGamepadType.SonyDualshock4)
                    {
                        // The auth gamepad is used only for a DS4 virtual type. The ID must be a
                        // decimal number string, or Convert.ToUInt64 throws.
                        authId = Convert.ToUInt64(externalDeviceRelation.AuthGamepad.ID);
                    }
                }


                // The checks run in order and do not stop at the first failure. Each failing check
                // clears isExternal and sets the same error status, so one config can leave
                // several error lines in the trace.
                if (isExternal)
                {
                    // An external config without a usable relation stops here. The device-specific
                    // checks below need the device object.
                    if (externalDevice == null)
                    {
                        Tracer.TraceWrite("CompileConfigToControllerProfileSlot: Error! ExternalDevice is NULL");
                        isExternal = false;
                        errorStatus = ApplyResultStatus.ExternalDeviceInvalidParameter;
                    }
                    else
                    {
                        if (externalDevice.DeviceType == ExternalDeviceType.Bluetooth && remoteBthAddr == 0)
                        {
                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: Bluetooth: Error! RemoteBthAddr is 0");
                            isExternal = false;
                            errorStatus = ApplyResultStatus.ExternalDeviceInvalidParameter;
                        }

                        // The auth gamepad check applies only when the device list is given. When
                        // it is null, the gamepad is not checked.
                        if (externalDevice.DeviceType == ExternalDeviceType.Bluetooth && authId != 0 &&
                            simpleDeviceInfoList != null && !simpleDeviceInfoList.Exists(x => x.Item1 == authId))
                        {
                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: Bluetooth: Error! GamepadAuth is offline now");
                            isExternal = false;
                            errorStatus = ApplyResultStatus.ExternalDeviceInvalidParameter;
                        }

                        // A Bluetooth console client also needs the local adapter to report LMP
                        // secure simple pairing, as judged by BluetoothUtils. A non-console client
                        // skips this test.
                        if (externalDevice.DeviceType == ExternalDeviceType.Bluetooth &&
                            externalDeviceRelation?.ExternalClient?.IsConsole == true && BluetoothUtils.IsLmpSecureSimpleParingIsNotPresent())
                        {
                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: Bluetooth: Error! LMP \"Secure Simple Paring\" is required for Console target");
                            isExternal = false;
                            errorStatus = ApplyResultStatus.ExternalDeviceInvalidParameter;
                        }

                        // The port name must fit 16 characters, the limit named in the trace,
                        // because it is copied char by char into GimxPortName below.
                        if (externalDevice.DeviceType == ExternalDeviceType.GIMX && externalDevice.SerialPort.Length > 16)
                        {
                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: GIMX: Error! SerialPort length > REWASD_MAX_COM_PORT_NAME_LENGTH");
                            isExternal = false;
                            errorStatus = ApplyResultStatus.ExternalDeviceInvalidParameter;
                        }

                        // ESP32 is always rejected here, so the ESP32 branches further down are
                        // never reached with isExternal set.
                        if (externalDevice.DeviceType == ExternalDeviceType.ESP32)
                        {
                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: ESP32: Error! Unsupported device");
                            isExternal = false;
                            errorStatus = ApplyResultStatus.ExternalDeviceInvalidParameter;
                        }
                    }
                }

                // When any check turned external off, the compile fails. The apply is cancelled,
                // and a bundle dialog is shown, only for ExternalDeviceInvalidParameter. A dialog
                // is shown for non-UI bundles only, and only once.
                if (configData.IsExternal && !isExternal)
                {
                    if (errorStatus == ApplyResultStatus.ExternalDeviceInvalidParameter)
                    {
                        if (enableRemapBundle != null && !enableRemapBundle.IsUI)
                        {
                            // For a non-UI bundle the dialog is added only until the user has
                            // pressed ExternalDeviceError once. DontReCallEnableRemap is set in
                            // both cases.
                            if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.ExternalDeviceError))
                            {
                                var enableRemapResponseDialog = new EnableRemapResponseDialog
                                {
                                    Message =
                                        DTLocalization
                                            .GetString(12276)
                                };

                                enableRemapResponseDialog.AddButton(new EnableRemapResponseButton
                                    {
                                        Text = DTLocalization.GetString(5004),
                                        ButtonAction = EnableRemapButtonAction.ExternalDeviceError
                                    },
                                    enableRemapBundle.IsUI);
                                enableRemapResponse.AddDialog(enableRemapResponseDialog);
                            }

                            enableRemapResponse.DontReCallEnableRemap = true;
                        }

                        // A UI bundle or a plain GUI call gets no dialog here, but is still
                        // cancelled.
                        shouldCancelApply = true;
                    }

                    Tracer.TraceWrite("CompileConfigToControllerProfileSlot: exit with error!");

                    return false;
                }

                // From here on, isExternal is true only when every check passed, so externalDevice
                // is not null inside this block.
                if (isExternal)
                {
                    // AuthControllerId is written for every passing external device, including
                    // zero when no auth gamepad was found.
                    controllerProfile.AuthControllerId = authId;

                    string deviceDesc;
                    switch (externalDevice.DeviceType)
                    {
                        case ExternalDeviceType.Bluetooth:
                            controllerProfile.RemoteBthAddr = remoteBthAddr;
                            // Bluetooth assigns VirtualFlags outright. GIMX keeps the existing
                            // value, and the console bit is then OR-ed on, so the earlier bits are
                            // kept.
                            controllerProfile.VirtualFlags = 11;
                            deviceDesc = "Bluetooth";
                            break;

                        case ExternalDeviceType.GIMX:
                            string gimxSerialPort = externalDevice.SerialPort;
                            // The port name is stored in upper case. Only its characters are
                            // written; the remaining array cells are left as they are.
                            gimxSerialPort = gimxSerialPort.ToUpper();
                            char[] strArrayToArray = gimxSerialPort.ToCharArray();

                            // The GIMX baud rate is a fixed value and is not taken from the device
                            // settings.
                            controllerProfile.GimxBaudRate = 500_000;
                            for (int i = 0; i < gimxSerialPort.Length; i++)
                            {
                                // Each index of the upper-cased string writes one char, so an
                                // empty port name writes nothing and the array keeps its earlier
                                // contents.
                                controllerProfile.GimxPortName[i] = strArrayToArray[i];
                            }

                            deviceDesc = "GIMX";
                            break;

                        case ExternalDeviceType.ESP32:
                            deviceDesc = "ESP32";
                            break;


                        default:
                            // Unknown device types throw instead of producing a half-filled
                            // profile.
                            throw new ArgumentOutOfRangeException();
                    }

                    if (externalDeviceRelation?.ExternalClient?.IsConsole == true || externalDevice.DeviceType == ExternalDeviceType.GIMX)
                    {
                        // Console clients and all GIMX targets get the game console bit in
                        // addition to the flags set above.
                        controllerProfile.VirtualFlags |= 64;
                        // Traced so the final VirtualFlags value can be matched with the console
                        // decision.
                        Tracer.TraceWrite("CompileConfigToControllerProfileSlot: REWASD_VIRTUAL_FLAG_GAME_CONSOLE");
                    }

                    // The trace shows the auth id in hex and the flags in decimal, after every
                    // flag change made above.
                    Tracer.TraceWrite("CompileConfigToControllerProfileSlot: ExternalDevice DeviceType: " + deviceDesc + " " +
                                      $"/ AuthControllerId 0x{controllerProfile.AuthControllerId:X} " +
                                      $"/ VirtualFlags {controllerProfile.VirtualFlags}");

                    // The Bluetooth address is traced both in MAC form and as raw hex.
                    if (externalDevice.DeviceType == ExternalDeviceType.Bluetooth)
                    {
                        Tracer.TraceWrite("CompileConfigToControllerProfileSlot: Bluetooth: RemoteBthAddr = \"" +
                                          UtilsCommon.MacAddressToString(controllerProfile.RemoteBthAddr) +
                                          "\" " +
                                          $"0x{controllerProfile.RemoteBthAddr:X}");
                    }

                    if (externalDevice.DeviceType == ExternalDeviceType.GIMX)
                    {
                        Tracer.TraceWrite("CompileConfigToControllerProfileSlot: GIMX SerialPort " + externalDevice.SerialPort +
                                          " " +
                                          $"/ BaudRate {controllerProfile.GimxBaudRate}");
                    }
                }

                // Non-external targets start from 0 flags. XboxOneBT and Switch Pro then set 17
                // when they are not external.
                if (!isExternal)
                    controllerProfile.VirtualFlags = 0;

                // VirtualType is chosen from the config's virtual gamepad type. For XboxOneBT and
                // NintendoSwitchPro, the flag value set for a local target replaces the 0 written
                // just above.
                switch (configData.VirtualGamepadType)
                {
                    case VirtualGamepadType.Xbox360:
                        controllerProfile.VirtualType = 1;
                        break;

                    case VirtualGamepadType.SonyDualshock4:
                        if (isExternal)
                        {
                            // An external DS4 uses a type based on the device: Bluetooth and GIMX
                            // each have their own value, and any other device leaves VirtualType
                            // unchanged.
                            switch (externalDevice.DeviceType)
                            {
                                case ExternalDeviceType.Bluetooth:
                                    controllerProfile.VirtualType = 24;
                                    break;
                                case ExternalDeviceType.GIMX:
                                    controllerProfile.VirtualType = 23;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // A local DS4 uses the same type value as a GIMX-attached one.
                            controllerProfile.VirtualType = 23;

                            // The UDP GuiContext bit is set only for a local DS4 virtual pad.
                            if (configData.IsUdpPresent && !isExternal)
                            {
                                controllerProfile.GuiContext |= 65536;
                            }
                        }

                        break;

                    case VirtualGamepadType.SonyDualshock3:
                        // The DS3 type has no external or flag handling, so it keeps whatever
                        // VirtualFlags were set above.
                        controllerProfile.VirtualType = 20;
                        break;

                    case VirtualGamepadType.XboxOneBT:
                        controllerProfile.VirtualType = 2;

                        // Only a local XboxOneBT changes the flags. An external one keeps the
                        // flags from the external block.
                        if (!isExternal)
                            controllerProfile.VirtualFlags = 17;

                        break;

                    case VirtualGamepadType.NintendoSwitchPro:
                        controllerProfile.VirtualType = 48;

                        // Only external Switch Pro targets get deadzone values. A local one keeps
                        // whatever deadzone fields the profile already holds.
                        if (!isExternal)
                            controllerProfile.VirtualFlags = 17;
                        else
                        {
                            // Set left stick deadzone
                            controllerProfile.SwitchProLeftStickDeadzone = 2400;
                            // This only matches when MainVirtualSticks and its left stick are both
                            // non-null. When either is null, the default deadzone stays.
                            if (configData.MainVirtualSticks?.VirtualLeftStick is { NintendoSwitchProStickFlashDeadzone: var leftFlashDeadzone } && leftFlashDeadzone != 150)
                            {
                                if (leftFlashDeadzone <= 1500)
                                {
                                    // The Switch Pro deadzone is stored in units of 1/16, so the
                                    // config value is multiplied by 16. For example, 100 becomes
                                    // 1600. The default of 2400 equals 150 * 16, so a value of 150
                                    // is skipped because it would give the same result. Values
                                    // above 1500 are ignored and the default stays. The trace
                                    // prints the value shifted right by 4, which is the value
                                    // divided back by 16.
                                    controllerProfile.SwitchProLeftStickDeadzone = (ushort)(leftFlashDeadzone * 16);
                                }
                            }

                            Tracer.TraceWrite($"CompileConfigToControllerProfileSlot: SwitchProLeftStickDeadzone = {controllerProfile.SwitchProLeftStickDeadzone} " +
                                              $"({controllerProfile.SwitchProLeftStickDeadzone >> 4} * {1 << 4})");

                            // Set right stick deadzone
                            controllerProfile.SwitchProRightStickDeadzone = 2400;
                            if (configData.MainVirtualSticks?.VirtualRightStick is { NintendoSwitchProStickFlashDeadzone: var rightFlashDeadzone } && rightFlashDeadzone != 150)
                            {
                                if (rightFlashDeadzone <= 1500)
                                {
                                    // This uses the same rule as the left stick: value * 16 is
                                    // stored only for values up to 1500 that differ from 150. In
                                    // every other case the default of 2400 stays.
                                    controllerProfile.SwitchProRightStickDeadzone = (ushort)(rightFlashDeadzone * 16);
                                }
                            }

                            Tracer.TraceWrite($"CompileConfigToControllerProfileSlot: SwitchProRightStickDeadzone = {controllerProfile.SwitchProRightStickDeadzone} " +
                                              $"({controllerProfile.SwitchProRightStickDeadzone >> 4} * {1 << 4})");
                        }
                        break;

                    default:
                        // A virtual gamepad type not listed above throws.
                        throw new ArgumentOutOfRangeException();
                }

                // Hide devices if we have virtual controllers
                hidePhysicalControllerOnVirtualCreation = Convert.ToBoolean(RegistryHelper.GetValue(@"Config", "HidePhysicalControllerOnVirtualCreation", 1));
            }


            // The summary lines for the virtual mapping and the hide setting go to the tagged
            // trace before the Steam checks that may still cancel the apply.
            if (!String.IsNullOrEmpty(tagTrc))
            {
                // Both texts are traced even without a virtual mapping. The hide value then reads
                // false, because it was never loaded from the registry.
                string str1 = virtualGamepadMapping ? "exist" : "not exist";
                string str2 = hidePhysicalControllerOnVirtualCreation ? "true" : "false";
                Tracer.TraceWriteTag(tagTrc, "VirtualGamepadMapping: " + str1);
                Tracer.TraceWriteTag(tagTrc, "HideOriginalGamepad: " + str2);

                if (virtualGamepadMapping)
                {
                    string virtualGamepadTypeStr = "";
                    switch (configData.VirtualGamepadType)
                    {
                        case VirtualGamepadType.Xbox360:
                            virtualGamepadTypeStr = "virtual Xbox360";
                            break;
                        case VirtualGamepadType.SonyDualshock4:
                            virtualGamepadTypeStr = "virtual DS4";
                            break;

                        case VirtualGamepadType.SonyDualshock3:
                            virtualGamepadTypeStr = "virtual DS3";
                            break;
                        case VirtualGamepadType.XboxOneBT:
                            virtualGamepadTypeStr = "virtual XboxOne BT";
                            break;

                        case VirtualGamepadType.NintendoSwitchPro:
                            virtualGamepadTypeStr = "virtual Nintento Switch Pro";
                            break;
                        default:
                            break;
                    }

                    Tracer.TraceWriteTag(tagTrc, "VirtualGamepadType: " + virtualGamepadTypeStr);
                }

                Tracer.TraceWriteTag(tagTrc, "");
            }


            // Steam Bad Driver
            if (!skipSteamExtendedBsodWarning && virtualGamepadMapping)
            {
                // The steamxbox check covers only local Xbox360 and XboxOneBT virtual pads. Other
                // virtual types and external targets skip it.
                if (configData.VirtualGamepadType is VirtualGamepadType.Xbox360 or VirtualGamepadType.XboxOneBT)
                {
                    if (!configData.IsExternal)
                    {
                        // Stays false unless the registry read below finds the filter. The driver
                        // version is looked up only when it is true.
                        bool steamxboxFilterIsPresent = false;
                        // Each virtual gamepad type has its own device class key whose
                        // LowerFilters are checked. No other virtual type reaches this point.
                        string keyName = configData.VirtualGamepadType == VirtualGamepadType.Xbox360
                            ? @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class\{d61ca365-5af4-4486-998b-9db4734c6ca3}"
                            : @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class\{745a17a0-74d3-11d0-b6fe-00a0c90f57da}";

                        Tracer.TraceWrite("CompileConfigToControllerProfileSlot: check LowerFilters in " + keyName);

                        try
                        {
                            // LowerFilters is a multi-string registry value and is read as
                            // string[]. When the key or the value is missing, null comes back and
                            // the filter is treated as absent. Any exception is only traced, and
                            // the check goes on as if no filter were present.
                            string[] lowerFilters = (string[])Registry.GetValue(keyName, "LowerFilters", null);

                            if (lowerFilters != null)
                            {
                                // The match is a case-insensitive substring match on "steamxbox"
                                // that ignores empty entries.
                                if (lowerFilters.Where(x => !string.IsNullOrEmpty(x)).Any(x => x.ToLower().Contains("steamxbox")))
                                {
                                    steamxboxFilterIsPresent = true;
                                    Tracer.TraceWrite("CompileConfigToControllerProfileSlot: found steamxbox in LowerFilters.");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Tracer.TraceException(ex, "CompileConfigToControllerProfileSlot");
                        }

                        // Set only when a driver version is found and parses as too old. Any
                        // lookup or parse failure leaves it false, so the apply goes on.
                        bool isSteamxboxVersionConflict = false;

                        if (steamxboxFilterIsPresent)
                        {
                            string steamxboxDescriptionString = "";
                            string steamxboxDriverVersion = "";

                            try
                            {
                                Tracer.TraceWrite(
                                    "CompileConfigToControllerProfileSlot: try find 'steamxbox' driver in Win32_SystemDriver");

                                // WMI is queried for the system driver named steamxbox. Only its
                                // Description is kept, and it serves as the key for the
                                // signed-driver lookup below.
                                using (ManagementObjectSearcher searcher =
                                       new ManagementObjectSearcher(
                                           "SELECT * FROM Win32_SystemDriver WHERE Name = 'steamxbox'"))
                                {
                                    using (ManagementObjectCollection collection = searcher.Get())
                                    {
                                        // Only the first driver entry that has a Description is
                                        // used.
                                        foreach (var obj in collection)
                                        {
                                            if (obj?["Description"] != null)
                                            {
                                                steamxboxDescriptionString = obj?["Description"].ToString();

                                                Tracer.TraceWrite(
                                                    "CompileConfigToControllerProfileSlot: 'steamxbox' driver description: " +
                                                    steamxboxDescriptionString);

                                                break;
                                            }
                                        }
                                    }
                                }

                                // The driver version is looked up in Win32_PnPSignedDriver by the
                                // description found in Win32_SystemDriver. When no description was
                                // found, the version stays empty and no conflict is reported.
                                if (!String.IsNullOrEmpty(steamxboxDescriptionString))
                                {
                                    Tracer.TraceWrite(
                                        "CompileConfigToControllerProfileSlot: try find 'steamxbox' driver in Win32_PnPSignedDriver");

                                    // The description is put inside single quotes in the WQL text,
                                    // so backslashes and single quotes in it are escaped with a
                                    // backslash first. A description such as a\b becomes a\\b in
                                    // the query, and it's becomes it\'s.
                                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                                               "SELECT * FROM Win32_PnPSignedDriver WHERE Description = '" +
                                               steamxboxDescriptionString.Replace("\\", "\\\\").Replace("'", "\\'") + "'"))
                                    {
                                        using (ManagementObjectCollection collection = searcher.Get())
                                        {
                                            foreach (ManagementBaseObject obj in collection)
                                            {
                                                // Only the first signed-driver entry that has a
                                                // DriverVersion is used.
                                                if (obj?["DriverVersion"] != null)
                                                {
                                                    steamxboxDriverVersion = obj?["DriverVersion"].ToString();

                                                    Tracer.TraceWrite(
                                                        "CompileConfigToControllerProfileSlot: 'steamxbox' driver version: " +
                                                        steamxboxDriverVersion);

                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Tracer.TraceException(ex, "CompileConfigToControllerProfileSlot");
                            }

                            if (!string.IsNullOrEmpty(steamxboxDriverVersion))
                            {
                                try
                                {
                                    // Version.Parse needs two to four numeric parts. Any other
                                    // text throws, the exception is only traced, and no conflict
                                    // is reported.
                                    var version = Version.Parse(steamxboxDriverVersion);
                                    if (version.Major == 0 || (version.Major == 1 && version.Minor == 0 &&
                                                               version.Build == 0 && version.Revision < 8))
                                    {
                                        isSteamxboxVersionConflict = true;
                                        Tracer.TraceWrite(
                                            "CompileConfigToControllerProfileSlot: conflicted 'steamxbox' driver!");
                                    }
                                }
                                catch (Exception ex2)
                                {
                                    Tracer.TraceException(ex2, "CompileConfigToControllerProfileSlot");
                                }
                            }

                            if (isSteamxboxVersionConflict)
                            {
                                // 'steamxbox' driver conflict
                                skipSteamExtendedBsodWarning = true;

                                shouldCancelApply = true;
                                // The conflict cancels with InvalidSlotConfig. Because the skip
                                // flag is ref, a caller passing the same flag to later calls skips
                                // the whole driver check.
                                errorStatus = ApplyResultStatus.InvalidSlotConfig;

                                if (sendStatistics)
                                {
                                    SenderGoogleAnalytics.SendProfileAppliedEvent(virtualTypeName, "SteamOld");
                                }
                                return false;
                            }
                        }
                    }
                }

            }

            // Steam Limitations
            if (!skipSteamExtendedWarning && (showGuiMessages || enableRemapBundle != null))
            {
                // Only Steam, Neptune, SCUF Steam and Flydigi Hero types in slots with a non-zero
                // id count. The indexed Where pairs each type with its id.
                if (controllerTypes.Where((x, idx) => (x == ControllerTypeEnum.ValveProteus || x == ControllerTypeEnum.ValveNeptune ||
                                                       x == ControllerTypeEnum.SCufSteamController ||
                                                       x == ControllerTypeEnum.FlydigiHero) &&
                                                      controllerIds[idx] != 0).Any())
                {
                    // Hiding the physical pad behind a virtual one is enough to require the
                    // extended mode. Without hiding, any hardware mapping in the main layer or a
                    // shift of a gamepad sub-config triggers it.
                    if (virtualGamepadMapping && hidePhysicalControllerOnVirtualCreation)
                    {
                        gamepadShouldBeExtended = true;
                    }

                    if (!gamepadShouldBeExtended)
                    {
                        // Sub-configs are taken in enumeration order, and only gamepad ones are
                        // inspected. The first hardware mapping found, in the main collection or
                        // in any of its shifts, ends the search.
                        foreach (var subConfigData in configData.Where(x => x.IsGamepad))
                        {
                            var mainXBindingCollection = subConfigData.MainXBBindingCollection;

                            if (mainXBindingCollection.HasHardwareMapping)
                            {
                                gamepadShouldBeExtended = true;
                                break;
                            }

                            if (mainXBindingCollection.ShiftXBBindingCollections.Any(x => x.HasHardwareMapping))
                            {
                                gamepadShouldBeExtended = true;
                                break;
                            }
                        }
                    }
                }

                if (gamepadShouldBeExtended)
                {
                    // The warning is shown once per caller. After that, the ref flag suppresses it
                    // for later slots.
                    skipSteamExtendedWarning = true;

                    // The GUI message box and the bundle dialog are independent of each other, so
                    // a call with both a GUI and a bundle can produce both.
                    if (showGuiMessages)
                    {
                        // The message box has its own do-not-show-again handling, keyed on the
                        // same reminder name that the bundle branch reads from the confirmation
                        // registry path.
                        MessageBoxWithDoNotShowLogic.Show(Application.Current.MainWindow,
                            DTLocalization.GetString(12109), MessageBoxButton.OK,
                            MessageBoxImage.Asterisk, "RemindSteamIgnoreRewasd",
                            MessageBoxResult.OK);
                    }

                    // The bundle dialog appears only while the registry reminder is enabled and
                    // the user has not yet chosen SteamExtended. Otherwise applying goes on.
                    if (enableRemapBundle != null &&
                        RegistryHelper.GetBool(RegistryHelper.CONFIRMATION_REG_PATH, "RemindSteamIgnoreRewasd", true))
                    {
                        if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.SteamExtended))
                        {
                            var enableRemapResponseDialog = new EnableRemapResponseDialog
                            {
                                Message = DTLocalization.GetString(12109)
                            };

                            enableRemapResponseDialog.AddButton(new EnableRemapResponseButton
                            {
                                Text = DTLocalization.GetString(11824),
                                ButtonAction = EnableRemapButtonAction.SteamExtended
                            }, true);
                            enableRemapResponseDialog.AddButton(new EnableRemapResponseButton
                            {
                                Text = DTLocalization.GetString(5005),
                                ButtonAction = EnableRemapButtonAction.NoAction
                            }, false);
                            enableRemapResponse.AddDialog(enableRemapResponseDialog);
                            // After the user has chosen SteamExtended, a bundle call goes on
                            // without a dialog, and the statistics event below is still sent.
                            shouldCancelApply = true;
                            return false;
                        }
                    }

                    if (sendStatistics)
                    {
                        SenderGoogleAnalytics.SendProfileAppliedEvent(virtualTypeName, "SteamLimitations");
                    }
                }
            }

            // Слот и тригер
            if (compileSlotAndModeBroadcast && !CompileSlotBroadcast(
                ref controllerProfile,
                slot,
                ref macroCounter,
                ref totalMacroSizeError,
                ref slotMacroList,
                ref currentMacroStoredIndex))
            {
                // A failed slot broadcast is only traced. Compiling goes on without it and the
                // slot can still succeed.
                Tracer.TraceWrite($"CompileConfigToControllerProfileSlot: CompileSlotBroadcast failed. Slot {slot}");
            }

            // Reset effects are considered only when some slot holds a SonyDualsense and the
            // caller reports an active adaptive effect on at least one trigger.
            if (controllerTypes.Any(x => x == ControllerTypeEnum.SonyDualsense) &&
                (adaptiveLeftTriggerPresent || adaptiveRightTriggerPresent))
            {
                bool adaptiveLeftTriggerPresentInProfile = configData.IsAdaptiveLeftTriggerSettingsPresent();
                bool adaptiveRightTriggerPresentInProfile = configData.IsAdaptiveRightTriggerSettingsPresent();

                // A reset effect is compiled only for a trigger that is currently active but has
                // no settings in the new profile. This clears the effect left by an earlier
                // profile.
                bool shouldCompileLeftTriggerResetEffect = adaptiveLeftTriggerPresent && !adaptiveLeftTriggerPresentInProfile;
                bool shouldCompileRightTriggerResetEffect = adaptiveRightTriggerPresent && !adaptiveRightTriggerPresentInProfile;

                // Each trigger is reset independently. For example, an active left effect with no
                // left settings in the new profile, but with right settings present, compiles only
                // the left reset. A failure here ends the slot compile.
                if ((shouldCompileLeftTriggerResetEffect || shouldCompileRightTriggerResetEffect) &&
                    !CompileAllSonyDualSenseAdaptiveTriggerResetEffects(ref controllerProfile, controllerTypes,
                        shouldCompileLeftTriggerResetEffect,
                        shouldCompileRightTriggerResetEffect,
                        ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroStoredIndex))
                {
                    Tracer.TraceWrite(
                        $"CompileConfigToControllerProfileSlot: CompileAllSonyDualSenseAdaptiveTriggerResetEffects failed");

                    ConfigData.FreeConfigData(ref configData);
                    return false;
                }
            }

            // FillControllerInfos returns the updated profile struct, which must be assigned back.
            // It also receives the remap table to fill.
            controllerProfile = XBEliteWPF.Utils.Extensions.REWASD_CONTROLLER_PROFILE_Extensions.FillControllerInfos(controllerProfile, 
                controllerInfos, userSettingsService, duplicateGamepadCollection, false, fullControllersList, 
                virtualGamepadMapping && hidePhysicalControllerOnVirtualCreation, _jalralia_acg_analog_remap);

            // The analyzer is built once and shared by the later steps. It builds the digital
            // button bitmask, compiles virtual global buttons, and is passed to the gamepad and
            // peripheral compiles and to the controller info lookups.
            ConfigDataAnalyzer configDataAnalyzer = new ConfigDataAnalyzer(configData, licenseData, controllerInfos,
                virtualGamepadMapping, hidePhysicalControllerOnVirtualCreation, fullControllersList);
            // Generate must run before Process. Process takes only the trace tag, so it works from
            // what Generate stored in the analyzer. Generate also advances the shared virtual
            // button counter.
            configDataAnalyzer.GenerateControllersDigitalButtonBitmask(ref virtualGlobalButtonsCommonCounter, ref virtualGlobalButtons, virtualGamepadMapping, hidePhysicalControllerOnVirtualCreation, tagTrc);
            byte[] ptr = configDataAnalyzer.ProcessControllersDigitalButtonBitmask(tagTrc);

            // The bitmask macro is added only when the analyzer produced bytes. The single-byte
            // dummy and the zero arguments fill parameters this call does not use.
            if (ptr != null && ptr.Length > 0)
            {
                byte[] dummy = new byte[1];
                const byte dummyShiftMask = 0;

                // AddCustomMacrosToList appends the block to slotMacroList and advances
                // macroCounter and currentMacroStoredIndex. A false result is traced as a total
                // macro size error and ends the slot compile.
                if (!AddCustomMacrosToList(ref controllerProfile,
                        ref macroCounter,
                        0,
                        ref ptr,
                        ref dummy,
                        ref slotMacroList,
                        ref currentMacroStoredIndex,
                        ref totalMacroSizeError,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        178,
                        0,
                        dummyShiftMask,
                        0,
                        true,
                        "skip"))
                {
                    Tracer.TraceWrite(
                        $"CompileConfigToControllerProfileSlot: ProcessControllersDigitalButtonBitmask() TotalMacroSizeError!");
                    return false;
                }
            }

            // Проверим ,какие виртуальные и глобальные кнопки нам нужно использовать
            if (!configDataAnalyzer.CompileVirtualGlobalButtons(ref _jalralia_acg_analog_remap,
                ref controllerProfile,
                configData, controllerInfos, 
                ref virtualGlobalButtonsCommonCounter, ref virtualGlobalButtons, userSettingsService, licenseData,
                ref needAdvancedMappingFeature, ref containsKeyboardOutput, ref isMotionSensorUsed,
                ref isSteamFollow, ref macroCounter, ref totalMacroSizeError, ref slotMacroList,
                ref currentMacroStoredIndex,
                virtualGamepadMapping,
                hidePhysicalControllerOnVirtualCreation,
                tagTrc,
                fullControllersList))
            {
                Tracer.TraceWrite(
                    "CompileConfigToControllerProfileSlot: Error! ConfigDataAnalyzer.CompileVirtualGlobalButtons return False");

                return false;
            }

            // Layer 0 compiles the main bindings. Layers 1 to 4 compile the shifts, which are
            // stored at index layer - 1 of ShiftXBBindingCollections; layer 2, for example, reads
            // shift index 1.
            for (int layer = 0; layer <= 4; layer++)
            {
                // The four indices are reset at the start of every layer. indexController is the
                // profile slot, while the other three count the gamepad, keyboard and mouse
                // sub-configs already used, which decides the sub-config each device gets.
                byte indexController = 0;
                byte indexGamepad = 0;
                byte indexKeyboard = 0;
                byte indexMouse = 0;

                //Compile Main
                if (layer == 0)
                {
                    if (!String.IsNullOrEmpty(tagTrc))
                    {
                        Tracer.TraceWriteTag(tagTrc, "---");
                        Tracer.TraceWriteTag(tagTrc, "\"Compile Main\"");
                    }

                    // With no controller infos, no device is compiled in any layer. The Shield
                    // step, the layer manager and the final copy still run.
                    if (!(controllerInfos is null) && controllerInfos.Length > 0)
                    {
                        // Main-layer complex masks are compiled before any device in this pass,
                        // and get layer - 1, which is -1 here. A failure ends the slot compile.
                        if (!CompileComplexMasks(ref controllerInfos,
                            ref controllerProfile,
                            configData,
                            ref virtualGlobalButtonsCommonCounter,
                            ref virtualGlobalButtons,
                            configData.MainMaskBindingCollection,
                            configDataAnalyzer,
                            ref macroCounter,
                            layer - 1,
                            ref needMacroFeature,
                            ref needRapidFireFeature,
                            ref needAdvancedMappingFeature,
                            ref totalMacroSizeError,
                            ref slotMacroList,
                            ref currentMacroStoredIndex,
                            ref hasPowerShellMacros,
                            licenseData,
                            ref macroInfo,
                            tagTrc))
                        {
                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileComplexMasks failed");
                            ConfigData.FreeConfigData(ref configData);
                            return false;
                        }

                        foreach (ControllerProfileInfoCollection controllerProfileInfoCollection in
                                 controllerInfos)
                        {
                            // The profile holds at most 15 controller slots. Any collections
                            // beyond that are not compiled.
                            if (indexController >= 15)
                            {
                                // Collections beyond 15 are skipped in each pass, so they get no
                                // remap, hidden bit or paddle lock.
                                break;
                            }

                            if (controllerProfileInfoCollection.ControllerFamily == ControllerFamily.Gamepad)
                            {
                                // Empty gamepad collections are skipped without advancing
                                // indexController.
                                if (controllerProfileInfoCollection.ControllerProfileInfos.Any())
                                {
                                    if (!String.IsNullOrEmpty(tagTrc))
                                    {
                                        Tracer.TraceWriteTag(tagTrc, "");
                                        Tracer.TraceWriteTag(tagTrc, "--- Gamepad ---");
                                        Tracer.TraceWriteTag(tagTrc, "");
                                        Tracer.TraceWriteTag(tagTrc, $"ControllerIndex: {indexController}");
                                    }

                                    MainXBBindingCollection mainXBBindingCollection = null;

                                    ulong controllerProfileInfoCollectionId = 0;
                                    var controllerProfileInfoCollectionControllerTypes =
                                        ControllerTypeEnum.Unknown;
                                    // These defaults assume analog triggers and a motion sensor
                                    // are present, and rumble and touchpad are absent. They stand
                                    // when the collection holds no gamepad-type info.
                                    var analogTriggersPresent = true;
                                    var triggerRumblePresent = false;
                                    var gyroOrAccelIsPresent = true;
                                    var touchpadIsPresent = false;
                                    bool isShiftBindingCollection = false;
                                    Guid containerId = Guid.Empty;

                                    // Only the first gamepad-type info of the collection supplies
                                    // the id, type, capabilities and container id.
                                    foreach (ControllerProfileInfo controllerProfileInfo in
                                             controllerProfileInfoCollection.ControllerProfileInfos)
                                    {
                                        if (controllerProfileInfo.ControllerType.IsGamepad())
                                        {
                                            if (!String.IsNullOrEmpty(tagTrc))
                                            {
                                                Tracer.TraceWriteTag(tagTrc,
                                                    "ControllerType: \"" +
                                                    controllerProfileInfo.ControllerType.GetDescription() +
                                                    "\"");
                                                Tracer.TraceWriteTag(tagTrc,
                                                    $"Id: 0x{controllerProfileInfo.Id:X} " + $"/ {controllerProfileInfo.Id}");
                                            }

                                            controllerProfileInfoCollectionId = controllerProfileInfo.Id;
                                            controllerProfileInfoCollectionControllerTypes =
                                                controllerProfileInfo.ControllerType;
                                            analogTriggersPresent = controllerProfileInfo.AnalogTriggersPresent;
                                            triggerRumblePresent = controllerProfileInfo.TriggerRumbleMotorPresent;
                                            gyroOrAccelIsPresent = controllerProfileInfo.GyroscopePresent ||
                                                                   controllerProfileInfo.AccelerometerPresent;
                                            touchpadIsPresent = controllerProfileInfo.TouchpadPresent;
                                            containerId = controllerProfileInfo.ContainerId;
                                            break;
                                        }
                                    }

                                    string boolText =
                                        analogTriggersPresent ? "true" : "false";
                                    Tracer.TraceWriteTag(tagTrc, "AnalogTriggersPresent: " + boolText);

                                    boolText = triggerRumblePresent ? "true" : "false";
                                    Tracer.TraceWriteTag(tagTrc, "TriggerMotorPresent: " + boolText);

                                    boolText = gyroOrAccelIsPresent ? "true" : "false";
                                    Tracer.TraceWriteTag(tagTrc, "GyroOrAccelPresent: " + boolText);

                                    // An extra gamepad without a sub-config of its own reuses
                                    // sub-config 0, and this is marked through
                                    // isShiftBindingCollection. Gamepad 0 without a sub-config
                                    // gets no binding collection and is skipped.
                                    if (configData.IsSubConfigGamepadExist(indexGamepad))
                                    {
                                        mainXBBindingCollection = configData.FindSubConfigGamepad(indexGamepad, false)
                                            ?.MainXBBindingCollection;
                                    }
                                    else if (indexGamepad > 0 && configData.IsSubConfigGamepadExist(0))
                                    {
                                        // The flag passed on to CompileGamepad records that this
                                        // pad borrows sub-config 0 instead of having its own.
                                        isShiftBindingCollection = true;

                                        mainXBBindingCollection = configData.FindSubConfigGamepad(0, false)
                                            ?.MainXBBindingCollection;
                                    }

                                    // When no binding collection is found, nothing is compiled for
                                    // this pad and indexGamepad does not advance. The next pad
                                    // then asks for the same sub-config index.
                                    if (!ReferenceEquals(mainXBBindingCollection, null))
                                    {
                                        if (controllerProfileInfoCollectionControllerTypes
                                            .IsGamepad())
                                        {
                                            if (!String.IsNullOrEmpty(tagTrc))
                                            {
                                                if (mainXBBindingCollection.VirtualKeyboardRepeatRate !=
                                                    KeyboardRepeatType.Disabled)
                                                {
                                                    Tracer.TraceWriteTag(tagTrc, "Virtual keyboard repeat rate: " +
                                                                                 mainXBBindingCollection
                                                                                     .VirtualKeyboardRepeatRate
                                                                                     .GetDescription());
                                                }
                                            }

                                            // The hiding condition depends only on the config and
                                            // the registry setting. With it on, every gamepad in a
                                            // collection of at most 15 gets its slot bit in
                                            // HiddenControllersMask.
                                            if (virtualGamepadMapping &&
                                                hidePhysicalControllerOnVirtualCreation)
                                            {
                                                hideController = true;

                                                // Each controller index owns one bit of the ushort
                                                // mask. Index 3, for example, sets 0x8. The loop
                                                // stops at 15 controllers, so bit 15 is never set
                                                // here.
                                                controllerProfile.HiddenControllersMask |=
                                                    (ushort)(1 << indexController);
                                            }

                                            // Shield 2015 tap or click unmapped in the main layer
                                            // enables the extra FOD slot handling after the layers
                                            // are done.
                                            if (controllerProfileInfoCollectionControllerTypes.IsNVidiaShield2015())
                                            {
                                                // TryGetValue gives null for an absent button, which
                                                // counts as not unmapped.
                                                if ((mainXBBindingCollection.TryGetValue(GamepadButton.BTN_TRACKPAD_1_TAP)?.IsUnmapped ?? false) ||
                                                    (mainXBBindingCollection.TryGetValue(GamepadButton.BTN_TRACKPAD_1_CLICK)?.IsUnmapped ?? false))
                                                {
                                                    isNVidiaShield2015TapAndClickUnmapped = true;
                                                }
                                            }

                                            // Steam, Azeron and Flydigi pads are always added to
                                            // the hidden mask, whatever the virtual mapping is.
                                            if (controllerProfileInfoCollectionControllerTypes.IsSteam() ||
                                                controllerProfileInfoCollectionControllerTypes.IsAnyAzeron() ||
                                                controllerProfileInfoCollectionControllerTypes.IsFlydigi())
                                            {
                                                controllerProfile.HiddenControllersMask |=
                                                    (ushort)(1 << indexController);
                                            }

                                            if (hideController)
                                            {
                                                // The remap mask is 32 by default. It drops to 1
                                                // when the parsed JSON holds no mappings, no user
                                                // commands and no masks.
                                                uint enableRemapMask = 32;

                                                if (!jsonInfo.IsMappingExist && !jsonInfo.IsUserCommandExist && !jsonInfo.IsMaskExist)
                                                    enableRemapMask = 1;

                                                // A failed hardware-to-virtual compile is only
                                                // traced. The gamepad still goes on to
                                                // CompileGamepad.
                                                if (!CompileGamepadHardwareToVirtualGamepad(
                                                        ref controllerInfos,
                                                        ref _jalralia_acg_analog_remap,
                                                        ref controllerProfile,
                                                        mainXBBindingCollection,
                                                        ref virtualGlobalButtonsCommonCounter,
                                                        ref virtualGlobalButtons,
                                                        ref macroCounter,
                                                        layer,
                                                        ref slotMacroList,
                                                        controllerProfileInfoCollectionControllerTypes,
                                                        configData.VirtualGamepadType,
                                                        indexController,
                                                        ref currentMacroStoredIndex,
                                                        ref totalMacroSizeError,
                                                        ref needAdvancedMappingFeature,
                                                        analogTriggersPresent,
                                                        touchpadIsPresent,
                                                        triggerRumblePresent,
                                                        !isMotionSensorMapped && gyroOrAccelIsPresent,
                                                        licenseData.IsAdvancedMappingFeatureUnlocked,
                                                        enableRemapMask,
                                                        tagTrc))
                                                {
                                                    if (!String.IsNullOrEmpty(tagTrc))
                                                    {
                                                        Tracer.TraceWriteTag(tagTrc, "Compile gamepad hardware to virtual gamepad: failed");
                                                    }

                                                    Tracer.TraceWrite(
                                                        "CompileConfigToControllerProfileSlot: main CompileHwVirtual return false");
                                                }
                                                else
                                                {
                                                    if (gyroOrAccelIsPresent &&
                                                        !mainXBBindingCollection.GyroTiltDirectionalGroup
                                                            .IsUnmapped)
                                                    {
                                                        // Only a successful compile marks the motion sensor
                                                        // as taken, so a failed pad leaves it available for
                                                        // the next one.
                                                        isMotionSensorMapped = true;
                                                    }

                                                    if (!String.IsNullOrEmpty(tagTrc))
                                                    {
                                                        Tracer.TraceWriteTag(tagTrc, "Compile gamepad hardware to virtual gamepad: success");
                                                    }
                                                }
                                            }
                                            else if (controllerProfileInfoCollectionControllerTypes
                                                     .IsSonyDS4OrDualSense())
                                            {
                                                // The touchpad click requirement is read from the
                                                // main layer here and from the matching shift in the
                                                // shift pass.
                                                bool isDS4touchpadClickRequired =
                                                    mainXBBindingCollection.Touchpad1DirectionalGroup
                                                        .TouchpadZoneClickRequired == true;
                                                // Reached only when no controller is hidden. As with
                                                // the hardware-to-virtual path, a failure is only
                                                // traced and the pad still goes on to
                                                // CompileGamepad.
                                                if (!CompileOnRealDualshock(ref _jalralia_acg_analog_remap,
                                                        ref controllerProfile,
                                                        ref macroCounter,
                                                        layer,
                                                        ref slotMacroList,
                                                        controllerProfileInfoCollectionControllerTypes,
                                                        indexController,
                                                        isDS4touchpadClickRequired,
                                                        ref currentMacroStoredIndex,
                                                        ref totalMacroSizeError))
                                                {
                                                    if (!String.IsNullOrEmpty(tagTrc))
                                                    {
                                                        Tracer.TraceWriteTag(tagTrc, "Compile DS4 touchpad: failed");
                                                    }

                                                    Tracer.TraceWrite(
                                                        "CompileConfigToControllerProfileSlot: main CompileOnRealDualshock return false");
                                                }
                                                else
                                                {
                                                    if (!String.IsNullOrEmpty(tagTrc))
                                                    {
                                                        Tracer.TraceWriteTag(tagTrc, "");
                                                        Tracer.TraceWriteTag(tagTrc, "Compile DS4 touchpad: success");
                                                    }
                                                }
                                            }

                                            // Adaptive trigger data is compiled only for
                                            // SonyDualSense types whose binding collection has
                                            // adaptive settings in some layer.
                                            if (mainXBBindingCollection
                                                    .IsAnyAdaptiveTriggerSettingsPresent() &&
                                                controllerProfileInfoCollectionControllerTypes
                                                    .IsSonyDualSense())
                                            {
                                                var adaptiveTriggerSettingsMacroData = CompileAdaptiveTriggerSettings(indexController,
                                                    controllerProfileInfoCollectionControllerTypes,
                                                    mainXBBindingCollection, false, false);
                                                // A null or empty result skips both the layer-change
                                                // action and the GuiContext bits.
                                                if (adaptiveTriggerSettingsMacroData is { Length: > 0 })
                                                {
                                                    // Adaptive trigger data for the main layer is
                                                    // attached as an on-layer-change action for layer 0.
                                                    // A failure there ends the compile.
                                                    if (!ProcessOnLayerChange(indexController, ref controllerProfile, 0, adaptiveTriggerSettingsMacroData,
                                                        ref macroCounter, ref totalMacroSizeError, ref slotMacroList,
                                                        ref currentMacroStoredIndex))
                                                    {
                                                        Tracer.TraceWrite(
                                                            $"CompileConfigToControllerProfileSlot: ProcessOnLayerChange failed!");
                                                        return false;
                                                    }

                                                    // A GuiContext bit is set when the left trigger has
                                                    // adaptive settings in the main layer or in any
                                                    // shift. The right trigger has its own bit below.
                                                    if (mainXBBindingCollection.IsMainAdaptiveLeftTriggerSettingsPresent() ||
                                                        mainXBBindingCollection.IsAnyShiftAdaptiveLeftTriggerSettingsPresent())
                                                    {
                                                        controllerProfile.GuiContext |= 64;
                                                    }

                                                    if (mainXBBindingCollection.IsMainAdaptiveRightTriggerSettingsPresent() ||
                                                        mainXBBindingCollection.IsAnyShiftAdaptiveRightTriggerSettingsPresent())
                                                    {
                                                        controllerProfile.GuiContext |= 128;
                                                    }
                                                }
                                            }

                                            // Elite paddles are locked by slot bit when paddle
                                            // locking is on, which is the default.
                                            if (disablePaddlesOnLocked &&
                                                controllerProfileInfoCollectionControllerTypes
                                                    .IsXboxElite())
                                            {
                                                controllerProfile.PaddleLockMask |= (ushort)(1 << indexController);
                                            }

                                            // CompileGamepad receives the remap table, the slot
                                            // index, the pad's capabilities and the shared
                                            // counters. Unlike the hardware and DualShock paths,
                                            // its failure frees the config and ends the slot
                                            // compile.
                                            if (!CompileGamepad(indexController,
                                                    controllerProfileInfoCollectionId,
                                                    controllerProfileInfoCollectionControllerTypes,
                                                    ref _jalralia_acg_analog_remap,
                                                    ref controllerProfile,
                                                    mainXBBindingCollection,
                                                    configDataAnalyzer,
                                                    ref virtualGlobalButtonsCommonCounter,
                                                    ref virtualGlobalButtons,
                                                    ref macroCounter,
                                                    ref needMacroFeature,
                                                    ref needRapidFireFeature,
                                                    ref needAdvancedMappingFeature,
                                                    ref totalMacroSizeError,
                                                    ref slotMacroList,
                                                    ref currentMacroStoredIndex,
                                                    ref hasPowerShellMacros,
                                                    licenseData,
                                                    analogTriggersPresent,
                                                    triggerRumblePresent,
                                                    gyroOrAccelIsPresent,
                                                    isJoyconPair,
                                                    ref macroInfo,
                                                    isShiftBindingCollection,
                                                    tagTrc,
                                                    userSettingsService))
                                            {
                                                if (!String.IsNullOrEmpty(tagTrc))
                                                {
                                                    Tracer.TraceWriteTag(tagTrc, "CompileGamepad: failed");
                                                }

                                                Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileGamepad failed");
                                                ConfigData.FreeConfigData(ref configData);
                                                return false;
                                            }

                                            // The controller info is looked up by slot, id, type
                                            // and gamepad index, so that it receives the remaps
                                            // just compiled.
                                            var gamepadControllerInfo = configDataAnalyzer.GetControllerInfo(ref controllerInfos, indexController,
                                                controllerProfileInfoCollectionId,
                                                controllerProfileInfoCollectionControllerTypes, indexGamepad, 0, 0);

                                            // The main pass hands all five layer remaps to the
                                            // controller info. The shift passes later replace
                                            // their own layer.
                                            for (int remapLayer = 0; remapLayer <= 4; remapLayer++)
                                            {
                                                gamepadControllerInfo.SetRemap(_jalralia_acg_analog_remap[indexController, remapLayer],
                                                    (LayerType)remapLayer, controllerProfileInfoCollectionControllerTypes);
                                            }

                                            // indexGamepad advances only after a pad with a
                                            // binding collection, so the next pad with its own
                                            // sub-config gets the next sub-config index.
                                            indexGamepad++;

                                            // The consumer device is matched by the same container
                                            // id and a Consumer physical type. Pads without one
                                            // are compiled as a single slot.
                                            if (controllerProfileInfoCollectionControllerTypes.IsGamepadWithBuiltInAnyKeypad() &&
                                                fullControllersList != null &&
                                                fullControllersList.Exists(x => x.ContainerId == containerId &&
                                                                                ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, x.Type) == ControllerTypeEnum.Consumer))
                                            {
                                                // A gamepad with a built-in keypad that has a
                                                // matching Consumer device in the same container
                                                // takes the next controller index for that consumer.
                                                // The increment after the gamepad branch then moves
                                                // past both slots.
                                                indexController++;

                                                // Find repeats the Exists predicate, so it returns
                                                // the same consumer entry that passed the check.
                                                var consumerInfo = fullControllersList.Find(x => x.ContainerId == containerId &&
                                                                                                 ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, x.Type) == ControllerTypeEnum.Consumer);

                                                if (!String.IsNullOrEmpty(tagTrc))
                                                {
                                                    Tracer.TraceWriteTag(tagTrc, "");
                                                    Tracer.TraceWriteTag(tagTrc,
                                                        "ControllerType: \"" +
                                                        controllerProfileInfoCollectionControllerTypes.GetDescription() +
                                                        " consumer\"");
                                                    Tracer.TraceWriteTag(tagTrc,
                                                        $"Id: 0x{consumerInfo.Id:X} " + $"/ {consumerInfo.Id}");
                                                }

                                                // The consumer part is compiled as a one-entry
                                                // Keyboard collection. It uses the gamepad's binding
                                                // collection, so its keys come from the gamepad's
                                                // config.
                                                var consumerCollection = new ControllerProfileInfoCollection
                                                {
                                                    ControllerFamily = ControllerFamily.Keyboard,
                                                    ControllerProfileInfos = new ControllerProfileInfo[1]
                                                };

                                                consumerCollection.ControllerProfileInfos[0] = new ControllerProfileInfo
                                                {
                                                    Id = consumerInfo.Id,
                                                    ControllerType = ControllerTypeEnum.Consumer,
                                                    VendorId = consumerInfo.VendorId,
                                                    ProductId = consumerInfo.ProductId,
                                                    ContainerId = consumerInfo.ContainerId
                                                };

                                                // The consumer compile gets the current keyboard and
                                                // mouse indices unchanged. They are not advanced for
                                                // the consumer, so the next real keyboard uses the
                                                // same sub-config index.
                                                if (!CompilePeripheral(ref controllerInfos, indexController, indexKeyboard,
                                                        indexMouse,
                                                        consumerCollection,
                                                        ref _jalralia_acg_analog_remap,
                                                        ref controllerProfile, mainXBBindingCollection,
                                                        ref virtualGlobalButtonsCommonCounter, ref virtualGlobalButtons,
                                                        configDataAnalyzer,
                                                        ref macroCounter, layer, ref needMacroFeature,
                                                        ref needRapidFireFeature,
                                                        ref needAdvancedMappingFeature,
                                                        ref totalMacroSizeError, ref slotMacroList,
                                                        ref currentMacroStoredIndex,
                                                        ref hasPowerShellMacros,
                                                        licenseData,
                                                        ref needAdvancedMappingFeature,
                                                        ref macroInfo,
                                                        tagTrc))
                                                {
                                                    Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompilePeripheral failed");
                                                    ConfigData.FreeConfigData(ref configData);
                                                    return false;
                                                }
                                            }
                                        }
                                    }

                                    // The index advances once per non-empty gamepad collection,
                                    // even when no binding collection was found. This keeps the
                                    // slot numbering aligned with the controller arrays.
                                    indexController++;
                                }
                            }

                            // A collection is tested against both branches in turn, but one family
                            // can match only one of them.
                            if (controllerProfileInfoCollection.ControllerFamily == ControllerFamily.Keyboard ||
                                controllerProfileInfoCollection.ControllerFamily == ControllerFamily.Mouse)
                            {
                                if (controllerProfileInfoCollection.ControllerProfileInfos.Any())
                                {
                                    MainXBBindingCollection tmpMainBindingCollection = null;

                                    if (controllerProfileInfoCollection.ControllerFamily ==
                                        ControllerFamily.Keyboard)
                                    {
                                        if (!String.IsNullOrEmpty(tagTrc))
                                        {
                                            Tracer.TraceWriteTag(tagTrc, "");
                                            Tracer.TraceWriteTag(tagTrc, "--- \"Keyboard Group\" ---");
                                        }

                                        // A keyboard index without its own sub-config falls back
                                        // to keyboard sub-config 0. Keyboard 0 without a
                                        // sub-config is skipped.
                                        if (configData.IsSubConfigKeyboardExist(indexKeyboard))
                                        {
                                            // FindSubConfigKeyboard can still give no sub-config,
                                            // and the null-conditional then leaves the binding
                                            // collection null.
                                            tmpMainBindingCollection = configData
                                                .FindSubConfigKeyboard(indexKeyboard, false)
                                                ?.MainXBBindingCollection;
                                        }
                                        else if (indexKeyboard > 0 && configData.IsSubConfigKeyboardExist(0))
                                        {
                                            tmpMainBindingCollection = configData
                                                .FindSubConfigKeyboard(0, false)
                                                ?.MainXBBindingCollection;
                                        }
                                    }

                                    if (controllerProfileInfoCollection.ControllerFamily ==
                                        ControllerFamily.Mouse)
                                    {
                                        if (!String.IsNullOrEmpty(tagTrc))
                                        {
                                            Tracer.TraceWriteTag(tagTrc, "");
                                            Tracer.TraceWriteTag(tagTrc, "--- \"Mouse Group\" ---");
                                        }

                                        // A mouse index without its own sub-config falls back to
                                        // mouse sub-config 0. Mouse 0 without a sub-config is
                                        // skipped.
                                        if (configData.IsSubConfigMouseExist(indexMouse))
                                        {
                                            tmpMainBindingCollection = configData
                                                .FindSubConfigMouse(indexMouse, false)
                                                ?.MainXBBindingCollection;
                                        }
                                        else if (indexMouse > 0 && configData.IsSubConfigMouseExist(0))
                                        {
                                            tmpMainBindingCollection = configData
                                                .FindSubConfigMouse(0, false)
                                                ?.MainXBBindingCollection;
                                        }
                                    }

                                    // A keyboard or mouse without a binding collection is not
                                    // compiled, but it still takes controller indices below.
                                    if (tmpMainBindingCollection != null)
                                    {
                                        if (!String.IsNullOrEmpty(tagTrc))
                                        {
                                            if (tmpMainBindingCollection.VirtualKeyboardRepeatRate !=
                                                KeyboardRepeatType.Disabled)
                                            {
                                                Tracer.TraceWriteTag(tagTrc, "Virtual keyboard repeat rate: " +
                                                                             tmpMainBindingCollection
                                                                                 .VirtualKeyboardRepeatRate
                                                                                 .GetDescription());
                                            }
                                        }

                                        if (!CompilePeripheral(ref controllerInfos, indexController, indexKeyboard,
                                                indexMouse,
                                                controllerProfileInfoCollection,
                                                ref _jalralia_acg_analog_remap,
                                                ref controllerProfile, tmpMainBindingCollection,
                                                ref virtualGlobalButtonsCommonCounter, ref virtualGlobalButtons,
                                                configDataAnalyzer,
                                                ref macroCounter, layer, ref needMacroFeature,
                                                ref needRapidFireFeature,
                                                ref needAdvancedMappingFeature,
                                                ref totalMacroSizeError, ref slotMacroList,
                                                ref currentMacroStoredIndex,
                                                ref hasPowerShellMacros,
                                                licenseData,
                                                ref needAdvancedMappingFeature,
                                                ref macroInfo
                                                , tagTrc
                                            ))
                                        {
                                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompilePeripheral failed");
                                            ConfigData.FreeConfigData(ref configData);
                                            return false;
                                        }

                                        // The keyboard and mouse counters advance only when a
                                        // binding collection was compiled. An unmatched device
                                        // therefore does not use up a sub-config index.
                                        switch (controllerProfileInfoCollection.ControllerFamily)
                                        {
                                            case ControllerFamily.Keyboard:
                                                // The counter is a byte, like the other indices, and
                                                // grows by one per compiled collection, not per
                                                // device in it.
                                                indexKeyboard += 1;
                                                break;
                                            case ControllerFamily.Mouse:
                                                indexMouse += 1;
                                                break;
                                        }
                                    }

                                    // Keyboard and mouse collections take one controller index for
                                    // each info that is not a gamepad with a built-in mouse or
                                    // keypad. A collection with two plain keyboards, for example,
                                    // advances the index by 2. Such built-in devices get their
                                    // index inside the gamepad branch instead.
                                    indexController += (byte)controllerProfileInfoCollection.ControllerProfileInfos
                                        .Count(x => !x.ControllerType.IsGamepadWithBuiltInAnyMouseOrKeypad());
                                }
                            }
                        }
                    }
                }

                // The counters are reset so that each shift pass gives devices the same indices
                // they had in the main pass.
                indexController = 0;
                indexGamepad = 0;
                indexKeyboard = 0;
                indexMouse = 0;
                //Shifts
                if (layer >= 1)
                {
                    if (!String.IsNullOrEmpty(tagTrc))
                    {
                        Tracer.TraceWriteTag(tagTrc, "");
                        Tracer.TraceWriteTag(tagTrc, "---");
                        Tracer.TraceWriteTag(tagTrc, $"\"Compile Shift {layer}\"");
                    }

                    // Each shift pass needs controller infos just as the main pass does. Without
                    // them, only the remap table's blank shift layers remain for every slot.
                    if (!(controllerInfos is null) && controllerInfos.Length > 0)
                    {
                        // The shift's complex masks are compiled before its devices, with layer -
                        // 1 giving shift index 0 to 3. A failure ends the slot compile.
                        if (!CompileComplexMasksShift(ref controllerInfos, ref controllerProfile, configData,
                                ref virtualGlobalButtonsCommonCounter, ref virtualGlobalButtons,
                                configDataAnalyzer, ref macroCounter,
                                layer - 1, ref needMacroFeature, ref needRapidFireFeature,
                                ref needAdvancedMappingFeature,
                                ref totalMacroSizeError, ref slotMacroList, ref currentMacroStoredIndex,
                                ref hasPowerShellMacros, licenseData, ref macroInfo,
                                tagTrc))
                        {
                            Tracer.TraceWrite(
                                "CompileConfigToControllerProfileSlot: CompileComplexMasksShift failed");

                            ConfigData.FreeConfigData(ref configData);
                            return false;
                        }

                        // The device walk mirrors the main pass so that each device lands on the
                        // same controller index. Any change to the index rules must be made in
                        // both passes.
                        foreach (ControllerProfileInfoCollection controllerProfileInfoCollection in controllerInfos
                        )
                        {
                            if (indexController >= 15)
                            {
                                break;
                            }

                            if (controllerProfileInfoCollection.ControllerFamily == ControllerFamily.Gamepad)
                            {
                                if (controllerProfileInfoCollection.ControllerProfileInfos.Any())
                                {
                                    if (!String.IsNullOrEmpty(tagTrc))
                                    {
                                        Tracer.TraceWriteTag(tagTrc, "");
                                        Tracer.TraceWriteTag(tagTrc, "--- Gamepad ---");
                                        Tracer.TraceWriteTag(tagTrc, "");
                                        Tracer.TraceWriteTag(tagTrc, $"ControllerIndex: {indexController}");
                                    }

                                    ulong controllerProfileInfoCollectionId = 0;
                                    var controllerProfileInfoCollectionControllerTypes =
                                        ControllerTypeEnum.Unknown;
                                    var analogTriggersPresent = true;
                                    var triggerRumblePresent = false;
                                    var gyroOrAccelIsPresent = true;
                                    var touchpadIsPresent = false;
                                    Guid containerId = Guid.Empty;

                                    foreach (ControllerProfileInfo controllerProfileInfo in
                                             controllerProfileInfoCollection.ControllerProfileInfos)
                                    {
                                        if (controllerProfileInfo.ControllerType.IsGamepad())
                                        {
                                            if (!String.IsNullOrEmpty(tagTrc))
                                            {
                                                Tracer.TraceWriteTag(tagTrc,
                                                    "ControllerType: \"" +
                                                    controllerProfileInfo.ControllerType.GetDescription() +
                                                    "\"");
                                                Tracer.TraceWriteTag(tagTrc, "" +
                                                                             $"Id: 0x{controllerProfileInfo.Id:X} " +
                                                                             $"/ {controllerProfileInfo.Id}");
                                            }

                                            controllerProfileInfoCollectionId = controllerProfileInfo.Id;
                                            controllerProfileInfoCollectionControllerTypes =
                                                controllerProfileInfo.ControllerType;
                                            analogTriggersPresent = controllerProfileInfo.AnalogTriggersPresent;
                                            triggerRumblePresent = controllerProfileInfo.TriggerRumbleMotorPresent;
                                            gyroOrAccelIsPresent = controllerProfileInfo.GyroscopePresent ||
                                                                   controllerProfileInfo.AccelerometerPresent;
                                            touchpadIsPresent = controllerProfileInfo.TouchpadPresent;
                                            containerId = controllerProfileInfo.ContainerId;
                                            break;
                                        }
                                    }

                                    {
                                        MainXBBindingCollection mainXBBindingCollection = null;

                                        bool isShiftBindingCollection = false;
                                        // Sub-config selection repeats the main-pass rule,
                                        // including the fallback to gamepad sub-config 0 for extra
                                        // pads.
                                        if (configData.IsSubConfigGamepadExist(indexGamepad))
                                        {
                                            mainXBBindingCollection =
                                                configData.FindSubConfigGamepad(indexGamepad, false)
                                                    ?.MainXBBindingCollection;
                                        }
                                        else if (indexGamepad > 0 && configData.IsSubConfigGamepadExist(0))
                                        {
                                            isShiftBindingCollection = true;

                                            mainXBBindingCollection = configData.FindSubConfigGamepad(0, false)
                                                ?.MainXBBindingCollection;
                                        }

                                        if (!ReferenceEquals(mainXBBindingCollection, null))
                                        {
                                            if (controllerProfileInfoCollectionControllerTypes
                                                .IsGamepad())
                                            {
                                                // hideController was set during the main pass, so
                                                // each shift makes the same choice between
                                                // hardware-to-virtual and real DualShock as the main
                                                // layer.
                                                if (hideController)
                                                {
                                                    // The mask is computed from the same JSON flags as
                                                    // in the main pass, so each layer gets the same
                                                    // value.
                                                    uint enableRemapMask = 32;

                                                    if (!jsonInfo.IsMappingExist && !jsonInfo.IsUserCommandExist && !jsonInfo.IsMaskExist)
                                                        enableRemapMask = 1;

                                                    if (!CompileGamepadHardwareToVirtualGamepad(
                                                            ref controllerInfos,
                                                            ref _jalralia_acg_analog_remap,
                                                            ref controllerProfile,
                                                            mainXBBindingCollection,
                                                            ref virtualGlobalButtonsCommonCounter,
                                                            ref virtualGlobalButtons, ref macroCounter, layer,
                                                            ref slotMacroList,
                                                            controllerProfileInfoCollectionControllerTypes,
                                                            configData.VirtualGamepadType,
                                                            indexController, ref currentMacroStoredIndex,
                                                            ref totalMacroSizeError,
                                                            ref needAdvancedMappingFeature,
                                                            analogTriggersPresent, touchpadIsPresent,
                                                            triggerRumblePresent, gyroOrAccelIsPresent,
                                                            licenseData.IsAdvancedMappingFeatureUnlocked,
                                                            enableRemapMask,
                                                            tagTrc))
                                                    {
                                                        if (!String.IsNullOrEmpty(tagTrc))
                                                        {
                                                            Tracer.TraceWriteTag(tagTrc, "Compile gamepad hardware to virtual gamepad in shift: failed");
                                                        }

                                                        Tracer.TraceWrite(
                                                            "CompileConfigToControllerProfileSlot: shift CompileHwVirtual return false");
                                                    }
                                                }
                                                else if (controllerProfileInfoCollectionControllerTypes
                                                         .IsSonyDS4OrDualSense())
                                                {
                                                    // The shift index is checked against the number of
                                                    // shifts first, so a collection with fewer shifts
                                                    // gives false instead of reading past the list.
                                                    bool isDS4touchpadClickRequired =
                                                        layer - 1 < mainXBBindingCollection.ShiftXBBindingCollections.Count &&
                                                        mainXBBindingCollection.ShiftXBBindingCollections[
                                                                layer - 1].Touchpad1DirectionalGroup
                                                            .TouchpadZoneClickRequired == true;
                                                    if (!CompileOnRealDualshock(ref _jalralia_acg_analog_remap,
                                                            ref controllerProfile,
                                                            ref macroCounter,
                                                            layer,
                                                            ref slotMacroList,
                                                            controllerProfileInfoCollectionControllerTypes,
                                                            indexController,
                                                            isDS4touchpadClickRequired,
                                                            ref currentMacroStoredIndex,
                                                            ref totalMacroSizeError))
                                                    {
                                                        Tracer.TraceWrite(
                                                            "CompileConfigToControllerProfileSlot: shift CompileOnRealDualshock return false");
                                                    }
                                                }

                                                // The settings of a shift are compiled only when the
                                                // collection defines that shift. They are attached
                                                // to the layer change of this layer number, 1 to 4.
                                                if (mainXBBindingCollection.IsAnyAdaptiveTriggerSettingsPresent() &&
                                                    layer - 1 < mainXBBindingCollection.ShiftXBBindingCollections.Count &&
                                                    controllerProfileInfoCollectionControllerTypes
                                                        .IsSonyDualSense())
                                                {
                                                    var adaptiveTriggerSettingsMacroData = CompileAdaptiveTriggerSettingsInShift(indexController,
                                                        controllerProfileInfoCollectionControllerTypes,
                                                        mainXBBindingCollection, layer - 1);
                                                    if (adaptiveTriggerSettingsMacroData is { Length: > 0 })
                                                    {
                                                        if (!ProcessOnLayerChange(indexController, ref controllerProfile, layer,
                                                            adaptiveTriggerSettingsMacroData,
                                                            ref macroCounter, ref totalMacroSizeError, ref slotMacroList,
                                                            ref currentMacroStoredIndex))
                                                        {
                                                            Tracer.TraceWrite(
                                                                $"CompileConfigToControllerProfileSlot: ProcessOnLayerChange failed!");
                                                            return false;
                                                        }
                                                    }
                                                }

                                                // A shift is compiled only when the binding
                                                // collection defines that shift. A missing shift
                                                // leaves the blank remap for that layer.
                                                if (layer - 1 < mainXBBindingCollection.ShiftXBBindingCollections
                                                        .Count)
                                                {
                                                    // CompileGamepadShift gets shift index layer - 1
                                                    // and, unlike the main CompileGamepad, no remap
                                                    // table reference.
                                                    if (!CompileGamepadShift(indexController,
                                                            controllerProfileInfoCollectionId,
                                                            controllerProfileInfoCollectionControllerTypes,
                                                            ref controllerProfile,
                                                            mainXBBindingCollection, configDataAnalyzer,
                                                            ref virtualGlobalButtonsCommonCounter,
                                                            ref virtualGlobalButtons,
                                                            ref macroCounter, layer - 1, ref needMacroFeature,
                                                            ref needRapidFireFeature,
                                                            ref needAdvancedMappingFeature,
                                                            ref totalMacroSizeError, ref slotMacroList,
                                                            ref currentMacroStoredIndex,
                                                            ref hasPowerShellMacros, licenseData,
                                                            analogTriggersPresent,
                                                            triggerRumblePresent, gyroOrAccelIsPresent,
                                                            isJoyconPair,
                                                            ref macroInfo,
                                                            isShiftBindingCollection,
                                                            tagTrc))
                                                    {
                                                        Tracer.TraceWrite(
                                                            "CompileConfigToControllerProfileSlot: CompileGamepadShift failed");

                                                        ConfigData.FreeConfigData(ref configData);
                                                        return false;
                                                    }
                                                }

                                                // In a shift pass, only the remap of the current
                                                // layer is handed to the controller info. The main
                                                // pass already handed over all five layers.
                                                configDataAnalyzer.GetControllerInfo(ref controllerInfos, indexController,
                                                    controllerProfileInfoCollectionId,
                                                    controllerProfileInfoCollectionControllerTypes, indexGamepad, 0, 0).SetRemap(_jalralia_acg_analog_remap[indexController, layer], (LayerType)layer, controllerProfileInfoCollectionControllerTypes);

                                                // indexGamepad advances after every pad with a
                                                // binding collection, whether or not this shift
                                                // existed for it.
                                                indexGamepad++;

                                                // The consumer handling repeats the main pass,
                                                // taking the next controller index for the consumer
                                                // part of the same container.
                                                if (controllerProfileInfoCollectionControllerTypes.IsGamepadWithBuiltInAnyKeypad() &&
                                                    fullControllersList != null &&
                                                    fullControllersList.Exists(x => x.ContainerId == containerId &&
                                                                                    ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, x.Type) == ControllerTypeEnum.Consumer))
                                                {
                                                    indexController++;

                                                    var consumerInfo = fullControllersList.Find(x => x.ContainerId == containerId &&
                                                                                                     ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, x.Type) == ControllerTypeEnum.Consumer);

                                                    if (!String.IsNullOrEmpty(tagTrc))
                                                    {
                                                        Tracer.TraceWriteTag(tagTrc, "");
                                                        Tracer.TraceWriteTag(tagTrc,
                                                            "ControllerType: \"" +
                                                            controllerProfileInfoCollectionControllerTypes.GetDescription() +
                                                            " consumer\"");
                                                        Tracer.TraceWriteTag(tagTrc,
                                                            $"Id: 0x{consumerInfo.Id:X} " + $"/ {consumerInfo.Id}");
                                                    }

                                                    var consumerCollection = new ControllerProfileInfoCollection
                                                    {
                                                        ControllerFamily = ControllerFamily.Keyboard,
                                                        ControllerProfileInfos = new ControllerProfileInfo[1]
                                                    };

                                                    consumerCollection.ControllerProfileInfos[0] = new ControllerProfileInfo
                                                    {
                                                        Id = consumerInfo.Id,
                                                        ControllerType = ControllerTypeEnum.Consumer,
                                                        VendorId = consumerInfo.VendorId,
                                                        ProductId = consumerInfo.ProductId,
                                                        ContainerId = consumerInfo.ContainerId
                                                    };

                                                    if (layer - 1 < mainXBBindingCollection.ShiftXBBindingCollections.Count &&
                                                        !CompilePeripheralShift(ref controllerInfos, indexController,
                                                            indexKeyboard, indexKeyboard,
                                                            consumerCollection,
                                                            ref _jalralia_acg_analog_remap,
                                                            ref controllerProfile,
                                                            mainXBBindingCollection,
                                                            ref virtualGlobalButtonsCommonCounter,
                                                            ref virtualGlobalButtons,
                                                            configDataAnalyzer, ref macroCounter, layer - 1,
                                                            ref needMacroFeature,
                                                            ref needRapidFireFeature,
                                                            ref needAdvancedMappingFeature,
                                                            ref totalMacroSizeError, ref slotMacroList,
                                                            ref currentMacroStoredIndex,
                                                            ref hasPowerShellMacros, licenseData,
                                                            ref needAdvancedMappingFeature,
                                                            ref macroInfo,
                                                            tagTrc))
                                                    {
                                                        Tracer.TraceWrite(
                                                            "CompileConfigToControllerProfileSlot: CompilePeripheralShift failed");
                                                        ConfigData.FreeConfigData(ref configData);
                                                        return false;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // As in the main pass, each non-empty gamepad collection
                                    // advances the controller index once, plus once more for a
                                    // matched consumer.
                                    indexController++;
                                }
                            }

                            if (controllerProfileInfoCollection.ControllerFamily == ControllerFamily.Keyboard ||
                                controllerProfileInfoCollection.ControllerFamily == ControllerFamily.Mouse)
                            {
                                if (controllerProfileInfoCollection.ControllerProfileInfos.Any())
                                {
                                    MainXBBindingCollection tmpMainBindingCollection = null;

                                    if (controllerProfileInfoCollection.ControllerFamily ==
                                        ControllerFamily.Keyboard)
                                    {
                                        if (!String.IsNullOrEmpty(tagTrc))
                                        {
                                            Tracer.TraceWriteTag(tagTrc, "");
                                            Tracer.TraceWriteTag(tagTrc, "--- \"Keyboard Group\" ---");
                                        }

                                        if (configData.IsSubConfigKeyboardExist(indexKeyboard))
                                        {
                                            tmpMainBindingCollection = configData
                                                .FindSubConfigKeyboard(indexKeyboard, false)
                                                ?.MainXBBindingCollection;
                                        }
                                        else if (indexKeyboard > 0 && configData.IsSubConfigKeyboardExist(0))
                                        {
                                            tmpMainBindingCollection = configData
                                                .FindSubConfigKeyboard(0, false)
                                                ?.MainXBBindingCollection;
                                        }
                                    }

                                    if (controllerProfileInfoCollection.ControllerFamily ==
                                        ControllerFamily.Mouse)
                                    {
                                        if (!String.IsNullOrEmpty(tagTrc))
                                        {
                                            Tracer.TraceWriteTag(tagTrc, "");
                                            Tracer.TraceWriteTag(tagTrc, "--- \"Mouse Group\" ---");
                                        }

                                        if (configData.IsSubConfigMouseExist(indexMouse))
                                        {
                                            tmpMainBindingCollection = configData
                                                .FindSubConfigMouse(indexMouse, false)
                                                ?.MainXBBindingCollection;
                                        }
                                        else if (indexMouse > 0 && configData.IsSubConfigMouseExist(0))
                                        {
                                            tmpMainBindingCollection = configData
                                                .FindSubConfigMouse(0, false)
                                                ?.MainXBBindingCollection;
                                        }
                                    }

                                    if (tmpMainBindingCollection != null)
                                    {
                                        // A peripheral shift is compiled only when its collection
                                        // defines that shift. The device counters still advance,
                                        // to keep indices aligned.
                                        if (layer - 1 < tmpMainBindingCollection.ShiftXBBindingCollections.Count)
                                        {
                                            // The shift index layer - 1 selects the peripheral's
                                            // shift collection. A failure frees the config and
                                            // ends the slot compile.
                                            if (!CompilePeripheralShift(ref controllerInfos, indexController,
                                                    indexKeyboard, indexMouse,
                                                    controllerProfileInfoCollection,
                                                    ref _jalralia_acg_analog_remap,
                                                    ref controllerProfile,
                                                    tmpMainBindingCollection,
                                                    ref virtualGlobalButtonsCommonCounter,
                                                    ref virtualGlobalButtons,
                                                    configDataAnalyzer, ref macroCounter, layer - 1,
                                                    ref needMacroFeature,
                                                    ref needRapidFireFeature,
                                                    ref needAdvancedMappingFeature,
                                                    ref totalMacroSizeError, ref slotMacroList,
                                                    ref currentMacroStoredIndex,
                                                    ref hasPowerShellMacros, licenseData,
                                                    ref needAdvancedMappingFeature,
                                                    ref macroInfo,
                                                    tagTrc
                                                ))
                                            {
                                                Tracer.TraceWrite(
                                                    "CompileConfigToControllerProfileSlot: CompilePeripheralShift failed");
                                                ConfigData.FreeConfigData(ref configData);
                                                return false;
                                            }
                                        }

                                        switch (controllerProfileInfoCollection.ControllerFamily)
                                        {
                                            case ControllerFamily.Keyboard:
                                                indexKeyboard += 1;
                                                break;
                                            case ControllerFamily.Mouse:
                                                indexMouse += 1;
                                                break;
                                        }
                                    }

                                    // The index advances by the same count as in the main pass,
                                    // keeping keyboards and mice on the same slots.
                                    indexController += (byte)controllerProfileInfoCollection.ControllerProfileInfos
                                        .Count(x => !x.ControllerType.IsGamepadWithBuiltInAnyMouseOrKeypad());
                                }
                            }
                        }
                    }
                }
            }

            // This branch runs only when a Shield 2015 pad had its trackpad tap or click unmapped,
            // and no controller was hidden.
            if (controllerTypes.Any(x => x == ControllerTypeEnum.Nvidia2015) &&
                isNVidiaShield2015TapAndClickUnmapped &&
                fullControllersList is not null &&
                controllerProfile.HiddenControllersMask == 0)
            {
                // Extra FOD controllers are placed starting at the first slot whose id is 0. When
                // every slot is used, the index stays 0 and the occupied-slot check stops the loop
                // at once.
                int firstInactiveGamepadIndex = 0;

                for (int index = 0; index < controllerIds.Length; index++)
                {
                    if (controllerIds[index] == 0)
                    {
                        firstInactiveGamepadIndex = index;
                        break;
                    }
                }

                // i walks every type slot looking for IsNVidiaShield2015 types. Each match that
                // has a FOD entry in the full list fills one inactive slot.
                for (int i = 0; i < controllerTypes.Length; i++)
                {
                    // The loop stops as soon as the target slot is already taken. This guards
                    // against overwriting a real controller.
                    if (controllerProfile.Id[firstInactiveGamepadIndex] != 0)
                        break;

                    // The pad must also appear in the full controller list by id, since its vendor
                    // and product ids are taken from that entry.
                    if (controllerTypes[i].IsNVidiaShield2015() &&
                        fullControllersList.Exists(x => x.Id == controllerIds[i]))
                    {
                        var nvidia20015 = fullControllersList.Find(x => x.Id == controllerIds[i]);
                        // The FOD entry is matched by vendor and product id. With several pads of
                        // the same model, Find returns the same first FOD entry each time.
                        if (fullControllersList.Exists(x => x.IsFodController &&
                                                            x.VendorId == nvidia20015.VendorId &&
                                                            x.ProductId == nvidia20015.ProductId))
                        {
                            var fodController = fullControllersList.Find(x => x.IsFodController &&
                                   x.VendorId == nvidia20015.VendorId &&
                                   x.ProductId == nvidia20015.ProductId);

                            // The added slot gets the FOD controller's id and physical type, plus
                            // its bit in WriteControllersMask.
                            controllerProfile.Id[firstInactiveGamepadIndex] = fodController.Id;
                            controllerProfile.Type[firstInactiveGamepadIndex] = fodController.Type;
                            controllerProfile.WriteControllersMask |= (ushort)(1 << firstInactiveGamepadIndex);

                            // Bits 0 to 12 of the mouse UnmappedButtons are set, 13 bits in all
                            // (0x1FFF), on the layer 0 remap of the added slot.
                            for (byte i2 = 0; i2 <= 12; i2++)
                            {
                                _jalralia_acg_analog_remap[firstInactiveGamepadIndex, 0].Mouse.UnmappedButtons |= (ushort)(1 << i2);
                            }

                            // Layers 1 to 4 get the same mouse remap as layer 0, so the unmapped
                            // state holds in every shift.
                            for (int i2 = 1; i2 <= 4; i2++)
                            {
                                _jalralia_acg_analog_remap[firstInactiveGamepadIndex, i2].Mouse =
                                    _jalralia_acg_analog_remap[firstInactiveGamepadIndex, 0].Mouse;
                            }

                            // The next matching Shield controller uses the following slot.
                            firstInactiveGamepadIndex++;
                        }
                    }
                }
            }



            // This pass goes over every slot in the caller's arrays, separately from the
            // collection walk. It hands all five layer remaps of each active slot to its
            // controller info, reading the table after all passes and the Shield step.
            for (int index = 0; index < controllerIds.Length; index++)
            {
                // A slot takes part only when it has both a non-zero id and a non-zero physical
                // type.
                if (controllerIds[index] != 0 && controllerTypesInts[index] != 0)
                {
                    // The stored physical type is converted back to the enum, which is then used
                    // both for the gamepad test and for the lookup.
                    ControllerTypeEnum controllerTypeEnum = ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, controllerTypesInts[index]);
                    // Gamepads are hidden here again by slot index. This also covers slots the
                    // per-collection loop did not reach.
                    if (controllerTypeEnum.IsGamepad() && virtualGamepadMapping && hidePhysicalControllerOnVirtualCreation)
                    {
                        // The bit is set only for the same virtual-mapping and hide condition as
                        // in the passes.
                        controllerProfile.HiddenControllersMask |= (ushort)(1 << index);
                    }

                    // FindControllerInfo matches by slot index, id and type.
                    var controllerInfo = configDataAnalyzer.FindControllerInfo((byte)index, controllerIds[index],
                        controllerTypeEnum);

                    if (controllerInfo == null)
                    {
                        Tracer.TraceWrite("CompileConfigToControllerProfileSlot: FindControllerInfo return NULL! "
                                          + $"Index {index} / Id: {controllerIds[index]} " +
                                          $"ControllerType: \"{controllerTypeEnum.GetDescription()}\"");
                        // A slot without a controller info is traced and skipped. Its remaps are
                        // not handed over.
                        continue;
                    }

                    for (int i = 0; i <= 4; i++)
                    {
                        controllerInfo.SetRemap(_jalralia_acg_analog_remap[index, i],
                            (LayerType)i,
                            controllerTypeEnum);
                    }
                }
            }

            // ----------------------------------------------------------------
            // Так... пора добавить слои!
            // ----------------------------------------------------------------
            if (!CompileLayerManager(
                    ref _jalralia_acg_analog_remap,
                    ref controllerProfile,
                    ref macroCounter,
                    ref totalMacroSizeError,
                    ref slotMacroList,
                    ref currentMacroStoredIndex,
                    compileSlotAndModeBroadcast
                ))
            {
                Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileLayerManager failed");
                ConfigData.FreeConfigData(ref configData);
                return false;
            }

            // Any PowerShell macro in the config turns on CheatsEnabled for the whole profile.
            if (hasPowerShellMacros)
            {
                controllerProfile.CheatsEnabled = true;
            }

            Slot tmpSlot;

            // Statistics are gathered only when sendStatistics is set and the slot value
            // round-trips through its name.
            if (sendStatistics && Enum.TryParse(slot.ToString(), out tmpSlot) && tmpSlot == slot)
            {
                bool containsAnalogRemap = false;
                bool containsVirtualMapping = false;
                bool containsZeroSensitivity = false;
                int maskAmount = 0;
                int shortcutAmount = 0;
                int extendedGamepadsCount = 0;

                // The jump-to-shift counts come from the macroInfo filled during compilation.
                int jumpToShiftHold = macroInfo.JumpToShiftHold;
                int jumpToShiftToggle = macroInfo.JumpToShiftToggle;

                foreach (SubConfigData subConfigData in configData)
                {
                    if (subConfigData.IsGamepad)
                    {
                        // Gamepad sub-configs are read in order by their own count, and
                        // sub-configs with no binding collection are skipped.
                        var subConfig = configData.FindSubConfigGamepad(extendedGamepadsCount, false);

                        // When a gamepad sub-config has no binding collection,
                        // extendedGamepadsCount does not advance, so the next gamepad sub-config
                        // asks FindSubConfigGamepad for the same index again.
                        if (subConfig?.MainXBBindingCollection != null)
                        {
                            MainXBBindingCollection mbc = subConfig.MainXBBindingCollection;
                            // The event arguments are filled as follows: HasRumble sets
                            // containsAnalogRemap and HasMouseToStick sets
                            // containsZeroSensitivity. Each flag is OR-ed over all gamepad
                            // sub-configs.
                            containsVirtualMapping |= mbc.HasVirtualMapping;
                            containsAnalogRemap |= mbc.HasRumble;
                            containsZeroSensitivity |= mbc.HasMouseToStick;
                            if (mbc.MaskBindingCollection.Count > 0)
                            {
                                // The shortcut amount reported is the longest mask length over all
                                // gamepads. The mask amount is their total count.
                                int i = mbc.MaskBindingCollection.Max(x => (int)x.MaskLength);
                                // For example, with longest masks of 2 on one gamepad and 3 on
                                // another, shortcutAmount ends at 3, while maskAmount adds up
                                // every mask of both.
                                if (shortcutAmount < i)
                                {
                                    shortcutAmount = i;
                                }
                            }

                            maskAmount += mbc.MaskBindingCollection.Count;

                            extendedGamepadsCount++;
                        }
                    }
                }

                SenderGoogleAnalytics.SendProfileAppliedEvent(isMotionSensorUsed, containsVirtualMapping,
                    isSteamFollow,
                    macroInfo, containsZeroSensitivity, containsAnalogRemap, jumpToShiftHold,
                    jumpToShiftToggle,
                    needMacroFeature, needAdvancedMappingFeature, needRapidFireFeature, virtualTypeName);

                // The Shortcut event is sent only when some mask exists, but ShortcutAmount is
                // always sent, even with 0.
                if (shortcutAmount > 0)
                {
                    SenderGoogleAnalytics.SendProfileAppliedEvent(virtualTypeName, "Shortcut", shortcutAmount);
                }

                SenderGoogleAnalytics.SendProfileAppliedEvent(virtualTypeName, "ShortcutAmount", maskAmount);

                // The external relation is looked up again only to label the statistics event.
                // Bluetooth labels say whether the client is a console.
                if (configData.IsExternal && externalDeviceRelationsCollection != null &&
                    !string.IsNullOrWhiteSpace(gameName) && !string.IsNullOrWhiteSpace(configName))
                {
                    // This lookup uses only the online, non-hidden ids, without the earlier
                    // offline retry. A relation found only with offline ids therefore gives no
                    // external label.
                    var externalDeviceRelation =
                        GetExternalDeviceRelation(externalDeviceRelationsCollection, gameName, configName, filteredControllerIds);

                    ExternalDevice externalDevice = externalDeviceRelation?.ExternalDevice;
                    ExternalClient activeClient = externalDeviceRelation?.ExternalClient;

                    if (externalDevice != null && activeClient != null)
                    {
                        string profileExternalType = "Unknown";

                        if (externalDevice.DeviceType == ExternalDeviceType.GIMX)
                        {
                            // Only GIMX and Bluetooth get a named label. Any other device type is
                            // reported as Unknown.
                            profileExternalType = "GIMX";
                        }
                        else if (externalDevice.DeviceType == ExternalDeviceType.Bluetooth)
                        {
                            profileExternalType = activeClient.IsConsole ? "BT_console" : "BT";
                        }

                        SenderGoogleAnalytics.SendProfileAppliedEvent(virtualTypeName,
                            profileExternalType);
                    }
                }
            }

            if (!String.IsNullOrEmpty(tagTrc))
            {
                Tracer.TraceWriteTag(tagTrc, "");
                Tracer.TraceWriteTag(tagTrc, $"MacroCounter: {macroCounter}");
                Tracer.TraceWriteTag(tagTrc, $"CurrentMacroIndex: {currentMacroStoredIndex}");
                // The trace shows the full table size of 262144 bytes beside the part that user
                // macros may use.
                Tracer.TraceWriteTag(tagTrc,
                    $"MacroTableSize: Total {262144} bytes " +
                    $"/ For User {MaxRewasdMacroTableSize} bytes");
                Tracer.TraceWriteTag(tagTrc, $"VirtualGlobalButtons: {virtualGlobalButtonsCommonCounter}");
                Tracer.TraceWriteTag(tagTrc,
                    $"VirtualGlobalButtons Function Press: {CompileVirtualGlobalDigitalButtonCommonFunctionProcessLength} bytes");
                Tracer.TraceWriteTag(tagTrc,
                    $"VirtualGlobalButtons Function Release: {CompileVirtualGlobalDigitalButtonCommonFunctionReleaseLength} bytes");
                // The mask is shown both in hex and in binary. A mask of 0x5, for example, prints
                // [bits: 101], meaning slots 0 and 2 are hidden.
                Tracer.TraceWriteTag(tagTrc,
                    $"HiddenControllersMask: 0x{controllerProfile.HiddenControllersMask:X} " + "[bits: " +
                    Convert.ToString(controllerProfile.HiddenControllersMask, 2) + "]");
                Tracer.TraceWriteTag(tagTrc, "");
                Tracer.TraceWriteTag(tagTrc, "<<<<<<<<<<<<<<<<<<<<<<<<<<<");
                Tracer.TraceWriteTag(tagTrc, "");
            }

            // The counter may not exceed 0x7FFF, because MaxVirtualButtons is a ushort capped at
            // that value. A larger count fails the whole compile instead of being silently
            // truncated.
            if (virtualGlobalButtonsCommonCounter > 0x7FFF)
            {
                Tracer.TraceWrite("CompileConfigToControllerProfileSlot: error! " +
                                  $"MaxVirtualButtons {virtualGlobalButtonsCommonCounter} > {0x7FFF}");

                ConfigData.FreeConfigData(ref configData);
                // This failure comes after the layer manager has already written into the profile,
                // so the caller gets a partly filled profile with a false result.
                return false;
            }

            // The driver gets one more than the number of virtual buttons used, capped at 0x7FFF.
            // For example, a counter of 10 stores 11. A counter of 0x7FFE gives 0x7FFF, which is
            // not below the cap, so the cap value 0x7FFF is stored; the result is the same number
            // either way.
            controllerProfile.MaxVirtualButtons = (virtualGlobalButtonsCommonCounter + 1) < 0x7FFF
                ? (ushort)(virtualGlobalButtonsCommonCounter + 1)
                : (ushort)0x7FFF;

            // Only the layer 0 remap of each controller goes into the profile's Remap array.
            // Layers 1 to 4 reach the driver only through the SetRemap calls made earlier. Each
            // entry is deep-cloned using that slot's stored physical type, which is converted back
            // to the enum here.
            for (int i = 0; i < controllerProfile.Remap.Length; i++)
            {
                controllerProfile.Remap[i] = _jalralia_acg_analog_remap[i, 0].DeepClone(ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, controllerProfile.Type[i]));
            }

            // This where current slot macro is added to rewasd_controller_profile_t
            byte[] templist = slotMacroList.SelectMany(x => x).ToArray();
            // The blocks are joined in the order the helpers added them. An empty list skips the
            // copy and the slot still succeeds.
            if (templist is {Length: > 0})
            {
                // The traced value is the end offset of the slot's macros in the table, not the
                // block length. An offset of 1000 with 500 bytes prints 1500.
                Tracer.TraceWrite(
                    $"CompileConfigToControllerProfileSlot: Slot macro size {initSlotMacroIndex + templist.Length}");
                // The slot's macros are written at offset initSlotMacroIndex and must end strictly
                // below MaxRewasdMacroTableSize. For example, an offset of 1000 with 500 bytes of
                // macros ends at 1500, which is accepted. A block ending exactly at the table size
                // is rejected, and the slot compile fails.
                if ((initSlotMacroIndex + (uint)templist.Length) < MaxRewasdMacroTableSize)
                {
                    // BlockCopy writes at byte offset initSlotMacroIndex in the Macros array,
                    // leaving the bytes of other slots before that offset untouched.
                    System.Buffer.BlockCopy(templist, 0, controllerProfile.Macros, (int)initSlotMacroIndex,
                        templist.Length);
                }
                else
                {
                    // An oversized block is not copied at all. The slot fails, and the caller sees
                    // false with no error status change.
                    ConfigData.FreeConfigData(ref configData);
                    return false;
                }
            }

            // On success the config data is freed and true is returned with this slot's part of
            // the profile filled in.
            ConfigData.FreeConfigData(ref configData);
            return true;
        }
    }
}
#pragma warning restore CS0162, CS0219
