/*
 * Compiles the multi-condition masks of one mode into virtual global buttons and macros. Masks
 * with four conditions come first, then three, then two; a mask whose condition bit mask matches
 * one already compiled is skipped. For each condition, the method reserves virtual global buttons
 * through the shared virtualGlobalButtons/currentVirtualGlobalButtonIndex pair and writes their
 * indices into a four-slot timeline. The binding's activators are then trial-compiled to see which
 * kinds exist, recompiled one at a time with trace text, and appended through AddMacrosToList or
 * AddCustomMacrosToList. The per-binding compile results live on
 * xbBinding.MacroCompilerButtonBinding, so each add must directly follow its own compile call.
 */
namespace reWASDCommon.MacroCompilers;
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.LayerBehaviors;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using Constants = reWASDCommon.Infrastructure.Constants;
using KeyScanCodes = XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

public static partial class MacroCompiler
{
    /// <summary>
    /// Returns false and stops at once when a macro must be added but macroCounter has reached
    /// 2048, or when adding a macro reports a size error; masks already handled stay written into
    /// controllerProfile and slotMacroList. Otherwise returns true after every mask is processed.
    /// The ref counters, the need*Feature flags, isCheatsExist and macroInfo carry results back to
    /// the caller and into later calls.
    /// </summary>
    private static bool CompileComplexMasks(ref ControllerProfileInfoCollection[] controllerInfos, ref REWASD_CONTROLLER_PROFILE controllerProfile,
        ConfigData configData, ref UInt32 currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons,
        MaskItemCollection maskItemCollection, ConfigDataAnalyzer configDataAnalyzer, ref UInt32 macroCounter,
        int modeIndex, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature,
        ref bool needRadialMenuFeature, ref UInt32 totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref bool isCheatsExist, LicenseData licenseData, ref MacroInfo macroInfo,
        string traceWriteTag)
    {

        // The layer count is passed unchanged to the jump-to-layer and zero-rumble compilers.
        int usedLayerCount = configData.LayersCount;

        // Checked once per call; when true, each condition's device set and controller type may be
        // replaced below, depending on which Joy-Con holds its button.
        bool isJoyconPair = IsJoyconPair(ref controllerInfos);

        VirtualDeviceSettings virtualDeviceSettings;
        // modeIndex + 1 is the mode number used throughout: 0 for the main mode, and N for shift
        // N. For example, modeIndex -1 gives 0 and reads the main entry of AdditionalData, while
        // modeIndex 2 gives shift 3.
        if (modeIndex + 1 <= 0)
        {
            ConfigData.AdditionalDataItem additionalDataEntry = configData.AdditionalData[0]; //Main
            virtualDeviceSettings = additionalDataEntry.VirtualDeviceSettings;
        }
        else
        {
            // For any shift, the virtual stick settings come from the shift-specific lookup rather
            // than from the main entry.
            virtualDeviceSettings = configData.GetShiftVirtualSticks(modeIndex);
        }

        // Collects the bit masks of masks already compiled. A wrapper is added only after its mask
        // has gone all the way through, so a mask skipped as invalid does not block a later mask
        // with the same conditions.
        var maskItemBitMaskWrapperList = new List<MaskItemBitMaskWrapper>();

        //Conditions to Mappings
        for (var maskLength = 4; maskLength > 1; maskLength--)
        {
            // Requiring RelevantItemsCount to equal maskLength, which runs 4, 3, 2, keeps every
            // processed mask within the four timeline slots and handles larger masks before
            // smaller ones. The "> 1" test repeats what the loop bounds already ensure. Masks
            // without an XBBinding are never compiled.
            foreach (MaskItem maskItem in maskItemCollection.Where(x => x.MaskConditions.RelevantItemsCount == maskLength && x.MaskConditions.RelevantItemsCount > 1 && x.XBBinding != null))
            {
                if (!maskItem.IsMaskConditionsValid)
                    continue;

                // The bit mask is recalculated before it is read, so the duplicate check below
                // compares current conditions.
                maskItem.MaskConditions.RecalculateBitMask();
                MaskItemBitMaskWrapper maskItemBitMaskWrapper = maskItem.MaskConditions.MaskItemBitMaskWrapper;
                // Equals is called with false as its second argument. A match means an equal mask
                // was already compiled earlier in this call, and this one is skipped entirely.
                bool found = maskItemBitMaskWrapperList.Exists(x => x.Equals(maskItemBitMaskWrapper, false));
                if (found)
                    continue;

                // Only the relevant conditions are compiled, in the order the compiler collection
                // yields them. That order fixes which timeline slot each condition occupies.
                List<MaskItemConditionCompiler> maskItemConditionsList = new MaskItemConditionCompilerCollection(maskItem.MaskConditions).GetRelevantItemsCollection().ToList();

                // Resolves a controller type and a device-set bit mask for each condition, in
                // parallel with maskItemConditionsList. The loop below indexes all three by the
                // same counter, and it may overwrite entries in the two arrays.
                GetMaskItemConditionsControllerIndexList(ref controllerInfos, ref maskItemConditionsList, out var controllerTypes, out var DeviceSet, true, false);
                // This second check works on the resolved controller types and device sets, after
                // the mask's own IsMaskConditionsValid check has passed.
                if (!XBUtils.IsMaskItemConditionsValid(maskItemConditionsList, controllerTypes, DeviceSet))
                    continue;

                var xbBinding = maskItem.XBBinding;

                // needRapidFireFeature is only ever raised here, never cleared. Once it is true,
                // or once turbo is licensed, the turbo and toggle checks are skipped.
                if (!licenseData.IsTurboFeatureUnlocked && needRapidFireFeature == false)
                {
                    if (xbBinding.IsAnyCompilerTurboFlagPresent)
                    {
                        needRapidFireFeature = true;
                    }
                    if (xbBinding.IsAnyCompilerToggleFlagPresent)
                    {
                        needRapidFireFeature = true;
                    }
                }

                // Raised only when a macro sequence needs a licence and the macro feature is
                // locked; compilation carries on either way.
                if (xbBinding.IsAnyMacroSequenceNeedLicence && !licenseData.IsMacroFeatureUnlocked)
                {
                    needMacroFeature = true;
                }

                // Holds one 16-bit entry per condition slot, four in all. Each entry is the
                // condition's virtual global button index plus one, so a slot left untouched keeps
                // 0.
                var timelinesArray = new ushort[4];
                var timelinesArray2 = new ushort[4];
                // Decides below whether the high bit goes into each timeline entry.
                bool isZoneOrDirectionPresent = maskItem.MaskConditions.IsZoneOrDirectionsPresent();

                // Used as the shared index into DeviceSet, controllerTypes and timelinesArray for
                // the current condition, and increased once at the end of each condition.
                var tempOldMaskItem = 0;
                // The text begins with a fixed prefix. The comparison below uses that prefix to
                // tell whether a condition has already been appended, so that " + " goes only
                // between conditions.
                var modsForTraceW = "Source    -> ";
                foreach (var maskItemConditionCompiler in maskItemConditionsList)
                {
                    // The Joy-Con type is always taken from the first controller info. Each
                    // condition's own entry is then adjusted when its button is not on that
                    // Joy-Con.
                    if (isJoyconPair)
                    {
                        var controllerType = controllerInfos[0].ControllerProfileInfos.Where(controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad())
                            .Select(controllerProfileInfos => controllerProfileInfos.ControllerType).FirstOrDefault();

                        // A condition whose button is not on the Joy-Con found in
                        // controllerInfos[0] is moved to the Joy-Con device index. Its controller
                        // type is re-read from the gamepad in controllerInfos at the condition's
                        // own index.
                        if ((controllerType == ControllerTypeEnum.NintendoSwitchJoyConL && !maskItemConditionCompiler.GamepadButton.IsJoyConLeftContainsButton())
                         || (controllerType == ControllerTypeEnum.NintendoSwitchJoyConR && !maskItemConditionCompiler.GamepadButton.IsJoyConRightContainsButton()))
                        {
                            DeviceSet[tempOldMaskItem] = (int)ControllerProfileTimelineIndex.GamepadSwitchJoyConIndex;

                            controllerTypes[tempOldMaskItem] = controllerInfos[tempOldMaskItem].ControllerProfileInfos.Where(controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad())
                                .Select(controllerProfileInfos => controllerProfileInfos.ControllerType).FirstOrDefault();
                        }
                    }

                    if (modsForTraceW != "Source    -> ")
                    {
                        modsForTraceW += " + ";
                    }

                    // Device sets 0 and 32767 both print as "All"; 32767 has bits 0 through 14
                    // set, which are the only bits the loop below reads.
                    var deviceSetString = "All";

                    // Any other device set is listed by its set bit numbers among bits 0 to 14.
                    // For example, a value of 5 has bits 0 and 2 set and prints as "0 2".
                    if ((DeviceSet[tempOldMaskItem] != 0) && (DeviceSet[tempOldMaskItem] != 32767))
                    {
                        deviceSetString = "";
                        for (int i = 0; i < 15; i++)
                        {
                            if (Convert.ToBoolean(DeviceSet[tempOldMaskItem] & (1 << i)))
                            {
                                if (!string.IsNullOrEmpty(deviceSetString)) deviceSetString += " ";

                                deviceSetString += i.ToString();
                            }
                        }
                    };

                    VirtualGlobalButton virtualGlobalButton = null;
                    VirtualGlobalButton virtualWhiteList = null;
                    // A condition that is neither a gamepad nor a keyboard/mouse condition leaves
                    // both virtual buttons null.
                    if (maskItemConditionCompiler.ControllerFamily.IsGamepad())
                    {
                        // Sony-style touchpads, and engine controllers with a touchpad, are
                        // treated as digital buttons when the condition is a physical trackpad 1
                        // direction. Trackpad taps on any controller are treated the same way.
                        var gamepadWithSonyTouchpad = (controllerTypes[tempOldMaskItem].IsGamepadWithSonyTouchpad() || controllerTypes[tempOldMaskItem].IsEngineControllerWithTouchpad())
                                                            && maskItemConditionCompiler.ControllerButton.IsGamepad
                                                            && maskItemConditionCompiler.GamepadButton.IsPhysicalTrackPad1Direction();

                        var isVirtualGlobalAnalog = IsVirtualGlobalAnalogEnumValid(maskItemConditionCompiler.GamepadButton, maskItemConditionCompiler.IsTiltMode);

                        if (gamepadWithSonyTouchpad || maskItemConditionCompiler.GamepadButton.IsAnyPhysicalTrackPadTap())
                        {
                            isVirtualGlobalAnalog = false;
                        }

                        if (isVirtualGlobalAnalog)
                        {
                            // An analog condition is keyed by its virtual analog enum and the raw
                            // mode number, modeIndex + 1. The digital path instead passes the mode
                            // through GetMappingsLayer.
                            virtualGlobalButton =
                                new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (UInt16)DeviceSet[tempOldMaskItem], GetVirtualGlobalAnalogEnum(maskItemConditionCompiler.GamepadButton, maskItemConditionCompiler.IsTiltMode), (byte)(modeIndex + 1), true));
                        }
                        else
                        {
                            virtualGlobalButton =
                                new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (UInt16)DeviceSet[tempOldMaskItem], new AssociatedControllerButtonCompiler(maskItemConditionCompiler.GamepadButton), GetMappingsLayer((byte)(modeIndex + 1)), true));
                        }

                        // For analog conditions the white-list entry is the same object as the
                        // main button. Digital conditions reserve a second button for the same
                        // source, under layer byte 150 and with a final argument of false.
                        virtualWhiteList = isVirtualGlobalAnalog ? virtualGlobalButton : new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (UInt16)DeviceSet[tempOldMaskItem], new AssociatedControllerButtonCompiler(maskItemConditionCompiler.GamepadButton), (byte)150, false));

                        // The trace shows the controller letter, the device set text and a
                        // readable button name, so each condition can be found in the log.
                        modsForTraceW += $"Gamepad [{ControllerTypeExtensions.GetLetter(controllerTypes[tempOldMaskItem])} {deviceSetString}: {GetGamepadButtonDescriptionForTrace(maskItemConditionCompiler.GamepadButton, controllerTypes[tempOldMaskItem], maskItemConditionCompiler.IsTiltMode)}]";
                    }
                    else if (maskItemConditionCompiler.ControllerFamily.IsKeyboardOrMouse())
                    {
                        // Keyboard and mouse conditions always reserve both a mappings-layer
                        // button and a separate layer-150 white-list button, keyed by scan code.
                        virtualGlobalButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (UInt16)DeviceSet[tempOldMaskItem], new AssociatedControllerButtonCompiler(maskItemConditionCompiler.KeyScanCode), GetMappingsLayer((byte)(modeIndex + 1)), true));
                        virtualWhiteList = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (UInt16)DeviceSet[tempOldMaskItem], new AssociatedControllerButtonCompiler(maskItemConditionCompiler.KeyScanCode), (byte)150, false));
                        // Mouse buttons are traced by their service button number and keys by
                        // their scan code index, both printed in hex with at least two digits.
                        int scancode = maskItemConditionCompiler.KeyScanCode.IsMouse ?
                            (ushort)KeyScanCodes.KeyScanCodeV2.GetMouseServiceButton(maskItemConditionCompiler.KeyScanCode) :
                            KeyScanCodes.KeyScanCodeV2.GetIndex(maskItemConditionCompiler.KeyScanCode);
                        modsForTraceW += $"Peripheral [{ControllerTypeExtensions.GetLetter(controllerTypes[tempOldMaskItem])} {deviceSetString}: " +
                                         $"0x{scancode:X2} - {maskItemConditionCompiler.KeyScanCode.Description}]";
                    }

                    //Timeline Values for Original Mapping
                    timelinesArray[tempOldMaskItem] = (ushort)(virtualGlobalButton.GetVirtualGlobalButtonIndex() + 1);

                    // The high bit is set only when the mask has no zone or direction condition.
                    // Otherwise the slot holds the bare index plus one.
                    if (!isZoneOrDirectionPresent)
                    {
                        timelinesArray[tempOldMaskItem] |= 0x8000;
                    }

                    // The white-list button takes precedence when one exists, so digital
                    // conditions record their layer-150 button on the condition, and analog ones
                    // record the shared button.
                    maskItemConditionCompiler.VirtualGlobalButton.SetVirtualGlobalButton(virtualWhiteList ?? virtualGlobalButton);

                    // The same probing pattern repeats for jump to layer, its double and triple
                    // activators, the single toggle activator and mapping lock. Each probe looks
                    // up the condition's button under one activator slot, and only a result that
                    // is both valid and global digital is recorded on the condition.
                    var jumpToLayerVirtualButton =
                        new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (UInt16)DeviceSet[tempOldMaskItem],
                                                                                 new AssociatedControllerButtonCompiler(maskItemConditionCompiler.ControllerButton),
                                                                                 (byte)Constants.GlobalActivatorsIndexEnum.JumpToLayer, true));

                    if (jumpToLayerVirtualButton.IsValid())
                    {
                        if (jumpToLayerVirtualButton.IsGlobalDigital)
                        {
                            maskItemConditionCompiler.VirtualGlobalButton.SetJumpToLayerExecutedVirtualGlobalDigitalButton(jumpToLayerVirtualButton.VirtualGlobalDigitalButton);
                        }
                    }

                    var jumpToLayerDoubleActivatorVirtualButton =
                        new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (UInt16)DeviceSet[tempOldMaskItem],
                                                                                 new AssociatedControllerButtonCompiler(maskItemConditionCompiler.ControllerButton),
                                               (byte)Constants.GlobalActivatorsIndexEnum.JumpToLayerDoubleActivator, true));

                    if (jumpToLayerDoubleActivatorVirtualButton.IsValid())
                    {
                        if (jumpToLayerDoubleActivatorVirtualButton.IsGlobalDigital)
                        {
                            maskItemConditionCompiler.VirtualGlobalButton.SetJumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton(jumpToLayerDoubleActivatorVirtualButton.VirtualGlobalDigitalButton);
                        }
                    }

                    var jumpToLayerTripleActivatorVirtualButton =
                        new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (UInt16)DeviceSet[tempOldMaskItem],
                            new AssociatedControllerButtonCompiler(maskItemConditionCompiler.ControllerButton),
                                                                                            (byte)Constants.GlobalActivatorsIndexEnum.JumpToLayerTripleActivator, true));

                    if (jumpToLayerTripleActivatorVirtualButton.IsValid())
                    {
                        if (jumpToLayerTripleActivatorVirtualButton.IsGlobalDigital)
                        {
                            maskItemConditionCompiler.VirtualGlobalButton.SetJumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton(jumpToLayerTripleActivatorVirtualButton.VirtualGlobalDigitalButton);
                        }
                    }

                    var activatorSingleToggleVirtualButton =
                        new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (UInt16)DeviceSet[tempOldMaskItem], new AssociatedControllerButtonCompiler(maskItemConditionCompiler.ControllerButton),
                                               (byte)Constants.GlobalActivatorsIndexEnum.SingleToggleActivator, true));

                    if (activatorSingleToggleVirtualButton.IsValid())
                    {
                        if (activatorSingleToggleVirtualButton.IsGlobalDigital)
                        {
                            maskItemConditionCompiler.VirtualGlobalButton.SetJumpToLayerExecutedSingleToggleActivatorVirtualGlobalDigitalButton(activatorSingleToggleVirtualButton.VirtualGlobalDigitalButton);
                        }
                    }

                    // Unlike the four probes above, mapping lock uses a layer derived from the
                    // mode number instead of a fixed activator index.
                    var mappingLockVirtualButton =
                        new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (UInt16)DeviceSet[tempOldMaskItem], new AssociatedControllerButtonCompiler(maskItemConditionCompiler.ControllerButton), GetMappingsLockLayer((byte)(modeIndex + 1)), true));
                    if (mappingLockVirtualButton.IsValid())
                    {
                        if (mappingLockVirtualButton.IsGlobalDigital)
                        {
                            maskItemConditionCompiler.VirtualGlobalButton.SetMappingLockVirtualGlobalDigitalButton(mappingLockVirtualButton.VirtualGlobalDigitalButton);
                        }
                    }
                    // Advanced only after every array write for this condition, so all lookups
                    // above refer to the same slot.
                    tempOldMaskItem++;
                }

                modsForTraceW += "  ";

                // These defaults of zero are passed to the activator compilers whenever the first
                // condition's family has no sub-config or is not a gamepad, keyboard or mouse.
                VirtualKeyboardRepeatRateEnum virtualRate = default(VirtualKeyboardRepeatRateEnum);
                ushort virtualRateValue = 0;
                ushort virtualMouseSensitivity = 0;
                ushort virtualMouseDeflection = 0;
                ushort virtualMouseAcceleration = 0;
                ushort virtualWheelDeflection = 0;

                if (maskItemConditionsList.Count > 0)
                {
                    // Only the first condition decides which sub-config provides the mouse and
                    // keyboard settings, even when later conditions come from other families.
                    var firstControllerFamily = maskItemConditionsList[0].ControllerFamily;
                    var firstFamilyIndex = maskItemConditionsList[0].ControllerFamilyIndex;
                    MainXBBindingCollection mainBindingCollection = null;
                    switch (firstControllerFamily)
                    {
                        case ControllerFamily.Gamepad:
                            // Each case checks that the sub-config exists before looking it up,
                            // and the null-conditional then guards against the lookup returning
                            // null.
                            if (configData.IsSubConfigGamepadExist(firstFamilyIndex))
                                mainBindingCollection = configData.FindSubConfigGamepad(firstFamilyIndex, false)?.MainXBBindingCollection;
                            break;
                        case ControllerFamily.Keyboard:
                            if (configData.IsSubConfigKeyboardExist(firstFamilyIndex))
                                mainBindingCollection = configData.FindSubConfigKeyboard(firstFamilyIndex, false)?.MainXBBindingCollection;
                            break;
                        case ControllerFamily.Mouse:
                            if (configData.IsSubConfigMouseExist(firstFamilyIndex))
                                mainBindingCollection = configData.FindSubConfigMouse(firstFamilyIndex, false)?.MainXBBindingCollection;
                            break;
                    }

                    if (mainBindingCollection != null)
                    {
                        virtualRate = mainBindingCollection.VirtualKeyboardRepeatRate;
                        virtualRateValue = mainBindingCollection.VirtualKeyboardRepeatValue;
                        virtualMouseSensitivity = mainBindingCollection.MouseSensitivity;
                        virtualMouseDeflection = mainBindingCollection.MouseDeflection;
                        virtualMouseAcceleration = mainBindingCollection.MouseAcceleration;
                        virtualWheelDeflection = mainBindingCollection.WheelDeflection;
                    }
                }

                // Passed as the same boolean argument to every compile call below, and never
                // changed.
                var temp = false;

                // The trace header names the main mode or the shift number. The condition text is
                // appended to it only for the second, traced round of compiles.
                var modsForTrace = ((modeIndex + 1) != 0
                        ? $"    Activator  [masks]                [Shift {(modeIndex + 1)}]  "
                        : $"    Activator  [masks]                [Main   ]  ") +
                    $"";

                var maxDeflections = MaskGenerateMaxDeflections(configData, (byte)(modeIndex + 1));

                // True when any of the mask's resolved controllers is an Xbox Elite or Xbox One.
                // Every compile call below receives this value.
                var isXboxOne = controllerTypes.Any(x => x.IsXboxEliteOrOne());

                // Each flag records that a trial compile succeeded, produced press bytes and ran
                // while macroCounter was below 2048. Only flagged kinds are compiled again and
                // added below.
                bool compiledActivatorWithoutJumpToLayer = false;
                bool compiledStartWithoutJumpToLayer = false;
                bool compiledEndWithoutJumpToLayer = false;
                bool isZeroRumble = false;

                // The trial compiles pass empty trace strings and add no macro, so they only
                // establish which activator kinds this binding actually produces.
                if (xbBinding.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer)
                {
                    // The activator compile applies to the first four activator kinds, except jump
                    // to layer, and takes virtualDeviceSettings by value. The start and release
                    // compilers take it by ref and may change it for later calls.
                    if (xbBinding.IsFirstFourActivatorVirtualMappingPresentSkipJumpToLayer)
                    {
                        if (xbBinding.MacroCompilerButtonBinding.CompileActivators(configDataAnalyzer, ref controllerProfile,
                            ref maskItemConditionsList, ref controllerTypes,
                            ref DeviceSet, false, isXboxOne,
                            isJoyconPair, ref isCheatsExist, licenseData,
                            new MouseData()
                            {
                                MouseAcceleration = virtualMouseAcceleration,
                                MouseDeflection = virtualMouseDeflection,
                                MouseSensitivity = virtualMouseSensitivity,
                                WheelDeflection = virtualWheelDeflection,

                            },
                            new KeyboardData()
                            {
                                VirtualKeyboardRepeatRate = virtualRate,
                                VirtualKeyboardRepeatValueInMs = virtualRateValue,
                            },
                            maxDeflections,
                            virtualDeviceSettings,
                            ref needMacroFeature,
                            ref needRapidFireFeature,
                            ref needAdvancedMappingFeature,
                            ref needRadialMenuFeature,
                            false,
                            true, false, temp,
                            (byte)(modeIndex + 1),
                            "",
                            ""
                            ) && xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull
                            && macroCounter < 2048)
                        {
                            compiledActivatorWithoutJumpToLayer = true;
                        }
                    }

                    if (xbBinding.IsStartActivatorVirtualMappingPresentSkipJumpToLayer
                     && xbBinding.MacroCompilerButtonBinding.CompileStartActivator(configDataAnalyzer, ref controllerProfile,
                            false,
                            ref maskItemConditionsList, ref controllerTypes, ref DeviceSet,
                            false, isXboxOne,
                            isJoyconPair, ref isCheatsExist, licenseData,
                            new MouseData()
                            {
                                MouseAcceleration = virtualMouseAcceleration,
                                MouseDeflection = virtualMouseDeflection,
                                MouseSensitivity = virtualMouseSensitivity,
                                WheelDeflection = virtualWheelDeflection,

                            },
                            new KeyboardData()
                            {
                                VirtualKeyboardRepeatRate = virtualRate,
                                VirtualKeyboardRepeatValueInMs = virtualRateValue,
                            },
                            maxDeflections,
                            ref virtualDeviceSettings,
                            ref needMacroFeature,
                            ref needRapidFireFeature,
                            ref needAdvancedMappingFeature,
                            ref needRadialMenuFeature,
                            false,
                            true, false, temp,
                            (byte)(modeIndex + 1),
                            "",
                            ""
                            ) && xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull
                              && macroCounter < 2048)
                    {
                        compiledStartWithoutJumpToLayer = true;
                    }

                    if (xbBinding.IsReleaseActivatorVirtualMappingPresentSkipJumpToLayer
                     && xbBinding.MacroCompilerButtonBinding.CompileReleaseActivator(configDataAnalyzer, ref controllerProfile,
                            false,
                            ref maskItemConditionsList, ref controllerTypes, ref DeviceSet,
                            false, isXboxOne,
                            isJoyconPair, ref isCheatsExist, licenseData,
                            new MouseData()
                            {
                                MouseAcceleration = virtualMouseAcceleration,
                                MouseDeflection = virtualMouseDeflection,
                                MouseSensitivity = virtualMouseSensitivity,
                                WheelDeflection = virtualWheelDeflection,

                            },
                            new KeyboardData()
                            {
                                VirtualKeyboardRepeatRate = virtualRate,
                                VirtualKeyboardRepeatValueInMs = virtualRateValue
                            },
                            maxDeflections,
                            ref virtualDeviceSettings,
                            ref needMacroFeature,
                            ref needRapidFireFeature,
                            ref needAdvancedMappingFeature,
                            ref needRadialMenuFeature,
                            false,
                            true, false, temp,
                            (byte)(modeIndex + 1),
                            "",
                            ""
                            ) && xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull
                              && macroCounter < 2048)
                    {
                        compiledEndWithoutJumpToLayer = true;
                    }
                }

                // The zero-rumble trial runs only when the single activator is a rumble, and then
                // independently of the activator trials above.
                if (xbBinding.SingleActivator.IsRumble && xbBinding.MacroCompilerButtonBinding.CompileZeroRumble(configDataAnalyzer, usedLayerCount, ref controllerProfile,
                    ref maskItemConditionsList, ref controllerTypes, ref DeviceSet,
                    isXboxOne, virtualDeviceSettings, ref needMacroFeature,
                    ref needRapidFireFeature,
                    ref needAdvancedMappingFeature,
                    ref needRadialMenuFeature,
                    licenseData,
                    licenseData.IsTurboFeatureUnlocked, licenseData.IsToggleFeatureUnlocked,
                    temp,
                    (byte)(modeIndex + 1),
                    "",
                    ""
                    )
                 && xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull
                   && macroCounter < 2048)
                {
                    isZeroRumble = true;
                }

                // When any non-jump activator compiled, the jump-to-layer macro below is marked as
                // having a conditioned activator.
                var doAnyActivatorCompiled = compiledActivatorWithoutJumpToLayer | compiledStartWithoutJumpToLayer | compiledEndWithoutJumpToLayer | isZeroRumble;

                // The jump-to-layer macro is compiled and added directly, before the other
                // activator kinds, with "skip" as its trace text. Unlike the trials, this path
                // returns false when the counter has already reached 2048.
                if (xbBinding.IsAnyActivatorJumpToLayerPresent
                    && xbBinding.MacroCompilerButtonBinding.CompileJumpToLayer(configDataAnalyzer,
                           usedLayerCount, ref controllerProfile, ref maskItemConditionsList,
                           ref controllerTypes, ref DeviceSet, isXboxOne,
                           licenseData, virtualDeviceSettings,
                           ref needMacroFeature,
                           ref needRapidFireFeature,
                           ref needAdvancedMappingFeature,
                           ref needRadialMenuFeature,
                           true, false,
                           temp,
                           (byte)(modeIndex + 1), "",
                           "")
                    && xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                {
                    if (macroCounter >= 2048)
                    {
                        Tracer.TraceWrite("CompileComplexMasks: macro counter >= REWASD_MAX_MACROS");
                        return false;
                    }
                    var localMacroFlag = (byte)0;

                    if (doAnyActivatorCompiled)
                    {
                        localMacroFlag |= (byte)MacroFlagEnum.MacroHasConditionedActivator;
                    }

                    // Every add in this method passes the same timeline arrays, the value 202 and
                    // a shortcut press time converted from milliseconds to tens of milliseconds,
                    // so with a ShortcutPressTimeInMs of 500 the value passed is 50.
                    if (!AddMacrosToList(ref controllerProfile, ref macroCounter, (modeIndex + 1), ref xbBinding,
                                ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                timelinesArray, timelinesArray2,
                                202,
                                (byte)(Constants.ShortcutPressTimeInMs / 10),
                                localMacroFlag,
                                0,
                                false,
                                true,
                                false, false, false, "skip"))
                    {
                        Tracer.TraceWrite("CompileComplexMasks: TotalMacroSizeError!");
                        return false;
                    }
                }

                // Each kind that passed its trial is now compiled again with the trace tag and
                // condition text, then added at once. The order is activator, start, release; each
                // macro gets the conditioned flag only when a later kind, or zero rumble, also
                // compiled. For example, with activator and release compiled and no rumble, the
                // activator macro is flagged and the release macro is not.
                if (compiledActivatorWithoutJumpToLayer | compiledStartWithoutJumpToLayer | compiledEndWithoutJumpToLayer)
                {
                    if ((compiledActivatorWithoutJumpToLayer) && xbBinding.MacroCompilerButtonBinding.CompileActivators(configDataAnalyzer, ref controllerProfile,
                        ref maskItemConditionsList, ref controllerTypes,
                        ref DeviceSet, false, isXboxOne,
                        isJoyconPair, ref isCheatsExist, licenseData,
                        new MouseData()
                        {
                            MouseAcceleration = virtualMouseAcceleration,
                            MouseDeflection = virtualMouseDeflection,
                            MouseSensitivity = virtualMouseSensitivity,
                            WheelDeflection = virtualWheelDeflection,

                        },
                        new KeyboardData()
                        {
                            VirtualKeyboardRepeatRate = virtualRate,
                            VirtualKeyboardRepeatValueInMs = virtualRateValue,
                        },
                        maxDeflections,
                        virtualDeviceSettings,
                        ref needMacroFeature,
                        ref needRapidFireFeature,
                        ref needAdvancedMappingFeature,
                        ref needRadialMenuFeature,
                        false,
                        true, false, temp,
                        (byte)(modeIndex + 1),
                        traceWriteTag,
                        modsForTrace + modsForTraceW
                       ) && xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                    {
                        // This limit check stays because the earlier trials may have run before
                        // the jump-to-layer macro raised the counter.
                        if (macroCounter >= 2048)
                        {
                            Tracer.TraceWrite("CompileComplexMasks: macro counter >= REWASD_MAX_MACROS");
                            return false;
                        }

                        // The release bytes come from the compile just above. When they are
                        // non-empty and the stop-press/reset check passes, they are replaced with
                        // a four-byte stop-press, stop-release sequence.
                        var compile = xbBinding.MacroCompilerButtonBinding.CompiledReleaseMacroBytes;
                        if (compile != null && compile.Length > 0)
                        {
                            if (xbBinding.MacroCompilerButtonBinding.IsMacroStopPressMacroResetAndRet())
                            {
                                var bytesReplacer = new byte[] { (byte)ReWasdMappingKeyOpType.StatusMacroStopPress,
                                                                (byte)ReWasdMappingKeyOpType.StatusMacroStopRelease,
                                                                0x00, SpecialKeys.NothingSymbol };

                                xbBinding.MacroCompilerButtonBinding.ReplaceReleaseMacroBytes(bytesReplacer);
                            }
                        }

                        // A binding with no feature flags falls back to 32 for its macro feature
                        // flag.
                        UInt32 macroFeatureFlag = xbBinding.FeatureFlags != 0 ? xbBinding.FeatureFlags : 32;
                        byte localMacroFlag = 0;
                        if (compiledStartWithoutJumpToLayer | compiledEndWithoutJumpToLayer | isZeroRumble)
                        {
                            localMacroFlag |= (byte)MacroFlagEnum.MacroHasConditionedActivator;
                        }
                        if (!AddMacrosToList(ref controllerProfile, ref macroCounter, (modeIndex + 1), ref xbBinding,
                                    ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                    timelinesArray, timelinesArray2,
                                    202,
                                    (byte)(Constants.ShortcutPressTimeInMs / 10),
                                    localMacroFlag,
                                    macroFeatureFlag,
                                    false,
                                    false, false,
                                    false, false,
                                    modsForTraceW + "(Activator)"))
                        {
                            Tracer.TraceWrite("CompileComplexMasks: TotalMacroSizeError!");
                            return false;
                        }
                    }

                    // The start macro is added the same way as the activator one, but with a
                    // different pattern in the trailing boolean arguments.
                    if ((compiledStartWithoutJumpToLayer) && xbBinding.MacroCompilerButtonBinding.CompileStartActivator(configDataAnalyzer, ref controllerProfile,
                            false,
                            ref maskItemConditionsList, ref controllerTypes, ref DeviceSet,
                            false, isXboxOne,
                            isJoyconPair, ref isCheatsExist, licenseData,
                            new MouseData()
                            {
                                MouseAcceleration = virtualMouseAcceleration,
                                MouseDeflection = virtualMouseDeflection,
                                MouseSensitivity = virtualMouseSensitivity,
                                WheelDeflection = virtualWheelDeflection,

                            },
                            new KeyboardData()
                            {
                                VirtualKeyboardRepeatRate = virtualRate,
                                VirtualKeyboardRepeatValueInMs = virtualRateValue,
                            },
                            maxDeflections,
                            ref virtualDeviceSettings,
                            ref needMacroFeature,
                            ref needRapidFireFeature,
                            ref needAdvancedMappingFeature,
                            ref needRadialMenuFeature,
                            false,
                            true, false, temp,
                            (byte)(modeIndex + 1),
                            traceWriteTag,
                            modsForTrace + modsForTraceW
                            ) && xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                    {
                        if (macroCounter >= 2048)
                        {
                            Tracer.TraceWrite("CompileComplexMasks: macro counter >= REWASD_MAX_MACROS");
                            return false;
                        }

                        var compile = xbBinding.MacroCompilerButtonBinding.CompiledReleaseMacroBytes;
                        if (compile != null && compile.Length > 0)
                        {
                            if (xbBinding.MacroCompilerButtonBinding.IsMacroStopPressMacroResetAndRet())
                            {
                                var bytesReplacer = new byte[] { (byte)ReWasdMappingKeyOpType.StatusMacroStopPress,
                                                                (byte)ReWasdMappingKeyOpType.StatusMacroStopRelease,
                                                                0x00, SpecialKeys.NothingSymbol };

                                xbBinding.MacroCompilerButtonBinding.ReplaceReleaseMacroBytes(bytesReplacer);
                            }
                        }
                        UInt32 macroFeatureFlag = xbBinding.FeatureFlags != 0 ? xbBinding.FeatureFlags : 32;
                        byte localMacroFlag = 0;
                        if (compiledEndWithoutJumpToLayer | isZeroRumble)
                        {
                            localMacroFlag |= (byte)MacroFlagEnum.MacroHasConditionedActivator;
                        }
                        if (!AddMacrosToList(ref controllerProfile, ref macroCounter, (modeIndex + 1), ref xbBinding,
                                    ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                    timelinesArray, timelinesArray2,
                                    202,
                                    (byte)(Constants.ShortcutPressTimeInMs / 10),
                                    localMacroFlag,
                                    macroFeatureFlag,
                                    false,
                                    false, true,
                                    false, false, modsForTraceW + "(Activator)"))
                        {
                            Tracer.TraceWrite("CompileComplexMasks: TotalMacroSizeError!");
                            return false;
                        }
                    }

                    // The release activator goes through AddCustomMacrosToList instead. It passes
                    // a one-byte release buffer, uses the freshly compiled press bytes, and
                    // unpacks both timeline arrays slot by slot.
                    if ((compiledEndWithoutJumpToLayer) && xbBinding.MacroCompilerButtonBinding.CompileReleaseActivator(configDataAnalyzer, ref controllerProfile,
                            false,
                            ref maskItemConditionsList, ref controllerTypes, ref DeviceSet,
                            false, isXboxOne,
                            isJoyconPair, ref isCheatsExist, licenseData,
                            new MouseData()
                            {
                                MouseAcceleration = virtualMouseAcceleration,
                                MouseDeflection = virtualMouseDeflection,
                                MouseSensitivity = virtualMouseSensitivity,
                                WheelDeflection = virtualWheelDeflection,

                            },
                            new KeyboardData()
                            {
                                VirtualKeyboardRepeatRate = virtualRate,
                                VirtualKeyboardRepeatValueInMs = virtualRateValue
                            },
                            maxDeflections,
                            ref virtualDeviceSettings,
                            ref needMacroFeature,
                            ref needRapidFireFeature,
                            ref needAdvancedMappingFeature,
                            ref needRadialMenuFeature,
                            false,
                            true, false, temp,
                            (byte)(modeIndex + 1),
                            traceWriteTag,
                            modsForTrace + modsForTraceW)
                          && xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                    {
                        if (macroCounter < 2048)
                        {
                            UInt32 macroFeatureFlag = xbBinding.FeatureFlags != 0 ? xbBinding.FeatureFlags : 32;
                            byte localMacroFlag = 0;
                            if (isZeroRumble)
                            {
                                localMacroFlag |= (byte)MacroFlagEnum.MacroHasConditionedActivator;
                            }
                            var releaseMacroBytes = new byte[1];
                            var pressMacroBytes = xbBinding.MacroCompilerButtonBinding.CompiledPressMacroBytes;
                            if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, (modeIndex + 1),
                                               ref releaseMacroBytes, ref pressMacroBytes, ref slotMacroList,
                                               ref currentMacroIndex, ref totalMacroSizeError,
                                               timelinesArray[0], timelinesArray2[0],
                                               timelinesArray[1], timelinesArray2[1],
                                               timelinesArray[2], timelinesArray2[2],
                                               timelinesArray[3], timelinesArray2[3],
                                               202,
                                               (byte)(Constants.ShortcutPressTimeInMs / 10),
                                               localMacroFlag,
                                               macroFeatureFlag,
                                               false, modsForTraceW + "(Activator)"))
                            {
                                Tracer.TraceWrite("CompileComplexMasks: error! TotalMacroSizeError!");
                                return false;
                            }
                            // Only in the main mode is the release-activator macro counter
                            // recorded on the binding, as macroCounter minus one after the add.
                            if ((modeIndex + 1) == 0)
                            {
                                xbBinding.MacroCompilerButtonBinding.MacroCounterReleaseActivator = (int)macroCounter - 1;
                            }
                        }
                        else
                        {
                            Tracer.TraceWrite("CompileComplexMasks: macro counter >= REWASD_MAX_MACROS");
                            return false;
                        }
                    }
                }

                // Zero rumble is compiled again only after the trial has succeeded. It is added
                // last, with no conditioned flag and "skip" as its trace text.
                if (isZeroRumble

                    && xbBinding.MacroCompilerButtonBinding.CompileZeroRumble(configDataAnalyzer,
                            usedLayerCount, ref controllerProfile,
                            ref maskItemConditionsList, ref controllerTypes, ref DeviceSet,
                            isXboxOne, virtualDeviceSettings,
                            ref needMacroFeature,
                            ref needRapidFireFeature,
                            ref needAdvancedMappingFeature,
                            ref needRadialMenuFeature,
                            licenseData,
                            licenseData.IsTurboFeatureUnlocked,
                            licenseData.IsToggleFeatureUnlocked,
                            temp,
                            (byte)(modeIndex + 1),
                            "",
                            ""
                    )
                    && xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                {
                    if (macroCounter >= 2048)
                    {
                        Tracer.TraceWrite("CompileComplexMasks: macro counter >= REWASD_MAX_MACROS");
                        return false;
                    }
                    var localMacroFlag = (byte)0;
                    if (!AddMacrosToList(ref controllerProfile, ref macroCounter, (modeIndex + 1), ref xbBinding,
                                ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                timelinesArray, timelinesArray2,
                                202,
                                (byte)(Constants.ShortcutPressTimeInMs / 10),
                                localMacroFlag,
                                0,
                                true,
                                false, false,
                                false, false, "skip"))
                    {
                        Tracer.TraceWrite("CompileComplexMasks: TotalMacroSizeError!");
                        return false;
                    }
                }

                // Runs for every mask that gets this far, even when no macro was added for it.
                XBUtils.PopulateMacroInfo(ref macroInfo, xbBinding);

                // Marks this mask's conditions as compiled, so any later mask with an equal bit
                // mask is skipped.
                maskItemBitMaskWrapperList.Add(maskItemBitMaskWrapper);
            }
        }

        return true;
    }
}
