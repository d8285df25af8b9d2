/*
 * Turns one controller's hardware remap entry for one mode into virtual-gamepad macros, and strips
 * from that entry whatever the macros now carry. A 32-slot button pass decides, per button,
 * whether its hardware remap is cleared, and sets AutoMapFlagForCompiler on main or shift
 * bindings. The left and right sticks then become whole-stick or four-direction virtual stick
 * macros, and all stick axis fields are zeroed. Types where IsSteam() holds also get trackpad
 * macros, and mode 0 alone adds touchpad, motion-sensor and vibration macros. Every macro goes
 * through AddHwMacrosToList, which shares the ref counters, slot list and size-error total across
 * calls.
 */
namespace reWASDCommon.MacroCompilers;

using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using Utils;
using BelsaZo;
using Enums;
using reWASDCommon.Extensions;
using XBEliteWPF;
using XBEliteWPF.CommonUI.ControllersHeatMap;
using XBEliteWPF.DataModels;
using XBEliteWPF.Device.Release;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB.XBBindingActions;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB.XBBindingActions.Shared;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Infrastructure.reWASDMapping.Menu.Context;
using XBEliteWPF.Infrastructure.reWASDMapping.CommonContext.Sensors;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.XBUtilModel;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.ViewModels;
using XBEliteWPF.ViewModels.FeatureFlagsMonitor;


