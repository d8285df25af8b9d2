/*
 * Turns one controller's main-layer bindings into driver macros. It walks the fixed gamepad button
 * description table and sends each usable binding through up to four stages in turn: analog mouse;
 * virtual stick, flick stick or virtual gyro; analog touchpad to virtual touchpad; and finally the
 * generic per-binding compiler. A stage that consumes a binding breaks out of the do/while block,
 * so later stages never see it, and each binding that passed the skip checks is then recorded in
 * macroInfo. Whole-group outputs, such as a stick bound to a virtual stick, are built once by the
 * first direction of that group that reaches them, and their macro numbers are recorded in the
 * collection's per-group counters. The ref counters for macros, macro slots and virtual global
 * buttons are threaded through every add, so the order of bindings and stages fixes the numbering,
 * and a combined macro for both touchpads may be added after the loop.
 */
using System;
using System.Collections.Generic;
using JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Services.Interfaces;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Compiles the main layer (layer 0 is passed throughout) of one controller's bindings into
        /// driver macros and profile settings. It returns false only when a macro cannot be added,
        /// the 2048-macro limit is reached, or a group sub-compiler fails. Any partial macro state
        /// written before the failure stays in the ref arguments. The need*Feature flags are only
        /// ever set to true here, never cleared, so the caller can accumulate them across
        /// controllers.
        /// </summary>
        private static bool CompileGamepad(byte controllerIndex, ulong id, ControllerTypeEnum controllerType, ref BelsaZo.JALRALIA_KERNEL_REMAP[,] remap, ref BelsaZo.REWASD_CONTROLLER_PROFILE controllerProfile, MainXBBindingCollection bindingCollection, ConfigDataAnalyzer configDataAnalyzer, ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons, ref uint macroCounter, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref bool needMobileControllerFeature, ref bool needRadialMenuFeature, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref bool isCheatsExist, LicenseData licenseData, bool controllerAnalogTriggersPresent, bool controllerTriggerRumbleMotorPresent, bool controllerGyroPresent, bool joyconPair, ref MacroInfo macroInfo, bool isClone, string traceWriteTag, IUserSettingsService userSettingsService)
        {
            // One bit per controller slot identifies this controller in every macro and virtual
            // global button request. For example, index 0 gives 0x0001 and index 3 gives 0x0008.
            // The mask is 16 bits wide, so it only has room for indices 0 to 15.
            ushort controllerIndexByte = (ushort)(1 << controllerIndex);

            // Despite their names, these seven flags work as once-per-group guards. A directional
            // group has up to four direction bindings, and each of them reaches the group branches
            // below. The first to compile the group's single macro sets its flag, and every later
            // direction of that group breaks out at the flag check. A flag is set only after its
            // macro is added, so if macro building fails, the next direction of the same group
            // tries again.
            bool isVirtualXInverted = false;
            // The left and right stick guards are each shared by two branches of the same stick:
            // the virtual-stick branch and the flick-stick branch. For example, once the
            // left-stick virtual-stick branch sets isVirtualXInverted, a left-stick X direction
            // that would otherwise reach the flick-stick branch breaks at its guard check instead.
            // The flick-stick branches also pass the guard by ref to
            // CompileBaseAnalogGroupToVirtualStickOrFlickStick.
            bool isVirtualRXInverted = false;
            bool isVirtualThirdXInverted = false;
            // The two gyro guards are independent. isVirtualGyroTiltDirectionInverted is set only
            // by the gyro virtual-stick branch, and isVirtualGyroMouseInverted only by the gyro
            // virtual-mouse branch, both directly in this method.
            bool isVirtualGyroTiltDirectionInverted = false;
            bool isVirtualGyroMouseInverted = false;
            // Unlike the stick and gyro guards, the two touchpad guards are never assigned
            // directly in this method. They change only through the by-ref argument given to the
            // touchpad sub-compilers for virtual mouse, virtual stick or flick stick, and virtual
            // touchpad.
            bool isVirtualTouchpad1XInverted = false;
            bool isVirtualTouchpad2XInverted = false;
            // Passed on to the stick-to-mouse compile, the right-stick virtual stick press, the
            // shared virtual-stick/flick-stick compiler, the per-direction virtual direction
            // compile and the virtual gyro press. Besides this, it blocks the additional-stick
            // virtual-stick branch when true.
            bool isNativeMode = false;
            // Left unassigned here because it is set from the controller type before its single
            // read in the registry check below.
            bool isGyroTiltTemporaryNativeModeNeeded;
            // The power-off timeout is written only when the option is on and the value is 1 to
            // 255, so it fits the byte field. 0, negative or larger values leave the profile's
            // existing value unchanged.
            if (userSettingsService.TurnOffControllerOption)
            {
                // The setting is only read when the option is on, and it is range-checked as an
                // int before it is narrowed to a byte.
                int turnOffTimeout = userSettingsService.TurnOffControllerTimeout;
                // For example, 120 passes and is stored as byte 120. Values of 0 or 300 fail the
                // check, so the profile keeps whatever value it already held for this controller.
                if (turnOffTimeout > 0 && turnOffTimeout <= 255)
                {
                    // Each controller writes only its own slot, selected by controllerIndex, so
                    // compiling several controllers into one profile does not overwrite the
                    // others' timeouts.
                    controllerProfile.PowerDownTimeout[controllerIndex] = (byte)turnOffTimeout;
                }
            }
            // Read once for the whole controller. It feeds the skip check, the trace descriptions,
            // button validity, the virtual global analog enum, the gyro select byte, the gyro
            // virtual-mouse condition, and the choice between the Tilt and Gyro virtual buttons in
            // the gyro virtual-stick branch.
            bool isTilt = bindingCollection.GyroTiltDirectionalGroup.IsTiltMode;
            // Native mode applies only to the Flydigi Apex 2 with its additional stick group set
            // to native. It changes how sticks compile below and disables the Flydigi
            // additional-stick virtual stick branch.
            if (controllerType.IsFlydigiApex2() && bindingCollection.AdditionalStickDirectionalGroup.IsNativeMode)
            {
                // Set once before the loop and not changed afterwards, so every binding of this
                // controller is compiled with the same native-mode value.
                isNativeMode = true;
            }
            // True for any Flydigi type, and used only to force the bit set below.
            isGyroTiltTemporaryNativeModeNeeded = controllerType.IsFlydigi();
            // The bitwise | evaluates both operands, so the registry value is read even for
            // Flydigi controllers. Any Flydigi type forces this controller's bit in variable 35
            // on. The bits are only ORed in and never cleared here, so a bit set earlier for this
            // index stays set.
            if (RegistryHelper.GetValue("Config", "IsGyroYawDefault", 0, throwException: false) == 0x1 | isGyroTiltTemporaryNativeModeNeeded)
            {
                // For example, controllerIndex 2 ORs 0x4 into variable 35, and the bits that
                // belong to other controllers stay as they are.
                controllerProfile.ProfileVariables[35] |= (1 << controllerIndex);
            }
            // Only a value of exactly 1 sets this controller's bit in variable 36. Any other value
            // leaves the bit as it is.
            if (RegistryHelper.GetValue("Config", "IsGyroInitialStateOffDefault", 0, throwException: false) == 0x1)
            {
                // This read does not depend on the controller type, unlike the check for variable
                // 35 above, so no controller type forces this bit on.
                controllerProfile.ProfileVariables[36] |= (1 << controllerIndex);
            }
            // Every source starts from the global mouse sensitivity, cut to a byte. Groups set to
            // use their own sensitivity then replace both axes.
            byte virtualXSensXToMouse = (byte)bindingCollection.MouseSensitivity;
            byte virtualXSensYToMouse = (byte)bindingCollection.MouseSensitivity;
            byte virtualRXSensXToMouse = (byte)bindingCollection.MouseSensitivity;
            byte virtualRXSensYToMouse = (byte)bindingCollection.MouseSensitivity;
            byte virtualThirdXSensXToMouse = (byte)bindingCollection.MouseSensitivity;
            byte virtualThirdXSensYToMouse = (byte)bindingCollection.MouseSensitivity;
            // The gyro pair is used in two places: the gyro virtual-mouse macro, and gyro/tilt
            // directions in the analog-mouse stage, where the X or Y value is chosen by the mapped
            // axis.
            byte virtualGyroSensXToMouse = (byte)bindingCollection.MouseSensitivity;
            byte virtualGyroSensYToMouse = (byte)bindingCollection.MouseSensitivity;
            // The touchpad pairs are read only by the touchpad virtual-mouse calls. Analog-mode
            // touchpad directions that reach the generic analog-mouse path use the global value
            // instead.
            byte virtualTouchpad1SensXToMouse = (byte)bindingCollection.MouseSensitivity;
            byte virtualTouchpad1SensYToMouse = (byte)bindingCollection.MouseSensitivity;
            byte virtualTouchpad2SensXToMouse = (byte)bindingCollection.MouseSensitivity;
            byte virtualTouchpad2SensYToMouse = (byte)bindingCollection.MouseSensitivity;
            // Smoothing exists only for gyro and the two touchpads, and it is taken from each
            // group with no global fallback.
            byte virtualStickGyroSmoothingToMouse = (byte)bindingCollection.GyroTiltDirectionalGroup.MouseSmoothing;
            // Touchpad smoothing goes only into CompileTrackPadToVirtualMouse, and gyro smoothing
            // only into GyroVirtualMouse. No other path reads these three values.
            byte virtualTouchpad1SmoothingToMouse = (byte)bindingCollection.Touchpad1DirectionalGroup.MouseSmoothing;
            byte virtualTouchpad2SmoothingToMouse = (byte)bindingCollection.Touchpad2DirectionalGroup.MouseSmoothing;
            // Each group is checked on its own. For example, the left stick can use its own X/Y
            // values while the right stick keeps the global ones. The helper receives the global
            // value and writes the group's pair through the two refs.
            if (!bindingCollection.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                GetDirectionalGroupMouseSensitivity((byte)bindingCollection.MouseSensitivity, bindingCollection.LeftStickDirectionalGroup, ref virtualXSensXToMouse, ref virtualXSensYToMouse);
            }
            if (!bindingCollection.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                GetDirectionalGroupMouseSensitivity((byte)bindingCollection.MouseSensitivity, bindingCollection.RightStickDirectionalGroup, ref virtualRXSensXToMouse, ref virtualRXSensYToMouse);
            }
            if (!bindingCollection.AdditionalStickDirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                GetDirectionalGroupMouseSensitivity((byte)bindingCollection.MouseSensitivity, bindingCollection.AdditionalStickDirectionalGroup, ref virtualThirdXSensXToMouse, ref virtualThirdXSensYToMouse);
            }
            if (!bindingCollection.GyroTiltDirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                GetDirectionalGroupMouseSensitivity((byte)bindingCollection.MouseSensitivity, bindingCollection.GyroTiltDirectionalGroup, ref virtualGyroSensXToMouse, ref virtualGyroSensYToMouse);
            }
            if (!bindingCollection.Touchpad1DirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                GetDirectionalGroupMouseSensitivity((byte)bindingCollection.MouseSensitivity, bindingCollection.Touchpad1DirectionalGroup, ref virtualTouchpad1SensXToMouse, ref virtualTouchpad1SensYToMouse);
            }
            if (!bindingCollection.Touchpad2DirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                GetDirectionalGroupMouseSensitivity((byte)bindingCollection.MouseSensitivity, bindingCollection.Touchpad2DirectionalGroup, ref virtualTouchpad2SensXToMouse, ref virtualTouchpad2SensYToMouse);
            }
            // -1 marks a group as not compiled in this run. A counter is set only when that
            // group's whole-group macro is built.
            bindingCollection.LeftStickDirectionalGroupMacroCounter = -1;
            // These counters live on the collection, not in locals, so they remain readable after
            // this method returns. Resetting them first means values left from an earlier compile
            // do not carry over.
            bindingCollection.RightStickDirectionalGroupMacroCounter = -1;
            bindingCollection.AdditionalStickDirectionalGroupMacroCounter = -1;
            bindingCollection.GyroTiltDirectionalGroupMacroCounter = -1;
            // The touchpad counters are named Left and Right. The Touchpad1 branches write
            // LeftTouchpadDirectionalGroupMacroCounter, and the Touchpad2 branches write
            // RightTouchpadDirectionalGroupMacroCounter.
            bindingCollection.LeftTouchpadDirectionalGroupMacroCounter = -1;
            bindingCollection.RightTouchpadDirectionalGroupMacroCounter = -1;
            // Bindings are visited in the fixed order of the description table. That order sets
            // macro order and decides which direction of a group triggers the group's one-time
            // compile.
            foreach (GamepadButtonDescription buttonDescription in GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS)
            {
                // A null result means the collection holds no binding for this button, which the
                // next check relies on.
                XBBinding xbBinding = bindingCollection.TryGetValue(buttonDescription.Button);
                // Buttons with no binding in the collection are skipped and contribute nothing to
                // macroInfo.
                if (xbBinding == null)
                {
                    continue;
                }
                // Bindings the hardware or configuration cannot use are dropped before any licence
                // checks. The checks cover missing analog triggers or gyro, tilt mode, Joy-Con
                // pairing and cloned controllers.
                if (SkipAnalyzeGamepadButton(xbBinding.GamepadButton, controllerIndex, controllerType, controllerAnalogTriggersPresent, controllerGyroPresent, isTilt, joyconPair, isClone))
                {
                    continue;
                }
                // This check runs only while the turbo licence is locked and the flag is not yet
                // set. A toggle flag counts as needing the rapid-fire feature just as turbo does.
                if (!licenseData.IsTurboFeatureUnlocked && !needRapidFireFeature)
                {
                    // Both checks set the same flag. Once it is true, the outer condition stops
                    // these tests for every later binding of this call and of any later call that
                    // passes the flag back in.
                    if (xbBinding.IsAnyCompilerTurboFlagPresent)
                    {
                        needRapidFireFeature = true;
                    }
                    if (xbBinding.IsAnyCompilerToggleFlagPresent)
                    {
                        needRapidFireFeature = true;
                    }
                }
                // Engine-type controllers without the mobile-controller licence are flagged and
                // skipped entirely. Because this is a continue, not a break, PopulateMacroInfo is
                // not called for them either. The turbo and toggle check above has already run, so
                // such bindings can still raise needRapidFireFeature.
                if (!licenseData.IsMobileControllerFeatureUnlocked && controllerType.IsAnyEngineController())
                {
                    // The flag is raised from the licence and controller type alone, whether or
                    // not the binding would have produced a macro.
                    needMobileControllerFeature = true;
                    continue;
                }
                // The do/while(false) exists so that break means "done with this binding". Each
                // break jumps to PopulateMacroInfo below. A return false instead aborts the whole
                // controller compile. Any branch that breaks also keeps the binding away from the
                // generic CompileGamepadBinding call at the end of the block.
                do
                {
                    // These are read fresh for each binding. They decide, further down, whether a
                    // stick direction may enter the virtual-stick stage or must go to the generic
                    // compiler.
                    bool isVirtualXDiagonalDirections = bindingCollection.LeftStickDirectionalGroup.IsDiagonalDirections;
                    bool isVirtualRXDiagonalDirections = bindingCollection.RightStickDirectionalGroup.IsDiagonalDirections;
                    // The additional stick keeps its group setting even on SNES types, because
                    // only the left and right values are forced off below.
                    bool isVirtualThirdXDiagonalDirections = bindingCollection.AdditionalStickDirectionalGroup.IsDiagonalDirections;
                    // SNES types always treat the left and right sticks as non-diagonal, which
                    // routes their directions into the virtual-stick stage below.
                    if (controllerType.IsSNES())
                    {
                        isVirtualXDiagonalDirections = false;
                        isVirtualRXDiagonalDirections = false;
                    }

                    // The analog-mouse stage covers stick directions, gyro/tilt directions, and
                    // touchpad directions whose pad is in analog mode. A binding that enters it
                    // but is not mapped to an analog mouse axis goes on to the next stage.
                    if (xbBinding.IsStickDirection ||
                        xbBinding.IsAnyGyroTiltDirection ||
                        (xbBinding.IsPhysicalTrackPad1Direction && bindingCollection.Touchpad1DirectionalGroup.TouchpadAnalogMode ||
                         xbBinding.IsPhysicalTrackPad2Direction && bindingCollection.Touchpad2DirectionalGroup.TouchpadAnalogMode))
                    {
                        // A stick, gyro or analog-mode touchpad direction that is not mapped to an
                        // analog mouse axis skips this whole block. It is then tested by the
                        // virtual-stick stage next, with nothing compiled yet.
                        if (KeyScanCodeV2.IsMappedKeyByteMouseAnalog(xbBinding.SingleActivator.MappedKeyBytes))
                        {
                            // A fresh mapping and list are made per binding. The gyro
                            // virtual-mouse branch replaces the list with the one
                            // PrepareDirectionalGroupDeflection returns, which also fills the
                            // mapping through its ref argument.
                            BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION virtualStickDeflectionMapping = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                            List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionList = new List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                            // In gyro mode, not tilt, a gyro group bound to an inverted mouse is
                            // compiled once as a whole-group virtual mouse macro. No per-direction
                            // analog macros are produced for it.
                            if (xbBinding.GamepadButton.IsGyroTiltDirection() && 
                                !isTilt &&
                                bindingCollection.GyroTiltDirectionalGroup.IsBoundToAnyInvertedMouse)
                            {
                                // A second gyro direction of the same group lands here after the
                                // first has added the group macro, and ends with no macro of its
                                // own.
                                if (isVirtualGyroMouseInverted)
                                {
                                    break;
                                }
                                // The gyro group is prepared with true and false as the last two
                                // arguments. The touchpad virtual-mouse branches below pass false
                                // and false, and the stick paths pass true together with their
                                // elliptic-zoning value.
                                deflectionList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.GyroTiltDirectionalGroup, ref virtualStickDeflectionMapping, licenseData, ref needAdvancedMappingFeature, true, false);
                                // Both axes default to not inverted. Only the two exact mappings
                                // tested next change them, so, for example, Left mapped to
                                // MouseXLeft keeps X uninverted.
                                bool isInvertedByX = false;
                                bool isInvertedByY = false;
                                // Inversion is inferred from the group's mapping. Left mapped to
                                // MouseXRight marks X as inverted. Up mapped to MouseYUp marks Y
                                // as inverted. Any other mapping leaves that axis uninverted.
                                if (bindingCollection.GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.MouseXRight)
                                {
                                    isInvertedByX = true;
                                }
                                if (bindingCollection.GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.MouseYUp)
                                {
                                    isInvertedByY = true;
                                }
                                // The press macro is built from the prepared deflection list, the
                                // two inversion flags, the gyro sensitivity pair, the gyro
                                // smoothing and the performance setting. Its release counterpart
                                // is the single-byte array made next.
                                byte[] gamepadGyroToVirtualMouseMacro = GyroVirtualMouse(controllerIndexByte, ref deflectionList, isInvertedByX, isInvertedByY, virtualGyroSensXToMouse, virtualGyroSensYToMouse, virtualStickGyroSmoothingToMouse, configDataAnalyzer.Performance);
                                // The release part of this macro is a single zero byte.
                                byte[] fixedUpdatePressMacroBytes = new byte[1];
                                // A null press macro ends this binding with no macro and no error.
                                // The guard stays false, so the next gyro direction of the group
                                // tries the whole build again.
                                if (gamepadGyroToVirtualMouseMacro == null || fixedUpdatePressMacroBytes == null)
                                {
                                    break;
                                }
                                // When no trace tag is given, the trace string stays empty and
                                // that empty string is what the add call receives.
                                string traceMappingInfoforMacro = "";
                                if (!String.IsNullOrEmpty(traceWriteTag))
                                {
                                    string line;
                                    line = "    Activator                         [Main   ]  ";
                                    // The source part names the controller letter and index
                                    // followed by Gyro. It is kept in its own variable because the
                                    // add call below receives it again.
                                    traceMappingInfoforMacro = "Source    -> Gamepad [" + controllerType.GetLetter() + " " + controllerIndex + ": " + "Gyro]" + "  ";
                                    line += traceMappingInfoforMacro;
                                    string line1;
                                    line1 = "Mapping";
                                    line1 += "   -> ";
                                    line1 += "Single:";
                                    line1 += " Virtual Mouse";
                                    // The first trace line is written with on-screen output off,
                                    // and the mapping line uses the call's default output setting.
                                    Tracer.TraceWriteTag(traceWriteTag, line, onScreenOutput: false);
                                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + line1);
                                }
                                // This records macroCounter as it stood before the gyro macro is
                                // added. The touchpad branches below record it after their compile
                                // call instead.
                                bindingCollection.GyroTiltDirectionalGroupMacroCounter = (int)macroCounter;
                                // Directional-group macros are keyed by virtual global button
                                // index + 1. For example, virtual button index 0 is passed as 1.
                                ushort gamepadMacroDirectionalGroupButtonsByte = (ushort)(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexByte, VirtualGlobalAnalogButtonEnum.Gyro).VirtualGlobalButtonIndex + 1);
                                // A binding with no feature flags of its own is given 32.
                                uint gyroFeatureFlags = (uint)(xbBinding.FeatureFlags != 0 ? xbBinding.FeatureFlags : 32);
                                // Layer 0 is passed as the third argument, as in every add in this
                                // method. The press and release arrays go by ref, and the virtual
                                // button id from above is the only non-zero id.
                                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref gamepadGyroToVirtualMouseMacro, ref fixedUpdatePressMacroBytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, gamepadMacroDirectionalGroupButtonsByte, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, gyroFeatureFlags, false, traceMappingInfoforMacro))
                                {
                                    // A failed add aborts the whole compile. The gyro-mouse guard
                                    // is not set, so nothing past this point runs.
                                    Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!");
                                    return false;
                                }
                                // The guard is set only after a successful add, so a failed build
                                // or an aborted compile never marks the gyro group as done.
                                isVirtualGyroMouseInverted = true;
                                break;
                            }
                            else if (bindingCollection.Touchpad1DirectionalGroup.IsAnalogModeVirtualMouseAllowed(controllerType) && xbBinding.GamepadButton.IsPhysicalTrackPad1Direction() && bindingCollection.Touchpad1DirectionalGroup.IsBoundToAnyInvertedMouse)
                            {
                                // This guard is shared with the Touchpad1 virtual-stick and
                                // virtual-touchpad branches. If any of them has already handled
                                // the pad, later Touchpad1 directions stop here.
                                if (isVirtualTouchpad1XInverted)
                                {
                                    break;
                                }
                                // This is a local alias, so the same group object reaches both
                                // PrepareDirectionalGroupDeflection and
                                // CompileTrackPadToVirtualMouse.
                                BaseTouchpadDirectionalGroup bindingDirectionalGroup = bindingCollection.Touchpad1DirectionalGroup;
                                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION trackpadDeflectionMapping = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> trackpadDeflectionList = new List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                                // Touchpads pass false and false for the two flags, where the gyro
                                // virtual-mouse call passes true and false.
                                trackpadDeflectionList = PrepareDirectionalGroupDeflection(controllerType, bindingDirectionalGroup, ref trackpadDeflectionMapping, licenseData, ref needAdvancedMappingFeature, false, false);
                                // The sub-compiler receives the prepared deflection list, layer 0,
                                // the shared counters, the Touchpad1 guard by ref, and the pad's
                                // own sensitivity pair, smoothing and rotation. A false return
                                // ends the whole controller compile.
                                if (!CompileTrackPadToVirtualMouse(controllerIndex, controllerType, ref controllerProfile, bindingDirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref trackpadDeflectionList, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isVirtualTouchpad1XInverted, virtualTouchpad1SensXToMouse, virtualTouchpad1SensYToMouse, virtualTouchpad1SmoothingToMouse, traceWriteTag, bindingCollection.Touchpad1DirectionalGroup.Rotation))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileTrackPadToVirtualMouse return false!");
                                    return false;
                                }
                                // This records macroCounter after the compile call, which may have
                                // advanced it.
                                bindingCollection.LeftTouchpadDirectionalGroupMacroCounter = (int)macroCounter;
                                // The binding is finished here whether or not the sub-compiler
                                // produced anything, so it never reaches the later stages or the
                                // generic compiler.
                                break;
                            }
                            else if (bindingCollection.Touchpad2DirectionalGroup.IsAnalogModeVirtualMouseAllowed(controllerType) && xbBinding.GamepadButton.IsPhysicalTrackPad2Direction() && bindingCollection.Touchpad2DirectionalGroup.IsBoundToAnyInvertedMouse)
                            {
                                // This mirrors the Touchpad1 branch above. It uses the Touchpad2
                                // guard, sensitivities, smoothing and rotation, and its result is
                                // recorded in RightTouchpadDirectionalGroupMacroCounter.
                                if (isVirtualTouchpad2XInverted)
                                {
                                    break;
                                }
                                BaseTouchpadDirectionalGroup bindingDirectionalGroup = bindingCollection.Touchpad2DirectionalGroup;
                                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION trackpadDeflectionMapping = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> trackpadDeflectionList = new List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                                trackpadDeflectionList = PrepareDirectionalGroupDeflection(controllerType, bindingDirectionalGroup, ref trackpadDeflectionMapping, licenseData, ref needAdvancedMappingFeature, false, false);
                                if (!CompileTrackPadToVirtualMouse(controllerIndex, controllerType, ref controllerProfile, bindingDirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref trackpadDeflectionList, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isVirtualTouchpad2XInverted, virtualTouchpad2SensXToMouse, virtualTouchpad2SensYToMouse, virtualTouchpad2SmoothingToMouse, traceWriteTag, bindingCollection.Touchpad2DirectionalGroup.Rotation))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileTrackPadToVirtualMouse return false!");
                                    return false;
                                }
                                // As for Touchpad1, the counter is read after the sub-compiler has
                                // run, so it reflects any macros that call added.
                                bindingCollection.RightTouchpadDirectionalGroupMacroCounter = (int)macroCounter;
                                break;
                            }
                            // Sensitivity starts at the global value and is replaced by the source
                            // group's X or Y value. The Y value is used only when the mapped key
                            // is an analog mouse Y axis. An analog-mode touchpad direction that
                            // reaches this point matches none of the four source checks. It
                            // therefore keeps the global sensitivity, rotation 0 and an empty
                            // deflection list.
                            byte analogModeSensitivity = (byte)(bindingCollection.MouseSensitivity);
                            // These are new objects separate from the ones made at the start of
                            // this block. The per-direction compile below receives
                            // deflectionList1, not deflectionList.
                            BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION deflectionMapping = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                            List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionList1 = new List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                            // Only the three stick sources change this value, so gyro directions
                            // compile with rotation 0.
                            short rotation = 0;
                            if (xbBinding.GamepadButton.IsLeftStickDirection())
                            {
                                // The left stick's rotation is the group-wide value, so all four
                                // left-stick directions compile with the same rotation.
                                rotation = bindingCollection.LeftStickDirectionalGroup.Rotation;
                                // Elliptic zoning is applied only to the Y-axis directions of a
                                // stick, and only when the group enables it.
                                bool isEllipticZoningY = xbBinding.GamepadButton.IsLeftStickDirectionYAxis() && bindingCollection.LeftStickDirectionalGroup.IsEllipticZoning;
                                // The fifth argument is true on every stick path of this stage,
                                // and the sixth is true only for a Y-axis direction of a group
                                // with elliptic zoning enabled.
                                deflectionList1 = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.LeftStickDirectionalGroup, ref deflectionMapping, licenseData, ref needAdvancedMappingFeature, true, isEllipticZoningY);
                                analogModeSensitivity = virtualXSensXToMouse;
                                // For example, with group sensitivities X = 40 and Y = 60, a
                                // left-stick direction mapped to an analog mouse Y axis compiles
                                // with 60, and one mapped to an X axis with 40.
                                if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(xbBinding.SingleActivator.MappedKeyBytes))
                                {
                                    analogModeSensitivity = virtualXSensYToMouse;
                                }
                            }
                            // This is a separate if rather than an else-if. For a button that
                            // several of these checks accept, the values set last are the ones
                            // used.
                            if (xbBinding.GamepadButton.IsRightStickDirection())
                            {
                                rotation = bindingCollection.RightStickDirectionalGroup.Rotation;
                                bool isEllipticZoningY = xbBinding.GamepadButton.IsRightStickDirectionYAxis() && bindingCollection.RightStickDirectionalGroup.IsEllipticZoning;
                                deflectionList1 = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.RightStickDirectionalGroup, ref deflectionMapping, licenseData, ref needAdvancedMappingFeature, true, isEllipticZoningY);
                                analogModeSensitivity = virtualRXSensXToMouse;
                                if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(xbBinding.SingleActivator.MappedKeyBytes))
                                {
                                    analogModeSensitivity = virtualRXSensYToMouse;
                                }
                            }
                            // The additional stick follows the same rule using the third-stick
                            // sensitivity pair and its own rotation.
                            if (xbBinding.GamepadButton.IsAdditionalStickDirection())
                            {
                                rotation = bindingCollection.AdditionalStickDirectionalGroup.Rotation;
                                bool isEllipticZoningY = xbBinding.GamepadButton.IsAdditionalStickDirectionYAxis() && bindingCollection.AdditionalStickDirectionalGroup.IsEllipticZoning;
                                deflectionList1 = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.AdditionalStickDirectionalGroup, ref deflectionMapping, licenseData, ref needAdvancedMappingFeature, true, isEllipticZoningY);
                                analogModeSensitivity = virtualThirdXSensXToMouse;
                                if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(xbBinding.SingleActivator.MappedKeyBytes))
                                {
                                    analogModeSensitivity = virtualThirdXSensYToMouse;
                                }
                            }
                            // Gyro/tilt directions never set a rotation, so they compile with 0.
                            // Their deflection is also prepared without the elliptic-zoning
                            // argument.
                            if (xbBinding.GamepadButton.IsAnyGyroTiltDirection())
                            {
                                // The gyro group is prepared with only five arguments, so any
                                // default for the elliptic-zoning parameter applies, and the gyro
                                // sensitivity pair is used.
                                deflectionList1 = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.GyroTiltDirectionalGroup, ref deflectionMapping, licenseData, ref needAdvancedMappingFeature, true);
                                analogModeSensitivity = virtualGyroSensXToMouse;
                                if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(xbBinding.SingleActivator.MappedKeyBytes))
                                {
                                    analogModeSensitivity = virtualGyroSensYToMouse;
                                }
                            }

                            // Two trace strings are built. The full activator line goes to
                            // CompileStickMouse, and the shorter source part goes to
                            // AddMacrosToList below.
                            string traceMappingInfoforMacro1 = "";
                            string traceMappingInfoforInterpretation1 = "";
                            if (!String.IsNullOrEmpty(traceWriteTag))
                            {
                                traceMappingInfoforMacro1 = "    Activator                         [Main   ]  ";
                                traceMappingInfoforInterpretation1 = "Source    -> Gamepad [" + controllerType.GetLetter() + " " + controllerIndex + ": " + GetGamepadButtonDescriptionForTrace(xbBinding.GamepadButton, controllerType, isTilt) + "]" + "  ";
                                traceMappingInfoforMacro1 += traceMappingInfoforInterpretation1;
                            }
                            // If the stick-to-mouse compile fails or yields no press bytes, the
                            // binding is skipped quietly with no error. Only the checks that
                            // follow can abort the whole compile.
                            if (!xbBinding.MacroCompilerButtonBinding.CompileStickMouse(controllerIndexByte, isTilt, ref deflectionList1, isNativeMode, configDataAnalyzer.Performance, analogModeSensitivity, (byte)bindingCollection.WheelDeflection, traceWriteTag, traceMappingInfoforMacro1, BelsaZo.REWASD_CURVE_TYPE.XBEliteCurveLinear, 0, rotation))
                            {
                                break;
                            }
                            // A successful compile can still leave no press bytes. In that case
                            // there is nothing to add, so the binding ends here.
                            if (!xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                            {
                                break;
                            }
                            // The 2048-macro limit is checked before each add. Reaching it fails
                            // the whole controller rather than dropping the one binding.
                            if (macroCounter >= 2048u)
                            {
                                Tracer.TraceWrite("CompileGamepad: macro counter >= REWASD_MAX_MACROS");
                                return false;
                            }
                            // The validity check comes after the limit check, so a full macro
                            // table aborts the compile even for a button that would have been
                            // skipped as invalid.
                            if (!IsGamepadButtonValid(xbBinding.GamepadButton, controllerType, isTilt))
                            {
                                break;
                            }
                            // The select byte starts at 0 for every binding. Only the gyro-mode
                            // case below changes it.
                            byte selbtnByte = 0;
                            // Gyro Y/Z directions in gyro mode set 2 in the select byte. In tilt
                            // mode, they keep 0.
                            if (xbBinding.GamepadButton.IsGyroYZDirection() && !isTilt)
                            {
                                // For example, a gyro Y/Z direction in gyro mode ends with select
                                // byte 0 | 2 = 2, and the same direction in tilt mode keeps 0.
                                selbtnByte |= 2;
                            }
                            bool isVirtualGlobalAnalogEnumValid = IsVirtualGlobalAnalogEnumValid(xbBinding.GamepadButton, isTilt);
                            // A virtual global button is requested only when the enum is valid.
                            // The null otherwise stored here is never read, because the same flag
                            // guards its use below.
                            VirtualGlobalAnalogButton virtualGlobalAnalogButton = isVirtualGlobalAnalogEnumValid ? virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexByte, GetVirtualGlobalAnalogEnum(xbBinding.GamepadButton, isTilt)) : null;
                            // When the button maps to a virtual global analog button, the macro is
                            // keyed by that button's index + 1 with a directional-group value of
                            // 0. Otherwise it is keyed by the physical button index + 1 plus the
                            // controller mask. For example, physical index 4 on controller 1 gives
                            // {5,0,0,0} and {0x0002,0,0,0}.
                            ushort[] gamepadMacroButtonsBytes = new ushort[] { (ushort)(isVirtualGlobalAnalogEnumValid ? (int)virtualGlobalAnalogButton.VirtualGlobalButtonIndex + 1 : GetGamepadButtonIndex(xbBinding.GamepadButton, controllerType, isTilt) + 1), 0, 0, 0 };
                            ushort[] gamepadMacroDirectionalGroupButtonsBytes = new ushort[] { (ushort)(isVirtualGlobalAnalogEnumValid ? 0 : controllerIndexByte), 0, 0, 0 };
                            // For example, a binding with feature flags 0 is added with 32, and
                            // one with flags 5 is added with 5.
                            uint featureFlags = (uint)(xbBinding.FeatureFlags != 0 ? xbBinding.FeatureFlags : 32);
                            // The binding itself, whose compile step ran above, is passed by ref
                            // together with the two id arrays, the select byte and the feature
                            // flags. The interpretation trace string is the last argument.
                            if (!AddMacrosToList(ref controllerProfile, ref macroCounter, 0, ref xbBinding, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, gamepadMacroButtonsBytes, gamepadMacroDirectionalGroupButtonsBytes, 202, 0, selbtnByte, featureFlags, false, false, false, false, false, traceMappingInfoforInterpretation1))
                            {
                                Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!");
                                return false;
                            }
                            // A compiled analog-mouse binding is finished here, and the later
                            // virtual-stick and generic steps are not run for it.
                            break;
                        }
                    }

                    // This is the virtual stick, flick stick and virtual gyro stage. A stick
                    // direction reaches it only when that stick's diagonal directions are off, and
                    // SNES types always have them off for the left and right sticks. Gyro/tilt
                    // directions and analog-mode touchpad directions always reach it.
                    if (xbBinding.GamepadButton.IsLeftStickDirection() && !isVirtualXDiagonalDirections
                        || xbBinding.GamepadButton.IsRightStickDirection() && !isVirtualRXDiagonalDirections
                        || xbBinding.GamepadButton.IsAdditionalStickDirection() && !isVirtualThirdXDiagonalDirections
                        || xbBinding.IsAnyGyroTiltDirection
                        || (xbBinding.IsPhysicalTrackPad1Direction && bindingCollection.Touchpad1DirectionalGroup.TouchpadAnalogMode || 
                           xbBinding.IsPhysicalTrackPad2Direction && bindingCollection.Touchpad2DirectionalGroup.TouchpadAnalogMode))
                    {
                        // Only mappings to a virtual gamepad direction, a flick stick or a virtual
                        // gyro are handled in this stage. Any other mapping skips the block and
                        // moves on to the touchpad stage and then the generic compiler.
                        if (KeyScanCodeV2.IsMappedVirtualGamepadDirection(xbBinding.SingleActivator.MappedKeyBytes) ||
                            KeyScanCodeV2.IsMappedKeyByteMouseFlickStick(xbBinding.SingleActivator.MappedKeyBytes) ||
                            KeyScanCodeV2.IsMappedVirtualGamepadGyro(xbBinding.SingleActivator.MappedKeyBytes))
                        {
                            // Process directional group deflection
                            BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION deflectionMapping = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                            // This list stays empty unless one of the source checks below prepares
                            // it. It is then shared by every branch of this stage.
                            List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionList = new List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                            // Each source has its own if, and the list from the last matching
                            // check is the one used. The Y-axis elliptic-zoning rule matches the
                            // analog-mouse stage.
                            if (xbBinding.GamepadButton.IsLeftStickDirection())
                            {
                                // The fifth argument is false exactly when the group feeds a
                                // virtual left or right stick. Y-axis directions also pass the
                                // group's elliptic-zoning setting.
                                deflectionList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.LeftStickDirectionalGroup, ref deflectionMapping, licenseData, ref needAdvancedMappingFeature, (!bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualRightStick), xbBinding.GamepadButton.IsLeftStickDirectionYAxis() && bindingCollection.LeftStickDirectionalGroup.IsEllipticZoning);
                            }
                            if (xbBinding.GamepadButton.IsRightStickDirection())
                            {
                                deflectionList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.RightStickDirectionalGroup, ref deflectionMapping, licenseData, ref needAdvancedMappingFeature, (!bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualRightStick), xbBinding.GamepadButton.IsRightStickDirectionYAxis() && bindingCollection.RightStickDirectionalGroup.IsEllipticZoning);
                            }
                            if (xbBinding.GamepadButton.IsAdditionalStickDirection())
                            {
                                deflectionList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.AdditionalStickDirectionalGroup, ref deflectionMapping, licenseData, ref needAdvancedMappingFeature, (!bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualRightStick), xbBinding.GamepadButton.IsAdditionalStickDirectionYAxis() && bindingCollection.AdditionalStickDirectionalGroup.IsEllipticZoning);
                            }
                            // The gyro group is always prepared with true here, whether or not it
                            // is bound to a virtual stick, unlike the stick and touchpad groups
                            // above.
                            if (xbBinding.GamepadButton.IsAnyGyroTiltDirection())
                            {
                                deflectionList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.GyroTiltDirectionalGroup, ref deflectionMapping, licenseData, ref needAdvancedMappingFeature, true);
                            }
                            // Touchpad deflection is prepared only when the controller type allows
                            // the virtual-stick analog mode for that pad. Otherwise the list stays
                            // empty.
                            if (bindingCollection.Touchpad1DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) && xbBinding.GamepadButton.IsPhysicalTrackPad1Direction())
                            {
                                // Touchpad groups are prepared without the elliptic-zoning
                                // argument. Their flag is false when the pad feeds a virtual left
                                // or right stick, as for the sticks.
                                deflectionList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.Touchpad1DirectionalGroup, ref deflectionMapping, licenseData, ref needAdvancedMappingFeature, (!bindingCollection.Touchpad1DirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.Touchpad1DirectionalGroup.IsBoundToVirtualRightStick));
                            }
                            if (bindingCollection.Touchpad2DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) && xbBinding.GamepadButton.IsPhysicalTrackPad2Direction())
                            {
                                deflectionList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.Touchpad2DirectionalGroup, ref deflectionMapping, licenseData, ref needAdvancedMappingFeature, (!bindingCollection.Touchpad2DirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.Touchpad2DirectionalGroup.IsBoundToVirtualRightStick));
                            }
                            // Only the first branch of this else-if chain whose condition holds
                            // runs. A left-stick direction bound to a virtual stick therefore
                            // never reaches the left flick-stick branch further down, even if that
                            // group is also bound to a flick stick.
                            if (xbBinding.GamepadButton.IsLeftStickDirection() && (bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualRightStick))
                            {
                                if (isVirtualXInverted)
                                {
                                    break;
                                }

                                bool useCmdLeftRight = false;
                                // The defaults read the left stick's own X and Y axes without the
                                // flag, which applies when Left is mapped to the left stick's
                                // Left.
                                byte leftRightCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick_x;
                                // The virtual stick reads one source axis per direction pair. The
                                // command picks which physical stick's X axis is read: the left
                                // stick by default, or the right stick when Left is mapped to a
                                // right-stick direction. useCmdLeftRight is true when Left is
                                // mapped to a Right direction. Any other mapping keeps the default
                                // left-stick X with the flag off.
                                if (bindingCollection.LeftStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                                {
                                    useCmdLeftRight = true;
                                }
                                else if (bindingCollection.LeftStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickLeft)
                                {
                                    // For example, Left mapped to GamepadButtonRightStickLeft
                                    // reads the right stick's X axis with useCmdLeftRight false.
                                    // Left mapped to GamepadButtonRightStickRight reads the same
                                    // axis with the flag true.
                                    leftRightCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_right_stick_x;
                                }
                                else if (bindingCollection.LeftStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                                {
                                    leftRightCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_right_stick_x;
                                    useCmdLeftRight = true;
                                }
                                bool useCmdUpDown = false;
                                // The vertical pair starts from the left stick's Y axis with the
                                // flag off, and only the Up direction's mapping can change it.
                                byte upDownCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick_y;
                                // The same rule applies to the vertical pair, keyed on the Up
                                // direction. Mapping Up to a Down direction sets useCmdUpDown.
                                // Mapping Up to a right-stick direction switches the read to the
                                // right stick's Y axis.
                                if (bindingCollection.LeftStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                                {
                                    useCmdUpDown = true;
                                }
                                else if (bindingCollection.LeftStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickUp)
                                {
                                    // For example, Up mapped to GamepadButtonRightStickUp reads
                                    // the right stick's Y axis with useCmdUpDown false.
                                    upDownCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_right_stick_y;
                                }
                                else if (bindingCollection.LeftStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                                {
                                    upDownCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_right_stick_y;
                                    useCmdUpDown = true;
                                }
                                // The global and local variable indices are derived from the
                                // chosen axis commands, with 0 as the second argument. The press
                                // and release macros must therefore be built from these same four
                                // values so that both refer to the same variables.
                                byte leftRightVarCommand = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)leftRightCommand, 0);
                                // The local variable indices come from the same commands as the
                                // global ones above. Changing a command therefore moves both the
                                // global and the local variable used for that axis.
                                byte leftRightVarLocal = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)leftRightCommand, 0);
                                byte upDownVarCommand = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)upDownCommand, 0);
                                byte upDownVarLocal = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)upDownCommand, 0);
                                // The press macro takes m_get_left_stick as its source command and
                                // the left-stick constant, the deflection list prepared for this
                                // group and the group's rotation. This branch passes false in the
                                // native-mode position, where the right-stick branch passes
                                // isNativeMode.
                                byte[] virtualStickPressMacroBytesX = VirtualStickPress(configDataAnalyzer, controllerType, controllerIndexByte, BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick, leftRightCommand, upDownCommand, leftRightVarCommand, leftRightVarLocal, upDownVarCommand, upDownVarLocal, ref deflectionList, useCmdLeftRight, useCmdUpDown, (byte)BelsaZo.REWASD_GAMEPAD_STICK.JALRALIA_GAMEPAD_LEFT_STICK, 0, 0, 0, true, bindingCollection.LeftStickDirectionalGroup.Rotation, false, false, false);
                                // The release macro takes the same commands, variable indices and
                                // stick constant as the press. It does not take the deflection
                                // list or the rotation.
                                byte[] virtualStickReleaseMacroBytesX = VirtualStickRelease(configDataAnalyzer, leftRightCommand, upDownCommand, leftRightVarCommand, leftRightVarLocal, upDownVarCommand, upDownVarLocal, (byte)BelsaZo.REWASD_GAMEPAD_STICK.JALRALIA_GAMEPAD_LEFT_STICK);
                                // If either macro comes back null, the group is left unmarked, so
                                // the next direction binding of the left stick tries the whole
                                // group again.
                                if (virtualStickPressMacroBytesX == null || virtualStickReleaseMacroBytesX == null)
                                {
                                    break;
                                }
                                // The left-stick virtual global button is requested only after
                                // both macros exist. A failed build therefore never allocates a
                                // button slot.
                                VirtualGlobalAnalogButton virtualGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexByte, VirtualGlobalAnalogButtonEnum.LeftStick, 50);
                                // The trace text includes the virtual global button index, so it
                                // is built only after the button has been requested.
                                string traceMappingInfoforMacro = "";
                                if (!String.IsNullOrEmpty(traceWriteTag))
                                {
                                    string line;
                                    line = "    Activator                         [Main   ]  ";
                                    traceMappingInfoforMacro = "Source    -> Gamepad [" + controllerType.GetLetter() + " " + controllerIndex + ": " + $"LeftStick]" + $"  (VGB: {virtualGlobalAnalogButton.VirtualGlobalButtonIndex}) ";
                                    line += traceMappingInfoforMacro;
                                    string line1;
                                    line1 = "Mapping";
                                    line1 += "   -> ";
                                    line1 += "Single:";
                                    // The label says Virtual LeftStick whenever the group is bound
                                    // to the virtual left stick, and Virtual RightStick otherwise.
                                    line1 += bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualLeftStick ? " Virtual LeftStick" : " Virtual RightStick";
                                    Tracer.TraceWriteTag(traceWriteTag, line, onScreenOutput: false);
                                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + line1);
                                }
                                // The counter is stored before the add, so it holds the macro
                                // number this group macro is about to receive. The same ordering
                                // is used by the gyro virtual-mouse branch.
                                bindingCollection.LeftStickDirectionalGroupMacroCounter = (int)macroCounter;
                                uint featureFlags = (uint)(xbBinding.FeatureFlags != 0 ? xbBinding.FeatureFlags : 32);
                                // For example, a virtual global button index of 3 is passed as 4.
                                ushort gamepadMacroDirectionalGroupButtonsByte = (ushort)(virtualGlobalAnalogButton.VirtualGlobalButtonIndex + 1);
                                // All three virtual-stick branches pass 8 in this position. The
                                // gyro and gyro-mouse macros pass 0.
                                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref virtualStickPressMacroBytesX, ref virtualStickReleaseMacroBytesX, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, gamepadMacroDirectionalGroupButtonsByte, 0, 0, 0, 0, 0, 0, 0, 202, 0, 8, featureFlags, false, traceMappingInfoforMacro))
                                {
                                    Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!");
                                    return false;
                                }
                                // The guard is set only after a successful add, so a failed build
                                // leaves the left stick open for its next direction.
                                isVirtualXInverted = true;
                                break;
                            }
                            else if (xbBinding.GamepadButton.IsRightStickDirection() && (bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualRightStick))
                            {
                                // This branch mirrors the left stick branch, but its default reads
                                // are the right stick's X and Y axes. Left or Up mapped to a
                                // left-stick direction switches the read to the left stick.
                                if (isVirtualRXInverted)
                                {
                                    break;
                                }
                                bool useCmdLeftRight = false;
                                byte leftRightCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_right_stick_x;
                                if (bindingCollection.RightStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                                {
                                    useCmdLeftRight = true;
                                }
                                else if (bindingCollection.RightStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickLeft)
                                {
                                    // For example, Left mapped to GamepadButtonLeftStickLeft reads
                                    // the left stick's X axis with the flag off. Left mapped to
                                    // GamepadButtonLeftStickRight reads the same axis with the
                                    // flag on.
                                    leftRightCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick_x;
                                }
                                else if (bindingCollection.RightStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                                {
                                    leftRightCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick_x;
                                    useCmdLeftRight = true;
                                }
                                bool useCmdUpDown = false;
                                byte upDownCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_right_stick_y;
                                if (bindingCollection.RightStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                                {
                                    useCmdUpDown = true;
                                }
                                else if (bindingCollection.RightStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickUp)
                                {
                                    upDownCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick_y;
                                }
                                else if (bindingCollection.RightStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                                {
                                    upDownCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick_y;
                                    useCmdUpDown = true;
                                }
                                // The variable indices are derived the same way as in the left
                                // stick branch, from whichever commands were chosen above.
                                byte leftRightVarCommand = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)leftRightCommand, 0);
                                byte leftRightVarLocal = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)leftRightCommand, 0);
                                byte upDownVarCommand = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)upDownCommand, 0);
                                byte upDownVarLocal = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)upDownCommand, 0);
                                // Unlike the left stick branch, this passes isNativeMode through.
                                // The right stick's virtual-stick macro can therefore differ on a
                                // Flydigi Apex 2 in native mode.
                                byte[] virtualStickPressMacroBytesX = VirtualStickPress(configDataAnalyzer, controllerType, controllerIndexByte, BelsaZo.REWASD_MACRO_COMMAND.m_get_right_stick, leftRightCommand, upDownCommand, leftRightVarCommand, leftRightVarLocal, upDownVarCommand, upDownVarLocal, ref deflectionList, useCmdLeftRight, useCmdUpDown, (byte)BelsaZo.REWASD_GAMEPAD_STICK.JALRALIA_GAMEPAD_RIGHT_STICK, 0, 0, 0, true, bindingCollection.RightStickDirectionalGroup.Rotation, false, isNativeMode, false);
                                // The release uses the right-stick constant, matching the press
                                // built just above.
                                byte[] virtualStickReleaseMacroBytesX = VirtualStickRelease(configDataAnalyzer, leftRightCommand, upDownCommand, leftRightVarCommand, leftRightVarLocal, upDownVarCommand, upDownVarLocal, (byte)BelsaZo.REWASD_GAMEPAD_STICK.JALRALIA_GAMEPAD_RIGHT_STICK);
                                if (virtualStickPressMacroBytesX == null || virtualStickReleaseMacroBytesX == null)
                                {
                                    break;
                                }
                                // The RightStick virtual button is requested with the same 50 as
                                // the left-stick request.
                                VirtualGlobalAnalogButton virtualGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexByte, VirtualGlobalAnalogButtonEnum.RightStick, 50);
                                string traceMappingInfoforMacro = "";
                                if (!String.IsNullOrEmpty(traceWriteTag))
                                {
                                    string line;
                                    line = "    Activator                         [Main   ]  ";
                                    traceMappingInfoforMacro = "Source    -> Gamepad [" + controllerType.GetLetter() + " " + controllerIndex + ": " + $"RightStick]" + $" (VGB: {virtualGlobalAnalogButton.VirtualGlobalButtonIndex}) ";
                                    line += traceMappingInfoforMacro;
                                    string line1;
                                    line1 = "Mapping";
                                    line1 += "   -> ";
                                    line1 += "Single:";
                                    line1 += bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualLeftStick ? " Virtual LeftStick" : " Virtual RightStick";
                                    Tracer.TraceWriteTag(traceWriteTag, line, onScreenOutput: false);
                                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + line1);
                                }
                                // As in the left stick branch, the counter is stored before the
                                // add.
                                bindingCollection.RightStickDirectionalGroupMacroCounter = (int)macroCounter;
                                uint featureFlags = (uint)(xbBinding.FeatureFlags != 0 ? xbBinding.FeatureFlags : 32);
                                ushort gamepadMacroDirectionalGroupButtonsByte = (ushort)(virtualGlobalAnalogButton.VirtualGlobalButtonIndex + 1);
                                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref virtualStickPressMacroBytesX, ref virtualStickReleaseMacroBytesX, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, gamepadMacroDirectionalGroupButtonsByte, 0, 0, 0, 0, 0, 0, 0, 202, 0, 8, featureFlags, false, traceMappingInfoforMacro))
                                {
                                    Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!");
                                    return false;
                                }
                                isVirtualRXInverted = true;
                                break;
                            }
                            else if (controllerType.IsFlydigi() && !isNativeMode && xbBinding.GamepadButton.IsAdditionalStickDirection() && (bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualRightStick))
                            {
                                // This branch runs only when controllerType.IsFlydigi() is true
                                // and native mode is off. Its defaults read the right stick's
                                // axes, and its press macro uses m_get_trigger as the source
                                // command with true in the position where the other two stick
                                // branches pass false.
                                if (isVirtualThirdXInverted)
                                {
                                    break;
                                }
                                bool useCmdLeftRight = false;
                                // For example, Left mapped to GamepadButtonRightStickRight keeps
                                // the right stick's X axis with useCmdLeftRight true.
                                byte leftRightCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_right_stick_x;
                                if (bindingCollection.AdditionalStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                                {
                                    useCmdLeftRight = true;
                                }
                                else if (bindingCollection.AdditionalStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickLeft)
                                {
                                    leftRightCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick_x;
                                }
                                else if (bindingCollection.AdditionalStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                                {
                                    leftRightCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick_x;
                                    useCmdLeftRight = true;
                                }
                                bool useCmdUpDown = false;
                                byte upDownCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_right_stick_y;
                                if (bindingCollection.AdditionalStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                                {
                                    useCmdUpDown = true;
                                }
                                else if (bindingCollection.AdditionalStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickUp)
                                {
                                    upDownCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick_y;
                                }
                                else if (bindingCollection.AdditionalStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                                {
                                    upDownCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick_y;
                                    useCmdUpDown = true;
                                }
                                byte leftRightVarCommand = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)leftRightCommand, 0);
                                byte leftRightVarLocal = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)leftRightCommand, 0);
                                byte upDownVarCommand = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)upDownCommand, 0);
                                byte upDownVarLocal = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)upDownCommand, 0);
                                // The right-stick constant is passed whichever virtual stick the
                                // group is bound to. The press and release below both use it.
                                byte[] virtualStickPressMacroBytesX = VirtualStickPress(configDataAnalyzer, controllerType, controllerIndexByte, BelsaZo.REWASD_MACRO_COMMAND.m_get_trigger, leftRightCommand, upDownCommand, leftRightVarCommand, leftRightVarLocal, upDownVarCommand, upDownVarLocal, ref deflectionList, useCmdLeftRight, useCmdUpDown, (byte)BelsaZo.REWASD_GAMEPAD_STICK.JALRALIA_GAMEPAD_RIGHT_STICK, 0, 0, 0, true, bindingCollection.AdditionalStickDirectionalGroup.Rotation, true, false, false);
                                byte[] virtualStickReleaseMacroBytesX = VirtualStickRelease(configDataAnalyzer, leftRightCommand, upDownCommand, leftRightVarCommand, leftRightVarLocal, upDownVarCommand, upDownVarLocal, (byte)BelsaZo.REWASD_GAMEPAD_STICK.JALRALIA_GAMEPAD_RIGHT_STICK);
                                if (virtualStickPressMacroBytesX == null || virtualStickReleaseMacroBytesX == null)
                                {
                                    break;
                                }
                                // A separate AdditionalStick virtual button is requested, so this
                                // macro does not share an id with the left or right stick macros.
                                VirtualGlobalAnalogButton virtualGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexByte, VirtualGlobalAnalogButtonEnum.AdditionalStick, 50);
                                string traceMappingInfoforMacro = "";
                                if (!String.IsNullOrEmpty(traceWriteTag))
                                {
                                    string line;
                                    line = "    Activator                         [Main   ]  ";
                                    traceMappingInfoforMacro = "Source    -> Gamepad [" + controllerType.GetLetter() + " " + controllerIndex + ": " + $"AdditionalStick]" + $" (VGB: {virtualGlobalAnalogButton.VirtualGlobalButtonIndex}) ";
                                    line += traceMappingInfoforMacro;
                                    string line1;
                                    line1 = "Mapping";
                                    line1 += "   -> ";
                                    line1 += "Single:";
                                    line1 += bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick ? " Virtual LeftStick" : " Virtual RightStick";
                                    Tracer.TraceWriteTag(traceWriteTag, line, onScreenOutput: false);
                                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + line1);
                                }
                                // The counter is again stored before the add, so it holds the
                                // number this macro is about to receive.
                                bindingCollection.AdditionalStickDirectionalGroupMacroCounter = (int)macroCounter;
                                uint featureFlags = (uint)(xbBinding.FeatureFlags != 0 ? xbBinding.FeatureFlags : 32);
                                ushort gamepadMacroDirectionalGroupButtonsByte = (ushort)(virtualGlobalAnalogButton.VirtualGlobalButtonIndex + 1);
                                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref virtualStickPressMacroBytesX, ref virtualStickReleaseMacroBytesX, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, gamepadMacroDirectionalGroupButtonsByte, 0, 0, 0, 0, 0, 0, 0, 202, 0, 8, featureFlags, false, traceMappingInfoforMacro))
                                {
                                    Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!");
                                    return false;
                                }
                                isVirtualThirdXInverted = true;
                                break;
                            }
                            else if (xbBinding.GamepadButton.IsGyroTiltDirection() && (bindingCollection.GyroTiltDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.GyroTiltDirectionalGroup.IsBoundToVirtualRightStick))
                            {
                                // The gyro virtual-stick branch uses the same default reads and
                                // remapping rules as the right stick branch. It builds its macros
                                // with the gyro-specific press and release helpers instead of
                                // VirtualStickPress.
                                if (isVirtualGyroTiltDirectionInverted)
                                {
                                    break;
                                }
                                bool useCmdLeftRight = false;
                                byte leftRightCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_right_stick_x;
                                if (bindingCollection.GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                                {
                                    useCmdLeftRight = true;
                                }
                                else if (bindingCollection.GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickLeft)
                                {
                                    leftRightCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick_x;
                                }
                                else if (bindingCollection.GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                                {
                                    leftRightCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick_x;
                                    useCmdLeftRight = true;
                                }
                                bool useCmdUpDown = false;
                                byte upDownCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_right_stick_y;
                                if (bindingCollection.GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                                {
                                    useCmdUpDown = true;
                                }
                                else if (bindingCollection.GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickUp)
                                {
                                    upDownCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick_y;
                                }
                                else if (bindingCollection.GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                                {
                                    upDownCommand = (byte)BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick_y;
                                    useCmdUpDown = true;
                                }
                                byte leftRightVarCommand = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)leftRightCommand, 0);
                                byte leftRightVarLocal = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)leftRightCommand, 0);
                                byte upDownVarCommand = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)upDownCommand, 0);
                                byte upDownVarLocal = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)upDownCommand, 0);
                                // The gyro press takes isTilt and the whole gyro group rather than
                                // a rotation or stick constant, along with the same command,
                                // variable and flag values the stick branches pass.
                                byte[] virtualStickPressMacroBytesX = GyroTiltVirtualStickRelativePress(configDataAnalyzer, isTilt, controllerIndexByte, bindingCollection.GyroTiltDirectionalGroup, leftRightCommand, upDownCommand, leftRightVarCommand, leftRightVarLocal, upDownVarCommand, upDownVarLocal, ref deflectionList, useCmdLeftRight, useCmdUpDown);
                                // The release is built with the same isTilt, commands and variable
                                // indices as the press, so both refer to the same variables.
                                byte[] virtualStickReleaseMacroBytesX = GyroTiltVirtualStickRelativeRelease(configDataAnalyzer, isTilt, leftRightCommand, upDownCommand, leftRightVarCommand, leftRightVarLocal, upDownVarCommand, upDownVarLocal);
                                if (virtualStickPressMacroBytesX == null || virtualStickReleaseMacroBytesX == null)
                                {
                                    break;
                                }
                                // Unlike the stick branches, this trace has no virtual button
                                // index, because the button is requested only after the trace is
                                // written.
                                string traceMappingInfoforMacro = "";
                                if (!String.IsNullOrEmpty(traceWriteTag))
                                {
                                    string line;
                                    line = "    Activator                         [Main   ]  ";
                                    traceMappingInfoforMacro = "Source    -> Gamepad [" + controllerType.GetLetter() + " " + controllerIndex + ": " + "RightStick]" + "  ";
                                    line += traceMappingInfoforMacro;
                                    string line1;
                                    line1 = "Mapping";
                                    line1 += "   -> ";
                                    line1 += "Single:";
                                    line1 += bindingCollection.GyroTiltDirectionalGroup.IsBoundToVirtualLeftStick ? " Virtual LeftStick" : " Virtual RightStick";
                                    Tracer.TraceWriteTag(traceWriteTag, line, onScreenOutput: false);
                                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + line1);
                                }
                                // Here the counter is stored before the virtual button request and
                                // before the add. The macro number therefore does not depend on
                                // which virtual button is chosen.
                                bindingCollection.GyroTiltDirectionalGroupMacroCounter = (int)macroCounter;
                                // The button slot comes from the Tilt virtual global button in
                                // tilt mode and from the Gyro one otherwise. The press macro above
                                // is also built with isTilt, so both must follow the same mode.
                                ushort gamepadMacroDirectionalGroupButtonsByte = (ushort)((isTilt ? virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexByte, VirtualGlobalAnalogButtonEnum.Tilt) : virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexByte, VirtualGlobalAnalogButtonEnum.Gyro)).VirtualGlobalButtonIndex + 1);
                                uint featureFlags = (uint)(xbBinding.FeatureFlags != 0 ? xbBinding.FeatureFlags : 32);
                                // This add passes 0 where the three virtual-stick branches pass 8.
                                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref virtualStickPressMacroBytesX, ref virtualStickReleaseMacroBytesX, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, gamepadMacroDirectionalGroupButtonsByte, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlags, false, traceMappingInfoforMacro))
                                {
                                    Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!");
                                    return false;
                                }
                                // Only this branch sets the gyro virtual-stick guard. The gyro
                                // virtual-mouse branch keeps its own separate guard.
                                isVirtualGyroTiltDirectionInverted = true;
                                break;
                            }
                            else if (bindingCollection.Touchpad1DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) && xbBinding.GamepadButton.IsPhysicalTrackPad1Direction() && (bindingCollection.Touchpad1DirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.Touchpad1DirectionalGroup.IsBoundToVirtualRightStick || bindingCollection.Touchpad1DirectionalGroup.IsBoundToFlickStick))
                            {
                                // Besides virtual left or right stick bindings, this branch also
                                // takes a Touchpad1 group bound to a flick stick, all handed to
                                // the same shared compiler.
                                if (isVirtualTouchpad1XInverted)
                                {
                                    break;
                                }
                                // Inheritance is evaluated for layer 0 with no shift group.
                                bool isSteamTrackPadInherit = IsSteamTrackpadInheritVirtualStickFromMainToShift(0, bindingCollection.Touchpad1DirectionalGroup, null);
                                // The deflection list was filled above only when virtual-stick
                                // analog mode is allowed for Touchpad1, which this branch also
                                // requires. The shared compiler also gets the guard by ref, the
                                // inherit result and native mode.
                                if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(configDataAnalyzer, controllerIndex, controllerType, ref controllerProfile, bindingCollection.Touchpad1DirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref deflectionList, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isVirtualTouchpad1XInverted, traceWriteTag, isSteamTrackPadInherit, isNativeMode))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!");
                                    return false;
                                }
                                // This counter is read after the shared compiler has run, as in
                                // the touchpad virtual-mouse branches.
                                bindingCollection.LeftTouchpadDirectionalGroupMacroCounter = (int)macroCounter;
                                break;
                            }
                            else if (bindingCollection.Touchpad2DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) && xbBinding.GamepadButton.IsPhysicalTrackPad2Direction() && (bindingCollection.Touchpad2DirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.Touchpad2DirectionalGroup.IsBoundToVirtualRightStick || bindingCollection.Touchpad2DirectionalGroup.IsBoundToFlickStick))
                            {
                                // This mirrors the Touchpad1 branch, using the Touchpad2 group and
                                // guard. Its counter is recorded in
                                // RightTouchpadDirectionalGroupMacroCounter.
                                if (isVirtualTouchpad2XInverted)
                                {
                                    break;
                                }
                                bool isSteamTrackPadInherit = IsSteamTrackpadInheritVirtualStickFromMainToShift(0, bindingCollection.Touchpad2DirectionalGroup, null);
                                if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(configDataAnalyzer, controllerIndex, controllerType, ref controllerProfile, bindingCollection.Touchpad2DirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref deflectionList, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isVirtualTouchpad2XInverted, traceWriteTag, isSteamTrackPadInherit, isNativeMode))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!");
                                    return false;
                                }
                                bindingCollection.RightTouchpadDirectionalGroupMacroCounter = (int)macroCounter;
                                break;
                            }
                            else if (xbBinding.GamepadButton.IsLeftStickDirectionXAxis() && bindingCollection.LeftStickDirectionalGroup.IsBoundToFlickStick)
                            {
                                // Only the X-axis directions of a flick-stick group match here. A
                                // Y-axis direction of the same group continues to the
                                // per-direction checks below.
                                if (isVirtualXInverted)
                                {
                                    break;
                                }
                                // Inheritance from main to shift is evaluated for layer 0 and
                                // passed to the shared compiler.
                                bool isVirtualStickInherit = IsVirtualStickInheritFromMainToShift(controllerType, 0, bindingCollection.LeftStickDirectionalGroup, null);
                                // The left stick's guard is passed by ref, the same flag the
                                // left-stick virtual-stick branch sets after its add.
                                if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(configDataAnalyzer, controllerIndex, controllerType, ref controllerProfile, bindingCollection.LeftStickDirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref deflectionList, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isVirtualXInverted, traceWriteTag, isVirtualStickInherit, isNativeMode))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!");
                                    return false;
                                }
                                // The counter is read after the shared compiler, unlike the
                                // virtual-stick branch for this stick, which records it before its
                                // add.
                                bindingCollection.LeftStickDirectionalGroupMacroCounter = (int)macroCounter;
                                break;
                            }
                            else if (xbBinding.GamepadButton.IsRightStickDirectionXAxis() && bindingCollection.RightStickDirectionalGroup.IsBoundToFlickStick)
                            {
                                // This mirrors the left flick-stick branch for the right stick,
                                // sharing its guard with the right-stick virtual-stick branch.
                                if (isVirtualRXInverted)
                                {
                                    break;
                                }
                                bool isVirtualStickInherit = IsVirtualStickInheritFromMainToShift(controllerType, 0, bindingCollection.RightStickDirectionalGroup, null);
                                if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(configDataAnalyzer, controllerIndex, controllerType, ref controllerProfile, bindingCollection.RightStickDirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref deflectionList, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isVirtualRXInverted, traceWriteTag, isVirtualStickInherit, isNativeMode))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!");
                                    return false;
                                }
                                bindingCollection.RightStickDirectionalGroupMacroCounter = (int)macroCounter;
                                break;
                            }
                            else if (xbBinding.GamepadButton.IsAdditionalStickDirectionXAxis() && bindingCollection.AdditionalStickDirectionalGroup.IsBoundToFlickStick)
                            {
                                // The additional stick's flick-stick branch has no controller-type
                                // or native-mode condition, unlike the additional-stick
                                // virtual-stick branch above.
                                if (isVirtualThirdXInverted)
                                {
                                    break;
                                }
                                bool isVirtualStickInherit = IsVirtualStickInheritFromMainToShift(controllerType, 0, bindingCollection.AdditionalStickDirectionalGroup, null);
                                if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(configDataAnalyzer, controllerIndex, controllerType, ref controllerProfile, bindingCollection.AdditionalStickDirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref deflectionList, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isVirtualThirdXInverted, traceWriteTag, isVirtualStickInherit, isNativeMode))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!");
                                    return false;
                                }
                                bindingCollection.AdditionalStickDirectionalGroupMacroCounter = (int)macroCounter;
                                break;
                            }
                            // This handles per-direction virtual gamepad directions, meaning
                            // bindings not consumed by a whole-group branch above. If the
                            // direction compile fails, yields no bytes, or the button is not
                            // valid, the binding is skipped without error.
                            if (KeyScanCodeV2.IsMappedVirtualGamepadDirection(xbBinding.SingleActivator.MappedKeyBytes))
                            {
                                // As in the analog-mouse stage, the full activator line goes to
                                // the direction compile and the source part goes to the add call.
                                string traceMappingInfoforMacro = "";
                                string traceMappingInfoforInterpretation = "";
                                if (!String.IsNullOrEmpty(traceWriteTag))
                                {
                                    traceMappingInfoforMacro = "    Activator                         [Main   ]  ";
                                    traceMappingInfoforInterpretation = "Source    -> Gamepad [" + controllerType.GetLetter() + " " + controllerIndex + ": " + GetGamepadButtonDescriptionForTrace(xbBinding.GamepadButton, controllerType, isTilt) + "]" + "  ";
                                    traceMappingInfoforMacro += traceMappingInfoforInterpretation;
                                }
                                // Both the compile result and non-null press bytes are required
                                // before anything is added. Otherwise the binding falls through to
                                // the virtual gyro check and then ends.
                                if (xbBinding.MacroCompilerButtonBinding.CompileStickDirectionToVirtualDirection(configDataAnalyzer, controllerIndexByte, isTilt, ref deflectionList, isNativeMode, traceWriteTag, traceMappingInfoforMacro) && xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                                {
                                    // The limit is checked only after a successful compile, so
                                    // bindings that produce nothing never trip it.
                                    if (macroCounter >= 2048u)
                                    {
                                        Tracer.TraceWrite("CompileGamepad: macro counter >= REWASD_MAX_MACROS");
                                        return false;
                                    }
                                    // An invalid button skips the add silently, leaving the
                                    // compiled bytes unused.
                                    if (IsGamepadButtonValid(xbBinding.GamepadButton, controllerType, isTilt))
                                    {
                                        // The select byte, id arrays and feature flags are built
                                        // exactly as in the analog-mouse stage. For example, a
                                        // gyro Y/Z direction in gyro mode again gets select byte
                                        // 2.
                                        byte selbtnByte = 0;
                                        if (xbBinding.GamepadButton.IsGyroYZDirection() && !isTilt)
                                        {
                                            selbtnByte |= 2;
                                        }

                                        bool isVirtualGlobalAnalogEnumValid = IsVirtualGlobalAnalogEnumValid(xbBinding.GamepadButton, isTilt);
                                        VirtualGlobalAnalogButton virtualGlobalAnalogButton = isVirtualGlobalAnalogEnumValid ? virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexByte, GetVirtualGlobalAnalogEnum(xbBinding.GamepadButton, isTilt)) : null;
                                        ushort[] gamepadMacroButtonsBytes = new ushort[] { (ushort)(isVirtualGlobalAnalogEnumValid ? (int)virtualGlobalAnalogButton.VirtualGlobalButtonIndex + 1 : GetGamepadButtonIndex(xbBinding.GamepadButton, controllerType, isTilt) + 1), 0, 0, 0 };
                                        ushort[] gamepadMacroDirectionalGroupButtonsBytes = new ushort[] { (ushort)(isVirtualGlobalAnalogEnumValid ? 0 : controllerIndexByte), 0, 0, 0 };
                                        uint featureFlags = (uint)(xbBinding.FeatureFlags != 0 ? xbBinding.FeatureFlags : 32);
                                        if (!AddMacrosToList(ref controllerProfile, ref macroCounter, 0, ref xbBinding, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, gamepadMacroButtonsBytes, gamepadMacroDirectionalGroupButtonsBytes, 202, 0, selbtnByte, featureFlags, false, false, false, false, false, traceMappingInfoforInterpretation))
                                        {
                                            Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!");
                                            return false;
                                        }
                                    }
                                }
                            }
                            // A stick direction mapped to a virtual gyro axis gets its own macro.
                            // Deflection limits are generated across all layers of the collection.
                            if (KeyScanCodeV2.IsMappedVirtualGamepadGyro(xbBinding.SingleActivator.MappedKeyBytes) && xbBinding.IsStickDirection)
                            {
                                // The maximum deflections are generated for each binding that
                                // reaches this point, using the configured layer total and the
                                // whole collection.
                                MaxDeflectionData maxDeflectionData = VirtualGamepadGenerateMaxDeflections(configDataAnalyzer.LayerTotal, bindingCollection);
                                // The gyro command is looked up from the mapped key, cast to
                                // KeyScanCodeV2, and passed to the press builder with the
                                // left/down flag below.
                                byte gyroCommand = FindVirtualGyroCommandByKeyScanCode((KeyScanCodeV2)xbBinding.SingleActivator.MappedKey);
                                // True for the left and down directions of all three sticks, and
                                // false for right and up.
                                bool isGamepadButtonLeft = xbBinding.GamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT ||
                                                           xbBinding.GamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN ||
                                                           xbBinding.GamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT ||
                                                           xbBinding.GamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN ||
                                                           xbBinding.GamepadButton == GamepadButton.BTN_THUMBSTICK_3_LEFT ||
                                                           xbBinding.GamepadButton == GamepadButton.BTN_THUMBSTICK_3_DOWN;
                                // Only right-stick directions use the right-stick constant. Left
                                // and additional-stick directions both use the left-stick
                                // constant.
                                byte[] virtualGyroPressMacroBytes = VirtualGyroAnalogDirectionPress(xbBinding.GamepadButton, controllerIndexByte, isGamepadButtonLeft, gyroCommand, false, ref deflectionList, maxDeflectionData, xbBinding.GamepadButton.IsRightStickDirection() ? (byte)BelsaZo.REWASD_GAMEPAD_STICK.JALRALIA_GAMEPAD_RIGHT_STICK : (byte)BelsaZo.REWASD_GAMEPAD_STICK.JALRALIA_GAMEPAD_LEFT_STICK, 0, isNativeMode, configDataAnalyzer.Performance, true);
                                // The release part is a single zero byte, as for the gyro virtual
                                // mouse.
                                byte[] virtualGyroReleaseMacroBytes = new byte[1];
                                // A null press ends the binding with no macro and no error, and it
                                // still never reaches the generic compiler.
                                if (virtualGyroPressMacroBytes == null || virtualGyroReleaseMacroBytes == null)
                                {
                                    break;
                                }
                                string traceMappingInfoforMacro2 = "";
                                if (!String.IsNullOrEmpty(traceWriteTag))
                                {
                                    string line;
                                    line = "    Activator                         [Main   ]  ";
                                    traceMappingInfoforMacro2 = "Source    -> Gamepad [" + controllerType.GetLetter() + " " + controllerIndex + ": " + GetGamepadButtonDescriptionForTrace(xbBinding.GamepadButton, controllerType, isTilt) + "]" + "  ";
                                    line += traceMappingInfoforMacro2;
                                    string line1;
                                    line1 = "Mapping";
                                    line1 += "   -> ";
                                    line1 += "Single:";
                                    // The mapped key bytes and description are added to the trace
                                    // only when a one-key virtual mapping is present. Otherwise
                                    // the mapping line ends after "Single:".
                                    line1 += xbBinding.SingleActivator.IsOneKeyVirtualMappingPresent ? $" (0x{xbBinding.SingleActivator.MappedKeyBytes:X2} - {xbBinding.SingleActivator.MappedKey.Description})" : "";
                                    Tracer.TraceWriteTag(traceWriteTag, line, onScreenOutput: false);
                                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + line1);
                                }

                                // The virtual button and id rules match the other per-direction
                                // paths. Only the button id is used, because this add takes a
                                // single id, not the arrays.
                                bool isVirtualGlobalAnalogEnumValid = IsVirtualGlobalAnalogEnumValid(xbBinding.GamepadButton, isTilt);
                                VirtualGlobalAnalogButton virtualGlobalAnalogButton = isVirtualGlobalAnalogEnumValid ? virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexByte, GetVirtualGlobalAnalogEnum(xbBinding.GamepadButton, isTilt)) : null;
                                ushort[] gamepadMacroButtonsBytes = new ushort[] { (ushort)(isVirtualGlobalAnalogEnumValid ? (int)virtualGlobalAnalogButton.VirtualGlobalButtonIndex + 1 : GetGamepadButtonIndex(xbBinding.GamepadButton, controllerType, isTilt) + 1), 0, 0, 0 };
                                uint featureFlags = (uint)(xbBinding.FeatureFlags != 0 ? xbBinding.FeatureFlags : 32);
                                // Only the first entry of the button array is used as the macro's
                                // button id, and no directional-group mask is passed.
                                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref virtualGyroPressMacroBytes, ref virtualGyroReleaseMacroBytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, gamepadMacroButtonsBytes[0], 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, featureFlags, false, traceMappingInfoforMacro2))
                                {
                                    Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!");
                                    return false;
                                }
                            }
                            // Any binding whose mapping matched the check at the top of this block
                            // ends here, whether or not a macro was produced. Such a binding is
                            // never passed to CompileGamepadBinding.
                            break;
                        }
                    }
                    // This stage is reached only by bindings that no earlier stage consumed. Only
                    // touchpad directions whose pad is in analog mode enter it. Other touchpad
                    // directions go straight to the generic compiler.
                    if (xbBinding.IsPhysicalTrackPad1Direction && bindingCollection.Touchpad1DirectionalGroup.TouchpadAnalogMode || xbBinding.IsPhysicalTrackPad2Direction && bindingCollection.Touchpad2DirectionalGroup.TouchpadAnalogMode)
                    {
                        // A touchpad direction in analog mode that is mapped to anything other
                        // than a virtual touchpad direction skips this block and is handed to the
                        // generic compiler.
                        if (KeyScanCodeV2.IsMappedVirtualTouchpadDirection(xbBinding.SingleActivator.MappedKeyBytes))
                        {
                            // A pad is compiled as a DS4 touchpad only when the controller type
                            // allows it for that pad. Its once-per-group guard is shared with the
                            // touchpad virtual-stick and virtual-mouse branches.
                            if (bindingCollection.Touchpad1DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) && xbBinding.GamepadButton.IsPhysicalTrackPad1Direction() && bindingCollection.Touchpad1DirectionalGroup.IsBoundToDS4Touchpad)
                            {
                                // The Touchpad1 guard is checked first, so a pad already compiled
                                // as a virtual mouse, virtual stick or flick stick does not also
                                // get a per-pad virtual touchpad macro.
                                if (isVirtualTouchpad1XInverted)
                                {
                                    break;
                                }
                                // This sub-compiler takes the performance setting, but no
                                // deflection list, sensitivity or rotation. It also receives the
                                // Touchpad1 guard by ref.
                                if (!CompileSteamTrackPadToVirtualTouchpad(controllerIndex, controllerType, ref controllerProfile, bindingCollection.Touchpad1DirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isVirtualTouchpad1XInverted, configDataAnalyzer.Performance, traceWriteTag))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileSteamTrackPadToVirtualTouchpad return false!");
                                    return false;
                                }
                                // The counter is read after the sub-compiler has run, as in the
                                // other touchpad branches.
                                bindingCollection.LeftTouchpadDirectionalGroupMacroCounter = (int)macroCounter;
                                break;
                            }
                            else if (bindingCollection.Touchpad2DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) && xbBinding.GamepadButton.IsPhysicalTrackPad2Direction() && bindingCollection.Touchpad2DirectionalGroup.IsBoundToDS4Touchpad)
                            {
                                // This mirrors the Touchpad1 branch for Touchpad2, with its own
                                // guard, and records RightTouchpadDirectionalGroupMacroCounter.
                                if (isVirtualTouchpad2XInverted)
                                {
                                    break;
                                }
                                if (!CompileSteamTrackPadToVirtualTouchpad(controllerIndex, controllerType, ref controllerProfile, bindingCollection.Touchpad2DirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isVirtualTouchpad2XInverted, configDataAnalyzer.Performance, traceWriteTag))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileSteamTrackPadToVirtualTouchpad return false!");
                                    return false;
                                }
                                bindingCollection.RightTouchpadDirectionalGroupMacroCounter = (int)macroCounter;
                                break;
                            }
                            // Touchpad directions mapped to a virtual touchpad direction stop here
                            // even when neither DS4 touchpad branch matched. These mappings are
                            // never handed to the generic binding compiler.
                            break;
                        }
                    }
                    // Every binding not consumed above ends up here. These include digital
                    // buttons, diagonal stick directions and non-analog mappings. A false return
                    // aborts the compile.
                    if (!CompileGamepadBinding(xbBinding, controllerIndex, id, controllerType, ref controllerProfile, bindingCollection, configDataAnalyzer, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref macroCounter, 0, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isCheatsExist, licenseData, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, traceWriteTag))
                    {
                        // CompileGamepadBinding also gets the licence data and the macro,
                        // rapid-fire, advanced-mapping and radial-menu flags by ref, so it can
                        // raise them for bindings compiled here. The isCheatsExist flag is passed
                        // the same way.
                        Tracer.TraceWrite("CompileGamepad: error! CompileGamepadBinding return false");
                        return false;
                    }
                }
                while (false);
                // Runs for every binding that passed the skip checks, including ones that broke
                // out early with nothing compiled.
                XBUtils.PopulateMacroInfo(ref macroInfo, xbBinding);
            }
            // When both touchpads may act as a virtual touchpad and both are bound to the DS4
            // touchpad, a combined macro is compiled once after the loop. This is in addition to
            // the per-pad macros emitted inside the loop, and its failure aborts the compile.
            if (bindingCollection.Touchpad1DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) && bindingCollection.Touchpad2DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) && bindingCollection.Touchpad1DirectionalGroup.IsBoundToDS4Touchpad && bindingCollection.Touchpad2DirectionalGroup.IsBoundToDS4Touchpad)
            {
                // This runs once per controller, after every per-binding macro, so the combined
                // touchpad macro always takes the numbers after the loop's macros. It uses layer 0
                // and the performance setting, like the per-pad calls.
                if (!CompileSteamTrackPadsToVirtualTouchpad(controllerIndex, controllerType, ref controllerProfile, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, configDataAnalyzer.Performance, traceWriteTag))
                {
                    Tracer.TraceWrite("CompileGamepad: CompileSteamTrackPadsToVirtualTouchpad return false!");
                    return false;
                }
            }
            // Reached only when every binding and the combined touchpad step succeeded, even if
            // some bindings were skipped without a macro.
            return true;
        }

    }
}
