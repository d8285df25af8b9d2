/*
 * Compiles one shift layer of a controller's bindings into byte macros and appends them to the
 * slot list it shares with the other layers. CompileGamepadShift first inherits the main-layer
 * group mappings, then walks GAMEPAD_BUTTON_DESCRIPTIONS. For each shift binding it either
 * rebuilds the main-layer macro through ReCompileGamepadShift, or takes a virtual mouse, virtual
 * stick, flick stick, virtual gyro, virtual touchpad or generic CompileGamepadBinding path.
 * Counters, the virtual global button allocator, slotMacroList and the feature-need flags are ref
 * parameters changed in place, so layers must be compiled one after another through the same
 * variables. A combined two-pad virtual touchpad macro may follow the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using FeatureFlags = XBEliteWPF.Services.Interfaces.MacroFeatureFlags;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers {
    using System;
    using System.Collections.Generic;

    public static partial class MacroCompiler {

        #region Gampad Slot

        /// <summary>
        /// Compiles shift layer shiftIndex (zero-based) of one controller into slotMacroList. Every
        /// macro written here carries shiftIndex + 1 as its layer number, so shiftIndex 0 is
        /// written as layer 1. macroCounter, currentMacroIndex, currentVirtualGlobalButtonIndex,
        /// virtualGlobalButtons and slotMacroList are advanced in place, so each call must get the
        /// values the previous layer left behind. Returns false as soon as any step fails or macro
        /// space runs out, and does not remove macros already added in this call. Returns true even
        /// when some buttons were dropped without output.
        /// </summary>
        private static bool CompileGamepadShift(byte controllerIndex, ulong id, ControllerTypeEnum controllerType, ref REWASD_CONTROLLER_PROFILE controllerProfile,
            MainXBBindingCollection bindingCollection, ConfigDataAnalyzer configDataAnalyzer,
            ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons, ref uint macroCounter, int shiftIndex,
            ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref bool needMobileControllerFeature, ref bool needRadialMenuFeature,
            ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref bool isCheatsExist, LicenseData licenseData,
            bool controllerAnalogTriggersPresent, bool controllerTriggerRumbleMotorPresent, bool controllerGyroPresent,
            bool joyconPair, ref MacroInfo macroInfo, bool isClone, string? traceWriteTag) {

            // One bit per controller. Index 0 gives 0x0001 and index 3 gives 0x0008. Only indices
            // 0 to 15 fit in the ushort.
            ushort XBCONTROLLER_INDEX_FLAG = (ushort)(1 << controllerIndex);

            // Read from the main-layer gyro group, not the shift group, and used for every button
            // of this layer. It feeds button validity checks, trace names, the virtual global
            // analog enum, the gyro Y/Z custom flag and the gyro virtual stick helpers. While tilt
            // mode is on, the gyro virtual mouse branch further down cannot match, so gyro
            // directions with a mouse mapping go through the stick mouse fallback instead.
            bool isGyroTiltMode = bindingCollection.GyroTiltDirectionalGroup.IsTiltMode;
            // Native mode applies only to controllers matching IsFlydigiApex2(). It is passed to
            // the mouse and virtual stick compilers and blocks the additional stick virtual stick
            // branch.
            bool isApex2NativeMode = controllerType.IsFlydigiApex2() && bindingCollection.AdditionalStickDirectionalGroup.IsNativeMode;

            // One-shot guards for this layer. A directional group covers four direction buttons
            // but is compiled into a single macro. The first direction that compiles the group
            // sets its flag, and the other three directions then break out without output. The
            // flags are locals, so every shift layer starts with them cleared.
            bool isLeftStickVirtualMouseCompiled = false;
            // Besides guarding the right stick virtual stick macro, this flag is passed by ref to
            // the right stick flick stick compile, so that callee works with the same one-shot
            // state.
            bool isRightStickVirtualMouseCompiled = false;
            // Guards the additional stick virtual stick macro and is passed by ref to the
            // additional stick flick stick compile.
            bool isAdditionalStickVirtualMouseCompiled = false;
            // Read and set only by the gyro tilt virtual stick branch, where it acts as that
            // group's one-shot guard for this layer.
            bool isAdditionalStickVirtualStickCompiled = false;
            // Guards the gyro virtual mouse macro. It is set only after that macro has been added
            // to the list.
            bool isTileVirtualMouseCompiled = false;
            // Shared by every touchpad 1 case in this layer. The virtual mouse, virtual stick or
            // flick stick, and virtual touchpad branches all read it and pass it by ref to their
            // compile helpers, so a value set by one case makes the others break out for pad 1.
            bool isTouchpad1VirtualMouseCompiled = false;
            // Same sharing as the pad 1 flag, for the touchpad 2 virtual mouse, virtual stick or
            // flick stick, and virtual touchpad cases.
            bool isTouchpad2VirtualMouseCompiled = false;

            // Computed once for the gyro yaw check just below. The later branches call IsFlydigi()
            // on controllerType again instead of reading this local.
            bool isFlydigi = controllerType.IsFlydigi();

            // "1" - default
            if (RegistryHelper.GetValue(@"Config", "IsGyroYawDefault", 0) == 1 | isFlydigi) {
                // Sets this controller's bit in profile variable 35, for example 0x4 for
                // controller 2. Bits are only ORed in here and never cleared.
                controllerProfile.ProfileVariables[35] |= (uint)(1 << controllerIndex);
            }

            // Reset this layer's per-group macro counters to the -1 "not compiled" sentinel before
            // anything is inherited or compiled. The main-layer counters are compared against the
            // same sentinel in the touchpad checks at the end of this method.
            bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroupMacroCounter = -1;
            bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroupMacroCounter = -1;
            bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroupMacroCounter = -1;
            bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroupMacroCounter = -1;
            // The LeftTouchpad and RightTouchpad counters pair with the Touchpad1 and Touchpad2
            // groups. The checks after the button loop read the main-layer pair of these counters,
            // not the shift-layer ones reset here.
            bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftTouchpadDirectionalGroupMacroCounter = -1;
            bindingCollection.ShiftXBBindingCollections[shiftIndex].RightTouchpadDirectionalGroupMacroCounter = -1;

            // Copy all base mappings from Main Layer to Shift layer
            if (!InheritGroupMappingsToShift(configDataAnalyzer, controllerIndex, controllerType, ref controllerProfile, bindingCollection, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref macroCounter, shiftIndex,
                ref needAdvancedMappingFeature, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, licenseData, controllerGyroPresent, traceWriteTag)) {
                // Failure to inherit the main-layer group mappings aborts the layer before any
                // button is compiled.
                Tracer.TraceWrite("CompileConfigToControllerProfileSlot: InheritGroupMappingsToShift return false!", false);
                // Nothing after this point runs for the layer, and the counters reset above are
                // left at -1.
                return false;
            }


            // ***************
            // *** Buttons ***
            // ***************

            foreach (var gamepadButtonDescription in GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS) {

                // Skip Gamepad Button are not exist on that controller type
                // 4 Paddles or Smth else
                XBBinding? xbBinding_TryGet = bindingCollection.ShiftXBBindingCollections[shiftIndex].TryGetValue(gamepadButtonDescription.Button);
                // No binding for this button in the shift layer means nothing to compile, not even
                // macro info.
                if (xbBinding_TryGet is null) {
                    continue;
                }
                // Buttons this controller type or configuration does not have, such as missing
                // paddles, triggers or gyro, are skipped.
                if (SkipAnalyzeGamepadButton(xbBinding_TryGet.GamepadButton, controllerIndex, controllerType, controllerAnalogTriggersPresent, controllerGyroPresent, isGyroTiltMode, joyconPair, isClone)) {
                    // Skipped buttons, like unbound ones, also miss the PopulateMacroInfo call at
                    // the end of the loop body.
                    continue;
                }
                // Skip below statement if RadialMenu is present
                if (bindingCollection.ShiftXBBindingCollections[shiftIndex].IsRadialMenuShift &&
                    (xbBinding_TryGet.GamepadButton.IsLeftStickDirection() && bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToRadialMenuDirections ||
                     xbBinding_TryGet.GamepadButton.IsRightStickDirection() && bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToRadialMenuDirections ||
                     xbBinding_TryGet.GamepadButton.IsAdditionalStickDirection() && bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToRadialMenuDirections ||
                     xbBinding_TryGet.GamepadButton.IsPhysicalTrackPad1Direction() && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToRadialMenuDirections ||
                     xbBinding_TryGet.GamepadButton.IsPhysicalTrackPad2Direction() && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToRadialMenuDirections)) {
                    // In a radial menu shift, directions of a group bound to the radial menu
                    // directions are not compiled as separate buttons here.
                    continue;
                }

                // Checked only while the turbo licence is locked and no rapid-fire need has been
                // recorded yet. A turbo flag then marks the need. A toggle flag sets the result
                // from the toggle licence, and that result wins when both flags are present.
                if (licenseData.IsTurboFeatureUnlocked == false && needRapidFireFeature == false) {
                    
                        if (xbBinding_TryGet.IsAnyCompilerTurboFlagPresent) {
                            needRapidFireFeature = !licenseData.IsTurboFeatureUnlocked;
                        }
                        if (xbBinding_TryGet.IsAnyCompilerToggleFlagPresent) {
                            // Example: turbo locked, toggle unlocked, and a binding carrying both
                            // flags. The turbo check sets the need to true, and this assignment
                            // then sets it back to false.
                            needRapidFireFeature = !licenseData.IsToggleFeatureUnlocked;
                        }
                   
                }


                // On a controller matching IsAnyEngineController() without the mobile controller
                // licence, only the feature need is raised and no macro is compiled for the
                // button.
                if (licenseData.IsMobileControllerFeatureUnlocked == false && controllerType.IsAnyEngineController()) {
                    // Nothing in this method sets the flag back to false, so a single button on
                    // such a controller is enough to raise it for the caller. The button still
                    // reaches PopulateMacroInfo.
                    needMobileControllerFeature = true;
                }
                else {
                    // A fresh flag for each button, passed by ref to ReCompileGamepadShift.
                    bool isNormalDirectionalBindingCompiledShift = false;

                    // A shift button with no virtual mapping, no rumble, and neither remapped nor
                    // unmapped inherits the main-layer mapping. This branch only decides whether
                    // main's compiled macro must be rebuilt for this layer. Anything else goes to
                    // the else branch and compiles the shift layer's own mapping.
                    if (xbBinding_TryGet.IsAnyActivatorVirtualMappingPresent == false &&
                        xbBinding_TryGet.SingleActivator.IsRumble == false &&
                        xbBinding_TryGet.IsRemapedOrUnmapped == false) {

                        //Override Shift with Main Layer if needed
                        XBBinding? xbBindingMain_TryGet = bindingCollection.TryGetValue(gamepadButtonDescription.Button);
                        // When the main layer has no binding for this button either, the inherit
                        // branch adds nothing and the button goes straight to macro info.
                        if (xbBindingMain_TryGet is not null) {
                            // Both flags start false for each button. Only the stick and gyro
                            // group checks below raise them, and the condition before
                            // ReCompileGamepadShift combines them.
                            bool isRecompileNeeded = false;
                            bool isStickDiagonalOverrideCombination = false;
                            // This check matters only when main routes the left stick to a virtual
                            // stick. Otherwise neither flag can change for a left stick direction.
                            if (gamepadButtonDescription.Button.IsLeftStickDirection()) {
                                if (bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualRightStick) {
                                    // Main drives a virtual stick from this stick and the shift
                                    // layer does not. Any direction-level virtual mapping in the
                                    // shift forces a recompile; otherwise only the diagonal setup
                                    // decides.
                                    if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToVirtualLeftStick == false
                                    && bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToVirtualRightStick == false) {
                                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsAnyDirectionVirtualMappingPresent) {
                                            isRecompileNeeded = true;
                                        }
                                        else {
                                            // Example: main diagonal and shift not gives the
                                            // override combination. Main not diagonal and shift
                                            // diagonal forces a recompile. Equal values change
                                            // neither flag.
                                            bool isLeftDiagonalBoundMain = bindingCollection.LeftStickDirectionalGroup.IsDiagonalDirections;
                                            bool isLeftDiagonalBoundShift = bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsDiagonalDirections;
                                            // Diagonal flags are ignored for controllers matching
                                            // IsSNES(). Neither the override case nor the diagonal
                                            // recompile case can fire for them.
                                            if (controllerType.IsSNES()) {
                                                isLeftDiagonalBoundMain = false;
                                                isLeftDiagonalBoundShift = false;
                                            }
                                            // Main has diagonal directions and the shift layer
                                            // does not. This is the override combination that
                                            // blocks recompiling below, even if the macro counters
                                            // would otherwise demand it.
                                            if (isLeftDiagonalBoundMain && isLeftDiagonalBoundShift == false) {
                                                isStickDiagonalOverrideCombination = true;
                                            }
                                            // The shift layer adds diagonals that main lacks, so
                                            // main's compiled stick macro cannot be reused and
                                            // must be rebuilt.
                                            if (isLeftDiagonalBoundMain == false && isLeftDiagonalBoundShift) {
                                                isRecompileNeeded = true;
                                            }
                                        }
                                    }
                                }
                            }
                            // Right stick mirror of the left stick rule, including the IsSNES()
                            // exception for the diagonal flags.
                            if (gamepadButtonDescription.Button.IsRightStickDirection()) {
                                if (bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualRightStick) {
                                    if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToVirtualLeftStick == false
                                    && bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToVirtualRightStick == false) {
                                        // As with the left stick, any direction-level virtual
                                        // mapping in a shift group that is not itself a virtual
                                        // stick forces the recompile before diagonals are
                                        // compared.
                                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsAnyDirectionVirtualMappingPresent) {
                                            isRecompileNeeded = true;
                                        }
                                        else {
                                            bool isRightDiagonalBoundMain = bindingCollection.RightStickDirectionalGroup.IsDiagonalDirections;
                                            bool isRightDiagonalBoundShift = bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsDiagonalDirections;
                                            if (controllerType.IsSNES()) {
                                                isRightDiagonalBoundMain = false;
                                                isRightDiagonalBoundShift = false;
                                            }
                                            // Main diagonal and shift not diagonal is the override
                                            // combination that vetoes the recompile for this right
                                            // stick direction.
                                            if (isRightDiagonalBoundMain && isRightDiagonalBoundShift == false) {
                                                isStickDiagonalOverrideCombination = true;
                                            }
                                            // The shift layer adds diagonals that main lacks, so
                                            // main's compiled right stick macro must be rebuilt.
                                            if (isRightDiagonalBoundMain == false && isRightDiagonalBoundShift) {
                                                isRecompileNeeded = true;
                                            }
                                        }
                                    }
                                }
                            }
                            // The additional stick is considered only for IsFlydigi() controllers,
                            // and unlike the left and right sticks it has no IsSNES() exception.
                            if (controllerType.IsFlydigi() && gamepadButtonDescription.Button.IsAdditionalStickDirection()) {
                                // Same precondition as the other sticks: the main additional stick
                                // group must drive a virtual left or right stick.
                                if (bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualRightStick) {
                                    if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick == false
                                    && bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToVirtualRightStick == false) {
                                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsAnyDirectionVirtualMappingPresent) {
                                            isRecompileNeeded = true;
                                        }
                                        else {
                                            bool isDiagonalBoundMain = bindingCollection.AdditionalStickDirectionalGroup.IsDiagonalDirections;
                                            bool isDiagonalBoundShift = bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsDiagonalDirections;
                                            // Override case for the additional stick: main
                                            // diagonal, shift not.
                                            if (isDiagonalBoundMain && isDiagonalBoundShift == false) {
                                                isStickDiagonalOverrideCombination = true;
                                            }
                                            // Recompile case for the additional stick: shift
                                            // diagonal, main not.
                                            if (isDiagonalBoundMain == false && isDiagonalBoundShift) {
                                                isRecompileNeeded = true;
                                            }
                                        }
                                    }
                                }
                            }
                            // Gyro tilt differs from the sticks: it recompiles only when the shift
                            // layer has its own direction mappings and is not itself a virtual
                            // stick, and it never compares diagonals.
                            if (gamepadButtonDescription.Button.IsGyroTiltDirection()) {
                                // Only when main binds gyro tilt to a virtual stick is the shift
                                // gyro group considered at all.
                                if (bindingCollection.GyroTiltDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.GyroTiltDirectionalGroup.IsBoundToVirtualRightStick) {
                                    if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsAnyDirectionVirtualMappingPresent &&
                                        bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsBoundToVirtualLeftStick == false
                                    && bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsBoundToVirtualRightStick == false) {
                                        // All three shift conditions must hold here: a
                                        // direction-level virtual mapping is present, and the
                                        // group is bound to neither virtual stick.
                                        isRecompileNeeded = true;
                                    }
                                }
                            }

                            // Recompile the inherited button only when the main layer produced a
                            // macro for it (some counter is not the -1 sentinel) and that macro
                            // came from a virtual mapping other than jump-to-layer, an auto-map
                            // flag or rumble. It also recompiles when main left a zero-rumble
                            // macro with a virtual mapping or rumble, or when a group check above
                            // asked for it. A diagonal override combination vetoes all of these.
                            // When nothing matches, the shift layer adds no macro for this button.
                            if (((xbBindingMain_TryGet.MacroCompilerButtonBinding.MacroCounter != -1 ||
                                xbBindingMain_TryGet.MacroCompilerButtonBinding.MacroCounterStartActivator != -1 ||
                                xbBindingMain_TryGet.MacroCompilerButtonBinding.MacroCounterReleaseActivator != -1) &&
                                (xbBindingMain_TryGet.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer || xbBindingMain_TryGet.SingleActivator.AutoMapFlagForCompiler || xbBindingMain_TryGet.SingleActivator.IsRumble)
                                || xbBindingMain_TryGet.MacroCompilerButtonBinding.ZeroRumbleCounter != -1 && (xbBindingMain_TryGet.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer || xbBindingMain_TryGet.SingleActivator.IsRumble)
                                || isRecompileNeeded) && !isStickDiagonalOverrideCombination) {
                                // ReCompileGamepadShift receives both the shift and the main
                                // bindings by ref, plus isNormalDirectionalBindingCompiledShift.
                                // It compiles with the same shared counters, allocator and slot
                                // list as every other path in this method.
                                if (ReCompileGamepadShift(ref xbBinding_TryGet, ref xbBindingMain_TryGet, ref isNormalDirectionalBindingCompiledShift, controllerIndex, id, controllerType, ref controllerProfile, bindingCollection, configDataAnalyzer,
                                    ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref macroCounter, shiftIndex, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature,
                                    ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isCheatsExist, licenseData,
                                    controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, traceWriteTag) == false) {
                                    Tracer.TraceWrite("CompileConfigToControllerProfileSlot: ReCompileGamepadShift return false", false);
                                    // Failure aborts the whole layer at once. Macros added earlier
                                    // in this call stay in slotMacroList.
                                    return false;
                                }
                            }
                        }
                    }
                    else {
                        // The do/while(false) block exists only so each case can leave with break.
                        // A break skips the generic CompileGamepadBinding call at the end of the
                        // block. So a case that has handled the button, or decided to drop it,
                        // must break, and reaching the end means no special case applied. A return
                        // false inside the block still aborts the whole layer.
                        do {
                            // Directionals
                            if (xbBinding_TryGet.IsStickDirection || xbBinding_TryGet.IsAnyGyroTiltDirection ||
                                (xbBinding_TryGet.IsPhysicalTrackPad1Direction && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.TouchpadAnalogMode) ||
                                (xbBinding_TryGet.IsPhysicalTrackPad2Direction && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.TouchpadAnalogMode)) {

                                //Virtual Mouse
                                if (KeyScanCodeV2.IsMappedKeyByteMouseAnalog(xbBinding_TryGet.SingleActivator.MappedKeyBytes)) {



                                    //Virtual Mouse for gyro
                                    if (xbBinding_TryGet.GamepadButton.IsGyroTiltDirection() && isGyroTiltMode == false && bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsBoundToAnyInvertedMouse) {
                                        // A break here leaves the do block, so a gyro direction
                                        // already covered by the group macro gets no macro of its
                                        // own and skips the generic compile.
                                        if (isTileVirtualMouseCompiled) {
                                            break;
                                        }
                                        // The shift-layer gyro group supplies mappings,
                                        // sensitivities and smoothing. The main-layer group is
                                        // passed beside it to
                                        // PrepareDirectionalGroupDeflectionShift.
                                        var gyroTiltDirectionalGroup = bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup;
                                        JALRALIA_GAMEPAD_STICK_DEFLECTION jalraLiaGamepadStickDeflection_Gyro = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                        var stickDeflectionPoints = new List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                                        // Both axes start at the global sensitivity and are split
                                        // into X and Y only when the group opts out of the global
                                        // value. The byte casts keep the low 8 bits, so 300 would
                                        // become 44.
                                        byte gyroSensitivityX = (byte)gyroTiltDirectionalGroup.GlobalMouseSensitivity;
                                        byte gyroSensitivityY = (byte)gyroTiltDirectionalGroup.GlobalMouseSensitivity;
                                        // Smoothing is read from the shift group with no global
                                        // alternative and is cut to its low byte like the
                                        // sensitivities.
                                        byte gyroSmoothing = (byte)gyroTiltDirectionalGroup.MouseSmoothing;
                                        // The first of the three trailing flags is
                                        // useMinMaxDefMods, as the named calls further down show.
                                        // The gyro mouse passes true for it, with no elliptic
                                        // zoning and false for the last flag.
                                        stickDeflectionPoints = PrepareDirectionalGroupDeflectionShift(controllerType, gyroTiltDirectionalGroup, bindingCollection.GyroTiltDirectionalGroup, ref jalraLiaGamepadStickDeflection_Gyro, licenseData, ref needAdvancedMappingFeature,
                                            true, false, false);
                                        // Example: MouseSensitivity 40 and MouseSensitivityY 60
                                        // with the global option off give X 40 and Y 60. With the
                                        // option on, both axes take GlobalMouseSensitivity.
                                        if (gyroTiltDirectionalGroup.IsUseGlobalMouseSensitivity == false) {
                                            gyroSensitivityX = (byte)gyroTiltDirectionalGroup.MouseSensitivity;
                                            gyroSensitivityY = (byte)gyroTiltDirectionalGroup.MouseSensitivityY;
                                        }
                                        // Both swaps start false, so without a matching mapping
                                        // GyroVirtualMouse receives no swap on either axis.
                                        bool rightSwap = false;
                                        bool downSwap = false;
                                        // Only the left and up direction mappings are inspected.
                                        // Left mapped to MouseXRight sets rightSwap; up mapped to
                                        // MouseYUp sets downSwap.
                                        if (gyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.MouseXRight) {
                                            // Only the exact MouseXRight key on the left direction
                                            // counts. Any other mapping on left leaves rightSwap
                                            // false.
                                            rightSwap = true;
                                        }
                                        if (gyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.MouseYUp) {
                                            // Same rule on the vertical axis: MouseYUp on the up
                                            // direction sets downSwap.
                                            downSwap = true;
                                        }
                                        // The macro's layer byte is shiftIndex + 1, so shift index
                                        // 0 compiles into layer 1 and shift index 2 into layer 3.
                                        // Performance settings come from configDataAnalyzer.
                                        var macroBytesMouseAnalog = GyroVirtualMouse(XBCONTROLLER_INDEX_FLAG,
                                            ref stickDeflectionPoints, rightSwap, downSwap,
                                            gyroSensitivityX, gyroSensitivityY, gyroSmoothing,
                                            configDataAnalyzer.Performance,
                                            (byte)(shiftIndex + 1));

                                        // The release bytes for this macro are a new one-byte
                                        // array, not a compiled release sequence.
                                        byte[] macroBytes1 = new byte[1];
                                        if (macroBytesMouseAnalog == null || macroBytes1 == null) {
                                            // A null press sequence drops the gyro mouse without
                                            // an error. isTileVirtualMouseCompiled stays false, so
                                            // the next gyro direction in the loop tries again.
                                            break;
                                        }

                                        // Trace text is built only when traceWriteTag is
                                        // non-empty. The description string is passed to the macro
                                        // as sb_modifiers either way, empty or not.
                                        string gyroSourceBindingDescription = "";
                                        if (string.IsNullOrEmpty(traceWriteTag) == false) {
                                            // The activator, source and mapping texts are built
                                            // only for the tagged trace. Only the source part is
                                            // kept afterwards and handed to the macro.
                                            string gyroIndentSourceDescription = $"    Activator                         [Shift {(shiftIndex + 1)}]  ";
                                            gyroSourceBindingDescription = $"Source    -> Gamepad [{controllerType.GetLetter()} {controllerIndex}: " + "Gyro]  ";
                                            gyroIndentSourceDescription += gyroSourceBindingDescription;
                                            string mappingDescription = $"Mapping";
                                            mappingDescription += $"   -> ";
                                            mappingDescription += $"Single:";
                                            mappingDescription += $" Virtual Mouse";
                                            // Two trace lines are written: the activator with its
                                            // source, then the mapping line padded to sit under
                                            // it.
                                            Tracer.TraceWriteTag(traceWriteTag, gyroIndentSourceDescription, donotTrace: false);
                                            Tracer.TraceWriteTag(traceWriteTag, "                                                 " + mappingDescription, donotTrace: false);
                                        }

                                        // Stored on this shift layer's collection, with macroCounter
                                        // as it stands before this macro is added.
                                        bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroupMacroCounter = (int)macroCounter;
                                        // Virtual global button indices are written one-based, so
                                        // index 0 becomes 1.
                                        ushort virtualGlobalButtonIndex = (ushort)(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, XBCONTROLLER_INDEX_FLAG,
                                            VirtualGlobalAnalogButtonEnum.Gyro, (byte)(shiftIndex + 1), true).VirtualGlobalButtonIndex + 1);

                                        // Bindings without their own feature flags fall back to
                                        // DEFAULT_FEATURE_FLAG. Every macro added in this method
                                        // applies the same rule.
                                        uint macroFeatureFlag = xbBinding_TryGet.FeatureFlags != default
                                            ? (uint)xbBinding_TryGet.FeatureFlags
                                            : (uint)FeatureFlags.DEFAULT_FEATURE_FLAG;
                                        // Returns false when the macro does not fit. This fails
                                        // the layer instead of dropping only the gyro mouse.
                                        if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, (shiftIndex + 1), ref macroBytesMouseAnalog, ref macroBytes1, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                                virtualGlobalButtonIndex, 0,
                                                0, 0, 0, 0, 0,
                                                0,
                                                (byte)REWASD_MACRO_COMMAND.m_rumble, 0, 0, macroFeatureFlag, false, gyroSourceBindingDescription /* sb_modifiers */)) {
                                            Tracer.TraceWrite("CompileGamepadShift: TotalMacroSizeError!", false);
                                            return false;
                                        }
                                        // Set only after a successful add, so the remaining gyro
                                        // directions break out above.
                                        isTileVirtualMouseCompiled = true;
                                        // Leaves the do block, so the touchpad and fallback mouse
                                        // cases below do not also compile this gyro direction.
                                        break;
                                    }


                                    //Virtual Mouse for track pad 1
                                    if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnalogModeVirtualMouseAllowed(controllerType) &&
                                        xbBinding_TryGet.GamepadButton.IsPhysicalTrackPad1Direction() &&
                                        bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToAnyInvertedMouse) {
                                        // Once pad 1 has been handled in this layer by any case
                                        // that shares this flag, its other directions break out
                                        // here.
                                        if (isTouchpad1VirtualMouseCompiled) {
                                            break;
                                        }
                                        // Shift-layer touchpad group. The main-layer
                                        // Touchpad1DirectionalGroup is passed beside it for
                                        // deflection preparation and supplies the rotation.
                                        var touchpadDirectionalGroup = bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup;
                                        JALRALIA_GAMEPAD_STICK_DEFLECTION jalraLiaGamepadStickDeflection_Touchpad = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                        var stickDeflectionPoints = new List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                                        byte trackpadSensitivityX = (byte)touchpadDirectionalGroup.GlobalMouseSensitivity;
                                        byte trackpadSensitivityY = (byte)touchpadDirectionalGroup.GlobalMouseSensitivity;
                                        byte trackpadSmoothing = (byte)touchpadDirectionalGroup.MouseSmoothing;
                                        // All three trailing flags are false here, so the touchpad
                                        // mouse gets no min/max/default modifiers, unlike the gyro
                                        // mouse.
                                        stickDeflectionPoints = PrepareDirectionalGroupDeflectionShift(controllerType, touchpadDirectionalGroup, bindingCollection.Touchpad1DirectionalGroup, ref jalraLiaGamepadStickDeflection_Touchpad, licenseData, ref needAdvancedMappingFeature,
                                            false, false, false);
                                        // Same sensitivity rule as the gyro mouse: global for both
                                        // axes unless the group opts out, with values truncated to
                                        // a byte.
                                        if (touchpadDirectionalGroup.IsUseGlobalMouseSensitivity == false) {
                                            // The Y axis takes MouseSensitivityY. Both values keep
                                            // only their low 8 bits, so 256 would become 0.
                                            trackpadSensitivityX = (byte)touchpadDirectionalGroup.MouseSensitivity;
                                            trackpadSensitivityY = (byte)touchpadDirectionalGroup.MouseSensitivityY;
                                        }
                                        // Rotation comes from the main-layer touchpad group.
                                        if (CompileTrackPadToVirtualMouse(controllerIndex, controllerType, ref controllerProfile, touchpadDirectionalGroup,
                                                ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref stickDeflectionPoints, (shiftIndex + 1),
                                                ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex,
                                                ref isTouchpad1VirtualMouseCompiled, trackpadSensitivityX, trackpadSensitivityY, trackpadSmoothing,
                                                traceWriteTag, bindingCollection.Touchpad1DirectionalGroup.Rotation) == false) {

                                            // A failed touchpad mouse compile aborts the whole
                                            // layer instead of dropping only the pad.
                                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileTrackPadToVirtualMouse return false!", false);
                                            return false;
                                        }
                                        // Leaves the do block whether or not the callee set
                                        // isTouchpad1VirtualMouseCompiled.
                                        break;
                                    }

                                    //Virtual Mouse for track pad 2
                                    if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnalogModeVirtualMouseAllowed(controllerType) &&
                                        xbBinding_TryGet.GamepadButton.IsPhysicalTrackPad2Direction() &&
                                        bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToAnyInvertedMouse) {
                                        // Pad 2 guard, shared with pad 2's virtual stick, flick
                                        // stick and virtual touchpad cases in this layer.
                                        if (isTouchpad2VirtualMouseCompiled) {
                                            break;
                                        }
                                        // Same construction as pad 1 using the Touchpad2 groups.
                                        // Rotation is taken from the main-layer
                                        // Touchpad2DirectionalGroup.
                                        var touchpadDirectionalGroup = bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup;
                                        JALRALIA_GAMEPAD_STICK_DEFLECTION jalraLiaGamepadStickDeflection_Touchpad = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                        var stickDeflectionPoints = new List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                                        byte trackpadSensitivityX = (byte)touchpadDirectionalGroup.GlobalMouseSensitivity;
                                        byte trackpadSensitivityY = (byte)touchpadDirectionalGroup.GlobalMouseSensitivity;
                                        byte trackpadSmoothing = (byte)touchpadDirectionalGroup.MouseSmoothing;
                                        // Same trailing flags as pad 1: no min/max/default
                                        // modifiers and no elliptic zoning.
                                        stickDeflectionPoints = PrepareDirectionalGroupDeflectionShift(controllerType, touchpadDirectionalGroup, bindingCollection.Touchpad2DirectionalGroup, ref jalraLiaGamepadStickDeflection_Touchpad, licenseData, ref needAdvancedMappingFeature,
                                            false, false, false);
                                        if (touchpadDirectionalGroup.IsUseGlobalMouseSensitivity == false) {
                                            trackpadSensitivityX = (byte)touchpadDirectionalGroup.MouseSensitivity;
                                            trackpadSensitivityY = (byte)touchpadDirectionalGroup.MouseSensitivityY;
                                        }
                                        if (CompileTrackPadToVirtualMouse(controllerIndex, controllerType, ref controllerProfile, touchpadDirectionalGroup,
                                                ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref stickDeflectionPoints, (shiftIndex + 1),
                                                ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isTouchpad2VirtualMouseCompiled, trackpadSensitivityX, trackpadSensitivityY, trackpadSmoothing,
                                                traceWriteTag, bindingCollection.Touchpad2DirectionalGroup.Rotation) == false) {

                                            // As for pad 1, a failed compile aborts the layer.
                                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileTrackPadToVirtualMouse return false!", false);
                                            return false;
                                        }
                                        // Leaves the do block after pad 2's mouse compile, so the
                                        // generic compile does not also run for this direction.
                                        break;
                                    }

                                    // Fallback used when the button is none of the sources below,
                                    // for example a touchpad direction without an inverted mouse
                                    // binding. It keeps the collection sensitivity, empty
                                    // deflection points and no rotation.
                                    byte currentMouseSensitivity = (byte)bindingCollection.MouseSensitivity;
                                    // Starts at the collection-wide MouseSensitivity. Only the
                                    // stick and gyro branches below replace it.
                                    JALRALIA_GAMEPAD_STICK_DEFLECTION jalraLiaGamepadStickDeflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                    // Stays empty unless a stick or gyro branch below fills it.
                                    // Touchpad directions reaching this fallback pass the empty
                                    // list on to CompileStickMouse.
                                    var stickDeflectionPoints_mouse = new List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                                    //Default - No Rotation
                                    short rotationAngle = 0;

                                    // Left stick mouse: rotation and elliptic zoning come from the
                                    // main-layer group, while mappings and sensitivity come from
                                    // the shift group.
                                    if (xbBinding_TryGet.GamepadButton.IsLeftStickDirection()) {
                                        rotationAngle = bindingCollection.LeftStickDirectionalGroup.Rotation;
                                        // Elliptic dead zones apply only to Y-axis directions, and
                                        // only when the main-layer group enables them.
                                        bool isEllipticDeadZones = xbBinding_TryGet.GamepadButton.IsLeftStickDirectionYAxis() && bindingCollection.LeftStickDirectionalGroup.IsEllipticZoning;
                                        // Trailing flags: min/max/default modifiers on, elliptic
                                        // zoning as computed just above, and false for the last
                                        // flag.
                                        stickDeflectionPoints_mouse = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup,
                                            bindingCollection.LeftStickDirectionalGroup, ref jalraLiaGamepadStickDeflection, licenseData, ref needAdvancedMappingFeature,
                                            true, isEllipticDeadZones, false);
                                        // Per-axis sensitivity: X-axis mappings use
                                        // MouseSensitivity and Y-axis mappings use
                                        // MouseSensitivityY. The shift group's global value is
                                        // used when it opts in.
                                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity == false) {
                                            currentMouseSensitivity = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.MouseSensitivity;
                                            // Example: group sensitivities X 30 and Y 50 with the
                                            // global option off. A button mapped to a vertical
                                            // mouse axis gets 50, and any other mouse analog
                                            // mapping gets 30.
                                            if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(xbBinding_TryGet.SingleActivator.MappedKeyBytes)) {
                                                currentMouseSensitivity = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.MouseSensitivityY;
                                            }
                                        }
                                        else {
                                            // With the global option on, X and Y mappings share
                                            // GlobalMouseSensitivity from the shift group.
                                            currentMouseSensitivity = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.GlobalMouseSensitivity;
                                        }
                                    }

                                    // Right stick mouse follows the same rule as the left stick,
                                    // using the right stick groups.
                                    if (xbBinding_TryGet.GamepadButton.IsRightStickDirection()) {
                                        // Rotation is read from the main-layer right stick group,
                                        // not from the shift group.
                                        rotationAngle = bindingCollection.RightStickDirectionalGroup.Rotation;
                                        bool isEllipticDeadZones = xbBinding_TryGet.GamepadButton.IsRightStickDirectionYAxis() && bindingCollection.RightStickDirectionalGroup.IsEllipticZoning;
                                        stickDeflectionPoints_mouse = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup,
                                            bindingCollection.RightStickDirectionalGroup, ref jalraLiaGamepadStickDeflection, licenseData, ref needAdvancedMappingFeature,
                                            true, isEllipticDeadZones, false);
                                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsUseGlobalMouseSensitivity == false) {
                                            currentMouseSensitivity = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.MouseSensitivity;
                                            if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(xbBinding_TryGet.SingleActivator.MappedKeyBytes)) {
                                                currentMouseSensitivity = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.MouseSensitivityY;
                                            }
                                        }
                                        else {
                                            currentMouseSensitivity = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.GlobalMouseSensitivity;
                                        }

                                    }

                                    // The additional stick is handled only for IsFlydigi()
                                    // controllers. On other types its directions keep the
                                    // collection sensitivity, an empty point list and zero
                                    // rotation.
                                    if (controllerType.IsFlydigi() && xbBinding_TryGet.GamepadButton.IsAdditionalStickDirection()) {
                                        rotationAngle = bindingCollection.AdditionalStickDirectionalGroup.Rotation;
                                        bool isEllipticDeadZones = xbBinding_TryGet.GamepadButton.IsAdditionalStickDirectionYAxis() && bindingCollection.AdditionalStickDirectionalGroup.IsEllipticZoning;
                                        stickDeflectionPoints_mouse = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup,
                                            bindingCollection.AdditionalStickDirectionalGroup, ref jalraLiaGamepadStickDeflection, licenseData, ref needAdvancedMappingFeature,
                                            true, isEllipticDeadZones, false);
                                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsUseGlobalMouseSensitivity == false) {
                                            currentMouseSensitivity = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.MouseSensitivity;
                                            if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(xbBinding_TryGet.SingleActivator.MappedKeyBytes)) {
                                                currentMouseSensitivity = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.MouseSensitivityY;
                                            }
                                        }
                                        else {
                                            currentMouseSensitivity = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.GlobalMouseSensitivity;
                                        }
                                    }

                                    // Gyro directions keep rotationAngle at 0. Only the stick
                                    // sources set a rotation.
                                    if (xbBinding_TryGet.GamepadButton.IsAnyGyroTiltDirection()) {
                                        // Gyro directions go through the stick mouse path here
                                        // when the dedicated gyro branch at the top did not match,
                                        // for example while tilt mode is on.
                                        stickDeflectionPoints_mouse = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup,
                                            bindingCollection.GyroTiltDirectionalGroup, ref jalraLiaGamepadStickDeflection, licenseData, ref needAdvancedMappingFeature,
                                            true, false, false);
                                        // Same per-axis sensitivity rule as the sticks, read from
                                        // the shift gyro group.
                                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsUseGlobalMouseSensitivity == false) {
                                            currentMouseSensitivity = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.MouseSensitivity;
                                            if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(xbBinding_TryGet.SingleActivator.MappedKeyBytes)) {
                                                currentMouseSensitivity = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.MouseSensitivityY;
                                            }
                                        }
                                        else {
                                            currentMouseSensitivity = (byte)bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.GlobalMouseSensitivity;
                                        }
                                    }

                                    // Both strings stay empty when tracing is off.
                                    // CompileStickMouse still receives the indented text and
                                    // AddMacrosToList the source text.
                                    string sourceBindingDescription = "";
                                    string indentSourceDescription = "";
                                    if (string.IsNullOrEmpty(traceWriteTag) == false) {
                                        indentSourceDescription = $"    Activator                         [Shift {(shiftIndex + 1)}]  ";
                                        // Button names in the trace come from
                                        // GetGamepadButtonDescriptionForTrace, which also takes
                                        // isGyroTiltMode, so the same gyro button can be named
                                        // differently in tilt mode.
                                        sourceBindingDescription = $"Source    -> Gamepad [{controllerType.GetLetter()} {controllerIndex}: " + GetGamepadButtonDescriptionForTrace(xbBinding_TryGet.GamepadButton, controllerType, isGyroTiltMode) + "]  ";
                                        indentSourceDescription += sourceBindingDescription;
                                    }

                                    // Compiles into the binding's own MacroCompilerButtonBinding.
                                    // The resulting press bytes are checked through
                                    // IsCompiledPressMacroBytesNotNull, not through a return
                                    // value.
                                    bool isOk = xbBinding_TryGet.MacroCompilerButtonBinding.CompileStickMouse(XBCONTROLLER_INDEX_FLAG, isGyroTiltMode, ref stickDeflectionPoints_mouse,
                                        isApex2NativeMode, configDataAnalyzer.Performance, currentMouseSensitivity, (byte)bindingCollection.WheelDeflection,
                                        traceWriteTag, indentSourceDescription, REWASD_CURVE_TYPE.XBEliteCurveLinear, (byte)(shiftIndex + 1), rotationAngle);

                                    // A failed or empty compile drops this button. The break also
                                    // skips the generic compile.
                                    if (!isOk || !xbBinding_TryGet.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull) {
                                        break;
                                    }

                                    // 2048 is the macro count limit. Reaching it fails the whole
                                    // layer instead of dropping just this button.
                                    if ((macroCounter < 2048u)) {
                                        // Buttons without a valid index for this controller type
                                        // are dropped without output.
                                        if (IsGamepadButtonValid(xbBinding_TryGet.GamepadButton, controllerType, isGyroTiltMode) == false) {
                                            break;
                                        }
                                        // customFlag starts at 0, so non-gyro buttons and gyro
                                        // buttons in tilt mode pass 0.
                                        byte customFlag = 0;
                                        // Bit 1 (value 2) of customFlag marks gyro Y and Z
                                        // directions when not in tilt mode.
                                        if (xbBinding_TryGet.GamepadButton.IsGyroYZDirection() && isGyroTiltMode == false) {
                                            // Example: a gyro Y or Z direction outside tilt mode
                                            // gives customFlag 2.
                                            customFlag |= 2;
                                        }

                                        // Decides whether this button targets an analog virtual
                                        // global button or a plain gamepad button index.
                                        bool IsVirtualGlobalAnalogEnumValidLocal = IsVirtualGlobalAnalogEnumValid(xbBinding_TryGet.GamepadButton, isGyroTiltMode);

                                        // With an analog virtual global button, the target is its
                                        // one-based index and the source is 0. Otherwise the
                                        // target is the one-based gamepad button index and the
                                        // source is this controller's bit. Example: controller 1
                                        // without a virtual global button gets source 0x0002. Only
                                        // element 0 of each map is filled.
                                        VirtualGlobalAnalogButton? virtualGlobalAnalogButton = !IsVirtualGlobalAnalogEnumValidLocal ? null : virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, XBCONTROLLER_INDEX_FLAG, GetVirtualGlobalAnalogEnum(xbBinding_TryGet.GamepadButton, isGyroTiltMode), (byte)(shiftIndex + 1), true);
                                        // Example: virtual global button index 4 gives target 5
                                        // and source 0. Without one, gamepad button index 9 gives
                                        // target 10, with this controller's bit as source.
                                        ushort[] targetMap = { (ushort)(IsVirtualGlobalAnalogEnumValidLocal ? (ushort)(virtualGlobalAnalogButton!.VirtualGlobalButtonIndex + 1) :
                                            (ushort)(GetGamepadButtonIndex(xbBinding_TryGet.GamepadButton, controllerType, isGyroTiltMode, false, false) + 1)),
                                            0, 0, 0 };
                                        ushort[] sourceMap = { (ushort)(IsVirtualGlobalAnalogEnumValidLocal ? (ushort)0 : XBCONTROLLER_INDEX_FLAG), 0, 0, 0 };

                                        uint macroFeatureFlag = xbBinding_TryGet.FeatureFlags != default
                                            ? (uint)xbBinding_TryGet.FeatureFlags
                                            : (uint)FeatureFlags.DEFAULT_FEATURE_FLAG;
                                        // AddMacrosToList takes the binding itself by ref instead
                                        // of byte arrays, together with the maps, the m_rumble
                                        // command byte, customFlag and the feature flag.
                                        if (!AddMacrosToList(ref controllerProfile, ref macroCounter, (shiftIndex + 1),
                                            ref xbBinding_TryGet, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                            targetMap, sourceMap,
                                            (byte)REWASD_MACRO_COMMAND.m_rumble, 0, customFlag, macroFeatureFlag,
                                            false, false, false, false, false, sourceBindingDescription)) {
                                            Tracer.TraceWrite("CompileGamepadShift: TotalMacroSizeError!", false);
                                            return false;
                                        }
                                    }
                                    else {
                                        // Reached when 2048 or more macros have already been
                                        // counted. The layer aborts before any further add is
                                        // tried.
                                        Tracer.TraceWrite("CompileGamepadShift: macro counter >= REWASD_MAX_MACROS", false);
                                        return false;
                                    }
                                    // Success and a dropped invalid button both leave the do block
                                    // here, so a mouse analog mapping on a directional never
                                    // reaches the generic compile.
                                    break;
                                }
                            }

                            // Virtual stick handling applies to stick directions only when the
                            // shift group has no diagonal directions. Gyro directions always
                            // qualify, and touchpad directions qualify only in analog mode.
                            // Diagonal stick groups skip this block and fall through to the
                            // generic compile.
                            if (xbBinding_TryGet.GamepadButton.IsLeftStickDirection() && bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsDiagonalDirections == false ||
                                xbBinding_TryGet.GamepadButton.IsRightStickDirection() && bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsDiagonalDirections == false ||
                                xbBinding_TryGet.GamepadButton.IsAdditionalStickDirection() && bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsDiagonalDirections == false ||
                                xbBinding_TryGet.IsAnyGyroTiltDirection ||
                                (xbBinding_TryGet.IsPhysicalTrackPad1Direction && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.TouchpadAnalogMode) ||
                                (xbBinding_TryGet.IsPhysicalTrackPad2Direction && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.TouchpadAnalogMode)) {

                                //Virtual Stick
                                if (KeyScanCodeV2.IsMappedVirtualGamepadDirection(xbBinding_TryGet.SingleActivator.MappedKeyBytes) ||
                                    KeyScanCodeV2.IsMappedKeyByteMouseFlickStick(xbBinding_TryGet.SingleActivator.MappedKeyBytes) ||

                                    KeyScanCodeV2.IsMappedVirtualGamepadGyro(xbBinding_TryGet.SingleActivator.MappedKeyBytes)) {
                                    var stickDeflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                    // Stays empty when no preparation call below matches, for
                                    // example an additional stick direction on a controller not
                                    // matching IsFlydigi(). The helpers further down then receive
                                    // an empty list.
                                    var stickDeflectionPoints = new List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();

                                    // LeftStickDirectionalGroup
                                    if (xbBinding_TryGet.GamepadButton.IsLeftStickDirection()) {
                                        // Min, max and default modifiers are applied only when the
                                        // group is not itself bound to a virtual stick. Gyro tilt
                                        // always applies them.
                                        stickDeflectionPoints = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup,
                                            bindingCollection.LeftStickDirectionalGroup, ref stickDeflection, licenseData, ref needAdvancedMappingFeature,
                                            useMinMaxDefMods: !bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToVirtualRightStick,
                                            xbBinding_TryGet.GamepadButton.IsLeftStickDirectionYAxis() && bindingCollection.LeftStickDirectionalGroup.IsEllipticZoning, false);
                                    }
                                    //RightStickDirectionalGroup
                                    if (xbBinding_TryGet.GamepadButton.IsRightStickDirection()) {
                                        // Right stick preparation, using the same useMinMaxDefMods
                                        // and Y-axis elliptic zoning rules as the left stick.
                                        stickDeflectionPoints = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup,
                                            bindingCollection.RightStickDirectionalGroup, ref stickDeflection, licenseData, ref needAdvancedMappingFeature,
                                            useMinMaxDefMods: !bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToVirtualRightStick,
                                            xbBinding_TryGet.GamepadButton.IsRightStickDirectionYAxis() && bindingCollection.RightStickDirectionalGroup.IsEllipticZoning, false);
                                    }
                                    // AdditionalStickDirectionalGroup(flydigi only)
                                    if (controllerType.IsFlydigi() && xbBinding_TryGet.GamepadButton.IsAdditionalStickDirection()) {
                                        // Additional stick preparation, done only for IsFlydigi()
                                        // controllers.
                                        stickDeflectionPoints = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup,
                                            bindingCollection.AdditionalStickDirectionalGroup, ref stickDeflection, licenseData, ref needAdvancedMappingFeature,
                                            useMinMaxDefMods: !bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToVirtualRightStick,
                                            xbBinding_TryGet.GamepadButton.IsAdditionalStickDirectionYAxis() && bindingCollection.AdditionalStickDirectionalGroup.IsEllipticZoning, false);
                                    }
                                    // GyroTiltGroup
                                    if (xbBinding_TryGet.GamepadButton.IsAnyGyroTiltDirection()) {
                                        // Gyro tilt always uses min/max/default modifiers and
                                        // never elliptic zoning.
                                        stickDeflectionPoints = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup,
                                            bindingCollection.GyroTiltDirectionalGroup, ref stickDeflection, licenseData, ref needAdvancedMappingFeature,
                                            useMinMaxDefMods: true,
                                            false, false);
                                    }

                                    //Touchpad1DirectionalGroup
                                    if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) && xbBinding_TryGet.GamepadButton.IsPhysicalTrackPad1Direction()) {
                                        // Touchpad 1 is prepared only where
                                        // IsAnalogModeVirtualStickAllowed holds for this
                                        // controller type. Elliptic zoning is never applied to
                                        // touchpads.
                                        stickDeflectionPoints = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup,
                                            bindingCollection.Touchpad1DirectionalGroup, ref stickDeflection, licenseData, ref needAdvancedMappingFeature,
                                            useMinMaxDefMods: !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToVirtualRightStick,
                                            false, false);
                                    }
                                    //Touchpad2DirectionalGroup
                                    if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) && xbBinding_TryGet.GamepadButton.IsPhysicalTrackPad2Direction()) {
                                        // Touchpad 2 preparation follows the same rule as pad 1.
                                        stickDeflectionPoints = PrepareDirectionalGroupDeflectionShift(controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup,
                                            bindingCollection.Touchpad2DirectionalGroup, ref stickDeflection, licenseData, ref needAdvancedMappingFeature,
                                            useMinMaxDefMods: !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToVirtualRightStick,
                                            false, false);
                                    }

                                    // Compile VirtualLeftStick or VirtualRightStick for directional bindings -

                                    // Compile VirtualStick for LeftStickDirectionalGroup - LeftStick
                                    if (xbBinding_TryGet.GamepadButton.IsLeftStickDirection()) {
                                        // One virtual stick macro serves all four left stick
                                        // directions. The guard below lets only the first
                                        // direction emit it.
                                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToVirtualRightStick) {
                                            if (isLeftStickVirtualMouseCompiled) {
                                                break;
                                            }

                                            // Both swaps start false. Only specific mapped keys on
                                            // the left and up directions set them.
                                            bool rightSwap = false;
                                            bool downSwap = false;
                                            // controllerCommandLeft follows the left direction's
                                            // mapping and controllerCommandRight the up
                                            // direction's. Each picks the left or right stick
                                            // command, and a mapping to the opposite direction
                                            // sets the matching swap flag. Example: left mapped to
                                            // GamepadButtonRightStickRight gives m_get_right_stick
                                            // with rightSwap true. Any other mapped key keeps the
                                            // defaults.
                                            byte controllerCommandLeft = (byte)REWASD_MACRO_COMMAND.m_get_left_stick;
                                            byte controllerCommandRight = (byte)REWASD_MACRO_COMMAND.m_get_left_stick_end;
                                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight) {
                                                rightSwap = true;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickLeft) {
                                                controllerCommandLeft = (byte)REWASD_MACRO_COMMAND.m_get_right_stick;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight) {
                                                controllerCommandLeft = (byte)REWASD_MACRO_COMMAND.m_get_right_stick;
                                                rightSwap = true;
                                            }
                                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown) {
                                                downSwap = true;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickUp) {
                                                // Example: up mapped to GamepadButtonRightStickUp
                                                // gives m_get_right_stick_end as the second command,
                                                // and downSwap stays false.
                                                controllerCommandRight = (byte)REWASD_MACRO_COMMAND.m_get_right_stick_end;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown) {
                                                controllerCommandRight = (byte)REWASD_MACRO_COMMAND.m_get_right_stick_end;
                                                downSwap = true;
                                            }

                                            // Variable indices are derived from the two chosen
                                            // commands, and both the press and the release macro
                                            // use them. Changing a command for one without the
                                            // other would make press and release address different
                                            // variables.
                                            byte varGlobalVirtualStickRelativeAxisIndexHigh = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandLeft, 0);
                                            // Example: left keeps m_get_left_stick and up switches
                                            // to m_get_right_stick_end. The High indices then come
                                            // from the left stick command, and the Right indices
                                            // from the right stick end command.
                                            byte varLocalVirtualStickRelativeAxisIndexHigh = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandLeft, 0);
                                            byte varGlobalVirtualStickRelativeAxisIndexRight = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandRight, 0);
                                            byte varLocalVirtualStickRelativeAxisIndexRight = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandRight, 0);

                                            // Rotation is read from the main-layer group, not from
                                            // the shift group. Press and release both write
                                            // through m_set_left_stick.
                                            var macroBytesPress = VirtualStickPress(configDataAnalyzer, controllerType, XBCONTROLLER_INDEX_FLAG,
                                                REWASD_MACRO_COMMAND.m_get_left_stick, controllerCommandLeft, controllerCommandRight,
                                                varGlobalVirtualStickRelativeAxisIndexHigh, varLocalVirtualStickRelativeAxisIndexHigh, varGlobalVirtualStickRelativeAxisIndexRight, varLocalVirtualStickRelativeAxisIndexRight,
                                                ref stickDeflectionPoints,
                                                rightSwap, downSwap,
                                                (byte)REWASD_MACRO_COMMAND.m_set_left_stick, (byte)(shiftIndex + 1),
                                                0, 0, false, bindingCollection.LeftStickDirectionalGroup.Rotation, false, false, false);

                                            // The release sequence uses the same four variable
                                            // indices and set command as the press. It takes no
                                            // deflection points, rotation or layer byte.
                                            byte[]? macroBytesRelease = VirtualStickRelease(configDataAnalyzer, controllerCommandLeft, controllerCommandRight, varGlobalVirtualStickRelativeAxisIndexHigh, varLocalVirtualStickRelativeAxisIndexHigh, varGlobalVirtualStickRelativeAxisIndexRight, varLocalVirtualStickRelativeAxisIndexRight, (byte)REWASD_MACRO_COMMAND.m_set_left_stick);

                                            // A missing press or release sequence drops this
                                            // binding without an error. Because
                                            // isLeftStickVirtualMouseCompiled stays false, the
                                            // next left stick direction in the loop tries again.
                                            if (macroBytesPress is null || macroBytesRelease is null) {
                                                break;
                                            }

                                            // The virtual global button is requested only after
                                            // both byte arrays exist. An early break above
                                            // therefore leaves currentVirtualGlobalButtonIndex
                                            // untouched.
                                            var virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, XBCONTROLLER_INDEX_FLAG, VirtualGlobalAnalogButtonEnum.LeftStick, (byte)(shiftIndex + 1), true);

                                            // The trace shows the virtual global button index as
                                            // allocated, zero-based, while the macro receives that
                                            // index plus one.
                                            string sourceBindingDescription = "";
                                            if (string.IsNullOrEmpty(traceWriteTag) == false) {
                                                string indentSourceDescription = $"    Activator                         [Shift {(shiftIndex + 1)}]  ";
                                                sourceBindingDescription = $"Source    -> Gamepad [{controllerType.GetLetter()} {controllerIndex}: " +
                                                    $"LeftStick]  (VGB: {virtualGlobalButton.VirtualGlobalButtonIndex}) ";
                                                indentSourceDescription += sourceBindingDescription;
                                                string mappingDescription = $"Mapping";
                                                mappingDescription += $"   -> ";
                                                mappingDescription += $"Single:";
                                                // The mapping text names Virtual LeftStick when the
                                                // shift group is bound to it, and Virtual RightStick
                                                // otherwise.
                                                mappingDescription += bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToVirtualLeftStick ? $" Virtual LeftStick" : $" Virtual RightStick";
                                                Tracer.TraceWriteTag(traceWriteTag, indentSourceDescription, donotTrace: false);
                                                Tracer.TraceWriteTag(traceWriteTag, "                                                 " + mappingDescription, donotTrace: false);
                                            }

                                            uint macroFeatureFlag = xbBinding_TryGet.FeatureFlags != default
                                            ? (uint)xbBinding_TryGet.FeatureFlags
                                            : (uint)FeatureFlags.DEFAULT_FEATURE_FLAG;
                                            ushort virtualGlobalButtonIndex = (ushort)(virtualGlobalButton!.VirtualGlobalButtonIndex + 1);
                                            // Press and release both go in. The remaining numeric
                                            // arguments are zero and the command byte is m_rumble,
                                            // as in the other custom adds in this method.
                                            if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, (shiftIndex + 1), ref macroBytesPress, ref macroBytesRelease, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                                    virtualGlobalButtonIndex, 0, 0, 0, 0, 0, 0, 0,
                                                    (byte)REWASD_MACRO_COMMAND.m_rumble,
                                                    0, 0,
                                                    macroFeatureFlag,
                                                    false, sourceBindingDescription /* sb_modifiers */)) {
                                                Tracer.TraceWrite("CompileGamepadShift: TotalMacroSizeError!", false);
                                                return false;
                                            }
                                            // Set only after the macro has been added. A failed
                                            // add returns before this point.
                                            isLeftStickVirtualMouseCompiled = true;
                                            // Leaves the do block so the flick stick and virtual
                                            // direction cases do not also handle this left stick
                                            // direction.
                                            break;
                                        }
                                    }
                                    //VirtualRightStick
                                    if (xbBinding_TryGet.GamepadButton.IsRightStickDirection()) {
                                        // Right stick virtual stick, gated by the same shift-group
                                        // binding test as the left stick.
                                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToVirtualRightStick) {
                                            if (isRightStickVirtualMouseCompiled) {
                                                break;
                                            }

                                            bool rightSwap = false;
                                            bool downSwap = false;
                                            // Same selection rule as the left stick, with the
                                            // right stick as the default source. Left and up
                                            // mappings to left stick keys switch the command, and
                                            // mappings to the opposite direction set the swap
                                            // flags.
                                            byte controllerCommandLeft = (byte)REWASD_MACRO_COMMAND.m_get_right_stick;
                                            byte controllerCommandRight = (byte)REWASD_MACRO_COMMAND.m_get_right_stick_end;
                                            // Left mapped to GamepadButtonRightStickRight keeps
                                            // the right stick source and sets rightSwap.
                                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight) {
                                                rightSwap = true;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickLeft) {
                                                controllerCommandLeft = (byte)REWASD_MACRO_COMMAND.m_get_left_stick;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight) {
                                                controllerCommandLeft = (byte)REWASD_MACRO_COMMAND.m_get_left_stick;
                                                rightSwap = true;
                                            }
                                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown) {
                                                downSwap = true;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickUp) {
                                                // Up mapped to GamepadButtonLeftStickUp switches the
                                                // second command to m_get_left_stick_end without a
                                                // swap.
                                                controllerCommandRight = (byte)REWASD_MACRO_COMMAND.m_get_left_stick_end;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown) {
                                                controllerCommandRight = (byte)REWASD_MACRO_COMMAND.m_get_left_stick_end;
                                                downSwap = true;
                                            }

                                            // The indices follow the chosen commands as for the
                                            // left stick, and press and release share them.
                                            byte varGlobalVirtualStickRelativeAxisIndexHigh = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandLeft, 0);
                                            byte varLocalVirtualStickRelativeAxisIndexHigh = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandLeft, 0);
                                            byte varGlobalVirtualStickRelativeAxisIndexRight = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandRight, 0);
                                            byte varLocalVirtualStickRelativeAxisIndexRight = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandRight, 0);

                                            // For the right stick, isApex2NativeMode is forwarded
                                            // as isSN30. The left stick always passes false.
                                            var macroBytesPress = VirtualStickPress(configDataAnalyzer, controllerType, XBCONTROLLER_INDEX_FLAG,
                                                REWASD_MACRO_COMMAND.m_get_right_stick, controllerCommandLeft, controllerCommandRight,
                                                varGlobalVirtualStickRelativeAxisIndexHigh, varLocalVirtualStickRelativeAxisIndexHigh, varGlobalVirtualStickRelativeAxisIndexRight, varLocalVirtualStickRelativeAxisIndexRight,
                                                ref stickDeflectionPoints,
                                                rightSwap, downSwap,
                                                (byte)REWASD_MACRO_COMMAND.m_set_right_stick, (byte)(shiftIndex + 1),
                                                0, 0, false, bindingCollection.RightStickDirectionalGroup.Rotation, false, isApex2NativeMode, false);

                                            // The release writes through m_set_right_stick, like
                                            // the press.
                                            byte[]? macroBytesRelease = VirtualStickRelease(configDataAnalyzer, controllerCommandLeft, controllerCommandRight, varGlobalVirtualStickRelativeAxisIndexHigh, varLocalVirtualStickRelativeAxisIndexHigh, varGlobalVirtualStickRelativeAxisIndexRight, varLocalVirtualStickRelativeAxisIndexRight, (byte)REWASD_MACRO_COMMAND.m_set_right_stick);

                                            if (macroBytesPress is null || macroBytesRelease is null) {
                                                // A missing sequence drops the right stick virtual
                                                // stick. Its guard stays false, so the next right
                                                // stick direction retries.
                                                break;
                                            }

                                            // Allocated only after both sequences exist, under
                                            // VirtualGlobalAnalogButtonEnum.RightStick and this
                                            // layer's number.
                                            var virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, XBCONTROLLER_INDEX_FLAG, VirtualGlobalAnalogButtonEnum.RightStick, (byte)(shiftIndex + 1), true);

                                            string sourceBindingDescription = "";
                                            if (string.IsNullOrEmpty(traceWriteTag) == false) {
                                                string indentSourceDescription = $"    Activator                         [Main   ]  ";
                                                sourceBindingDescription = $"Source    -> Gamepad [{controllerType.GetLetter()} {controllerIndex}: " +
                                                    $"RightStick] (VGB: {virtualGlobalButton.VirtualGlobalButtonIndex}) ";
                                                indentSourceDescription += sourceBindingDescription;
                                                string mappingDescription = $"Mapping";
                                                mappingDescription += $"   -> ";
                                                mappingDescription += $"Single:";
                                                mappingDescription += bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToVirtualLeftStick ? $" Virtual LeftStick" : $" Virtual RightStick";
                                                Tracer.TraceWriteTag(traceWriteTag, indentSourceDescription, donotTrace: false);
                                                Tracer.TraceWriteTag(traceWriteTag, "                                                 " + mappingDescription, donotTrace: false);
                                            }

                                            uint macroFeatureFlag = xbBinding_TryGet.FeatureFlags != default
                                                                    ? (uint)xbBinding_TryGet.FeatureFlags
                                                                    : (uint)FeatureFlags.DEFAULT_FEATURE_FLAG;
                                            ushort virtualGlobalButtonIndex = (ushort)(virtualGlobalButton!.VirtualGlobalButtonIndex + 1);
                                            // A failed add aborts the layer.
                                            // isRightStickVirtualMouseCompiled is set only after
                                            // this call succeeds.
                                            if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, (shiftIndex + 1), ref macroBytesPress, ref macroBytesRelease, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                                    virtualGlobalButtonIndex, 0, 0, 0, 0, 0, 0, 0,
                                                    (byte)REWASD_MACRO_COMMAND.m_rumble,
                                                    0, 0,
                                                    macroFeatureFlag,
                                                    false,
                                                    sourceBindingDescription)) {
                                                Tracer.TraceWrite("CompileGamepadShift: TotalMacroSizeError!", false);
                                                return false;
                                            }
                                            isRightStickVirtualMouseCompiled = true;
                                            // Leaves the do block once the right stick virtual
                                            // stick has been emitted.
                                            break;
                                        }
                                    }
                                    //VirtualAdditionalStick
                                    if (controllerType.IsFlydigi() && !isApex2NativeMode && xbBinding_TryGet.GamepadButton.IsAdditionalStickDirection()) {
                                        // Reached only on IsFlydigi() controllers with
                                        // isApex2NativeMode off. In that mode, additional stick
                                        // directions with a virtual stick binding continue to the
                                        // later cases in this block.
                                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick ||
                                        bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToVirtualRightStick) {

                                            if (isAdditionalStickVirtualMouseCompiled) {
                                                break;
                                            }

                                            bool rightSwap = false;
                                            bool downSwap = false;
                                            // Default source is the right stick commands. Left and
                                            // up direction mappings to left stick keys switch the
                                            // source, and mappings to the opposite direction set
                                            // the swap flags.
                                            byte controllerCommandLeft = (byte)REWASD_MACRO_COMMAND.m_get_right_stick;
                                            // The default source here is the right stick command
                                            // pair, not a separate additional stick command.
                                            byte controllerCommandRight = (byte)REWASD_MACRO_COMMAND.m_get_right_stick_end;
                                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight) {
                                                rightSwap = true;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickLeft) {
                                                controllerCommandLeft = (byte)REWASD_MACRO_COMMAND.m_get_left_stick;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight) {
                                                controllerCommandLeft = (byte)REWASD_MACRO_COMMAND.m_get_left_stick;
                                                rightSwap = true;
                                            }
                                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown) {
                                                downSwap = true;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickUp) {
                                                controllerCommandRight = (byte)REWASD_MACRO_COMMAND.m_get_left_stick_end;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown) {
                                                controllerCommandRight = (byte)REWASD_MACRO_COMMAND.m_get_left_stick_end;
                                                downSwap = true;
                                            }

                                            byte varGlobalVirtualStickRelativeAxisIndexHigh = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandLeft, 0);
                                            byte varLocalVirtualStickRelativeAxisIndexHigh = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandLeft, 0);
                                            byte varGlobalVirtualStickRelativeAxisIndexRight = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandRight, 0);
                                            byte varLocalVirtualStickRelativeAxisIndexRight = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandRight, 0);

                                            // The first command passed is m_get_trigger, and true
                                            // is given as the first of the three trailing flags,
                                            // where the left and right stick presses pass false.
                                            // Output goes through m_set_right_stick.
                                            var macroBytesPress = VirtualStickPress(configDataAnalyzer, controllerType, XBCONTROLLER_INDEX_FLAG,
                                                REWASD_MACRO_COMMAND.m_get_trigger, controllerCommandLeft, controllerCommandRight,
                                                varGlobalVirtualStickRelativeAxisIndexHigh, varLocalVirtualStickRelativeAxisIndexHigh, varGlobalVirtualStickRelativeAxisIndexRight, varLocalVirtualStickRelativeAxisIndexRight,
                                                ref stickDeflectionPoints,
                                                rightSwap, downSwap,
                                                (byte)REWASD_MACRO_COMMAND.m_set_right_stick, (byte)(shiftIndex + 1),
                                                0, 0, false, bindingCollection.AdditionalStickDirectionalGroup.Rotation, true, false, false);

                                            // The release also targets m_set_right_stick, with the
                                            // same indices as the press.
                                            byte[]? macroBytesRelease = VirtualStickRelease(configDataAnalyzer, controllerCommandLeft, controllerCommandRight, varGlobalVirtualStickRelativeAxisIndexHigh, varLocalVirtualStickRelativeAxisIndexHigh, varGlobalVirtualStickRelativeAxisIndexRight, varLocalVirtualStickRelativeAxisIndexRight, (byte)REWASD_MACRO_COMMAND.m_set_right_stick);

                                            if (macroBytesPress is null || macroBytesRelease is null) {
                                                break;
                                            }

                                            // Virtual global button under
                                            // VirtualGlobalAnalogButtonEnum.AdditionalStick for
                                            // this layer.
                                            var virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, XBCONTROLLER_INDEX_FLAG, VirtualGlobalAnalogButtonEnum.AdditionalStick, (byte)(shiftIndex + 1), true);

                                            string sourceBindingDescription = "";
                                            if (string.IsNullOrEmpty(traceWriteTag) == false) {
                                                string indentSourceDescription = $"    Activator                         [Main   ]  ";
                                                sourceBindingDescription = $"Source    -> Gamepad [{controllerType.GetLetter()} {controllerIndex}: " +
                                                    $"AdditionalStick] (VGB: {virtualGlobalButton.VirtualGlobalButtonIndex}) ";
                                                indentSourceDescription += sourceBindingDescription;
                                                string mappingDescription = $"Mapping";
                                                mappingDescription += $"   -> ";
                                                mappingDescription += $"Single:";
                                                mappingDescription += bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick ? $" Virtual LeftStick" : $" Virtual RightStick";
                                                Tracer.TraceWriteTag(traceWriteTag, indentSourceDescription, donotTrace: false);
                                                Tracer.TraceWriteTag(traceWriteTag, "                                                 " + mappingDescription, donotTrace: false);
                                            }

                                            ushort virtualGlobalButtonIndex = (ushort)(virtualGlobalButton!.VirtualGlobalButtonIndex + 1);
                                            // The feature flag is computed inline here, with the
                                            // same DEFAULT_FEATURE_FLAG fallback as the other
                                            // adds.
                                            if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, (shiftIndex + 1), ref macroBytesPress, ref macroBytesRelease, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                                    virtualGlobalButtonIndex, 0, 0, 0, 0, 0, 0, 0,
                                                    (byte)REWASD_MACRO_COMMAND.m_rumble,
                                                    0, 0,
                                                    xbBinding_TryGet.FeatureFlags != default
                                                    ? (uint)xbBinding_TryGet.FeatureFlags
                                                    : (uint)FeatureFlags.DEFAULT_FEATURE_FLAG,
                                                    false,
                                                    sourceBindingDescription)) {
                                                Tracer.TraceWrite("CompileGamepadShift: TotalMacroSizeError!", false);
                                                return false;
                                            }
                                            // Set after a successful add. The remaining additional
                                            // stick directions then break out at the guard above.
                                            isAdditionalStickVirtualMouseCompiled = true;
                                            break;
                                        }
                                    }
                                    //VirtualGyroTiltStick

                                    if (xbBinding_TryGet.GamepadButton.IsGyroTiltDirection()) {
                                        // Gyro tilt virtual stick: the shift gyro group must be
                                        // bound to a virtual left or right stick.
                                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsBoundToVirtualLeftStick ||
                                        bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsBoundToVirtualRightStick) {

                                            // This branch's one-shot guard is
                                            // isAdditionalStickVirtualStickCompiled.
                                            if (isAdditionalStickVirtualStickCompiled) {
                                                break;
                                            }

                                            bool rightSwap = false;
                                            bool downSwap = false;
                                            // Same left and up mapping rule as the stick branches,
                                            // defaulting to the right stick commands.
                                            byte controllerCommandLeft = (byte)REWASD_MACRO_COMMAND.m_get_right_stick;
                                            byte controllerCommandRight = (byte)REWASD_MACRO_COMMAND.m_get_right_stick_end;
                                            // Same left direction rule as the additional stick,
                                            // with the right stick commands as default.
                                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight) {
                                                rightSwap = true;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickLeft) {
                                                controllerCommandLeft = (byte)REWASD_MACRO_COMMAND.m_get_left_stick;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight) {
                                                controllerCommandLeft = (byte)REWASD_MACRO_COMMAND.m_get_left_stick;
                                                rightSwap = true;
                                            }
                                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown) {
                                                downSwap = true;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickUp) {
                                                controllerCommandRight = (byte)REWASD_MACRO_COMMAND.m_get_left_stick_end;
                                            }
                                            else if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown) {
                                                controllerCommandRight = (byte)REWASD_MACRO_COMMAND.m_get_left_stick_end;
                                                downSwap = true;
                                            }

                                            byte varGlobalVirtualStickRelativeAxisIndexHigh = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandLeft, 0);
                                            byte varLocalVirtualStickRelativeAxisIndexHigh = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandLeft, 0);
                                            byte varGlobalVirtualStickRelativeAxisIndexRight = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandRight, 0);
                                            byte varLocalVirtualStickRelativeAxisIndexRight = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)controllerCommandRight, 0);

                                            // Press and release are built by the gyro-specific
                                            // helpers and receive isGyroTiltMode, so tilt mode and
                                            // gyro mode produce different sequences from the same
                                            // mapping.
                                            var macroBytesPress = GyroTiltVirtualStickRelativePress(configDataAnalyzer, isGyroTiltMode, XBCONTROLLER_INDEX_FLAG,
                                                bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup,
                                                controllerCommandLeft, controllerCommandRight,
                                                varGlobalVirtualStickRelativeAxisIndexHigh, varLocalVirtualStickRelativeAxisIndexHigh, varGlobalVirtualStickRelativeAxisIndexRight, varLocalVirtualStickRelativeAxisIndexRight,
                                                ref stickDeflectionPoints,
                                                rightSwap, downSwap,
                                                (byte)(shiftIndex + 1));

                                            // The release helper gets the commands, the indices
                                            // and the tilt mode, but no layer byte or deflection
                                            // points.
                                            var macroBytesRelease = GyroTiltVirtualStickRelativeRelease(configDataAnalyzer, isGyroTiltMode,
                                                controllerCommandLeft, controllerCommandRight, varGlobalVirtualStickRelativeAxisIndexHigh, varLocalVirtualStickRelativeAxisIndexHigh, varGlobalVirtualStickRelativeAxisIndexRight, varLocalVirtualStickRelativeAxisIndexRight);

                                            // A missing sequence drops the gyro virtual stick
                                            // without an error. Its guard stays false.
                                            if (macroBytesPress is null || macroBytesRelease is null) {
                                                break;
                                            }

                                            string sourceBindingDescription = "";
                                            if (string.IsNullOrEmpty(traceWriteTag) == false) {
                                                string indentSourceDescription = $"    Activator                         [Main   ]  ";
                                                sourceBindingDescription = $"Source    -> Gamepad [{controllerType.GetLetter()} {controllerIndex}: " +
                                                    $"RightStick]  ";
                                                indentSourceDescription += sourceBindingDescription;
                                                string mappingDescription = $"Mapping";
                                                mappingDescription += $"   -> ";
                                                mappingDescription += $"Single:";
                                                mappingDescription += bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsBoundToVirtualLeftStick ? $" Virtual LeftStick" : $" Virtual RightStick";
                                                Tracer.TraceWriteTag(traceWriteTag, indentSourceDescription, donotTrace: false);
                                                Tracer.TraceWriteTag(traceWriteTag, "                                                 " + mappingDescription, donotTrace: false);
                                            }

                                            // The virtual global button is Tilt in tilt mode and
                                            // Gyro otherwise. It is stored one-based: button index
                                            // 0 is written as 1.
                                            ushort virtualGlobalButtonIndex = (ushort)((isGyroTiltMode ? virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, XBCONTROLLER_INDEX_FLAG, VirtualGlobalAnalogButtonEnum.Tilt, (byte)(shiftIndex + 1), true) :
                                                virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, XBCONTROLLER_INDEX_FLAG, VirtualGlobalAnalogButtonEnum.Gyro, (byte)(shiftIndex + 1), true))!.VirtualGlobalButtonIndex + 1);
                                            uint macroFeatureFlag = xbBinding_TryGet.FeatureFlags != default
                                                                    ? (uint)xbBinding_TryGet.FeatureFlags
                                                                    : (uint)FeatureFlags.DEFAULT_FEATURE_FLAG;

                                            // A failed add aborts the layer. On success the guard
                                            // below is set.
                                            if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, (shiftIndex + 1), ref macroBytesPress, ref macroBytesRelease, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                                    virtualGlobalButtonIndex, 0, 0, 0, 0, 0, 0, 0,
                                                    (byte)REWASD_MACRO_COMMAND.m_rumble,
                                                    0, 0,
                                                    macroFeatureFlag,
                                                    false,
                                                    sourceBindingDescription)) {
                                                Tracer.TraceWrite("CompileGamepadShift: TotalMacroSizeError!", false);
                                                return false;
                                            }
                                            isAdditionalStickVirtualStickCompiled = true;
                                            // Leaves the do block after the gyro virtual stick has
                                            // been added.
                                            break;
                                        }
                                    }

                                    //Touchpad1DirectionalGroup
                                    if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) && xbBinding_TryGet.GamepadButton.IsPhysicalTrackPad1Direction()) {
                                        // Flick stick state lives on the main-layer group through
                                        // FlickStickCompiled. Once one call has compiled a flick
                                        // stick for this touchpad, later calls for other shift
                                        // layers fail this condition and skip it. Virtual left and
                                        // right stick bindings are compiled per layer and ignore
                                        // that flag.
                                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToVirtualLeftStick ||
                                            bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToVirtualRightStick ||
                                            (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToFlickStick && bindingCollection.Touchpad1DirectionalGroup.FlickStickCompiled == false)) {

                                            // firstPass holds the flick stick case. The local
                                            // guard takes the shared main-layer state so a flick
                                            // stick already compiled elsewhere is not emitted
                                            // again. Only the flick stick case marks the
                                            // main-layer group after a successful compile.
                                            bool firstPass = bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToFlickStick;
                                            if (firstPass) {
                                                isTouchpad1VirtualMouseCompiled = bindingCollection.Touchpad1DirectionalGroup.FlickStickCompiled;
                                            }

                                            // Also catches pad 1 when an earlier case of this
                                            // layer has already set the shared flag.
                                            if (isTouchpad1VirtualMouseCompiled) {
                                                break;
                                            }

                                            // The per-layer virtual stick case breaks right after
                                            // compiling. Only the flick stick case goes on to mark
                                            // the main-layer group.
                                            if (CompileBaseAnalogGroupToVirtualStickOrFlickStick(configDataAnalyzer, controllerIndex, controllerType, ref controllerProfile, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup,
                                                    ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref stickDeflectionPoints, (shiftIndex + 1),
                                                    ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex,
                                                    ref isTouchpad1VirtualMouseCompiled, traceWriteTag, false, isApex2NativeMode) == false) {
                                                // Failure aborts the layer and leaves the main-layer
                                                // FlickStickCompiled unchanged.
                                                Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!", false);
                                                return false;
                                            }
                                            // Virtual stick case: leave without touching the
                                            // main-layer flick stick state.
                                            if (firstPass == false) {
                                                break;
                                            }
                                            // Marks the main-layer pad 1 group, so later shift
                                            // layers skip their flick stick for this pad.
                                            bindingCollection.Touchpad1DirectionalGroup.FlickStickCompiled = true;
                                            break;
                                        }
                                    }

                                    //Touchpad2DirectionalGroup
                                    if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) && xbBinding_TryGet.GamepadButton.IsPhysicalTrackPad2Direction()) {
                                        // Pad 2 enters on a virtual stick binding, or on a flick
                                        // stick binding not yet compiled for the main-layer group.
                                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToVirtualLeftStick ||
                                            bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToVirtualRightStick ||
                                            (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToFlickStick && bindingCollection.Touchpad2DirectionalGroup.FlickStickCompiled == false)) {

                                            // Same rule as touchpad 1. In the flick stick case the
                                            // local guard takes the main-layer FlickStickCompiled
                                            // state, and after a successful compile the main-layer
                                            // group is marked so no other layer repeats it.
                                            bool firstPass = bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToFlickStick;
                                            if (firstPass) {
                                                isTouchpad2VirtualMouseCompiled = bindingCollection.Touchpad2DirectionalGroup.FlickStickCompiled;
                                            }

                                            // Shared pad 2 guard, which pad 2's mouse case in this
                                            // layer can also have set.
                                            if (isTouchpad2VirtualMouseCompiled) {
                                                break;
                                            }

                                            if (CompileBaseAnalogGroupToVirtualStickOrFlickStick(configDataAnalyzer, controllerIndex, controllerType, ref controllerProfile, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup,
                                                    ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref stickDeflectionPoints, (shiftIndex + 1),
                                                    ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex,
                                                    ref isTouchpad2VirtualMouseCompiled, traceWriteTag, false, isApex2NativeMode) == false) {
                                                Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!", false);
                                                return false;
                                            }
                                            // Only the flick stick case goes on to mark the
                                            // main-layer group.
                                            if (firstPass == false) {
                                                break;
                                            }
                                            // Later shift layers now skip pad 2's flick stick.
                                            bindingCollection.Touchpad2DirectionalGroup.FlickStickCompiled = true;
                                            break;
                                        }
                                    }


                                    // FlickStick -> LeftStickDirectionalGroup
                                    if (xbBinding_TryGet.GamepadButton.IsLeftStickDirectionXAxis() &&
                                        bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsBoundToFlickStick &&
                                        bindingCollection.LeftStickDirectionalGroup.FlickStickCompiled == false) {
                                        if (bindingCollection.LeftStickDirectionalGroup.FlickStickCompiled) {
                                            break;
                                        }
                                        // Only left stick X-axis directions reach this compile, so
                                        // one flick stick macro covers the stick. The guard passed
                                        // by ref is the one the left stick virtual stick case
                                        // checks.
                                        if (CompileBaseAnalogGroupToVirtualStickOrFlickStick(configDataAnalyzer, controllerIndex, controllerType, ref controllerProfile, bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup,
                                                ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref stickDeflectionPoints, (shiftIndex + 1),
                                                ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex,
                                                ref isLeftStickVirtualMouseCompiled, traceWriteTag, false, isApex2NativeMode) == false) {
                                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!", false);
                                            return false;
                                        }
                                        // Main-layer flag: later shift layers compiled from the
                                        // same bindingCollection fail the condition above and skip
                                        // the left stick flick stick.
                                        bindingCollection.LeftStickDirectionalGroup.FlickStickCompiled = true;
                                        break;
                                    }
                                    // FlickStick -> RightStickDirectionalGroup
                                    if (xbBinding_TryGet.GamepadButton.IsRightStickDirectionXAxis() &&
                                        bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsBoundToFlickStick &&
                                        bindingCollection.RightStickDirectionalGroup.FlickStickCompiled == false) {
                                        if (bindingCollection.RightStickDirectionalGroup.FlickStickCompiled) {
                                            break;
                                        }
                                        // Right stick flick stick, entered only from X-axis
                                        // directions, with isRightStickVirtualMouseCompiled passed
                                        // by ref.
                                        if (CompileBaseAnalogGroupToVirtualStickOrFlickStick(configDataAnalyzer, controllerIndex, controllerType, ref controllerProfile, bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup,
                                                ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref stickDeflectionPoints, (shiftIndex + 1),
                                                ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex,
                                                ref isRightStickVirtualMouseCompiled, traceWriteTag, false, isApex2NativeMode) == false) {
                                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!", false);
                                            return false;
                                        }
                                        // Marks the main-layer right stick group as compiled for
                                        // every later shift layer.
                                        bindingCollection.RightStickDirectionalGroup.FlickStickCompiled = true;
                                        break;
                                    }
                                    // FlickStick -> AdditionalStickDirectionalGroup(flydigi only)
                                    if (controllerType.IsFlydigi() && xbBinding_TryGet.GamepadButton.IsAdditionalStickDirectionXAxis() &&
                                        bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsBoundToFlickStick &&
                                        bindingCollection.AdditionalStickDirectionalGroup.FlickStickCompiled == false) {
                                        if (bindingCollection.AdditionalStickDirectionalGroup.FlickStickCompiled) {
                                            break;
                                        }
                                        // Additional stick flick stick, for IsFlydigi()
                                        // controllers only and entered only from X-axis
                                        // directions.
                                        if (CompileBaseAnalogGroupToVirtualStickOrFlickStick(configDataAnalyzer, controllerIndex, controllerType, ref controllerProfile, bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup,
                                                ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref stickDeflectionPoints, (shiftIndex + 1),
                                                ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex,
                                                ref isAdditionalStickVirtualMouseCompiled, traceWriteTag, false, isApex2NativeMode) == false) {
                                            Tracer.TraceWrite("CompileConfigToControllerProfileSlot: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!", false);
                                            return false;
                                        }
                                        // Marks the main-layer additional stick group as compiled.
                                        bindingCollection.AdditionalStickDirectionalGroup.FlickStickCompiled = true;
                                        break;
                                    }

                                    // Virtual gamepad direction
                                    if (KeyScanCodeV2.IsMappedVirtualGamepadDirection(xbBinding_TryGet.SingleActivator.MappedKeyBytes)) {
                                        // Both strings stay empty when there is no trace tag.
                                        string indentSourceDescription = "";
                                        string sourceBindingDescription = "";
                                        if (string.IsNullOrEmpty(traceWriteTag) == false) {
                                            indentSourceDescription = $"    Activator                         [Shift {(shiftIndex + 1)}]  ";
                                            sourceBindingDescription = $"Source    -> Gamepad [{controllerType.GetLetter()} {controllerIndex}: " + GetGamepadButtonDescriptionForTrace(xbBinding_TryGet.GamepadButton, controllerType, isGyroTiltMode) + "]  ";
                                            indentSourceDescription += sourceBindingDescription;
                                        }

                                        // The compile writes into the binding's own
                                        // MacroCompilerButtonBinding. A false result or empty
                                        // press bytes adds nothing, and the final break of this
                                        // block still keeps the generic compile from running.
                                        if (xbBinding_TryGet.MacroCompilerButtonBinding.CompileStickDirectionToVirtualDirection(configDataAnalyzer, XBCONTROLLER_INDEX_FLAG, isGyroTiltMode, ref stickDeflectionPoints,
                                                isApex2NativeMode, traceWriteTag, indentSourceDescription, (byte)(shiftIndex + 1)) &&
                                            xbBinding_TryGet.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull) {
                                            // The same 2048 limit applies here: reaching it fails
                                            // the layer, while an invalid button index only skips
                                            // the add.
                                            if (macroCounter < 2048u) {
                                                // An invalid button index skips the add without
                                                // failing the layer.
                                                if (IsGamepadButtonValid(xbBinding_TryGet.GamepadButton, controllerType, isGyroTiltMode)) {
                                                    // customFlag follows the same gyro Y/Z rule as the
                                                    // stick mouse path.
                                                    byte customFlag = 0;
                                                    if (xbBinding_TryGet.GamepadButton.IsGyroYZDirection() && isGyroTiltMode == false) {
                                                        customFlag |= 2;
                                                    }

                                                    bool isVirtualGlobalAnalogEnumValidLocal = IsVirtualGlobalAnalogEnumValid(xbBinding_TryGet.GamepadButton, isGyroTiltMode);

                                                    VirtualGlobalAnalogButton? virtualGlobalAnalogButton = !isVirtualGlobalAnalogEnumValidLocal ? null : virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, XBCONTROLLER_INDEX_FLAG, GetVirtualGlobalAnalogEnum(xbBinding_TryGet.GamepadButton, isGyroTiltMode), (byte)(shiftIndex + 1), true);
                                                    // The target is the one-based virtual global button
                                                    // index or the one-based gamepad button index, as in
                                                    // the stick mouse path.
                                                    ushort[] targetMap = { (ushort)(isVirtualGlobalAnalogEnumValidLocal ? (ushort)(virtualGlobalAnalogButton!.VirtualGlobalButtonIndex + 1) :
                                                        (ushort)(GetGamepadButtonIndex(xbBinding_TryGet.GamepadButton, controllerType, isGyroTiltMode, false, false) + 1)),
                                                        0, 0, 0 };
                                                    // The source is 0 for a virtual global button, and
                                                    // this controller's bit otherwise.
                                                    ushort[] sourceMap = { (ushort)(isVirtualGlobalAnalogEnumValidLocal ? (ushort)0 : XBCONTROLLER_INDEX_FLAG), 0, 0, 0 };

                                                    uint macroFeatureFlag = xbBinding_TryGet.FeatureFlags != default
                                                        ? (uint)xbBinding_TryGet.FeatureFlags
                                                        : (uint)FeatureFlags.DEFAULT_FEATURE_FLAG;
                                                    // Same add call as the stick mouse path, with the
                                                    // binding passed by ref.
                                                    if (!AddMacrosToList(ref controllerProfile, ref macroCounter, (shiftIndex + 1),
                                                        ref xbBinding_TryGet, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                                        targetMap, sourceMap,
                                                        (byte)REWASD_MACRO_COMMAND.m_rumble, 0, customFlag, macroFeatureFlag,
                                                        false, false, false, false, false, sourceBindingDescription)) {
                                                        Tracer.TraceWrite("CompileGamepadShift: TotalMacroSizeError!", false);
                                                        return false;
                                                    }
                                                }
                                            }
                                            else {
                                                // The counter limit has been reached, so the layer
                                                // aborts.
                                                Tracer.TraceWrite("CompileGamepadShift: macro counter >= REWASD_MAX_MACROS", false);
                                                return false;
                                            }
                                        }
                                    }

                                    // Virtual gamepad gyro
                                    if (KeyScanCodeV2.IsMappedVirtualGamepadGyro(xbBinding_TryGet.SingleActivator.MappedKeyBytes) && xbBinding_TryGet.IsStickDirection) {
                                        // Maximum deflections are computed over all LayerTotal
                                        // layers, not only this shift layer.
                                        MaxDeflectionData maxDeflections = VirtualGamepadGenerateMaxDeflections(configDataAnalyzer.LayerTotal, bindingCollection);
                                        // Reached only for stick directions. Gyro and touchpad
                                        // directions with a virtual gyro mapping get no macro from
                                        // this block. The mapped key selects the virtual gyro
                                        // command.
                                        byte virtualGyroCommand = FindVirtualGyroCommandByKeyScanCode((KeyScanCodeV2)xbBinding_TryGet.SingleActivator.MappedKey);
                                        // Left and down directions of all three sticks count as
                                        // negative. Right and up directions count as positive.
                                        bool isNegativeDirection = xbBinding_TryGet.GamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT ||
                                            xbBinding_TryGet.GamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN ||
                                            xbBinding_TryGet.GamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT ||
                                            xbBinding_TryGet.GamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN ||
                                            xbBinding_TryGet.GamepadButton == GamepadButton.BTN_THUMBSTICK_3_LEFT ||
                                            xbBinding_TryGet.GamepadButton == GamepadButton.BTN_THUMBSTICK_3_DOWN;

                                        // Right stick sources write through m_set_right_stick.
                                        // Left stick and third stick sources write through
                                        // m_set_left_stick.
                                        byte[]? macroBytesPress = VirtualGyroAnalogDirectionPress(xbBinding_TryGet.GamepadButton, XBCONTROLLER_INDEX_FLAG, isNegativeDirection, virtualGyroCommand, false,
                                            ref stickDeflectionPoints, maxDeflections,
                                            xbBinding_TryGet.GamepadButton.IsRightStickDirection() ? (byte)REWASD_MACRO_COMMAND.m_set_right_stick : (byte)REWASD_MACRO_COMMAND.m_set_left_stick,
                                            (byte)(shiftIndex + 1), isApex2NativeMode, configDataAnalyzer.Performance, true);
                                        // The release bytes are a new one-byte array. No release
                                        // sequence is compiled for the virtual gyro direction.
                                        byte[]? macroBytesRelease = new byte[1];
                                        // A null press sequence drops the direction without an
                                        // error.
                                        if (macroBytesPress is null || macroBytesRelease is null) {
                                            break;
                                        }

                                        string sourceBindingDescription = "";
                                        if (string.IsNullOrEmpty(traceWriteTag) == false) {
                                            string indentSourceDescription = $"    Activator                         [Shift {(shiftIndex + 1)}]  ";
                                            sourceBindingDescription = $"Source    -> Gamepad [{controllerType.GetLetter()} {controllerIndex}: " + GetGamepadButtonDescriptionForTrace(xbBinding_TryGet.GamepadButton, controllerType, isGyroTiltMode) + "]  ";
                                            indentSourceDescription += sourceBindingDescription;
                                            string mappingDescription = $"Mapping";
                                            mappingDescription += $"   -> ";
                                            mappingDescription += $"Single:";
                                            // The mapping text shows the mapped key bytes in hex,
                                            // with the key description, only when
                                            // IsOneKeyVirtualMappingPresent.
                                            mappingDescription += xbBinding_TryGet.SingleActivator.IsOneKeyVirtualMappingPresent ? $" (0x{xbBinding_TryGet.SingleActivator.MappedKeyBytes:X2} - {xbBinding_TryGet.SingleActivator.MappedKey.Description})" : "";
                                            Tracer.TraceWriteTag(traceWriteTag, indentSourceDescription, donotTrace: false);
                                            Tracer.TraceWriteTag(traceWriteTag, "                                                 " + mappingDescription, donotTrace: false);
                                        }

                                        // The virtual global button is allocated only after the
                                        // press sequence exists.
                                        bool isVirtualGlobalAnalogEnumValidLocal = IsVirtualGlobalAnalogEnumValid(xbBinding_TryGet.GamepadButton, isGyroTiltMode);
                                        VirtualGlobalAnalogButton? virtualGlobalAnalogButton = !isVirtualGlobalAnalogEnumValidLocal ? null : virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, XBCONTROLLER_INDEX_FLAG, GetVirtualGlobalAnalogEnum(xbBinding_TryGet.GamepadButton, isGyroTiltMode), (byte)(shiftIndex + 1), true);
                                        // Example: virtual global index 2 gives target 3.
                                        // Otherwise gamepad button index 0 gives target 1.
                                        ushort[] targetMap = { (ushort)(isVirtualGlobalAnalogEnumValidLocal ? (ushort)(virtualGlobalAnalogButton!.VirtualGlobalButtonIndex + 1) :
                                            (ushort)(GetGamepadButtonIndex(xbBinding_TryGet.GamepadButton, controllerType, isGyroTiltMode, false, false) + 1)),
                                            0, 0, 0 };
                                        uint macroFeatureFlag = xbBinding_TryGet.FeatureFlags != default
                                            ? (uint)xbBinding_TryGet.FeatureFlags
                                            : (uint)FeatureFlags.DEFAULT_FEATURE_FLAG;
                                        // Only the target index is passed. Unlike the
                                        // AddMacrosToList calls, no source controller bit goes
                                        // with it.
                                        if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, (byte)(shiftIndex + 1), ref macroBytesPress, ref macroBytesRelease, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                                targetMap[0], 0, 0, 0, 0, 0, 0, 0,
                                                (byte)REWASD_MACRO_COMMAND.m_rumble,
                                                0, 0,
                                                macroFeatureFlag,
                                                false, sourceBindingDescription /* sb_modifiers */)) {
                                            // A failed add aborts the layer.
                                            Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!", false);
                                            return false;
                                        }
                                    }
                                    // Every case inside the virtual stick block ends here. A
                                    // virtual stick, flick stick or virtual gyro mapping never
                                    // falls through to the generic compile, even when nothing was
                                    // emitted for it.
                                    break;
                                } /*Virtual Stick*/
                            }

                            // The virtual touchpad applies only to touchpad directions in analog
                            // mode.
                            if (xbBinding_TryGet.IsPhysicalTrackPad1Direction && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.TouchpadAnalogMode ||
                                xbBinding_TryGet.IsPhysicalTrackPad2Direction && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.TouchpadAnalogMode) {
                                //Virtual Touchpad
                                if (KeyScanCodeV2.IsMappedVirtualTouchpadDirection(xbBinding_TryGet.SingleActivator.MappedKeyBytes)) {
                                    // Each pad emits at most one virtual touchpad macro per layer,
                                    // guarded by the same flag its virtual mouse case uses. The
                                    // break runs whether or not a macro was emitted.
                                    if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) && xbBinding_TryGet.GamepadButton.IsPhysicalTrackPad1Direction() && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToDS4Touchpad) {
                                        // Pad 1 is compiled as a virtual touchpad only when no
                                        // other pad 1 case has set the shared flag in this layer.
                                        if (isTouchpad1VirtualMouseCompiled == false) {
                                            if (CompileSteamTrackPadToVirtualTouchpad(controllerIndex, controllerType, ref controllerProfile, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup,
                                                    ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, (shiftIndex + 1),
                                                    ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isTouchpad1VirtualMouseCompiled,
                                                    configDataAnalyzer.Performance, traceWriteTag) == false) {
                                                // Failure aborts the layer.
                                                Tracer.TraceWrite("CompileConfigToControllerProfileSlot: error! CompileSteamTrackPadToVirtualTouchpad return false!", false);
                                                return false;
                                            }
                                        }
                                        // Leaves the do block for every pad 1 direction bound to
                                        // the virtual touchpad, whether compiled now or earlier.
                                        break;
                                    }

                                    // Pad 2 counterpart, checked only when pad 1's case did not
                                    // match.
                                    if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) && xbBinding_TryGet.GamepadButton.IsPhysicalTrackPad2Direction() && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToDS4Touchpad) {
                                        if (isTouchpad2VirtualMouseCompiled == false) {
                                            if (CompileSteamTrackPadToVirtualTouchpad(controllerIndex, controllerType, ref controllerProfile, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup,
                                                    ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, (shiftIndex + 1),
                                                    ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isTouchpad2VirtualMouseCompiled,
                                                    configDataAnalyzer.Performance, traceWriteTag) == false) {
                                                Tracer.TraceWrite("CompileConfigToControllerProfileSlot: error! CompileSteamTrackPadToVirtualTouchpad return false!", false);
                                                return false;
                                            }
                                        }
                                        // Leaves the do block for pad 2 directions, compiled or
                                        // not.
                                        break;
                                    }
                                    // A virtual touchpad mapping that neither pad can take is
                                    // dropped here, without falling through to the generic
                                    // compile.
                                    break;
                                }
                            }

                            // Reached only when no directional, virtual stick or virtual touchpad
                            // case broke out first. In this branch
                            // isNormalDirectionalBindingCompiledShift is still false, because only
                            // ReCompileGamepadShift in the inherit branch can set it. So the
                            // generic compile always runs here, using layer shiftIndex + 1.
                            if (isNormalDirectionalBindingCompiledShift == false && !CompileGamepadBinding(xbBinding_TryGet, controllerIndex, id, controllerType,
                                ref controllerProfile, bindingCollection, configDataAnalyzer, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref macroCounter, (shiftIndex + 1),
                                ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature,
                                ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isCheatsExist, licenseData,
                                controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, traceWriteTag)) {
                                // A failed generic compile aborts the layer. On success the loop
                                // moves on to PopulateMacroInfo.
                                Tracer.TraceWrite("CompileGamepadShift: error! CompileGamepadBinding return false", false);
                                return false;
                            }
                        } while (false);
                    }
                }
                // Runs for every button that got this far, including those on locked engine
                // controllers and inherited buttons that needed no recompile. Only the early
                // continue paths skip it.
                XBUtils.PopulateMacroInfo(ref macroInfo, xbBinding_TryGet);
            }
            // True when this shift layer's touchpad 1 only inherits the main layer's virtual
            // touchpad binding. That requires analog mode with virtual touchpad allowed here,
            // main's pad 1 bound to the virtual touchpad with a compiled macro (counter not -1),
            // and this layer having neither its own virtual mapping nor an unmapped pad 1.
            bool IsAnyTouchpadBindingWithMouseAllowed1 = bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) && bindingCollection.LeftTouchpadDirectionalGroupMacroCounter != -1 && bindingCollection.Touchpad1DirectionalGroup.IsBoundToDS4Touchpad && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.TouchpadAnalogMode

                                                && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnyDirectionVirtualMappingPresent == false && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsUnmapped == false;
            // Mirror of the touchpad 1 test for touchpad 2, checked against
            // RightTouchpadDirectionalGroupMacroCounter and the main-layer
            // Touchpad2DirectionalGroup.
            bool IsAnyTouchpadBindingWithMouseAllowed2 = bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) && bindingCollection.RightTouchpadDirectionalGroupMacroCounter != -1 && bindingCollection.Touchpad2DirectionalGroup.IsBoundToDS4Touchpad && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.TouchpadAnalogMode

                                                && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnyDirectionVirtualMappingPresent == false && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsUnmapped == false;

            // True when both pads end up as the virtual touchpad in this layer, each either bound
            // directly in the shift layer or inherited from main. Any pairing of the two sources
            // counts. A single pad on its own never qualifies.
            bool IsAnyTouchpadBindingWithMouseAllowed = bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToDS4Touchpad && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToDS4Touchpad ||
                    bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsBoundToDS4Touchpad && IsAnyTouchpadBindingWithMouseAllowed2 ||
                    bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsBoundToDS4Touchpad && IsAnyTouchpadBindingWithMouseAllowed1 ||
                    IsAnyTouchpadBindingWithMouseAllowed1 && IsAnyTouchpadBindingWithMouseAllowed2;

            // The combined two-pad virtual touchpad macro is built only for controllers matching
            // IsAnySteam(), after the button loop, so it comes after the per-pad macros in
            // slotMacroList. The && short-circuits, so the compile runs only when the condition
            // holds.
            if ((controllerType.IsAnySteam() && IsAnyTouchpadBindingWithMouseAllowed) &&
                CompileSteamTrackPadsToVirtualTouchpad(controllerIndex, controllerType, ref controllerProfile, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, (shiftIndex + 1),
                            ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, configDataAnalyzer.Performance, traceWriteTag) == false) {
                // A failed combined touchpad compile fails the layer after all its buttons have
                // already been compiled.
                Tracer.TraceWrite("CompileGamepadShift: CompileSteamTrackPadsToVirtualTouchpad return false!", false);
                return false;
            }
            // Reached after the loop and the optional combined touchpad step. The ref counters,
            // lists and flags now hold this layer's additions for the next call.
            return true;
        }


        #endregion
    }
}