public static partial class MacroCompiler
{
    /// <summary>
    /// Returns false when the type, index or mode is refused, when the type is not a gamepad, or
    /// when a stick or trackpad macro cannot be added; otherwise it returns true. Only the entry
    /// remap[controllerIndex, modeIndex] is written, though binding objects in bindingCollection
    /// also get their AutoMapFlagForCompiler changed. currentVirtualGlobalButtonIndex,
    /// macroCounter, currentMacroIndex, slotMacroList and totalMacroSizeError go by ref to the
    /// helpers, so their values carry over between calls for other controllers and modes.
    /// needAdvancedMappingFeature is only ever set to true here, never reset to false.
    /// </summary>
    private static unsafe bool CompileGamepadHardwareToVirtualGamepad(ref ControllerProfileInfo.ControllerProfileInfoCollection[] controllerInfos,
        ref JALRALIA_KERNEL_REMAP[,] remap, ref REWASD_CONTROLLER_PROFILE controllerProfile, MainXBBindingCollection bindingCollection,
        ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons, ref uint macroCounter, int modeIndex,
        ref List<byte[]> slotMacroList, ControllerTypeEnum controllerType, VirtualGamepadType virtualGamepadType, byte controllerIndex,
        ref uint currentMacroIndex, ref uint totalMacroSizeError, ref bool needAdvancedMappingFeature, bool controllerAnalogTriggersPresent, bool controllerTouchpadPresent, 
        bool controllerTriggerRumbleMotorPresent, bool controllerGyroOrAccelPresent, bool isAdvancedMappingFeatureUnlocked, uint featureFlags, string traceWriteTag)
    {
        // Mode 0 is the main layer, and modes 1 to 4 read ShiftXBBindingCollections at modeIndex -
        // 1, so a mode above 4 is refused before any layer lookup. Keeping controllerIndex below
        // 15 keeps the single bit shifted into gamepadIndexFlag inside the ushort. A None type is
        // refused outright. Nothing in remap is touched on these early returns.
        if (controllerType == ControllerTypeEnum.None || controllerIndex >= 15 || modeIndex > 4)
        {
            return false;
        }

        // A non-gamepad type is reported to the tagged trace only when a tag is given, but always
        // to the general trace. The method then returns false with the remap entry unchanged.
        if (!controllerType.IsGamepad())
        {
            if (!string.IsNullOrEmpty(traceWriteTag))
            {
                Tracer.TraceWriteTag(traceWriteTag, "Compile gamepad hardware to virtual gamepad: invalid controller type");
            }
            Tracer.TraceWrite("Compile gamepad hardware to virtual gamepad: invalid controller type");
            return false;
        }

        // One bit per controller slot. It is handed to each virtual global button lookup and to
        // the stick, touchpad, sensor and motor macro builders. For example, controllerIndex 3
        // gives 1 << 3 = 8, and the highest accepted index, 14, gives 16384.
        ushort gamepadIndexFlag = (ushort)(1 << controllerIndex);
        // Reset to an empty string before each AddHwMacrosToList call, so the label that reaches
        // the helper is always just "(HwToVirtualGamepad)".
        string hwMacroTag = "";

        // Computed once and handed only to the right-stick whole-stick press macro. No other macro
        // built here receives it.
        bool isFlydigiApexNativeMapping = controllerType.IsFlydigiApex2() && bindingCollection.AdditionalStickDirectionalGroup.IsNativeMode;
        {
            // When IsJoyconPair holds, unique buttons are gathered from the layer's masks without
            // the controllerIndex filter; otherwise they are limited to controllerIndex.
            // forceXboxButtonLayout stays false for both GetGamepadButton calls in the loop below.
            var isJoyconPair = IsJoyconPair(ref controllerInfos);
            var forceXboxButtonLayout = false;

            List<GamepadButton> uniqueHwButtons;
            // uniqueHwButtons holds the gamepad buttons returned for the mask bindings of the
            // layer being compiled: the main MaskBindingCollection for mode 0, else that shift
            // layer's. It feeds only isFinalMapping, and isFinalMapping is read only in the shift
            // branch.
            if (modeIndex == 0)
            {
                uniqueHwButtons = isJoyconPair
                    ? bindingCollection.MaskBindingCollection.GetAllUniqueGamepadButtons()
                    : bindingCollection.MaskBindingCollection.GetAllUniqueGamepadButtons(controllerIndex);
            }
            else
            {
                uniqueHwButtons = isJoyconPair
                    ? bindingCollection.ShiftXBBindingCollections[modeIndex - 1].MaskBindingCollection.GetAllUniqueGamepadButtons()
                    : bindingCollection.ShiftXBBindingCollections[modeIndex - 1].MaskBindingCollection.GetAllUniqueGamepadButtons(controllerIndex);
            }

            // Slot i is keyed by the source button JALRALIA_GAMEPAD_BUTTON i. A slot is zeroed
            // only in two cases: the trigger-to-trigger case, or when its destination moves onto
            // the virtual path. Every other admitted slot keeps its hardware remap, and so does
            // every slot outside the accepted range.
            for (int i = 0; i < 32; ++i)
            {
                // A button slot holds the destination button plus one, so 0 means no hardware
                // remap. Only values 1 to 39 are handled here. For example, a value of 5 names
                // JALRALIA_GAMEPAD_BUTTON 4 as the destination.
                if (remap[controllerIndex, modeIndex].Gamepad.Buttons[i] > 0 && remap[controllerIndex, modeIndex].Gamepad.Buttons[i] <= 39)
                {
                    // Both ends are described for the same controllerType. If either lookup gives
                    // null, the whole slot is skipped, including the AutoMap flag work and the
                    // remap clearing.
                    GamepadButtonDescription sourceGamepadButton = XBUtils.GetGamepadButton((JALRALIA_GAMEPAD_BUTTON)i, controllerType, false,
                        forceXboxButtonLayout);
                    GamepadButtonDescription destGamepadButton = XBUtils.GetGamepadButton(
                        (JALRALIA_GAMEPAD_BUTTON)(remap[controllerIndex, modeIndex].Gamepad.Buttons[i] - 1), controllerType, false,
                        forceXboxButtonLayout);
                    if (sourceGamepadButton != null && destGamepadButton != null)
                    {
                        uint tempFeatureFlags = featureFlags;

                        if (!Equals(sourceGamepadButton.Button, destGamepadButton.Button))
                        {
                            // For types where IsSteam() holds, a differing destination is replaced
                            // by a clone of the source. Every later step for this slot then works
                            // from that clone instead of the remap target.
                            if (controllerType.IsSteam())
                            {
                                destGamepadButton = sourceGamepadButton.Clone();
                            }
                            if (!sourceGamepadButton.Button.IsAnyPaddle() || (sourceGamepadButton.Button.IsAnyPaddle() && XBUtils.IsPaddleRemaped(sourceGamepadButton.Button, destGamepadButton.Button)))
                            {
                                SetFeatureFlags(ref tempFeatureFlags, (uint)DeviceReleaseMonitorViewModel.ComponentFeatureFlags.AdvancedMappings);
                            }
                        }

                        // skip inheritances feature
                        bool doNotConvertToVirtual = IsGamepadButtonDoNotConvertToVirtual(controllerType, sourceGamepadButton.Button, destGamepadButton.Button, virtualGamepadType);
                        // doNotConvertToVirtual starts from IsGamepadButtonDoNotConvertToVirtual
                        // and is forced to false in two cases. The first is a real remap on a type
                        // that has neither IsAllowedHardwareMappingWithoutAdvancedFeature nor the
                        // unlocked feature. The second, just below, is a destination equal to
                        // Unmapped when one of those two holds. In both cases the button is then
                        // treated as carried virtually.
                        if (!Equals(sourceGamepadButton.Button, destGamepadButton.Button) && !(controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingFeatureUnlocked))
                        {
                            doNotConvertToVirtual = false;
                        }

                        if (Equals(destGamepadButton, GamepadButtonDescription.Unmapped) && (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingFeatureUnlocked))
                        {
                            doNotConvertToVirtual = false;
                        }

                        // tempBtn decides which button the key scan code is looked up from.
                        // Paddles always use the destination. Other buttons use the destination
                        // only when really remapped and when hardware mapping is permitted. For
                        // example, with source X remapped to Y and neither permission held,
                        // tempBtn stays X, so keyScanCode describes X.
                        GamepadButton tempBtn = sourceGamepadButton.Button;
                        if (XBUtils.IsPaddle(sourceGamepadButton))
                        {
                            tempBtn = destGamepadButton.Button;
                        }
                        // for non-paddle buttons
                        else if (!Equals(sourceGamepadButton.Button, destGamepadButton.Button) && (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingFeatureUnlocked))
                        {
                            tempBtn = destGamepadButton.Button;
                        }

                        // keyScanCode.IsGamepad gates every place that sets AutoMapFlagForCompiler
                        // to true, except the first one on the main binding, which needs only
                        // conversion and mode 0.
                        KeyScanCodeV2 keyScanCode = KeyScanCodeV2.FindKeyScanCodeByGamepadButton(tempBtn);
                        
                        // A large number of own remaps on the pad are incorrectly highlighted as remaps
                        // For example: Nintendo -> Xinput, Steam Deck -> Xbox One, Flydigi -> Xbox One
                        // And even default ones: Steam Nav Pad -> DPad
                        // We have to keep Level 2 mapping, because for some case this information used in compiler
                        // For avoid false highlight we need this temp flag
                        var isFinalMapping = false;

                        // isFinalMapping is true only when uniqueHwButtons contains the source
                        // button; a null list leaves it false.
                        if (uniqueHwButtons != null) isFinalMapping = uniqueHwButtons.Exists(x => x == sourceGamepadButton.Button);

                        // disableFinalRemapInLevel2Skip and isSingleActivatorVirtualMappingPresent
                        // both come from the main-layer binding, even when a shift mode is
                        // compiled. A shift layer's result therefore depends on how the same
                        // button is bound in the main layer.
                        var disableFinalRemapInLevel2Skip = false;
                        
                        bool isSingleActivatorVirtualMappingPresent = false;
                        // The main binding lookup always uses bindingCollection itself.
                        // isSingleActivatorVirtualMappingPresent is true when that binding fails
                        // the skip-jump-to-shift virtual mapping test but its single activator
                        // still has a jump to shift.
                        XBBinding xbBindingMainLayout = bindingCollection.TryGetValue(sourceGamepadButton.Button);
                        if (xbBindingMainLayout != null)
                        {
                            isSingleActivatorVirtualMappingPresent = !xbBindingMainLayout.IsSingleActivatorVirtualMappingPresentSkipJumpToShiftSkipRumble && xbBindingMainLayout.SingleActivator.IsJumpToShiftPresent;
                            // A main binding whose virtual mapping includes a jump to shift sets
                            // the disable flag and gets no automatic mapping at this step.
                            // Otherwise, in mode 0, a button carried virtually is auto-mapped with
                            // no scan-code check.
                            if (xbBindingMainLayout.IsSingleActivatorVirtualMappingPresentWithJumpToShiftSkipRumble)
                            {
                                disableFinalRemapInLevel2Skip = true;
                            }
                            else if (!doNotConvertToVirtual && modeIndex == 0)
                            {
                                xbBindingMainLayout.SingleActivator.AutoMapFlagForCompiler = true;
                            }
                        }

                        // In mode 0 the main binding's flag may be set once more, and may then be
                        // cleared by the jump-to-shift check. The clearing step has to stay after
                        // both assignments so that its result is the final one.
                        if (modeIndex == 0)
                        {
                            // Reached when the main binding's virtual mapping exists only together
                            // with its jump to shift, because the pattern requires the
                            // skip-jump-to-shift test to be false. Such a button is still
                            // auto-mapped when its scan code is a gamepad one and it is carried
                            // virtually.
                            if (disableFinalRemapInLevel2Skip && xbBindingMainLayout is { IsSingleActivatorVirtualMappingPresentSkipJumpToShiftSkipRumble: false } && keyScanCode.IsGamepad && !doNotConvertToVirtual)
                            {
                                xbBindingMainLayout.SingleActivator.AutoMapFlagForCompiler = true;
                            }

                            if (xbBindingMainLayout?.SingleActivator != null && !xbBindingMainLayout.IsSingleActivatorVirtualMappingPresentSkipJumpToShiftSkipRumble)
                            {
                                // JumpToShift values 1 to 4 name shift layers at JumpToShift - 1;
                                // for example, JumpToShift 2 reads ShiftXBBindingCollections[1].
                                // Any other value skips the check and keeps the flag as set above.
                                if ((xbBindingMainLayout.SingleActivator.JumpToShift >= 1) && (xbBindingMainLayout.SingleActivator.JumpToShift <= 4))
                                {
                                    XBBinding xbBindingShiftLayout = bindingCollection.ShiftXBBindingCollections[xbBindingMainLayout.SingleActivator.JumpToShift - 1].TryGetValue(sourceGamepadButton.Button);
                                    if (xbBindingShiftLayout?.SingleActivator != null)
                                    {
                                        // A virtual mapping of its own in the target shift layer
                                        // clears the main auto-map, unless it is a one-key mapping
                                        // whose MappedKey is IsDoNotInherit. With such a mapping,
                                        // or with no virtual mapping there, the main flag is kept.
                                        var doNotInheritRemap = xbBindingShiftLayout.SingleActivator.IsOneKeyVirtualMappingPresent && xbBindingShiftLayout.SingleActivator.MappedKey != null && xbBindingShiftLayout.SingleActivator.MappedKey.IsDoNotInherit;
                                        if (xbBindingShiftLayout.IsSingleActivatorVirtualMappingPresentSkipJumpToShiftSkipRumble && !doNotInheritRemap)
                                        {
                                            xbBindingMainLayout.SingleActivator.AutoMapFlagForCompiler = false;
                                        }
                                    }
                                }
                            }

                            // Traced only when a tag is given and the main binding's flag is still
                            // true after all the steps above.
                            if (xbBindingMainLayout != null && xbBindingMainLayout.SingleActivator.AutoMapFlagForCompiler &&
                                !string.IsNullOrEmpty(traceWriteTag) && modeIndex == 0)
                            {
                                Tracer.TraceWriteTag(traceWriteTag, "    Activator  [hidden - activators]  [Main   ]  " +
                                    $"AutoMap      Gamepad [{controllerType.GetLetter()} {controllerIndex}: " + 
                                    $"{GetGamepadButtonDescriptionForTrace(sourceGamepadButton.Button, controllerType, false)}]  ");
                            }
                        }

                        else
                        {
                            // In the shift branch the flag is set only on the shift layer's
                            // binding for the same source button, never on the main binding.
                            bool isShiftSingleActivatorVirtualMappingPresent = false;
                            bool disableFinalMapInLevel2 = false;
                            XBBinding xbBindingShiftLayout = bindingCollection.ShiftXBBindingCollections[modeIndex - 1].TryGetValue(sourceGamepadButton.Button);
                            if (xbBindingShiftLayout != null)
                            {
                                // isShiftSingleActivatorVirtualMappingPresent means the shift
                                // binding has a one-key virtual mapping marked IsDoNotInherit. Any
                                // other virtual mapping in the shift layer sets
                                // disableFinalMapInLevel2 and leaves the flag untouched.
                                isShiftSingleActivatorVirtualMappingPresent = xbBindingShiftLayout.SingleActivator.IsOneKeyVirtualMappingPresent && xbBindingShiftLayout.SingleActivator.MappedKey != null && xbBindingShiftLayout.SingleActivator.MappedKey.IsDoNotInherit;
                                if (xbBindingShiftLayout.IsSingleActivatorVirtualMappingPresentSkipJumpToShiftSkipRumble && !isShiftSingleActivatorVirtualMappingPresent)
                                {
                                    disableFinalMapInLevel2 = true;
                                }
                                else if (keyScanCode.IsGamepad && !doNotConvertToVirtual)
                                {
                                    // The test reduces to three alternatives: the main binding has
                                    // no jump-to-shift virtual mapping, or the shift mapping is
                                    // IsDoNotInherit, or the main binding only jumps to shift. For
                                    // example, a main binding with a jump-to-shift virtual
                                    // mapping, a shift binding with no virtual mapping and
                                    // isSingleActivatorVirtualMappingPresent false gives false, so
                                    // no flag is set here.
                                    if (((disableFinalRemapInLevel2Skip && isShiftSingleActivatorVirtualMappingPresent) || !disableFinalRemapInLevel2Skip) || isSingleActivatorVirtualMappingPresent)
                                    {
                                        xbBindingShiftLayout.SingleActivator.AutoMapFlagForCompiler = true;
                                    }
                                }
                            }

                            // This is a second route to the flag. When the source button appears
                            // in the layer's masks (isFinalMapping), it is auto-mapped unless
                            // either disable flag is set, and an IsDoNotInherit shift mapping
                            // lifts that block. The scan-code, conversion and null checks still
                            // apply.
                            if (isShiftSingleActivatorVirtualMappingPresent || (!disableFinalMapInLevel2 && !disableFinalRemapInLevel2Skip))
                            {
                                if (isFinalMapping && xbBindingShiftLayout != null && keyScanCode.IsGamepad && !doNotConvertToVirtual)
                                {
                                    xbBindingShiftLayout.SingleActivator.AutoMapFlagForCompiler = true;
                                }
                            }

                            // Only shift modes reach this trace, so it labels the layer with
                            // modeIndex.
                            if (xbBindingShiftLayout != null && xbBindingShiftLayout.SingleActivator.AutoMapFlagForCompiler &&
                                !string.IsNullOrEmpty(traceWriteTag) && modeIndex != 0)
                            {
                                Tracer.TraceWriteTag(traceWriteTag, $"    Activator  [hidden - masks]       [Shift {modeIndex}]  " +
                                    $"AutoMap      Gamepad [{controllerType.GetLetter()} {controllerIndex}: " +
                                    $"{GetGamepadButtonDescriptionForTrace(sourceGamepadButton.Button, controllerType, false)}]  ");
                            }
                        }

                        // With analog triggers present, a trigger remapped to a trigger is removed
                        // from the hardware entry whatever doNotConvertToVirtual says. The slot is
                        // zeroed, both the Buttons and Triggers flags are raised, and the source
                        // trigger's analog remap is zeroed. For example, left trigger remapped to
                        // right trigger ends with its slot at 0 and LeftTrigger at 0, while
                        // RightTrigger is left as it was.
                        if (controllerAnalogTriggersPresent &&
                            (sourceGamepadButton.Button == GamepadButton.BTN_LEFT_TRIGGER ||
                             sourceGamepadButton.Button == GamepadButton.BTN_RIGHT_TRIGGER) &&
                            (destGamepadButton.Button == GamepadButton.BTN_LEFT_TRIGGER ||
                             destGamepadButton.Button == GamepadButton.BTN_RIGHT_TRIGGER))
                        {
                            remap[controllerIndex, modeIndex].Gamepad.Buttons[i] = 0;
                            SetRemapFlagButtons(ref remap[controllerIndex, modeIndex].Gamepad.Flags);
                            SetRemapFlagTriggers(ref remap[controllerIndex, modeIndex].Gamepad.Flags);

                            if (sourceGamepadButton.Button == GamepadButton.BTN_LEFT_TRIGGER)
                            {
                                remap[controllerIndex, modeIndex].Gamepad.LeftTrigger = 0;
                            }
                            if (sourceGamepadButton.Button == GamepadButton.BTN_RIGHT_TRIGGER)
                            {
                                remap[controllerIndex, modeIndex].Gamepad.RightTrigger = 0;
                            }
                        }
                        // For all other gamepad conventional buttons (new item instead of legacy button)
                        else if (IsVirtualGamepadDigitalButtonValid(destGamepadButton.Button, 1))
                        {
                            // The hardware remap of a destination the virtual gamepad can express
                            // is cleared, and the Buttons flag raised, only when the button really
                            // moves to the virtual path; otherwise the remap stays in hardware.
                            if (!doNotConvertToVirtual)
                            {
                                remap[controllerIndex, modeIndex].Gamepad.Buttons[i] = 0;
                                SetRemapFlagButtons(ref remap[controllerIndex, modeIndex].Gamepad.Flags);
                            }
                        }
                    }
                }
            }

            // These are the axis codes stored in the stick fields. 0 means no axis remap, 35 to 38
            // are the plain axes and 39 to 42 the inverted ones, following the constant names.
            const byte nullStickAxis = 0;
            const byte leftStickX = 35;
            const byte leftStickY = 36;
            const byte rightStickX = 37;
            const byte rightStickY = 38;
            const byte leftStickXInverted = 39;
            const byte leftStickYInverted = 40;
            const byte rightStickXInverted = 41;
            const byte rightStickYInverted = 42;

            // All four axis codes and both curves are read once, before any axis field is zeroed.
            // Both stick sections work from these copies, so clearing the left stick's fields does
            // not change what the right-stick section sees.
            byte lsx = remap[controllerIndex, modeIndex].Gamepad.LeftStickX;
            byte lsy = remap[controllerIndex, modeIndex].Gamepad.LeftStickY;
            byte rsx = remap[controllerIndex, modeIndex].Gamepad.RightStickX;
            byte rsy = remap[controllerIndex, modeIndex].Gamepad.RightStickY;
            JALRALIA_GAMEPAD_STICK_DEFLECTION lsc = remap[controllerIndex, modeIndex].Gamepad.LeftStickCurve;
            JALRALIA_GAMEPAD_STICK_DEFLECTION rsc = remap[controllerIndex, modeIndex].Gamepad.RightStickCurve;

            // The main layer's directional group is always passed. The shift group is passed only
            // for modes 1 to 4 whose index lies within ShiftXBBindingCollections; otherwise,
            // including mode 0, null is passed.
            bool isVirtualLeftStickConvert = IsVirtualStickConvertToVirtual(modeIndex, lsx, lsy, bindingCollection.LeftStickDirectionalGroup, // MAIN layer always passed
            modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[modeIndex - 1].LeftStickDirectionalGroup : null);

            // Both axis codes must be non-zero. A stick with either axis at 0 gets no macro here,
            // yet its axis fields are still zeroed once both sticks are handled.
            if (lsx != nullStickAxis && lsy != nullStickAxis)
            {
                if (isVirtualLeftStickConvert)
                {
                    // The feature flags for these macros are a copy of featureFlags, marked
                    // AdvancedMappings unless the stick keeps its own straight axes. For example,
                    // lsx 37 with lsy 36 gets the mark; lsx 35 with lsy 36 does not.
                    uint tempFeatureFlags = featureFlags;
                    if (lsx != leftStickX || lsy != leftStickY)
                    {
                        SetFeatureFlags(ref tempFeatureFlags, (uint)DeviceReleaseMonitorViewModel.ComponentFeatureFlags.AdvancedMappings);
                    }
                    // Zeroing both axes and raising the sticks flag takes the left stick out of
                    // the hardware entry, so the macros built below are what drive it.
                    remap[controllerIndex, modeIndex].Gamepad.LeftStickX = nullStickAxis;
                    remap[controllerIndex, modeIndex].Gamepad.LeftStickY = nullStickAxis;
                    SetRemapFlagSticks(ref remap[controllerIndex, modeIndex].Gamepad.Flags);

                    // Decoding defaults to virtual left X and Y, not inverted, with the left
                    // curve. lsx picks the X target and X inversion, and lsy picks the Y target
                    // and Y inversion, so X and Y may go to different sticks. The right curve is
                    // used if either axis targets the right stick. For example, lsx 41 with lsy 36
                    // gives virtual right X inverted, virtual left Y and curve rsc. Codes other
                    // than the ones tested keep the defaults.
                    bool inverseX = false;
                    bool inverseY = false;
                    byte virtualStickToConvert = (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs;
                    byte virtualStickNotToConvert = (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs;
                    JALRALIA_GAMEPAD_STICK_DEFLECTION curveDeflection = lsc;
                    if (lsx == leftStickXInverted)
                    {
                        inverseX = true;
                    }
                    else if (lsx == rightStickX)
                    {
                        virtualStickToConvert = (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs;
                        curveDeflection = rsc;
                    }
                    else if (lsx == rightStickXInverted)
                    {
                        virtualStickToConvert = (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs;
                        curveDeflection = rsc;
                        inverseX = true;
                    }

                    if (lsy == leftStickYInverted)
                    {
                        inverseY = true;
                    }
                    else if (lsy == rightStickY)
                    {
                        virtualStickNotToConvert = (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs;
                        curveDeflection = rsc;
                    }
                    else if (lsy == rightStickYInverted)
                    {
                        virtualStickNotToConvert = (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs;
                        curveDeflection = rsc;
                        inverseY = true;
                    }
                    
                    // determine if the directions of the gamepad's left analog stick need to be converted to diagonals of the virtual analog stick
                    XBBindingDirectionalGroups.LeftStickDirectionalGroup currentLeftStickDirectionalGroup = modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[modeIndex - 1].LeftStickDirectionalGroup : bindingCollection.LeftStickDirectionalGroup;
                    // Virtual stick settings come from the layer being compiled. They fall back to
                    // the main layer for mode 0 or an out-of-range shift index, and may be null.
                    VirtualSticks currentVirtualSticks = modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[modeIndex - 1].VirtualSticks : bindingCollection.VirtualSticks;
                    bool isDiagonal = currentLeftStickDirectionalGroup.IsDiagonalDirections;
                    if (controllerType.IsSNES())
                    {
                        // For SNES layout hardware stick is already DPad
                        isDiagonal = false;
                    }

                    // Without diagonals, the stick becomes one press/release pair that streams
                    // both axes under a single LeftStick virtual global button. With diagonals,
                    // each of the four directions gets its own button and macro.
                    if (!isDiagonal)
                    {
                        // currentVirtualGlobalButtonIndex is passed by ref, so the lookup can
                        // advance it for this and all later lookups in the profile.
                        VirtualGlobalAnalogButton virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, gamepadIndexFlag, VirtualGlobalAnalogButtonEnum.LeftStick, 50, true);

                        // The trace names the target virtual stick from the X target only, and
                        // only mode 0 is traced here.
                        if (!string.IsNullOrEmpty(traceWriteTag) && modeIndex == 0)
                        {
                            List<string> strArr = new List<string>();

                            if (virtualStickToConvert == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs)
                            {
                                strArr.Add("Virtual LeftStick");
                            }
                            if (virtualStickToConvert == (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs)
                            {
                                strArr.Add("Virtual RightStick");
                            }

                            Tracer.TraceWriteTag(traceWriteTag, "    Virtual                           [Main   ]  Virtual   -> " +
                                $"Gamepad [{controllerType.GetLetter()} {controllerIndex}: " +
                                $"LeftStick]  (VGB: {virtualGlobalButton.VirtualGlobalButtonIndex}) to {strArr[0]}");
                        }

                        // The A variables belong to the X target and the B variables to the Y
                        // target, both read at axis 0. The same four values go to press and
                        // release, so the release addresses the variables the press writes.
                        byte sValueToVarGlobalA = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)virtualStickToConvert, 0);
                        byte sValueToVarLocalA = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)virtualStickToConvert, 0);

                        byte sValueToVarGlobalB = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)virtualStickNotToConvert, 0);
                        byte sValueToVarLocalB = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)virtualStickNotToConvert, 0);

                        // analog stick point array preparing
                        List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> spList = PrepareDeflectionPointsForCompiler(ref curveDeflection, false, 0);

                        // The press reads the physical left stick. It writes X to
                        // virtualStickToConvert and Y to virtualStickNotToConvert, applying the
                        // inversions and the prepared curve points. Rotation always comes from the
                        // main layer's LeftStickDirectionalGroup, even in a shift mode.
                        byte[] vpArr = VirtualStickPress(gamepadIndexFlag, REWASD_MACRO_COMMAND.m_get_left_stick, virtualStickToConvert, virtualStickNotToConvert,
                            sValueToVarGlobalA, sValueToVarLocalA, sValueToVarGlobalB, sValueToVarLocalB,
                            ref spList, inverseX, inverseY, 6, (byte)modeIndex, 0, 0, true, bindingCollection.LeftStickDirectionalGroup.Rotation);
                        byte[] vrArr = VirtualStickRelease(virtualStickToConvert, virtualStickNotToConvert, sValueToVarGlobalA, sValueToVarLocalA,
                            sValueToVarGlobalB, sValueToVarLocalB, 6);

                        // we are not using virtual global button array for analog clicks currently
                        ushort retVgbArray = (ushort)(virtualGlobalButton.VirtualGlobalButtonIndex + 1);

                        hwMacroTag = "";
                        // The return slot is the virtual global button index plus one, so index 0
                        // gives 1. On failure the method returns false at once, with the
                        // left-stick axes already zeroed in the remap entry.
                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref vpArr, ref vrArr, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, retVgbArray, 0, 0, 0, 0, 0, 0, 0, (uint)REWASD_SPECIAL_KMC_FLAGS.REWASD_KMC_SKIP_VIRTUAL_QUEUE, 0, 0, tempFeatureFlags, false, hwMacroTag + "(HwToVirtualGamepad)"))
                        {
                            Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                            return false;
                        }
                    }
                    else
                    {
                        // Diagonal path: one macro per left-stick direction, each with its own
                        // virtual global button chosen through GetVirtualGlobalAnalogEnum for that
                        // direction.
                        List<GamepadButton> checkList = new List<GamepadButton>()
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_UP,
                            GamepadButton.BTN_LEFT_THUMBSTICK_DOWN,
                            GamepadButton.BTN_LEFT_THUMBSTICK_LEFT,
                            GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT
                        };

