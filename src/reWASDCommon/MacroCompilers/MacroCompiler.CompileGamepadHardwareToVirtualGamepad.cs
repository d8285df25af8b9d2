/*
 * Turns one layer of one physical gamepad's kernel remap into hardware-to-virtual-gamepad macro
 * pairs, and clears the remap entries that those macros replace. Control runs in a fixed order.
 * First comes a 32-entry button pass that sets auto-map flags on main-layer or shift-layer
 * bindings and zeroes converted button entries. Then the left and right sticks follow, each built
 * as one analog macro or as four directional ones, and after them, only when IsSteam() holds, the
 * trackpad 1 directions, the trackpad 2 click and the analog right trackpad. The touchpad finger,
 * gyro and rumble macros come last and only in the main-layer pass, and each of them covers every
 * layer up to layerTotal. The remap table, the profile, the virtual global button index and list,
 * the macro counters, the slot list and needAdvancedMappingFeature are all shared through ref
 * parameters, and every macro pair reaches AddHwMacrosToList in the order the passes run.
 */
using JalraLia.NET.Common.Utils;
using BelsaZo;
using Manatee.Json.Schema;
using Manatee.Json.Serialization;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.DataModels;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using ControllerProfileInfo = XBEliteWPF.DataModels.ControllerProfileInfo;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Compiles one layer (modeIndex 0 is the main layer, 1 to 19 are shift layers) of one
        /// physical gamepad into hardware-to-virtual-gamepad macros. It also clears the matching
        /// entries in the kernel remap table, so the macros replace the driver-level remap for
        /// those inputs. The ref counters and slotMacroList advance with every macro added. It
        /// returns false on invalid input or when a button, stick or trackpad macro does not fit. A
        /// touchpad, gyro or rumble macro that does not fit is only traced, and the method still
        /// returns true.
        /// </summary>
        private static bool CompileGamepadHardwareToVirtualGamepad(MacroCompiler.ConfigDataAnalyzer configDataAnalyzer, int layerTotal, 
			ref ControllerProfileInfo.ControllerProfileInfoCollection[] controllerInfos, ref JALRALIA_KERNEL_REMAP[,] remap, 
			ref REWASD_CONTROLLER_PROFILE controllerProfile, MainXBBindingCollection bindingCollection, 
			ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons, ref uint macroCounter, int modeIndex,
			ref List<byte[]> slotMacroList, ControllerTypeEnum controllerType, VirtualGamepadType virtualGamepadType, byte controllerIndex,
			ref uint currentMacroIndex, ref uint totalMacroSizeError, ref bool needAdvancedMappingFeature, bool controllerAnalogTriggersPresent,
			bool controllerTouchpadPresent, bool controllerMotorRumbleMotorPresent, bool controllerTriggerRumbleMotorPresent, 
			bool controllerGyroOrAccelPresent, bool isAdvancedMappingFeatureUnlocked, uint featureFlags, string traceWriteTag)
		{
            // controllerIndex must be below 15 so that 1 << controllerIndex fits the ushort mask,
            // with 1 << 14 = 16384 as the largest. modeIndex above 19 has no shift collection.
            if (controllerType == ControllerTypeEnum.NullController || controllerIndex >= 15 || modeIndex > 19)
            {
                // No trace is written for these three cases, unlike the non-gamepad case below. At
                // this point neither remap nor any ref counter has been touched, so returning
                // false leaves the caller's state exactly as it was passed in.
                return false;
            }
            // A type that passes the null-controller test can still fail IsGamepad(). The failure
            // goes to the tagged trace only when a tag is given, and always goes to the general
            // trace, so it is visible even in an untagged compile.
            if (!controllerType.IsGamepad())
            {
                if (!string.IsNullOrEmpty(traceWriteTag))
                {
                    Tracer.TraceWriteTag(traceWriteTag, $"Compile gamepad hardware to virtual gamepad: invalid controller type");
                }
                Tracer.TraceWrite($"Compile gamepad hardware to virtual gamepad: invalid controller type");
                // Like the first guard, this return happens before any remap entry, binding flag
                // or counter is changed.
                return false;
            }
            // This one-bit mask marks the physical controller in every virtual global button and
            // macro condition built below.
            ushort controllerIndexMask = (ushort)(1 << controllerIndex);
            // This is true only when IsFlydigiApex2() holds and the main layer's additional-stick
            // group is in native mode. It is read from the main collection, so a shift layer's
            // settings never change it. Only the right-stick analog press receives it; the
            // left-stick press passes false in the same position.
            bool editInDirectionalGroupViewMode = controllerType.IsFlydigiApex2() && bindingCollection.AdditionalStickDirectionalGroup.IsNativeMode;
            // A Joy-Con pair collects mask buttons from every controller. Otherwise only masks for
            // this controller index are collected.
            bool isJoyconPair = IsJoyconPair(ref controllerInfos);
            // Any positive modeIndex takes the shift path. Together with the guard above, a shift
            // pass reads ShiftXBBindingCollections at indexes 0 to 18.
            bool isShiftMode = modeIndex >= 1;
            // This is reset to an empty string before each AddHwMacrosToList call in this method.
            // The text each macro is given is this value followed by (HwToVirtualGamepad).
            string templateComment = "";
            // These are the buttons that any mask in the current layer uses. They are read only
            // when deciding whether a shift-layer binding must be auto-mapped again because a mask
            // depends on it.
            List<GamepadButton> masksButtons;
            if (!isShiftMode)
            {
                masksButtons = isJoyconPair ? bindingCollection.MaskBindingCollection.GetAllUniqueGamepadButtons() 
                    : bindingCollection.MaskBindingCollection.GetAllUniqueGamepadButtons(controllerIndex);
            }
            else
            {
                // Shift layers are numbered from 1, so layer modeIndex lives at
                // ShiftXBBindingCollections[modeIndex - 1].
                masksButtons = isJoyconPair ?
                    bindingCollection.ShiftXBBindingCollections[modeIndex - 1].MaskBindingCollection.GetAllUniqueGamepadButtons() 
                    : bindingCollection.ShiftXBBindingCollections[modeIndex - 1].MaskBindingCollection.GetAllUniqueGamepadButtons(controllerIndex);
            }
            // Each index i is cast to JALRALIA_GAMEPAD_BUTTON as the source button, and only the
            // first 32 entries of Gamepad.Buttons are scanned. An entry that fails the range test,
            // or whose source or destination has no description for this controller type, leaves
            // both the remap table and the bindings untouched.
            for (int i = 0; i < 32; i++)
            {
                // A remap value is the destination button index plus one, and 0 means no remap. So
                // a Buttons[i] of 1 points at button 0, and values above 35 are not handled here.
                if (remap[(int)controllerIndex, modeIndex].Gamepad.Buttons[i] > 0 && 
                    remap[(int)controllerIndex, modeIndex].Gamepad.Buttons[i] <= 35)
                {
                    GamepadButtonDescription srcGamepadButton = 
                        XBUtils.GetGamepadButton((JALRALIA_GAMEPAD_BUTTON)i, controllerType, false);
                    // Example: Buttons[3] = 5 gives source button 3 and destination button 4,
                    // because the stored value is one more than the destination. A value of 1 on
                    // an entry therefore targets button 0.
                    GamepadButtonDescription destGamepadButton =
                        XBUtils.GetGamepadButton((JALRALIA_GAMEPAD_BUTTON)remap[(int)controllerIndex, modeIndex].Gamepad.Buttons[i] - 1,
                        controllerType, false);
                    // When either lookup returns null, this entry is skipped. Its remap value
                    // stays, and no binding is marked for auto-map.
                    if (srcGamepadButton != null && destGamepadButton != null)
                    {
                        // Each button starts from the caller's flags. The Mac flag is added only
                        // for this button's auto-map.
                        uint featureFlagsForAutoMap = featureFlags;
                        // An entry that remaps a button onto itself skips both the copy and the
                        // Mac flag. It keeps the caller's flags for its auto-map.
                        if (srcGamepadButton.Button != destGamepadButton.Button)
                        {
                            // On Steam controllers the destination is replaced with a copy of the
                            // source, so from here on the source and destination buttons compare
                            // equal. The flag decision just below still runs, because it sits
                            // inside the branch that found them different.
                            if (controllerType.IsAnySteam())
                            {
                                destGamepadButton = srcGamepadButton.Clone();
                            }
                            // A real remap marks the auto-map as not available on Mac. A paddle
                            // counts as remapped only when IsPaddleRemaped says so; every other
                            // button counts as soon as the source and destination differ.
                            if (!srcGamepadButton.Button.IsAnyPaddle() || (
                                (srcGamepadButton.Button.IsAnyPaddle() && XBUtils.IsPaddleRemaped(srcGamepadButton.Button, destGamepadButton.Button)))
                                )
                            {
                                // featureFlagsForAutoMap is a local uint copy, so setting the bit
                                // by ref changes only this button's value. The featureFlags
                                // parameter stays as passed for the next button and for the stick
                                // and trackpad macros.
                                MacroCompiler.SetFeatureFlags(ref featureFlagsForAutoMap, (uint)XBEliteWPF.Services.Interfaces.MacroFeatureFlags.NotAvailableOnMac);
                            }
                        }
                        // These three rules must run in this order. The helper gives the starting
                        // value. A real remap without permission then forces conversion, and an
                        // Unmapped destination with permission also forces conversion. Permission
                        // means either the controller type allows hardware mapping without the
                        // advanced feature, or the feature is unlocked.
                        bool doNotConvertOnCompile = IsGamepadButtonDoNotConvertToVirtual(controllerType, srcGamepadButton.Button, destGamepadButton.Button, virtualGamepadType);
                        if (srcGamepadButton.Button != destGamepadButton.Button && !(controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || 
                            isAdvancedMappingFeatureUnlocked))
                        {
                            // Example: button A remapped to B on a type without hardware-mapping
                            // permission, with the feature locked, ends here with false. That
                            // makes the entry a candidate for clearing further down and lets its
                            // binding be marked for auto-map.
                            doNotConvertOnCompile = false;
                        }
                        if (destGamepadButton.Equals(GamepadButtonDescription.Unmapped) 
                            && (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingFeatureUnlocked))
                        {
                            // With permission, an Unmapped destination is converted as well. That
                            // lets the digital-button step below clear its entry if the
                            // destination is valid there, and lets the binding receive an auto-map
                            // flag.
                            doNotConvertOnCompile = false;
                        }

                        // The key code follows the source button unless the remap may be honoured.
                        // Paddles always take their remapped target. Other buttons take it only
                        // with the same permission as above. Otherwise the source button passes
                        // straight through.
                        GamepadButton destButton = srcGamepadButton.Button;
                        if (XBUtils.IsPaddle(srcGamepadButton))
                        {
                            // Example: with neither permission, button X remapped to Y keeps X's
                            // key code, while a paddle remapped to Y takes Y's key code. On a type
                            // where IsAnySteam() holds, the copy above has already made the two
                            // buttons equal, so both cases give the source's key code.
                            destButton = destGamepadButton.Button;
                        }
                        else if (srcGamepadButton.Button != destGamepadButton.Button && (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || 
                            isAdvancedMappingFeatureUnlocked))
                        {
                            destButton = destGamepadButton.Button;
                        }
                        // IsGamepad on this key code gates the jump-to-shift re-enable in the main
                        // layer and both auto-map paths in a shift layer. The plain main-layer
                        // auto-map just below does not check it.
                        KeyScanCodeV2 keyScanCodeForDestGamepadButton = KeyScanCodeV2.FindKeyScanCodeByGamepadButton(destButton);
                        // A missing mask list counts as no mask using this button.
                        bool isMaskPreset = masksButtons != null ? masksButtons.Exists(x => x == srcGamepadButton.Button) : false;
                        // These two values come from the main-layer binding even during a shift
                        // pass, because the lookup below reads bindingCollection and not the shift
                        // collection. They tell the shift pass what the main layer already does
                        // with the button.
                        bool isJumpToShiftPresentInBaseLayer = false;
                        bool isAnyActivatorAlreadyMappedWithJumpToShift = false;
                        // TryGetValue yields null when the main layer has no binding for this
                        // button. Both jump-to-shift facts then stay false, and no main-layer flag
                        // is written.
                        XBBinding xbBindingForThisGamepadButton = bindingCollection.TryGetValue(srcGamepadButton.Button);
                        if (xbBindingForThisGamepadButton != null)
                        {
                            // This is true when the activator carries jump-to-shift and no other
                            // virtual mapping.
                            isAnyActivatorAlreadyMappedWithJumpToShift = 
                                (!xbBindingForThisGamepadButton.IsSingleActivatorVirtualMappingPresentSkipJumpToShiftSkipRumble && 
                                xbBindingForThisGamepadButton.SingleActivator.IsJumpToShiftPresent);

                            // When the main binding is a virtual mapping carrying jump-to-shift,
                            // no auto-map is set here. The press belongs to the mapping, and the
                            // shift-layer pass below uses this fact to decide its own auto-map.
                            if (xbBindingForThisGamepadButton.IsSingleActivatorVirtualMappingPresentWithJumpToShiftSkipRumble)
                            {
                                isJumpToShiftPresentInBaseLayer = true;
                            }
                            else if (!isShiftMode && !doNotConvertOnCompile)
                            {
                                // In the main pass, a converted button whose binding has no
                                // virtual mapping with jump-to-shift is marked for auto-map. The
                                // flag value written alongside carries the NotAvailableOnMac bit
                                // when a real remap set it above.
                                xbBindingForThisGamepadButton.SingleActivator.AutoMapFlagForCompiler = true;
                                xbBindingForThisGamepadButton.SingleActivator.AutoMapFeatureFlag = featureFlagsForAutoMap;
                            }
                        }
                        // A shift pass never writes to the main-layer binding. It only reads the
                        // facts gathered above and then marks the binding of its own layer.
                        if (!isShiftMode)
                        {
                            // When the only thing mapped is jump-to-shift, the button still has to
                            // reach the virtual gamepad in the main layer. So auto-map is turned
                            // back on, but only for a gamepad key code and only when conversion is
                            // not suppressed.
                            if (isJumpToShiftPresentInBaseLayer && xbBindingForThisGamepadButton != null &&
                                !xbBindingForThisGamepadButton.IsSingleActivatorVirtualMappingPresentSkipJumpToShiftSkipRumble
                                && keyScanCodeForDestGamepadButton.IsGamepad && !doNotConvertOnCompile)
                            {
                                xbBindingForThisGamepadButton.SingleActivator.AutoMapFlagForCompiler = true;
                                xbBindingForThisGamepadButton.SingleActivator.AutoMapFeatureFlag = featureFlagsForAutoMap;
                            }

                            // JumpToShift uses the same 1 to 19 numbering as modeIndex, so the
                            // target shift collection is at JumpToShift - 1. For example,
                            // JumpToShift 3 reads ShiftXBBindingCollections[2].
                            if (xbBindingForThisGamepadButton?.SingleActivator != null &&
                                !xbBindingForThisGamepadButton.IsSingleActivatorVirtualMappingPresentSkipJumpToShiftSkipRumble && xbBindingForThisGamepadButton.SingleActivator.JumpToShift >= 1
                                && xbBindingForThisGamepadButton.SingleActivator.JumpToShift <= 19)
                            {
                                XBBinding shiftedXBBindingDest = bindingCollection.
                                    ShiftXBBindingCollections[xbBindingForThisGamepadButton.SingleActivator.JumpToShift - 1].TryGetValue(srcGamepadButton.Button);
                                // When the target shift layer has no binding for this button, the
                                // main-layer auto-map set above stays in place.
                                if (shiftedXBBindingDest?.SingleActivator != null)
                                {
                                    bool isOneKeyVirtualMappingPresentInShift = shiftedXBBindingDest.SingleActivator.IsOneKeyVirtualMappingPresent 
                                        && shiftedXBBindingDest.SingleActivator.MappedKey != null && shiftedXBBindingDest.SingleActivator.MappedKey.IsDoNotInherit;
                                    // If the target shift layer has its own virtual mapping, the
                                    // main-layer auto-map is cancelled so both layers do not drive
                                    // the button. A one-key mapping marked do-not-inherit does not
                                    // cancel it.
                                    if (shiftedXBBindingDest.IsSingleActivatorVirtualMappingPresentSkipJumpToShiftSkipRumble && !isOneKeyVirtualMappingPresentInShift)
                                    {
                                        // The feature flag is reset to 0 together with the
                                        // auto-map flag, so an activator that is no longer
                                        // auto-mapped keeps no Mac marking.
                                        xbBindingForThisGamepadButton.SingleActivator.AutoMapFlagForCompiler = false;
                                        xbBindingForThisGamepadButton.SingleActivator.AutoMapFeatureFlag = 0;
                                    }
                                }
                            }
                            // Only an activator that is still auto-mapped after the jump-to-shift
                            // check is traced, and only when a tag was supplied.
                            if (xbBindingForThisGamepadButton?.SingleActivator != null && xbBindingForThisGamepadButton.SingleActivator.AutoMapFlagForCompiler && !string.IsNullOrEmpty(traceWriteTag))
                            {
                                Tracer.TraceWriteTag(traceWriteTag, $"    Activator  [hidden - activators]  [Main   ]  " +
                                    $"AutoMap      Gamepad [{controllerType.GetLetter()} {controllerIndex}: " + 
                                    $"{GetGamepadButtonDescriptionForTrace(srcGamepadButton.Button, controllerType, false)}]  " );
                            }
                        }
                        else
                        {
                            bool isOneKeyVirtualMappingPresentInShift = false;
                            bool isJumpToShiftPresentInCurrentLayer = false;
                            XBBinding shiftedXBBinding = bindingCollection.ShiftXBBindingCollections[modeIndex - 1].TryGetValue(srcGamepadButton.Button);
                            // When this layer has no binding for the button, both flags stay
                            // false. The mask step below then has nothing to mark, because it also
                            // needs a binding.
                            if (shiftedXBBinding != null)
                            {
                                isOneKeyVirtualMappingPresentInShift = shiftedXBBinding.SingleActivator.IsOneKeyVirtualMappingPresent 
                                    && shiftedXBBinding.SingleActivator.MappedKey != null && shiftedXBBinding.SingleActivator.MappedKey.IsDoNotInherit;

                                // A virtual mapping in this layer owns the press unless it is a
                                // one-key mapping marked do-not-inherit.
                                // isJumpToShiftPresentInCurrentLayer records that ownership and
                                // blocks the mask step below.
                                if (shiftedXBBinding.IsSingleActivatorVirtualMappingPresentSkipJumpToShiftSkipRumble && !isOneKeyVirtualMappingPresentInShift)
                                {
                                    isJumpToShiftPresentInCurrentLayer = true;
                                }
                                else if (keyScanCodeForDestGamepadButton.IsGamepad && !doNotConvertOnCompile && (
                                    isJumpToShiftPresentInBaseLayer && isOneKeyVirtualMappingPresentInShift || !isJumpToShiftPresentInBaseLayer
                                    || isAnyActivatorAlreadyMappedWithJumpToShift))
                                {
                                    shiftedXBBinding.SingleActivator.AutoMapFlagForCompiler = true;
                                    shiftedXBBinding.SingleActivator.AutoMapFeatureFlag = featureFlagsForAutoMap;
                                }
                            }

                            // A mask that uses this button needs the button visible in the shift
                            // layer. It is therefore auto-mapped again unless a virtual mapping in
                            // this layer or in the base layer already owns the press.
                            if (isOneKeyVirtualMappingPresentInShift || (!isJumpToShiftPresentInCurrentLayer && !isJumpToShiftPresentInBaseLayer))
                            {
                                // The write needs a binding in this layer. On a Joy-Con pair,
                                // masks from every controller count as using the button, as the
                                // mask list above was chosen.
                                if (isMaskPreset && shiftedXBBinding != null && keyScanCodeForDestGamepadButton.IsGamepad && !doNotConvertOnCompile)
                                {
                                    shiftedXBBinding.SingleActivator.AutoMapFlagForCompiler = true;
                                    shiftedXBBinding.SingleActivator.AutoMapFeatureFlag = featureFlagsForAutoMap;
                                }
                            }
                            if (shiftedXBBinding.SingleActivator.AutoMapFlagForCompiler && !string.IsNullOrEmpty(traceWriteTag))
                            {
                                Tracer.TraceWriteTag(traceWriteTag, $"    Activator  [hidden - masks]       [Shift {modeIndex}]  " +
                                    $"AutoMap      Gamepad [{controllerType.GetLetter()} {controllerIndex}: " + 
                                    $"{GetGamepadButtonDescriptionForTrace(srcGamepadButton.Button, controllerType, false)}]  ");
                            }
                        }

                        // Only controllers that report analog triggers take this path. Without
                        // them, a trigger remap falls through to the digital-button step like any
                        // other button.
                        if (controllerAnalogTriggersPresent)
                        {
                            // With analog triggers, a trigger mapped to a trigger (swapped or not)
                            // is cleared from the button table and from the analog trigger value
                            // of the source side. Both the button flag and the trigger flag are
                            // raised. The continue skips the digital-button step below, which
                            // would otherwise clear the same entry a second time.
                            if ((srcGamepadButton.Button == GamepadButton.BTN_LEFT_TRIGGER || srcGamepadButton.Button == GamepadButton.BTN_RIGHT_TRIGGER) &&
                                (destGamepadButton.Button == GamepadButton.BTN_LEFT_TRIGGER || destGamepadButton.Button == GamepadButton.BTN_RIGHT_TRIGGER))
                            {
                                remap[(int)controllerIndex, modeIndex].Gamepad.Buttons[i] = 0;
                                SetRemapFlagButtons(ref remap[(int)controllerIndex, modeIndex].Gamepad.Flags);
                                SetRemapFlagTriggers(ref remap[(int)controllerIndex, modeIndex].Gamepad.Flags);
                                // Only the source trigger's analog value is reset. In a
                                // left-to-right swap this entry clears LeftTrigger, and the right
                                // trigger's own entry clears RightTrigger on its pass when it is
                                // remapped as well.
                                if (srcGamepadButton.Button == GamepadButton.BTN_LEFT_TRIGGER)
                                {
                                    remap[(int)controllerIndex, modeIndex].Gamepad.LeftTrigger = 0;
                                }
                                if (srcGamepadButton.Button == GamepadButton.BTN_RIGHT_TRIGGER)
                                {
                                    remap[(int)controllerIndex, modeIndex].Gamepad.RightTrigger = 0;
                                }
                                continue;
                            }
                        }
                        // Only destinations the virtual gamepad can show as a digital button lose
                        // their hardware remap entry, and only when the button is really
                        // converted, with the remap flag raised. A suppressed conversion leaves
                        // the entry and the flag as they were.
                        if (IsVirtualGamepadDigitalButtonValid(destGamepadButton.Button, 1u))
                        {
                            if (!doNotConvertOnCompile)
                            {
                                // After this, the entry holds 0, which the range test at the top
                                // of the loop treats as no remap.
                                remap[(int)controllerIndex, modeIndex].Gamepad.Buttons[i] = 0;
                                SetRemapFlagButtons(ref remap[(int)controllerIndex, modeIndex].Gamepad.Flags);
                            }
                        }
                    }
                }
            }
            #region sticks convert

            // This is reused for every stick allocation below. Each GetVirtualGlobalButton call
            // receives currentVirtualGlobalButtonIndex by ref, so one shared index runs through
            // all the allocations in this method.
            MacroCompiler.VirtualGlobalAnalogButton virtualGlobalButton;
            // leftStick
            byte leftStickX = remap[(int)controllerIndex, modeIndex].Gamepad.LeftStickX;
            // All six stick values are copied out before either stick is processed. The
            // right-stick pass therefore still sees the original left-stick values and curve after
            // the left stick's remap entries are zeroed.
            byte leftStickY = remap[(int)controllerIndex, modeIndex].Gamepad.LeftStickY;
            byte rightStickX = remap[(int)controllerIndex, modeIndex].Gamepad.RightStickX;
            byte rightStickY = remap[(int)controllerIndex, modeIndex].Gamepad.RightStickY;
            var leftStickCurve = remap[(int)controllerIndex, modeIndex].Gamepad.LeftStickCurve;
            var rightStickCurve = remap[(int)controllerIndex, modeIndex].Gamepad.RightStickCurve;
            // The shift layer's group is passed only when that shift collection exists. The main
            // layer always passes null.
            bool CheckLeftStickConvertToVirtual = IsVirtualStickConvertToVirtual(modeIndex, leftStickX, leftStickY, bindingCollection.LeftStickDirectionalGroup,
                modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[modeIndex - 1].LeftStickDirectionalGroup : null);
            // Both axes must be remapped. A stick with only one axis set, or none, is not
            // converted here, and its remap is still cleared further down.
            if (leftStickX != 0 && leftStickY != 0)
            {
                // No controller type blocks the left stick here, unlike the right stick further
                // down.
                if (CheckLeftStickConvertToVirtual)
                {
                    // Each stick starts again from the caller's flags, so a Mac flag set for one
                    // stick does not carry over to the other.
                    uint featureFlagsVirtualStick = featureFlags;
                    // Values 35 and 36 leave the left stick on its own axes, so only that pair
                    // keeps the Mac-compatible flags. The branches below use 37 and 38 to send the
                    // X and Y axes to the virtual right stick, 39 and 40 to invert them in place,
                    // and 41 and 42 to invert them and move them to the right stick.
                    if (leftStickX != 35 || leftStickY != 36)
                    {
                        MacroCompiler.SetFeatureFlags(ref featureFlagsVirtualStick, (uint)XBEliteWPF.Services.Interfaces.MacroFeatureFlags.NotAvailableOnMac);
                    }
                    // The hardware remap is cleared before the macro is built, because the macro
                    // now drives the virtual stick. Leaving the remap would apply the move twice.
                    remap[(int)controllerIndex, modeIndex].Gamepad.LeftStickX = 0;
                    remap[(int)controllerIndex, modeIndex].Gamepad.LeftStickY = 0;
                    SetRemapFlagSticks(ref remap[(int)controllerIndex, modeIndex].Gamepad.Flags);
                    templateComment = "";

                    bool negativeXDirection = false;
                    bool negativeYDirection = false;
                    // Example: leftStickX 41 with leftStickY 36 sends X to the virtual right stick
                    // inverted and keeps Y on the left stick. Because the X branch picked the
                    // right curve and no Y branch changes it, both axes use the right stick's
                    // curve.
                    byte axisX = (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs;
                    byte axisY = (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs;
                    // The curve follows the target stick. If either axis goes to the right stick,
                    // the right stick's curve is used for both axes, because the last branch that
                    // matches sets the curve.
                    JALRALIA_GAMEPAD_STICK_DEFLECTION deflectionStick = leftStickCurve;
                    // Any X value other than 37, 39 or 41, such as 35, keeps X on the virtual left
                    // stick without inversion.
                    if (leftStickX == 39)
                    {
                        // inverse thumbstick x
                        negativeXDirection = true;
                    }
                    else if (leftStickX == 37)
                    {
                        axisX = (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs;
                        deflectionStick = rightStickCurve;
                    }
                    else if (leftStickX == 41)
                    {
                        // inverse thumbstick x
                        axisX = (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs;
                        deflectionStick = rightStickCurve;
                        negativeXDirection = true;
                    }
                    // Y is decided separately from X, so the two axes can land on different
                    // virtual sticks. For example, 37 with 36 sends X to the right stick and keeps
                    // Y on the left.
                    if (leftStickY == 40)
                    {
                        // inverse thumbstick y
                        negativeYDirection = true;
                    }
                    else if (leftStickY == 38)
                    {
                        axisY = (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs;
                        deflectionStick = rightStickCurve;
                    }
                    else if (leftStickY == 42)
                    {
                        // inverse thumbstick y
                        axisY = (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs;
                        deflectionStick = rightStickCurve;
                        negativeYDirection = true;
                    }

                    // The current layer's group is used when modeIndex names an existing shift
                    // collection. Otherwise the main layer's group is the fallback, and the same
                    // test picks the device settings just below.
                    XBBindingDirectionalGroups.LeftStickDirectionalGroup streamSettingsCurrentModeLeftStickDirectionalGroup =
                        (modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count) ?
                        bindingCollection.ShiftXBBindingCollections[modeIndex - 1].LeftStickDirectionalGroup : bindingCollection.LeftStickDirectionalGroup;
                    VirtualDeviceSettings streamSettingsCurrentModeVirtualDeviceSettings =
                        (modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count) ?
                        bindingCollection.ShiftXBBindingCollections[modeIndex - 1].VirtualDeviceSettings : bindingCollection.VirtualDeviceSettings;
                    // With diagonal directions off, one analog macro drives both axes. With them
                    // on, four directional macros are built, one for each direction. SNES
                    // controllers always get the single analog macro.
                    bool diagonalDirections = streamSettingsCurrentModeLeftStickDirectionalGroup.IsDiagonalDirections;
                    if (controllerType.IsSNES())
                    {
                        diagonalDirections = false;
                    }
                    // Example: a layer with IsDiagonalDirections true on a type that is not SNES
                    // adds four macro pairs and four global buttons for this stick instead of one.
                    if (!diagonalDirections)
                    {
                        // A single virtual global button covers the whole stick in the
                        // non-diagonal case.
                        virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexMask,
                            VirtualGlobalAnalogButtonEnum.LeftStick, 30, true);

                        // The stick is traced only in the main pass. The target name is decided
                        // from the X axis alone, so a stick that sends only Y to the other side is
                        // still traced under its own name.
                        if (!string.IsNullOrEmpty(traceWriteTag) && modeIndex == 0)
                        {
                            string virtualGamepadStickName = axisX == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs ?
                                "Virtual LeftStick" : "Virtual RightStick";
                            Tracer.TraceWriteTag(traceWriteTag, $"    Virtual                           [Main   ]  " +
                                $"Virtual   -> Gamepad [{controllerType.GetLetter()} {controllerIndex}: " +
                                $"LeftStick]  (VGB: {virtualGlobalButton.VirtualGlobalButtonIndex}) to {virtualGamepadStickName}");
                        }

                        // The global and local variable slots are looked up from the chosen axis
                        // command. An axis sent to the right stick therefore uses the right
                        // stick's variables.
                        byte globalDeflectionAxis_X = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)axisX);
                        byte localDeflectionAxis_X = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)axisX);
                        byte globalDeflectionAxis_Y = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)axisY);
                        byte localDeflectionAxis_Y = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)axisY);
                        // The press below reads Rotation from the main layer's group even in a
                        // shift pass, while diagonal mode and device settings come from the
                        // current layer's group.
                        List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPointsDS4AbsolutePress = PrepareDeflectionPointsForCompiler(ref deflectionStick, false);

                        // The left stick uses 5 as the slot argument in both the press and the
                        // release, and the right stick and the right trackpad use 6. The press and
                        // the release of one stick must pass the same value.
                        byte[] macro_Hw2VGamepad_VStickPressAbsoluteWithPointsDS4 = VirtualStickPress(configDataAnalyzer, controllerType, controllerIndexMask,
                            REWASD_MACRO_COMMAND.m_get_left_stick, axisX, axisY,
                            globalDeflectionAxis_X, localDeflectionAxis_X, globalDeflectionAxis_Y, localDeflectionAxis_Y,
                            ref deflectionPointsDS4AbsolutePress, negativeXDirection, negativeYDirection, 5, (byte)modeIndex, 0, 0, true,
                            bindingCollection.LeftStickDirectionalGroup.Rotation, false, false, false);

                        // The release is built from the same two axes and variable slots as the
                        // press, with the same slot argument.
                        byte[] macro_Hw2VGamepad_VStickReleaseLeftWithPointsDS4 = VirtualStickRelease(configDataAnalyzer, axisX, axisY,
                            globalDeflectionAxis_X, localDeflectionAxis_X, globalDeflectionAxis_Y, localDeflectionAxis_Y, 5);

                        // The virtual global button index is stored one-based in the macro. The
                        // gyro and rumble macros further down pass 0 in this position.
                        ushort virtualButtonIndexValue = (ushort)(virtualGlobalButton.VirtualGlobalButtonIndex + 1);

                        // Both branches give the same empty prefix, so this macro's text is just
                        // (HwToVirtualGamepad).
                        if (!isShiftMode)
                        {
                            templateComment = "";
                        }
                        else
                        {
                            templateComment = "";
                        }

                        // One failed add aborts the whole compile with false, because later macros
                        // would be placed after an incomplete list.
                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref macro_Hw2VGamepad_VStickPressAbsoluteWithPointsDS4,
                            ref macro_Hw2VGamepad_VStickReleaseLeftWithPointsDS4, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                            virtualButtonIndexValue, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlagsVirtualStick, false,
                            templateComment + "(HwToVirtualGamepad)"))
                        {
                            // The trace names only the size error. totalMacroSizeError was handed
                            // to the add call by ref, so its value is whatever that call left.
                            Tracer.TraceWrite($"CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                            return false;
                        }
                    }
                    else
                    {
                        // The order up, down, left, right is the order in which the four direction
                        // macros are added and their global buttons are allocated.
                        List<GamepadButton> directionButtonsLeftThumbStick = new List<GamepadButton>();
                        directionButtonsLeftThumbStick.Add(GamepadButton.BTN_LEFT_THUMBSTICK_UP);
                        directionButtonsLeftThumbStick.Add(GamepadButton.BTN_LEFT_THUMBSTICK_DOWN);
                        directionButtonsLeftThumbStick.Add(GamepadButton.BTN_LEFT_THUMBSTICK_LEFT);
                        directionButtonsLeftThumbStick.Add(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT);
                        foreach (GamepadButton gpBtn in directionButtonsLeftThumbStick)
                        {
                            // Each of the four directions gets its own virtual global button, so
                            // each direction can be pressed and released on its own.
                            virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexMask,
                                GetVirtualGlobalAnalogEnum(gpBtn), 30, true);

                            // This starts at 32767, the largest signed 16-bit value. When device
                            // settings exist, the driven stick's MaxDeflection replaces it.
                            int maxDeflection = 32767;
                            // This stays null when the layer has no device settings, and is then
                            // passed to the direction template as null.
                            VirtualStickSettings virtualStickSettings = null;
                            // The max deflections are rebuilt on every pass of the direction loop,
                            // from all layers up to layerTotal.
                            MaxDeflectionData maskDeflections = VirtualGamepadGenerateMaxDeflections(layerTotal, bindingCollection);
                            VirtualGlobalAnalogButtonEnum negativeEnum = GetVirtualGlobalAnalogEnum(gpBtn);

                            // negativeEnum is the direction that the physical direction drives on
                            // the target stick. An inverted axis swaps up with down or left with
                            // right. For example, leftStickY 42 sends left-stick up to virtual
                            // right-stick down.
                            switch (gpBtn)
                            {
                                case GamepadButton.BTN_LEFT_THUMBSTICK_UP:
                                    {
                                        if (axisY == (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs)
                                        {
                                            negativeEnum = negativeYDirection ?
                                                GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN)
                                                : GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_UP);
                                        }
                                        else
                                        {
                                            if (negativeYDirection)
                                            {
                                                negativeEnum = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_DOWN);
                                            }
                                        }
                                        break;
                                    }
                                // Example: leftStickY 40 keeps Y on the left stick and inverts it,
                                // so physical down drives virtual left-stick up.
                                case GamepadButton.BTN_LEFT_THUMBSTICK_DOWN:
                                    {
                                        if (axisY == (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs)
                                        {
                                            negativeEnum = negativeYDirection ?
                                                GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_UP)
                                                : GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN);
                                        }
                                        else
                                        {
                                            if (negativeYDirection)
                                            {
                                                negativeEnum = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_UP);
                                            }
                                        }
                                        break;
                                    }
                                // Example: leftStickX 39 keeps X on the left stick and inverts it,
                                // so physical left drives virtual left-stick right.
                                case GamepadButton.BTN_LEFT_THUMBSTICK_LEFT:
                                    {
                                        if (axisX == (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs)
                                        {
                                            negativeEnum = negativeXDirection ?
                                                GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT)
                                                : GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT);
                                        }
                                        else
                                        {
                                            if (negativeXDirection)
                                            {
                                                negativeEnum = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT);
                                            }
                                        }
                                        break;
                                    }
                                // Example: leftStickX 37 sends X to the right stick without
                                // inversion, so physical right drives virtual right-stick right.
                                case GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT:
                                    {
                                        if (axisX == (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs)
                                        {
                                            negativeEnum = negativeXDirection ?
                                                GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT)
                                                : GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT);
                                        }
                                        else
                                        {
                                            if (negativeXDirection)
                                            {
                                                negativeEnum = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_LEFT);
                                            }
                                        }
                                        break;
                                    }
                            }
                            if (streamSettingsCurrentModeVirtualDeviceSettings != null)
                            {
                                // The virtual stick settings are taken from the current layer and
                                // belong to the stick being driven, which is the left one only
                                // when the X axis still targets the left stick.
                                virtualStickSettings = (axisX == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs) ?
                                    streamSettingsCurrentModeVirtualDeviceSettings.VirtualLeftStick :
                                    streamSettingsCurrentModeVirtualDeviceSettings.VirtualRightStick;
                                maxDeflection = (int)virtualStickSettings.MaxDeflection;
                            }
                            // Example: a MaxDeflection of 40000 would be cut back to 32767 here.
                            if (maxDeflection >= 32768)
                            {
                                maxDeflection = 32767;
                            }
                            // A fresh one-condition mask is built on every pass. Condition 0 is
                            // this physical direction in the gamepad family.
                            MaskItemConditionCollection conditions = new MaskItemConditionCollection();
                            conditions[0].GamepadButton = gpBtn;
                            conditions[0].ControllerFamily = ControllerFamily.Gamepad;
                            MaskItemConditionCompilerCollection conditionsCollection = new MaskItemConditionCompilerCollection(conditions);
                            List<MaskItemConditionCompiler> relevantConditionsCollection = conditionsCollection.GetRelevantItemsCollection().ToList();
                            // The direction's own global button is attached to condition 0. The
                            // index given to the add call is read back from there, plus one.
                            relevantConditionsCollection[0].VirtualGlobalButton.SetVirtualGlobalButton(virtualGlobalButton);
                            List<ControllerTypeEnum> alwaysControllerTypes = new List<ControllerTypeEnum> { controllerType };
                            // The mask condition is limited to this controller's type and bit. For
                            // example, controllerIndex 2 gives 1 << 2 = 4.
                            List<int> alwaysControllerIndexes = new List<int> { 1 << controllerIndex };
                            // maskDeflections is built from every layer up to layerTotal, while
                            // virtualStickSettings comes only from the current layer. negativeEnum
                            // carries the remapped and possibly inverted direction.
                            byte[] gamepadStickToVirtualDirectionTemplatePress = VirtualGamepadStickAnalogDirectionTemplateWithMask(configDataAnalyzer,
                                ref relevantConditionsCollection, ref alwaysControllerTypes, ref alwaysControllerIndexes,
                                maskDeflections, virtualStickSettings, negativeEnum, false, (byte)modeIndex);

                            byte releaseAxis; int releasebutton;
                            // The release clears only the axis and the half that this direction's
                            // press moved, so releasing one direction leaves the other directions
                            // of the same stick alone.
                            releaseAxis = GetVirtualStickAbsoluteCommand(negativeEnum, out releasebutton);
                            byte globalDeflectionAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)releaseAxis, releasebutton);
                            byte localDeflectionAxis = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)releaseAxis, releasebutton);
                            // This release uses the left stick's slot argument 5 even when the
                            // direction was moved to the right stick, the same value the single
                            // analog macro uses.
                            byte[] gamepadStickToVirtualDirectionTemplateRelease = VirtualDirectionRelease(configDataAnalyzer, releaseAxis, releasebutton,
                                globalDeflectionAxis, localDeflectionAxis, 5);

                            // The index is read back from condition 0 after the global button was
                            // attached at the top of this pass.
                            ushort virtualButtonIndexValue = (ushort)(relevantConditionsCollection[0].VirtualGlobalButton.GetVirtualGlobalButtonIndex() + 1);

                            if (!isShiftMode)
                            {
                                templateComment = "";
                            }
                            else
                            {
                                templateComment = "";
                            }

                            if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref gamepadStickToVirtualDirectionTemplatePress,
                                ref gamepadStickToVirtualDirectionTemplateRelease, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                virtualButtonIndexValue, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlagsVirtualStick, false,
                                templateComment + "(HwToVirtualGamepad)"))
                            {
                                Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                                return false;
                            }
                        }
                    }
                }
            }
            // rightStick
            bool CheckRightStickConvertToVirtual = IsVirtualStickConvertToVirtual(modeIndex, rightStickX, rightStickY, bindingCollection.RightStickDirectionalGroup,
                modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count ? bindingCollection.ShiftXBBindingCollections[modeIndex - 1].RightStickDirectionalGroup : null);
            // Steam controllers never convert the right stick, whatever the layer settings say.
            if (controllerType.IsSteam())
            {
                CheckRightStickConvertToVirtual = false; // Valve never use CPad[1]
            }
            // The right stick follows the left stick's steps. The mirrored parts are the target
            // axes, the curves, the Steam block above and the slot argument 6.
            if (rightStickX != 0 && rightStickY != 0)
            {
                if (CheckRightStickConvertToVirtual)
                {
                    uint featureFlagsVirtualStick = featureFlags;
                    // Values 37 and 38 leave the right stick on its own axes. The mirror rules
                    // apply: 35 and 36 send the axes to the left stick, 41 and 42 invert them in
                    // place, and 39 and 40 invert them and move them to the left stick.
                    if (rightStickX != 37 || rightStickY != 38)
                    {
                        MacroCompiler.SetFeatureFlags(ref featureFlagsVirtualStick, (uint)XBEliteWPF.Services.Interfaces.MacroFeatureFlags.NotAvailableOnMac);
                    }
                    remap[(int)controllerIndex, modeIndex].Gamepad.RightStickX = 0;
                    remap[(int)controllerIndex, modeIndex].Gamepad.RightStickY = 0;
                    SetRemapFlagSticks(ref remap[(int)controllerIndex, modeIndex].Gamepad.Flags);
                    templateComment = "";

                    bool negativeXDirection = false;
                    bool negativeYDirection = false;
                    // Example: rightStickX 35 with rightStickY 38 sends X to the virtual left
                    // stick and keeps Y on the right. Since only the X branch changed the curve,
                    // both axes take the left stick's curve.
                    byte axisX = (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs;
                    byte axisY = (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs;
                    JALRALIA_GAMEPAD_STICK_DEFLECTION deflectionStick = rightStickCurve;
                    if (rightStickX == 41)
                    {
                        // inverse thumbstick x
                        negativeXDirection = true;
                    }
                    else if (rightStickX == 35)
                    {
                        axisX = (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs;
                        deflectionStick = leftStickCurve;
                    }
                    else if (rightStickX == 39)
                    {
                        // inverse thumbstick x
                        axisX = (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs;
                        deflectionStick = leftStickCurve;
                        negativeXDirection = true;
                    }
                    if (rightStickY == 42)
                    {
                        // inverse thumbstick y
                        negativeYDirection = true;
                    }
                    else if (rightStickY == 36)
                    {
                        axisY = (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs;
                        deflectionStick = leftStickCurve;
                    }
                    else if (rightStickY == 40)
                    {
                        // inverse thumbstick y
                        axisY = (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs;
                        deflectionStick = leftStickCurve;
                        negativeYDirection = true;
                    }

                    XBBindingDirectionalGroups.RightStickDirectionalGroup streamSettingsCurrentModeRightStickDirectionalGroup =
                        (modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count) ?
                        bindingCollection.ShiftXBBindingCollections[modeIndex - 1].RightStickDirectionalGroup : bindingCollection.RightStickDirectionalGroup;
                    VirtualDeviceSettings streamSettingsCurrentModeVirtualDeviceSettings =
                        (modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count) ?
                        bindingCollection.ShiftXBBindingCollections[modeIndex - 1].VirtualDeviceSettings : bindingCollection.VirtualDeviceSettings;
                    bool diagonalDirections = streamSettingsCurrentModeRightStickDirectionalGroup.IsDiagonalDirections;
                    if (controllerType.IsSNES())
                    {
                        diagonalDirections = false;
                    }
                    if (!diagonalDirections)
                    {
                        virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexMask,
                            VirtualGlobalAnalogButtonEnum.RightStick, 30, true);

                        // The stick is traced only in the main pass, as with the left stick, and
                        // the target name comes from the X axis.
                        if (!string.IsNullOrEmpty(traceWriteTag) && modeIndex == 0)
                        {
                            string virtualGamepadStickName = axisX == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs ? "Virtual LeftStick" : "Virtual RightStick";
                            Tracer.TraceWriteTag(traceWriteTag, $"    Virtual                           [Main   ]  " +
                                $"Virtual   -> Gamepad [{controllerType.GetLetter()} {controllerIndex}: " +
                                $"RightStick] (VGB: {virtualGlobalButton.VirtualGlobalButtonIndex}) to {virtualGamepadStickName}");
                        }

                        byte globalDeflectionAxis_X = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)axisX);
                        byte localDeflectionAxis_X = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)axisX);
                        byte globalDeflectionAxis_Y = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)axisY);
                        byte localDeflectionAxis_Y = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)axisY);
                        List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPointsDS4AbsolutePress = PrepareDeflectionPointsForCompiler(ref deflectionStick, false);

                        // Unlike the left-stick press, this one receives
                        // editInDirectionalGroupViewMode. Rotation again comes from the main
                        // layer's right-stick group.
                        byte[] macro_Hw2VGamepad_VStickPressAbsoluteWithPointsDS4 =
                            VirtualStickPress(configDataAnalyzer, controllerType, controllerIndexMask, 
                            REWASD_MACRO_COMMAND.m_get_right_stick, axisX, axisY,
                            globalDeflectionAxis_X, localDeflectionAxis_X, globalDeflectionAxis_Y, localDeflectionAxis_Y,
                            ref deflectionPointsDS4AbsolutePress, negativeXDirection, negativeYDirection, 6, (byte)modeIndex, 0, 0, true, 
                            bindingCollection.RightStickDirectionalGroup.Rotation, false, editInDirectionalGroupViewMode, false);

                        byte[] macro_Hw2VGamepad_VStickReleaseLeftWithPointsDS4 =
                            VirtualStickRelease(configDataAnalyzer, axisX, axisY,
                            globalDeflectionAxis_X, localDeflectionAxis_X, globalDeflectionAxis_Y, localDeflectionAxis_Y, 6);

                        ushort virtualButtonIndexValue = (ushort)(virtualGlobalButton.VirtualGlobalButtonIndex + 1);

                        if (!isShiftMode)
                        {
                            templateComment = "";
                        }
                        else
                        {
                            templateComment = "";
                        }

                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref macro_Hw2VGamepad_VStickPressAbsoluteWithPointsDS4,
                            ref macro_Hw2VGamepad_VStickReleaseLeftWithPointsDS4, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                            virtualButtonIndexValue, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlagsVirtualStick, false, 
                            templateComment + "(HwToVirtualGamepad)"))
                        {
                            Tracer.TraceWrite($"CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                            return false;
                        }
                    }
                    else
                    {
                        List<GamepadButton> directionButtonsRightThumbStick = new List<GamepadButton>();
                        directionButtonsRightThumbStick.Add(GamepadButton.BTN_RIGHT_THUMBSTICK_UP);
                        directionButtonsRightThumbStick.Add(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN);
                        directionButtonsRightThumbStick.Add(GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT);
                        directionButtonsRightThumbStick.Add(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT);
                        foreach (GamepadButton gpBtn in directionButtonsRightThumbStick)
                        {
                            virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexMask,
                                GetVirtualGlobalAnalogEnum(gpBtn), 30, true);

                            int maxDeflection = 32767;
                            VirtualStickSettings virtualStickSettings = null;
                            MaxDeflectionData maskDeflections = VirtualGamepadGenerateMaxDeflections(layerTotal, bindingCollection);
                            VirtualGlobalAnalogButtonEnum negativeEnum = GetVirtualGlobalAnalogEnum(gpBtn);

                            switch (gpBtn)
                            {
                                // Example: rightStickY 40 moves Y to the left stick and inverts
                                // it, so physical right-stick up drives virtual left-stick down.
                                case GamepadButton.BTN_RIGHT_THUMBSTICK_UP:
                                    {
                                        if (axisY == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs)
                                        {
                                            negativeEnum = negativeYDirection ?
                                                GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_DOWN) :
                                                GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_UP);
                                        }
                                        else
                                        {
                                            if (negativeYDirection)
                                            {
                                                negativeEnum = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN);
                                            }
                                        }
                                        break;
                                    }
                                case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN:
                                    {
                                        if (axisY == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs)
                                        {
                                            negativeEnum = negativeYDirection ?
                                                GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_UP) :
                                                GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_DOWN);
                                        }
                                        else
                                        {
                                            if (negativeYDirection)
                                            {
                                                negativeEnum = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_UP);
                                            }
                                        }
                                        break;
                                    }
                                case GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT:
                                    {
                                        if (axisX == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs)
                                        {
                                            negativeEnum = negativeXDirection ?
                                                GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT) :
                                                GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_LEFT);
                                        }
                                        else
                                        {
                                            if (negativeXDirection)
                                            {
                                                negativeEnum = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT);
                                            }
                                        }
                                        break;
                                    }
                                case GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT:
                                    {
                                        if (axisX == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs)
                                        {
                                            negativeEnum = negativeXDirection ?
                                                GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_LEFT) :
                                                GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT);
                                        }
                                        else
                                        {
                                            if (negativeXDirection)
                                            {
                                                negativeEnum = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT);
                                            }
                                        }
                                        break;
                                    }
                            }

                            if (streamSettingsCurrentModeVirtualDeviceSettings != null)
                            {
                                // The settings follow the X axis even for the up and down passes.
                                // For example, rightStickX 35 with rightStickY 38 makes all four
                                // directions use VirtualLeftStick.
                                virtualStickSettings = (axisX == (byte)REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs) ?
                                    streamSettingsCurrentModeVirtualDeviceSettings.VirtualLeftStick : 
                                    streamSettingsCurrentModeVirtualDeviceSettings.VirtualRightStick;
                                maxDeflection = (int)virtualStickSettings.MaxDeflection;
                            }
                            if (maxDeflection >= 32768)
                            {
                                maxDeflection = 32767;
                            }
                            MaskItemConditionCollection conditions = new MaskItemConditionCollection();
                            conditions[0].GamepadButton = gpBtn;
                            conditions[0].ControllerFamily = ControllerFamily.Gamepad;
                            MaskItemConditionCompilerCollection conditionsCollection = new MaskItemConditionCompilerCollection(conditions);
                            List<MaskItemConditionCompiler> relevantConditionsCollection = conditionsCollection.GetRelevantItemsCollection().ToList();
                            relevantConditionsCollection[0].VirtualGlobalButton.SetVirtualGlobalButton(virtualGlobalButton);
                            List<ControllerTypeEnum> alwaysControllerTypes = new List<ControllerTypeEnum> { controllerType };
                            List<int> alwaysControllerIndexes = new List<int> { 1 << controllerIndex };
                            byte[] gamepadStickToVirtualDirectionTemplatePress = VirtualGamepadStickAnalogDirectionTemplateWithMask(configDataAnalyzer,
                                ref relevantConditionsCollection, ref alwaysControllerTypes, ref alwaysControllerIndexes,
                                maskDeflections, virtualStickSettings, negativeEnum, false, (byte)modeIndex);

                            byte releaseAxis; int releasebutton;
                            releaseAxis = GetVirtualStickAbsoluteCommand(negativeEnum, out releasebutton);
                            byte globalDeflectionAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)releaseAxis, releasebutton);
                            byte localDeflectionAxis = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)releaseAxis, releasebutton);
                            // This uses slot argument 6 for every right-stick direction, even one
                            // moved to the left stick.
                            byte[] gamepadStickToVirtualDirectionTemplateRelease = VirtualDirectionRelease(configDataAnalyzer, releaseAxis, releasebutton,
                                globalDeflectionAxis, localDeflectionAxis, 6);

                            ushort virtualButtonIndexValue = (ushort)(relevantConditionsCollection[0].VirtualGlobalButton.GetVirtualGlobalButtonIndex() + 1);
                            if (!isShiftMode)
                            {
                               templateComment = "";
                            }
                            else
                            {
                                templateComment = "";
                            }

                            if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref gamepadStickToVirtualDirectionTemplatePress,
                            ref gamepadStickToVirtualDirectionTemplateRelease, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                            virtualButtonIndexValue, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlagsVirtualStick, false,
                            templateComment + "(HwToVirtualGamepad)"))
                            {
                                Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                                return false;
                            }
                        }
                    }
                }
            }
            // clear sticks
            remap[(int)controllerIndex, modeIndex].Gamepad.LeftStickX = 0;
            // Every layer pass ends with all four stick axes at zero and the sticks flag raised.
            // That holds whether or not either stick was converted, including a right stick
            // blocked by the Steam rule or a stick with only one axis set.
            remap[(int)controllerIndex, modeIndex].Gamepad.LeftStickY = 0;
            remap[(int)controllerIndex, modeIndex].Gamepad.RightStickX = 0;
            remap[(int)controllerIndex, modeIndex].Gamepad.RightStickY = 0;
            SetRemapFlagSticks(ref remap[(int)controllerIndex, modeIndex].Gamepad.Flags);
            #endregion
            #region trackpad convert
            // Trackpad conversion runs only for Steam controllers. It turns trackpad 1 directions
            // into d-pad presses and the trackpad 2 click into a button.
            if (controllerType.IsSteam())
            {
                // The five buttons are handled in this order. Each button that converts gets its
                // own global button and macro pair.
                List<GamepadButton> trackPadButtonsGamepad = new List<GamepadButton>();
                trackPadButtonsGamepad.Add(GamepadButton.BTN_TRACKPAD_1_UP);
                trackPadButtonsGamepad.Add(GamepadButton.BTN_TRACKPAD_1_DOWN);
                trackPadButtonsGamepad.Add(GamepadButton.BTN_TRACKPAD_1_LEFT);
                trackPadButtonsGamepad.Add(GamepadButton.BTN_TRACKPAD_1_RIGHT);
                trackPadButtonsGamepad.Add(GamepadButton.BTN_TRACKPAD_2_CLICK);
                foreach (GamepadButton gpBtn in trackPadButtonsGamepad)
                {
                    // Conversion is the default, and only the binding checks below can turn it
                    // off.
                    bool convertTrackpadButtons = true;
                    bool isAnyActivatorMappedOrUnmapped = false;
                    // The main-layer binding is read in both passes. Here a mapping on any
                    // activator counts, not only the single activator.
                    XBBinding xbBindingForThisGamepadButton = bindingCollection.TryGetValue(gpBtn);
                    if (xbBindingForThisGamepadButton != null)
                    {
                        if (xbBindingForThisGamepadButton.IsAnyActivatorVirtualMappingPresent || xbBindingForThisGamepadButton.IsUnmapped)
                        {
                            isAnyActivatorMappedOrUnmapped = true;
                        }
                    }
                    // In the main layer, any mapping or Unmapped state on the trackpad button
                    // keeps it from being converted.
                    if (!isShiftMode)
                    {
                        if (isAnyActivatorMappedOrUnmapped)
                        {
                            convertTrackpadButtons = false;
                        }
                    }
                    else
                    {
                        // The analog-mode comparison applies only to trackpad direction buttons.
                        // The trackpad 2 click keeps the main-layer result.
                        if (gpBtn.IsAnyPhysicalTrackPadDirection())
                        {
                            BaseTouchpadDirectionalGroup baseTouchpadDirectionalGroupCurrent;
                            // The same trackpad 1 test picks both groups, so the comparison is
                            // always between one trackpad's settings in the main layer and in this
                            // shift layer.
                            if (gpBtn.IsPhysicalTrackPad1Direction())
                            {
                                baseTouchpadDirectionalGroupCurrent = bindingCollection.Touchpad1DirectionalGroup;
                            }
                            else
                            {
                                baseTouchpadDirectionalGroupCurrent = bindingCollection.Touchpad2DirectionalGroup;
                            }
                            BaseTouchpadDirectionalGroup baseTouchpadDirectionalGroupShift;
                            if (gpBtn.IsPhysicalTrackPad1Direction())
                            {
                                baseTouchpadDirectionalGroupShift = bindingCollection.ShiftXBBindingCollections[modeIndex - 1].Touchpad1DirectionalGroup;
                            }
                            else
                            {
                                baseTouchpadDirectionalGroupShift = bindingCollection.ShiftXBBindingCollections[modeIndex - 1].Touchpad2DirectionalGroup;
                            }
                            // In a shift layer, a main-layer mapping blocks conversion only when
                            // both layers use the same analog mode for that trackpad. When the
                            // modes differ, only the shift layer's own binding counts.
                            if (baseTouchpadDirectionalGroupCurrent.TouchpadAnalogMode != baseTouchpadDirectionalGroupShift.TouchpadAnalogMode)
                            {
                                isAnyActivatorMappedOrUnmapped = false;
                            }
                        }
                        bool isOneKeyVirtualMappingPresentInShift = false;
                        bool isActivatorPresent = false;
                        XBBinding shiftedXBBinding = bindingCollection.ShiftXBBindingCollections[modeIndex - 1].TryGetValue(gpBtn);
                        if (shiftedXBBinding != null)
                        {
                            isOneKeyVirtualMappingPresentInShift = shiftedXBBinding.SingleActivator.IsOneKeyVirtualMappingPresent 
                                && shiftedXBBinding.SingleActivator.MappedKey != null && shiftedXBBinding.SingleActivator.MappedKey.IsDoNotInherit;
                            // && binds tighter than ||, so an Unmapped shift binding sets
                            // isActivatorPresent even when its one-key mapping is do-not-inherit.
                            // The test just below then ignores it in that case, because
                            // do-not-inherit skips the whole check.
                            if ((shiftedXBBinding.IsAnyActivatorVirtualMappingPresent) && !isOneKeyVirtualMappingPresentInShift || shiftedXBBinding.IsUnmapped)
                            {
                                isActivatorPresent = true;
                            }
                        }
                        // A one-key mapping in the shift layer marked do-not-inherit lets the
                        // button convert even though the layer has a mapping.
                        if (!isOneKeyVirtualMappingPresentInShift)
                        {
                            if (isActivatorPresent || isAnyActivatorMappedOrUnmapped)
                            {
                                convertTrackpadButtons = false;
                            }
                        }
                    }
                    if (convertTrackpadButtons)
                    {
                        // Each of the five listed buttons matches a case. The trackpad 1
                        // directions become the matching d-pad buttons through
                        // GetVirtualGamepadDigitalButton, with 1u passed as in the digital-button
                        // step.
                        byte virtualGamepadKeyVK = 0;
                        switch (gpBtn)
                        {
                            case GamepadButton.BTN_TRACKPAD_1_UP:
                                virtualGamepadKeyVK = (byte)GetVirtualGamepadDigitalButton(GamepadButton.BTN_DPAD_UP, 1u);
                                break;
                            case GamepadButton.BTN_TRACKPAD_1_DOWN:
                                virtualGamepadKeyVK = (byte)GetVirtualGamepadDigitalButton(GamepadButton.BTN_DPAD_DOWN, 1u);
                                break;
                            case GamepadButton.BTN_TRACKPAD_1_LEFT:
                                virtualGamepadKeyVK = (byte)GetVirtualGamepadDigitalButton(GamepadButton.BTN_DPAD_LEFT, 1u);
                                break;
                            case GamepadButton.BTN_TRACKPAD_1_RIGHT:
                                virtualGamepadKeyVK = (byte)GetVirtualGamepadDigitalButton(GamepadButton.BTN_DPAD_RIGHT, 1u);
                                break;
                            case GamepadButton.BTN_TRACKPAD_2_CLICK:
                                // The trackpad 2 click is sent as a different virtual button on
                                // Steam Deck than on other Steam controllers.
                                virtualGamepadKeyVK = controllerType.IsSteamDeck() ? (byte)25 : (byte)9;
                                break;
                        }

                        // The click takes the TrackPad2Click global button. Each direction takes
                        // the one that GetVirtualGlobalAnalogEnum gives for it.
                        VirtualGlobalAnalogButton virtualGlobalButtonGamepadDirection = gpBtn == GamepadButton.BTN_TRACKPAD_2_CLICK ? 
                            virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexMask,
                            VirtualGlobalAnalogButtonEnum.TrackPad2Click, 30, true) 
                            : virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexMask, GetVirtualGlobalAnalogEnum(gpBtn),
                            30, true);
                        // A fresh condition is built for each trackpad button, with this physical
                        // button as condition 0. IsTiltMode is set to false explicitly here, which
                        // the stick direction conditions do not do.
                        MaskItemConditionCollection conditions = new MaskItemConditionCollection();
                        conditions[0].GamepadButton = gpBtn;
                        conditions[0].ControllerFamily = ControllerFamily.Gamepad;
                        conditions[0].IsTiltMode = false;
                        MaskItemConditionCompilerCollection conditionsCollection = new MaskItemConditionCompilerCollection(conditions);
                        List<MaskItemConditionCompiler> relevantConditionsCollection = conditionsCollection.GetRelevantItemsCollection().ToList();
                        // The condition collection can come back empty. In that case the virtual
                        // global button is not attached, and the press template is still
                        // requested.
                        if (relevantConditionsCollection.Count > 0)
                        {
                            relevantConditionsCollection[0].VirtualGlobalButton.SetVirtualGlobalButton(virtualGlobalButtonGamepadDirection);
                        }
                        List<ControllerTypeEnum> alwaysControllerTypes = new List<ControllerTypeEnum> { controllerType };
                        List<int> alwaysControllerIndexes = new List<int> { 1 << controllerIndex };
                        // The press carries the condition, this controller's type and bit, and the
                        // virtual key code chosen by the switch.
                        byte[] gamepadButtonToVirtualDigitalButtonTemplatePress = VirtualDigitalButtonPressTemplateWithMask(configDataAnalyzer,
                            ref relevantConditionsCollection, ref alwaysControllerTypes, ref alwaysControllerIndexes,
                            virtualGamepadKeyVK);
                        // The release is a one-byte array. The pair is added only when the press
                        // template is non-empty.
                        byte[] gamepadButtonToVirtualDigitalButtonTemplateRelease = new byte[1];

                        // A null or empty press skips this button without a trace, and the loop
                        // goes on to the next trackpad button.
                        if (gamepadButtonToVirtualDigitalButtonTemplatePress != null && gamepadButtonToVirtualDigitalButtonTemplatePress.Length != 0)
                        {
                            // The index is taken from the allocated button itself, so it is there
                            // even when no condition was returned to attach it to.
                            ushort virtualButtonIndexValue = (ushort)(virtualGlobalButtonGamepadDirection.VirtualGlobalButtonIndex + 1);

                            if (!isShiftMode)
                            {
                                templateComment = "";
                            }
                            else
                            {
                                templateComment = "";
                            }

                            if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref gamepadButtonToVirtualDigitalButtonTemplatePress,
                                ref gamepadButtonToVirtualDigitalButtonTemplateRelease, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                virtualButtonIndexValue, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlags, false,
                                templateComment + "(HwToVirtualGamepad)"))
                            {
                                Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                                return false;
                            }
                        }
                    }
                }
                // Right TrackPad convert
                bool convertRightTrackPad = false;
                {
                    // The right trackpad acts as an analog stick only when the current layer's
                    // trackpad 2 group is in analog mode and at least one of its directions passes
                    // the conversion check.
                    XBBindingDirectionalGroups.Touchpad2DirectionalGroup streamSettingsCurrentModeTouchpad2DirectionalGroup = modeIndex == 0 ? bindingCollection.Touchpad2DirectionalGroup
                        : bindingCollection.ShiftXBBindingCollections[modeIndex - 1].Touchpad2DirectionalGroup;
                    // The analog mode is read from the current layer, but the four directions
                    // checked are the main layer's trackpad 2 group. modeIndex is passed to each
                    // check.
                    if (streamSettingsCurrentModeTouchpad2DirectionalGroup.TouchpadAnalogMode)
                    {
                        if (TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad2DirectionalGroup.UpDirection, modeIndex)
                        || TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad2DirectionalGroup.DownDirection, modeIndex)
                        || TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad2DirectionalGroup.LeftDirection, modeIndex)
                        || TrackPadCheckConvertToVirtual(bindingCollection, bindingCollection.Touchpad2DirectionalGroup.RightDirection, modeIndex))
                        {
                            convertRightTrackPad = true;
                        }
                    }
                    if (convertRightTrackPad)
                    {
                        // Trackball friction is used only when it is switched on, set to 100 or
                        // less, and supported by this controller type. Without it, a plain stick
                        // release is used.
                        bool isTrackBallFrictionUsed = streamSettingsCurrentModeTouchpad2DirectionalGroup.IsTrackballFriction 
                            && streamSettingsCurrentModeTouchpad2DirectionalGroup.TrackballFriction <= 100 && controllerType.IsTrackballFrictionAvailiable();

                        // The global button is allocated only when the trackpad converts, so a
                        // layer without analog mode uses none for it.
                        VirtualGlobalAnalogButton virtualGlobalButtonVGamepad = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexMask,
                            VirtualGlobalAnalogButtonEnum.TrackPad2, 30, true);

                        // Unlike the sticks, this trace is written in every layer pass and is
                        // always labelled Main.
                        if (!string.IsNullOrEmpty(traceWriteTag))
                        {
                            Tracer.TraceWriteTag(traceWriteTag, $"    Virtual                           [Main   ]  " +
                                $"Virtual   -> Gamepad [{controllerType.GetLetter()} {controllerIndex}: RightTrackPad] " +
                                $"(VGB: {virtualGlobalButtonVGamepad.VirtualGlobalButtonIndex}) to {"Virtual RightStick"}");
                        }

                        // The target axes are fixed to the virtual right stick, whatever the right
                        // stick's own remap was.
                        byte globalDeflectionAxis_X = GetVarGlobalVirtualStickRelativeAxisByCommand(BelsaZo.REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs);
                        byte localDeflectionAxis_X = GetVarLocalVirtualStickRelativeAxisByCommand(BelsaZo.REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs);
                        byte globalDeflectionAxis_Y = GetVarGlobalVirtualStickRelativeAxisByCommand(BelsaZo.REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs);
                        byte localDeflectionAxis_Y = GetVarLocalVirtualStickRelativeAxisByCommand(BelsaZo.REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs);
                        // The right trackpad uses the default physical trackpad curve, not a curve
                        // from the profile.
                        JALRALIA_GAMEPAD_STICK_DEFLECTION deflectionStick = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                        XBUtils.SetPhysicalTrackPadCurveDeflectionDefault(ref deflectionStick);
                        List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPointsDS4AbsolutePress = PrepareDeflectionPointsForCompiler(ref deflectionStick, false);

                        // The source is m_get_right_finger, with slot argument 6 like the right
                        // stick and 100 and 100 where the sticks pass 0 and 0. Rotation comes from
                        // the main layer's trackpad 2 group, and the friction choice goes in last.
                        byte[] macro_Hw2VGamepad_VStickPressAbsoluteWithPointsDS4 = VirtualStickPress(configDataAnalyzer, controllerType, controllerIndexMask, 
                            REWASD_MACRO_COMMAND.m_get_right_finger, (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs, 
                            (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs,
                            globalDeflectionAxis_X, localDeflectionAxis_X, globalDeflectionAxis_Y, localDeflectionAxis_Y,
                        ref deflectionPointsDS4AbsolutePress, false, false, 6, (byte)modeIndex, 100, 100, true, bindingCollection.Touchpad2DirectionalGroup.Rotation, false, false, isTrackBallFrictionUsed);

                        // The trackball release also takes the controller type, the controller
                        // bit, the finger source and the current layer's trackpad 2 group, which
                        // the plain release does not.
                        byte[] macro_Hw2VGamepad_VStickReleaseLeftWithPointsDS4 = !isTrackBallFrictionUsed ?
                            VirtualStickRelease(configDataAnalyzer, (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs,
                            (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs,
                            globalDeflectionAxis_X, localDeflectionAxis_X, globalDeflectionAxis_Y, localDeflectionAxis_Y, 6) :
                            VirtualStickReleaseTrackball(configDataAnalyzer, controllerType, controllerIndexMask, REWASD_MACRO_COMMAND.m_get_right_finger, streamSettingsCurrentModeTouchpad2DirectionalGroup,
                            (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs,
                            (byte)REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs,
                            globalDeflectionAxis_X, localDeflectionAxis_X, globalDeflectionAxis_Y, localDeflectionAxis_Y, 6);

                        ushort virtualButtonIndexValue = (ushort)(virtualGlobalButtonVGamepad.VirtualGlobalButtonIndex + 1);

                        if (!isShiftMode)
                        {
                            templateComment = "";
                        }
                        else
                        {
                            templateComment = "";
                        }

                        // A failed add here returns false, as on the stick paths, so no touchpad,
                        // gyro or rumble macro is built.
                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref macro_Hw2VGamepad_VStickPressAbsoluteWithPointsDS4,
                            ref macro_Hw2VGamepad_VStickReleaseLeftWithPointsDS4, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                            virtualButtonIndexValue, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlags, false, 
                            templateComment + "(HwToVirtualGamepad)"))
                        {
                            Tracer.TraceWrite($"CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                            return false;
                        }
                    }
                }
            }
            #endregion
            // Touchpad, gyro and rumble macros are built only during the main-layer pass. Each one
            // covers every layer at once by walking the layers up to layerTotal.
            if (modeIndex == 0)
            {
                // The touchpad finger macros are built only for the two virtual types tested here,
                // and only for controllers with a Sony touchpad or an engine controller with a
                // touchpad.
                bool isDS4BTConvertedXB1BT = (controllerProfile.VirtualType == 24u || controllerProfile.VirtualType == 23u) &&
                    (controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsEngineControllerWithTouchpad());
                bool isSomethingMappedToDPAD = false;
                // This holds layer numbers from 0 to layerTotal - 1. It stays empty when every
                // layer maps the touchpad or when the layer check is skipped.
                List<int> sonyTouchpadUnmappedIndexes = new List<int>();
                // For other controllers or virtual types the layer check is skipped.
                // isSomethingMappedToDPAD then stays false, and no finger macro is built.
                if (isDS4BTConvertedXB1BT)
                {
                    // Layers whose touchpad is unmapped are collected by index and passed into the
                    // press macros. Layer 0 is checked as the main layer and the others as shift
                    // layers.
                    for (int j = 0; j < layerTotal; ++j)
                    {
                        // A layer whose touchpad is not unmapped counts as mapping something,
                        // which is what the finger macros need.
                        if (IsSonyTouchpadUnmapped(bindingCollection, j == 0 ? false : true, j))
                        {
                            sonyTouchpadUnmappedIndexes.Add(j);
                        }
                        else
                        {
                            isSomethingMappedToDPAD = true;
                        }
                    }
                }
                // The finger macros are added only when at least one layer still maps something to
                // the touchpad.
                if (isDS4BTConvertedXB1BT && isSomethingMappedToDPAD)
                {
                    // The press gets layerTotal, the controller bit, the unmapped layer list and
                    // the analyzer's Performance value. The release gets only the controller bit.
                    byte[] sonyPhysicalTouchpadToVirtualOneFinger = SonyPhysicalTouchpadToVirtualOneFingerPress(layerTotal, controllerIndexMask, sonyTouchpadUnmappedIndexes, configDataAnalyzer.Performance);
                    byte[] sonyPhysicalTouchpadToVirtualOneFingerEmpty = SonyPhysicalTouchpadToVirtualOneFingerRelease(controllerIndexMask);
                    // The last argument here is false, where the stick and trackpad allocations
                    // pass true. A null result is handled just below.
                    VirtualGlobalAnalogButton sonyPhysicalTouchVirtualGlobalButtonOneFinger = virtualGlobalButtons.
                        GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexMask, VirtualGlobalAnalogButtonEnum.PhysicalTouchOneFinger,
                        30, false);
                    // If no virtual global button can be allocated, the failure is traced and the
                    // one-finger macro is skipped. The two-finger macro is still attempted.
                    if (sonyPhysicalTouchVirtualGlobalButtonOneFinger == null)
                    {
                        Tracer.TraceWrite($"CompileGamepadHardwareToVirtualGamepad: map DS4/DualSense physical touchpad finger to virtual touchpad failed. " +
                            $"Gamepad [{controllerType.GetLetter()} {controllerIndex}: OneFinger]");
                    }
                    // Both null and IsValid are checked, but only a null result is traced. An
                    // invalid button skips the macro without a trace.
                    if (sonyPhysicalTouchVirtualGlobalButtonOneFinger != null && sonyPhysicalTouchVirtualGlobalButtonOneFinger.IsValid())
                    {
                        ushort virtualButtonIndexValue = (ushort)(sonyPhysicalTouchVirtualGlobalButtonOneFinger.VirtualGlobalButtonIndex + 1);
                        templateComment = "";
                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref sonyPhysicalTouchpadToVirtualOneFinger,
                            ref sonyPhysicalTouchpadToVirtualOneFingerEmpty, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                            virtualButtonIndexValue, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlags, false, 
                            templateComment + "(HwToVirtualGamepad)"))
                        {
                            // In this part a size error is traced and compilation carries on. It
                            // does not return false.
                            Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                        }
                    }

                    byte[] sonyPhysicalTouchpadToVirtualTwoFingers = SonyPhysicalTouchpadToVirtualTwoFingersPress(layerTotal, controllerIndexMask, sonyTouchpadUnmappedIndexes, configDataAnalyzer.Performance);
                    byte[] sonyPhysicalTouchpadToVirtualTwoFingersEmpty = SonyPhysicalTouchpadToVirtualTwoFingersRelease(controllerIndexMask);
                    VirtualGlobalAnalogButton sonyPhysicalTouchVirtualGlobalButtonTwoFingers = virtualGlobalButtons.
                        GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexMask, VirtualGlobalAnalogButtonEnum.PhysicalTouchTwoFingers,
                        30, false);
                    // A null two-finger allocation is traced on its own, whatever happened to the
                    // one-finger macro.
                    if (sonyPhysicalTouchVirtualGlobalButtonTwoFingers == null)
                    {
                        Tracer.TraceWrite($"CompileGamepadHardwareToVirtualGamepad: map DS4/DualSense physical touchpad fingers to virtual touchpad failed. " +
                            $"Gamepad [{controllerType.GetLetter()} {controllerIndex}: TwoFingers]");
                    }
                    if (sonyPhysicalTouchVirtualGlobalButtonTwoFingers != null && sonyPhysicalTouchVirtualGlobalButtonTwoFingers.IsValid())
                    {
                        ushort virtualButtonIndexValue = (ushort)(sonyPhysicalTouchVirtualGlobalButtonTwoFingers.VirtualGlobalButtonIndex + 1);
                        templateComment = "";
                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref sonyPhysicalTouchpadToVirtualTwoFingers,
                            ref sonyPhysicalTouchpadToVirtualTwoFingersEmpty, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                            virtualButtonIndexValue, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlags, false, 
                            templateComment + "(HwToVirtualGamepad)"))
                        {
                            Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                        }
                    }
                }

                // This is read once, for the gyro check below.
                bool isFlydigi = controllerType.IsFlydigi();
                if (controllerProfile.VirtualType == (uint)VirtualGamepadType.SonyDS4 ||
                    controllerProfile.VirtualType == (uint)VirtualGamepadType.SonyDS5 ||
                    controllerProfile.VirtualType == (uint)VirtualGamepadType.XboxOneBT ||
                    controllerProfile.VirtualType == (uint)VirtualGamepadType.XboxElite2BT)
                {
                    // Gyro forwarding applies only to the four virtual types listed, and only when
                    // the controller has gyro or accelerometer hardware or is a DS3. Flydigi
                    // controllers are always skipped.
                    if (controllerGyroOrAccelPresent || controllerType.IsSonyDS3())
                    {
                        if (!isFlydigi)
                        {
                            List<int> unmappedIndexes = new List<int>();
                            // Example: with layerTotal 3 and only layer 1 mapping the gyro,
                            // unmappedIndexes ends as {0, 2} and the macro is built.
                            bool isSomethingMappedToGyro = false;
                            // Unmapped gyro layers are collected by index. A single layer that
                            // maps the gyro is enough to build the macro.
                            for (int j = 0; j < layerTotal; ++j)
                            {
                                // Unlike the touchpad check, this test also receives the
                                // controller type and isAdvancedMappingFeatureUnlocked.
                                if (IsGyroAccelUnmapped(controllerType, bindingCollection, isAdvancedMappingFeatureUnlocked, j == 0 ? false : true, j))
                                {
                                    unmappedIndexes.Add(j);
                                }
                                else
                                {
                                    isSomethingMappedToGyro = true;
                                }
                            }
                            // For a DS3 the gyro macro is dropped unless the virtual type is DS4,
                            // even when a layer maps the gyro.
                            if (controllerType.IsSonyDS3() && controllerProfile.VirtualType != (uint)VirtualGamepadType.SonyDS4) // even if something is mapped on Gyro
                            {
                                isSomethingMappedToGyro = false;
                            }
                            if (isSomethingMappedToGyro) 
                            {
                                // The gyro macro is always filed under layer 0 with no virtual
                                // global button. Its release is a single byte.
                                byte[] macro_Hw2VGamepad_GPress = VirtualGyroPress(layerTotal, controllerIndexMask, unmappedIndexes, configDataAnalyzer.Performance);
                                // This release is a fixed one-byte array. The motor releases below
                                // are built by a helper instead.
                                byte[] macro_Hw2VGamepad_GEmpty = new byte[] { 4 };
                                templateComment = "";
                                // The layer is given as 0 rather than modeIndex, which is already
                                // 0 in this block. The value list starts with 0 where the stick
                                // macros pass a one-based global button index, and true goes where
                                // they pass false.
                                if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, 0, ref macro_Hw2VGamepad_GPress,
                                    ref macro_Hw2VGamepad_GEmpty, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                    0, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlags, true,
                                    templateComment + "(HwToVirtualGamepad)"))
                                {
                                    Tracer.TraceWrite("CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                                }
                            }
                        }
                    }
                }

                // Main-motor macros are built when the controller has a rumble motor, or when
                // IsAnyEngineController() holds even without one.
                if (controllerMotorRumbleMotorPresent || controllerType.IsAnyEngineController())
                {
                    // Without the advanced feature, changed main-motor vibration settings only
                    // raise needAdvancedMappingFeature. The vibration objects are then passed as
                    // null, so the macros are built without them.
                    if (!isAdvancedMappingFeatureUnlocked)
                    {
                        if (!bindingCollection.GamepadVibrationMainLeft.IsDefault() || !bindingCollection.GamepadVibrationMainRight.IsDefault())
                        {
                            // The flag is only ever raised here, never cleared, so a true from the
                            // caller or from an earlier pass remains.
                            needAdvancedMappingFeature = true;
                        }
                    }
                    // Each motor gets its own press and release pair. The left and right main
                    // motors use 54 and 55, and the left and right trigger motors use 56 and 57,
                    // in both the press and the release. The press and release of one motor must
                    // use the same value.
                    byte[] macro_Hw2VGamepad_VibrationMotorLeftPress = VirtualMotorPress(virtualGamepadType, controllerTriggerRumbleMotorPresent,
                        (ushort)(1 << (int)controllerIndex), 54, 84,
                        103, 104, configDataAnalyzer.Performance,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null
                        );
                    // Each release takes the same motor value as its press, a second value of its
                    // own from 80 to 83 where the presses use 84 to 87, and the same four
                    // vibration objects.
                    byte[] macro_Hw2VGamepad_VibrationMotorLeftEmpty = VirtualMotorRelease(virtualGamepadType, controllerTriggerRumbleMotorPresent,
                        (ushort)(1 << (int)controllerIndex), 54, 80,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null
                        );

                   // A motor macro is added only when both its press and its release were built. A
                   // null from either one skips that motor.
                   if (macro_Hw2VGamepad_VibrationMotorLeftPress != null && macro_Hw2VGamepad_VibrationMotorLeftEmpty != null)
                   {
                        templateComment = "";
                        // Motor macros are added with no global button, so 0 goes where the stick
                        // and trackpad macros put their one-based index.
                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref macro_Hw2VGamepad_VibrationMotorLeftPress,
                            ref macro_Hw2VGamepad_VibrationMotorLeftEmpty, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                            0, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlags, true, 
                            templateComment + "(HwToVirtualGamepad)"))
                        {
                            Tracer.TraceWrite($"CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                        }
                    }

                    // The right main motor repeats the left one with 55 and 85. It shares 103 and
                    // 104, the Performance value and all four vibration objects.
                    byte[] macro_Hw2VGamepad_VibrationMotorRightPress = VirtualMotorPress(virtualGamepadType, controllerTriggerRumbleMotorPresent,
                        (ushort)(1 << controllerIndex), 55, 85,
                        103, 104, configDataAnalyzer.Performance,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null
                        );
                    byte[] macro_Hw2VGamepad_VibrationMotorRightEmpty = VirtualMotorRelease(virtualGamepadType, controllerTriggerRumbleMotorPresent,
                        (ushort)(1 << (int)controllerIndex), 55, 81,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null
                        );

                    if (macro_Hw2VGamepad_VibrationMotorRightPress != null && macro_Hw2VGamepad_VibrationMotorRightEmpty != null)
                    {
                        templateComment = "";
                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref macro_Hw2VGamepad_VibrationMotorRightPress,
                            ref macro_Hw2VGamepad_VibrationMotorRightEmpty, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                            0, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlags, true,
                            templateComment + "(HwToVirtualGamepad)"))
                        {
                            Tracer.TraceWrite($"CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                        }
                    }
                }
                // Trigger rumble macros are also built for a virtual Xbox One BT gamepad when the
                // physical controller has no trigger motors.
                if (controllerTriggerRumbleMotorPresent || virtualGamepadType == VirtualGamepadType.XboxOneBT)
                {
                    if (!isAdvancedMappingFeatureUnlocked)
                    {
                        // Changed trigger vibration without the advanced feature only raises
                        // needAdvancedMappingFeature, as with the main motors.
                        if (!bindingCollection.GamepadVibrationTriggerLeft.IsDefault() || !bindingCollection.GamepadVibrationTriggerRight.IsDefault())
                        {
                            needAdvancedMappingFeature = true;
                        }
                    }
                    // controllerTriggerRumbleMotorPresent is passed through unchanged. For a
                    // virtual Xbox One BT target on a controller without trigger motors, the
                    // helper therefore receives false.
                    byte[] macro_Hw2VGamepad_VibrationTriggerLeftPress = VirtualMotorPress(virtualGamepadType, controllerTriggerRumbleMotorPresent,
                        (ushort)(1 << controllerIndex), 56, 86,
                        103, 104, configDataAnalyzer.Performance,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null
                        );
                    byte[] macro_Hw2VGamepad_VibrationTriggerLeftEmpty = VirtualMotorRelease(virtualGamepadType, controllerTriggerRumbleMotorPresent,
                        (ushort)(1 << controllerIndex), 56, 82,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null
                        );

                    if (macro_Hw2VGamepad_VibrationTriggerLeftPress != null && macro_Hw2VGamepad_VibrationTriggerLeftEmpty != null)
                    {
                        templateComment = "";
                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref macro_Hw2VGamepad_VibrationTriggerLeftPress,
                            ref macro_Hw2VGamepad_VibrationTriggerLeftEmpty, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                            0, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlags, true,
                            templateComment + "(HwToVirtualGamepad)"))
                        {
                            Tracer.TraceWrite($"CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                        }
                    }

                    byte[] macro_Hw2VGamepad_VibrationTriggerRightPress = VirtualMotorPress(virtualGamepadType, controllerTriggerRumbleMotorPresent,
                        (ushort)(1 << controllerIndex), 57, 87,
                        103, 104, configDataAnalyzer.Performance,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null
                        );
                    byte[] macro_Hw2VGamepad_VibrationTriggerRightEmpty = VirtualMotorRelease(virtualGamepadType, controllerTriggerRumbleMotorPresent,
                        (ushort)(1 << controllerIndex), 57, 83,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationMainRight : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerLeft : null,
                        isAdvancedMappingFeatureUnlocked ? bindingCollection.GamepadVibrationTriggerRight : null
                        );

                    if (macro_Hw2VGamepad_VibrationTriggerRightPress != null && macro_Hw2VGamepad_VibrationTriggerRightEmpty != null)
                    {
                        templateComment = "";
                        if (!AddHwMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref macro_Hw2VGamepad_VibrationTriggerRightPress,
                            ref macro_Hw2VGamepad_VibrationTriggerRightEmpty, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                            0, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlags, true, 
                            templateComment + "(HwToVirtualGamepad)"))
                        {
                            Tracer.TraceWrite($"CompileGamepadHardwareToVirtualGamepad: TotalMacroSizeError!");
                        }
                    }
                }
            }
            // This point is reached even when a touchpad, gyro or rumble macro did not fit,
            // because those failures are only traced.
            return true;
        }
    }
}
