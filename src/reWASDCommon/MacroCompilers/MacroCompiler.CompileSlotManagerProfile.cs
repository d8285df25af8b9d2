/*
 * Builds the slot manager profile, a profile kept apart from the user's own profiles, and writes
 * it into the extended controller profile passed by reference. It reserves a fixed header at the
 * start of the macro table and places the global toggle macros at its end. User macros then fill
 * the space in between, in this order: controller bitmask macros, grouped virtual-button rules,
 * overlay hotkeys, slot hotkeys and elite slot-switch macros. The counters virtualButton,
 * macroCounter, currentMacroIndex, startMacroIndex and the totalMacroBytes list are passed by
 * reference to every helper so that each one appends after the previous. At the end, the gathered
 * bytes are copied into the table only if they fit below the toggle block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.reWASDMapping.PointSelectors;
using XBEliteWPF.Services.Interfaces;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Returns false when ServiceProfileIds or controllerInfos is null, when a required macro
        /// cannot be added, when the virtual button counter passes 32767, or when the collected
        /// macros overflow the table. Overlay, slot and elite hotkey failures are only traced. Once
        /// the blank profile is assigned, SlotManagerProfile stays replaced even if a later step
        /// returns false.
        /// </summary>
        public static bool CompileSlotManagerProfile(
            ref REWASD_CONTROLLER_PROFILE_EX controllerProfileEx,
            LicenseData licenseData,
            ControllerProfileInfoCollection[] controllerInfos,
            List<Tuple<ulong, uint>> duplicateGamepadCollection,
            SlotsHotkeyCollection hotkeyCollection,
            Dictionary<string, List<AssociatedControllerButton>> gamepadOverlayAssociatedButtonCollectionDict,
            Dictionary<string, List<AssociatedControllerButton>> mappingOverlayAssociatedButtonCollectionDict,
            Dictionary<string, List<AssociatedControllerButton>> mappingDescriptionsOverlayAssociatedButtonCollectionDict,
            IUserSettingsService userSettingsService,
            List<REWASD_CONTROLLER_INFO>? fullControllersList = null,
            List<Tuple<ulong, SimpleDeviceInfo>>? simpleDeviceInfoList = null)
        {
            // Running virtual button counter, shared by reference with every helper below, which
            // starts at 1. Its final value sets MaxVirtualButtons.
            uint virtualButton = 1;

            // MaxRewasdMacroTableSize is shared static state that this method shrinks after
            // placing the toggle macros. Resetting it here keeps repeated calls from shrinking it
            // further each time.
            MaxRewasdMacroTableSize = MaxRewasdMacroTableSizeInitial;

            uint macroCounter = 0;

            var totalMacroBytes = new List<byte[]>();
            // The first 55 bytes of the macro table are reserved, so appended macros start at
            // offset 55. This matches the copy offset used at the end.
            uint currentMacroIndex = 55;
            uint startMacroIndex = 0;

            if (controllerProfileEx.ServiceProfileIds == null)
            {
                Tracer.TraceWrite("CompileSlotManagerProfile: ServiceProfileIds is null");
                return false;
            }

            if (controllerInfos == null)
            {
                Tracer.TraceWrite("CompileSlotManagerProfile: ControllerInfos is null");
                return false;
            }

            // Moves SlotsWrapperId into the upper 32 bits and leaves the lower half free for
            // flags. For example, an id of 5 gives 0x0000_0005_0000_0000.
            ulong slotWrapperGuiContext = ((ulong)controllerProfileEx.SlotsWrapperId << 32) & 0xffff_ffff_0000_0000;


            // The profile is rebuilt from a blank instance on every call, so nothing from a
            // previous compile carries over.
            controllerProfileEx.SlotManagerProfile = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
            controllerProfileEx.SlotManagerProfile = controllerProfileEx.SlotManagerProfile.FillControllerInfos(
                controllerInfos,
                userSettingsService,
                duplicateGamepadCollection,
                true,
                fullControllersList,
                simpleDeviceInfoList: simpleDeviceInfoList);

            controllerProfileEx.SlotManagerProfile.Enabled = true;
            controllerProfileEx.SlotManagerProfile.GuiContext = slotWrapperGuiContext;
            // ORs the slot manager flag into the lower half of the context, which the shift above
            // left empty.
            controllerProfileEx.SlotManagerProfile.GuiContext |= (uint)eGuiContextFlags.SlotManager;
            controllerProfileEx.SlotManagerProfile.BroadcastFlags |= (ushort)eBroadcastContextFlags.SlotModeOn;
            // Fixed values written into the reserved header bytes. The appended macros never touch
            // them, because the final copy starts at offset 55.
            controllerProfileEx.SlotManagerProfile.Macros[0] = 0;
            controllerProfileEx.SlotManagerProfile.Macros[1] = 1;
            controllerProfileEx.SlotManagerProfile.Macros[3] = 2;
            controllerProfileEx.SlotManagerProfile.Macros[5] = 3;
            controllerProfileEx.SlotManagerProfile.Macros[7] = 4;
            controllerProfileEx.SlotManagerProfile.Macros[8] = 0;

            ConfigData currentConfigData = XBUtils.CreateConfigData(false);

            // The layer count sizes both global toggle macros and the VirtualGlobalButtons
            // container below.
            int layersCount = currentConfigData.LayersCount;
            var globalToggleOn =
                CompileVirtualGlobalDigitalButtonCommonFunctionProcess(
                    layersCount);
            int globalToggleOnSize = globalToggleOn.Length;

            byte[] globalToggleOff =
                CompileVirtualGlobalDigitalButtonCommonFunctionRelease(
                    layersCount);
            int globalToggleOffSize = globalToggleOff.Length;

            // Places the "on" toggle so that it ends one byte before the table limit, and the
            // "off" toggle just below it with a one-byte gap. For example, with a limit of 1000,
            // an on size of 20 and an off size of 10, on sits at 979–998 and off at 968–977.
            int positionGlobalToggleOn =
                (int)MaxRewasdMacroTableSize - globalToggleOnSize - 1;
            int positionGlobalToggleOff =
                positionGlobalToggleOn - globalToggleOffSize - 1;
            Buffer.BlockCopy(globalToggleOn, 0, controllerProfileEx.SlotManagerProfile.Macros,
                positionGlobalToggleOn, globalToggleOnSize);
            Buffer.BlockCopy(globalToggleOff, 0, controllerProfileEx.SlotManagerProfile.Macros,
                positionGlobalToggleOff, globalToggleOffSize);

            // Shrinks the usable limit to just below the "off" toggle. In the example above it
            // becomes 967, and the final size check keeps user macros under this value.
            MaxRewasdMacroTableSize = positionGlobalToggleOff - 1;

            var virtualGlobalButtons = new VirtualGlobalButtons(layersCount);

            var remapRules = GeneratorUtils.CreateInitialized2DimensionalArray<JALRALIA_KERNEL_REMAP>(15, layersCount);

            for (int x = 0; x < 15; x++)
            {
                for (int y = 0; y < layersCount; y++)
                {
                    remapRules[x, y] = JALRALIA_KERNEL_REMAP.CreateBlankInstance();
                }
            }

            // The toggle positions are passed so the analyzer can refer to them. The slot hotkeys
            // are passed only when the slot feature is unlocked, and the overlay dictionaries only
            // when the overlay is enabled; otherwise null is passed.
            ConfigDataAnalyzer configDataAnalyzer = new ConfigDataAnalyzer(
                currentConfigData
                , licenseData
                , controllerInfos
                , false
                , false
                , positionGlobalToggleOn
                , positionGlobalToggleOff
                , currentConfigData.VirtualDevicePerformance
                , userSettingsService
                , fullControllersList
                , true
                , licenseData.IsSlotFeatureUnlocked ? hotkeyCollection : null
                , userSettingsService.IsOverlayEnable ? gamepadOverlayAssociatedButtonCollectionDict : null
                , userSettingsService.IsOverlayEnable ? mappingOverlayAssociatedButtonCollectionDict : null
                , userSettingsService.IsOverlayEnable ? mappingDescriptionsOverlayAssociatedButtonCollectionDict : null
                , 0ul
                , 0u
                , 0u);

            // Fills virtualGlobalButtons and advances virtualButton. This must run before the
            // filter below, which reads the dictionary this call fills.
            configDataAnalyzer.GenerateControllersDigitalButtonBitmask(ref virtualButton, ref virtualGlobalButtons,
                false,
                false, " - ApplySlotManager");

            // The bitmask macro built here is added as the first user macro. A null or empty
            // result adds nothing.
            var additionalBaseMacro = configDataAnalyzer.ProcessControllersDigitalButtonBitmask(
                " - ApplySlotManager"); // Flags on controllers

            // Add controllers virtual buttons
            if (additionalBaseMacro?.Length > 0)
            {
                byte[] blankKeysList = new byte[1];
                byte forceAllowMacro = 0;
                // A failure here aborts the whole compile. The profile is already partly filled at
                // that point.
                if (!AddCustomMacrosToList(
                        ref controllerProfileEx.SlotManagerProfile,
                        ref macroCounter,
                        0,
                        ref additionalBaseMacro,
                        ref blankKeysList,
                        ref totalMacroBytes,
                        ref currentMacroIndex,
                        ref startMacroIndex,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        202,
                        0,
                        forceAllowMacro,
                        0,
                        true,
                        "skip"))
                {
                    Tracer.TraceWrite(
                        "CompileSlotManagerProfile: ProcessControllersDigitalButtonBitmask() TotalMacroSizeError!");
                    return false;
                }
            }

            // Compile Base virtual buttons to SlotManager virtual buttons.
            var virtualButtonsMacroRule = new List<byte[]>();
            var gamepadVirtualButtons = new List<GamepadButton>();
            var keyScanCodeVirtualButtons = new List<KeyScanCodeV2>();

            // Each pass takes one matching entry and collects all matching entries that share its
            // gamepad button or key scan code. The seen-lists below make each distinct button
            // produce exactly one group. For example, three entries for the same gamepad button,
            // with keys 10, 25 and 300, form one group on the first pass, and the other two passes
            // hit continue.
            var particularVirtualDevicesVirtualButtons = virtualGlobalButtons.VirtualGlobalDigitalButtonsDictionary.Where(x => x.Value != null && x.Value.IsValid() && x.Value.Mode == 150).ToList();
            foreach (var baseVirtualGlobalDigitalButton in particularVirtualDevicesVirtualButtons)
            {
                List<KeyValuePair<uint, VirtualGlobalDigitalButton>> latestVirtualGlobalDigitalButtons = null;
                // An entry that is neither a gamepad button nor a key scan code leaves
                // latestVirtualGlobalDigitalButtons null, so it produces no rule.
                if (baseVirtualGlobalDigitalButton.Value.ControllerButton.IsGamepad)
                {
                    if (gamepadVirtualButtons.Contains(baseVirtualGlobalDigitalButton.Value.ControllerButton
                           .GamepadButton))
                    {
                        continue;
                    }

                    gamepadVirtualButtons.Add(baseVirtualGlobalDigitalButton.Value.ControllerButton.GamepadButton);
                    latestVirtualGlobalDigitalButtons = virtualGlobalButtons
                   .VirtualGlobalDigitalButtonsDictionary.Where(x => x.Value != null && x.Value.IsValid() && x.Value.Mode == 150 && x.Value.ControllerButton.IsGamepad &&
                                                                        x.Value.ControllerButton.GamepadButton == baseVirtualGlobalDigitalButton.Value.ControllerButton.GamepadButton)
                                                             .ToList();
                }

                if (baseVirtualGlobalDigitalButton.Value.ControllerButton.IsKeyScanCode)
                {
                    if (keyScanCodeVirtualButtons.Contains(baseVirtualGlobalDigitalButton.Value.ControllerButton.KeyScanCode))
                    {
                        continue;
                    }

                    keyScanCodeVirtualButtons.Add(baseVirtualGlobalDigitalButton.Value.ControllerButton.KeyScanCode);
                    latestVirtualGlobalDigitalButtons = virtualGlobalButtons
                   .VirtualGlobalDigitalButtonsDictionary
                   .Where(x => x.Value != null && x.Value.IsValid() && x.Value.Mode == 150 && x.Value.ControllerButton.IsKeyScanCode &&
                               x.Value.ControllerButton.KeyScanCode == (KeyScanCodeV2)baseVirtualGlobalDigitalButton.Value.ControllerButton.KeyScanCode).ToList();
                }

                if (latestVirtualGlobalDigitalButtons?.Count > 0)
                {
                    // Allocates a new virtual button for the whole group from the shared counter.
                    // Its index is embedded twice in the closing record below.
                    if (!virtualGlobalButtons.InitVirtualGlobalButton(ref virtualButton, 0x8000, baseVirtualGlobalDigitalButton.Value.ControllerButton, 170, out VirtualGlobalDigitalButton outBaseVirtualGlobalDigitalButton))
                    {
                        Tracer.TraceWrite("CompileSlotManagerProfile: InitSpecialVirtualGlobalButton failed. SlotManager");
                        return false;
                    }

                    virtualButtonsMacroRule.Add(new byte[] { 150, 32, 0, 0 });

                    foreach (var latestVirtualGlobalDigitalButton in latestVirtualGlobalDigitalButtons)
                    {
                        // One record per grouped entry, with the entry's key split into a low and
                        // a high byte. For example, a key of 300 is written as 44 and 1.
                        virtualButtonsMacroRule.Add(new byte[]
                        {
                        31
                        , 0
                        , 0

                        , (byte)(latestVirtualGlobalDigitalButton.Key % 256) // pseudo count of pseudo key to check
                        , (byte)(latestVirtualGlobalDigitalButton.Key / 256) // pseudo count of pseudo key to check

                        , 4
                        , 0
                        , 152
                        , 32
                        , 1
                        , 0
                        });

                    }

                    // Closing record for the group, which writes the newly allocated button index
                    // in low/high byte order twice.
                    virtualButtonsMacroRule.Add(new byte[]
                    {
                    170, 32, 1

                    , 0

                    , 8
                    , 0
                    , 91
                    , 0
                    , 0
                    , (byte)(outBaseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex % 256) // virtual button index
                    , (byte)(outBaseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex / 256) // virtual button index
                    , 6
                    , 5
                    , 0
                    , 90
                    , 0
                    , 0
                    , (byte)(outBaseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex % 256) // virtual button index
                    , (byte)(outBaseVirtualGlobalDigitalButton.VirtualGlobalButtonIndex / 256) // virtual button index
                    });
                }
            }

            // Runs only when at least one group produced rules, so an empty list yields no macro
            // at all.
            if (virtualButtonsMacroRule.Count > 0)
            {
                byte[] finalMacro = new byte[] { 20, 4, 0 };
                virtualButtonsMacroRule.Add(finalMacro);

                // The size is measured after the fixed terminator is added but before the
                // three-byte jumpIf entry. Adding 3 therefore covers the whole rule, including
                // jumpIf itself.
                int macroSize = XBUtils.GetListRangeElementsTotalSize(ref virtualButtonsMacroRule, 0, virtualButtonsMacroRule.Count);
                // Stored as a 16-bit little-endian two's-complement value. For example, a
                // macroSize of 40 gives -43, which is written as low byte 0xD5 and high byte 0xFF.
                int jumpIfPseudo = 0 - (macroSize + 3);
                byte pseudoLow = (byte)(jumpIfPseudo & 0xff);
                byte pseudoHigh = (byte)((jumpIfPseudo >> 8) & 0xff);
                byte[] jumpIf = new byte[] { 6, pseudoLow, pseudoHigh };
                virtualButtonsMacroRule.Add(jumpIf);
            }

            // SelectMany on an empty list returns an empty array, so the length test is what skips
            // adding the macro.
            var finalMacroBytes = virtualButtonsMacroRule.SelectMany(x => x).ToArray();
            if (finalMacroBytes != null && finalMacroBytes.Length > 0)
            {
                byte[] blankKeysList = new byte[] { 3 };
                byte forceAllowMacro = 0;
                // A failure aborts the compile, just like the bitmask macro above.
                if (!AddCustomMacrosToList(
                        ref controllerProfileEx.SlotManagerProfile,
                        ref macroCounter,
                        0,
                        ref finalMacroBytes,
                        ref blankKeysList,
                        ref totalMacroBytes,
                        ref currentMacroIndex,
                        ref startMacroIndex,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        0,
                        202,
                        0,
                        forceAllowMacro,
                        0,
                        true,
                        "skip"))
                {
                    Tracer.TraceWrite("CompileSlotManagerProfile: Compile Base virtual buttons to SlotManager virtual buttons failed! TotalMacroSizeError!");
                    return false;
                }
            }

            // Hotkeys section of SlotManagerProfile compilation
            if (userSettingsService.IsOverlayEnable)
            {
                // Each overlay kind gets its own fresh maskItemBitMaskWrappers list, which is
                // shared by all hotkeys of that kind. A hotkey that fails is traced and skipped,
                // and the compile goes on.
                if (userSettingsService.IsOverlayShowGamepadEnable && gamepadOverlayAssociatedButtonCollectionDict.Count > 0)
                {
                    List<MaskItemBitMaskWrapper> maskItemBitMaskWrappers = new();
                    Tracer.TraceWrite("CompileSlotManagerProfile: CompileOverlayHotkey OverlayShowGamepad");
                    foreach (var overlayHotkey in gamepadOverlayAssociatedButtonCollectionDict)
                    {
                        if (!CompileOverlayHotkey(ref controllerProfileEx.SlotManagerProfile, 
                                overlayHotkey, 
                                RewasdHiddenServiceCommand.OverlayShowGamepad,
                                controllerInfos, 
                                ref virtualButton, 
                                ref virtualGlobalButtons,
                                ref macroCounter, 
                                ref startMacroIndex, 
                                ref totalMacroBytes, 
                                ref currentMacroIndex, maskItemBitMaskWrappers))
                        {
                            Tracer.TraceWrite("CompileSlotManagerProfile: CompileOverlayHotkey: OverlayShowGamepad failed");
                        }
                    }
                }

                if (userSettingsService.IsOverlayShowMappingsEnable && mappingOverlayAssociatedButtonCollectionDict.Count > 0)
                {
                    List<MaskItemBitMaskWrapper> maskItemBitMaskWrappers = new();
                    Tracer.TraceWrite("CompileSlotManagerProfile: CompileOverlayHotkey OverlayShowMappings");
                    foreach (var overlayHotkey in mappingOverlayAssociatedButtonCollectionDict)
                    {
                        if (!CompileOverlayHotkey(ref controllerProfileEx.SlotManagerProfile, 
                                overlayHotkey, 
                                RewasdHiddenServiceCommand.OverlayShowMappings,
                                controllerInfos, 
                                ref virtualButton, 
                                ref virtualGlobalButtons,
                                ref macroCounter, 
                                ref startMacroIndex, 
                                ref totalMacroBytes, 
                                ref currentMacroIndex, maskItemBitMaskWrappers))
                        {
                            Tracer.TraceWrite("CompileSlotManagerProfile: CompileOverlayHotkey: OverlayShowMappings failed");
                        }
                    }
                }

                // This block is gated by the same IsOverlayShowMappingsEnable flag as the mappings
                // block above.
                if (userSettingsService.IsOverlayShowMappingsEnable && mappingDescriptionsOverlayAssociatedButtonCollectionDict.Count > 0)
                {
                    List<MaskItemBitMaskWrapper> maskItemBitMaskWrappers = new();
                    Tracer.TraceWrite("CompileSlotManagerProfile: CompileOverlayHotkey OverlayShowMappingDescriptions");
                    foreach (var overlayHotkey in mappingDescriptionsOverlayAssociatedButtonCollectionDict)
                    {
                        if (!CompileOverlayHotkey(ref controllerProfileEx.SlotManagerProfile, 
                                overlayHotkey, 
                                RewasdHiddenServiceCommand.OverlayShowMappingDescriptions,
                                controllerInfos, 
                                ref virtualButton, 
                                ref virtualGlobalButtons,
                                ref macroCounter, 
                                ref startMacroIndex, 
                                ref totalMacroBytes, 
                                ref currentMacroIndex, maskItemBitMaskWrappers))
                        {
                            Tracer.TraceWrite(
                                "CompileSlotManagerProfile: CompileOverlayHotkey: OverlayShowMappingDescriptions failed");
                        }
                    }
                }
            }

            // This passes only when the analyzer was given the hotkey collection above.
            if (licenseData.IsSlotFeatureUnlocked && hotkeyCollection is not null)
            {
                // Runs three passes, with i set to 3, then 2, then 1. Slot hotkeys with three set
                // buttons are compiled first, then those with two, then those with one. For
                // example, if Slot2 has three set buttons and Slot1 has one, Slot2 is compiled in
                // the first pass and Slot1 in the last. Hotkeys with zero set buttons, or more
                // than three, are never compiled.
                for (var i = 3; i > 0; i--)
                {
                    if (hotkeyCollection.IsSlot1Enabled)
                    {
                        if (hotkeyCollection.Slot1AssociatedButtonCollection.Count(x => x.IsSet) == i)
                        {
                            // The slot's own service profile id comes first, followed by the other
                            // three in slot order. ServiceProfileIds must therefore hold at least
                            // four entries.
                            if (!CompileSlotHotkey(ref controllerProfileEx.SlotManagerProfile, Slot.Slot1, controllerProfileEx.ServiceProfileIds[0], controllerProfileEx.ServiceProfileIds[1], controllerProfileEx.ServiceProfileIds[2], controllerProfileEx.ServiceProfileIds[3], hotkeyCollection.Slot1AssociatedButtonCollection.Convert(), controllerInfos, ref virtualButton, ref virtualGlobalButtons,
                            ref macroCounter, ref startMacroIndex, ref totalMacroBytes, ref currentMacroIndex))
                            {
                                Tracer.TraceWrite("CompileSlotManagerProfile: CompileSlotHotkey for Slot1 failed");
                            }
                        }
                    }

                    if (hotkeyCollection.IsSlot2Enabled)
                    {
                        if (hotkeyCollection.Slot2AssociatedButtonCollection.Count(x => x.IsSet) == i)
                        {
                            if (!CompileSlotHotkey(ref controllerProfileEx.SlotManagerProfile, Slot.Slot2, controllerProfileEx.ServiceProfileIds[1], controllerProfileEx.ServiceProfileIds[0], controllerProfileEx.ServiceProfileIds[2], controllerProfileEx.ServiceProfileIds[3], hotkeyCollection.Slot2AssociatedButtonCollection.Convert(), controllerInfos, ref virtualButton, ref virtualGlobalButtons,
                            ref macroCounter, ref startMacroIndex, ref totalMacroBytes, ref currentMacroIndex))
                            {
                                Tracer.TraceWrite("CompileSlotManagerProfile: CompileSlotHotkey for Slot2 failed");
                            }
                        }
                    }

                    if (hotkeyCollection.IsSlot3Enabled)
                    {
                        if (hotkeyCollection.Slot3AssociatedButtonCollection.Count(x => x.IsSet) == i)
                        {
                            if (!CompileSlotHotkey(ref controllerProfileEx.SlotManagerProfile, Slot.Slot3, controllerProfileEx.ServiceProfileIds[2], controllerProfileEx.ServiceProfileIds[0], controllerProfileEx.ServiceProfileIds[1], controllerProfileEx.ServiceProfileIds[3], hotkeyCollection.Slot3AssociatedButtonCollection.Convert(), controllerInfos, ref virtualButton, ref virtualGlobalButtons,
                            ref macroCounter, ref startMacroIndex, ref totalMacroBytes, ref currentMacroIndex))
                            {
                                Tracer.TraceWrite("CompileSlotManagerProfile: CompileSlotHotkey for Slot3 failed");
                            }
                        }
                    }

                    if (hotkeyCollection.IsSlot4Enabled)
                    {
                        if (hotkeyCollection.Slot4AssociatedButtonCollection.Count(x => x.IsSet) == i)
                        {
                            if (!CompileSlotHotkey(ref controllerProfileEx.SlotManagerProfile, Slot.Slot4, controllerProfileEx.ServiceProfileIds[3], controllerProfileEx.ServiceProfileIds[0], controllerProfileEx.ServiceProfileIds[1], controllerProfileEx.ServiceProfileIds[2], hotkeyCollection.Slot4AssociatedButtonCollection.Convert(), controllerInfos, ref virtualButton, ref virtualGlobalButtons,
                            ref macroCounter, ref startMacroIndex, ref totalMacroBytes, ref currentMacroIndex))
                            {
                                Tracer.TraceWrite("CompileSlotManagerProfile: CompileSlotHotkey for Slot4 failed");
                            }
                        }
                    }
                }
            }

            // index counts every controller position in Type, while eliteSlotIndex counts only
            // Xbox Elite controllers, up to four.
            int index = 0;
            int eliteSlotIndex = 0;
            foreach (var controllerType in controllerProfileEx.SlotManagerProfile.Type)
            {
                var controller = ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, controllerType);
                // The first four elite controllers get keycodes 6 to 9, in the order they appear.
                // A fifth or later elite controller is skipped.
                if (controller.IsAnyXboxElite() && eliteSlotIndex < 4)
                {
                    eliteSlotIndex++;
                    byte controllerKeycode = 0;
                    switch (eliteSlotIndex)
                    {
                        case 1:
                            controllerKeycode = 6;
                            break;
                        case 2:
                            controllerKeycode = 7;
                            break;
                        case 3:
                            controllerKeycode = 8;
                            break;
                        case 4:
                            controllerKeycode = 9;
                            break;
                    }

                    if (controllerKeycode >= 6 && controllerKeycode <= 9)
                    {
                        // The mask has one bit set for the controller's position in Type. For
                        // example, with Type holding [other, elite, elite], the second entry gets
                        // mask 0x2 with keycode 6, and the third gets 0x4 with keycode 7.
                        if (!CompileEliteControllerSlotSwitch(
                                ref controllerProfileEx.SlotManagerProfile
                            , controller
                            , (ushort)(1 << index)
                            , controllerProfileEx.ServiceProfileIds
                            , controllerKeycode
                            , ref virtualButton, ref virtualGlobalButtons,
                            ref macroCounter, ref startMacroIndex,
                            ref totalMacroBytes, ref currentMacroIndex))
                        {
                            Tracer.TraceWrite("CompileSlotManagerProfile: CompileEliteControllerSlotSwitch failed");
                        }
                    }
                }

                index++;
            }

            // The tag is a non-empty literal, so these summary trace lines always run.
            if (!String.IsNullOrEmpty(" - ApplySlotManager"))
            {
                Tracer.TraceWriteTag(" - ApplySlotManager", "");
                Tracer.TraceWriteTag(" - ApplySlotManager", "---");
                Tracer.TraceWriteTag(" - ApplySlotManager", $"CompileSlotManagerProfile: MacroCounter: {macroCounter}");
                Tracer.TraceWriteTag(" - ApplySlotManager", $"CompileSlotManagerProfile: CurrentMacroIndex: {currentMacroIndex}");
                // 262144 is the total figure reported. The "For User" value is the limit already
                // shrunk below the toggle macros.
                Tracer.TraceWriteTag(" - ApplySlotManager", $"CompileSlotManagerProfile: MacroTableSize: Total {262144} bytes / For User {MaxRewasdMacroTableSize} bytes");
                Tracer.TraceWriteTag(" - ApplySlotManager", $"CompileSlotManagerProfile: VirtualGlobalButtons: {virtualButton}");
                Tracer.TraceWriteTag(" - ApplySlotManager", "---");
                Tracer.TraceWriteTag(" - ApplySlotManager", "");
            }

            // Fails when the running counter goes past 32767, the same cap applied to
            // MaxVirtualButtons below.
            if (virtualButton > 32767)
            {
                Tracer.TraceWrite("CompileSlotManagerProfile: error! " +
                                             $"MaxVirtualButtons {virtualButton} > {32767}");
                return false;
            }

            // Stores the counter plus one, capped at 32767. For example, 100 gives 101, and 32766
            // gives 32767 because 32767 is not less than 32767.
            controllerProfileEx.SlotManagerProfile.MaxVirtualButtons =
                virtualButton + 1 < 32767 ?
                (ushort)(virtualButton + 1) : (ushort)32767;

            // Joins every appended macro in order. When nothing was added, the table keeps only
            // the header and the toggle macros, and the method still returns true.
            byte[] macroBytes = totalMacroBytes.SelectMany(bytes => bytes).ToArray();
            if (macroBytes.Length > 0)
            {
                Tracer.TraceWrite($"CompileSlotManagerProfile: Slot macro size {55L + macroBytes.Length}");

                // The reserved 55-byte header counts toward the size. The total must stay strictly
                // below the shrunk limit so that it never reaches the toggle block at the end of
                // the table.
                if (55L + macroBytes.Length < MaxRewasdMacroTableSize)
                {
                    Buffer.BlockCopy(macroBytes, 0, controllerProfileEx.SlotManagerProfile.Macros,
                        55, macroBytes.Length);
                }
                else
                {
                    Tracer.TraceWrite($"CompileSlotManagerProfile: Error! " +
                                      $"MACRO_TABLE_SIZE {MaxRewasdMacroTableSize} < TotalMacroSize {55L + macroBytes.Length}");
                    // An overflow is also reported through the analytics sender with the total
                    // size before the method returns false.
                    SenderGoogleAnalytics.SendComboEditorError("TotalSizeError", Convert.ToUInt32(55L + macroBytes.Length));
                    return false;
                }
            }

            return true;
        }
    }
}