                        foreach (var gb in checkList)
                        {
                            VirtualGlobalAnalogButton virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, gamepadIndexFlag, GetVirtualGlobalAnalogEnum(gb, false), 50, true);

                            var deflectionToUse = 32767;
                            VirtualStickSettings virtualStickX = null;
                            // maxDeflectionData is rebuilt from the whole bindingCollection on
                            // each pass, from the same input each time.
                            MaxDeflectionData maxDeflectionData = VirtualGamepadGenerateMaxDeflections(bindingCollection);

                            VirtualGlobalAnalogButtonEnum virtualBtnRemap = GetVirtualGlobalAnalogEnum(gb, false);

                            // virtualBtnRemap starts as the same direction on the virtual left
                            // stick. The switch moves up and down to the right stick when the Y
                            // target is the right stick, and left and right when the X target is;
                            // it also swaps opposite directions when that axis is inverted. For
                            // example, lsy 42 turns UP into right-stick DOWN, and lsx 39 turns
                            // LEFT into left-stick RIGHT.
                            switch (gb)
                            {
                                case GamepadButton.BTN_LEFT_THUMBSTICK_UP:
                                {
                                    if (virtualStickNotToConvert == (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs)
                                    {
                                        virtualBtnRemap = inverseY ? GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, false) : GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_UP, false);
                                    }
                                    else if (inverseY)
                                    {
                                        virtualBtnRemap = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, false);
                                    }
                                    break;
                                }
                                case GamepadButton.BTN_LEFT_THUMBSTICK_DOWN:
                                {
                                    if (virtualStickNotToConvert == (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs)
                                    {
                                        virtualBtnRemap = inverseY ? GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_UP, false) : GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, false);
                                    }
                                    else if (inverseY)
                                    {
                                        virtualBtnRemap = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_UP, false);
                                    }
                                    break;
                                }
                                case GamepadButton.BTN_LEFT_THUMBSTICK_LEFT:
                                {
                                    if (virtualStickToConvert == (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs)
                                    {
                                        virtualBtnRemap = inverseX ? GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, false) : GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, false);
                                    }
                                    else if (inverseX)
                                    {
                                        virtualBtnRemap = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, false);
                                    }
                                    break;
                                }
                                case GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT:
                                {
                                    if (virtualStickToConvert == (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs)
                                    {
                                        virtualBtnRemap = inverseX ? GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, false) : GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, false);
                                    }
                                    else if (inverseX)
                                    {
                                        virtualBtnRemap = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, false);
                                    }
                                    break;
                                }
                            }

                            // The virtual stick settings are picked by the X target alone, so up
                            // and down use the X target stick's settings even when Y goes to the
                            // other stick. virtualStickX stays null when currentVirtualSticks is
                            // null.
                            if (currentVirtualSticks != null)
                            {
                                virtualStickX = virtualStickToConvert == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs ? currentVirtualSticks.VirtualLeftStick : currentVirtualSticks.VirtualRightStick;
                                deflectionToUse = virtualStickX.MaxDeflection;
                            }

                            if (deflectionToUse >= 32768)
                            {
                                deflectionToUse = 32767;
                            }

                            // A one-item mask condition for this direction on the gamepad family
                            // is wrapped for the compiler. Its first relevant item is then tied to
                            // this direction's virtual global button.
                            MaskItemConditionCollection maskItemConditionCollectionKey = new MaskItemConditionCollection(null);
                            maskItemConditionCollectionKey[0].GamepadButton = gb;
                            maskItemConditionCollectionKey[0].ControllerFamily = ControllerFamily.Gamepad;

                            var keyItems = new MaskItemConditionCompilerCollection(maskItemConditionCollectionKey);
                            List<MaskItemConditionCompiler> maskItemConditionCompilerCollectionKey = keyItems.GetRelevantItemsCollection().ToList();
                            maskItemConditionCompilerCollectionKey[0].VirtualGlobalButton.SetVirtualGlobalButton(virtualGlobalButton);
                            var controllerTypeEnumList = new List<ControllerTypeEnum> { controllerType };
                            // These are single-entry lists for the template. The flag in the list
                            // has the same value as gamepadIndexFlag, stored as an int.
                            var gamepadIndexFlagList = new List<int> { 1 << controllerIndex };

                            // The press is the mask template itself, built from the redirected
                            // direction, the virtual stick settings, the max deflection data and
                            // the mode byte.
                            byte[] maskArr = VirtualGamepadStickAnalogDirectionTemplateWithMask(ref maskItemConditionCompilerCollectionKey, ref controllerTypeEnumList,
                                ref gamepadIndexFlagList, maxDeflectionData, virtualStickX, virtualBtnRemap, false, (byte)modeIndex);

                            int axisNum;
                            // The release is derived from virtualBtnRemap.
                            // GetVirtualStickAbsoluteCommand gives the absolute stick command and
                            // its axis number, and these select the global and local variables
                            // passed to VirtualDirectionRelease.
                            byte pressStickCmd = GetVirtualStickAbsoluteCommand(virtualBtnRemap, out axisNum);
                            byte actionValueGlobal = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND) pressStickCmd, axisNum);
                            byte actionValue = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND) pressStickCmd, axisNum);
                            byte[] releaseAnalogBtnData = VirtualDirectionRelease(pressStickCmd, axisNum, actionValueGlobal, actionValue, 6);
                            ushort retVgb = (ushort)(virtualGlobalButton.VirtualGlobalButtonIndex + 1);

                            hwMacroTag = "";
                            // Each direction's macro is added as soon as it is built. A failure on
                            // any direction returns false, and the directions after it are not
                            // built.
                            if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref maskArr, ref releaseAnalogBtnData, ref slotMacroList,
                                ref currentMacroIndex, ref totalMacroSizeError, retVgb, 0, 0, 0, 0, 0, 0, 0, (uint)REWASD_SPECIAL_KMC_FLAGS.REWASD_KMC_SKIP_VIRTUAL_QUEUE, 0, 0, tempFeatureFlags, false, hwMacroTag + "(HwToVirtualGamepad)"))
                            {
                                Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                                return false;
                            }
                        }
                    }
                }
            }

            // The right stick mirrors the left. For types where IsSteam() holds it never converts,
            // so no right-stick macro is built for them, though its axis fields are still zeroed
            // after this section.
            bool isVirtualRightStickConvert = IsVirtualStickConvertToVirtual(modeIndex, rsx, rsy, bindingCollection.RightStickDirectionalGroup, // MAIN layer always passed
                modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[modeIndex - 1].RightStickDirectionalGroup : null);

            if (controllerType.IsSteam())
            {
                isVirtualRightStickConvert = false;
            }

            if (rsx != nullStickAxis && rsy != nullStickAxis)
            {
                if (isVirtualRightStickConvert)
                {
                    // The feature-flag rule is the same as for the left stick with the roles
                    // swapped: AdvancedMappings is marked unless rsx is 37 and rsy is 38.
                    uint tempFeatureFlags = featureFlags;
                    if (rsx != rightStickX || rsy != rightStickY)
                    {
                        SetFeatureFlags(ref tempFeatureFlags, (uint)DeviceReleaseMonitorViewModel.ComponentFeatureFlags.AdvancedMappings);
                    }
                    remap[controllerIndex, modeIndex].Gamepad.RightStickX = nullStickAxis;
                    remap[controllerIndex, modeIndex].Gamepad.RightStickY = nullStickAxis;
                    SetRemapFlagSticks(ref remap[controllerIndex, modeIndex].Gamepad.Flags);

                    bool inverseX = false;
                    bool inverseY = false;
                    // Decoding mirrors the left stick. The defaults are virtual right X and Y with
                    // the right curve, and a left-stick code switches that axis to the left stick
                    // and the curve to lsc. For example, rsx 39 with rsy 38 gives virtual left X
                    // inverted, virtual right Y and curve lsc.
                    byte virtualStickToConvert = (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs;
                    byte virtualStickNotToConvert = (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs;
                    JALRALIA_GAMEPAD_STICK_DEFLECTION curveDeflection = rsc;
                    if (rsx == rightStickXInverted)
                    {
                        inverseX = true;
                    }
                    else if (rsx == leftStickX)
                    {
                        virtualStickToConvert = (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs;
                        curveDeflection = lsc;
                    }
                    else if (rsx == leftStickXInverted)
                    {
                        virtualStickToConvert = (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs;
                        curveDeflection = lsc;
                        inverseX = true;
                    }

                    if (rsy == rightStickYInverted)
                    {
                        inverseY = true;
                    }
                    else if (rsy == leftStickY)
                    {
                        virtualStickNotToConvert = (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs;
                        curveDeflection = lsc;
                    }
                    else if (rsy == leftStickYInverted)
                    {
                        virtualStickNotToConvert = (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs;
                        curveDeflection = lsc;
                        inverseY = true;
                    }

                    // determine if the directions of the gamepad's right analog stick need to be converted to diagonals of the virtual analog stick
                    XBBindingDirectionalGroups.RightStickDirectionalGroup currentRightStickDirectionalGroup = modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[modeIndex - 1].RightStickDirectionalGroup : bindingCollection.RightStickDirectionalGroup;
                    // Settings come from the layer being compiled, with the same main-layer
                    // fallback as the left stick, and may be null.
                    VirtualSticks currentVirtualSticks = modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[modeIndex - 1].VirtualSticks : bindingCollection.VirtualSticks;
                    bool isDiagonal = currentRightStickDirectionalGroup.IsDiagonalDirections;
                    if (controllerType.IsSNES())
                    {
                        // For SNES layout hardware stick is already DPad
                        isDiagonal = false;
                    }

                    // The choice between the whole-stick path and the four-direction path is the
                    // same as for the left stick. Types where IsSNES() holds are forced onto the
                    // whole-stick path.
                    if (!isDiagonal)
                    {
                        VirtualGlobalAnalogButton virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, gamepadIndexFlag, VirtualGlobalAnalogButtonEnum.RightStick, 50, true);

                        if (!string.IsNullOrEmpty(traceWriteTag) && modeIndex == 0)
                        {
                            List<string> strArr = new List<string>();

                            if (virtualStickToConvert == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs)
                            {
                                strArr.Add("Virtual LeftStick");
                            }
                            if (virtualStickToConvert == (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs)
                            {
                                strArr.Add("Virtual RightStick");
                            }

                            Tracer.TraceWriteTag(traceWriteTag, "    Virtual                           [Main   ]  Virtual   -> " +
                                $"Gamepad [{controllerType.GetLetter()} {controllerIndex}: " +
                                $"RightStick] (VGB: {virtualGlobalButton.VirtualGlobalButtonIndex}) to {strArr[0]}");
                        }

                        byte sValueToVarGlobalA = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)virtualStickToConvert, 0);
                        byte sValueToVarLocalA = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)virtualStickToConvert, 0);

                        byte sValueToVarGlobalB = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)virtualStickNotToConvert, 0);
                        byte sValueToVarLocalB = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)virtualStickNotToConvert, 0);

                        // analog stick point array preparing
                        List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> spList = PrepareDeflectionPointsForCompiler(ref curveDeflection, false, 0);

                        // Unlike the left-stick press, this one reads the physical right stick and
                        // receives isFlydigiApexNativeMapping. Rotation comes from the main
                        // layer's RightStickDirectionalGroup in every mode.
                        byte[] vpArr = VirtualStickPress(gamepadIndexFlag, REWASD_MACRO_COMMAND.m_get_right_stick, virtualStickToConvert, virtualStickNotToConvert,
                            sValueToVarGlobalA, sValueToVarLocalA, sValueToVarGlobalB, sValueToVarLocalB,
                            ref spList, inverseX, inverseY, 7, (byte)modeIndex, 0, 0, true, bindingCollection.RightStickDirectionalGroup.Rotation, false, isFlydigiApexNativeMapping);
                        byte[] vrArr = VirtualStickRelease(virtualStickToConvert, virtualStickNotToConvert, sValueToVarGlobalA, sValueToVarLocalA,
                            sValueToVarGlobalB, sValueToVarLocalB, 7);

                        // we are not using virtual global button array for analog clicks currently
                        ushort retVgbArray = (ushort)(virtualGlobalButton.VirtualGlobalButtonIndex + 1);

                        hwMacroTag = "";
                        // A failure returns false at once, with the right-stick axes already
                        // zeroed in the remap entry.
                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref vpArr, ref vrArr, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, retVgbArray, 0, 0, 0, 0, 0, 0, 0, (uint)REWASD_SPECIAL_KMC_FLAGS.REWASD_KMC_SKIP_VIRTUAL_QUEUE, 0, 0, tempFeatureFlags, false, hwMacroTag + "(HwToVirtualGamepad)"))
                        {
                            Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                            return false;
                        }
                    }
                    else
                    {
                        // One macro per right-stick direction, mirroring the left-stick loop with
                        // the stick roles swapped.
                        List<GamepadButton> checkList = new List<GamepadButton>()
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_UP,
                            GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN,
                            GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT,
                            GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT
                        };

                        foreach (var gb in checkList)
                        {
                            VirtualGlobalAnalogButton virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, gamepadIndexFlag, GetVirtualGlobalAnalogEnum(gb, false), 50, true);

                            var deflectionToUse = 32767;
                            VirtualStickSettings virtualStickX = null;
                            MaxDeflectionData maxDeflectionData = VirtualGamepadGenerateMaxDeflections(bindingCollection);

                            VirtualGlobalAnalogButtonEnum virtualBtnRemap = GetVirtualGlobalAnalogEnum(gb, false);

                            // For example, rsy 40 sends RIGHT_THUMBSTICK_UP to left-stick DOWN,
                            // and rsx 41 sends RIGHT_THUMBSTICK_LEFT to right-stick RIGHT.
                            switch (gb)
                            {
                                case GamepadButton.BTN_RIGHT_THUMBSTICK_UP:
                                {
                                    if (virtualStickNotToConvert == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs)
                                    {
                                        virtualBtnRemap = inverseY ? GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, false) : GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_UP, false);
                                    }
                                    else if (inverseY)
                                    {
                                        virtualBtnRemap = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, false);
                                    }
                                    break;
                                }
                                case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN:
                                {
                                    if (virtualStickNotToConvert == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs)
                                    {
                                        virtualBtnRemap = inverseY ? GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_UP, false) : GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, false);
                                    }
                                    else if (inverseY)
                                    {
                                        virtualBtnRemap = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_UP, false);
                                    }
                                    break;
                                }
                                case GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT:
                                {
                                    if (virtualStickToConvert == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs)
                                    {
                                        virtualBtnRemap = inverseX ? GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, false) : GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, false);
                                    }
                                    else if (inverseX)
                                    {
                                        virtualBtnRemap = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, false);
                                    }
                                    break;
                                }
                                case GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT:
                                {
                                    if (virtualStickToConvert == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs)
                                    {
                                        virtualBtnRemap = inverseX ? GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, false) : GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, false);
                                    }
                                    else if (inverseX)
                                    {
                                        virtualBtnRemap = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, false);
                                    }
                                    break;
                                }
                            }

                            // The settings are chosen by the X target alone, as on the left stick,
                            // and stay null without virtual stick settings.
                            if (currentVirtualSticks != null)
                            {
                                virtualStickX = virtualStickToConvert == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs ? currentVirtualSticks.VirtualLeftStick : currentVirtualSticks.VirtualRightStick;
                                deflectionToUse = virtualStickX.MaxDeflection;
                            }

                            if (deflectionToUse >= 32768)
                            {
                                deflectionToUse = 32767;
                            }

                            MaskItemConditionCollection maskItemConditionCollectionKey = new MaskItemConditionCollection(null);
                            maskItemConditionCollectionKey[0].GamepadButton = gb;
                            maskItemConditionCollectionKey[0].ControllerFamily = ControllerFamily.Gamepad;

                            var keyItems = new MaskItemConditionCompilerCollection(maskItemConditionCollectionKey);
                            List<MaskItemConditionCompiler> maskItemConditionCompilerCollectionKey = keyItems.GetRelevantItemsCollection().ToList();
                            maskItemConditionCompilerCollectionKey[0].VirtualGlobalButton.SetVirtualGlobalButton(virtualGlobalButton);
                            var controllerTypeEnumList = new List<ControllerTypeEnum> { controllerType };
                            var gamepadIndexFlagList = new List<int> { 1 << controllerIndex };

                            // The mask press and the direction release are built exactly as for
                            // the left stick, here from the right-stick directions.
                            byte[] maskArr = VirtualGamepadStickAnalogDirectionTemplateWithMask(ref maskItemConditionCompilerCollectionKey, ref controllerTypeEnumList,
                                ref gamepadIndexFlagList, maxDeflectionData, virtualStickX, virtualBtnRemap, false, (byte)modeIndex);

                            int axisNum;
                            byte pressStickCmd = GetVirtualStickAbsoluteCommand(virtualBtnRemap, out axisNum);
                            byte actionValueGlobal = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)pressStickCmd, axisNum);
                            byte actionValue = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)pressStickCmd, axisNum);
                            byte[] releaseAnalogBtnData = VirtualDirectionRelease(pressStickCmd, axisNum, actionValueGlobal, actionValue, 7);
                            ushort retVgb = (ushort)(virtualGlobalButton.VirtualGlobalButtonIndex + 1);

                            hwMacroTag = "";
                            // A failure returns false before the remaining directions are built.
                            if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref maskArr, ref releaseAnalogBtnData, ref slotMacroList,
                                ref currentMacroIndex, ref totalMacroSizeError, retVgb, 0, 0, 0, 0, 0, 0, 0, (uint)REWASD_SPECIAL_KMC_FLAGS.REWASD_KMC_SKIP_VIRTUAL_QUEUE, 0, 0, tempFeatureFlags, false, hwMacroTag + "(HwToVirtualGamepad)"))
                            {
                                Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                                return false;
                            }
                        }
                    }
                }
            }

            // clear absolute axis mappings because they were already processed above (for no conflicts with current design)
            remap[controllerIndex, modeIndex].Gamepad.LeftStickX = nullStickAxis;
            remap[controllerIndex, modeIndex].Gamepad.LeftStickY = nullStickAxis;
            remap[controllerIndex, modeIndex].Gamepad.RightStickX = nullStickAxis;
            remap[controllerIndex, modeIndex].Gamepad.RightStickY = nullStickAxis;
            // The sticks flag is raised here even when neither stick was converted. Every axis
            // field therefore ends at 0 for this controller and mode, including a stick with only
            // one axis code set and the right stick of types where IsSteam() holds.
            SetRemapFlagSticks(ref remap[controllerIndex, modeIndex].Gamepad.Flags);

            // Trackpad section for types where IsSteam() holds. The four first-trackpad directions
            // and the second-trackpad click each get a virtual press unless a binding takes them
            // over. The second trackpad can also drive the virtual right stick.
            if (controllerType.IsSteam())
            {
                List<GamepadButton> checkList = new List<GamepadButton>()
                {
                    GamepadButton.BTN_TRACKPAD_1_UP,
                    GamepadButton.BTN_TRACKPAD_1_DOWN,
                    GamepadButton.BTN_TRACKPAD_1_LEFT,
                    GamepadButton.BTN_TRACKPAD_1_RIGHT,
                    GamepadButton.BTN_TRACKPAD_2_CLICK
                };

                foreach (var gb in checkList)
                {
                    // shouldPress starts true. In mode 0, any virtual mapping on the main binding,
                    // or an unmapped main binding, stops the press.
                    bool shouldPress = true;
                    bool disableBtnPress = false;

                    XBBinding xbBindingLayout = bindingCollection.TryGetValue(gb);
                    if (xbBindingLayout != null)
                    {
                        if (xbBindingLayout.IsAnyActivatorVirtualMappingPresent || xbBindingLayout.IsUnmapped)
                        {
                            disableBtnPress = true;
                        }
                    }
                    if (modeIndex == 0)
                    {
                        if (disableBtnPress)
                        {
                            shouldPress = false;
                        }
                    }
                    else
                    {
                        // In a shift mode, the main binding's block is dropped for a trackpad
                        // direction whose analog mode differs between the main and shift layers.
                        if (gb.IsAnyPhysicalTrackPadDirection())
                        {
                            XBBindingDirectionalGroups.BaseTouchpadDirectionalGroup mainTouchpadGroup;
                            XBBindingDirectionalGroups.BaseTouchpadDirectionalGroup shiftTouchpadGroup;
                            if (gb.IsPhysicalTrackPad1Direction())
                            {
                                mainTouchpadGroup = bindingCollection.Touchpad1DirectionalGroup;
                                shiftTouchpadGroup = bindingCollection.ShiftXBBindingCollections[modeIndex - 1].Touchpad1DirectionalGroup;
                            }
                            else
                            {
                                mainTouchpadGroup = bindingCollection.Touchpad2DirectionalGroup;
                                shiftTouchpadGroup = bindingCollection.ShiftXBBindingCollections[modeIndex - 1].Touchpad2DirectionalGroup;
                            }

                            if (mainTouchpadGroup.TouchpadAnalogMode != shiftTouchpadGroup.TouchpadAnalogMode)
                            {
                                disableBtnPress = false;
                            }
                        }

                        // In the shift layer, an IsDoNotInherit one-key mapping always allows the
                        // press. Any other virtual mapping, an unmapped binding, or a remaining
                        // main-layer block stops it. Operator precedence groups the shift test as
                        // (virtual mapping and not do-not-inherit) or unmapped.
                        bool isShiftConvert = false;
                        bool isShiftDestination = false;

                        XBBinding xbBindingShiftLayout = bindingCollection.ShiftXBBindingCollections[modeIndex - 1].TryGetValue(gb);
                        if (xbBindingShiftLayout != null)
                        {
                            isShiftConvert = xbBindingShiftLayout.SingleActivator.IsOneKeyVirtualMappingPresent && xbBindingShiftLayout.SingleActivator.MappedKey != null && xbBindingShiftLayout.SingleActivator.MappedKey.IsDoNotInherit;

                            if (xbBindingShiftLayout.IsAnyActivatorVirtualMappingPresent && !isShiftConvert || xbBindingShiftLayout.IsUnmapped)
                            {
                                isShiftDestination = true;
                            }
                        }
                        if (!isShiftConvert && (isShiftDestination || disableBtnPress))
                        {
                            shouldPress = false;
                        }
                    }

                    if (shouldPress)
                    {
                        // First-trackpad directions press the matching virtual DPad button, while
                        // the second-trackpad click uses the literal button value 9. gamepadBtn
                        // would stay 0 for a button not in the switch, but the list holds only
                        // these five.
                        byte gamepadBtn = 0;
                        switch (gb)
                        {
                            case GamepadButton.BTN_TRACKPAD_1_UP: gamepadBtn = GetVirtualGamepadDigitalButton(GamepadButton.BTN_DPAD_UP, 1); break;
                            case GamepadButton.BTN_TRACKPAD_1_DOWN: gamepadBtn = GetVirtualGamepadDigitalButton(GamepadButton.BTN_DPAD_DOWN, 1); break;
                            case GamepadButton.BTN_TRACKPAD_1_LEFT: gamepadBtn = GetVirtualGamepadDigitalButton(GamepadButton.BTN_DPAD_LEFT, 1); break;
                            case GamepadButton.BTN_TRACKPAD_1_RIGHT: gamepadBtn = GetVirtualGamepadDigitalButton(GamepadButton.BTN_DPAD_RIGHT, 1); break;
                            case GamepadButton.BTN_TRACKPAD_2_CLICK: gamepadBtn = 9; break;
                        }

                        // The click takes the TrackPad2Click virtual global button, and each
                        // direction takes the one for its direction. Unlike the stick lookups,
                        // these calls pass no extra arguments.
                        VirtualGlobalAnalogButton virtualGlobalButton;
                        if (gb == GamepadButton.BTN_TRACKPAD_2_CLICK)
                        {
                            virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, gamepadIndexFlag, VirtualGlobalAnalogButtonEnum.TrackPad2Click);
                        }
                        else
                        {
                            virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, gamepadIndexFlag, GetVirtualGlobalAnalogEnum(gb, false));
                        }

                        MaskItemConditionCollection maskItemConditionCollectionKey = new MaskItemConditionCollection(null);
                        maskItemConditionCollectionKey[0].GamepadButton = gb;
                        maskItemConditionCollectionKey[0].ControllerFamily = ControllerFamily.Gamepad;
                        // IsTiltMode is set false explicitly for trackpad items. The count check
                        // lets an empty relevant-items list go on to the template with no virtual
                        // global button attached.
                        maskItemConditionCollectionKey[0].IsTiltMode = false;

                        var keyItems = new MaskItemConditionCompilerCollection(maskItemConditionCollectionKey);
                        List<MaskItemConditionCompiler> maskItemConditionCompilerCollectionKey = keyItems.GetRelevantItemsCollection().ToList();
                        if (maskItemConditionCompilerCollectionKey.Count > 0)
                        {
                            maskItemConditionCompilerCollectionKey[0].VirtualGlobalButton.SetVirtualGlobalButton(virtualGlobalButton);
                        }

                        var controllerTypeEnumList = new List<ControllerTypeEnum>() { controllerType };
                        var gamepadIndexFlagList = new List<int> { 1 << controllerIndex };

                        byte[] tempMask = VirtualDigitalButtonPressTemplateWithMask(ref maskItemConditionCompilerCollectionKey, ref controllerTypeEnumList,
                            ref gamepadIndexFlagList, gamepadBtn, false, false);
                        // The release data is a one-byte array left at its default value. The pair
                        // is added only when the press template is non-empty, with featureFlags
                        // passed unchanged.
                        byte[] tempData = new byte[1];

                        if (tempMask != null && tempMask.Length > 0)
                        {
                            ushort retVgb = (ushort)(virtualGlobalButton.VirtualGlobalButtonIndex + 1);

                            hwMacroTag = "";
                            if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref tempMask, ref tempData, ref slotMacroList,
                                ref currentMacroIndex, ref totalMacroSizeError, retVgb, 0, 0, 0, 0, 0, 0, 0, (uint)REWASD_SPECIAL_KMC_FLAGS.REWASD_KMC_SKIP_VIRTUAL_QUEUE, 0, 0, featureFlags, false, hwMacroTag + "(HwToVirtualGamepad)"))
                            {
                                Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                                return false;
                            }
                        }
                    }
                }

                // build TrackPad 2 Virtual RightStick macro for Trackpad 2 Analog mode
                var shouldTrack = false;
                {
                    // shouldTrack needs two things: the current layer's second trackpad must be in
                    // analog mode, and at least one of the main layer's four Touchpad2 directions
                    // must pass TrackPadCheckConvertToVirtual for this mode. The directions come
                    // from the main group in every mode.
                    var trackpad2Mask = modeIndex == 0 ? bindingCollection.Touchpad2DirectionalGroup : bindingCollection.ShiftXBBindingCollections[modeIndex - 1].Touchpad2DirectionalGroup;

                    if (trackpad2Mask.TouchpadAnalogMode)
                    {
                        if (TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad2DirectionalGroup.UpDirection, modeIndex) ||
                            TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad2DirectionalGroup.DownDirection, modeIndex) ||
                            TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad2DirectionalGroup.LeftDirection, modeIndex) ||
                            TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad2DirectionalGroup.RightDirection, modeIndex))
                        {
                            shouldTrack = true;
                        }
                    }
                }


                if (shouldTrack)
                {
                    // Trackball friction is used only when it is enabled, at most 100 and
                    // available for the controller type. For example, a friction of 150 falls back
                    // to the plain stick release.
                    var trackpad2Mask = modeIndex == 0 ? bindingCollection.Touchpad2DirectionalGroup : bindingCollection.ShiftXBBindingCollections[modeIndex - 1].Touchpad2DirectionalGroup;
                    var trackpadFriction = trackpad2Mask.IsTrackballFriction && trackpad2Mask.TrackballFriction <= 100 &&
                                           controllerType.IsTrackballFrictionAvailiable();

                    // One TrackPad2 virtual global button covers the whole trackpad macro. The
                    // trace below is written in every mode but is always labelled Main.
                    VirtualGlobalAnalogButton virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, gamepadIndexFlag, VirtualGlobalAnalogButtonEnum.TrackPad2);

                    if (!string.IsNullOrEmpty(traceWriteTag))
                    {
                        Tracer.TraceWriteTag(traceWriteTag, "    Virtual                           [Main   ]  Virtual   -> " +
                            $"Gamepad [{controllerType.GetLetter()} {controllerIndex}: " +
                            $"RightTrackPad] (VGB: {virtualGlobalButton.VirtualGlobalButtonIndex}) to Virtual RightStick");
                    }

                    // The trackpad always drives virtual right X and Y at axis 0, whatever the
                    // right-stick axis codes read above.
                    byte sValueToVarGlobalA = GetVarGlobalVirtualStickRelativeAxisByCommand(REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs, 0);
                    byte sValueToVarLocalA = GetVarLocalVirtualStickRelativeAxisByCommand(REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs, 0);

                    byte sValueToVarGlobalB = GetVarGlobalVirtualStickRelativeAxisByCommand(REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs, 0);
                    byte sValueToVarLocalB = GetVarLocalVirtualStickRelativeAxisByCommand(REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs, 0);

                    // A blank curve filled with the trackpad default is used here, so the stick
                    // curves read earlier do not shape the trackpad output.
                    JALRALIA_GAMEPAD_STICK_DEFLECTION trackpadDefaultCurve = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                    XBUtils.SetPhysicalTrackPadCurveDeflectionDefault(ref trackpadDefaultCurve);

                    List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> spList =  PrepareDeflectionPointsForCompiler(ref trackpadDefaultCurve, false, 0);
                    
                    // To flip stick set inverseX and inverseY to true
                    byte[] vpArr = VirtualStickPress(gamepadIndexFlag, REWASD_MACRO_COMMAND.m_get_right_finger, (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs, (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs,
                        sValueToVarGlobalA, sValueToVarLocalA, sValueToVarGlobalB, sValueToVarLocalB,
                        ref spList, false, false, 7, (byte)modeIndex, 100, 100, true, bindingCollection.Touchpad2DirectionalGroup.Rotation, false, false, trackpadFriction);
                    // With friction, the release is the trackball variant, which also gets the
                    // right-finger read command and trackpad2Mask; otherwise it is the plain stick
                    // release used for sticks. Both use the same four variables as the press, and
                    // the press receives the same friction flag.
                    byte[] vrArr = trackpadFriction ? 
                        VirtualStickReleaseTrackball(gamepadIndexFlag, REWASD_MACRO_COMMAND.m_get_right_finger, trackpad2Mask, (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs, (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs,
                    sValueToVarGlobalA, sValueToVarLocalA, sValueToVarGlobalB, sValueToVarLocalB, 7) 
                        : VirtualStickRelease((byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs, (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs,
                        sValueToVarGlobalA, sValueToVarLocalA, sValueToVarGlobalB, sValueToVarLocalB, 7);
                    
                    // we are not using virtual global button array for analog clicks currently
                    ushort retVgbArray = (ushort)(virtualGlobalButton.VirtualGlobalButtonIndex + 1);

                    hwMacroTag = "";
                    if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref vpArr, ref vrArr, ref slotMacroList, 
                                ref currentMacroIndex, ref totalMacroSizeError, retVgbArray, 0, 0, 0, 0, 0, 0, 0, (uint)REWASD_SPECIAL_KMC_FLAGS.REWASD_KMC_SKIP_VIRTUAL_QUEUE, 0, 0, featureFlags, false, hwMacroTag + "(HwToVirtualGamepad)"))
                    {
                        Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                        return false;
                    }
                }
            }

            // generate macros only for Main mode
            if (modeIndex == 0)
            {
                // generate sony touchpads
                if (controllerProfile.VirtualType == (uint)VirtualGamepadType.DS4 || controllerProfile.VirtualType == (uint)VirtualGamepadType.DualSense)
                {
                    // generate only DualSense/DS4 analog PS4 touchpad or PS5 touchpad emulation
                    if (controllerType.IsSonyDS4OrDualSense() && !IsSonyTouchpadUnmapped(bindingCollection, modeIndex != 0, modeIndex))
                    {
                        // find touchpads to ignore
                        List<int> ignoreScTouchpads = new List<int>();
                        // Only reached when the virtual type is DS4 or DualSense, the controller
                        // is one of those, and the main layer's touchpad is mapped. The loop
                        // records every layer whose touchpad is unmapped, main as 0 and shifts as
                        // 1 to 4, and hands that list to the one-finger press.
                        for (byte j = 0; j <= 4; j++)
                        {
                            if (IsSonyTouchpadUnmapped(bindingCollection, j != 0, j))
                            {
                                ignoreScTouchpads.Add(j);
                            }
                        }

                        // The one- and two-finger macros pass the DSRT_ONBOARD_TOUCH1_PRESS and
                        // DSRT_ONBOARD_TOUCH2_PRESS rule types, plus gamepadIndexFlag, where other
                        // calls pass the virtual global button index plus one. A failure is only
                        // traced and compiling continues.
                        byte[] vpArr = SonyPhysicalTouchpadToVirtualOneFingerPress(gamepadIndexFlag, ignoreScTouchpads);
                        byte[] vrArr = SonyPhysicalTouchpadToVirtualOneFingerRelease(gamepadIndexFlag);

                        hwMacroTag = "";
                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref vpArr, ref vrArr, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, (ushort)JALRALIA_RULE_TYPE.DSRT_ONBOARD_TOUCH1_PRESS, gamepadIndexFlag, 0, 0, 0, 0, 0, 0, (uint)REWASD_SPECIAL_KMC_FLAGS.REWASD_KMC_SKIP_VIRTUAL_QUEUE, 0, 0, featureFlags, false, hwMacroTag + "(HwToVirtualGamepad)"))
                        {
                            Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                        }

                        byte[] vp2Arr = SonyPhysicalTouchpadToVirtualTwoFingersPress(gamepadIndexFlag);
                        byte[] vr2Arr = SonyPhysicalTouchpadToVirtualTwoFingersRelease(gamepadIndexFlag);

                        hwMacroTag = "";
                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref vp2Arr, ref vr2Arr, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, (ushort)JALRALIA_RULE_TYPE.DSRT_ONBOARD_TOUCH2_PRESS, gamepadIndexFlag, 0, 0, 0, 0, 0, 0, (uint)REWASD_SPECIAL_KMC_FLAGS.REWASD_KMC_SKIP_VIRTUAL_QUEUE, 0, 0, featureFlags, false, hwMacroTag + "(HwToVirtualGamepad)"))
                        {
                            Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                        }
                    }
                }

                // if DS4/DS5, generate gyroscope/accelerometer sensors press and release AFTER all main context mappings are implemented
                if ((controllerProfile.VirtualType == (uint)VirtualGamepadType.DS4 || controllerProfile.VirtualType == (uint)VirtualGamepadType.DualSense || controllerProfile.VirtualType == (uint)VirtualGamepadType.SwitchPro) && controllerGyroOrAccelPresent && !controllerType.IsFlydigi())
                {
                    // find gyro/accelerometer to ignore
                    List<int> ignoreGyroAccel = new List<int>();
                    // Sensor macros need a DS4, DualSense or SwitchPro virtual type, a controller
                    // with gyro or accelerometer, and a type where IsFlydigi() is false. The loop
                    // sorts layers 0 to 4 into unmapped ones, which go to ignoreGyroAccel, and
                    // active ones. If all five are unmapped, no macro is added.
                    bool anyGyroAccelActive = false;
                    for (byte j = 0; j <= 4; j++)
                    {
                        if (IsGyroAccelUnmapped(controllerType, bindingCollection, isAdvancedMappingFeatureUnlocked, j != 0, j))
                        {
                            ignoreGyroAccel.Add(j);
                        }
                        else
                        {
                            anyGyroAccelActive = true;
                        }
                    }

                    if (anyGyroAccelActive)
                    {
                        // The release is the single action byte DSA_GET_SENSORS_INFO. This call
                        // passes mode 0 as a literal and no return slot, and it passes true in the
                        // flag position where every other call here passes false.
                        byte[] vpArr = VirtualGyroPress(gamepadIndexFlag, ignoreGyroAccel);
                        byte[] vrArr = new byte[] { (byte)JALRALIA_ACTION.DSA_GET_SENSORS_INFO };

                        hwMacroTag = "";
                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, 0, ref vpArr, ref vrArr, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, 0, 0, 0, 0, 0, 0, 0, 0, (uint)REWASD_SPECIAL_KMC_FLAGS.REWASD_KMC_SKIP_VIRTUAL_QUEUE, 0, 0, featureFlags, true, hwMacroTag + "(HwToVirtualGamepad)"))
                        {
                            Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                        }
                    }
                }

                // Without the unlocked feature, customised main vibration only raises
                // needAdvancedMappingFeature. The motor macros below are still built, with null
                // vibration settings.
                if (!isAdvancedMappingFeatureUnlocked)
                {
                    if (!bindingCollection.GamepadVibrationMainLeft.IsDefault() || !bindingCollection.GamepadVibrationMainRight.IsDefault())
                    {
                        needAdvancedMappingFeature = true;
                    }
                }

                // core vibration
                // left actuator vibration, full power
                byte[] vpArrLeftActuatorFullPower = VirtualMotorPress(virtualGamepadType, controllerTriggerRumbleMotorPresent, gamepadIndexFlag,
                    (byte)REWASD_MACRO_COMMAND.m_set_xb360_left_motor, (byte)REWASD_MACRO_COMMAND.m_set_virtual_left_motor,
                    (byte)REWASD_MACRO_COMMAND.m_set_virtual_left_microsecond_motor, (byte)REWASD_MACRO_COMMAND.m_set_virtual_right_microsecond_motor,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null);

                // Each motor builder gets the four vibration settings only when the feature is
                // unlocked, and null otherwise. The left main motor pairs its xb360 command with
                // the virtual left motor command and both microsecond commands, and its release
                // gets the matching _0 command.
                byte[] vrArrLeftActuatorFullPower = VirtualMotorRelease(virtualGamepadType, controllerTriggerRumbleMotorPresent, gamepadIndexFlag, (byte)REWASD_MACRO_COMMAND.m_set_xb360_left_motor,
                    (byte)REWASD_MACRO_COMMAND.m_set_xb360_left_motor_0,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null);

                // Either builder may return null, and then no macro is added for that motor. The
                // two rule arguments are the left motor's actuator-release and unit rule types,
                // and a failure is only traced.
                if (vpArrLeftActuatorFullPower != null && vrArrLeftActuatorFullPower != null)
                {
                    hwMacroTag = "";
                    if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref vpArrLeftActuatorFullPower, ref vrArrLeftActuatorFullPower, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, (ushort)JALRALIA_RULE_TYPE.DSRT_VIBRATION_LEFT_MOTOR_ACTUATOR_RELEASE, (ushort)JALRALIA_RULE_TYPE.DSRT_VIBRATION_LEFT_MOTOR_UNIT, 0, 0, 0, 0, 0, 0, (uint)REWASD_SPECIAL_KMC_FLAGS.REWASD_KMC_SKIP_VIRTUAL_QUEUE, 0, 0, featureFlags, false, hwMacroTag + "(HwToVirtualGamepad)"))
                    {
                        Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                    }
                }

                // right actuator vibration, full power
                byte[] vpArrRightActuatorFullPower = VirtualMotorPress(virtualGamepadType, controllerTriggerRumbleMotorPresent, gamepadIndexFlag,
                    (byte)REWASD_MACRO_COMMAND.m_set_xb360_right_motor, (byte)REWASD_MACRO_COMMAND.m_set_virtual_right_motor,
                    (byte)REWASD_MACRO_COMMAND.m_set_virtual_left_microsecond_motor, (byte)REWASD_MACRO_COMMAND.m_set_virtual_right_microsecond_motor,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null);

                byte[] vrArrRightActuatorFullPower = VirtualMotorRelease(virtualGamepadType, controllerTriggerRumbleMotorPresent, gamepadIndexFlag, (byte)REWASD_MACRO_COMMAND.m_set_xb360_right_motor,
                    (byte)REWASD_MACRO_COMMAND.m_set_xb360_right_motor_0,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                    isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null);

                // Same pattern for the right main motor, with the right-motor commands and rule
                // types. Here too a null from either builder skips the macro, and a failure is
                // only traced.
                if (vpArrRightActuatorFullPower != null && vrArrRightActuatorFullPower != null)
                {
                    hwMacroTag = "";
                    if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref vpArrRightActuatorFullPower, ref vrArrRightActuatorFullPower, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, (ushort)JALRALIA_RULE_TYPE.DSRT_VIBRATION_RIGHT_MOTOR_ACTUATOR_RELEASE, (ushort)JALRALIA_RULE_TYPE.DSRT_VIBRATION_RIGHT_MOTOR_UNIT, 0, 0, 0, 0, 0, 0, (uint)REWASD_SPECIAL_KMC_FLAGS.REWASD_KMC_SKIP_VIRTUAL_QUEUE, 0, 0, featureFlags, false, hwMacroTag + "(HwToVirtualGamepad)"))
                    {
                        Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                    }
                }

                // other trigger rumble motors, full power
                if (controllerTriggerRumbleMotorPresent || virtualGamepadType == VirtualGamepadType.XboxOneBT)
                {
                    // Trigger motors are compiled when the controller has them, or when the
                    // virtual type is XboxOneBT even without them on the hardware. Customised
                    // trigger vibration without the unlocked feature raises
                    // needAdvancedMappingFeature, as main vibration does.
                    if (!isAdvancedMappingFeatureUnlocked)
                    {
                        if (!bindingCollection.GamepadVibrationTriggerLeft.IsDefault() || !bindingCollection.GamepadVibrationTriggerRight.IsDefault())
                        {
                            needAdvancedMappingFeature = true;
                        }
                    }

                    // The left trigger motor follows the main motors' press/release pattern with
                    // the trigger-motor commands, and is skipped when either builder returns null.
                    byte[] vpArrLeftTriggerMotorFullPower = VirtualMotorPress(virtualGamepadType, controllerTriggerRumbleMotorPresent, gamepadIndexFlag,
                        (byte) REWASD_MACRO_COMMAND.m_set_xb360_left_trigger_motor, (byte) REWASD_MACRO_COMMAND.m_set_virtual_left_trigger_motor,
                        (byte) REWASD_MACRO_COMMAND.m_set_virtual_left_microsecond_motor, (byte) REWASD_MACRO_COMMAND.m_set_virtual_right_microsecond_motor,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null);

                    byte[] vrArrLeftTriggerMotorFullPower = VirtualMotorRelease(virtualGamepadType, controllerTriggerRumbleMotorPresent, gamepadIndexFlag,
                        (byte) REWASD_MACRO_COMMAND.m_set_xb360_left_trigger_motor, (byte) REWASD_MACRO_COMMAND.m_set_xb360_left_trigger_motor_0,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null);

                    if (vpArrLeftTriggerMotorFullPower != null && vrArrLeftTriggerMotorFullPower != null)
                    {
                        hwMacroTag = "";
                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref vpArrLeftTriggerMotorFullPower, ref vrArrLeftTriggerMotorFullPower, ref slotMacroList,
                            ref currentMacroIndex, ref totalMacroSizeError, (ushort)JALRALIA_RULE_TYPE.DSRT_VIBRATION_LEFT_TRIGGER_MOTOR_ACTUATOR_RELEASE, (ushort)JALRALIA_RULE_TYPE.DSRT_VIBRATION_LEFT_TRIGGER_MOTOR_UNIT, 0, 0, 0, 0, 0, 0, (uint)REWASD_SPECIAL_KMC_FLAGS.REWASD_KMC_SKIP_VIRTUAL_QUEUE, 0, 0, featureFlags, false, hwMacroTag + "(HwToVirtualGamepad)"))
                        {
                            Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                        }
                    }

                    // The right trigger motor mirrors the left one with the right trigger commands
                    // and rule types.
                    byte[] vpArrRightTriggerMotorFullPower = VirtualMotorPress(virtualGamepadType, controllerTriggerRumbleMotorPresent, gamepadIndexFlag,
                        (byte) REWASD_MACRO_COMMAND.m_set_xb360_right_trigger_motor, (byte) REWASD_MACRO_COMMAND.m_set_virtual_right_trigger_motor,
                        (byte) REWASD_MACRO_COMMAND.m_set_virtual_left_microsecond_motor, (byte) REWASD_MACRO_COMMAND.m_set_virtual_right_microsecond_motor,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null);

                    byte[] vrArrRightTriggerMotorFullPower = VirtualMotorRelease(virtualGamepadType, controllerTriggerRumbleMotorPresent, gamepadIndexFlag,
                        (byte) REWASD_MACRO_COMMAND.m_set_xb360_right_trigger_motor, (byte) REWASD_MACRO_COMMAND.m_set_xb360_right_trigger_motor_0,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null);

                    if (vpArrRightTriggerMotorFullPower != null && vrArrRightTriggerMotorFullPower != null)
                    {
                        hwMacroTag = "";
                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref vpArrRightTriggerMotorFullPower, ref vrArrRightTriggerMotorFullPower, ref slotMacroList,
                            ref currentMacroIndex, ref totalMacroSizeError, (ushort)JALRALIA_RULE_TYPE.DSRT_VIBRATION_RIGHT_TRIGGER_MOTOR_ACTUATOR_RELEASE, (ushort)JALRALIA_RULE_TYPE.DSRT_VIBRATION_RIGHT_TRIGGER_MOTOR_UNIT, 0, 0, 0, 0, 0, 0, (uint)REWASD_SPECIAL_KMC_FLAGS.REWASD_KMC_SKIP_VIRTUAL_QUEUE, 0, 0, featureFlags, false, hwMacroTag + "(HwToVirtualGamepad)"))
                        {
                            Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                        }
                    }
                }
            }

            // Reached after every stage. Failures in the mode 0 touchpad, sensor and vibration
            // stages were only traced, so a true result does not mean all of those macros were
            // added.
            return true;
        }
    }
}
