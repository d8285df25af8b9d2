/*
 * Turns one saved config into the slot data of a REWASD_CONTROLLER_PROFILE. The config file is
 * parsed first. A chain of gate checks can then cancel the apply or queue enable-remap dialogs:
 * empty config, dead-end shifts, unmapped mouse, external device setup, virtual USB hub, old
 * lower-filter driver and the shared-feature notice. The virtual-device fields are set next, and
 * then each controller is compiled for the main layer and for every shift layer. All compile steps
 * share state by reference: VariableOffset, virtualGlobalButtons, the 15-by-layer remap array and
 * the macro bookkeeping. At the end the layer 0 remaps, MaxVirtualButtons and the joined slot
 * macros are written into the profile.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows;

using JalraLia.NET.Common.Localization;
using JalraLia.NET.Common.Utils;
using JalraLia.NET.Common.View.SecondaryWindows;

using BelsaZo;
using Microsoft.Win32;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.ExternalDeviceRelations;
using XBEliteWPF.Infrastructure.ExternalDevices;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Services.Interfaces;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.MacroData;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Compile physical controller profile (unmap xbox paddles, remap joy-con dual mode)
        /// </summary>
        /// <param name="controllerProfile">The Controller Profile Slot that we are going to fill</param>
        /// <param name="macroCounter">Total macro count current (only macro size apply counter, not macro compiler count)</param>
        /// <param name="slot">Slot</param>
        /// <param name="configPath">Config Path</param>
        /// <param name="needMacroFeature">Need Macro Feature</param>
        /// <param name="needAdvancedMappingFeature">Need Advanced Mapping Feature</param>
        /// <param name="needRapidFireFeature">Need Rapid Fire Feature</param>
        /// <param name="needMobileControllerFeature">Need Mobile Controller Feature</param>
        /// <param name="needRadialMenuFeature">Need Radial Menu Feature</param>
        /// <param name="needFeatureAdditionalInfo">Need Feature Additional Info</param>
        /// <param name="totalMacroSizeError">Total Macro Size Error</param>
        /// <param name="slotMacroList">Slot Macro List (refresh it when macros size is limiting)</param>
        /// <param name="initSlotMacroIndex">Init Slot Macro Index for each new slot</param>
        /// <param name="licenseData">License Data</param>
        /// <param name="shouldCancelApply">Should Cancel Apply</param>
        /// <param name="shouldReloadConfig">Should Reload Config</param>
        /// <param name="errorStatus">Set error status if apply will be cancelled</param>
        /// <param name="sendStatistics">(Optional) Send statistics to Google Analytics</param>
        /// <param name="controllerInfos">(Optional) Controller Infos - for GUI</param>
        /// <param name="externalDeviceRelationsCollection">(Optional) External Device Relations Collection - for GUI</param>
        /// <param name="simpleDeviceInfoList">(Optional) Simple Device Info List - for GUI</param>
        /// <param name="duplicateGamepadCollection">(Optional) Duplicate Gamepad Collection - for GUI</param>
        /// <param name="fullControllersList">(Optional) Full Controllers List - to receive additional info</param>
        /// <param name="showGuiMessages">(Optional) Show Gui Messages (false in Remap mode)</param>
        /// <param name="gameName">(Optional) Game Name</param>
        /// <param name="configName">(Optional) Config Name</param>
        /// <param name="enableRemapBundle">(Optional) Enable Remap Bundle</param>
        /// <param name="enableRemapResponse">(Optional) Enable Remap Response</param>
        /// <param name="adaptiveLeftTriggerPresent">(Optional) Adaptive Left Trigger Present</param>
        /// <param name="adaptiveRightTriggerPresent">(Optional) Adaptive Right Trigger Present</param>
        /// <param name="virtualUsbHubPresent">(Optional) Virtual Usb Hub Present</param>
        /// <returns>true - Success / false - Error</returns>
        public static bool CompileConfigToControllerProfileSlot(ref REWASD_CONTROLLER_PROFILE controllerProfile,
            ref uint macroCounter,
            Slot slot,
            string configPath,
            out bool needMacroFeature,
            out bool needAdvancedMappingFeature,
            out bool needRapidFireFeature,
            out bool needMobileControllerFeature,
            out bool needRadialMenuFeature,
            ref string needFeatureAdditionalInfo,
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
            ObservableCollection<ExternalDeviceRelation> externalDeviceRelationsCollection = null,
            List<Tuple<ulong, SimpleDeviceInfo>> simpleDeviceInfoList = null,
            List<Tuple<ulong, uint>> duplicateGamepadCollection = null,
            List<REWASD_CONTROLLER_INFO> fullControllersList = null,
            bool showGuiMessages = true,
            string gameName = "",
            string configName = "",
            EnableRemapBundle enableRemapBundle = null,
            EnableRemapResponse enableRemapResponse = null,
            bool adaptiveLeftTriggerPresent = false,
            bool adaptiveRightTriggerPresent = false,
            bool virtualUsbHubPresent = true,
            KeyValuePair<ulong, uint> physicalControllerForApply = default)
        {
            // Virtual button numbering starts at 1. Every compile step below advances this shared
            // counter by reference.
            uint VariableOffset = 1;
            // The limit must be reset on every call because it is lowered again once the shared
            // functions are placed. Without the reset, each repeated compile would shrink the
            // space left for user macros by another two blocks.
            MaxRewasdMacroTableSize = MaxRewasdMacroTableSizeInitial;

            #region vars
            // Set from the registry later, and only when the config drives a virtual gamepad. It
            // decides whether physical gamepads are hidden behind the virtual one. It also feeds
            // the hardware-mapping test for the shared-feature notice, the analyzer and the final
            // hiding loop. When no virtual gamepad is involved it stays false, and none of those
            // hiding paths apply.
            var steamXboxControllerFilterExist = false;

            // C# requires every out parameter to be assigned before any return, so the status and
            // cancel flags get their defaults before the first return. These defaults are Success,
            // no cancel and no reload. Later branches overwrite only the values their failure
            // needs. For example, a parse error sets ConfigParseError and cancel but leaves
            // shouldReloadConfig false.
            errorStatus = ApplyResultStatus.Success;
            shouldCancelApply = false;
            shouldReloadConfig = false;

            // Passed by reference into the mask, gamepad and peripheral compilers, which record
            // multi-tap, hold and jump-to-shift use in it. In this method it is read only when
            // statistics are sent. At that point JumpToShiftHold and JumpToShiftToggle are taken
            // from it, and the whole object goes into the profile-applied event.
            var multiTapTimeHoldCollection = new MacroInfo();
            // Starts false on each call. Any compile step that receives it by reference can raise
            // it. The final CheatFlags step near the end reads the value left after every compiler
            // has run.
            var isExternalStickyScroll = false;
            // The need-feature flags start false. Steps that receive them by reference can raise
            // them when the config uses a licensed feature. Raising one does not stop the compile
            // here, so the caller gets both the finished profile and the flags, and it can decide
            // what to do about an unlicensed feature.
            needMacroFeature = false;
            needAdvancedMappingFeature = false;
            needRapidFireFeature = false;
            needMobileControllerFeature = false;
            needRadialMenuFeature = false;
            // Passed by reference to every step that adds macro bytes. This method only
            // initialises it and hands it back to the caller. A step that runs out of table space
            // reports this through its false return, which stops the compile here.
            totalMacroSizeError = 0;

            // Shared across all gamepads in the main-layer pass. It is offered as the gyro
            // argument only until one gamepad's gyro has been compiled. The shift-layer pass does
            // not consult it: there each gamepad's own gyroSensorPresent value is passed straight
            // through.
            var isGyroCompiled = false;

            // Read once per call, so every Elite controller in the pass sees the same setting. The
            // value comes from the Config key with default 1, which makes paddle locking on unless
            // the registry turns it off. Only the main-layer pass reads it, when it sets
            // PaddleLockMask bits.
            var paddlesLockOnDisable = Convert.ToBoolean(RegistryHelper.GetValue("Config", "DisablePaddlesOnLocked", 1, false));

            // The tag is only replaced or extended below and never becomes empty. As a result,
            // every later trace block guarded by string.IsNullOrEmpty(logTag) runs on this path.
            // The tag also decides broadcasting: the three built-in config names turn it off, and
            // every other path leaves it on.
            string logTag = " - Apply";
            // Label attached to every statistics event sent from this method. It stays "Unknown"
            // when controllerInfos is null or contains no keyboard, mouse or gamepad collection.
            // The old-driver event and the external device-type event are among those that carry
            // it.
            string jsonFamilyTag = "Unknown";

            // Without controller infos, all 15 entries default to Unknown type and id 0.
            var controllerTypes = controllerInfos != null ? controllerInfos.GetControllerTypes(false, fullControllersList) : new ControllerTypeEnum[15];

            // Physical type codes for the 15 entries. They are compared with
            // physicalControllerForApply.Value in the apply-to-physical search and tested against
            // 0 in the final hiding loop. Both places pair them with controllerIds by index, so
            // the code checks that the lengths match before using them together.
            var physicalControllerTypes = controllerTypes.ConvertEnumsToPhysicalTypes();

            // These unfiltered ids keep hidden controllers. They are used wherever the position in
            // the 15-entry layout matters: the apply-to-physical search, the free-entry search,
            // the final hiding and remap loop, and the shared-feature check. With no controller
            // infos, all entries are 0, and the final loop skips every entry.
            var controllerIds = controllerInfos != null ? controllerInfos.GetControllerIds(false, fullControllersList) : new ulong[15];
            // Hidden controllers are worked out only from a non-empty fullControllersList. When
            // that list is null or empty, an empty list is passed to the filters below, so every
            // id is kept.
            var hiddenControllersList = fullControllersList?.Count > 0 ? reWASDCommon.Utils.UtilsCommon.GetHiddenControllers(fullControllersList) : new List<REWASD_CONTROLLER_INFO>();

            // The filtered ids are used only to look up the external device relation. They are
            // used here for the compile and again when statistics report the external device type.
            // Both lookups see the same filtered ids, so they find the same relation for a given
            // game and config name.
            var controllerIdsFiltered = reWASDCommon.Utils.UtilsCommon.FilterControllersIdsWithHiddenControllers(controllerIds, controllerTypes, hiddenControllersList);

            // A SwitchGoInternal controller requires the mobile-controller license. Only the flag
            // is set here; the apply goes on.
            if (!licenseData.IsMobileControllerFeatureUnlocked)
            {
                if (controllerTypes.Any(x => x == ControllerTypeEnum.SwitchGoInternal))
                {
                    needMobileControllerFeature = true;
                }
            }

            // controllerInfos is passed by reference, so every later pass uses whatever
            // IsJoyconPair leaves in it. The parsed flag is computed once and handed unchanged to
            // both CompileGamepad and CompileGamepadShift, so the main layer and every shift layer
            // treat joy-con pairs the same way.
            var isJoyconPairParsed = IsJoyconPair(ref controllerInfos);
            #endregion

            #region Process Controller Infos
            //Calculate Controllers
            if (controllerInfos != null)
            {
                // The counts are per collection, not per device inside a collection. Some
                // examples: one gamepad collection plus one mouse collection gives keyboard 0,
                // mouse 1 and gamepad 1, with a sum of 2, so the tag is Composite. A single
                // keyboard collection gives Keyboard. Two gamepad collections also give Composite.
                var keyboardFamilyControllerCollectionCount = controllerInfos.Count(x => x.ControllerFamily == ControllerFamily.Keyboard);
                var mouseFamilyControllerCollectionCount = controllerInfos.Count(x => x.ControllerFamily == ControllerFamily.Mouse);
                var gamepadFamilyControllerCollectionCount = controllerInfos.Count(x => x.ControllerFamily == ControllerFamily.Gamepad);
                // Two or more input families, or two devices of one family, make the tag
                // Composite. A single device gives its own family, and no devices leave "Unknown".
                if (keyboardFamilyControllerCollectionCount > 1 || mouseFamilyControllerCollectionCount > 1 || gamepadFamilyControllerCollectionCount > 1 || keyboardFamilyControllerCollectionCount + mouseFamilyControllerCollectionCount + gamepadFamilyControllerCollectionCount >= 2) // need >= 2 input (gamepad, keyboard or mouse)
                {
                    jsonFamilyTag = ControllerFamily.Composite.ToString();
                }
                else if (keyboardFamilyControllerCollectionCount == 1)
                {
                    jsonFamilyTag = ControllerFamily.Keyboard.ToString();
                }
                else if (mouseFamilyControllerCollectionCount == 1)
                {
                    jsonFamilyTag = ControllerFamily.Mouse.ToString();
                }
                else if (gamepadFamilyControllerCollectionCount == 1)
                {
                    jsonFamilyTag = ControllerFamily.Gamepad.ToString();
                }
            }

            // For "LizardMode.rewasd" this tag stays in place, because the else branch below finds
            // no directory and leaves logTag unchanged.
            if (!string.IsNullOrEmpty(configPath) && configPath == "LizardMode.rewasd")
            {
                logTag = "LizardMode";
            }

            if (!string.IsNullOrEmpty(configPath) && configPath == "SteamDeckLizardMode.rewasd")
            {
                logTag = "SteamDeckLizardMode";
            }
            else if (configPath == "Default.rewasd")
            {
                // The comparisons here are exact and case-sensitive. A full path that ends in
                // Default.rewasd does not match and falls into the directory-based branch below. A
                // null configPath skips both names and reaches that branch too.
                logTag = "DefaultConfig";
            }
            else
            {
                // The tag gets the game and config names when the path ends in
                // ...\<game>\Controller\<config>.rewasd. For example,
                // C:\Configs\Racing\Controller\Drive.rewasd gives " - Apply [Racing - Drive]".
                var configDirectory = Path.GetDirectoryName(configPath);
                // Only paths ending in .rewasd that have a directory part can extend the tag. For
                // example, a bare file name gets an empty directory and keeps " - Apply" as it is.
                // The extension is removed before splitting, so the last part is the config name
                // without ".rewasd".
                if (configPath.EndsWith(".rewasd") && !string.IsNullOrEmpty(configDirectory))
                {
                    var configNameDir = Path.Combine(configDirectory, Path.GetFileNameWithoutExtension(configPath));
                    if (!string.IsNullOrEmpty(configNameDir))
                    {
                        // The split uses only backslashes, so a path written with forward slashes
                        // becomes a single part and never matches the game/Controller/config
                        // pattern.
                        var dirArr = configNameDir.Split('\\');
                        // At least four parts are required. For example,
                        // C:\Configs\Racing\Controller\Drive gives five parts: C:, Configs,
                        // Racing, Controller and Drive. The pattern then reads Racing from three
                        // from the end, Controller from two from the end, and Drive from the last
                        // part. C:\Racing\Controller\Drive gives four parts and still matches.
                        if (dirArr.Length > 3)
                        {
                            // The check for "Controller" is case-sensitive, so a folder named
                            // "controller" leaves the tag without the game and config names.
                            if (!string.IsNullOrEmpty(dirArr[dirArr.Length - 1]) && !string.IsNullOrEmpty(dirArr[dirArr.Length - 3]) && dirArr[dirArr.Length - 2] == "Controller")
                            {
                                logTag += $" [{dirArr[dirArr.Length - 3]} - {dirArr[dirArr.Length - 1]}]";
                            }
                        }
                    }
                }
            }

            // Created fresh on each call, before the first return, because it is an out parameter.
            // On a failed return the caller gets whatever macros were appended up to that point.
            // On success the list is joined and copied into the table at the end.
            slotMacroList = new List<byte[]>();

            // Starts at the caller's per-slot start offset. It is passed by reference to every
            // step that adds macros, so each step sees the position left by the step before it.
            // The final value is traced along with the macro count.
            uint currentMacroIndex = initSlotMacroIndex;
            #endregion

            #region Parse Config File and Set configData
            // ParseConfigFile fills this object. It is released through ConfigData.FreeConfigData
            // on successful completion and on several of the failure returns below.
            var configData = XBEliteWPF.Utils.XBUtilModel.XBUtils.CreateConfigData(false);
            // Stays false unless virtual gamepad mapping or the virtual XInput type is on. It also
            // requires both hiding registry settings to be enabled on a new enough system. It is
            // passed on to hiding, the analyzer and the compilers.
            var hidePhysicalGamepadExist = false;
            // Becomes true either when virtual mapping runs with physical hiding on, or when a
            // gamepad sub-config has hardware mapping. Only the shared-feature notice block reads
            // it.
            var hasHardwareMappingExist = false;
            var hasVirtualMappingExist = false;
            // hasShiftExist and isAnyWheelExist are filled by CompileVirtualGlobalButtons through
            // ref. They are reported with the profile-applied statistics event.
            var hasShiftExist = false;
            var isAnyWheelExist = false;
            var globalHardwareMappingExist = false;
            // Raised in the main-layer gamepad pass when an IsNVidiaShield2015 controller has an
            // unmapped trackpad tap or click. It is one of the conditions for the extra keyboard
            // entry added after the radial menu.
            var nvidiaShieldRemapRequired = false;

            // A non-null bundle switches the method to enable-remap mode. Instead of showing GUI
            // prompts, it queues dialogs on enableRemapResponse and cancels. Each check compares
            // the bundle's UserActions with its own action, so a re-run that carries the matching
            // answer gets past that check and stops at the next one, if any.
            var enableRemapInUse = enableRemapBundle != null;
            // Creating a response when the caller passed none lets every dialog branch below add
            // to it without a null check. The caller only sees this local instance if it supplied
            // its own response.
            if (enableRemapInUse && enableRemapResponse == null)
            {
                enableRemapResponse = new EnableRemapResponse();
            }

            if (!string.IsNullOrEmpty(logTag))
            {
                // Opening marker of the per-apply trace block. It is followed by the config path
                // and the build string. The matching closing marker is written in the summary near
                // the end, but only when the compile gets that far.
                Tracer.TraceWriteTag(logTag, ">>>>>>>>>>>>>>>>>>>>>>>>>>>");
                Tracer.TraceWriteTag(logTag, $"Config path: \"{configPath}\"");
                Tracer.TraceWriteTag(logTag, "reWASD version: 7.1.0.8668");
            }

            // ParseConfigFile fills this. Its IsMappingExist, IsUserCommandExist and IsMaskExist
            // flags later choose the HID priority. When all three are false the priority drops
            // from 32 to 2 for external output or 1 for local output, in both the main and shift
            // passes.
            var jsonInfo = new JsonInfo();

            // On a parse failure, configData is freed and the status becomes ConfigParseError. The
            // caller is also told to cancel.
            if (!ParseConfigFile(configPath, configData, out bool isConfigNotEmpty, jsonInfo, showGuiMessages))
            {
                if (!string.IsNullOrEmpty(logTag))
                {
                    Tracer.TraceWriteTag(logTag, "ParseConfigFile failed");
                }
                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: ParseConfigFile failed");
                // Freed here because no later step runs on this path.
                ConfigData.FreeConfigData(ref configData);
                // Only this failure uses ConfigParseError. Most later failures return false and
                // leave errorStatus at Success, unless they set their own status, such as
                // ExternalDeviceInvalidParameter or InvalidSlotConfig.
                errorStatus = ApplyResultStatus.ConfigParseError;
                shouldCancelApply = true;

                return false;
            }
            #endregion

            #region Create VirtualGlobalFunctionProcess and VirtualGlobalFunctionRelease macros
            // The number of layers: layer 0 is the main layer and layers 1 and up are shifts. It
            // sizes the remap array, the two shared functions and the VirtualGlobalButtons object.
            // It also bounds the main compile loop and the per-controller remap registration.
            int layersCount = configData.LayersCount;
            // Read once so that it can be traced and later used as one of the four conditions for
            // compiling the radial menu.
            bool jumpToRadialMenuExist = configData.IsJumpToRadialMenuExist();

            // Both shared functions are built only from the layer count. Their lengths decide how
            // far below the top of the table the user macro limit ends up.
            byte[] virtualGlobalMacroProcess = CompileVirtualGlobalDigitalButtonCommonFunctionProcess(layersCount);
            var virtualGlobalMacroProcessLength = virtualGlobalMacroProcess.Length;
            byte[] virtualGlobalMacroRelease = CompileVirtualGlobalDigitalButtonCommonFunctionRelease(layersCount);
            var virtualGlobalMacroReleaseLength = virtualGlobalMacroRelease.Length;
            // The two shared button functions are packed at the top of the macro table, each
            // followed by one spare byte. With a 262144-byte table (the size the trace reports), a
            // 40-byte process block and a 30-byte release block, process starts at 262144 - 40 - 1
            // = 262103 and release starts at 262103 - 30 - 1 = 262072.
            var macroProcessStartIndex = (int)MaxRewasdMacroTableSize - virtualGlobalMacroProcessLength - 1;
            var macroReleaseStartIndex = macroProcessStartIndex - virtualGlobalMacroReleaseLength - 1;
            // Buffer.BlockCopy throws ArgumentException when the destination range runs past the
            // array. This means controllerProfile.Macros must be at least
            // MaxRewasdMacroTableSizeInitial bytes long, or this copy fails before any compiling
            // starts.
            Buffer.BlockCopy(virtualGlobalMacroProcess, 0, controllerProfile.Macros, macroProcessStartIndex, virtualGlobalMacroProcessLength);
            Buffer.BlockCopy(virtualGlobalMacroRelease, 0, controllerProfile.Macros, macroReleaseStartIndex, virtualGlobalMacroReleaseLength);
            // This lowers the user limit to just below the release block: 262071 in the example
            // above. Slot macros are later copied only if they end below this value, so they can
            // never overwrite the two shared functions.
            MaxRewasdMacroTableSize = macroReleaseStartIndex - 1;
            #endregion

            #region create VirtualGlobalButtons VCalculationsVariablePart structure
            // Passed by reference, together with VariableOffset, to the analyzer, the mask
            // compilers, every gamepad and peripheral compiler, and the radial menu. Every step
            // therefore works on the same button set, which starts from the layer count.
            var virtualGlobalButtons = new VirtualGlobalButtons(layersCount);
            // Passed by reference to CompileVirtualGlobalButtons and then to CompileLayerManager,
            // the only two calls in this method that receive it. It must therefore be filled
            // before the layer manager runs.
            var radialMenuVirtualGlobalButtons = new RadialMenuVirtualGlobalButtons();
            // Filled by CompileRadialMenuSectorMappings and then read by
            // CompileRadialMenuApplyManager. It stays empty when the radial menu block is skipped.
            var radialMenuSectorInfoCollection = new List<RadialMenuSectorInfo>();

            // Each of the 15 controllers gets a blank remap for every layer, so layers that
            // nothing writes to stay blank.
            var jalraLiaKernelRemapArray = GeneratorUtils.CreateInitialized2DimensionalArray<JALRALIA_KERNEL_REMAP>(15, layersCount);
            // 15 is the fixed number of controller entries. It matches the 15-entry id and type
            // arrays above and the index bound in the layer loops. Each layer of each entry gets
            // its own CreateBlankInstance result.
            for (var unit = 0; unit < 15; unit++)
            {
                for (var remapLayer = 0; remapLayer < layersCount; remapLayer++)
                {
                    jalraLiaKernelRemapArray[unit, remapLayer] = JALRALIA_KERNEL_REMAP.CreateBlankInstance();
                }
            }
            #endregion
            #region Enable Remap

            // An empty config is never applied through enable-remap. The notice is queued once,
            // and re-calling is turned off.
            if (enableRemapInUse && !isConfigNotEmpty)
            {
                #region EnableRemap: Config Is Empty
                // UserActions holds the answers the user has already given. If ConfigIsEmpty is
                // among them, the notice has been seen and is not queued again, but the apply is
                // still cancelled below.
                if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.ConfigIsEmpty))
                {
                    var enableRemapResponseDialog = new EnableRemapResponseDialog()
                    {
                        Message = DTLocalization.GetString(12209), //The Config is Empty. Virtual Gamepad is configured to mirror all the original controls. Do you want to continue?
                    };
                    enableRemapResponseDialog.AddButton(new EnableRemapResponseButton
                    {
                        Text = DTLocalization.GetString(5004), //OK
                        ButtonAction = EnableRemapButtonAction.ConfigIsEmpty,
                    }, enableRemapBundle.IsUI);
                    enableRemapResponse.AddDialog(enableRemapResponseDialog);
                }
                #endregion

                // Unlike the dead-end and shared-feature checks, no answer in UserActions lets an
                // empty config through. When enable-remap is in use, this branch returns false
                // every time the config is empty.
                enableRemapResponse.DontReCallEnableRemap = true;
                shouldCancelApply = true;
                return false;
            }
            #endregion

            // Only user configs broadcast the slot and mode. The three built-in logTag values turn
            // broadcasting off.
            bool broadcast = logTag != "LizardMode" && logTag != "SteamDeckLizardMode" && logTag != "DefaultConfig";
            if (!string.IsNullOrEmpty(logTag))
            {
                Tracer.TraceWriteTag(logTag, "ParseConfigFile return success");
                Tracer.TraceWriteTag(logTag, $"CompileSlotAndModeBroadcast: {broadcast}");
            }

            Tracer.TraceWrite($"CompileSlotAndModeBroadcast: {broadcast}");

            #region Dead-End Shift Check
            // Computed whether or not enable-remap is in use, but only acted on in enable-remap
            // mode. In GUI mode, dead-end shifts do not stop the compile.
            var deadEndShifts = configData.GetDeadEndShifts();
            // Shifts with no way back are reported only through enable-remap. The sorted button
            // list keeps the message stable, for example "A, B".
            if (enableRemapInUse && deadEndShifts.Count > 0)
            {
                #region EnableRemap: Jump Resolver
                // Until the user picks JumpToLayerDeadEnd, the apply is cancelled. After that, the
                // dead ends are accepted.
                if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.JumpToLayerDeadEnd))
                {
                    string deadEndButtons = "";
                    deadEndShifts.Sort();
                    foreach (var btn in deadEndShifts)
                    {
                        if (!string.IsNullOrEmpty(deadEndButtons))
                        {
                            deadEndButtons += ", ";
                        }
                        deadEndButtons += btn.ToString();
                    }

                    var enableRemapResponseDialog = new EnableRemapResponseDialog()
                    {
                        Message = DTLocalization.GetString(12423).Replace("{0}", deadEndButtons)
                    };

                    // Only JumpToLayerDeadEnd, on this first button, satisfies the check above on
                    // a re-run. The second button maps to NoAction, which the check never accepts,
                    // so picking it leaves the apply cancelled.
                    enableRemapResponseDialog.AddButton(new EnableRemapResponseButton()
                    {
                        Text = DTLocalization.GetString(11824), //Fix The Shifts
                        ButtonAction = EnableRemapButtonAction.JumpToLayerDeadEnd,
                    }, true);

                    enableRemapResponseDialog.AddButton(new EnableRemapResponseButton()
                    {
                        Text = DTLocalization.GetString(11584), //Do Nothing
                        ButtonAction = EnableRemapButtonAction.NoAction,
                    }, false);
                    enableRemapResponse.AddDialog(enableRemapResponseDialog);

                    // No errorStatus is set here, so the caller gets Success together with
                    // shouldCancelApply true and the queued dialog.
                    shouldCancelApply = true;
                    return false;
                }
                #endregion
            }
            #endregion

            #region TryShowUnmappedMouseWarning
            // The unmapped-mouse warning applies only to configs that contain both a gamepad and a
            // mouse.
            if ((showGuiMessages || enableRemapInUse) && controllerInfos != null)
            {
                if (controllerInfos.Any(x => x.ControllerFamily == ControllerFamily.Gamepad))
                {
                    if (controllerInfos.Any(x => x.ControllerFamily == ControllerFamily.Mouse))
                    {
                        // The helper overwrites shouldCancelApply and shouldReloadConfig through
                        // out parameters, replacing the defaults set at the top. Only a cancel
                        // stops the compile here. A reload request is passed back to the caller
                        // while the compile goes on.
                        TryShowUnmappedMouseWarning(configPath, configData, licenseData, logTag, out shouldCancelApply, out shouldReloadConfig, showGuiMessages, enableRemapBundle, enableRemapResponse);
                        if (shouldCancelApply)
                        {
                            Tracer.TraceWrite("TryShowUnmappedMouseWarning return shouldCancelApply");
                            return false;
                        }
                    }
                }
            }
            #endregion

            #region Create filtered list
            // Gates the whole virtual-device block below. That block covers external output,
            // VirtualType, the USB hub check, apply-to-physical and stick squareness. Without this
            // flag, this method sets no nonzero VirtualType.
            var virtualGamepadMappingIsPresent = configData.IsVirtualGamepadMappingPresent();
            // Stays false unless virtual mapping is present, output is local, a nonzero id and
            // type were requested, and the search below finds a matching entry.
            var applyToPhysicalAvailable = false;
            // 0x8000 means no controller was chosen for apply-to-physical. It stays at this value
            // unless a controller whose id and physical type both match is found. The analyzer
            // also receives 0x8000 whenever apply-to-physical is off.
            uint applyToPhysicalBitmask = 0x8000;
            #endregion

            #region refresh states
            // Both hide settings are read only when the config drives a virtual gamepad in some
            // way; otherwise both stay false. The exclusive hide (default 0) also requires the
            // plain hide (default 1) and Windows 10 or later.
            if (virtualGamepadMappingIsPresent || configData.Any(x => x.VirtualXinputGamepadTypeIsOn))
            {
                // Read with default 1, so hiding is on unless the registry turns it off. It is
                // read only inside this virtual-gamepad branch.
                steamXboxControllerFilterExist = Convert.ToBoolean(RegistryHelper.GetValue("Config", "HidePhysicalControllerOnVirtualCreation", 1, false));
                hidePhysicalGamepadExist = Convert.ToBoolean(RegistryHelper.GetValue("Config", "HidePhysicalXboxOneOrEliteControllerOnVirtualCreation", 0, false));

                if (!steamXboxControllerFilterExist || !Utils.UtilsNative.IsWindows10OrHigher())
                {
                    hidePhysicalGamepadExist = false;
                }
            }

            #endregion

            #region Check Controller ExternalDeviceRelations & GuardedAuthControllerId
            var isExternal = false;
            if (virtualGamepadMappingIsPresent)
            {
                // CheatFlags value 2 is set whenever the config has virtual gamepad mapping,
                // whether the output is external or local. Value 1 may be added near the end for
                // sticky scroll, so both can be present together.
                controllerProfile.CheatFlags |= 2;

                // Starts from the config's own flag, and each failed check below clears it.
                // configData.IsExternal keeps the original value, so the two are compared after
                // validation to decide whether the apply stops.
                isExternal = configData.IsExternal;
                ExternalDeviceRelation currentExternalDeviceRelation = null;

                ExternalDevice externalDevice = null;

                // 0 means no client MAC. Bluetooth and ESP32 outputs fail validation while it
                // stays 0. Other device types ignore it.
                ulong remoteBthAddr = 0x00;

                // 0 means no auth controller. It is written to AuthControllerId for every external
                // output. External XboxOneBT over GIMX or ESP32-S2 requires it to be nonzero.
                ulong authId = 0;

                // The lookup needs a relation collection, a game name and a config name. If any is
                // missing, the relation stays null. For a config marked external, that leaves
                // externalDevice null, which fails validation with ExternalDeviceInvalidParameter.
                if (isExternal && externalDeviceRelationsCollection != null &&
                    !string.IsNullOrEmpty(gameName) && !string.IsNullOrEmpty(configName))
                {
                    // The relation is first looked up with the ids of connected controllers. If
                    // that fails, it is looked up again with the device id lists (the true
                    // argument), which the trace describes as including offline controllers.
                    currentExternalDeviceRelation = GetExternalDeviceRelation(externalDeviceRelationsCollection, gameName, configName, controllerIdsFiltered);
                    if (currentExternalDeviceRelation == null)
                    {
                        // Entries equal to ulong.MaxValue are left out of the trace. The rest are
                        // listed as "0x1A / 0x2B / ".
                        var controllerIdsHexWhere = string.Join(", ", controllerIdsFiltered.Where(x => x != ulong.MaxValue).ToList().Aggregate("", (current, curControllerId) => current + $"0x{curControllerId:X} / "));

                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: ------");
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: Error! Can't find relations:");
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: GameName: {gameName}");
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: ConfigName: {configName}");
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: ControllerIds: {controllerIdsHexWhere}");
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: ------");

                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: try get relation with offline controllers");
                        // The second attempt rebuilds both ids and types with true, then applies
                        // the same hidden-controller filter. Hidden devices are therefore left out
                        // of both lookups.
                        var controllerIdsDevice = controllerInfos != null ? controllerInfos.GetControllerIds(true, fullControllersList) : new ulong[15];
                        var controllerTypesDevice = controllerInfos != null ? controllerInfos.GetControllerTypes(true, fullControllersList) : new ControllerTypeEnum[15];
                        var controllerIdsFilteredDevice = reWASDCommon.Utils.UtilsCommon.FilterControllersIdsWithHiddenControllers(controllerIdsDevice, controllerTypesDevice, hiddenControllersList);

                        currentExternalDeviceRelation = GetExternalDeviceRelation(externalDeviceRelationsCollection, gameName, configName, controllerIdsFilteredDevice);
                        if (currentExternalDeviceRelation == null)
                        {
                            var controllerIdsHexDeviceWhere = string.Join(", ", controllerIdsFilteredDevice.Where(x => x != ulong.MaxValue).ToList().Aggregate("", (current, curControllerId) => current + $"0x{curControllerId:X} / "));
                            Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: ------");
                            Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: Error! Can't find relations:");
                            Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: ControllerIds: {controllerIdsHexDeviceWhere}");
                            Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: ------");
                        }
                    }
                }

                // The client MAC and auth id are taken only when they are set, so 0 still means
                // "not set" for the checks below.
                if (currentExternalDeviceRelation != null)
                {
                    // The device is taken even when client or auth data are missing. The checks
                    // below decide, per device type, whether what is present is enough.
                    externalDevice = currentExternalDeviceRelation.ExternalDevice;

                    if (currentExternalDeviceRelation.ExternalClient != null && currentExternalDeviceRelation.ExternalClient.MacAddress != 0)
                    {
                        remoteBthAddr = currentExternalDeviceRelation.ExternalClient.MacAddress;
                    }

                    if (currentExternalDeviceRelation.AuthGamepad != null && !string.IsNullOrEmpty(currentExternalDeviceRelation.AuthGamepad.ID))
                    {
                        // An auth controller id is only taken for DS4 and XboxOneBT virtual types;
                        // for other types authId stays 0. Convert.ToUInt64 throws FormatException
                        // when the stored ID is not a decimal number.
                        if (configData.VirtualGamepadType == VirtualGamepadType.SonyDualshock4 || configData.VirtualGamepadType == VirtualGamepadType.XboxOneBT)
                        {
                            authId = Convert.ToUInt64(currentExternalDeviceRelation.AuthGamepad.ID);
                        }
                    }
                }

                if (isExternal)
                {
                    if (externalDevice == null)
                    {
                        // With no device at all, none of the type-specific checks can run, so this
                        // is the only error recorded for this case.
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: Error! ExternalDevice is NULL");
                        isExternal = false;
                        errorStatus = ApplyResultStatus.ExternalDeviceInvalidParameter;
                    }
                    else
                    {
                        // Both device types later copy remoteBthAddr into RemoteBthAddr, so a zero
                        // address is rejected here rather than written into the profile.
                        if (externalDevice.DeviceType == ExternalDeviceType.Bluetooth || externalDevice.DeviceType == ExternalDeviceType.ESP32)
                        {
                            if (remoteBthAddr == 0)
                            {
                                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: Bluetooth: Error! RemoteBthAddr is 0");

                                isExternal = false;
                                errorStatus = ApplyResultStatus.ExternalDeviceInvalidParameter;
                            }
                        }

                        // External XboxOne output through GIMX or ESP32-S2 needs an auth
                        // controller. Without one, isExternal is cleared and the apply stops.
                        if ((externalDevice.DeviceType == ExternalDeviceType.GIMX || externalDevice.DeviceType == ExternalDeviceType.ESP32S2) && configData.VirtualGamepadType == VirtualGamepadType.XboxOneBT)
                        {
                            // authId can only be nonzero for DS4 or XboxOneBT output. For
                            // XboxOneBT it also needs an auth gamepad with an ID in the relation.
                            if (authId == 0)
                            {
                                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: Error! GamepadAuth is not selected for External XboxOne (GIMX / ESP32-S2)");

                                isExternal = false;
                                errorStatus = ApplyResultStatus.ExternalDeviceInvalidParameter;
                            }
                        }

                        // These checks run for any device type whose authId is nonzero. A missing
                        // simpleDeviceInfoList skips both the online check and the
                        // exclusive-access check, so an offline or restricted auth controller
                        // passes without a list.
                        if (authId != 0)
                        {
                            // The online check runs only when a device list is supplied. Without a
                            // list, the auth controller is assumed to be present.
                            if (simpleDeviceInfoList != null && !simpleDeviceInfoList.Exists(x => x.Item1 == authId))
                            {
                                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: Error! GamepadAuth is offline now");

                                isExternal = false;
                                errorStatus = ApplyResultStatus.ExternalDeviceInvalidParameter;
                            }

                            if (configData.VirtualGamepadType == VirtualGamepadType.XboxOneBT)
                            {
                                // An auth controller whose type appears in
                                // GamepadXboxWithoutExclusiveAccess is rejected unless an entry
                                // for the same id passes the AnyButNot test.
                                if (simpleDeviceInfoList != null && simpleDeviceInfoList.Exists(x => x.Item1 == authId && EnumExtensions.REWASD_CONTROLLER.GamepadXboxWithoutExclusiveAccess.Contains(x.Item2.Type)))
                                {
                                    if (!simpleDeviceInfoList.Exists(x => x.Item1 == authId && !EnumExtensions.REWASD_CONTROLLER.GamepadXboxWithoutExclusiveAccess.AnyButNot(x.Item2.Type)))
                                    {
                                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: Error! Xbox GamepadAuth without ExclusiveAccess flag");

                                        isExternal = false;
                                        errorStatus = ApplyResultStatus.ExternalDeviceInvalidParameter;
                                    }
                                }
                            }
                        }

                        // The console-target check applies only to Bluetooth. ESP32 clients that
                        // are consoles are not tested for this feature, although they still get
                        // the console flag after the switch.
                        if (externalDevice.DeviceType == ExternalDeviceType.Bluetooth && currentExternalDeviceRelation != null && currentExternalDeviceRelation.ExternalClient?.IsConsole == true)
                        {
                            if (Utils.BluetoothUtils.IsLmpSecureSimpleParingIsNotPresent())
                            {
                                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: Bluetooth: Error! LMP \"Secure Simple Paring\" is required for Console target");

                                isExternal = false;
                                errorStatus = ApplyResultStatus.ExternalDeviceInvalidParameter;
                            }
                        }

                        if (externalDevice.DeviceType == ExternalDeviceType.GIMX || externalDevice.DeviceType == ExternalDeviceType.ESP32 || externalDevice.DeviceType == ExternalDeviceType.ESP32S2)
                        {
                            // The trace names this 16-character limit
                            // REWASD_MAX_COM_PORT_NAME_LENGTH. The port-name copy loops below are
                            // bounded only by the string length, so they depend on this check
                            // having passed.
                            if (externalDevice.SerialPort.Length > 16)
                            {
                                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: Error! SerialPort length > REWASD_MAX_COM_PORT_NAME_LENGTH");

                                isExternal = false;
                                errorStatus = ApplyResultStatus.ExternalDeviceInvalidParameter;
                            }
                        }
                    }
                }

                // Every external check above clears isExternal and sets
                // ExternalDeviceInvalidParameter but keeps going, so all failures get traced. Any
                // single failure ends the apply here. A config marked external never falls back to
                // a local virtual gamepad.
                if (configData.IsExternal && !isExternal)
                {
                    #region Enable Remap
                    if (errorStatus == ApplyResultStatus.ExternalDeviceInvalidParameter)
                    {
                        // For an enable-remap request that does not come from the UI, an OK dialog
                        // is queued once and further re-calls are stopped. This path returns false
                        // even after the user has acknowledged it.
                        if (enableRemapInUse && !enableRemapBundle.IsUI)
                        {
                            #region EnableRemap: Error!
                            if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.ExternalDeviceError))
                            {
                                var enableRemapResponseDialog = new EnableRemapResponseDialog()
                                {
                                    Message = DTLocalization.GetString(12276), //Can't Apply External Config. Target Device is not Selected.
                                };
                                enableRemapResponseDialog.AddButton(new EnableRemapResponseButton
                                {
                                    Text = DTLocalization.GetString(5004), //OK
                                    ButtonAction = EnableRemapButtonAction.ExternalDeviceError,
                                }, enableRemapBundle.IsUI);
                                enableRemapResponse.AddDialog(enableRemapResponseDialog);
                            }
                            #endregion

                            enableRemapResponse.DontReCallEnableRemap = true;
                        }

                        shouldCancelApply = true;
                    }

                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: exit with error!");
                    return false;
                    #endregion
                }
                else if (isExternal)
                {
                    // Written for every external device type. It is 0 when no auth controller was
                    // chosen, for example for a Bluetooth DS4 without an auth gamepad.
                    controllerProfile.AuthControllerId = authId;
                    Tracer.TraceWriteTag(logTag, $"ApplyToExternalDevice: {isExternal}");
                    // Each branch fills only the fields its transport uses. Bluetooth sets the
                    // address and flags. GIMX sets the baud rate and port. ESP32 sets all of these
                    // plus the CH340 flag. ESP32-S2 sets the port, flags and CH340 flag.
                    switch (externalDevice.DeviceType)
                    {
                        case ExternalDeviceType.Bluetooth:
                            controllerProfile.RemoteBthAddr = remoteBthAddr;
                            // Bluetooth output gets VirtualFlags 11. The console bit 64 may be
                            // ORed in after the switch for console clients, giving 75.
                            controllerProfile.VirtualFlags = 11;
                            break;
                        case ExternalDeviceType.GIMX:
                            #region GIMX
                            {
                                // The port name is upper-cased and then copied one character at a
                                // time. GIMX always uses 500000 baud.
                                var serialPortNameSrcChars = externalDevice.SerialPort;
                                serialPortNameSrcChars = serialPortNameSrcChars.ToUpper();
                                var serialPortNameDestChars = serialPortNameSrcChars.ToCharArray();
                                controllerProfile.GimxBaudRate = 500000u;
                                for (var i = 0; i < serialPortNameSrcChars.Length; i++)
                                {
                                    // Only the first SerialPort.Length characters are written. The
                                    // rest of GimxPortName is not touched here. The earlier
                                    // 16-character check keeps this index inside the range the
                                    // check allows.
                                    controllerProfile.GimxPortName[i] = serialPortNameDestChars[i];
                                }
                            }
                            #endregion
                            break;

                        case ExternalDeviceType.ESP32:
                            controllerProfile.RemoteBthAddr = remoteBthAddr;
                            // ESP32, like Bluetooth, copies the client MAC and so relies on the
                            // nonzero-address check. Its VirtualFlags is 1, and the console bit
                            // after the switch makes it 65.
                            controllerProfile.VirtualFlags = 1;

                            #region ESP32
                            {
                                var serialPortNameSrcChars = externalDevice.SerialPort;
                                serialPortNameSrcChars = serialPortNameSrcChars.ToUpper();
                                var serialPortNameDestChars = serialPortNameSrcChars.ToCharArray();
                                // ESP32 uses the device's own baud rate when one is set and falls
                                // back to 500000 otherwise.
                                controllerProfile.GimxBaudRate = externalDevice.BaudRate > 0 ? externalDevice.BaudRate : 500000u;
                                for (var i = 0; i < serialPortNameSrcChars.Length; i++)
                                {
                                    controllerProfile.GimxPortName[i] = serialPortNameDestChars[i];
                                }

                                if (externalDevice.IsSerialPortCH340)
                                {
                                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: Serial Port CH340. Set REWASD_GIMX_PORT_FLAG_CH340 flag.");
                                    // Per the trace, bit 1 is REWASD_GIMX_PORT_FLAG_CH340. It is
                                    // ORed in so that any other port flags already set are kept.
                                    controllerProfile.GimxPortFlags |= 1u;
                                }
                            }
                            #endregion

                            break;

                        case ExternalDeviceType.ESP32S2:
                            {
                                var serialPortNameSrcChars = externalDevice.SerialPort;
                                serialPortNameSrcChars = serialPortNameSrcChars.ToUpper();
                                var serialPortNameDestChars = serialPortNameSrcChars.ToCharArray();
                                // ESP32-S2 ignores the device's own baud rate and always uses
                                // 500000, as GIMX does. Only ESP32 reads BaudRate.
                                controllerProfile.GimxBaudRate = 500000u;
                                for (var i = 0; i < serialPortNameSrcChars.Length; i++)
                                {
                                    controllerProfile.GimxPortName[i] = serialPortNameDestChars[i];
                                }
                            }
                            #region ESP32-S2
                            {
                                // VirtualFlags 16 is set after the port copy. Adding the console
                                // bit gives 80. The CH340 handling is the same as for ESP32.
                                controllerProfile.VirtualFlags = 16;

                                if (externalDevice.IsSerialPortCH340)
                                {
                                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: Serial Port CH340. Set REWASD_GIMX_PORT_FLAG_CH340 flag.");
                                    controllerProfile.GimxPortFlags |= 1u;
                                }
                            }
                            #endregion
                            break;
                        default:
                            // Only the four device types handled above are valid here. Any other
                            // type throws, after validation has already passed.
                            throw new ArgumentOutOfRangeException();
                    }

                    // Per the trace, bit 64 is REWASD_VIRTUAL_FLAG_GAME_CONSOLE. It is added on
                    // top of the per-device VirtualFlags for console Bluetooth clients and for
                    // every serial device type.
                    if ((currentExternalDeviceRelation != null && currentExternalDeviceRelation.ExternalClient?.IsConsole == true) || externalDevice.DeviceType == ExternalDeviceType.GIMX || externalDevice.DeviceType == ExternalDeviceType.ESP32 || externalDevice.DeviceType == ExternalDeviceType.ESP32S2)
                    {
                        controllerProfile.VirtualFlags |= 64;
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: REWASD_VIRTUAL_FLAG_GAME_CONSOLE");
                    }

                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: ExternalDevice DeviceType: {externalDevice.DeviceType} " +
                                      $"/ AuthControllerId 0x{controllerProfile.AuthControllerId:X} " +
                                      $"/ VirtualFlags {controllerProfile.VirtualFlags}");

                    if (externalDevice.DeviceType == ExternalDeviceType.Bluetooth || externalDevice.DeviceType == ExternalDeviceType.ESP32)
                    {
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: Bluetooth: RemoteBthAddr = \"{Utils.UtilsCommon.MacAddressToString(controllerProfile.RemoteBthAddr, ":")}\" " +
                                          $"0x{controllerProfile.RemoteBthAddr:X}");
                    }

                    if (externalDevice.DeviceType == ExternalDeviceType.GIMX || externalDevice.DeviceType == ExternalDeviceType.ESP32 || externalDevice.DeviceType == ExternalDeviceType.ESP32S2)
                    {
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: SerialPort {externalDevice.SerialPort} " +
                                          $"/ BaudRate {controllerProfile.GimxBaudRate}");
                    }
                }

                // VirtualFlags is cleared here for the non-external case, before the gamepad-type
                // switch. This order matters because the XboxOneBT and SwitchPro cases below set
                // it to 17 only when not external.
                if (!isExternal)
                {
                    controllerProfile.VirtualFlags = 0;
                }

                // Each virtual type maps to a fixed VirtualType code: Xbox360 1, DS4 23 or 24, DS3
                // 20, XboxOneBT 2 and NintendoSwitchPro 48. Apply-to-physical later sets both
                // VirtualType and VirtualFlags back to 0, so these codes only remain when that
                // mode is off.
                switch (configData.VirtualGamepadType)
                {
                    case VirtualGamepadType.Xbox360: // Xbox360
                        controllerProfile.VirtualType = 1u;
                        break;
                    // For DS4 the VirtualType depends on the transport: Bluetooth and ESP32 get
                    // 24, while GIMX, ESP32-S2 and local output get 23.
                    case VirtualGamepadType.SonyDualshock4: // Sony DualShock 4
                        if (isExternal)
                        {
                            // This inner switch has no default. It is reached only for the four
                            // device types that passed the earlier switch, which throws on any
                            // other type, so each of them sets a code.
                            switch (externalDevice.DeviceType)
                            {
                                case ExternalDeviceType.Bluetooth:
                                    controllerProfile.VirtualType = 24u;
                                    break;
                                case ExternalDeviceType.GIMX:
                                case ExternalDeviceType.ESP32S2:
                                    controllerProfile.VirtualType = 23u;
                                    break;
                                case ExternalDeviceType.ESP32:
                                    controllerProfile.VirtualType = 24u;
                                    break;
                            }
                        }
                        else
                        {
                            // Local DS4 output uses 23, the same code as the GIMX and ESP32-S2
                            // transports.
                            controllerProfile.VirtualType = 23u;
                        }

                        // This bit is set only for a local DS4 whose config uses UDP. External DS4
                        // output never sets it.
                        if (configData.IsUdpPresent && !isExternal)
                        {
                            controllerProfile.GuiContext |= 65536ul;
                        }
                        break;
                    case VirtualGamepadType.SonyDualshock3: // Sony DualShock 3
                        // DS3 leaves VirtualFlags as set above: 0 for local output, or the
                        // transport's value for external output.
                        controllerProfile.VirtualType = 20u;
                        break;
                    case VirtualGamepadType.XboxOneBT: // Xbox One BT
                        controllerProfile.VirtualType = 2u;
                        if (!isExternal)
                        {
                            controllerProfile.VirtualFlags = 17;
                        }
                        break;
                    case VirtualGamepadType.NintendoSwitchPro:
                        // For external output, both stick deadzones start at 2400, which is 150 *
                        // 16. The main-layer pass may replace either of them with the config's
                        // game deadzone, rounded and capped.
                        controllerProfile.VirtualType = 48u;

                        if (!isExternal)
                        {
                            controllerProfile.VirtualFlags = 17;
                        }
                        else
                        {
                            //For first start for SwitchPro
                            controllerProfile.SwitchProLeftStickDeadzone = 2400;
                            Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: " +
                                              $"SwitchProLeftStickDeadzone = {controllerProfile.SwitchProLeftStickDeadzone} " +
                                              $"({controllerProfile.SwitchProLeftStickDeadzone / 16} * {(ushort)16})");
                            controllerProfile.SwitchProRightStickDeadzone = 2400;
                            Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: " +
                                              $"SwitchProRightStickDeadzone = {controllerProfile.SwitchProRightStickDeadzone} " +
                                              $"({controllerProfile.SwitchProRightStickDeadzone / 16} * {(ushort)16})");
                        }
                        break;
                    default:
                        // A virtual gamepad type not listed above throws, so adding a new type
                        // requires a case here as well as in the log switch below.
                        throw new ArgumentOutOfRangeException();
                }

                #region VirtualUsbHubEnabled Registry setting
                // The hub check applies only to a local DS4 whose config uses the virtual USB hub.
                // It blocks only when the registry enables the hub but the driver reports it
                // missing, and only while the ConfirmVirtualUsbHub confirmation is still on.
                if (!isExternal && configData.IsVirtualUsbHubPresent && configData.VirtualGamepadType == VirtualGamepadType.SonyDualshock4)
                {
                    // Read only for a local DS4 whose config uses the virtual USB hub, so other
                    // outputs never query this setting.
                    var virtualUsbHubEnabledOption = Utils.UtilsCommon.GetVirtualUsbHubEnabledOption();
                    if (!string.IsNullOrEmpty(logTag))
                    {
                        Tracer.TraceWriteTag(logTag, $"VirtualUsbHubEnabled registry = {virtualUsbHubEnabledOption}");
                        Tracer.TraceWriteTag(logTag, $"VirtualUsbHubPresent driver flag = {virtualUsbHubPresent}");
                    }

                    if (virtualUsbHubEnabledOption && !virtualUsbHubPresent)
                    {
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: VirtualUsbHubEnabled registry = {virtualUsbHubEnabledOption}");
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: VirtualUsbHubPresent driver flag = {virtualUsbHubPresent}");

                        // The dialog needs both enable-remap mode and the ConfirmVirtualUsbHub
                        // confirmation, which defaults to true. In GUI mode, or with the
                        // confirmation off, the missing hub is only traced and the compile
                        // continues.
                        if (enableRemapInUse && RegistryHelper.GetBool(RegistryHelper.CONFIRMATION_REG_PATH, "ConfirmVirtualUsbHub", true))
                        {
                            enableRemapResponse ??= new EnableRemapResponse();

                            // The dialog is queued only while the bundle lacks VirtualUsbHubError.
                            // Once the user has picked that action, the apply continues without
                            // the hub.
                            if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.VirtualUsbHubError))
                            {
                                #region EnableRemap: Error!
                                var enableRemapResponseDialog = new EnableRemapResponseDialog()
                                {
                                    Message = DTLocalization.GetString(12701).Replace("{0}", DTLocalization.GetString(12700)), //{0} not applied
                                };
                                // Only VirtualUsbHubError, on the first button, lets a re-run pass
                                // this check. Cancel maps to NoAction, which keeps the apply
                                // cancelled.
                                enableRemapResponseDialog.AddButton(new EnableRemapResponseButton
                                {
                                    Text = DTLocalization.GetString(11824), //Dont Show This Again
                                    ButtonAction = EnableRemapButtonAction.VirtualUsbHubError,
                                }, true);

                                enableRemapResponseDialog.AddButton(new EnableRemapResponseButton
                                {
                                    Text = DTLocalization.GetString(5005), //Cancel
                                    ButtonAction = EnableRemapButtonAction.NoAction,
                                }, false);
                                enableRemapResponse.AddDialog(enableRemapResponseDialog);

                                shouldCancelApply = true;
                                return false;
                                #endregion
                            }
                        }
                    }
                }
                #endregion

                #region Apply To Physical
                // Index of the apply-to-physical controller, or -1 when there is none. It is
                // passed to the squareness fill, where -1 is turned into 15.
                int pid = -1;
                // Apply-to-physical is never used with external output. It needs both a nonzero id
                // and a nonzero type.
                applyToPhysicalAvailable = !isExternal && physicalControllerForApply.Key != 0 && physicalControllerForApply.Value != 0;
                // The search runs only when both arrays have equal length, since they are paired
                // by index. Otherwise the bitmask stays 0x8000 and the feature is switched off
                // just below.
                if (applyToPhysicalAvailable && controllerIds.Length == physicalControllerTypes.Length)
                {
                    for (var i = 0; i < controllerIds.Length; i++)
                    {
                        // Both id and physical type must match, so a controller with the right id
                        // but another type is not chosen. The first matching entry wins, and the
                        // break stops the search.
                        if (controllerIds[i] == physicalControllerForApply.Key && physicalControllerTypes[i] == physicalControllerForApply.Value)
                        {
                            // Each of the 15 controller entries owns one bit: entry 3 gives
                            // 0x0008. 0x8000 is bit 15, which lies outside entries 0 to 14, so it
                            // serves as the "no physical target" value checked just below.
                            applyToPhysicalBitmask = (ushort)(1 << i);
                            pid = i;

                            Tracer.TraceWrite($"ApplyToPhysical: " +
                                              $"Id {physicalControllerForApply.Key} " +
                                              $"(0x{physicalControllerForApply.Key:X}) " +
                                              $"Type {physicalControllerForApply.Value}");

                            Tracer.TraceWrite("ApplyToPhysical: " +
                                              $"Bitmask {applyToPhysicalBitmask} " +
                                              $"(0x{applyToPhysicalBitmask:X}) " +
                                              $"[bits: {Convert.ToString(applyToPhysicalBitmask, 2)}]");

                            break;
                        }
                    }
                }

                // Apply-to-physical stays on only if the search above matched an entry. A nonzero
                // key and value alone are not enough.
                if (applyToPhysicalBitmask == 0x8000)
                {
                    applyToPhysicalAvailable = false;
                }
                #endregion

                #region VirtualLeftStick
                // Squareness points are filled only when squaring is on, some point has changed,
                // and the profile has an array. A failure is only traced. Index 15 means no single
                // physical target.
                if (configData.AdditionalData[0].VirtualDeviceSettings?.VirtualLeftStick?.IsSquared == true && configData.AdditionalData[0].VirtualDeviceSettings?.VirtualLeftStick?.SquareSettings?.HorizontalPoint?.Any(x => x.Changed) == true && controllerProfile.LeftStickSquarenessPoints != null)
                {
                    // This header is written only when a text trace file is on, so plain trace
                    // output does not get the point listing.
                    if (Tracer.IsTextFileTraceEnabled && !string.IsNullOrEmpty(logTag))
                    {
                        Tracer.TraceWriteTag(logTag, $"Virtual Gamepad Left Stick Squareness Points:");
                    }

                    // ref lets the helper write straight into the profile's squareness array. The
                    // points come from the first additional-data entry, the same source as the
                    // condition above.
                    if (!FillStickSquarenessPoints(ref controllerProfile.LeftStickSquarenessPoints,
                        configData.AdditionalData[0].VirtualDeviceSettings.VirtualLeftStick.SquareSettings.HorizontalPoint,
                        logTag, pid != -1 ? (byte)pid : (byte)15))
                    {
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: FillStickSquarenessPoints failed [Virtual Gamepad Left Stick]");

                        if (Tracer.IsTextFileTraceEnabled && !string.IsNullOrEmpty(logTag))
                        {
                            Tracer.TraceWriteTag(logTag, $"FillStickSquarenessPoints failed");
                        }
                    }
                }
                #endregion

                #region VirtualRightStick
                // The same three conditions as the left stick, read from VirtualRightStick and
                // RightStickSquarenessPoints. A failure is only traced.
                if (configData.AdditionalData[0].VirtualDeviceSettings?.VirtualRightStick?.IsSquared == true && configData.AdditionalData[0].VirtualDeviceSettings?.VirtualRightStick?.SquareSettings?.HorizontalPoint?.Any(x => x.Changed) == true && controllerProfile.RightStickSquarenessPoints != null)
                {
                    if (Tracer.IsTextFileTraceEnabled && !string.IsNullOrEmpty(logTag))
                    {
                        Tracer.TraceWriteTag(logTag, $"Virtual Gamepad Right Stick Squareness Points:");
                    }

                    if (!FillStickSquarenessPoints(ref controllerProfile.RightStickSquarenessPoints,
                        configData.AdditionalData[0].VirtualDeviceSettings.VirtualRightStick.SquareSettings.HorizontalPoint,
                        logTag, pid != -1 ? (byte)pid : (byte)15))
                    {
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: FillStickSquarenessPoints failed [Virtual Gamepad Right Stick]");
                        if (Tracer.IsTextFileTraceEnabled && !string.IsNullOrEmpty(logTag))
                        {
                            Tracer.TraceWriteTag(logTag, $"FillStickSquarenessPoints failed");
                        }
                    }
                }
                #endregion
            }
            #endregion

            if (!string.IsNullOrEmpty(logTag))
            {
                // Summary of the settings chosen so far. HideOriginalGamepad reports
                // steamXboxControllerFilterExist and ExclusiveHideXboxOrEliteGamepad reports
                // hidePhysicalGamepadExist, so the trace labels differ from the variable names.
                var virtualGamepadMappingText = virtualGamepadMappingIsPresent ? "exist" : "not exist";
                var applyToPhysicalAvailableText = applyToPhysicalAvailable ? "true" : "false";
                var steamXboxControllerFilterExistText = steamXboxControllerFilterExist ? "true" : "false";
                var hidePhysicalGamepadExistText = hidePhysicalGamepadExist ? "true" : "false";
                Tracer.TraceWriteTag(logTag, $"JumpToRadialMenuExist: {jumpToRadialMenuExist}");
                Tracer.TraceWriteTag(logTag, $"VirtualGamepadMapping: {virtualGamepadMappingText}");
                Tracer.TraceWriteTag(logTag, $"ApplyToPhysical: {applyToPhysicalAvailableText}");
                Tracer.TraceWriteTag(logTag, $"HideOriginalGamepad: {steamXboxControllerFilterExistText}");
                Tracer.TraceWriteTag(logTag, $"ExclusiveHideXboxOrEliteGamepad: {hidePhysicalGamepadExistText}");

                if (virtualGamepadMappingIsPresent)
                {
                    var virtualGamepadTypeName = "";
                    // No default is needed for the name: this switch runs only with virtual
                    // mapping present, and in that case the earlier type switch has already thrown
                    // for any type not listed.
                    switch (configData.VirtualGamepadType)
                    {
                        case VirtualGamepadType.Xbox360: // Xbox360
                            virtualGamepadTypeName = "virtual Xbox360";
                            break;
                        case VirtualGamepadType.SonyDualshock4: // Sony DualShock 4
                            virtualGamepadTypeName = "virtual DS4";
                            break;
                        case VirtualGamepadType.SonyDualshock3: // Sony DualShock 3
                            virtualGamepadTypeName = "virtual DS3";
                            break;
                        case VirtualGamepadType.XboxOneBT: // Xbox One BT
                            virtualGamepadTypeName = "virtual XboxOne BT";
                            break;
                        case VirtualGamepadType.NintendoSwitchPro:
                            virtualGamepadTypeName = "virtual Nintento Switch Pro";
                            break;
                    }
                    Tracer.TraceWriteTag(logTag, $"VirtualGamepadType: {virtualGamepadTypeName}");
                }

                // Any value other than Performance.High is logged as Normal.
                var virtualGamepadPerformanceName = configData.VirtualDevicePerformance == Performance.High ? "High" : "Normal";
                Tracer.TraceWriteTag(logTag, $"VirtualDevicePerformance: {virtualGamepadPerformanceName}");
                Tracer.TraceWriteTag(logTag, $"");
            }

            #region Steam Extended with XboxOne BT / Xbox360 steamxbox driver issue
            // The driver check runs only for a local virtual Xbox 360 or XboxOneBT, and it can be
            // skipped through the caller's flag.
            if (!skipSteamExtendedBsodWarning && virtualGamepadMappingIsPresent)
            {
                if (configData.VirtualGamepadType == VirtualGamepadType.Xbox360 || configData.VirtualGamepadType == VirtualGamepadType.XboxOneBT)
                {
                    // Uses configData.IsExternal rather than isExternal. Inside this
                    // virtual-mapping branch the two agree, because any case where they differ has
                    // already returned.
                    if (!configData.IsExternal)
                    {
                        var steamXboxExist = false;

                        // The lower-filter list is read from the device class that matches the
                        // virtual gamepad type.
                        var lowerFiltersClasses = configData.VirtualGamepadType == VirtualGamepadType.Xbox360 ? @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class\{d61ca365-5af4-4486-998b-9db4734c6ca3}" : @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class\{745a17a0-74d3-11d0-b6fe-00a0c90f57da}";
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: check LowerFilters in {lowerFiltersClasses}");

                        #region Check steamxbox in LowerFilters
                        try
                        {
                            // Registry.GetValue returns null here when the key or value is
                            // missing. The cast expects a multi-string value. Any other stored
                            // type throws InvalidCastException, which the catch turns into a
                            // trace, leaving steamXboxExist false.
                            var registryLowerFilters = (string[])Registry.GetValue(lowerFiltersClasses, "LowerFilters", null);
                            if (registryLowerFilters != null)
                            {
                                //steamxbox
                                if (registryLowerFilters.Where(x => x == "steamxbox").Any(x => x == "steamxbox"))
                                {
                                    steamXboxExist = true;
                                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: found steamxbox in LowerFilters.");
                                }
                            }
                        }
                        catch (Exception e) { Tracer.TraceException(e); }
                        #endregion

                        #region Check steamxbox version and bugged version
                        var conflictedSteamXboxVersionDetected = false;

                        // The version lookup runs only when the filter was found. Any failure
                        // along the way leaves conflictedSteamXboxVersionDetected false, so the
                        // apply is not blocked by this check.
                        if (steamXboxExist)
                        {
                            string steamxboxDescription = "";
                            string steamxboxVersion = "";
                            // Any WMI failure is only traced. In that case the version stays
                            // empty, no conflict is reported, and the apply goes on.
                            try
                            {
                                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: try find 'steamxbox' driver in Win32_SystemDriver");
                                // The first query finds the driver by service name in
                                // Win32_SystemDriver. The first result with a non-null Description
                                // is used. The using blocks dispose the searcher and the result
                                // collection even when enumeration throws.
                                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_SystemDriver WHERE Name = 'steamxbox'"))
                                {
                                    using (ManagementObjectCollection devices = searcher.Get())
                                    {
                                        foreach (ManagementBaseObject queryObj in devices)
                                        {
                                            if (queryObj["Description"] != null)
                                            {
                                                steamxboxDescription = queryObj["Description"].ToString();
                                                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: 'steamxbox' driver description: {steamxboxDescription}");
                                                break;
                                            }
                                        }
                                    }
                                }

                                // The description found above is the key for the second query, in
                                // Win32_PnPSignedDriver, which supplies DriverVersion. An empty
                                // description skips this query, and the version stays empty.
                                if (!string.IsNullOrEmpty(steamxboxDescription))
                                {
                                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: try find 'steamxbox' driver in Win32_PnPSignedDriver");
                                    // Backslashes and single quotes are escaped so the description
                                    // can sit inside a quoted WQL string literal. An unescaped
                                    // quote in the description would end the literal early and
                                    // break the query.
                                    var escapedSteamxboxDescription = steamxboxDescription.Replace("\\", "\\\\").Replace("'", "\\'");
                                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ObjectQuery("SELECT * FROM Win32_PnPSignedDriver WHERE Description = '" + escapedSteamxboxDescription + "'")))
                                    {
                                        using (ManagementObjectCollection devices = searcher.Get())
                                        {
                                            foreach (ManagementBaseObject queryObj in devices)
                                            {
                                                if (queryObj["DriverVersion"] != null)
                                                {
                                                    steamxboxVersion = queryObj["DriverVersion"].ToString();
                                                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: 'steamxbox' driver version: {steamxboxVersion}");
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception e) { Tracer.TraceException(e); }

                            if (!string.IsNullOrEmpty(steamxboxVersion))
                            {
                                try
                                {
                                    var steamxboxActualVersion = Version.Parse(steamxboxVersion);
                                    if (steamxboxActualVersion.Major == 0 || (steamxboxActualVersion.Major == 1 && steamxboxActualVersion.Minor == 0 && steamxboxActualVersion.Build == 0 && steamxboxActualVersion.Revision < 8))
                                    {
                                        conflictedSteamXboxVersionDetected = true;
                                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: conflicted 'steamxbox' driver!");
                                    }
                                }
                                catch (Exception e) { Tracer.TraceException(e); }
                            }
                        }
                        #endregion

                        if (conflictedSteamXboxVersionDetected)
                        {
                            // The caller's flag is set before cancelling, so a later call with the
                            // same flag skips the whole driver check instead of blocking the apply
                            // again.
                            skipSteamExtendedBsodWarning = true;

                            shouldCancelApply = true;
                            // InvalidSlotConfig is the status for this case. No dialog is queued
                            // in either GUI or enable-remap mode, so the caller learns of it only
                            // through this status and the cancel flag.
                            errorStatus = ApplyResultStatus.InvalidSlotConfig;

                            if (sendStatistics)
                            {
                                // The label-only form of the statistics event is used here, with
                                // -1 as the number.
                                SenderGoogleAnalytics.SendProfileAppliedEvent(jsonFamilyTag, "SteamOld", -1);
                            }

                            return false;
                        }
                    }
                }
            }
            #endregion

            #region Steam Extended Warning - show only once
            // Runs only on an interactive path, GUI or enable-remap, and only until the
            // caller-held flag is set. Non-interactive calls skip the notice and its statistics.
            if (!skipSteamExtendedWarning && (showGuiMessages || enableRemapInUse))
            {
                // The lambda's index pairs each type with its id, so controllerTypes and
                // controllerIds must share the same order.
                if (controllerTypes.Where((x, i) => x != ControllerTypeEnum.Unknown
                    && controllerIds[i] != ulong.MaxValue
                    && EnumExtensions.REWASD_CONTROLLER.SteamLimitationControllerType.Contains(x)).
                    Any())
                {
                    // When virtual mapping and hiding are both on, hardware mapping is taken as
                    // present without searching the sub-configs.
                    if (virtualGamepadMappingIsPresent & steamXboxControllerFilterExist)
                    {
                        hasHardwareMappingExist = true;
                    }

                    // The hardware-mapping search stops at the first gamepad sub-config with
                    // hardware mapping in its main layer or any shift.
                    if (!hasHardwareMappingExist)
                    {
                        var subConfigDataHavingHardwareMapping = configData.
                            Where(x => x.IsGamepad).
                            Select(x => x.MainXBBindingCollection);
                        foreach (var mainXbBindingCollection in subConfigDataHavingHardwareMapping)
                        {
                            if (mainXbBindingCollection.HasHardwareMapping)
                            {
                                hasHardwareMappingExist = true;
                                break;
                            }
                            if (mainXbBindingCollection.ShiftXBBindingCollections.Any(x => x.HasHardwareMapping))
                            {
                                hasHardwareMappingExist = true;
                                break;
                            }
                        }
                    }

                    #region Skip from now
                    if (hasHardwareMappingExist)
                    {
                        // The flag is set before the notice is shown, so it is shown at most once
                        // for each caller-held flag.
                        skipSteamExtendedWarning = true;

                        if (showGuiMessages)
                        {
                            // Steam Extended reWASD cannot support and combine some features of both apps,
                            // and cannot provide swipe gestures, the Steam Controller and the Switch Pro Controller support on XInput.
                            MessageBoxWithDoNotShowLogic.Show(Application.Current.MainWindow, DTLocalization.GetString(12109),
                                MessageBoxButton.OK, MessageBoxImage.Information, "RemindSteamIgnoreRewasd", MessageBoxResult.OK, false, 0d,
                                (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                        }

                        if (enableRemapInUse && RegistryHelper.GetBool(RegistryHelper.CONFIRMATION_REG_PATH, "RemindSteamIgnoreRewasd", true))
                        {
                            // Until the user chooses SteamExtended, enable-remap cancels here.
                            // After that, only statistics are sent.
                            if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.SteamExtended))
                            {
                                #region EnableRemap
                                var enableRemapResponseDialog = new EnableRemapResponseDialog()
                                {
                                    Message = DTLocalization.GetString(12109), //Steam Extended reWASD cannot support and combine some features of both apps, and cannot provide swipe gestures, the Steam Controller and the Switch Pro Controller support on XInput.
                                };

                                enableRemapResponseDialog.AddButton(new EnableRemapResponseButton
                                {
                                    Text = DTLocalization.GetString(11824), //Dont Show This Again
                                    ButtonAction = EnableRemapButtonAction.SteamExtended,
                                }, true);

                                enableRemapResponseDialog.AddButton(new EnableRemapResponseButton
                                {
                                    Text = DTLocalization.GetString(5005), //Cancel
                                    ButtonAction = EnableRemapButtonAction.NoAction,
                                }, false);
                                enableRemapResponse.AddDialog(enableRemapResponseDialog);

                                shouldCancelApply = true;
                                return false;
                                #endregion
                            }
                        }

                        // Reached only when the notice was not cancelled. In enable-remap mode
                        // that means SteamExtended was already chosen, or the
                        // RemindSteamIgnoreRewasd confirmation is off.
                        if (sendStatistics)
                        {
                            SenderGoogleAnalytics.SendProfileAppliedEvent(jsonFamilyTag, "SteamLimitations", -1);
                        }
                    }
                    #endregion
                }
            }
            #endregion

            #region Slot/Mode Broadcast - JSON InfoFlag == 4
            // Lizard-mode and default configs do not broadcast. A broadcast failure is traced but
            // does not stop the apply.
            if (broadcast)
            {
                // These are the first slot macros added, so when broadcasting is on they lead
                // slotMacroList and sit at the start of this slot's block in the table.
                if (!CompileSlotBroadcast(ref controllerProfile, slot, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex))
                {
                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: CompileSlotBroadcast failed. Slot {slot}");
                }
            }
            #endregion

            #region Adaptive Triggers full-off (only if not exist)
            // Reset effects are considered only when a SonyDualSensePhysical controller is
            // connected and the caller reports at least one adaptive trigger. The per-controller
            // settings compiled later are handled separately.
            if (controllerTypes.Any(x => x == ControllerTypeEnum.SonyDualSensePhysical))
            {
                if (adaptiveLeftTriggerPresent | adaptiveRightTriggerPresent)
                {
                    var adaptiveTriggerSettingsPresentLOverall = configData.IsAdaptiveLeftTriggerSettingsPresent();
                    var adaptiveTriggerSettingsPresentROverall = configData.IsAdaptiveRightTriggerSettingsPresent();

                    // A reset effect is compiled only for a trigger that has hardware but no
                    // settings anywhere in the config, so an unconfigured trigger does not keep an
                    // old effect.
                    bool needResetEffectMacroL = adaptiveLeftTriggerPresent && !adaptiveTriggerSettingsPresentLOverall;
                    bool needResetEffectMacroR = adaptiveRightTriggerPresent && !adaptiveTriggerSettingsPresentROverall;
                    // Unlike a broadcast failure, which is only traced, a failure here frees
                    // configData and stops the compile.
                    if ((needResetEffectMacroL | needResetEffectMacroR) &&
                        !CompileAllSonyDualSenseAdaptiveTriggerResetEffects(ref controllerProfile, controllerTypes,
                            needResetEffectMacroL, needResetEffectMacroR,
                            ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex))
                    {
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: CompileAllSonyDualSenseAdaptiveTriggerResetEffects failed");

                        // Free memory
                        ConfigData.FreeConfigData(ref configData);
                        return false;
                    }
                }
            }
            #endregion

            #region Fill controller infos
            // The last two flags hide the physical gamepads behind the virtual one, and also hide
            // them exclusively when that is enabled. Both flags require virtual mapping.
            controllerProfile = REWASD_CONTROLLER_PROFILE_Extensions.FillControllerInfos(ref controllerProfile, controllerInfos, userSettingsService,
                duplicateGamepadCollection, false, fullControllersList, virtualGamepadMappingIsPresent && steamXboxControllerFilterExist,
                virtualGamepadMappingIsPresent && steamXboxControllerFilterExist && hidePhysicalGamepadExist, jalraLiaKernelRemapArray, simpleDeviceInfoList);
            #endregion

            #region Gamepad + Keyboard + Mouse Activation
            // The analyzer receives the offsets of the two shared functions at the top of the
            // macro table. When apply-to-physical is off, it gets id 0, type 0 and bitmask 0x8000.
            var configDataAnalyzer = new ConfigDataAnalyzer(configData, licenseData, controllerInfos,
                            virtualGamepadMappingIsPresent, steamXboxControllerFilterExist, macroProcessStartIndex, macroReleaseStartIndex,
                            configData.VirtualDevicePerformance, userSettingsService, fullControllersList, false, null, null, null, null,
                            (ulong)(applyToPhysicalAvailable ? physicalControllerForApply.Key : 0),
                            (uint)(applyToPhysicalAvailable ? physicalControllerForApply.Value : 0),
                            (uint)(applyToPhysicalAvailable ? applyToPhysicalBitmask : 0x8000));

            // This runs before the per-controller compilers. Every step shares the VariableOffset
            // and virtualGlobalButtons state, and the final offset sets MaxVirtualButtons.
            configDataAnalyzer.GenerateControllersDigitalButtonBitmask(ref VariableOffset, ref virtualGlobalButtons, virtualGamepadMappingIsPresent, steamXboxControllerFilterExist, logTag);
            // Produced after GenerateControllersDigitalButtonBitmask has handed out button numbers
            // through VariableOffset. A null or empty result adds no macro, and the compile goes
            // on.
            byte[] controllersDigitalButtonBitmask = configDataAnalyzer.ProcessControllersDigitalButtonBitmask(logTag);
            // When present, this macro is added after the broadcast and reset-effect macros, so it
            // comes next in slotMacroList.
            if (controllersDigitalButtonBitmask != null && controllersDigitalButtonBitmask.Length > 0)
            {
                var macro = new byte[1];
                var layer = (byte)0;

                // The bitmask macro is added on layer 0 under the name "skip". A false result
                // means the macro table has no room left, and the apply stops.
                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref controllersDigitalButtonBitmask, ref macro, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                        0, 0, 0, 0, 0, 0, 0, 0,
                        (byte)VarName.VAR_MAX_IN_USE,
                        0,
                        layer,
                        0u,
                        true,
                        "skip"))
                {
                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: ProcessControllersDigitalButtonBitmask() TotalMacroSizeError!");
                    return false;
                }
            }
            // Receives the remap array, the profile and the shared counters by reference. It can
            // raise needAdvancedMappingFeature and the shift, wheel and global hardware flags. A
            // false result stops the compile, and the caller gets false with the status still
            // Success.
            if (!configDataAnalyzer.CompileVirtualGlobalButtons(ref jalraLiaKernelRemapArray, ref controllerProfile, configData, controllerInfos, ref VariableOffset, ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, userSettingsService, licenseData,
                ref needAdvancedMappingFeature, ref globalHardwareMappingExist, ref hasShiftExist, ref isAnyWheelExist, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex,
                virtualGamepadMappingIsPresent, steamXboxControllerFilterExist, hidePhysicalGamepadExist, logTag, fullControllersList, simpleDeviceInfoList))
            {
                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: Error! ConfigDataAnalyzer.CompileVirtualGlobalButtons return False");
                return false;
            }
            #endregion
            #region Check Controller Options
            // Each layer makes one pass over controllerInfos. Layer 0 runs the main compilers and
            // the later layers run the shift compilers. The counters and controllerIndex restart
            // at the top of each pass, so the Nth collection of a family gets the same sub-config
            // and entry in every layer.
            for (var layer = 0; layer < layersCount; layer++)
            {
                byte controllerIndex = 0;
                byte gamepadCompiledCount = 0;
                byte keyboardCompiledCount = 0;
                byte mouseCompiledCount = 0;
                #region Layer 0
                if (layer == 0)
                {
                    if (!string.IsNullOrEmpty(logTag))
                    {
                        Tracer.TraceWriteTag(logTag, $"---");
                        Tracer.TraceWriteTag(logTag, $"\"Compile Main\"");
                    }

                    // Without controller infos, nothing is compiled per controller. The global
                    // buttons, broadcast and bitmask compiled above still stay in the profile.
                    if (controllerInfos != null && controllerInfos.Length > 0)
                    {
                        // In the main layer, layer - 1 is -1. The shift variant below receives the
                        // 0-based shift index instead.
                        if (!CompileComplexMasks(ref controllerInfos, ref controllerProfile, configData, ref VariableOffset, ref virtualGlobalButtons,
                            configData.AdditionalData[0].MaskBindingCollection, configDataAnalyzer,
                            ref macroCounter, layer - 1, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex,
                            ref isExternalStickyScroll, licenseData, ref multiTapTimeHoldCollection, logTag))
                        {
                            Tracer.TraceWrite(
                                $"{nameof(CompileConfigToControllerProfileSlot)}: CompileComplexMasks failed");

                            // Free memory
                            ConfigData.FreeConfigData(ref configData);
                            return false;
                        }

                        #region ControllerIndex for-loop
                        foreach (var controllerInformation in controllerInfos)
                        {
                            // There are 15 controller entries. Compilation stops once the index
                            // reaches 15, and any remaining collections are not compiled.
                            if (controllerIndex >= 15) break;
                            #region ControllerFamily - Gamepad (Don't split GAMEPAD pairs)
                            if (controllerInformation.ControllerFamily == ControllerFamily.Gamepad)
                            {
                                // Only the first profile info with a gamepad type in a collection
                                // is used. Other devices in the same collection are not compiled
                                // by this gamepad branch.
                                if (controllerInformation.ControllerProfileInfos.Any(x => x.ControllerType.IsGamepad()))
                                {
                                    if (!string.IsNullOrEmpty(logTag))
                                    {
                                        Tracer.TraceWriteTag(logTag, " ");
                                        Tracer.TraceWriteTag(logTag, "--- Gamepad ---");
                                        Tracer.TraceWriteTag(logTag, " ");
                                        Tracer.TraceWriteTag(logTag, $"ControllerIndex: {controllerIndex}");
                                    }

                                    var currentId = (ulong)0;
                                    var currentControllerType = ControllerTypeEnum.Unknown;
                                    // The Any() check above guarantees that a gamepad-type info
                                    // exists, so the loop below replaces all of these defaults
                                    // before they are used.
                                    var analogTriggersPresentCurrent = true;
                                    var motorRumblePresentCurrent = false;
                                    var triggerRumblePresentCurrent = false;
                                    var gyroSensorPresent = true;
                                    var gamepadTouchpadPresent = false;

                                    var containerId = Guid.Empty;

                                    foreach (var profileInfo in controllerInformation.ControllerProfileInfos)
                                    {
                                        if (profileInfo.ControllerType.IsGamepad())
                                        {
                                            if (!string.IsNullOrEmpty(logTag))
                                            {
                                                Tracer.TraceWriteTag(logTag, $"ControllerType: \"{profileInfo.ControllerType.GetDescription()}\"");
                                                Tracer.TraceWriteTag(logTag, $"Id: 0x{profileInfo.Id:X} / {profileInfo.Id}");
                                            }
                                            currentId = profileInfo.Id;
                                            currentControllerType = profileInfo.ControllerType;
                                            analogTriggersPresentCurrent = profileInfo.AnalogTriggersPresent;
                                            motorRumblePresentCurrent = profileInfo.MotorRumbleMotorPresent;
                                            triggerRumblePresentCurrent = profileInfo.TriggerRumbleMotorPresent;
                                            // A gyroscope or an accelerometer is enough for the
                                            // motion flag.
                                            gyroSensorPresent = profileInfo.GyroscopePresent || profileInfo.AccelerometerPresent;
                                            gamepadTouchpadPresent = profileInfo.TouchpadPresent;

                                            // ContainerId links this gamepad to its built-in
                                            // keypad and mouse entries in fullControllersList,
                                            // which are found below by matching it.
                                            containerId = profileInfo.ContainerId;

                                            break;
                                        }
                                    }

                                    string analogTriggersPresentText = analogTriggersPresentCurrent ? "true" : "false";
                                    Tracer.TraceWriteTag(logTag, $"AnalogTriggersPresent: {analogTriggersPresentText}");

                                    string triggerRumbleMotorPresentText = triggerRumblePresentCurrent ? "true" : "false";
                                    Tracer.TraceWriteTag(logTag, $"TriggerMotorPresent: {triggerRumbleMotorPresentText}");

                                    string gyroSensorPresentText = gyroSensorPresent ? "true" : "false";
                                    Tracer.TraceWriteTag(logTag, $"GyroOrAccelPresent: {gyroSensorPresentText}");

                                    #region Gamepad
                                    MainXBBindingCollection gamepadXBBindingCollection = null;
                                    var keyboardRelatedMouseJsTransformExist = false;
                                    if (configData.IsSubConfigGamepadExist(gamepadCompiledCount))
                                    {
                                        // The Nth gamepad uses the Nth gamepad sub-config. When
                                        // there is no Nth sub-config, gamepads after the first
                                        // fall back to sub-config 0 and are flagged with
                                        // keyboardRelatedMouseJsTransformExist.
                                        gamepadXBBindingCollection = configData.FindSubConfigGamepad(gamepadCompiledCount, false)?.MainXBBindingCollection;
                                    }
                                    else if (gamepadCompiledCount > 0 && configData.IsSubConfigGamepadExist(0))
                                    {
                                        keyboardRelatedMouseJsTransformExist = true;
                                        gamepadXBBindingCollection = configData.FindSubConfigGamepad(0, false)?.MainXBBindingCollection;
                                    }

                                    // Without a matching sub-config, the gamepad still takes a
                                    // controller index but gets no hiding, no compile and no remap
                                    // registration in this pass.
                                    if (gamepadXBBindingCollection != null && currentControllerType.IsGamepad())
                                    {
                                        if (!string.IsNullOrEmpty(logTag) && gamepadXBBindingCollection.VirtualKeyboardRepeatRate != KeyboardRepeatType.Native)
                                        {
                                            Tracer.TraceWriteTag(logTag, $"Virtual keyboard repeat rate: {gamepadXBBindingCollection.VirtualKeyboardRepeatRate.GetDescription()}");
                                        }

                                        // Engine controllers count as locked only while the
                                        // mobile-controller license is off. Once it is unlocked,
                                        // they compile like any other gamepad.
                                        var isEngine = currentControllerType.IsAnyEngineController() && !licenseData.IsMobileControllerFeatureUnlocked;

                                        ControllerInfo controllerInfo;
                                        // A physical gamepad is hidden when a virtual gamepad
                                        // replaces it with hiding on, when its type must always be
                                        // hidden, or when the config asks for it. Only the first
                                        // of these sets hasVirtualMappingExist.
                                        if ((steamXboxControllerFilterExist && virtualGamepadMappingIsPresent) || currentControllerType.IsGamepadShouldBeAlwaysHidden() || gamepadXBBindingCollection.HidePhysicalGamepad)
                                        {
                                            if (steamXboxControllerFilterExist && virtualGamepadMappingIsPresent)
                                            {
                                                // This flag is set during the main-layer pass and is
                                                // never cleared. The shift-layer pass depends on it,
                                                // so layer 0 must be compiled before any shift
                                                // layer.
                                                hasVirtualMappingExist = true;

                                                // The stick deadzones are taken from the config only
                                                // for external SwitchPro output. Otherwise the
                                                // values set earlier stay unchanged.
                                                if (isExternal && configData.VirtualGamepadType == VirtualGamepadType.NintendoSwitchPro)
                                                {
                                                    // Each stick is checked separately, so a stick
                                                    // without a game deadzone keeps the 2400 set
                                                    // earlier.
                                                    if (gamepadXBBindingCollection.LeftStickDirectionalGroup.IsGameDeadzonePresent())
                                                    {
                                                        // The game deadzone is rounded down to a multiple of
                                                        // 16 and capped at 24000. For example, 1000 gives 62
                                                        // * 16 = 992, and 30000 gives 1875 * 16 = 30000,
                                                        // which is then capped to 24000. The trace prints
                                                        // the value as quotient * 16.
                                                        ushort sprL = (ushort)(gamepadXBBindingCollection.LeftStickDirectionalGroup.GetGameDeadzoneFromSensitivity() / 16);
                                                        sprL *= 16;
                                                        if (sprL > 24000)
                                                        {
                                                            sprL = 24000;
                                                        }
                                                        controllerProfile.SwitchProLeftStickDeadzone = sprL;
                                                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: new SwitchProLeftStickDeadzone = {controllerProfile.SwitchProLeftStickDeadzone} " +
                                                                          $"({controllerProfile.SwitchProLeftStickDeadzone / 16} * {(ushort)16})");
                                                    }
                                                    if (gamepadXBBindingCollection.RightStickDirectionalGroup.IsGameDeadzonePresent())
                                                    {
                                                        ushort sprR = (ushort)(gamepadXBBindingCollection.RightStickDirectionalGroup.GetGameDeadzoneFromSensitivity() / 16);
                                                        sprR *= 16;
                                                        if (sprR > 24000)
                                                        {
                                                            sprR = 24000;
                                                        }
                                                        controllerProfile.SwitchProRightStickDeadzone = sprR;
                                                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: new SwitchProRightStickDeadzone = {controllerProfile.SwitchProRightStickDeadzone} " +
                                                                          $"({controllerProfile.SwitchProRightStickDeadzone / 16} * {(ushort)16})");
                                                    }
                                                }
                                            }
                                            // Receives the entry index, id, type, exclusive-hide
                                            // setting and the AuthControllerId already stored in
                                            // the profile. The external block sets that id
                                            // earlier, so this call sees the final auth
                                            // controller.
                                            FillHiddenControllersMask(ref controllerProfile, currentId, controllerIndex, currentControllerType, hidePhysicalGamepadExist, simpleDeviceInfoList, controllerProfile.AuthControllerId);
                                        }

                                        // The remap is needed when trackpad tap or click is
                                        // unmapped on an IsNVidiaShield2015 controller. The block
                                        // after the radial menu consumes this flag.
                                        if (currentControllerType.IsNVidiaShield2015())
                                        {
                                            // TryGetValue may return null. The ?. operator
                                            // combined with == true treats a missing binding as
                                            // mapped, so only a binding that exists and is
                                            // unmapped requires the remap.
                                            if (gamepadXBBindingCollection.TryGetValue(GamepadButton.BTN_TRACKPAD_1_TAP)?.IsUnmapped == true || gamepadXBBindingCollection.TryGetValue(GamepadButton.BTN_TRACKPAD_1_CLICK)?.IsUnmapped == true)
                                            {
                                                //Remap is required
                                                nvidiaShieldRemapRequired = true;
                                            }
                                        }

                                        if (hasVirtualMappingExist)
                                        {
                                            // The HID priority is 32 whenever the config has
                                            // mappings, user commands or masks. Only an otherwise
                                            // empty JSON gets the low priority: 2 for external
                                            // output, 1 for local output.
                                            uint hidPrioriry = 32;
                                            if (!jsonInfo.IsMappingExist && !jsonInfo.IsUserCommandExist && !jsonInfo.IsMaskExist)
                                            {
                                                hidPrioriry = configData.IsExternal ? 2u : 1u;
                                            }

                                            // Engine controllers without the mobile-controller
                                            // license skip the hardware-to-virtual step. Their
                                            // other compile steps still run.
                                            if (!isEngine)
                                            {
                                                #region CompileHwVirtual isEngine
                                                // In the main layer, gyro is offered only until one
                                                // gamepad has a mapped gyro, so at most one
                                                // gamepad's gyro is compiled into the virtual device
                                                // here. Failure is only traced, and the apply goes
                                                // on.
                                                if (!CompileGamepadHardwareToVirtualGamepad(configDataAnalyzer, layersCount, ref controllerInfos, ref jalraLiaKernelRemapArray, ref controllerProfile, gamepadXBBindingCollection, ref VariableOffset,
                                                    ref virtualGlobalButtons, ref macroCounter, layer, ref slotMacroList, currentControllerType, configData.VirtualGamepadType,
                                                    controllerIndex, ref currentMacroIndex, ref totalMacroSizeError, ref needAdvancedMappingFeature,
                                                    analogTriggersPresentCurrent, gamepadTouchpadPresent, motorRumblePresentCurrent, triggerRumblePresentCurrent, !isGyroCompiled && gyroSensorPresent, licenseData.IsAdvancedMappingFeatureUnlocked, hidPrioriry, logTag))
                                                {
                                                    if (!string.IsNullOrEmpty(logTag))
                                                    {
                                                        Tracer.TraceWriteTag(logTag, $"Compile gamepad hardware to virtual gamepad: failed");
                                                    }
                                                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: main CompileHwVirtual return false");
                                                }
                                                else
                                                {
                                                    // isGyroCompiled is set only after a successful
                                                    // compile with gyro hardware and a mapped tilt
                                                    // group. A later gamepad still gets gyro if this one
                                                    // fails.
                                                    if (gyroSensorPresent && !gamepadXBBindingCollection.GyroTiltDirectionalGroup.IsUnmapped)
                                                    {
                                                        isGyroCompiled = true;
                                                    }

                                                    if (!string.IsNullOrEmpty(logTag))
                                                    {
                                                        Tracer.TraceWriteTag(logTag, $"Compile gamepad hardware to virtual gamepad: success");
                                                    }
                                                }
                                                #endregion
                                            }
                                        }
                                        else if (currentControllerType.IsGamepadWithSonyTouchpad() || currentControllerType.IsAnyXboxElite())
                                        {
                                            // Paddles are remapped on the physical controller only
                                            // when virtual mapping has not taken over, and only
                                            // for Sony touchpad or Elite types. A failure is
                                            // traced and the compile goes on.
                                            if (!RemapPaddlesOnPhysical(configData.LayersCount, ref jalraLiaKernelRemapArray, ref controllerProfile,
                                                ref VariableOffset, ref virtualGlobalButtons, gamepadXBBindingCollection, ref macroCounter, ref slotMacroList, currentControllerType, controllerIndex,
                                                ref currentMacroIndex, ref totalMacroSizeError))
                                            {
                                                if (!string.IsNullOrEmpty(logTag))
                                                {
                                                    Tracer.TraceWriteTag(logTag, $"RemapPaddlesOnPhysical: failed");
                                                }
                                                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: main RemapPaddlesOnPhysical return false");
                                            }
                                            else
                                            {
                                                if (!string.IsNullOrEmpty(logTag))
                                                {
                                                    Tracer.TraceWriteTag(logTag, " ");
                                                    Tracer.TraceWriteTag(logTag, $"RemapPaddlesOnPhysical: success");
                                                }
                                            }
                                        }

                                        // Main-layer trigger data is attached to layer 0 through
                                        // ProcessOnLayerChange. A failure there stops the compile
                                        // without the free call used on other paths.
                                        if (gamepadXBBindingCollection.IsAnyAdaptiveTriggerSettingsPresent() && currentControllerType.IsAnySonyDualSense())
                                        {
                                            var adaptiveTriggerData = CompileAdaptiveTriggerSettings(controllerIndex, currentControllerType, gamepadXBBindingCollection, false, false);
                                            if (adaptiveTriggerData != null && adaptiveTriggerData.Length != 0)
                                            {
                                                if (!ProcessOnLayerChange(controllerIndex, ref controllerProfile, 0, adaptiveTriggerData, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex))
                                                {
                                                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: ProcessOnLayerChange failed!");
                                                    return false;
                                                }

                                                // These bits record whether left or right adaptive
                                                // trigger settings exist in the main layer or any
                                                // shift.
                                                if (gamepadXBBindingCollection.IsMainAdaptiveLeftTriggerSettingsPresent() || gamepadXBBindingCollection.IsAnyShiftAdaptiveLeftTriggerSettingsPresent())
                                                {
                                                    controllerProfile.GuiContext |= 64ul;
                                                }
                                                if (gamepadXBBindingCollection.IsMainAdaptiveRightTriggerSettingsPresent() || gamepadXBBindingCollection.IsAnyShiftAdaptiveRightTriggerSettingsPresent())
                                                {
                                                    controllerProfile.GuiContext |= 128ul;
                                                }
                                            }
                                        }

                                        // This sets the controller's bit in PaddleLockMask, for
                                        // example 1 << 2 = 0x4 for entry 2. It applies only to
                                        // Elite controllers, and only while the
                                        // DisablePaddlesOnLocked registry value (default 1) is on.
                                        if (paddlesLockOnDisable && currentControllerType.IsAnyXboxElite())
                                        {
                                            controllerProfile.PaddleLockMask |= (ushort)(1 << controllerIndex);
                                        }

                                        #region CompileGamepad Inside
                                        // Compiles this gamepad's main-layer bindings. It shares
                                        // the remap array, profile, counters and macro state by
                                        // reference with the other steps, so everything it adds
                                        // follows the earlier steps' macros and button numbers. A
                                        // failure frees configData and stops.
                                        if (!CompileGamepad(controllerIndex, currentId, currentControllerType, ref jalraLiaKernelRemapArray, ref controllerProfile, gamepadXBBindingCollection, configDataAnalyzer, ref VariableOffset,
                                            ref virtualGlobalButtons, ref macroCounter, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needMobileControllerFeature, ref needRadialMenuFeature,
                                            ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isExternalStickyScroll, licenseData,
                                            analogTriggersPresentCurrent, triggerRumblePresentCurrent, gyroSensorPresent, isJoyconPairParsed, ref multiTapTimeHoldCollection,
                                            keyboardRelatedMouseJsTransformExist, logTag, userSettingsService))
                                        {
                                            if (!string.IsNullOrEmpty(logTag))
                                            {
                                                Tracer.TraceWriteTag(logTag, $"CompileGamepad: failed");
                                            }

                                            Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: CompileGamepad failed");
                                            ConfigData.FreeConfigData(ref configData);
                                            return false;
                                        }
                                        #endregion

                                        controllerInfo = configDataAnalyzer.GetControllerInfo(ref controllerInfos, controllerIndex, currentId, currentControllerType, gamepadCompiledCount, 0, 0);
                                        // In the main layer, every layer's remap of this
                                        // controller is registered with the controller info. Each
                                        // shift pass then refreshes only its own layer.
                                        for (var curLayer = 0; curLayer < layersCount; curLayer++)
                                        {
                                            controllerInfo.SetRemap(jalraLiaKernelRemapArray[controllerIndex, curLayer], (LayerType)curLayer, currentControllerType);
                                        }
                                        // Counted only after a successful compile, so the next
                                        // gamepad collection picks the next gamepad sub-config.
                                        gamepadCompiledCount++;
                                        #region Keypad - Gamepad Controller Family (Internal Keyboard and Touchpad Controls)
                                        if (currentControllerType.IsGamepadWithBuiltInAnyKeypad() && fullControllersList != null && fullControllersList.Exists(x => x.GetAdditionalControllerType() == AdditionalControllerType.GamepadInternalKeyboard && x.ContainerId == containerId))
                                        {
                                            // A gamepad with a built-in keypad or mouse uses an
                                            // extra controller entry for each. For example, a
                                            // gamepad at entry 0 with both puts the keypad at 1
                                            // and the mouse at 2, and the index moves on to 3
                                            // afterwards.
                                            controllerIndex++;
                                            var controllerInfoFromFullControllersList = fullControllersList.Find(x => x.GetAdditionalControllerType() == AdditionalControllerType.GamepadInternalKeyboard && x.ContainerId == containerId);
                                            if (!string.IsNullOrEmpty(logTag))
                                            {
                                                Tracer.TraceWriteTag(logTag, " ");
                                                Tracer.TraceWriteTag(logTag, $"ControllerType: \"{currentControllerType.GetDescription()} consumer\"");
                                                Tracer.TraceWriteTag(logTag, $"Id: 0x{controllerInfoFromFullControllersList.Id:X} / {controllerInfoFromFullControllersList.Id}");
                                            }
                                            // A one-entry collection is built so the built-in
                                            // keypad compiles through the normal peripheral path,
                                            // typed as Consumer, with the parent's binding
                                            // collection.
                                            var controllerInfoFromFullControllersListNew = new ControllerProfileInfoCollection
                                            {
                                                ControllerFamily = ControllerFamily.Keyboard,

                                                ControllerProfileInfos = new ControllerProfileInfo[1],
                                            };
                                            controllerInfoFromFullControllersListNew.ControllerProfileInfos[0] = new ControllerProfileInfo
                                            {
                                                Id = controllerInfoFromFullControllersList.Id,

                                                ControllerType = ControllerTypeEnum.Consumer,
                                                VendorId = controllerInfoFromFullControllersList.VendorId,
                                                ProductId = controllerInfoFromFullControllersList.ProductId,

                                                ContainerId = controllerInfoFromFullControllersList.ContainerId
                                            };

                                            // The built-in keypad compiles with the current
                                            // keyboard and mouse counts but does not advance them.
                                            // A separate keyboard collection later still starts
                                            // from keyboard sub-config 0.
                                            if (!CompilePeripheral(ref controllerInfos, controllerIndex, keyboardCompiledCount, mouseCompiledCount, controllerInfoFromFullControllersListNew,
                                                ref jalraLiaKernelRemapArray, ref controllerProfile, gamepadXBBindingCollection, ref VariableOffset, ref virtualGlobalButtons,
                                                configDataAnalyzer, ref macroCounter, layer, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needMobileControllerFeature, ref needRadialMenuFeature, ref needFeatureAdditionalInfo,
                                                ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isExternalStickyScroll, licenseData, ref multiTapTimeHoldCollection, logTag))
                                            {
                                                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: CompilePeripheral failed");

                                                // Free memory
                                                ConfigData.FreeConfigData(ref configData);
                                                return false;
                                            }
                                        }
                                        #endregion
                                        #region Mouse - Gamepad Controller Family (Internal Mouse Controls)
                                        // This block runs after the keypad block, so a gamepad
                                        // with both gets the keypad entry first and the mouse
                                        // entry after it.
                                        if (currentControllerType.IsGamepadWithBuiltInMouse() && fullControllersList != null && fullControllersList.Exists(x => x.GetAdditionalControllerType() == AdditionalControllerType.GamepadInternalMouse && x.ContainerId == containerId))
                                        {
                                            controllerIndex++;
                                            var controllerInfoFromFullControllersList = fullControllersList.Find(x => x.GetAdditionalControllerType() == AdditionalControllerType.GamepadInternalMouse && x.ContainerId == containerId);
                                            if (!string.IsNullOrEmpty(logTag))
                                            {
                                                Tracer.TraceWriteTag(logTag, " ");
                                                Tracer.TraceWriteTag(logTag, $"ControllerType: \"{currentControllerType.GetDescription()} mouse\"");
                                                Tracer.TraceWriteTag(logTag, $"Id: 0x{controllerInfoFromFullControllersList.Id:X} / {controllerInfoFromFullControllersList.Id}");
                                            }

                                            var controllerInfoFromFullControllersListNew = new ControllerProfileInfoCollection
                                            {
                                                ControllerFamily = ControllerFamily.Mouse,

                                                ControllerProfileInfos = new ControllerProfileInfo[1],
                                            };
                                            controllerInfoFromFullControllersListNew.ControllerProfileInfos[0] = new ControllerProfileInfo
                                            {
                                                Id = controllerInfoFromFullControllersList.Id,

                                                ControllerType = ControllerTypeEnum.Mouse,
                                                VendorId = controllerInfoFromFullControllersList.VendorId,
                                                ProductId = controllerInfoFromFullControllersList.ProductId,

                                                ContainerId = controllerInfoFromFullControllersList.ContainerId
                                            };
                                            if (!CompilePeripheral(ref controllerInfos, controllerIndex, keyboardCompiledCount, mouseCompiledCount,
                                                controllerInfoFromFullControllersListNew,
                                                ref jalraLiaKernelRemapArray, ref controllerProfile, gamepadXBBindingCollection, ref VariableOffset, ref virtualGlobalButtons,
                                                configDataAnalyzer, ref macroCounter, layer, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needMobileControllerFeature, ref needRadialMenuFeature, ref needFeatureAdditionalInfo,
                                                ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isExternalStickyScroll, licenseData, ref multiTapTimeHoldCollection, logTag))
                                            {
                                                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: CompilePeripheral failed");

                                                // Free memory
                                                ConfigData.FreeConfigData(ref configData);
                                                return false;
                                            }
                                            // Azeron / Cyro
                                            if (currentControllerType.IsAzeronCyro())
                                            {
                                                // For IsAzeronCyro controllers, scroll from the
                                                // built-in mouse is passed to the virtual mouse in
                                                // the main layer only. A failure stops the compile.
                                                if (!MouseScrollToVirtualMouseScroll(controllerIndex, ref jalraLiaKernelRemapArray, ref controllerProfile, configDataAnalyzer,
                                                    ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex))
                                                {
                                                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: MouseScrollToVirtualMouseScroll failed");
                                                    return false;
                                                }

                                                // For IsAzeronCyro controllers, mouse buttons 0 to 4
                                                // and 9 to 12 are marked unmapped, which is mask
                                                // 0x1E1F. Buttons 5 to 8 keep their default
                                                // behaviour.
                                                for (byte originalAzeronCyroButtonIndex = 0; originalAzeronCyroButtonIndex <= 4; originalAzeronCyroButtonIndex++)
                                                    jalraLiaKernelRemapArray[controllerIndex, layer].Mouse.UnmappedButtons |= (ushort)(1 << originalAzeronCyroButtonIndex);

                                                for (byte originalAzeronCyroButtonIndex = 9; originalAzeronCyroButtonIndex <= 12; originalAzeronCyroButtonIndex++)
                                                    jalraLiaKernelRemapArray[controllerIndex, layer].Mouse.UnmappedButtons |= (ushort)(1 << originalAzeronCyroButtonIndex);
                                            }
                                        }
                                        #endregion
                                    }
                                    #endregion
                                    // This step covers the gamepad itself, on top of any steps
                                    // taken for a built-in keypad or mouse. For example, a plain
                                    // gamepad at entry 4 leaves the index at 5 for the next
                                    // collection.
                                    controllerIndex++;
                                }
                            }
                            #endregion

                            #region ControllerFamily - Keyboard / Mouse
                            if (controllerInformation.ControllerFamily == ControllerFamily.Keyboard || controllerInformation.ControllerFamily == ControllerFamily.Mouse)
                            {
                                // Collections that hold only Unknown devices are skipped entirely
                                // and take no index.
                                if (controllerInformation.ControllerProfileInfos.Any(x => x.ControllerType != ControllerTypeEnum.Unknown))
                                {
                                    MainXBBindingCollection peripheralXBBindingCollection = null;
                                    if (controllerInformation.ControllerFamily == ControllerFamily.Keyboard)
                                    {
                                        if (!string.IsNullOrEmpty(logTag))
                                        {
                                            Tracer.TraceWriteTag(logTag, " ");
                                            Tracer.TraceWriteTag(logTag, $"--- \"Keyboard Group\" ---");
                                        }

                                        // The same fallback as for gamepads: the Nth collection of
                                        // this family uses the Nth sub-config, and later
                                        // collections fall back to sub-config 0. The first
                                        // collection with no sub-config gets none.
                                        if (configData.IsSubConfigKeyboardExist(keyboardCompiledCount))
                                        {
                                            peripheralXBBindingCollection = configData.FindSubConfigKeyboard(keyboardCompiledCount, false)?.MainXBBindingCollection;
                                        }
                                        else if (keyboardCompiledCount > 0 && configData.IsSubConfigKeyboardExist(0))
                                        {
                                            peripheralXBBindingCollection = configData.FindSubConfigKeyboard(0, false)?.MainXBBindingCollection;
                                        }
                                    }

                                    if (controllerInformation.ControllerFamily == ControllerFamily.Mouse)
                                    {
                                        if (!string.IsNullOrEmpty(logTag))
                                        {
                                            Tracer.TraceWriteTag(logTag, " ");
                                            Tracer.TraceWriteTag(logTag, $"--- \"Mouse Group\" ---");
                                        }

                                        if (configData.IsSubConfigMouseExist(mouseCompiledCount))
                                        {
                                            peripheralXBBindingCollection = configData.FindSubConfigMouse(mouseCompiledCount, false)?.MainXBBindingCollection;
                                        }
                                        else if (mouseCompiledCount > 0 && configData.IsSubConfigMouseExist(0))
                                        {
                                            peripheralXBBindingCollection = configData.FindSubConfigMouse(0, false)?.MainXBBindingCollection;
                                        }
                                    }

                                    if (peripheralXBBindingCollection != null)
                                    {
                                        if (!string.IsNullOrEmpty(logTag) && peripheralXBBindingCollection.VirtualKeyboardRepeatRate != KeyboardRepeatType.Native)
                                        {
                                            Tracer.TraceWriteTag(logTag, $"Virtual keyboard repeat rate: {peripheralXBBindingCollection.VirtualKeyboardRepeatRate.GetDescription()}");
                                        }

                                        // The whole collection, possibly with several devices, is
                                        // passed with the current starting index.
                                        if (!CompilePeripheral(ref controllerInfos, controllerIndex, keyboardCompiledCount, mouseCompiledCount, controllerInformation,
                                            ref jalraLiaKernelRemapArray, ref controllerProfile, peripheralXBBindingCollection, ref VariableOffset, ref virtualGlobalButtons,
                                            configDataAnalyzer, ref macroCounter, layer, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needMobileControllerFeature, ref needRadialMenuFeature, ref needFeatureAdditionalInfo,
                                            ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isExternalStickyScroll, licenseData, ref multiTapTimeHoldCollection, logTag))
                                        {
                                            Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: CompilePeripheral failed");

                                            // Free memory
                                            ConfigData.FreeConfigData(ref configData);
                                            return false;
                                        }

                                        switch (controllerInformation.ControllerFamily)
                                        {
                                            // Counted only when a sub-config was found and
                                            // compiled, so a collection without one does not use
                                            // up a sub-config number.
                                            case ControllerFamily.Keyboard: keyboardCompiledCount++; break;
                                            case ControllerFamily.Mouse: mouseCompiledCount++; break;
                                        }
                                    }

                                    // The index moves past every known device in the collection,
                                    // even when no sub-config was found for it. This keeps later
                                    // entries lined up with their controller slots.
                                    controllerIndex = (byte)(controllerIndex + controllerInformation.ControllerProfileInfos.Count(x => x.ControllerType != ControllerTypeEnum.Unknown));
                                }
                            }
                            #endregion
                        }
                        #endregion
                    }
                }
                #endregion

                // Set back to the starting values before the shift branch, which uses the same
                // counters and must begin at entry 0.
                controllerIndex = 0;
                gamepadCompiledCount = 0;
                keyboardCompiledCount = 0;
                mouseCompiledCount = 0;

                #region Layer 1+ (Shift_1/2/3)
                // Shift layers repeat the controller walk with the shift compilers. layer - 1 is
                // the 0-based shift index passed to them, so layer 1 is shift 0.
                if (layer >= 1)
                {
                    if (!string.IsNullOrEmpty(logTag))
                    {
                        Tracer.TraceWriteTag(logTag, " ");
                        Tracer.TraceWriteTag(logTag, $"---");
                        Tracer.TraceWriteTag(logTag, $"\"Compile Shift {layer}\"");
                    }

                    if (controllerInfos != null && controllerInfos.Length > 0)
                    {
                        // Masks for the shift layer use the shift index, while the main variant
                        // receives the main MaskBindingCollection directly.
                        if (!CompileComplexMasksShift(ref controllerInfos, ref controllerProfile, configData, ref VariableOffset, ref virtualGlobalButtons,
                            configDataAnalyzer,
                            ref macroCounter, layer - 1, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, ref totalMacroSizeError, ref slotMacroList,
                            ref currentMacroIndex, ref isExternalStickyScroll, licenseData, ref multiTapTimeHoldCollection, logTag))
                        {
                            Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: CompileComplexMasksShift failed");

                            // Free memory
                            ConfigData.FreeConfigData(ref configData);
                            return false;
                        }

                        #region ControllerIndex for-loop
                        foreach (var controllerInformation in controllerInfos)
                        {
                            if (controllerIndex >= 15) break;
                            #region ControllerFamily - Gamepad (Don't split GAMEPAD pairs)
                            if (controllerInformation.ControllerFamily == ControllerFamily.Gamepad)
                            {
                                if (controllerInformation.ControllerProfileInfos.Any(x => x.ControllerType.IsGamepad()))
                                {
                                    if (!string.IsNullOrEmpty(logTag))
                                    {
                                        Tracer.TraceWriteTag(logTag, " ");
                                        Tracer.TraceWriteTag(logTag, "--- Gamepad ---");
                                        Tracer.TraceWriteTag(logTag, " ");
                                        Tracer.TraceWriteTag(logTag, $"ControllerIndex: {controllerIndex}");
                                    }

                                    var currentId = (ulong)0;
                                    var currentControllerType = ControllerTypeEnum.Unknown;
                                    var analogTriggersPresentCurrent = true;
                                    var motorRumblePresentCurrent = false;
                                    var triggerRumblePresentCurrent = false;
                                    var gyroSensorPresent = true;
                                    var gamepadTouchpadPresent = false;

                                    var containerId = Guid.Empty;

                                    // The same selection as in the main pass: only the first
                                    // gamepad-type info in the collection is used.
                                    foreach (var profileInfo in controllerInformation.ControllerProfileInfos)
                                    {
                                        if (profileInfo.ControllerType.IsGamepad())
                                        {
                                            if (!string.IsNullOrEmpty(logTag))
                                            {
                                                Tracer.TraceWriteTag(logTag, $"ControllerType: \"{profileInfo.ControllerType.GetDescription()}\"");
                                                Tracer.TraceWriteTag(logTag, $"Id: 0x{profileInfo.Id:X} / {profileInfo.Id}");
                                            }
                                            currentId = profileInfo.Id;
                                            currentControllerType = profileInfo.ControllerType;
                                            analogTriggersPresentCurrent = profileInfo.AnalogTriggersPresent;
                                            motorRumblePresentCurrent = profileInfo.MotorRumbleMotorPresent;
                                            triggerRumblePresentCurrent = profileInfo.TriggerRumbleMotorPresent;
                                            gyroSensorPresent = profileInfo.GyroscopePresent || profileInfo.AccelerometerPresent;
                                            gamepadTouchpadPresent = profileInfo.TouchpadPresent;

                                            containerId = profileInfo.ContainerId;

                                            break;
                                        }
                                    }

                                    #region Gamepad
                                    MainXBBindingCollection gamepadXBBindingCollection = null;
                                    bool keyboardRelatedMouseJsTransformExist = false;
                                    if (configData.IsSubConfigGamepadExist(gamepadCompiledCount))
                                    {
                                        gamepadXBBindingCollection = configData.FindSubConfigGamepad(gamepadCompiledCount, false)?.MainXBBindingCollection;
                                    }
                                    else if (gamepadCompiledCount > 0 && configData.IsSubConfigGamepadExist(0))
                                    {
                                        keyboardRelatedMouseJsTransformExist = true;
                                        gamepadXBBindingCollection = configData.FindSubConfigGamepad(0, false)?.MainXBBindingCollection;
                                    }

                                    // Unlike the main pass, there is no hiding, trackpad check,
                                    // paddle remap or paddle lock here. Those are set once, in
                                    // layer 0.
                                    if (gamepadXBBindingCollection != null && currentControllerType.IsGamepad())
                                    {
                                        var isEngine = currentControllerType.IsAnyEngineController() && !licenseData.IsMobileControllerFeatureUnlocked;

                                        // This flag was settled in the layer 0 pass, so shift
                                        // layers compile hardware-to-virtual for the same gamepads
                                        // as the main layer did.
                                        if (hasVirtualMappingExist)
                                        {
                                            uint hidPrioriry = 32;
                                            if (!jsonInfo.IsMappingExist && !jsonInfo.IsUserCommandExist && !jsonInfo.IsMaskExist)
                                            {
                                                hidPrioriry = configData.IsExternal ? 2u : 1u;
                                            }

                                            // In shift layers, gyro is passed as gyroSensorPresent
                                            // without the one-gamepad limit of the main layer. A
                                            // failure is only traced.
                                            if (!isEngine && !CompileGamepadHardwareToVirtualGamepad(configDataAnalyzer, layersCount, ref controllerInfos, ref jalraLiaKernelRemapArray, ref controllerProfile, gamepadXBBindingCollection, ref VariableOffset,
                                                ref virtualGlobalButtons, ref macroCounter, layer, ref slotMacroList, currentControllerType, configData.VirtualGamepadType,
                                                controllerIndex, ref currentMacroIndex, ref totalMacroSizeError, ref needAdvancedMappingFeature,
                                                analogTriggersPresentCurrent, gamepadTouchpadPresent, motorRumblePresentCurrent, triggerRumblePresentCurrent,
                                                gyroSensorPresent, licenseData.IsAdvancedMappingFeatureUnlocked, hidPrioriry, logTag))
                                            {
                                                if (!string.IsNullOrEmpty(logTag))
                                                {
                                                    Tracer.TraceWriteTag(logTag, $"Compile gamepad hardware to virtual gamepad in shift: failed");
                                                }
                                                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: shift CompileHwVirtual return false");
                                            }
                                        }

                                        if (gamepadXBBindingCollection.IsAnyAdaptiveTriggerSettingsPresent() && currentControllerType.IsAnySonyDualSense())
                                        {
                                            // Trigger data for the shift is attached to this layer
                                            // number through ProcessOnLayerChange. A failure stops
                                            // the compile.
                                            var adaptiveTriggerData = CompileAdaptiveTriggerSettingsInShift(controllerIndex, currentControllerType, gamepadXBBindingCollection, layer - 1);
                                            if (adaptiveTriggerData != null && adaptiveTriggerData.Length != 0)
                                            {
                                                if (!ProcessOnLayerChange(controllerIndex, ref controllerProfile, layer, adaptiveTriggerData, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex))
                                                {
                                                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: ProcessOnLayerChange failed!");
                                                    return false;
                                                }
                                            }
                                        }

                                        #region CompileGamepad Inside
                                        // A shift layer is compiled only if this collection
                                        // defines it. For example, a collection with 2 shifts
                                        // skips layers 3 and up.
                                        if (layer - 1 < gamepadXBBindingCollection.ShiftXBBindingCollections.Count && !CompileGamepadShift(controllerIndex, currentId, currentControllerType, ref controllerProfile, gamepadXBBindingCollection, configDataAnalyzer, ref VariableOffset, ref virtualGlobalButtons,
                                            ref macroCounter, layer - 1, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needMobileControllerFeature, ref needRadialMenuFeature,
                                            ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isExternalStickyScroll, licenseData,
                                            analogTriggersPresentCurrent, triggerRumblePresentCurrent, gyroSensorPresent, isJoyconPairParsed, ref multiTapTimeHoldCollection,
                                            keyboardRelatedMouseJsTransformExist, logTag))
                                        {
                                            Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: CompileGamepadShift failed");

                                            // Free memory
                                            ConfigData.FreeConfigData(ref configData);
                                            return false;
                                        }
                                        #endregion

                                        var controllerInfo = configDataAnalyzer.GetControllerInfo(ref controllerInfos, controllerIndex, currentId, currentControllerType, gamepadCompiledCount, 0, 0);
                                        // Only this shift layer's remap is registered here.
                                        controllerInfo.SetRemap(jalraLiaKernelRemapArray[controllerIndex, layer], (LayerType)layer, currentControllerType);
                                        // Counted even when this layer's shift was skipped, so
                                        // gamepad sub-config numbering stays the same as in layer
                                        // 0.
                                        gamepadCompiledCount++;
                                        #region Keypad - Gamepad Controller Family (Internal Keyboard and Touchpad Controls)
                                        if (currentControllerType.IsGamepadWithBuiltInAnyKeypad() && fullControllersList != null && fullControllersList.Exists(x => x.GetAdditionalControllerType() == AdditionalControllerType.GamepadInternalKeyboard && x.ContainerId == containerId))
                                        {
                                            controllerIndex++;
                                            var controllerInfoFromFullControllersList = fullControllersList.Find(x => x.GetAdditionalControllerType() == AdditionalControllerType.GamepadInternalKeyboard && x.ContainerId == containerId);
                                            if (!string.IsNullOrEmpty(logTag))
                                            {
                                                Tracer.TraceWriteTag(logTag, " ");
                                                Tracer.TraceWriteTag(logTag, $"ControllerType: \"{currentControllerType.GetDescription()} consumer\"");
                                                Tracer.TraceWriteTag(logTag, $"Id: 0x{controllerInfoFromFullControllersList.Id:X} / {controllerInfoFromFullControllersList.Id}");
                                            }

                                            var controllerInfoFromFullControllersListNew = new ControllerProfileInfoCollection
                                            {
                                                ControllerFamily = ControllerFamily.Keyboard,

                                                ControllerProfileInfos = new ControllerProfileInfo[1],
                                            };
                                            controllerInfoFromFullControllersListNew.ControllerProfileInfos[0] = new ControllerProfileInfo
                                            {
                                                Id = controllerInfoFromFullControllersList.Id,

                                                ControllerType = ControllerTypeEnum.Consumer,
                                                VendorId = controllerInfoFromFullControllersList.VendorId,
                                                ProductId = controllerInfoFromFullControllersList.ProductId,

                                                ContainerId = controllerInfoFromFullControllersList.ContainerId
                                            };

                                            // The built-in keypad's shift is compiled only when
                                            // the parent gamepad's collection defines this shift.
                                            if (layer - 1 < gamepadXBBindingCollection.ShiftXBBindingCollections.Count && !CompilePeripheralShift(ref controllerInfos, controllerIndex, keyboardCompiledCount, mouseCompiledCount, controllerInfoFromFullControllersListNew,
                                                ref jalraLiaKernelRemapArray, ref controllerProfile, gamepadXBBindingCollection, ref VariableOffset, ref virtualGlobalButtons,
                                                configDataAnalyzer, ref macroCounter, layer - 1, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needMobileControllerFeature, ref needRadialMenuFeature, ref needFeatureAdditionalInfo,
                                                ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isExternalStickyScroll, licenseData, ref multiTapTimeHoldCollection, logTag))
                                            {
                                                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: CompilePeripheralShift failed");

                                                // Free memory
                                                ConfigData.FreeConfigData(ref configData);
                                                return false;
                                            }
                                        }
                                        #endregion
                                        #region Mouse - Gamepad Controller Family (Internal Mouse Controls)
                                        if (currentControllerType.IsGamepadWithBuiltInMouse() && fullControllersList != null && fullControllersList.Exists(x => x.GetAdditionalControllerType() == AdditionalControllerType.GamepadInternalMouse && x.ContainerId == containerId))
                                        {
                                            controllerIndex++;
                                            var controllerInfoFromFullControllersList = fullControllersList.Find(x => x.GetAdditionalControllerType() == AdditionalControllerType.GamepadInternalMouse && x.ContainerId == containerId);
                                            if (!string.IsNullOrEmpty(logTag))
                                            {
                                                Tracer.TraceWriteTag(logTag, " ");
                                                Tracer.TraceWriteTag(logTag, $"ControllerType: \"{currentControllerType.GetDescription()} mouse\"");
                                                Tracer.TraceWriteTag(logTag, $"Id: 0x{controllerInfoFromFullControllersList.Id:X} / {controllerInfoFromFullControllersList.Id}");
                                            }

                                            var controllerInfoFromFullControllersListNew = new ControllerProfileInfoCollection
                                            {
                                                ControllerFamily = ControllerFamily.Mouse,

                                                ControllerProfileInfos = new ControllerProfileInfo[1],
                                            };
                                            controllerInfoFromFullControllersListNew.ControllerProfileInfos[0] = new ControllerProfileInfo
                                            {
                                                Id = controllerInfoFromFullControllersList.Id,

                                                ControllerType = ControllerTypeEnum.Mouse,
                                                VendorId = controllerInfoFromFullControllersList.VendorId,
                                                ProductId = controllerInfoFromFullControllersList.ProductId,

                                                ContainerId = controllerInfoFromFullControllersList.ContainerId
                                            };

                                            // The IsAzeronCyro unmapped buttons are set for this
                                            // layer only when the shift exists. Scroll forwarding
                                            // is not repeated in shift layers.
                                            if (layer - 1 < gamepadXBBindingCollection.ShiftXBBindingCollections.Count)
                                            {
                                                if (!CompilePeripheralShift(ref controllerInfos, controllerIndex, keyboardCompiledCount, mouseCompiledCount, controllerInfoFromFullControllersListNew,
                                                    ref jalraLiaKernelRemapArray, ref controllerProfile, gamepadXBBindingCollection, ref VariableOffset, ref virtualGlobalButtons,
                                                    configDataAnalyzer, ref macroCounter, layer - 1, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needMobileControllerFeature, ref needRadialMenuFeature, ref needFeatureAdditionalInfo,
                                                    ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isExternalStickyScroll, licenseData, ref multiTapTimeHoldCollection, logTag))
                                                {
                                                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: CompilePeripheralShift failed");

                                                    // Free memory
                                                    ConfigData.FreeConfigData(ref configData);
                                                    return false;
                                                }

                                                // Azeron / Cyro
                                                if (currentControllerType.IsAzeronCyro())
                                                {
                                                    for (byte originalAzeronCyroButtonIndex = 0; originalAzeronCyroButtonIndex <= 4; originalAzeronCyroButtonIndex++)
                                                        jalraLiaKernelRemapArray[controllerIndex, layer].Mouse.UnmappedButtons |= (ushort)(1 << originalAzeronCyroButtonIndex);

                                                    for (byte originalAzeronCyroButtonIndex = 9; originalAzeronCyroButtonIndex <= 12; originalAzeronCyroButtonIndex++)
                                                        jalraLiaKernelRemapArray[controllerIndex, layer].Mouse.UnmappedButtons |= (ushort)(1 << originalAzeronCyroButtonIndex);
                                                }
                                            }
                                        }
                                        #endregion
                                    }
                                    #endregion
                                    controllerIndex++;
                                }
                            }
                            #endregion

                            #region ControllerFamily - Keyboard / Mouse
                            if (controllerInformation.ControllerFamily == ControllerFamily.Keyboard || controllerInformation.ControllerFamily == ControllerFamily.Mouse)
                            {
                                if (controllerInformation.ControllerProfileInfos.Any(x => x.ControllerType != ControllerTypeEnum.Unknown))
                                {
                                    MainXBBindingCollection peripheralXBBindingCollection = null;

                                    switch (controllerInformation.ControllerFamily)
                                    {
                                        case ControllerFamily.Keyboard:
                                            if (!string.IsNullOrEmpty(logTag))
                                            {
                                                Tracer.TraceWriteTag(logTag, " ");
                                                Tracer.TraceWriteTag(logTag, $"--- \"Keyboard Group\" ---");
                                            }

                                            if (configData.IsSubConfigKeyboardExist(keyboardCompiledCount))
                                            {
                                                peripheralXBBindingCollection = configData.FindSubConfigKeyboard(keyboardCompiledCount, false)?.MainXBBindingCollection;
                                            }
                                            else if (keyboardCompiledCount > 0 && configData.IsSubConfigKeyboardExist(0))
                                            {
                                                peripheralXBBindingCollection = configData.FindSubConfigKeyboard(0, false)?.MainXBBindingCollection;
                                            }
                                            break;
                                        case ControllerFamily.Mouse:
                                            if (!string.IsNullOrEmpty(logTag))
                                            {
                                                Tracer.TraceWriteTag(logTag, " ");
                                                Tracer.TraceWriteTag(logTag, $"--- \"Mouse Group\" ---");
                                            }

                                            if (configData.IsSubConfigMouseExist(mouseCompiledCount))
                                            {
                                                peripheralXBBindingCollection = configData.FindSubConfigMouse(mouseCompiledCount, false)?.MainXBBindingCollection;
                                            }
                                            else if (mouseCompiledCount > 0 && configData.IsSubConfigMouseExist(0))
                                            {
                                                peripheralXBBindingCollection = configData.FindSubConfigMouse(0, false)?.MainXBBindingCollection;
                                            }
                                            break;
                                    }

                                    if (peripheralXBBindingCollection != null)
                                    {
                                        // A peripheral whose collection has fewer shifts than this
                                        // layer is skipped for the compile but still counted
                                        // below, which keeps numbering aligned.
                                        if (layer - 1 < peripheralXBBindingCollection.ShiftXBBindingCollections.Count && !CompilePeripheralShift(ref controllerInfos, controllerIndex, keyboardCompiledCount, mouseCompiledCount, controllerInformation,
                                                ref jalraLiaKernelRemapArray, ref controllerProfile, peripheralXBBindingCollection, ref VariableOffset, ref virtualGlobalButtons,
                                                configDataAnalyzer, ref macroCounter, layer - 1, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needMobileControllerFeature, ref needRadialMenuFeature, ref needFeatureAdditionalInfo,
                                                ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isExternalStickyScroll, licenseData, ref multiTapTimeHoldCollection, logTag))
                                        {
                                            Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: CompilePeripheralShift failed");

                                            // Free memory
                                            ConfigData.FreeConfigData(ref configData);
                                            return false;
                                        }

                                        switch (controllerInformation.ControllerFamily)
                                        {
                                            case ControllerFamily.Keyboard: keyboardCompiledCount++; break;
                                            case ControllerFamily.Mouse: mouseCompiledCount++; break;
                                        }
                                    }

                                    controllerIndex = (byte)(controllerIndex + controllerInformation.ControllerProfileInfos.Count(x => x.ControllerType != ControllerTypeEnum.Unknown));
                                }
                            }
                            #endregion
                        }
                        #endregion
                    }

                    // No radial menu in Shift 1+. Only in Layer 0
                }
                #endregion
            }
            #endregion

            #region Radial Menu
            // Radial menus are compiled only for the main layer, and only when a jump exists, the
            // feature is licensed, and there are sector mappings and a base collection.
            if (jumpToRadialMenuExist && licenseData.IsRadialMenuFeatureUnlocked && configData.OverlayMenu?.IsAnySectorVirtualMappingPresent() == true && configData.IsRadialMenuBaseXbBindingCollectionPresent())
            {
                // Sector mappings are compiled first, and the apply manager then reads the
                // radialMenuSectorInfoCollection they filled.
                if (!CompileRadialMenuSectorMappings(configDataAnalyzer, ref radialMenuSectorInfoCollection, ref controllerProfile, configData, ref VariableOffset, ref virtualGlobalButtons,
                     ref macroCounter, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature,
                     ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isExternalStickyScroll, licenseData, logTag))
                {
                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: CompileRadialMenuSectorMappings failed");
                    return false;
                }

                if (!CompileRadialMenuApplyManager(ref controllerProfile, configData, ref radialMenuSectorInfoCollection, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex))
                {
                    Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: CompileRadialMenuApplyManager failed");
                    return false;
                }
            }
            #endregion

            #region Check controllerIds which are not presented in Config
            //Compile rest particular of virtual gamepad

            if (controllerTypes.Any(x => x == ControllerTypeEnum.Xbox360VirtualReWASD)
                && nvidiaShieldRemapRequired && fullControllersList != null && controllerProfile.HiddenControllersMask == 0)
            {
                // When no id is 0, entry 0 is used. The loop below stops as soon as the chosen
                // entry holds an id.
                int freeControllerProfileSlot = 0;
                for (int i = 0; i < controllerIds.Length; i++)
                {
                    if (controllerIds[i] == 0)
                    {
                        freeControllerProfileSlot = i;
                        break;
                    }
                }

                // Walks the controller entries looking for an IsNVidiaShield2015 gamepad whose
                // internal keyboard, matched by vendor and product id, is in fullControllersList.
                // That keyboard is then written into the free entry of the profile.
                for (var i = 0; i < controllerTypes.Length; i++)
                {
                    if (controllerProfile.Id[freeControllerProfileSlot] != 0) break;

                    if (controllerTypes[i].IsNVidiaShield2015() && fullControllersList.Exists(x => x.GetAdditionalControllerType() == AdditionalControllerType.Nvidia20015Controller && x.Id == controllerIds[i]))
                    {
                        var nvidia20015 = fullControllersList.Find(x => x.GetAdditionalControllerType() == AdditionalControllerType.Nvidia20015Controller && x.Id == controllerIds[i]);
                        if (fullControllersList.Exists(y => y.GetAdditionalControllerType() == AdditionalControllerType.GamepadInternalKeyboard && y.VendorId == nvidia20015.VendorId && y.ProductId == nvidia20015.ProductId))
                        {
                            var HIDDeviceasKB = fullControllersList.Find(y => y.GetAdditionalControllerType() == AdditionalControllerType.GamepadInternalKeyboard && y.VendorId == nvidia20015.VendorId && y.ProductId == nvidia20015.ProductId);
                            controllerProfile.Id[freeControllerProfileSlot] = HIDDeviceasKB.Id;
                            controllerProfile.Type[freeControllerProfileSlot] = HIDDeviceasKB.Type;
                            // The new entry's bit is set in WriteControllersMask; for example,
                            // entry 2 gives 1 << 2 = 0x4.
                            controllerProfile.WriteControllersMask |= (ushort)(1 << freeControllerProfileSlot);

                            // All mouse buttons 0 to 12 (mask 0x1FFF) are unmapped on layer 0, and
                            // that mouse remap is copied to every other layer so shifts behave the
                            // same.
                            for (byte originalNvidiaShieldButtonIndex = 0; originalNvidiaShieldButtonIndex <= 12; originalNvidiaShieldButtonIndex++)
                                jalraLiaKernelRemapArray[freeControllerProfileSlot, 0].Mouse.UnmappedButtons |= (ushort)(1 << originalNvidiaShieldButtonIndex);

                            for (int layer = 1; layer < layersCount; layer++)
                                jalraLiaKernelRemapArray[freeControllerProfileSlot, layer].Mouse = jalraLiaKernelRemapArray[freeControllerProfileSlot, 0].Mouse;

                            // The next candidate is the following entry. The loop goes on only
                            // while that entry is still empty.
                            freeControllerProfileSlot++;
                        }
                    }
                }
            }

            // Every connected controller, including ones with no sub-config, is checked for hiding
            // and gets its final remap for all layers. This runs after the edit above, so the
            // added entry is included too.
            for (var controllerI = 0; controllerI < controllerIds.Length; controllerI++)
            {
                // Entries with id 0 or physical type 0 are empty and are skipped.
                if (controllerIds[controllerI] != 0 && physicalControllerTypes[controllerI] != 0)
                {
                    // The type is rebuilt from the physical code and the id rather than taken from
                    // controllerTypes.
                    var controllerType = ControllerTypeEnumExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, physicalControllerTypes[controllerI], controllerIds[controllerI]);
                    if (controllerType.IsGamepad())
                    {
                        // The same hiding rule as in the main pass, without the config's
                        // HidePhysicalGamepad, which needs a sub-config.
                        if ((virtualGamepadMappingIsPresent && steamXboxControllerFilterExist) || controllerType.IsGamepadShouldBeAlwaysHidden())
                        {
                            FillHiddenControllersMask(ref controllerProfile, controllerIds[controllerI], (byte)controllerI, controllerType, hidePhysicalGamepadExist, simpleDeviceInfoList, controllerProfile.AuthControllerId);
                        }
                    }

                    // A missing controller info is only traced, and that entry's remaps are not
                    // registered.
                    var controllerInfo = configDataAnalyzer.FindControllerInfo((byte)controllerI, controllerIds[controllerI], controllerType);
                    if (controllerInfo == null)
                    {
                        Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: " +
                                          $"FindControllerInfo return NULL! " +
                                          $"Index {controllerI} / Id: {controllerIds[controllerI]} " +
                                          $"ControllerType: \"{controllerType.GetDescription()}\"");
                    }
                    else
                    {
                        for (int remapCurLayer = 0; remapCurLayer < layersCount; remapCurLayer++)
                        {
                            // All layers are registered again after the radial menu and
                            // extra-entry edits, so the last registration reflects those edits.
                            controllerInfo.SetRemap(jalraLiaKernelRemapArray[controllerI, remapCurLayer], (LayerType)remapCurLayer, controllerType);
                        }
                    }
                }
            }
            #endregion
            #region Layer Manager
            // The layer manager runs after every layer and the radial menu have been compiled,
            // because it uses the radial menu's global buttons.
            if (!CompileLayerManager(layersCount, ref jalraLiaKernelRemapArray, ref controllerProfile, configData, ref radialMenuVirtualGlobalButtons, licenseData, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, broadcast))
            {
                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: CompileLayerManager failed");

                // Free memory
                ConfigData.FreeConfigData(ref configData);
                return false;
            }
            #endregion

            // isExternalStickyScroll is set by any compile step above, so the flag must be added
            // after all of them.
            if (isExternalStickyScroll)
            {
                // Value 1 can sit beside value 2, which was set for virtual mapping.
                controllerProfile.CheatFlags |= 1;
            }

            #region Send Profile Type Statistics
            {
                if (sendStatistics && Enum.TryParse<Slot>(slot.ToString(), out Slot currentSlot) && currentSlot == slot)
                {
                    // The statistic flags start false and the counters start at 0. The counters
                    // also serve as the Nth sub-config index for the lookups below.
                    var hasVirtualMapping = false;
                    var hasRumbleMapping = false;
                    var hasMouseToStickMapping = false;
                    var maxMaskBindingCollectionRows = 0;
                    var maskBindingCollectionRowsCount = 0;
                    var gamepadConfigCounter = 0;
                    var keyboardConfigCounter = 0;
                    var mouseConfigCounter = 0;
                    // The hold and toggle values come from the multi-tap collection filled during
                    // compilation.
                    var shiftModifierMouseToStickJumpHold = multiTapTimeHoldCollection.JumpToShiftHold;
                    var shiftModifierMouseToStickJumpToggle = multiTapTimeHoldCollection.JumpToShiftToggle;

                    // Sub-configs of each family are counted in order, so the Nth gamepad,
                    // keyboard or mouse sub-config matches the Nth lookup.
                    foreach (var subConfigData in configData)
                    {
                        #region Gamepad
                        if (subConfigData.IsGamepad)
                        {
                            if (configData.FindSubConfigGamepad(gamepadConfigCounter, false)?.MainXBBindingCollection != null)
                            {
                                var gamepadXBBindingCollection = configData.FindSubConfigGamepad(gamepadConfigCounter, false).MainXBBindingCollection;
                                // Each flag is ORed across sub-configs, so one sub-config with the
                                // feature is enough.
                                hasVirtualMapping |= gamepadXBBindingCollection.HasVirtualMapping;
                                hasRumbleMapping |= gamepadXBBindingCollection.HasRumble;
                                hasMouseToStickMapping |= gamepadXBBindingCollection.HasMouseToStick;
                                gamepadConfigCounter++;
                            }
                        }
                        #endregion

                        #region Keyboard
                        if (subConfigData.IsKeyboard)
                        {
                            if (configData.FindSubConfigKeyboard(keyboardConfigCounter, false)?.MainXBBindingCollection != null)
                            {
                                var subConfigKeyboardGamepadXBBindingCollection = configData.FindSubConfigKeyboard(keyboardConfigCounter, false).MainXBBindingCollection;
                                // For keyboards, any keyboard binding counts as virtual mapping.
                                hasVirtualMapping |= subConfigKeyboardGamepadXBBindingCollection.ControllerBindings.Any(x => x.IsKeyboard);
                                keyboardConfigCounter++;
                            }
                        }
                        #endregion

                        #region Mouse
                        if (subConfigData.IsMouse)
                        {
                            if (configData.FindSubConfigMouse(mouseConfigCounter, false)?.MainXBBindingCollection != null)
                            {
                                var subConfigKeyboardGamepadXBBindingCollection = configData.FindSubConfigMouse(mouseConfigCounter, false).MainXBBindingCollection;
                                hasVirtualMapping |= subConfigKeyboardGamepadXBBindingCollection.HasVirtualMapping;
                                hasVirtualMapping |= subConfigKeyboardGamepadXBBindingCollection.ControllerBindings.Any(x => x.IsMouse);
                                hasMouseToStickMapping |= subConfigKeyboardGamepadXBBindingCollection.HasMouseToStick;
                                mouseConfigCounter++;
                            }
                        }
                        #endregion

                        #region MaskBindingCollection
                        foreach (var maskBindingCollection in configData.AdditionalData.Where(x => x.MaskBindingCollection != null))
                        {
                            // DefaultIfEmpty(0) keeps Max from throwing when a mask collection has
                            // no rows. The largest RelevantItemsCount found becomes the Shortcut
                            // value.
                            var currentMaxMaskBindingCollectionRows = maskBindingCollection.MaskBindingCollection.Select(x => x.MaskConditions.RelevantItemsCount).DefaultIfEmpty(0).Max();

                            if (maxMaskBindingCollectionRows < currentMaxMaskBindingCollectionRows)
                            {
                                maxMaskBindingCollectionRows = currentMaxMaskBindingCollectionRows;
                            }

                            maskBindingCollectionRowsCount += maskBindingCollection.MaskBindingCollection.Count;
                        }
                        #endregion
                    }

                    SenderGoogleAnalytics.SendProfileAppliedEvent(hasShiftExist, hasVirtualMapping, isAnyWheelExist, multiTapTimeHoldCollection, hasMouseToStickMapping, hasRumbleMapping, shiftModifierMouseToStickJumpHold, shiftModifierMouseToStickJumpToggle, needMacroFeature, needAdvancedMappingFeature, needRapidFireFeature, needRadialMenuFeature, jsonFamilyTag);
                    if (maxMaskBindingCollectionRows > 0)
                    {
                        SenderGoogleAnalytics.SendProfileAppliedEvent(jsonFamilyTag, "Shortcut", maxMaskBindingCollectionRows);
                    }
                    // ShortcutAmount is sent even when it is 0, while Shortcut is sent only when
                    // it is positive.
                    SenderGoogleAnalytics.SendProfileAppliedEvent(jsonFamilyTag, "ShortcutAmount", maskBindingCollectionRowsCount);
                    // The lookup repeats the online-id relation search. Nothing is sent when no
                    // device or client is found.
                    if (configData.IsExternal && externalDeviceRelationsCollection != null && !string.IsNullOrWhiteSpace(gameName) && !string.IsNullOrWhiteSpace(configName))
                    {
                        var externalDeviceRelation = GetExternalDeviceRelation(externalDeviceRelationsCollection, gameName, configName, controllerIdsFiltered);
                        var externalDevice = externalDeviceRelation?.ExternalDevice;
                        var externalDevicePath = externalDeviceRelation?.ExternalClient;
                        if (externalDevice != null && externalDevicePath != null)
                        {
                            // Bluetooth is split by client: console targets report BT_console.
                            var bluetoothDriverType = "Unknown";
                            if (externalDevice.DeviceType == ExternalDeviceType.GIMX)
                            {
                                bluetoothDriverType = "GIMX";
                            }
                            else if (externalDevice.DeviceType == ExternalDeviceType.ESP32)
                            {
                                bluetoothDriverType = "ESP32";
                            }
                            else if (externalDevice.DeviceType == ExternalDeviceType.ESP32S2)
                            {
                                bluetoothDriverType = "ESP32S2";
                            }
                            else if (externalDevice.DeviceType == ExternalDeviceType.Bluetooth)
                            {
                                bluetoothDriverType = externalDevicePath.IsConsole ? "BT_console" : "BT";
                            }
                            SenderGoogleAnalytics.SendProfileAppliedEvent(jsonFamilyTag, bluetoothDriverType, -1);
                        }
                    }
                }
            }
            #endregion

            #region Set applyToPhysicalBitmask
            if (applyToPhysicalAvailable)
            {
                if (!string.IsNullOrEmpty(logTag))
                {
                    Tracer.TraceWriteTag(logTag, " ");
                    Tracer.TraceWriteTag(logTag, $"---");
                    Tracer.TraceWriteTag(logTag, $"ApplyToPhysical: VirtualType = 0, VirtualFlags = 0");
                }
                // In apply-to-physical mode no virtual device is created. Both fields are cleared
                // here, after every earlier step that set them, so these zero values are the ones
                // that remain in the profile.
                controllerProfile.VirtualType = 0;
                controllerProfile.VirtualFlags = 0;

                // All three arrays must have equal length, because they are read by the same
                // index.
                if (controllerIds.Length == physicalControllerTypes.Length && controllerIds.Length == controllerTypes.Length)
                {
                    // Only gamepad entries can match. The first entry whose bit equals the
                    // analyzer's bitmask has its bits cleared, and the loop stops there.
                    for (var i = 0; i < controllerIds.Length; i++)
                    {
                        if (controllerTypes[i].IsGamepad())
                        {
                            // Only the chosen gamepad's bits are cleared from the hidden and
                            // exclusive masks, because the controller being remapped in place has
                            // to stay visible. The same bitmask goes into the low 16 bits of
                            // GuiContextExtended; for entry 3 that is 0x0008.
                            if ((ushort)(1 << i) == configDataAnalyzer.ApplyToPhysicalBitmask)
                            {
                                //HidePhysicalGamepad
                                if (Convert.ToBoolean(controllerProfile.HiddenControllersMask & configDataAnalyzer.ApplyToPhysicalBitmask))
                                {
                                    // &= ~mask clears just that bit. For example, mask 0x0008
                                    // applied to 0x000F leaves 0x0007.
                                    controllerProfile.HiddenControllersMask &= (ushort)~configDataAnalyzer.ApplyToPhysicalBitmask;
                                }

                                //ExclusiveHideXboxOrEliteGamepad
                                if (Convert.ToBoolean(controllerProfile.ExclusiveControllersMask & configDataAnalyzer.ApplyToPhysicalBitmask))
                                {
                                    controllerProfile.ExclusiveControllersMask &= (ushort)~configDataAnalyzer.ApplyToPhysicalBitmask;
                                }

                                controllerProfile.GuiContextExtended |= (uint)((ushort)configDataAnalyzer.ApplyToPhysicalBitmask & 0xFFFF);
                                break;
                            }
                        }
                    }
                }
            }
            #endregion

            #region Show info
            if (!string.IsNullOrEmpty(logTag))
            {
                Tracer.TraceWriteTag(logTag, " ");
                Tracer.TraceWriteTag(logTag, $"---");
                Tracer.TraceWriteTag(logTag, $"MacroCounter: {macroCounter}");
                Tracer.TraceWriteTag(logTag, $"CurrentMacroIndex: {currentMacroIndex}");
                // 262144 is printed as the full table size. The user figure is the lowered limit
                // left after the shared functions were placed.
                Tracer.TraceWriteTag(logTag, $"MacroTableSize: Total {262144} bytes / For User {MaxRewasdMacroTableSize} bytes");
                Tracer.TraceWriteTag(logTag, $"VirtualGlobalButtons: {VariableOffset}");
                Tracer.TraceWriteTag(logTag, $"VirtualGlobalButtons Function Press: {virtualGlobalMacroProcessLength} bytes");
                Tracer.TraceWriteTag(logTag, $"VirtualGlobalButtons Function Release: {virtualGlobalMacroReleaseLength} bytes");
                Tracer.TraceWriteTag(logTag, $"VarVirtualGlobalButtonBase: {(byte)VarName.VAR_VIRTUAL_GLOBAL_BUTTON_BASE}");
                Tracer.TraceWriteTag(logTag, $"VarVirtualGlobalButtonMappingLockLayerLast: {(byte)VarName.VAR_VIRTUAL_GLOBAL_BUTTON_MAPPING_LOCK_LAYER_LAST}");
                Tracer.TraceWriteTag(logTag, $"VarMaxInUse: {(byte)VarName.VAR_MAX_IN_USE}");
                if (controllerProfile.AuthControllerId != 0)
                {
                    Tracer.TraceWriteTag(logTag, $"AuthControllerId: 0x{controllerProfile.AuthControllerId:X}");
                }
                Tracer.TraceWriteTag(logTag, $"HiddenControllersMask: 0x{controllerProfile.HiddenControllersMask:X} " +
                                             $"[bits: {Convert.ToString((int)controllerProfile.HiddenControllersMask, 2)}]");
                Tracer.TraceWriteTag(logTag, $"ExclusiveControllersMask: 0x{controllerProfile.ExclusiveControllersMask:X} " +
                                             $"[bits: {Convert.ToString((int)controllerProfile.ExclusiveControllersMask, 2)}]");
                if (applyToPhysicalAvailable)
                {
                    Tracer.TraceWriteTag(logTag, $"ApplyToPhysical: " +
                                      $"Id {physicalControllerForApply.Key} " +
                                      $"(0x{physicalControllerForApply.Key:X}) " +
                                      $"Type {physicalControllerForApply.Value}");

                    Tracer.TraceWriteTag(logTag, "ApplyToPhysical: " +
                                      $"Bitmask {applyToPhysicalBitmask} " +
                                      $"(0x{applyToPhysicalBitmask:X}) " +
                                      $"[bits: {Convert.ToString((long)applyToPhysicalBitmask, 2)}]");
                }
                Tracer.TraceWriteTag(logTag, " ");
                Tracer.TraceWriteTag(logTag, $"<<<<<<<<<<<<<<<<<<<<<<<<<<<");
                Tracer.TraceWriteTag(logTag, " ");
            }

            // VariableOffset counts the virtual buttons used. Above 32767 the apply fails, after
            // freeing configData.
            if (VariableOffset > 32767)
            {
                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: " +
                                  $"error! MaxVirtualButtons {VariableOffset} > {32767}");

                ConfigData.FreeConfigData(ref configData);
                return false;
            }

            // The count is one more than the offset, capped at 32767. For example, offset 100
            // gives 101, and offset 32767 gives 32767.
            controllerProfile.MaxVirtualButtons = (VariableOffset + 1) < 32767u
                ? (ushort)(VariableOffset + 1)
                : (ushort)32767;

            #endregion

            #region Copy KernelHidRemap to Remap (globalLayer) for apply
            // Only layer 0 is copied into the profile's Remap array. Each copy is typed from the
            // id and type stored in the profile at that index.
            for (var i = 0; i < controllerProfile.Remap.Length; i++)
            {
                // The type comes from the profile's own Id and Type, which FillControllerInfos and
                // the extra-entry block filled.
                controllerProfile.Remap[i] = jalraLiaKernelRemapArray[i, 0].DeepClone(
                    ControllerTypeEnumExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, controllerProfile.Type[i], controllerProfile.Id[i]));
            }
            #endregion

            #region Always refresh copy for macros each Cycle compile
            // All macros compiled for this slot are joined in the order they were added and
            // written as one block starting at initSlotMacroIndex. Each compile step before this
            // point records its offsets relative to that running index. When no macros were
            // produced, nothing is copied and the compile still succeeds.
            var bufferMacro = slotMacroList.SelectMany(x => x).ToArray();

            if (bufferMacro != null && bufferMacro.Length > 0)
            {
                // The traced size is the end offset, start plus length. For example, start 1000
                // with 500 bytes prints 1500, and that value must be below the lowered limit, such
                // as 262071, for the macros to be copied.
                Tracer.TraceWrite($"{nameof(CompileConfigToControllerProfileSlot)}: " +
                                  $"Slot macro size {((uint)initSlotMacroIndex + bufferMacro.Length)}");

                // This uses the lowered limit, not the full table size, because the top of the
                // table holds the shared process and release functions. The cast to long keeps the
                // sum from wrapping for large start indexes. When the macros do not fit, the apply
                // fails after freeing configData.
                if ((long)initSlotMacroIndex + bufferMacro.Length < MaxRewasdMacroTableSize)
                {
                    // The macros are copied at the slot's start offset. When they do not fit,
                    // nothing from this slot is written.
                    Buffer.BlockCopy(bufferMacro, 0, controllerProfile.Macros, (int)initSlotMacroIndex, bufferMacro.Length);
                }
                else
                {
                    ConfigData.FreeConfigData(ref configData);
                    return false;
                }
            }
            #endregion

            // Free memory
            ConfigData.FreeConfigData(ref configData);

            // Reached only after every step has succeeded and configData has been freed.
            return true;
        }
    }
}
