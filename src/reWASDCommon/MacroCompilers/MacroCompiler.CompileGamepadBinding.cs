/*
 * Compiles one gamepad button binding of one controller in one mode into the controller profile's
 * macro list. Mode 0 is the main mode, and any higher modeIndex is shift layer modeIndex-1. It
 * picks the button's virtual global buttons and a path index, then builds a one-item condition
 * list whose first compiler carries those buttons into every compile call. It first compiles each
 * activator kind with no trace tag, only to learn which kinds produce press bytes. Using those
 * flags it adds, in a fixed order, jump-to-layer, mapping-lock, remap-to-virtual-gamepad, press,
 * start, release and zero-rumble macros, recompiling the four activator kinds just before adding
 * each. The ref counters, slot list, feature flags and profile carry over to the caller, and it
 * returns false only when a macro cannot be added or the macro counter has reached 2048.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Returns true both when the button is skipped as invalid for this controller type and
        /// when every present macro was added. modeIndex doubles as the layer number and is cast to
        /// byte for the layer helpers and compilers.
        /// </summary>
        private static bool CompileGamepadBinding(XBBinding currButton, byte controllerIndex, ulong id, ControllerTypeEnum controllerType, ref REWASD_CONTROLLER_PROFILE controllerProfile, MainXBBindingCollection bindingCollection, ConfigDataAnalyzer configDataAnalyzer, ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons, ref uint macroCounter, int modeIndex, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref bool needRadialMenuFeature, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref bool isCheatsExist, LicenseData licenseData, bool controllerAnalogTriggersPresent, bool controllerTriggerRumbleMotorPresent, bool joyconPair, string traceWriteTag)
        {
            // Example: modeIndex 3 selects shift collection index 2. Main mode yields 0 here, but
            // the shift collection is only read when isShift is true.
            bool isShift = modeIndex > 0;
            byte shiftXinputIndex = isShift ? (byte)(modeIndex - 1) : (byte)0;
            bool isTiltMode = bindingCollection.GyroTiltDirectionalGroup.IsTiltMode;
            // The value is read from the Config registry section with 1 passed as the default.
            // When true, it widens which unlock layers the mapping-lock macro receives below.
            bool repressButtonForShift = Convert.ToBoolean(RegistryHelper.GetValue("Config", "RepressButtonForShift", (int)1, false));
            // Single-bit mask for this controller slot, for example controllerIndex 2 gives
            // 0x0004. The same bit is built again as an int list for the compilers below.
            ushort controllerMask = (ushort)(1 << controllerIndex);
            // Only passed through to the activator compilers.
            bool isApex2Native = controllerType.IsFlydigiApex2() && bindingCollection.AdditionalStickDirectionalGroup.IsNativeMode;
            int mappingsLayerTotal = configDataAnalyzer.LayerTotal;
            // An invalid button returns true rather than false, so the caller goes on with other
            // bindings; nothing is allocated or added for it.
            if (!IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTiltMode))
            {
                return true;
            }
            // This flag is only raised here, never cleared, so a locked macro feature is reported
            // to the caller without stopping compilation.
            if (currButton.IsAnyMacroSequenceNeedLicence && !licenseData.IsMacroFeatureUnlocked)
            {
                needMacroFeature = true;
            }
            // Only a gamepad source on a Sony-style or engine touchpad controller that is a
            // physical trackpad-1 direction counts. These buttons take a separate virtual-button
            // path below.
            bool isGamepadWith1Touchpad = (controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsEngineControllerWithTouchpad()) && currButton.ControllerButton.IsGamepad && currButton.GamepadButton.IsPhysicalTrackPad1Direction();
            bool isTwoZonesClickRequired = false;
            if (isGamepadWith1Touchpad)
            {
                // In a shift mode whose collection exists, the zone-click flag comes from that
                // layer's touchpad group; otherwise it comes from the main group. Zone click must
                // be required and the group must be in digital mode.
                if (modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count)
                {
                    isTwoZonesClickRequired = bindingCollection.ShiftXBBindingCollections[shiftXinputIndex].Touchpad1DirectionalGroup.GetTouchpadZoneClickRequired(controllerType) && bindingCollection.ShiftXBBindingCollections[shiftXinputIndex].Touchpad1DirectionalGroup.IsDigitalMode;
                }
                else
                {
                    isTwoZonesClickRequired = bindingCollection.Touchpad1DirectionalGroup.GetTouchpadZoneClickRequired(controllerType) && bindingCollection.Touchpad1DirectionalGroup.IsDigitalMode;
                }
            }
            bool isVirtualGlobalAnalogEnumValid = IsVirtualGlobalAnalogEnumValid(currButton.GamepadButton, isTiltMode);
            // Touchpad-1 directions and any trackpad tap are forced off the analog enum path, even
            // if the enum lookup succeeded. As a result they always get a digital virtual button,
            // plus a ROT button below.
            if (isGamepadWith1Touchpad || currButton.GamepadButton.IsAnyPhysicalTrackPadTap())
            {
                isVirtualGlobalAnalogEnumValid = false;
            }
            // Analog-capable buttons get a virtual button keyed by their analog enum and the raw
            // mode byte. Others get one keyed by the button and the mode's mappings layer. Each
            // allocation passes the shared running index by ref, so it may move that index for
            // later bindings.
            VirtualGlobalButton digitalVirtualGlobalButton = isVirtualGlobalAnalogEnumValid ? new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, GetVirtualGlobalAnalogEnum(currButton.GamepadButton, isTiltMode), (byte)modeIndex, true)) : new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), GetMappingsLayer((byte)modeIndex), true));
            VirtualGlobalButton? virtualGlobalButtonROT = null;
            // A touchpad-1 button with two-zone click gets a ROT button tagged 160 with the last
            // argument true. Any other non-analog button gets one tagged 150 with false, and
            // analog buttons get none.
            if (isGamepadWith1Touchpad && isTwoZonesClickRequired)
            {
                virtualGlobalButtonROT = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), (byte)160, true));
            }
            else
            {
                virtualGlobalButtonROT = isVirtualGlobalAnalogEnumValid ? null : new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), (byte)150, false));
            }
            // By default the path index is the digital button's index plus one with the top bit
            // set, so index 5 gives 0x8006. The checks below clear that bit, giving 0x0006 in the
            // same example.
            ushort dirPathIndex = (ushort)((digitalVirtualGlobalButton.GetVirtualGlobalButtonIndex() + 1u) | 0x8000u);
            GamepadButton currGamepadButton = currButton.GamepadButton;
            // Relevant masks are mask combinations of more than one item that include this button.
            // They come from the shift layer's collection in shift mode and the main one
            // otherwise, and their count tells the compilers whether masks exist.
            List<MaskItem> relevantMasks = (isShift
                ? bindingCollection.ShiftXBBindingCollections[shiftXinputIndex].MaskBindingCollection.Where(x => x.MaskConditions.RelevantItemsCount > 1 && x.MaskConditions.IsGamepadButtonPresent(currGamepadButton))
                : bindingCollection.MaskBindingCollection.Where(x => x.MaskConditions.RelevantItemsCount > 1 && x.MaskConditions.IsGamepadButtonPresent(currGamepadButton))).ToList();
            if (relevantMasks.Count > 0)
            {
                // Comparing the predicate count with the full count means the top bit is cleared
                // only when all relevant masks, not just some, contain zones or directions.
                if (relevantMasks.Count(x => x.MaskConditions.IsZoneOrDirectionsPresent()) == relevantMasks.Count)
                {
                    dirPathIndex = (ushort)(digitalVirtualGlobalButton.GetVirtualGlobalButtonIndex() + 1u);
                }
            }
            // The bit is also cleared when the button itself is a zone or direction and no
            // relevant mask exists.
            if (currGamepadButton.IsAnyZoneOrDirections() && relevantMasks.Count == 0)
            {
                dirPathIndex = (ushort)(digitalVirtualGlobalButton.GetVirtualGlobalButtonIndex() + 1u);
            }
            // A one-item condition for this button alone. It is used to build the compilers that
            // carry the virtual buttons into each compile call below.
            MaskItemConditionCollection maskConditions = new MaskItemConditionCollection(null);
            maskConditions[0].GamepadButton = currButton.GamepadButton;
            maskConditions[0].ControllerFamily = ControllerFamily.Gamepad;
            maskConditions[0].IsTiltMode = isTiltMode;
            MaskItemConditionCompilerCollection maskConditionCompilers = new MaskItemConditionCompilerCollection(maskConditions);
            List<ControllerTypeEnum> controllerTypes = new List<ControllerTypeEnum> { controllerType };
            List<int> controllerMasks = new List<int> { 1 << controllerIndex };
            KeyboardData keyboardData = new KeyboardData(bindingCollection.VirtualKeyboardRepeatRate, bindingCollection.VirtualKeyboardRepeatValue);
            MouseData mouseData = new MouseData(bindingCollection.MouseSensitivity, bindingCollection.MouseDeflection, bindingCollection.MouseAcceleration, bindingCollection.WheelDeflection);
            List<MaskItemConditionCompiler> conditionCompilers = maskConditionCompilers.GetRelevantItemsCollection().ToList();
            if (conditionCompilers.Count > 0)
            {
                // The first condition compiler takes the ROT button when one was allocated, else
                // the digital one. The mapping-lock macro later reads back what is attached here.
                conditionCompilers[0].VirtualGlobalButton.SetVirtualGlobalButton(virtualGlobalButtonROT != null ? virtualGlobalButtonROT : digitalVirtualGlobalButton);
                // The jump-to-layer schedulers and the mapping-lock button exist only on the
                // digital path; analog buttons skip all five allocations.
                if (!isVirtualGlobalAnalogEnumValid)
                {
                    // Tags 110, 111, 112 and 113 each allocate their own virtual button. Each is
                    // attached only when it is valid and global digital; otherwise nothing is
                    // attached for that activator kind.
                    VirtualGlobalButton jumpScheduler = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), (byte)110, true));
                    if (jumpScheduler.IsValid() && jumpScheduler.IsGlobalDigital)
                    {
                        conditionCompilers[0].VirtualGlobalButton.SetJumpToLayerExecutedVirtualGlobalDigitalButton(jumpScheduler.VirtualGlobalDigitalButton);
                    }
                    VirtualGlobalButton jumpSchedulerDouble = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), (byte)111, true));
                    if (jumpSchedulerDouble.IsValid() && jumpSchedulerDouble.IsGlobalDigital)
                    {
                        conditionCompilers[0].VirtualGlobalButton.SetJumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton(jumpSchedulerDouble.VirtualGlobalDigitalButton);
                    }
                    VirtualGlobalButton jumpSchedulerTriple = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), (byte)112, true));
                    if (jumpSchedulerTriple.IsValid() && jumpSchedulerTriple.IsGlobalDigital)
                    {
                        conditionCompilers[0].VirtualGlobalButton.SetJumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton(jumpSchedulerTriple.VirtualGlobalDigitalButton);
                    }
                    VirtualGlobalButton jumpSchedulerSingleToggle = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), (byte)113, true));
                    if (jumpSchedulerSingleToggle.IsValid() && jumpSchedulerSingleToggle.IsGlobalDigital)
                    {
                        conditionCompilers[0].VirtualGlobalButton.SetJumpToLayerExecutedSingleToggleActivatorVirtualGlobalDigitalButton(jumpSchedulerSingleToggle.VirtualGlobalDigitalButton);
                    }
                    // The mapping-lock button uses the mode's lock layer instead of a fixed tag. A
                    // valid but non-digital result is not attached.
                    VirtualGlobalButton ml = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), GetMappingsLockLayer((byte)modeIndex), true));
                    if ((ml.IsValid()))
                    {
                        if (ml.IsGlobalDigital)
                        {
                            conditionCompilers[0].VirtualGlobalButton.SetMappingLockVirtualGlobalDigitalButton(ml.VirtualGlobalDigitalButton);
                        }
                    }
                }
            }
            // Stick, gyro tilt and trackpad digital directions are flagged alike for the activator
            // compilers. Touchpad-1 directions are excluded because they use the zone path above.
            bool isStickDirectionOrRelevant = currButton.IsStickDirection || currButton.IsAnyGyroTiltDirection || currButton.IsAnyPhysicalTrackPadDigitalDirection;
            if (isGamepadWith1Touchpad)
            {
                isStickDirectionOrRelevant = false;
            }
            string traceWriteKeyFormatted = string.Empty;
            string traceWriteKey = string.Empty;
            // Trace strings are built only when a tag is given. With no tag, traceWriteKey stays
            // empty, so the labels passed to the activator adds become just "(Activator)".
            if (!string.IsNullOrEmpty(traceWriteTag))
            {
                traceWriteKeyFormatted = isShift ? $"    Activator                         [Shift {modeIndex}]  " : $"    Activator                         [Main   ]  ";
                traceWriteKey = $"Source    -> Gamepad [{controllerType.GetLetter()} {controllerIndex}: " +
                                GetGamepadButtonDescriptionForTrace(currButton.GamepadButton, controllerType,
                                    isTiltMode) + "]  ";
                traceWriteKeyFormatted = traceWriteKeyFormatted + traceWriteKey;
            }
            bool singleActivatorAutoMapApplied = false;
            bool inheritancePrevented = false;
            // With automap, the single activator's mapped key is set temporarily to the target
            // button's gamepad key so the compiles below emit it, and it is reset near the end.
            // Paddles always take their remap target. Other buttons take a different remap target
            // only if hardware mapping is allowed without the advanced feature or the license
            // unlocks it; otherwise they map to themselves.
            if (currButton.SingleActivator.AutoMapFlagForCompiler)
            {
                GamepadButton gamepadButtonTarget = currButton.GamepadButton;
                if (XBUtils.IsPaddle(currButton.GamepadButtonDescription))
                {
                    gamepadButtonTarget = currButton.RemapedTo.Button;
                }
                else if (currButton.GamepadButton != currButton.RemapedTo.Button)
                {
                    if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || licenseData.IsAdvancedMappingFeatureUnlocked)
                    {
                        gamepadButtonTarget = currButton.RemapedTo.Button;
                    }
                }
                KeyScanCodeV2 tempKeyScanCode = KeyScanCodeV2.FindKeyScanCodeByGamepadButton(gamepadButtonTarget);
                // A non-gamepad scan code leaves MappedKey untouched and both automap flags false.
                // inheritancePrevented records shift mode with do-not-inherit, so the later reset
                // uses NoInheritance instead of NoMap.
                if (tempKeyScanCode.IsGamepad)
                {
                    inheritancePrevented = isShift && currButton.IsDoNotInheritPresent;
                    currButton.SingleActivator.MappedKey = tempKeyScanCode;
                    singleActivatorAutoMapApplied = true;
                    if (!string.IsNullOrEmpty(traceWriteTag))
                    {
                        Tracer.TraceWriteTag(traceWriteTag, "    Activator  [hidden - masks]       [Main   ]  " +
                                                            $"AutoMap      Gamepad [{controllerType.GetLetter()} {controllerIndex}: " +
                                                            GetGamepadButtonDescriptionForTrace(currButton.GamepadButton, controllerType,
                                                                isTiltMode) + "]  ", false);
                    }
                }
            }

            // Max deflections for this button in this mode are computed with the total layer count
            // and shared by every activator compile below.
            MaxDeflectionData gamepadMaxDeflections = GamepadGenerateMaxDeflections(mappingsLayerTotal, bindingCollection, currButton.GamepadButton, (byte)modeIndex);

            bool isPressMacroGenerated = false;
            bool isStartActivatorPresent = false;
            bool isReleaseActivatorPresent = false;

            bool isActivatorZeroRumblePresent = false;

            // Shift layers use their own virtual device settings. The start and release compilers
            // take this by ref and may replace it for the compiles that follow them.
            VirtualDeviceSettings currentVirtualDeviceSettings = isShift ? bindingCollection.ShiftXBBindingCollections[shiftXinputIndex].VirtualDeviceSettings : bindingCollection.VirtualDeviceSettings;

            // This first pass only compiles each activator kind without a trace tag, to learn
            // whether it yields press bytes while the counter is under 2048; nothing is added
            // here. The resulting flags decide bit 16 on each macro added later, which is why each
            // kind is compiled again just before its own add.
            if (currButton.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer)
            {
                if (currButton.IsFirstFourActivatorVirtualMappingPresentSkipJumpToLayer && currButton.MacroCompilerButtonBinding.CompileActivators(configDataAnalyzer, ref controllerProfile, ref conditionCompilers, ref controllerTypes, ref controllerMasks, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, gamepadMaxDeflections, currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, isApex2Native, false, relevantMasks.Count > 0, isStickDirectionOrRelevant, (byte)modeIndex, string.Empty, string.Empty)
                    && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull && macroCounter < 2048u && IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTiltMode))
                {
                    isPressMacroGenerated = true;
                }
                if (currButton.IsStartActivatorVirtualMappingPresentSkipJumpToLayer && currButton.MacroCompilerButtonBinding.CompileStartActivator(configDataAnalyzer, ref controllerProfile, false, ref conditionCompilers, ref controllerTypes, ref controllerMasks, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, gamepadMaxDeflections, ref currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, isApex2Native, false, relevantMasks.Count > 0, isStickDirectionOrRelevant, (byte)modeIndex, string.Empty, string.Empty)
                    && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull && macroCounter < 2048u && IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTiltMode))
                {
                    isStartActivatorPresent = true;
                }
                // The release activator is judged by its press bytes too, because its compiled
                // output is read from CompiledPressMacroBytes when it is added.
                if (currButton.IsReleaseActivatorVirtualMappingPresentSkipJumpToLayer && currButton.MacroCompilerButtonBinding.CompileReleaseActivator(configDataAnalyzer, ref controllerProfile, false, ref conditionCompilers, ref controllerTypes, ref controllerMasks, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, gamepadMaxDeflections, ref currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, isApex2Native, false, relevantMasks.Count > 0, isStickDirectionOrRelevant, (byte)modeIndex, string.Empty, string.Empty)
                    && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull && macroCounter < 2048u && IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTiltMode))
                {
                    isReleaseActivatorPresent = true;
                }
            }

            // Zero rumble is probed only when the single activator is a rumble.
            if (currButton.SingleActivator.IsRumble && currButton.MacroCompilerButtonBinding.CompileZeroRumble(configDataAnalyzer, mappingsLayerTotal, ref controllerProfile, ref conditionCompilers, ref controllerTypes, ref controllerMasks, controllerTriggerRumbleMotorPresent, currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, licenseData, licenseData.IsTurboFeatureUnlocked, licenseData.IsToggleFeatureUnlocked, isStickDirectionOrRelevant, (byte)modeIndex, string.Empty, string.Empty)
                && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull && macroCounter < 2048u && IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTiltMode))
            {
                isActivatorZeroRumblePresent = true;
            }

            // True when any activator kind will add its own macro. Both the jump-to-layer flag bit
            // and the mapping-lock macro depend on it.
            bool isActivatorContextPresent = isPressMacroGenerated || isStartActivatorPresent || isReleaseActivatorPresent || isActivatorZeroRumblePresent;

            // Trackpad directions on Steam controllers skip the jump-to-layer macro entirely.
            bool mouseattack = currButton.GamepadButton.IsAnyPhysicalTrackPadDirection() && (controllerType.IsAnySteam());
            // Jump-to-layer is compiled once, with no probe pass. A full counter aborts with
            // false, while an invalid button is silently skipped.
            if (currButton.IsAnyActivatorJumpToLayerPresent && !mouseattack && currButton.MacroCompilerButtonBinding.CompileJumpToLayer(configDataAnalyzer, mappingsLayerTotal, ref controllerProfile, ref conditionCompilers, ref controllerTypes, ref controllerMasks, controllerTriggerRumbleMotorPresent, licenseData, currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, false, false, isStickDirectionOrRelevant, (byte)modeIndex, string.Empty, string.Empty)
                && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
            {
                if (macroCounter < 2048u)
                {
                    if (IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTiltMode))
                    {
                        // Only the first slot carries the path index; both arrays have four
                        // entries.
                        ushort[] dirPath = { dirPathIndex, 0, 0, 0 };
                        ushort[] endPath = { 0, 0, 0, 0 };
                        byte secondFlag = 0;
                        // Bit 16 is set when another activator macro for this button follows.
                        // Every later add uses the same rule, judged from the first-pass flags.
                        if (isActivatorContextPresent)
                        {
                            secondFlag |= 16;
                        }
                        if (!AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref currButton, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, dirPath, endPath, 202, 0, secondFlag, 0, false, true, false, false, false, "skip"))
                        {
                            Tracer.TraceWrite("CompileGamepadBinding: error! TotalMacroSizeError!", false);
                            return false;
                        }
                    }
                }
                else
                {
                    Tracer.TraceWrite("CompileGamepadBinding: error! macro counter >= REWASD_MAX_MACROS", false);
                    return false;
                }
            }

            // The mapping-lock macro is built only on the digital path when some activator exists.
            // It also needs the lock button, this button's digital info from the analyzer and a
            // valid ROT button; if any is missing, nothing is added and compilation continues.
            if (isActivatorContextPresent && conditionCompilers.Count > 0 && !isVirtualGlobalAnalogEnumValid)
            {
                ControllerInfo controllerInfo = configDataAnalyzer.FindControllerInfo(controllerIndex, id, controllerType);
                ConfigDataDigitalButtonInfo configDataDigitalButtonInfo = null;
                if (controllerInfo != null)
                {
                    // Find yields null when no entry matches this button, which also skips the
                    // macro.
                    configDataDigitalButtonInfo = controllerInfo.DigitalButtonInfoList.Find(x =>
                        x.ControllerButton.GamepadButton == currButton.GamepadButton);
                }
                // Read back from the first condition compiler, where the mapping-lock step above
                // may have attached nothing.
                VirtualGlobalDigitalButton? lockDigitalButton = conditionCompilers[0].VirtualGlobalButton.MappingLockVirtualGlobalDigitalButton;
                if (macroCounter < 2048u)
                {
                    if (lockDigitalButton != null && lockDigitalButton.IsValid() && configDataDigitalButtonInfo != null && virtualGlobalButtonROT != null && virtualGlobalButtonROT.IsValid())
                    {
                        // The first step embeds the lock button index twice as little-endian
                        // bytes; for example, index 300 becomes 44 then 1.
                        List<byte[]> virtualMappingsMacroBytesLast = new List<byte[]>
                        {
                            new byte[] { 30, 0, 0, (byte)(lockDigitalButton.VirtualGlobalButtonIndex % 256), (byte)(lockDigitalButton.VirtualGlobalButtonIndex / 256), 0x05, 0, 0x5a, 0, 0, (byte)(lockDigitalButton.VirtualGlobalButtonIndex % 256), (byte)(lockDigitalButton.VirtualGlobalButtonIndex / 256) },
                        };
                        // Unlock layers are added only when the button has a jump-to-layer in some
                        // layer or the registry setting is on. Otherwise the press macro is the
                        // first step plus the trailing zero.
                        if (configDataDigitalButtonInfo.IsAnyJumpToLayerPresent || repressButtonForShift)
                        {
                            // Measured before any layer block is added, so this is the first
                            // step's size alone: 12 bytes.
                            int totalMacroSize = virtualMappingsMacroBytesLast.SelectMany(x => x).ToArray().Length;
                            List<byte> layerList = configDataDigitalButtonInfo.GetMappingUnLockLayers((byte)modeIndex, configDataDigitalButtonInfo.IsAnyJumpToLayerPresent || repressButtonForShift);
                            // With automap, extra layers are added. A qualifying layer is not this
                            // mode and either has no virtual mapping, has one while this mode has
                            // none, or is do-not-inherit while this mode has one. It must also
                            // differ in hardware remap or unmapped state, share jump-to-layer, or
                            // differ in virtual mapping. Example: mode 0, map [1,0,1],
                            // DoNotInherit [f,f,t], equal hardware state and no jump-to-layer:
                            // layer 1 is added, and layer 2 fails the second test.
                            if (currButton.SingleActivator.AutoMapFlagForCompiler)
                            {
                                for (int layer = 0; layer < mappingsLayerTotal; ++layer)
                                {
                                    if (layer != modeIndex && (configDataDigitalButtonInfo.VirtualMappingsMap[layer] == 0 || (configDataDigitalButtonInfo.VirtualMappingsMap[modeIndex] == 0 && configDataDigitalButtonInfo.VirtualMappingsMap[layer] != 0) || (configDataDigitalButtonInfo.VirtualMappingsMap[modeIndex] != 0 && configDataDigitalButtonInfo.DoNotInherit[layer])))
                                    {
                                        if (configDataDigitalButtonInfo.HwRemapsMap[layer] != configDataDigitalButtonInfo.HwRemapsMap[modeIndex] || configDataDigitalButtonInfo.HwUnmapped[layer] != configDataDigitalButtonInfo.HwUnmapped[modeIndex] || (configDataDigitalButtonInfo.JumpToLayerPresent[layer] && configDataDigitalButtonInfo.JumpToLayerPresent[modeIndex] || configDataDigitalButtonInfo.VirtualMappingsMap[modeIndex] != configDataDigitalButtonInfo.VirtualMappingsMap[layer]))
                                        {
                                            // Layers already listed are skipped, so each layer
                                            // gets exactly one block.
                                            if (layerList.All(x => x != layer))
                                            {
                                                layerList.Add((byte)layer);
                                            }
                                        }
                                    }
                                }
                            }
                            if (layerList.Count > 0)
                            {
                                foreach (byte layer in layerList)
                                {
                                    // Each layer gets a 28-byte block: a 15-byte step holding the
                                    // ROT index and the layer byte, then a 13-byte step holding
                                    // the lock index. Both indexes are written little-endian.
                                    virtualMappingsMacroBytesLast.Add([
                                        31, 0, 0, (byte)(virtualGlobalButtonROT.GetVirtualGlobalButtonIndex() % 256), (byte)(virtualGlobalButtonROT.GetVirtualGlobalButtonIndex() / 256), 0x08, 0, 0xd0, 0x01, layer, 0x03, 0, 0x06, 0x0d, 0,
                                        31, 0, 0, (byte)(lockDigitalButton.VirtualGlobalButtonIndex % 256), (byte)(lockDigitalButton.VirtualGlobalButtonIndex / 256), 0x05, 0, 0x5b, 0, 0, (byte)(lockDigitalButton.VirtualGlobalButtonIndex % 256), (byte)(lockDigitalButton.VirtualGlobalButtonIndex / 256), 0
                                    ]);
                                }
                                // This fixed three-byte entry is included in the size measured
                                // next.
                                byte[] end = { 20, 4, 0 };
                                virtualMappingsMacroBytesLast.Add(end);
                                // all is the size of every entry so far, as reported by
                                // XBUtils.GetListRangeElementsTotalSize, taken before goto_finish
                                // is appended.
                                int all = XBUtils.GetListRangeElementsTotalSize(ref virtualMappingsMacroBytesLast, 0, virtualMappingsMacroBytesLast.Count);
                                // The result is negative: the first step's size minus the size up
                                // to the end of goto_finish, whose three bytes are the +3. Example
                                // with one layer, if all is 12+28+3 = 43: 12 - 46 = -34, so low is
                                // 0xDE and high is 0xFF in two's complement.
                                int thisMacroSize = totalMacroSize - (all + 3);
                                byte low = (byte)(thisMacroSize & 0xFF);           // Младший байт
                                byte high = (byte)((thisMacroSize >> 8) & 0xFF);   // Старший байт
                                byte[] goto_finish = { 6, low, high };
                                virtualMappingsMacroBytesLast.Add(goto_finish);
                            }

                        }

                        // A single zero byte closes the press macro whether or not layer blocks
                        // were added.
                        virtualMappingsMacroBytesLast.Add([0]);

                        byte[] macro = virtualMappingsMacroBytesLast.SelectMany(x => x).ToArray();
                        // The release macro is the lock-index step alone, the same 13 bytes that
                        // close each layer block.
                        byte[] releaseMacro = { 31, 0, 0, (byte)(lockDigitalButton.VirtualGlobalButtonIndex % 256), (byte)(lockDigitalButton.VirtualGlobalButtonIndex / 256), 0x05, 0, 0x5b, 0, 0, (byte)(lockDigitalButton.VirtualGlobalButtonIndex % 256), (byte)(lockDigitalButton.VirtualGlobalButtonIndex / 256), 0 };
                        const byte secondFlag = 16;
                        if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref macro, ref releaseMacro, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, dirPathIndex, 0, 0, 0, 0, 0, 0, 0, 202, 0, secondFlag, 0u, false, "skip"))
                        {
                            Tracer.TraceWrite("CompileGamepadBinding: error! TotalMacroSizeError!", false);
                            return false;
                        }
                        // In main mode the binding keeps macroCounter minus one after the add as
                        // this macro's counter value.
                        if (!isShift)
                        {
                            currButton.MacroCompilerButtonBinding.LockMappingCounter = (int)macroCounter - 1;
                        }
                    }
                }
                else
                {
                    Tracer.TraceWrite("CompileGamepadBinding: error! macro counter >= REWASD_MAX_MACROS", false);
                    return false;
                }
            }
            // The remap-to-virtual-gamepad macro is built only for a plain remap (not automap),
            // and only when a press, start or release activator exists. Hardware mapping must be
            // allowed without the advanced feature or be licensed, and both returned byte arrays
            // must be non-null.
            if (isPressMacroGenerated || isStartActivatorPresent || isReleaseActivatorPresent)
            {
                if (currButton.IsRemaped && !currButton.SingleActivator.AutoMapFlagForCompiler)
                {
                    if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || licenseData.IsAdvancedMappingFeatureUnlocked)
                    {
                        if (CompileGamepadButtonToVirtualGamepad(configDataAnalyzer, ref conditionCompilers, currButton.GamepadButtonDescription, currButton.RemapedTo, controllerType, controllerIndex, bindingCollection, licenseData, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, controllerAnalogTriggersPresent, out byte[]? compileGamepadButtonToVirtualGamepadPressMacroBytes, out byte[]? compileGamepadButtonToVirtualGamepadReleaseMacroBytes)
                        && compileGamepadButtonToVirtualGamepadPressMacroBytes != null && compileGamepadButtonToVirtualGamepadReleaseMacroBytes != null)
                        {
                            if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref compileGamepadButtonToVirtualGamepadPressMacroBytes, ref compileGamepadButtonToVirtualGamepadReleaseMacroBytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, dirPathIndex, 0, 0, 0, 0, 0, 0, 0, 202, 0, 16, 0u, false, "skip"))
                            {
                                Tracer.TraceWrite("CompileGamepadBinding: error! TotalMacroSizeError!", false);
                                return false;
                            }
                            if (!isShift)
                            {
                                // As with the lock macro, only main mode records the counter
                                // value.
                                currButton.MacroCompilerButtonBinding.CompileGamepadButtonToVirtualGamepadCounter = (int)macroCounter - 1;
                            }
                        }
                    }
                }
            }

            // The press activator is compiled again, now with the trace tag and prefix so the
            // compile is logged, then added.
            if (isPressMacroGenerated)
            {
                if (currButton.MacroCompilerButtonBinding.CompileActivators(configDataAnalyzer, ref controllerProfile, ref conditionCompilers, ref controllerTypes, ref controllerMasks, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, gamepadMaxDeflections, currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, isApex2Native, false, relevantMasks.Count > 0, isStickDirectionOrRelevant, (byte)modeIndex, traceWriteTag, traceWriteKeyFormatted)
                    && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                {
                    if (macroCounter < 2048u)
                    {
                        if (IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTiltMode))
                        {
                            // With masks present, a non-empty release macro that
                            // IsMacroStopPressMacroResetAndRet accepts is replaced by a fixed stop
                            // sequence. The longer sequence is used when the shortcut press time
                            // exceeds 100 ms.
                            if (relevantMasks.Count > 0)
                            {
                                if (currButton.MacroCompilerButtonBinding.CompiledReleaseMacroBytes != null && currButton.MacroCompilerButtonBinding.CompiledReleaseMacroBytes.Length > 0)
                                {
                                    if (currButton.MacroCompilerButtonBinding.IsMacroStopPressMacroResetAndRet())
                                    {
                                        byte[] stopSequenceStep;
                                        if (Constants.ShortcutPressTimeInMs > 100)
                                        {
                                            stopSequenceStep = [23, 49, 170, 49, 1, 0, 3, 0, 20, 70, 0, 20, 20, 0, 4];
                                        }
                                        else
                                        {
                                            stopSequenceStep = [20, 20, 0, 4];
                                        }
                                        currButton.MacroCompilerButtonBinding.ReplaceReleaseMacroBytes(stopSequenceStep);
                                    }
                                }
                            }
                            ushort[] dirPath = { dirPathIndex, 0, 0, 0 };
                            ushort[] endPath = { 0, 0, 0, 0 };
                            byte secondFlag = 0;
                            // Bit 16 is set when a start, release or zero-rumble macro follows.
                            // Bit 2 is added for gyro Y/Z directions outside tilt mode.
                            if (isStartActivatorPresent || isReleaseActivatorPresent || isActivatorZeroRumblePresent)
                            {
                                secondFlag |= 16;
                            }
                            if (currButton.GamepadButton.IsGyroYZDirection() && !isTiltMode)
                            {
                                secondFlag |= 2;
                            }

                            // Feature flags default to 32 when the binding has none, and an
                            // automap flag overrides only that default. Example: FeatureFlags 0
                            // with automap flag 4 gives 4, while FeatureFlags 8 gives 8 either
                            // way.
                            uint thirdFlag = currButton.FeatureFlags != 0 ? currButton.FeatureFlags : 32u;
                            if (singleActivatorAutoMapApplied && currButton.SingleActivator.AutoMapFeatureFlag != 0 && currButton.FeatureFlags == 0)
                            {
                                thirdFlag = currButton.SingleActivator.AutoMapFeatureFlag;
                            }

                            if (!AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref currButton, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, dirPath, endPath, 202, 0, secondFlag, thirdFlag, false, false, false, false, false, traceWriteKey + "(Activator)"))
                            {
                                Tracer.TraceWrite("CompileGamepadBinding: error! TotalMacroSizeError!", false);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        Tracer.TraceWrite("CompileGamepadBinding: error! macro counter >= REWASD_MAX_MACROS", false);
                        return false;
                    }
                }
            }
            // The start activator repeats the press step's stop-sequence replacement. It sets bit
            // 16 only when release or zero rumble follow and passes true as the fourth boolean to
            // AddMacrosToList.
            if (isStartActivatorPresent)
            {
                if (currButton.MacroCompilerButtonBinding.CompileStartActivator(configDataAnalyzer, ref controllerProfile, false, ref conditionCompilers, ref controllerTypes, ref controllerMasks, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, gamepadMaxDeflections, ref currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, isApex2Native, false, relevantMasks.Count > 0, isStickDirectionOrRelevant, (byte)modeIndex, string.Empty, string.Empty)
                    && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                {
                    if (macroCounter < 2048u)
                    {
                        if (IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTiltMode))
                        {
                            if (relevantMasks.Count > 0)
                            {
                                if (currButton.MacroCompilerButtonBinding.CompiledReleaseMacroBytes != null && currButton.MacroCompilerButtonBinding.CompiledReleaseMacroBytes.Length > 0)
                                {
                                    if (currButton.MacroCompilerButtonBinding.IsMacroStopPressMacroResetAndRet())
                                    {
                                        byte[] stopSequenceStep;
                                        if (Constants.ShortcutPressTimeInMs > 100)
                                        {
                                            stopSequenceStep = [23, 49, 170, 49, 1, 0, 3, 0, 20, 70, 0, 20, 20, 0, 4];
                                        }
                                        else
                                        {
                                            stopSequenceStep = [20, 20, 0, 4];
                                        }
                                        currButton.MacroCompilerButtonBinding.ReplaceReleaseMacroBytes(stopSequenceStep);
                                    }
                                }
                            }
                            ushort[] dirPath = { dirPathIndex, 0, 0, 0 };
                            ushort[] endPath = { 0, 0, 0, 0 };
                            byte secondFlag = 0;
                            if (isReleaseActivatorPresent || isActivatorZeroRumblePresent)
                            {
                                secondFlag |= 16;
                            }
                            uint thirdFlag = currButton.FeatureFlags != 0 ? currButton.FeatureFlags : 32u;
                            if (!AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref currButton, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, dirPath, endPath, 202, 0, secondFlag, thirdFlag, false, false, false, true, false, traceWriteKey + "(Activator)"))
                            {
                                Tracer.TraceWrite("CompileGamepadBinding: error! TotalMacroSizeError!", false);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        Tracer.TraceWrite("CompileGamepadBinding: error! macro counter >= REWASD_MAX_MACROS", false);
                        return false;
                    }
                }
            }
            if (isReleaseActivatorPresent)
            {
                // The release activator's compiled bytes land in CompiledPressMacroBytes. They are
                // passed as the release half of a custom macro whose press half is a lone zero
                // byte.
                if (currButton.MacroCompilerButtonBinding.CompileReleaseActivator(configDataAnalyzer, ref controllerProfile, false, ref conditionCompilers, ref controllerTypes, ref controllerMasks, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, gamepadMaxDeflections, ref currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, isApex2Native, false, relevantMasks.Count > 0, isStickDirectionOrRelevant, (byte)modeIndex, string.Empty, string.Empty)
                    && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                {
                    if (macroCounter < 2048u)
                    {
                        if (IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTiltMode))
                        {
                            byte secondFlag = 0;
                            if (isActivatorZeroRumblePresent)
                            {
                                secondFlag |= 16;
                            }
                            uint thirdFlag = currButton.FeatureFlags != 0 ? currButton.FeatureFlags : 32u;
                            byte[] emptyPressMacro = new byte[] { 0 };
                            byte[] releaseActivatorMacro = currButton.MacroCompilerButtonBinding.CompiledPressMacroBytes;
                            if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref emptyPressMacro, ref releaseActivatorMacro, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, dirPathIndex, 0, 0, 0, 0, 0, 0, 0, 202, 0, secondFlag, thirdFlag, false, traceWriteKey + "(Activator)"))
                            {
                                Tracer.TraceWrite("CompileGamepadBinding: error! TotalMacroSizeError!", false);
                                return false;
                            }
                            if (!isShift)
                            {
                                // Only main mode records the release activator's counter value on
                                // the binding.
                                currButton.MacroCompilerButtonBinding.MacroCounterReleaseActivator = (int)macroCounter - 1;
                            }
                        }
                    }
                    else
                    {
                        Tracer.TraceWrite("CompileGamepadBinding: error! macro counter >= REWASD_MAX_MACROS", false);
                        return false;
                    }
                }
            }
            // The automap key is reset after press, start and release have been compiled, so the
            // zero-rumble compile below sees NoInheritance or NoMap instead of the automap key.
            if (singleActivatorAutoMapApplied)
            {
                currButton.SingleActivator.MappedKey = inheritancePrevented ? KeyScanCodeV2.NoInheritance : KeyScanCodeV2.NoMap;
            }
            // Zero rumble is added last, so it never sets bit 16. It passes true as the first
            // boolean to AddMacrosToList.
            if (isActivatorZeroRumblePresent)
            {
                if (currButton.MacroCompilerButtonBinding.CompileZeroRumble(configDataAnalyzer, mappingsLayerTotal, ref controllerProfile, ref conditionCompilers, ref controllerTypes, ref controllerMasks, controllerTriggerRumbleMotorPresent, currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, licenseData, licenseData.IsTurboFeatureUnlocked, licenseData.IsToggleFeatureUnlocked, isStickDirectionOrRelevant, (byte)modeIndex, string.Empty, string.Empty)
                    && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                {
                    if (macroCounter < 2048u)
                    {
                        if (IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTiltMode))
                        {
                            ushort[] dirPath = { dirPathIndex, 0, 0, 0 };
                            ushort[] endPath = { 0, 0, 0, 0 };
                            byte secondFlag = 0;
                            if (!AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref currButton, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, dirPath, endPath, 202, 0, secondFlag, 0, true, false, false, false, false, "skip"))
                            {
                                Tracer.TraceWrite("CompileGamepadBinding: error! TotalMacroSizeError!", false);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        Tracer.TraceWrite("CompileGamepadBinding: error! macro counter >= REWASD_MAX_MACROS", false);
                        return false;
                    }
                }
            }

            // Reaching here means each present macro kind was either added or skipped for an
            // invalid button.
            return true;
        }
    }
}
