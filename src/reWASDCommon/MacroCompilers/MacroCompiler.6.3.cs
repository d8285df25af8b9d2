/*
 * Compiles one shift layer of a controller profile into driver macros, walking the button
 * descriptions in fixed order and sending each bound button down one path: recompiling from the
 * main-layer binding, analog-to-mouse, a whole-group virtual stick, flick stick or virtual
 * touchpad macro, a per-direction virtual-direction macro, or the generic CompileGamepadBinding.
 * InheritGroupMappingsToShift runs first, and the combined two-pad virtual touchpad follows the
 * loop. Emitted macros go into the shared list, counters, virtual global button table and feature
 * flags passed by ref. Failures from checked calls or the 2048-macro limit return false at once,
 * undoing nothing.
 */
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Enums;
using System.Collections.Generic;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Compiles one alternate layer (shiftIndex) of the profile into driver macros. Layer
        /// numbers passed on are shiftIndex + 1, so shift index 0 is emitted as layer 1. Returns
        /// false as soon as any step fails, and the caller then drops the whole slot. The ref
        /// counters, lists and feature flags are shared with the other layers' compilation and
        /// build up across calls.
        /// </summary>
        private static bool CompileGamepadShift(
          byte controllerIndex,
          ulong id,
          ControllerTypeEnum controllerType,
          ref REWASD_CONTROLLER_PROFILE controllerProfile,
          MainXBBindingCollection bindingCollection,
          MacroCompiler.ConfigDataAnalyzer configDataAnalyzer,
          ref uint currentVirtualGlobalButtonIndex,
          ref MacroCompiler.VirtualGlobalButtons virtualGlobalButtons,
          ref uint macroCounter,
          int shiftIndex,
          ref bool needMacroFeature,
          ref bool needRapidFireFeature,
          ref bool needAdvancedMappingFeature,
          ref uint totalMacroSizeError,
          ref List<byte[]> slotMacroList,
          ref uint currentMacroIndex,
          ref bool isCheatsExist,
          LicenseData licenseData,
          bool controllerAnalogTriggersPresent,
          bool controllerTriggerRumbleMotorPresent,
          bool controllerGyroPresent,
          bool joyconPair,
          ref MacroInfo macroInfo,
          bool isClone,
          string traceWriteTag)
        {
            // Bit mask of this controller within a 16-bit field, for example index 3 gives 0x0008.
            // An index of 16 or more shifts past the ushort and truncates to 0.
            ushort controllerBit = (ushort)(1 << (int)controllerIndex);
            // Tilt mode changes how gyro directions map to virtual global buttons, to button
            // indices and to specFlag throughout this method.
            bool isTiltMode = bindingCollection.GyroTiltDirectionalGroup.IsTiltMode;
            // Native mode for the additional stick applies only to Flydigi Apex 2. It is passed
            // into the stick compilers and excludes the additional stick from the virtual-stick
            // branch below.
            bool apexNative = controllerType.IsFlydigiApex2() && bindingCollection.AdditionalStickDirectionalGroup.IsNativeMode;
            // These flags ensure that a whole group (stick, gyro or touchpad) is emitted once per
            // layer, even though each of its directions appears as a separate button in the loop.
            bool leftStickCompiled = false;
            // Like the other per-group flags, it lives only for this call, so each layer compiles
            // its own right-stick group macro. It is also handed by ref to the flick-stick
            // compiler for the right stick, which can set it. The flick-stick branch itself is
            // gated by the main group's FlickStickCompiled, not by this flag.
            bool rightStickCompiled = false;
            // Guards the additional-stick virtual-stick macro. It is passed by ref to the
            // additional-stick flick-stick compile in the same way as the right-stick flag.
            bool additionalStickCompiled = false;
            // Read and set only by the gyro/tilt virtual-stick branch. The gyro virtual-mouse
            // branch has its own flag, gyroMouseCompiled, so the two outputs are tracked apart on
            // the same layer.
            bool gyroTiltStickCompiled = false;
            // Set only after the gyro virtual-mouse macro has been added. While it is false, every
            // further gyro direction mapped to mouse re-enters that block.
            bool gyroMouseCompiled = false;
            // Shared by the three first-pad paths: virtual mouse, virtual stick or flick stick,
            // and virtual touchpad. Once any of them leaves it true, the others skip the first pad
            // on this layer. The exception is a flick-stick binding, which overwrites it with the
            // main group's FlickStickCompiled value before testing it.
            bool touchpad1Compiled = false;
            // The second-pad counterpart, used in the same way by the same three paths for the
            // second pad.
            bool touchpad2Compiled = false;
            // Sets this controller's bit in profile variable 31 and keeps the other controllers'
            // bits through the OR. It is set for every Flydigi controller, and for any controller
            // when the registry value Config\IsGyroYawDefault is 1.
            if (RegistryHelper.GetValue("Config", "IsGyroYawDefault", 0) == 1 || controllerType.IsFlydigi())
                controllerProfile.ProfileVariables[31] |= 1 << (int)controllerIndex;
            // Counters are reset to -1, the "no macro" marker, before this layer is compiled, so a
            // value left from an earlier compile is never taken as current.
            bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroupMacroCounter = -1;
            // All six counters are written on this layer's shift collection only. The main
            // collection's counters, which the touchpad inheritance checks after the loop read,
            // are left as they are.
            bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroupMacroCounter = -1;
            bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroupMacroCounter = -1;
            // Within this method, only the gyro counter is written again, in the gyro
            // virtual-mouse branch. It takes the macroCounter value current just before that macro
            // is handed to AddCustomMacrosToList.
            bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroupMacroCounter = -1;
            bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftTouchpadDirectionalGroupMacroCounter = -1;
            bindingCollection.ShiftXBBindingCollections[shiftIndex].RightTouchpadDirectionalGroupMacroCounter = -1;
            // Inherited group mappings must be compiled before the per-button loop. Later branches
            // test the main collection's group macro counters and FlickStickCompiled flags, which
            // this step and the main-layer pass may have set.
            if (!InheritGroupMappingsToShift(controllerIndex, controllerType, ref controllerProfile, bindingCollection, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref macroCounter, shiftIndex, ref needAdvancedMappingFeature, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, licenseData, controllerGyroPresent, traceWriteTag))
            {
                // The trace text names CompileConfigToControllerProfileSlot rather than this
                // method. Nothing that the inheritance step may already have added to the shared
                // lists and counters is undone before returning.
                Tracer.TraceWrite("CompileConfigToControllerProfileSlot: InheritGroupMappingsToShift return false!", false);
                return false;
            }
            // Bindings are visited in the fixed order of GAMEPAD_BUTTON_DESCRIPTIONS. Group macros
            // are emitted by the first direction of a group that is reached, so this order decides
            // which direction's FeatureFlags a group macro carries.
            foreach (GamepadButtonDescription gamepadButtonDescription in GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS)
            {
                // The binding is looked up in this layer's shift collection. The main collection
                // is read for the same button only in the inheritance branch below.
                XBBinding bindingForGamepadButton = bindingCollection.ShiftXBBindingCollections[shiftIndex].TryGetValue(gamepadButtonDescription.Button);
                // Null means the button has no binding on this layer. SkipAnalyzeGamepadButton
                // removes buttons the hardware or current mode cannot produce, such as triggers,
                // gyro or Joy-Con pair cases.
                if (bindingForGamepadButton != null && !SkipAnalyzeGamepadButton(bindingForGamepadButton.GamepadButton, controllerIndex, controllerType, controllerAnalogTriggersPresent, controllerGyroPresent, isTiltMode, joyconPair, isClone))
                {
                    // Once a paid rapid-fire need has been recorded for any layer, these checks
                    // are skipped. The toggle check runs after the turbo check, so when a binding
                    // has both flags, the toggle result is the one that remains.
                    if (!licenseData.IsTurboFeatureUnlocked && !needRapidFireFeature)
                    {
                        // Inside this block the turbo license is already known to be locked, so a
                        // turbo flag always records the need as true.
                        if (bindingForGamepadButton.IsAnyCompilerTurboFlagPresent)
                            needRapidFireFeature = !licenseData.IsTurboFeatureUnlocked;
                        // Example: turbo locked, toggle unlocked, and a binding with both flags.
                        // The turbo test sets the need to true, then this test sets it back to
                        // false, so the next binding is checked again.
                        if (bindingForGamepadButton.IsAnyCompilerToggleFlagPresent)
                            needRapidFireFeature = !licenseData.IsToggleFeatureUnlocked;
                    }
                    // Starts false for every binding and is passed by ref to
                    // ReCompileGamepadShift, which may set it.
                    bool recompiled = false;
                    // Only a shift binding with no virtual mapping of its own, no rumble and no
                    // remap or unmap can inherit from the main layer. Anything else is compiled
                    // from the shift binding itself in the branches below.
                    if (!bindingForGamepadButton.IsAnyActivatorVirtualMappingPresent && !bindingForGamepadButton.SingleActivator.IsRumble && !bindingForGamepadButton.IsRemapedOrUnmapped)
                    {
                        // When the outer condition holds, the else-if chain below, including
                        // CompileGamepadBinding, is skipped for this button. So if the main layer
                        // has no binding here, neither mainMacroCompiled nor forceRecompile holds,
                        // or skipRecompile is set, this layer emits nothing for the button. Only
                        // its macro info is gathered.
                        XBBinding mainBinding = bindingCollection.TryGetValue(gamepadButtonDescription.Button);
                        if (mainBinding != null)
                        {
                            // Both start false for each button. A button outside the stick,
                            // additional-stick and gyro groups never changes them, so for it only
                            // mainMacroCompiled decides.
                            bool forceRecompile = false;
                            bool skipRecompile = false;
                            // This case applies when the main layer feeds this stick into a
                            // virtual stick and the shift layer does not. The shift layer then
                            // needs its own macro if it adds any virtual direction mapping.
                            // Otherwise only a change in diagonal mode decides the outcome: main
                            // diagonal with shift non-diagonal skips, and the reverse forces a
                            // recompile.
                            if (gamepadButtonDescription.Button.IsLeftStickDirection() && (bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualRightStick) && !bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToVirtualRightStick)
                            {
                                // Example: the main left stick feeds a virtual stick, the shift
                                // left stick does not, and the shift group maps any direction
                                // virtually. forceRecompile is then set and the diagonal
                                // comparison is not made at all.
                                if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsAnyDirectionVirtualMappingPresent)
                                    forceRecompile = true;
                                else
                                {
                                    bool mainDiagonal = bindingCollection.LeftStickDirectionalGroup.IsDiagonalDirections;
                                    bool shiftDiagonal = bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsDiagonalDirections;
                                    // On SNES controllers, diagonal mode is ignored on both
                                    // layers, so only the virtual-mapping test can force a
                                    // recompile.
                                    if (controllerType.IsSNES())
                                    {
                                        mainDiagonal = false;
                                        shiftDiagonal = false;
                                    }
                                    // Example: main diagonal with shift not diagonal sets
                                    // skipRecompile, which blocks the recompile even when
                                    // mainMacroCompiled is true. Equal modes set neither flag and
                                    // leave the decision to mainMacroCompiled.
                                    if (mainDiagonal && !shiftDiagonal)
                                        skipRecompile = true;
                                    if (!mainDiagonal && shiftDiagonal)
                                        forceRecompile = true;
                                }
                            }
                            // Same rule as for the left stick, applied to right-stick directions
                            // with the main and shift right-stick groups. It includes the override
                            // that clears both diagonal flags on IsSNES types.
                            if (gamepadButtonDescription.Button.IsRightStickDirection() && (bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualRightStick) && !bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToVirtualRightStick)
                            {
                                if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsAnyDirectionVirtualMappingPresent)
                                    forceRecompile = true;
                                else
                                {
                                    bool mainDiagonal = bindingCollection.RightStickDirectionalGroup.IsDiagonalDirections;
                                    bool shiftDiagonal = bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsDiagonalDirections;
                                    if (controllerType.IsSNES())
                                    {
                                        mainDiagonal = false;
                                        shiftDiagonal = false;
                                    }
                                    if (mainDiagonal && !shiftDiagonal)
                                        skipRecompile = true;
                                    if (!mainDiagonal && shiftDiagonal)
                                        forceRecompile = true;
                                }
                            }
                            // The additional stick is considered only on Flydigi controllers.
                            // Unlike the left and right sticks, it has no SNES override.
                            if (controllerType.IsFlydigi() && gamepadButtonDescription.Button.IsAdditionalStickDirection() && (bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualRightStick) && !bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToVirtualRightStick)
                            {
                                // As for the two main sticks, any virtual direction mapping on the
                                // shift group forces a recompile before diagonal modes are
                                // compared.
                                if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsAnyDirectionVirtualMappingPresent)
                                    forceRecompile = true;
                                else
                                {
                                    bool mainDiagonal = bindingCollection.AdditionalStickDirectionalGroup.IsDiagonalDirections;
                                    bool shiftDiagonal = bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsDiagonalDirections;
                                    if (mainDiagonal && !shiftDiagonal)
                                        skipRecompile = true;
                                    if (!mainDiagonal && shiftDiagonal)
                                        forceRecompile = true;
                                }
                            }
                            // For gyro and tilt there is no diagonal rule. A recompile is forced
                            // only when the main layer maps to a virtual stick and the shift layer
                            // has virtual directions but no virtual-stick binding of its own.
                            if (gamepadButtonDescription.Button.IsGyroTiltDirection() && (bindingCollection.GyroTiltDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.GyroTiltDirectionalGroup.IsBoundToVirtualRightStick) && bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsAnyDirectionVirtualMappingPresent && !bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsBoundToVirtualRightStick)
                                forceRecompile = true;
                            // Operator precedence matters here: each && pair binds before the ||.
                            // The main binding counts as compiled if it got a press, start or
                            // release macro together with a virtual, auto-mapped or rumble
                            // activator, or if it got a zero-rumble macro together with a virtual
                            // or rumble activator. A counter of -1 means no macro was emitted.
                            bool mainMacroCompiled = (mainBinding.MacroCompilerButtonBinding.MacroCounter != -1 || mainBinding.MacroCompilerButtonBinding.MacroCounterStartActivator != -1 || mainBinding.MacroCompilerButtonBinding.MacroCounterReleaseActivator != -1) && (mainBinding.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer || mainBinding.SingleActivator.AutoMapFlagForCompiler || mainBinding.SingleActivator.IsRumble) || mainBinding.MacroCompilerButtonBinding.ZeroRumbleCounter != -1 && (mainBinding.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer || mainBinding.SingleActivator.IsRumble);
                            // skipRecompile wins over both mainMacroCompiled and forceRecompile. A
                            // main-layer diagonal stick that the shift layer does not make
                            // diagonal is never recompiled here. ReCompileGamepadShift sets
                            // recompiled, which later stops the same binding from also going
                            // through CompileGamepadBinding.
                            if ((mainMacroCompiled || forceRecompile) && !skipRecompile && !ReCompileGamepadShift(ref bindingForGamepadButton, ref mainBinding, ref recompiled, controllerIndex, id, controllerType, ref controllerProfile, bindingCollection, configDataAnalyzer, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref macroCounter, shiftIndex, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isCheatsExist, licenseData, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, traceWriteTag))
                            {
                                // A failed recompile fails the whole layer. The button's macro
                                // info is not gathered, because the return comes first.
                                Tracer.TraceWrite("CompileConfigToControllerProfileSlot: ReCompileGamepadShift return false", false);
                                return false;
                            }
                        }
                    }
                    else if ((bindingForGamepadButton.IsStickDirection || bindingForGamepadButton.IsAnyGyroTiltDirection || (bindingForGamepadButton.IsPhysicalTrackPad1Direction && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.TouchpadAnalogMode || bindingForGamepadButton.IsPhysicalTrackPad2Direction && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.TouchpadAnalogMode)) && KeyScanCodeV2.IsMappedKeyByteMouseAnalog(bindingForGamepadButton.SingleActivator.MappedKeyBytes))
                    {
                        // Gyro (not tilt) bound to an inverted mouse compiles one custom
                        // virtual-mouse macro for the whole gyro group instead of one macro per
                        // direction.
                        if (bindingForGamepadButton.GamepadButton.IsGyroTiltDirection() && !isTiltMode && bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsBoundToAnyInvertedMouse)
                        {
                            // Only the first gyro direction that reaches this point builds the
                            // macro. Later gyro directions of this layer skip the block once
                            // gyroMouseCompiled is set.
                            if (!gyroMouseCompiled)
                            {
                                // Sensitivity, smoothing, per-axis settings and the left/up
                                // mappings are all read from the shift gyro group. The main gyro
                                // group is used only as the second source for deflection points.
                                XBBindingDirectionalGroups.GyroTiltDirectionalGroup directionalGroup = bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup;
                                // The blank deflection is filled by ref inside
                                // PrepareDirectionalGroupDeflectionShift but is not passed to
                                // GyroVirtualMouse. Only the returned point list goes on.
                                JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                byte sensitivityX = (byte)directionalGroup.GlobalMouseSensitivity;
                                byte sensitivityY = (byte)directionalGroup.GlobalMouseSensitivity;
                                // Smoothing is taken from the group whether or not the global
                                // sensitivity is used.
                                byte smoothing = (byte)directionalGroup.MouseSmoothing;
                                // Deflection points are built from the shift group with the main
                                // group passed as the second source. The call can set
                                // needAdvancedMappingFeature when the license lacks it.
                                List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPointList = PrepareDirectionalGroupDeflectionShift(controllerType, directionalGroup, bindingCollection.GyroTiltDirectionalGroup, ref deflection, licenseData, ref needAdvancedMappingFeature, true, false, false);
                                // Per-axis sensitivities replace the single global value only when
                                // the group opts out of the global setting.
                                if (!directionalGroup.IsUseGlobalMouseSensitivity)
                                {
                                    sensitivityX = (byte)directionalGroup.MouseSensitivity;
                                    sensitivityY = (byte)directionalGroup.MouseSensitivityY;
                                }
                                // Both stay false when neither special mapping matches, and
                                // GyroVirtualMouse then gets false for both axes.
                                bool leftRelative = false;
                                bool upRelative = false;
                                // A left direction mapped to mouse-right, or an up direction
                                // mapped to mouse-up, selects relative orientation for that axis.
                                if (directionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.MouseXRight)
                                    leftRelative = true;
                                if (directionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.MouseYUp)
                                    upRelative = true;
                                // The release side is a single-byte buffer, so only the press
                                // bytes decide whether a macro is added.
                                byte[] pressBytes = GyroVirtualMouse(controllerBit, ref deflectionPointList, leftRelative, upRelative, sensitivityX, sensitivityY, smoothing, (byte)(shiftIndex + 1));
                                byte[] releaseBytes = new byte[1];
                                if (pressBytes != null && releaseBytes != null)
                                {
                                    // Trace text is built only when a trace tag is given.
                                    // Otherwise the tag stays empty and the macro is added without
                                    // a label.
                                    string tag = "";
                                    if (!string.IsNullOrEmpty(traceWriteTag))
                                    {
                                        // Trace text shows the layer as shiftIndex + 1, the same
                                        // number passed to the macro builders, so shift index 0
                                        // appears as Shift 1.
                                        string activatorInfo = string.Format("    Activator                         [Shift {0}]  ", shiftIndex + 1);
                                        // The gyro source label is fixed text, not produced by
                                        // GetGamepadButtonDescriptionForTrace as in the
                                        // per-direction paths.
                                        tag = string.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + "Gyro]  ";
                                        activatorInfo += tag;
                                        string mappingInfo = "Mapping" + "   -> " + "Single:" + " Virtual Mouse";
                                        Tracer.TraceWriteTag(traceWriteTag, activatorInfo, false);
                                        Tracer.TraceWriteTag(traceWriteTag, "                                                 " + mappingInfo, false);
                                    }
                                    // macroCounter is stored before AddCustomMacrosToList, which
                                    // takes it by ref, so the group counter holds the value the
                                    // counter had when this macro was handed over. If the add
                                    // fails, the value stays in place, but the method then returns
                                    // false.
                                    bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroupMacroCounter = (int)macroCounter;
                                    // Event ids are the virtual global button index plus one, for
                                    // example index 0 gives event 1. Asking with the layer number
                                    // reserves or reuses a button per controller and layer.
                                    ushort eventId = (ushort)(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerBit, VirtualGlobalAnalogButtonEnum.Gyro, (byte)(shiftIndex + 1), true).VirtualGlobalButtonIndex + 1U);
                                    // A binding with no feature flags is tagged with 32, the same
                                    // default used in every branch here.
                                    uint featureFlags = bindingForGamepadButton.FeatureFlags != 0U ? bindingForGamepadButton.FeatureFlags : 32U;
                                    // The gyro macro is added with a specFlag of 0. 178 sits in
                                    // the same argument position in every AddCustomMacrosToList
                                    // call in this method, and the run of zeros before it is
                                    // identical across those calls.
                                    if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, shiftIndex + 1, ref pressBytes, ref releaseBytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, eventId, 0, 0, 0, 0, 0, 0, 0, 178, 0, 0, featureFlags, false, tag))
                                    {
                                        // Every false from the add is traced as a size error and
                                        // fails the layer.
                                        Tracer.TraceWrite("CompileGamepadShift: TotalMacroSizeError!", false);
                                        return false;
                                    }
                                    // If GyroVirtualMouse returns null, this flag stays false, and
                                    // the next gyro direction mapped to mouse tries to build the
                                    // macro again.
                                    gyroMouseCompiled = true;
                                }
                            }
                        }
                        else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnalogModeVirtualMouseAllowed(controllerType) && bindingForGamepadButton.GamepadButton.IsPhysicalTrackPad1Direction() && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToAnyInvertedMouse)
                        {
                            // The pad-allowed test runs with this controller type first. A
                            // first-pad direction on a type where virtual mouse is not allowed
                            // goes on to the second-pad test and then to the generic mouse block,
                            // which prepares no points for touchpads.
                            if (!touchpad1Compiled)
                            {
                                // Unlike the gyro block, this branch does not read left/up
                                // mappings itself. The group, its sensitivities and the main-layer
                                // rotation go to CompileTrackPadToVirtualMouse.
                                XBBindingDirectionalGroups.BaseTouchpadDirectionalGroup directionalGroup = bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup;
                                // As in the gyro block, the deflection is a scratch value for the
                                // preparation call and is not passed on.
                                JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                byte sensitivityX = (byte)directionalGroup.GlobalMouseSensitivity;
                                byte sensitivityY = (byte)directionalGroup.GlobalMouseSensitivity;
                                byte smoothing = (byte)directionalGroup.MouseSmoothing;
                                // The fifth flag is false for touchpads, where the gyro and stick
                                // mouse paths pass true.
                                List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPointList = PrepareDirectionalGroupDeflectionShift(controllerType, directionalGroup, bindingCollection.Touchpad1DirectionalGroup, ref deflection, licenseData, ref needAdvancedMappingFeature, false, false, false);
                                if (!directionalGroup.IsUseGlobalMouseSensitivity)
                                {
                                    sensitivityX = (byte)directionalGroup.MouseSensitivity;
                                    sensitivityY = (byte)directionalGroup.MouseSensitivityY;
                                }
                                // Rotation comes from the main-layer touchpad group, not the shift
                                // group, so both layers share one orientation.
                                if (!CompileTrackPadToVirtualMouse(controllerIndex, controllerType, ref controllerProfile, directionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref deflectionPointList, shiftIndex + 1, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref touchpad1Compiled, sensitivityX, sensitivityY, smoothing, traceWriteTag, bindingCollection.Touchpad1DirectionalGroup.Rotation))
                                {
                                    Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileTrackPadToVirtualMouse return false!", false);
                                    // touchpad1Compiled is passed by ref into
                                    // CompileTrackPadToVirtualMouse. This branch does not set it
                                    // itself, so whether later first-pad directions skip the block
                                    // depends on that call.
                                    return false;
                                }
                            }
                        }
                        else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnalogModeVirtualMouseAllowed(controllerType) && bindingForGamepadButton.GamepadButton.IsPhysicalTrackPad2Direction() && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToAnyInvertedMouse)
                        {
                            // Mirrors the first-pad block, using the second pad's shift and main
                            // groups, its main-layer rotation and touchpad2Compiled.
                            if (!touchpad2Compiled)
                            {
                                XBBindingDirectionalGroups.BaseTouchpadDirectionalGroup directionalGroup = bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup;
                                JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                byte sensitivityX = (byte)directionalGroup.GlobalMouseSensitivity;
                                byte sensitivityY = (byte)directionalGroup.GlobalMouseSensitivity;
                                byte smoothing = (byte)directionalGroup.MouseSmoothing;
                                List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPointList = PrepareDirectionalGroupDeflectionShift(controllerType, directionalGroup, bindingCollection.Touchpad2DirectionalGroup, ref deflection, licenseData, ref needAdvancedMappingFeature, false, false, false);
                                if (!directionalGroup.IsUseGlobalMouseSensitivity)
                                {
                                    sensitivityX = (byte)directionalGroup.MouseSensitivity;
                                    sensitivityY = (byte)directionalGroup.MouseSensitivityY;
                                }
                                // The second pad's rotation also comes from its main-layer group,
                                // not from the shift group.
                                if (!CompileTrackPadToVirtualMouse(controllerIndex, controllerType, ref controllerProfile, directionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref deflectionPointList, shiftIndex + 1, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref touchpad2Compiled, sensitivityX, sensitivityY, smoothing, traceWriteTag, bindingCollection.Touchpad2DirectionalGroup.Rotation))
                                {
                                    Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileTrackPadToVirtualMouse return false!", false);
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            // The collection-wide mouse sensitivity is only a fallback. It is
                            // replaced below whenever the button belongs to a stick or gyro group.
                            byte deflectionValue = (byte)bindingCollection.MouseSensitivity;
                            // The deflection is a scratch value filled by ref in the preparation
                            // calls below. CompileStickMouse receives only the point list.
                            JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                            // Starts empty and stays empty for a direction outside the stick and
                            // gyro groups, such as a touchpad direction in analog mode.
                            // CompileStickMouse then gets no points.
                            List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> mouseDeflectionPointList = new List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                            // Rotation stays 0 for gyro and touchpad sources, because only the
                            // stick branches assign it. Each stick takes its rotation from the
                            // main-layer group.
                            short rotation = 0;
                            // In each group test below, points and sensitivity come from the shift
                            // group, while rotation and elliptic zoning come from the main group.
                            if (bindingForGamepadButton.GamepadButton.IsLeftStickDirection())
                            {
                                rotation = bindingCollection.LeftStickDirectionalGroup.Rotation;
                                // Elliptic zoning from the main-layer group affects only Y-axis
                                // directions.
                                bool ellipticYAxis = bindingForGamepadButton.GamepadButton.IsLeftStickDirectionYAxis() && bindingCollection.LeftStickDirectionalGroup.IsEllipticZoning;
                                // The shift group is always the first source and the main group
                                // the second. The same order is used in every
                                // PrepareDirectionalGroupDeflectionShift call in this method.
                                mouseDeflectionPointList = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup, bindingCollection.LeftStickDirectionalGroup, ref deflection, licenseData, ref needAdvancedMappingFeature, true, ellipticYAxis, false);
                                if (!bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity)
                                {
                                    // Example: MouseSensitivity 40 and MouseSensitivityY 60 with a
                                    // Y-axis mouse mapping. deflectionValue becomes 40, then 60.
                                    // An X-axis mapping keeps 40.
                                    deflectionValue = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.MouseSensitivity;
                                    // A mapped Y-axis mouse output uses the Y sensitivity, and any
                                    // other axis uses the X value.
                                    if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(bindingForGamepadButton.SingleActivator.MappedKeyBytes))
                                        deflectionValue = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.MouseSensitivityY;
                                }
                                else
                                    deflectionValue = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.GlobalMouseSensitivity;
                            }
                            // Same steps as the left stick, for right-stick directions with the
                            // right-stick groups.
                            if (bindingForGamepadButton.GamepadButton.IsRightStickDirection())
                            {
                                rotation = bindingCollection.RightStickDirectionalGroup.Rotation;
                                bool ellipticYAxis = bindingForGamepadButton.GamepadButton.IsRightStickDirectionYAxis() && bindingCollection.RightStickDirectionalGroup.IsEllipticZoning;
                                mouseDeflectionPointList = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup, bindingCollection.RightStickDirectionalGroup, ref deflection, licenseData, ref needAdvancedMappingFeature, true, ellipticYAxis, false);
                                if (!bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsUseGlobalMouseSensitivity)
                                {
                                    deflectionValue = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.MouseSensitivity;
                                    if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(bindingForGamepadButton.SingleActivator.MappedKeyBytes))
                                        deflectionValue = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.MouseSensitivityY;
                                }
                                else
                                    deflectionValue = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.GlobalMouseSensitivity;
                            }
                            // The additional stick is compiled as mouse output only on Flydigi
                            // controllers. On other types its directions keep the fallback
                            // sensitivity and an empty point list.
                            if (controllerType.IsFlydigi() && bindingForGamepadButton.GamepadButton.IsAdditionalStickDirection())
                            {
                                rotation = bindingCollection.AdditionalStickDirectionalGroup.Rotation;
                                bool ellipticYAxis = bindingForGamepadButton.GamepadButton.IsAdditionalStickDirectionYAxis() && bindingCollection.AdditionalStickDirectionalGroup.IsEllipticZoning;
                                mouseDeflectionPointList = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup, bindingCollection.AdditionalStickDirectionalGroup, ref deflection, licenseData, ref needAdvancedMappingFeature, true, ellipticYAxis, false);
                                if (!bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsUseGlobalMouseSensitivity)
                                {
                                    deflectionValue = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.MouseSensitivity;
                                    if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(bindingForGamepadButton.SingleActivator.MappedKeyBytes))
                                        deflectionValue = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.MouseSensitivityY;
                                }
                                else
                                    deflectionValue = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.GlobalMouseSensitivity;
                            }
                            // Gyro and tilt directions get points and sensitivity here, but
                            // rotation stays 0 and no elliptic-zoning flag is passed.
                            if (bindingForGamepadButton.GamepadButton.IsAnyGyroTiltDirection())
                            {
                                mouseDeflectionPointList = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup, bindingCollection.GyroTiltDirectionalGroup, ref deflection, licenseData, ref needAdvancedMappingFeature, true, false, false);
                                if (!bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsUseGlobalMouseSensitivity)
                                {
                                    deflectionValue = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.MouseSensitivity;
                                    if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(bindingForGamepadButton.SingleActivator.MappedKeyBytes))
                                        deflectionValue = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.MouseSensitivityY;
                                }
                                else
                                    deflectionValue = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.GlobalMouseSensitivity;
                            }
                            // Both strings stay empty without a trace tag and are still passed on:
                            // activatorInfo to CompileStickMouse and tag to AddMacrosToList.
                            string activatorInfo = "";
                            string tag = "";
                            if (!string.IsNullOrEmpty(traceWriteTag))
                            {
                                activatorInfo = string.Format("    Activator                         [Shift {0}]  ", shiftIndex + 1);
                                // The button label comes from GetGamepadButtonDescriptionForTrace
                                // with the controller type and tilt mode, whereas the whole-group
                                // branches write fixed labels.
                                tag = string.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + GetGamepadButtonDescriptionForTrace(bindingForGamepadButton.GamepadButton, controllerType, isTiltMode) + "]  ";
                                activatorInfo += tag;
                            }
                            // A macro is added only when CompileStickMouse succeeds and leaves
                            // press bytes. A false result here just skips the button and does not
                            // fail the layer.
                            if (bindingForGamepadButton.MacroCompilerButtonBinding.CompileStickMouse(controllerBit, isTiltMode, ref mouseDeflectionPointList, apexNative, deflectionValue, (byte)bindingCollection.WheelDeflection, traceWriteTag, activatorInfo, REWASD_CURVE_TYPE.XBEliteCurveLinear, (byte)(shiftIndex + 1), rotation) && bindingForGamepadButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                            {
                                // 2048 is the macro limit per profile. Reaching it fails the whole
                                // compile instead of dropping macros silently.
                                if (macroCounter >= 2048U)
                                {
                                    // This limit check runs after CompileStickMouse has built the
                                    // bytes, so reaching the limit fails the layer with the
                                    // binding already compiled.
                                    Tracer.TraceWrite("CompileGamepadShift: macro counter >= REWASD_MAX_MACROS", false);
                                    return false;
                                }
                                // Buttons that have no valid index for this controller type and
                                // mode compile without error but emit nothing.
                                if (IsGamepadButtonValid(bindingForGamepadButton.GamepadButton, controllerType, isTiltMode))
                                {
                                    // Apart from the event arrays and feature flags, specFlag is
                                    // the only per-button value in the AddMacrosToList call.
                                    byte specFlag = 0;
                                    // Bit value 2 marks gyro Y/Z directions outside tilt mode.
                                    if (bindingForGamepadButton.GamepadButton.IsGyroYZDirection() && !isTiltMode)
                                        specFlag |= 2;
                                    // A virtual global button is used as the event when one exists
                                    // for this source. In that case the controller-id slot is 0.
                                    // Otherwise the physical button index plus one is used, and
                                    // the controller bit goes in the id slot.
                                    bool globalButtonEnumValid = IsVirtualGlobalAnalogEnumValid(bindingForGamepadButton.GamepadButton, isTiltMode);
                                    // GetVirtualGlobalButton is called only when the enum is
                                    // valid, so globalButton is null exactly when the
                                    // physical-index fallback is used. Example: a valid enum with
                                    // index 5 gives event 6 and id slot 0. Otherwise, a button
                                    // index of 9 gives event 10 and the controller bit as the id.
                                    MacroCompiler.VirtualGlobalAnalogButton globalButton = globalButtonEnumValid ? virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerBit, GetVirtualGlobalAnalogEnum(bindingForGamepadButton.GamepadButton, isTiltMode), (byte)(shiftIndex + 1), true) : null;
                                    // Only the first of the four event slots is used, and the
                                    // other three stay 0.
                                    ushort[] eventIdArray = new ushort[4]
                                    {
                                        globalButtonEnumValid ? (ushort)(globalButton.VirtualGlobalButtonIndex + 1U) : (ushort)(GetGamepadButtonIndex(bindingForGamepadButton.GamepadButton, controllerType, isTiltMode, false) + 1),
                                        0,
                                        0,
                                        0
                                    };
                                    // Example: controller index 2 puts 0x0004 in the first slot,
                                    // but only when no virtual global button is used.
                                    ushort[] sendType1ControllerIdArray = new ushort[4]
                                    {
                                        globalButtonEnumValid ? (ushort)0 : controllerBit,
                                        0,
                                        0,
                                        0
                                    };
                                    uint featureFlags = bindingForGamepadButton.FeatureFlags != 0U ? bindingForGamepadButton.FeatureFlags : 32U;
                                    // The binding goes in by ref right after CompileStickMouse
                                    // compiled it. The five false flags after featureFlags are the
                                    // same in both AddMacrosToList calls of this method.
                                    if (!AddMacrosToList(ref controllerProfile, ref macroCounter, shiftIndex + 1, ref bindingForGamepadButton, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, eventIdArray, sendType1ControllerIdArray, 178, 0, specFlag, featureFlags, false, false, false, false, false, tag))
                                    {
                                        Tracer.TraceWrite("CompileGamepadShift: TotalMacroSizeError!", false);
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    else if ((bindingForGamepadButton.GamepadButton.IsLeftStickDirection() && !bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsDiagonalDirections || bindingForGamepadButton.GamepadButton.IsRightStickDirection() && !bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsDiagonalDirections || bindingForGamepadButton.GamepadButton.IsAdditionalStickDirection() && !bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsDiagonalDirections || bindingForGamepadButton.IsAnyGyroTiltDirection || bindingForGamepadButton.IsPhysicalTrackPad1Direction && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.TouchpadAnalogMode || bindingForGamepadButton.IsPhysicalTrackPad2Direction && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.TouchpadAnalogMode) && (KeyScanCodeV2.IsMappedVirtualGamepadDirection(bindingForGamepadButton.SingleActivator.MappedKeyBytes) || KeyScanCodeV2.IsMappedKeyByteMouseFlickStick(bindingForGamepadButton.SingleActivator.MappedKeyBytes)))
                    {
                        // Scratch value filled by ref in the preparation calls below and not
                        // passed on afterwards.
                        JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                        // Stays empty when this button's group test fails, for example a touchpad
                        // direction on a type where virtual-stick analog mode is not allowed. It
                        // is then passed empty to whichever compiler below runs.
                        List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPointList = new List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                        // The fifth flag is true when the group does not feed a virtual stick, so
                        // mouse-style deflection is prepared only in that case. If several tests
                        // matched, the last assignment would win, but each button belongs to one
                        // group.
                        if (bindingForGamepadButton.GamepadButton.IsLeftStickDirection())
                            deflectionPointList = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup, bindingCollection.LeftStickDirectionalGroup, ref deflection, licenseData, ref needAdvancedMappingFeature, !bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToVirtualRightStick, bindingForGamepadButton.GamepadButton.IsLeftStickDirectionYAxis() && bindingCollection.LeftStickDirectionalGroup.IsEllipticZoning, false);
                        if (bindingForGamepadButton.GamepadButton.IsRightStickDirection())
                            deflectionPointList = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup, bindingCollection.RightStickDirectionalGroup, ref deflection, licenseData, ref needAdvancedMappingFeature, !bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToVirtualRightStick, bindingForGamepadButton.GamepadButton.IsRightStickDirectionYAxis() && bindingCollection.RightStickDirectionalGroup.IsEllipticZoning, false);
                        // Additional-stick points are prepared only when IsFlydigi holds, the same
                        // test that guards the additional-stick branches further down.
                        if (controllerType.IsFlydigi() && bindingForGamepadButton.GamepadButton.IsAdditionalStickDirection())
                            deflectionPointList = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup, bindingCollection.AdditionalStickDirectionalGroup, ref deflection, licenseData, ref needAdvancedMappingFeature, !bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToVirtualRightStick, bindingForGamepadButton.GamepadButton.IsAdditionalStickDirectionYAxis() && bindingCollection.AdditionalStickDirectionalGroup.IsEllipticZoning, false);
                        // Gyro passes true for the fifth flag whether or not its shift group feeds
                        // a virtual stick.
                        if (bindingForGamepadButton.GamepadButton.IsAnyGyroTiltDirection())
                            deflectionPointList = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup, bindingCollection.GyroTiltDirectionalGroup, ref deflection, licenseData, ref needAdvancedMappingFeature, true, false, false);
                        // The touchpad preparation uses IsAnalogModeVirtualStickAllowed, the same
                        // test as the touchpad virtual-stick branches below.
                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) && bindingForGamepadButton.GamepadButton.IsPhysicalTrackPad1Direction())
                            deflectionPointList = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup, bindingCollection.Touchpad1DirectionalGroup, ref deflection, licenseData, ref needAdvancedMappingFeature, !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToVirtualRightStick, false, false);
                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) && bindingForGamepadButton.GamepadButton.IsPhysicalTrackPad2Direction())
                            deflectionPointList = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup, bindingCollection.Touchpad2DirectionalGroup, ref deflection, licenseData, ref needAdvancedMappingFeature, !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToVirtualRightStick, false, false);
                        // A whole stick group bound to a virtual stick is emitted as one custom
                        // press/release macro. It is compiled on the first direction met, and the
                        // remaining directions of the group skip it through the compiled flag.
                        if (bindingForGamepadButton.GamepadButton.IsLeftStickDirection() && (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToVirtualRightStick))
                        {
                            // The first left-stick direction that reaches this point builds the
                            // macro for all of them. The shift group's left and up mappings decide
                            // the axes and inversion.
                            if (!leftStickCompiled)
                            {
                                bool leftRelative = false;
                                bool upRelative = false;
                                // Commands 130/131 drive the virtual left stick X/Y and 132/133
                                // the right. The defaults follow the source stick and are switched
                                // below when the group's left or up direction is mapped to the
                                // other stick.
                                byte xCommand = 130;
                                byte yCommand = 131;
                                // A left direction mapped to the same stick's right, or an up
                                // direction mapped to its down, inverts that axis through the
                                // relative flags. Mapping to the other stick's matching direction
                                // only swaps the command. Mapping to its opposite direction both
                                // swaps and inverts.
                                if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                                    leftRelative = true;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickLeft)
                                    xCommand = 132;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                                {
                                    // Example: the shift left direction mapped to right-stick
                                    // right gives xCommand 132 and leftRelative true. Mapped to
                                    // right-stick left, it gives 132 with no inversion. Any other
                                    // mapping keeps 130 and false.
                                    xCommand = 132;
                                    leftRelative = true;
                                }
                                // Y follows the same pattern: up mapped to left-stick down sets
                                // upRelative, to right-stick up gives 133, and to right-stick down
                                // gives 133 with upRelative.
                                if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                                    upRelative = true;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickUp)
                                    yCommand = 133;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                                {
                                    yCommand = 133;
                                    upRelative = true;
                                }
                                // Global and local variable slots are looked up from the final
                                // command, so a swapped axis also moves to the other stick's
                                // variables.
                                byte globalAxisX = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xCommand, 0);
                                // The second argument is 0 in all four lookups of every
                                // virtual-stick branch here.
                                byte localAxisX = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xCommand, 0);
                                byte globalAxisY = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yCommand, 0);
                                byte localAxisY = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yCommand, 0);
                                // The source is read with m_get_left_stick and the main group's
                                // rotation is passed. 6 goes to both the press and release
                                // builders, and all three trailing flags are false for the left
                                // stick.
                                byte[] pressBytes = VirtualStickPress(controllerBit, REWASD_MACRO_COMMAND.m_get_left_stick, xCommand, yCommand, globalAxisX, localAxisX, globalAxisY, localAxisY, ref deflectionPointList, leftRelative, upRelative, 6, (byte)(shiftIndex + 1), 0, 0, false, bindingCollection.LeftStickDirectionalGroup.Rotation, false, false, false);
                                // Release gets the same commands, variable slots and 6 as press,
                                // so both sides address the same virtual axes.
                                byte[] releaseBytes = VirtualStickRelease(xCommand, yCommand, globalAxisX, localAxisX, globalAxisY, localAxisY, 6);
                                if (pressBytes != null && releaseBytes != null)
                                {
                                    // The virtual global button is taken before the trace line,
                                    // because its index appears in the trace and also forms the
                                    // event id.
                                    MacroCompiler.VirtualGlobalAnalogButton virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerBit, VirtualGlobalAnalogButtonEnum.LeftStick, (byte)(shiftIndex + 1), true);
                                    // The trace line shows the virtual global button index itself,
                                    // while the event id below adds one to it.
                                    string tag = "";
                                    if (!string.IsNullOrEmpty(traceWriteTag))
                                    {
                                        string activatorInfo = string.Format("    Activator                         [Shift {0}]  ", shiftIndex + 1);
                                        tag = string.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + string.Format("LeftStick]  (VGB: {0}) ", virtualGlobalButton.VirtualGlobalButtonIndex);
                                        activatorInfo += tag;
                                        string mappingInfo = "Mapping" + "   -> " + "Single:" + (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToVirtualLeftStick ? " Virtual LeftStick" : " Virtual RightStick");
                                        Tracer.TraceWriteTag(traceWriteTag, activatorInfo, false);
                                        Tracer.TraceWriteTag(traceWriteTag, "                                                 " + mappingInfo, false);
                                    }
                                    // specFlag stays 0 for every whole-group virtual-stick macro.
                                    // Only the per-direction gyro Y/Z macros set it.
                                    byte specFlag = 0;
                                    uint featureFlags = bindingForGamepadButton.FeatureFlags != 0U ? bindingForGamepadButton.FeatureFlags : 32U;
                                    ushort eventId = (ushort)(virtualGlobalButton.VirtualGlobalButtonIndex + 1U);
                                    if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, shiftIndex + 1, ref pressBytes, ref releaseBytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, eventId, 0, 0, 0, 0, 0, 0, 0, 178, 0, specFlag, featureFlags, false, tag))
                                    {
                                        Tracer.TraceWrite("CompileGamepadShift: TotalMacroSizeError!", false);
                                        return false;
                                    }
                                    // The compiled flag is set only after the macro is added. If
                                    // the press or release bytes are null, a later direction of
                                    // the same group tries again.
                                    leftStickCompiled = true;
                                }
                            }
                        }
                        else if (bindingForGamepadButton.GamepadButton.IsRightStickDirection() && (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToVirtualRightStick))
                        {
                            // Mirrors the left-stick case with defaults 132/133 for the source
                            // right stick. These switch to 130/131 when left or up is mapped to
                            // the left stick, and the same inversion rules apply.
                            if (!rightStickCompiled)
                            {
                                bool leftRelative = false;
                                bool upRelative = false;
                                byte xCommand = 132;
                                byte yCommand = 133;
                                if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                                    leftRelative = true;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickLeft)
                                    xCommand = 130;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                                {
                                    xCommand = 130;
                                    leftRelative = true;
                                }
                                if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                                    upRelative = true;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickUp)
                                    yCommand = 131;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                                {
                                    yCommand = 131;
                                    upRelative = true;
                                }
                                byte globalAxisX = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xCommand, 0);
                                byte localAxisX = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xCommand, 0);
                                byte globalAxisY = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yCommand, 0);
                                byte localAxisY = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yCommand, 0);
                                // The right stick is read with m_get_right_stick, 7 goes to both
                                // builders instead of 6, and apexNative is forwarded as the second
                                // trailing flag.
                                byte[] pressBytes = VirtualStickPress(controllerBit, REWASD_MACRO_COMMAND.m_get_right_stick, xCommand, yCommand, globalAxisX, localAxisX, globalAxisY, localAxisY, ref deflectionPointList, leftRelative, upRelative, 7, (byte)(shiftIndex + 1), 0, 0, false, bindingCollection.RightStickDirectionalGroup.Rotation, false, apexNative, false);
                                byte[] releaseBytes = VirtualStickRelease(xCommand, yCommand, globalAxisX, localAxisX, globalAxisY, localAxisY, 7);
                                if (pressBytes != null && releaseBytes != null)
                                {
                                    MacroCompiler.VirtualGlobalAnalogButton virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerBit, VirtualGlobalAnalogButtonEnum.RightStick, (byte)(shiftIndex + 1), true);
                                    string tag = "";
                                    if (!string.IsNullOrEmpty(traceWriteTag))
                                    {
                                        string activatorInfo = string.Format("    Activator                         [Shift {0}]  ", shiftIndex + 1);
                                        tag = string.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + string.Format("RightStick] (VGB: {0}) ", virtualGlobalButton.VirtualGlobalButtonIndex);
                                        activatorInfo += tag;
                                        string mappingInfo = "Mapping" + "   -> " + "Single:" + (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToVirtualLeftStick ? " Virtual LeftStick" : " Virtual RightStick");
                                        Tracer.TraceWriteTag(traceWriteTag, activatorInfo, false);
                                        Tracer.TraceWriteTag(traceWriteTag, "                                                 " + mappingInfo, false);
                                    }
                                    byte specFlag = 0;
                                    uint featureFlags = bindingForGamepadButton.FeatureFlags != 0U ? bindingForGamepadButton.FeatureFlags : 32U;
                                    ushort eventId = (ushort)(virtualGlobalButton.VirtualGlobalButtonIndex + 1U);
                                    if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, shiftIndex + 1, ref pressBytes, ref releaseBytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, eventId, 0, 0, 0, 0, 0, 0, 0, 178, 0, specFlag, featureFlags, false, tag))
                                    {
                                        Tracer.TraceWrite("CompileGamepadShift: TotalMacroSizeError!", false);
                                        return false;
                                    }
                                    rightStickCompiled = true;
                                }
                            }
                        }
                        else if (controllerType.IsFlydigi() && !apexNative && bindingForGamepadButton.GamepadButton.IsAdditionalStickDirection() && (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToVirtualRightStick))
                        {
                            // Uses the right-stick defaults and the same mapping tests as the
                            // right-stick case. Because this branch requires !apexNative, a
                            // native-mode additional stick falls through to the flick-stick or
                            // per-direction branches.
                            if (!additionalStickCompiled)
                            {
                                bool leftRelative = false;
                                bool upRelative = false;
                                byte xCommand = 132;
                                byte yCommand = 133;
                                if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                                    leftRelative = true;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickLeft)
                                    xCommand = 130;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                                {
                                    xCommand = 130;
                                    leftRelative = true;
                                }
                                if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                                    upRelative = true;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickUp)
                                    yCommand = 131;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                                {
                                    yCommand = 131;
                                    upRelative = true;
                                }
                                byte globalAxisX = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xCommand, 0);
                                byte localAxisX = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xCommand, 0);
                                byte globalAxisY = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yCommand, 0);
                                byte localAxisY = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yCommand, 0);
                                // The source is read with m_get_trigger, 7 goes to both builders,
                                // and the first trailing flag is true, unlike for the two main
                                // sticks.
                                byte[] pressBytes = VirtualStickPress(controllerBit, REWASD_MACRO_COMMAND.m_get_trigger, xCommand, yCommand, globalAxisX, localAxisX, globalAxisY, localAxisY, ref deflectionPointList, leftRelative, upRelative, 7, (byte)(shiftIndex + 1), 0, 0, false, bindingCollection.AdditionalStickDirectionalGroup.Rotation, true, false, false);
                                byte[] releaseBytes = VirtualStickRelease(xCommand, yCommand, globalAxisX, localAxisX, globalAxisY, localAxisY, 7);
                                if (pressBytes != null && releaseBytes != null)
                                {
                                    MacroCompiler.VirtualGlobalAnalogButton virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerBit, VirtualGlobalAnalogButtonEnum.AdditionalStick, (byte)(shiftIndex + 1), true);
                                    string tag = "";
                                    if (!string.IsNullOrEmpty(traceWriteTag))
                                    {
                                        string activatorInfo = string.Format("    Activator                         [Shift {0}]  ", shiftIndex + 1);
                                        tag = string.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + string.Format("AdditionalStick] (VGB: {0}) ", virtualGlobalButton.VirtualGlobalButtonIndex);
                                        activatorInfo += tag;
                                        string mappingInfo = "Mapping" + "   -> " + "Single:" + (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick ? " Virtual LeftStick" : " Virtual RightStick");
                                        Tracer.TraceWriteTag(traceWriteTag, activatorInfo, false);
                                        Tracer.TraceWriteTag(traceWriteTag, "                                                 " + mappingInfo, false);
                                    }
                                    byte specFlag = 0;
                                    uint featureFlags = bindingForGamepadButton.FeatureFlags != 0U ? bindingForGamepadButton.FeatureFlags : 32U;
                                    ushort eventId = (ushort)(virtualGlobalButton.VirtualGlobalButtonIndex + 1U);
                                    if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, shiftIndex + 1, ref pressBytes, ref releaseBytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, eventId, 0, 0, 0, 0, 0, 0, 0, 178, 0, specFlag, featureFlags, false, tag))
                                    {
                                        Tracer.TraceWrite("CompileGamepadShift: TotalMacroSizeError!", false);
                                        return false;
                                    }
                                    additionalStickCompiled = true;
                                }
                            }
                        }
                        else if (bindingForGamepadButton.GamepadButton.IsGyroTiltDirection() && (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsBoundToVirtualRightStick))
                        {
                            // Same right-stick defaults and mapping tests. Press and release come
                            // from the gyro-tilt builders, which take isTiltMode and the shift
                            // gyro group and receive no source command or rotation.
                            if (!gyroTiltStickCompiled)
                            {
                                bool leftRelative = false;
                                bool upRelative = false;
                                byte xCommand = 132;
                                byte yCommand = 133;
                                if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                                    leftRelative = true;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickLeft)
                                    xCommand = 130;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                                {
                                    xCommand = 130;
                                    leftRelative = true;
                                }
                                if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                                    upRelative = true;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickUp)
                                    yCommand = 131;
                                else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                                {
                                    yCommand = 131;
                                    upRelative = true;
                                }
                                byte globalAxisX = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xCommand, 0);
                                byte localAxisX = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xCommand, 0);
                                byte globalAxisY = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yCommand, 0);
                                byte localAxisY = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yCommand, 0);
                                // Press gets the layer number but release does not, as with
                                // VirtualStickRelease in the stick branches.
                                byte[] pressBytes = GyroTiltVirtualStickRelativePress(isTiltMode, controllerBit, bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup, xCommand, yCommand, globalAxisX, localAxisX, globalAxisY, localAxisY, ref deflectionPointList, leftRelative, upRelative, (byte)(shiftIndex + 1));
                                byte[] releaseBytes = GyroTiltVirtualStickRelativeRelease(isTiltMode, xCommand, yCommand, globalAxisX, localAxisX, globalAxisY, localAxisY);
                                if (pressBytes != null && releaseBytes != null)
                                {
                                    string tag = "";
                                    if (!string.IsNullOrEmpty(traceWriteTag))
                                    {
                                        string activatorInfo = string.Format("    Activator                         [Shift {0}]  ", shiftIndex + 1);
                                        // The trace labels this source RightStick, whichever gyro
                                        // group is compiled.
                                        tag = string.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + "RightStick]  ";
                                        activatorInfo += tag;
                                        string mappingInfo = "Mapping" + "   -> " + "Single:" + (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsBoundToVirtualLeftStick ? " Virtual LeftStick" : " Virtual RightStick");
                                        Tracer.TraceWriteTag(traceWriteTag, activatorInfo, false);
                                        Tracer.TraceWriteTag(traceWriteTag, "                                                 " + mappingInfo, false);
                                    }
                                    byte specFlag = 0;
                                    // Tilt mode requests the Tilt virtual global button, and gyro
                                    // mode requests the Gyro one, the same entry the gyro
                                    // virtual-mouse branch asks for. The event id is that index
                                    // plus one.
                                    ushort eventId = (ushort)((isTiltMode ? virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerBit, VirtualGlobalAnalogButtonEnum.Tilt, (byte)(shiftIndex + 1), true) : virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerBit, VirtualGlobalAnalogButtonEnum.Gyro, (byte)(shiftIndex + 1), true)).VirtualGlobalButtonIndex + 1U);
                                    uint featureFlags = bindingForGamepadButton.FeatureFlags != 0U ? bindingForGamepadButton.FeatureFlags : 32U;
                                    if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, shiftIndex + 1, ref pressBytes, ref releaseBytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, eventId, 0, 0, 0, 0, 0, 0, 0, 178, 0, specFlag, featureFlags, false, tag))
                                    {
                                        Tracer.TraceWrite("CompileGamepadShift: TotalMacroSizeError!", false);
                                        return false;
                                    }
                                    gyroTiltStickCompiled = true;
                                }
                            }
                        }
                        else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) && bindingForGamepadButton.GamepadButton.IsPhysicalTrackPad1Direction() && (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToVirtualRightStick || bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToFlickStick && !bindingCollection.Touchpad1DirectionalGroup.FlickStickCompiled))
                        {
                            // For a flick-stick binding, touchpad1Compiled is replaced with the
                            // main group's FlickStickCompiled. The flick-stick state is therefore
                            // tracked on the main collection across layers rather than per layer.
                            bool boundToFlickStick = bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToFlickStick;
                            if (boundToFlickStick)
                                touchpad1Compiled = bindingCollection.Touchpad1DirectionalGroup.FlickStickCompiled;
                            if (!touchpad1Compiled)
                            {
                                // touchpad1Compiled goes by ref to the compiler, which can set it.
                                // The last two arguments, false and apexNative, are the same in
                                // every call to CompileBaseAnalogGroupToVirtualStickOrFlickStick
                                // here.
                                if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(controllerIndex, controllerType, ref controllerProfile, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref deflectionPointList, shiftIndex + 1, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref touchpad1Compiled, traceWriteTag, false, apexNative))
                                {
                                    Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!", false);
                                    return false;
                                }
                                // Set only after a successful compile, so a failure leaves the
                                // flag clear.
                                if (boundToFlickStick)
                                    bindingCollection.Touchpad1DirectionalGroup.FlickStickCompiled = true;
                            }
                        }
                        else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) && bindingForGamepadButton.GamepadButton.IsPhysicalTrackPad2Direction() && (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToVirtualRightStick || bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToFlickStick && !bindingCollection.Touchpad2DirectionalGroup.FlickStickCompiled))
                        {
                            // Mirrors the first-pad block, using the second pad's groups,
                            // touchpad2Compiled and the main second-pad FlickStickCompiled flag.
                            bool boundToFlickStick = bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToFlickStick;
                            if (boundToFlickStick)
                                touchpad2Compiled = bindingCollection.Touchpad2DirectionalGroup.FlickStickCompiled;
                            if (!touchpad2Compiled)
                            {
                                if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(controllerIndex, controllerType, ref controllerProfile, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref deflectionPointList, shiftIndex + 1, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref touchpad2Compiled, traceWriteTag, false, apexNative))
                                {
                                    Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!", false);
                                    return false;
                                }
                                if (boundToFlickStick)
                                    bindingCollection.Touchpad2DirectionalGroup.FlickStickCompiled = true;
                            }
                        }
                        else if (bindingForGamepadButton.GamepadButton.IsLeftStickDirectionXAxis() && bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToFlickStick && !bindingCollection.LeftStickDirectionalGroup.FlickStickCompiled)
                        {
                            // Reached only from a left-stick X-axis direction, so Y-axis
                            // directions never start this compile. The main group's flag decides
                            // whether it runs, and leftStickCompiled is only handed to the
                            // compiler by ref.
                            if (!bindingCollection.LeftStickDirectionalGroup.FlickStickCompiled)
                            {
                                if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(controllerIndex, controllerType, ref controllerProfile, bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref deflectionPointList, shiftIndex + 1, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref leftStickCompiled, traceWriteTag, false, apexNative))
                                {
                                    Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!", false);
                                    return false;
                                }
                                // The flag is kept on the main collection, so later shift layers
                                // fail this branch's test and do not compile this flick stick
                                // again here.
                                bindingCollection.LeftStickDirectionalGroup.FlickStickCompiled = true;
                            }
                        }
                        else if (bindingForGamepadButton.GamepadButton.IsRightStickDirectionXAxis() && bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToFlickStick && !bindingCollection.RightStickDirectionalGroup.FlickStickCompiled)
                        {
                            // Same steps for a right-stick X-axis direction, tracked by the main
                            // right-stick FlickStickCompiled flag.
                            if (!bindingCollection.RightStickDirectionalGroup.FlickStickCompiled)
                            {
                                if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(controllerIndex, controllerType, ref controllerProfile, bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref deflectionPointList, shiftIndex + 1, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref rightStickCompiled, traceWriteTag, false, apexNative))
                                {
                                    Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!", false);
                                    return false;
                                }
                                bindingCollection.RightStickDirectionalGroup.FlickStickCompiled = true;
                            }
                        }
                        else if (controllerType.IsFlydigi() && bindingForGamepadButton.GamepadButton.IsAdditionalStickDirectionXAxis() && bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToFlickStick && !bindingCollection.AdditionalStickDirectionalGroup.FlickStickCompiled)
                        {
                            // Requires IsFlydigi but, unlike the additional-stick virtual-stick
                            // branch, does not require !apexNative.
                            if (!bindingCollection.AdditionalStickDirectionalGroup.FlickStickCompiled)
                            {
                                if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(controllerIndex, controllerType, ref controllerProfile, bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref deflectionPointList, shiftIndex + 1, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref additionalStickCompiled, traceWriteTag, false, apexNative))
                                {
                                    Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!", false);
                                    return false;
                                }
                                bindingCollection.AdditionalStickDirectionalGroup.FlickStickCompiled = true;
                            }
                        }
                        else if (KeyScanCodeV2.IsMappedVirtualGamepadDirection(bindingForGamepadButton.SingleActivator.MappedKeyBytes))
                        {
                            // Per-direction path, reached when no whole-group branch above
                            // matched. A flick-stick mapping that gets here without being a
                            // virtual gamepad direction compiles nothing, since this is the last
                            // branch of the chain.
                            string activatorInfo = "";
                            string tag = "";
                            if (!string.IsNullOrEmpty(traceWriteTag))
                            {
                                activatorInfo = string.Format("    Activator                         [Shift {0}]  ", shiftIndex + 1);
                                tag = string.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + GetGamepadButtonDescriptionForTrace(bindingForGamepadButton.GamepadButton, controllerType, isTiltMode) + "]  ";
                                activatorInfo += tag;
                            }
                            // Gets the points prepared above, which are empty unless this button's
                            // group test passed. A false result or missing press bytes just skips
                            // the button.
                            if (bindingForGamepadButton.MacroCompilerButtonBinding.CompileStickDirectionToVirtualDirection(controllerBit, isTiltMode, ref deflectionPointList, apexNative, traceWriteTag, activatorInfo, (byte)(shiftIndex + 1)) && bindingForGamepadButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                            {
                                // Same 2048-macro limit as the mouse path.
                                if (macroCounter >= 2048U)
                                {
                                    Tracer.TraceWrite("CompileGamepadShift: macro counter >= REWASD_MAX_MACROS", false);
                                    return false;
                                }
                                if (IsGamepadButtonValid(bindingForGamepadButton.GamepadButton, controllerType, isTiltMode))
                                {
                                    byte specFlag = 0;
                                    if (bindingForGamepadButton.GamepadButton.IsGyroYZDirection() && !isTiltMode)
                                        specFlag |= 2;
                                    // Event ids and controller-id slots follow the same rules as
                                    // the mouse path: a virtual global button index plus one with
                                    // id 0, or the physical index plus one with the controller
                                    // bit.
                                    bool globalButtonEnumValid = IsVirtualGlobalAnalogEnumValid(bindingForGamepadButton.GamepadButton, isTiltMode);
                                    MacroCompiler.VirtualGlobalAnalogButton globalButton = globalButtonEnumValid ? virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerBit, GetVirtualGlobalAnalogEnum(bindingForGamepadButton.GamepadButton, isTiltMode), (byte)(shiftIndex + 1), true) : null;
                                    ushort[] eventIdArray = new ushort[4]
                                    {
                                        globalButtonEnumValid ? (ushort)(globalButton.VirtualGlobalButtonIndex + 1U) : (ushort)(GetGamepadButtonIndex(bindingForGamepadButton.GamepadButton, controllerType, isTiltMode, false) + 1),
                                        0,
                                        0,
                                        0
                                    };
                                    ushort[] sendType1ControllerIdArray = new ushort[4]
                                    {
                                        globalButtonEnumValid ? (ushort)0 : controllerBit,
                                        0,
                                        0,
                                        0
                                    };
                                    uint featureFlags = bindingForGamepadButton.FeatureFlags != 0U ? bindingForGamepadButton.FeatureFlags : 32U;
                                    if (!AddMacrosToList(ref controllerProfile, ref macroCounter, shiftIndex + 1, ref bindingForGamepadButton, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, eventIdArray, sendType1ControllerIdArray, 178, 0, specFlag, featureFlags, false, false, false, false, false, tag))
                                    {
                                        Tracer.TraceWrite("CompileGamepadShift: TotalMacroSizeError!", false);
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    else if ((bindingForGamepadButton.IsPhysicalTrackPad1Direction && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.TouchpadAnalogMode || bindingForGamepadButton.IsPhysicalTrackPad2Direction && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.TouchpadAnalogMode) && KeyScanCodeV2.IsMappedVirtualTouchpadDirection(bindingForGamepadButton.SingleActivator.MappedKeyBytes))
                    {
                        // Only pads whose shift group has IsBoundToDS4Touchpad set are compiled
                        // here. A pad in analog mode mapped to a virtual touchpad direction that
                        // fails these tests compiles nothing, because this branch ends the chain
                        // for it.
                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) && bindingForGamepadButton.GamepadButton.IsPhysicalTrackPad1Direction() && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToDS4Touchpad)
                        {
                            // touchpad1Compiled blocks a second compile on this layer and goes by
                            // ref to CompileSteamTrackPadToVirtualTouchpad, which can set it.
                            if (!touchpad1Compiled && !CompileSteamTrackPadToVirtualTouchpad(controllerIndex, controllerType, ref controllerProfile, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, shiftIndex + 1, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref touchpad1Compiled, traceWriteTag))
                            {
                                Tracer.TraceWrite("CompileConfigToControllerProfileSlot: error! CompileSteamTrackPadToVirtualTouchpad return false!", false);
                                return false;
                            }
                        }
                        else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) && bindingForGamepadButton.GamepadButton.IsPhysicalTrackPad2Direction() && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToDS4Touchpad && !touchpad2Compiled && !CompileSteamTrackPadToVirtualTouchpad(controllerIndex, controllerType, ref controllerProfile, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, shiftIndex + 1, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref touchpad2Compiled, traceWriteTag))
                        {
                            // For the second pad, the compiled check and the call sit inside the
                            // else-if condition, so this body runs only when the call returns
                            // false.
                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: error! CompileSteamTrackPadToVirtualTouchpad return false!", false);
                            return false;
                        }
                    }
                    else if (!recompiled && !CompileGamepadBinding(bindingForGamepadButton, controllerIndex, id, controllerType, ref controllerProfile, bindingCollection, configDataAnalyzer, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref macroCounter, shiftIndex + 1, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isCheatsExist, licenseData, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, traceWriteTag))
                    {
                        // Reached when CompileGamepadBinding fails. That generic call handles
                        // every binding not claimed above, such as plain remaps and diagonal-mode
                        // stick directions mapped to a virtual gamepad direction. It gets
                        // shiftIndex + 1 as its layer, whereas InheritGroupMappingsToShift and
                        // ReCompileGamepadShift get shiftIndex itself.
                        Tracer.TraceWrite("CompileGamepadShift: error! CompileGamepadBinding return false", false);
                        return false;
                    }
                    // Macro info is gathered for every binding analyzed, whichever branch handled
                    // it and even when no macro was emitted.
                    XBUtils.PopulateMacroInfo(ref macroInfo, bindingForGamepadButton);
                }
            }
            // A pad counts as inherited when the main layer compiled it to the DS4 touchpad (its
            // counter is not -1) and the shift layer leaves it in analog mode with no own virtual
            // mapping and no unmap.
            bool touchpad1Inherited = bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) && bindingCollection.LeftTouchpadDirectionalGroupMacroCounter != -1 && bindingCollection.Touchpad1DirectionalGroup.IsBoundToDS4Touchpad && (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.TouchpadAnalogMode && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnyDirectionVirtualMappingPresent && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsUnmapped);
            // Both checks read the main collection's touchpad counters, which the reset at the top
            // of this method does not touch. The second pad uses
            // RightTouchpadDirectionalGroupMacroCounter.
            bool touchpad2Inherited = bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) && bindingCollection.RightTouchpadDirectionalGroupMacroCounter != -1 && bindingCollection.Touchpad2DirectionalGroup.IsBoundToDS4Touchpad && (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.TouchpadAnalogMode && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnyDirectionVirtualMappingPresent && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsUnmapped);
            // The combined virtual touchpad needs both pads to feed it, each through its own DS4
            // binding on this layer or through inheritance. Non-short-circuit & is used on bools,
            // so both sides are evaluated but the result is the same.
            bool compileVirtualTouchpad = bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToDS4Touchpad && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToDS4Touchpad || bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToDS4Touchpad & touchpad2Inherited || bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToDS4Touchpad & touchpad1Inherited || touchpad1Inherited & touchpad2Inherited;
            // Combined pads are compiled only for Steam controllers, and only after the loop has
            // compiled any single-pad macros.
            if (controllerType.IsSteam() && compileVirtualTouchpad && !CompileSteamTrackPadsToVirtualTouchpad(controllerIndex, controllerType, ref controllerProfile, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, shiftIndex + 1, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, traceWriteTag))
            {
                // This runs after every per-button macro of the layer was added, so a failure here
                // fails the layer with those macros already in the shared list.
                Tracer.TraceWrite("CompileGamepadShift: CompileSteamTrackPadsToVirtualTouchpad return false!", false);
                return false;
            }
            // True means every checked step succeeded. Buttons that were skipped, ignored or
            // compiled to nothing do not change the result.
            return true;
        }
    }
}
