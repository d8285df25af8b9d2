/*
 * Compiles one controller's binding collection into driver macros and per-controller profile
 * settings by walking the fixed gamepad button description list and sending each bound button down
 * at most one compile path. Analog sources (sticks, gyro tilt, touchpads in analog mode) are
 * tested in order for mouse-analog targets, then virtual stick, flick stick or virtual direction
 * targets, then virtual touchpad targets. Anything not claimed by those paths goes to the ordinary
 * per-button compiler. Macro lists, counters, virtual global button (VGB) allocation and
 * feature-need flags are passed by ref and shared with the caller. The first failed step returns
 * false without undoing what earlier steps already wrote into that shared state.
 */
using JalraLia.NET.Common.Utils;
using reWASDCommon.Enums;
using System;
using System.Collections.Generic;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Services.Interfaces;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Returns true when every binding was handled. Returns false only when a macro add fails,
        /// when the macro counter has reached 2048, or when a delegated group compiler or
        /// CompileGamepadBinding returns false. Bindings that are skipped, invalid, already covered
        /// by a group compile, or whose builder returned null leave the do block with break and do
        /// not count as errors. The caller reads the outcome from the ref arguments: macroCounter,
        /// slotMacroList, currentMacroIndex, the VGB state, totalMacroSizeError and the
        /// need-feature flags.
        /// </summary>
        private static bool CompileGamepad(byte controllerIndex, ulong id, ControllerTypeEnum controllerType, ref BelsaZo.JALRALIA_KERNEL_REMAP[,] remap, ref BelsaZo.REWASD_CONTROLLER_PROFILE controllerProfile, MainXBBindingCollection bindingCollection, ConfigDataAnalyzer configDataAnalyzer, ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons, ref uint macroCounter, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref bool isCheatsExist, LicenseData licenseData, bool controllerAnalogTriggersPresent, bool controllerTriggerRumbleMotorPresent, bool controllerGyroPresent, bool joyconPair, ref MacroInfo macroInfo, bool isClone, string traceWriteTag, IUserSettingsService userSettingsService)
        {
            // Single-bit mask for this controller: index 0 gives 1 and index 3 gives 8. It is
            // passed to every macro builder and VGB allocation as the owning controller. It is
            // also the target mask whenever a binding is activated by its physical button index
            // rather than by a VGB.
            ushort controllerMask = (ushort)(1 << (int)controllerIndex);
            // Once-per-group guards. An analog group appears in the button list as several
            // direction bindings, but its virtual stick, flick stick, virtual mouse or virtual
            // touchpad macro is built from the whole group. The first direction met builds that
            // macro and sets the guard, and later directions of the same group break out so no
            // second macro is added. A guard stays false when a builder returns null, so the next
            // direction of that group tries again.
            bool isVirtualStickLeftCompiled = false;
            bool isVirtualStickRightCompiled = false;
            bool isVirtualStickRightAdditionalCompiled = false;
            bool isGyroVGBCompiled = false;
            bool isGyroVirtualMouseCompiled = false;
            // The two touchpad guards are shared by several paths for the same pad: virtual mouse,
            // virtual stick or flick stick, and DS4 touchpad. Whichever path compiles a pad first
            // blocks the others for that pad. The stick guards are likewise shared between each
            // stick's virtual stick branch and its flick stick branch.
            bool isLeftVirtualMouseCompiled = false;
            bool isRightVirtualMouseCompiled = false;
            // Read once for the whole call. In tilt switch mode the gyro virtual mouse branch is
            // skipped, the m_virtual_analog flag is not applied, and gyro-to-virtual-stick uses
            // the Tilt VGB instead of the Gyro VGB. The value is also passed to every button
            // validation and index lookup.
            bool isGyroTiltSwitchMode = bindingCollection.GyroTiltDirectionalGroup.IsTiltMode;
            // Counts as Apex 2 only while the additional stick group is in native mode. The flag
            // is forwarded to the stick mouse, virtual direction and flick compilers and to the
            // right-stick VirtualStickPress call. It also excludes the Flydigi additional-stick
            // virtual stick branch further down.
            bool isFlydigiApex2 = controllerType.IsFlydigiApex2() && bindingCollection.AdditionalStickDirectionalGroup.IsNativeMode;
            // The timeout is written only when the option is on and the value lies in 1..255, so
            // it fits the byte slot. A value of 0 or 300 leaves PowerDownTimeout for this
            // controller as it was, and a value of 120 is stored as 120.
            if (userSettingsService.TurnOffControllerOption)
            {
                int value = userSettingsService.TurnOffControllerTimeout;
                if (value > 0 && value <= 255)
                {
                    controllerProfile.PowerDownTimeout[(int)controllerIndex] = (byte)value;
                }
            }
            // Sets this controller's bit in profile variable 31 when the registry value is 1, or
            // for any Flydigi controller type. The OR keeps bits already set for other
            // controllers, so controller 2 adds 4 and controllers 0 and 2 together give 5.
            if (RegistryHelper.GetValue("Config", "IsGyroYawDefault", 0) == 1 || controllerType.IsFlydigi())
            {
                controllerProfile.ProfileVariables[31] |= (1 << (int)controllerIndex);
            }
            // Same per-controller bit scheme for profile variable 32. It is driven only by its own
            // registry value, with no controller-type override.
            if (RegistryHelper.GetValue("Config", "IsGyroInitialStateOffDefault", 0) == 1)
            {
                controllerProfile.ProfileVariables[32] |= (1 << (int)controllerIndex);
            }
            // All twelve per-axis sensitivities start from the collection's global mouse
            // sensitivity narrowed to a byte. Only groups that opt out of the global value replace
            // their X and Y pair in the checks below. Smoothing is read only for the gyro tilt
            // group and the two touchpad groups, because the stick paths in this method never pass
            // a smoothing value.
            byte mouseSensitivityXAxisLeftGamepadStick = (byte)bindingCollection.MouseSensitivity;
            byte mouseSensitivityYAxisLeftGamepadStick = (byte)bindingCollection.MouseSensitivity;
            byte mouseSensitivityXAxisRightGamepadStick = (byte)bindingCollection.MouseSensitivity;
            byte mouseSensitivityYAxisRightGamepadStick = (byte)bindingCollection.MouseSensitivity;
            byte mouseSensitivityXAxisAdditionalGamepadStick = (byte)bindingCollection.MouseSensitivity;
            byte mouseSensitivityYAxisAdditionalGamepadStick = (byte)bindingCollection.MouseSensitivity;
            byte mouseSensitivityXAxisGyroTilt = (byte)bindingCollection.MouseSensitivity;
            byte mouseSensitivityYAxisGyroTilt = (byte)bindingCollection.MouseSensitivity;
            byte mouseSensitivityXAxisTrackPad1 = (byte)bindingCollection.MouseSensitivity;
            byte mouseSensitivityYAxisTrackPad1 = (byte)bindingCollection.MouseSensitivity;
            byte mouseSensitivityXAxisTrackPad2 = (byte)bindingCollection.MouseSensitivity;
            byte mouseSensitivityYAxisTrackPad2 = (byte)bindingCollection.MouseSensitivity;
            byte mouseSmoothingGyroTilt = (byte)bindingCollection.GyroTiltDirectionalGroup.MouseSmoothing;
            byte mouseSmoothingTrackPad1 = (byte)bindingCollection.Touchpad1DirectionalGroup.MouseSmoothing;
            byte mouseSmoothingTrackPad2 = (byte)bindingCollection.Touchpad2DirectionalGroup.MouseSmoothing;
            // GetDirectionalGroupMouseSensitivity receives the global value together with the
            // group and overwrites both axis values of this pair by ref. The six checks are
            // independent, so each group keeps or replaces its own pair without affecting the
            // others.
            if (!bindingCollection.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                GetDirectionalGroupMouseSensitivity((byte)bindingCollection.MouseSensitivity, bindingCollection.LeftStickDirectionalGroup, ref mouseSensitivityXAxisLeftGamepadStick, ref mouseSensitivityYAxisLeftGamepadStick);
            }
            if (!bindingCollection.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                GetDirectionalGroupMouseSensitivity((byte)bindingCollection.MouseSensitivity, bindingCollection.RightStickDirectionalGroup, ref mouseSensitivityXAxisRightGamepadStick, ref mouseSensitivityYAxisRightGamepadStick);
            }
            if (!bindingCollection.AdditionalStickDirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                GetDirectionalGroupMouseSensitivity((byte)bindingCollection.MouseSensitivity, bindingCollection.AdditionalStickDirectionalGroup, ref mouseSensitivityXAxisAdditionalGamepadStick, ref mouseSensitivityYAxisAdditionalGamepadStick);
            }
            if (!bindingCollection.GyroTiltDirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                GetDirectionalGroupMouseSensitivity((byte)bindingCollection.MouseSensitivity, bindingCollection.GyroTiltDirectionalGroup, ref mouseSensitivityXAxisGyroTilt, ref mouseSensitivityYAxisGyroTilt);
            }
            if (!bindingCollection.Touchpad1DirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                GetDirectionalGroupMouseSensitivity((byte)bindingCollection.MouseSensitivity, bindingCollection.Touchpad1DirectionalGroup, ref mouseSensitivityXAxisTrackPad1, ref mouseSensitivityYAxisTrackPad1);
            }
            if (!bindingCollection.Touchpad2DirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                GetDirectionalGroupMouseSensitivity((byte)bindingCollection.MouseSensitivity, bindingCollection.Touchpad2DirectionalGroup, ref mouseSensitivityXAxisTrackPad2, ref mouseSensitivityYAxisTrackPad2);
            }

            // Resets every group counter to -1 before the loop. After the loop, -1 tells the
            // caller that no group-level macro was compiled for that group in this call. The group
            // branches below overwrite a counter with macroCounter when they compile the group.
            bindingCollection.LeftStickDirectionalGroupMacroCounter = -1;
            bindingCollection.RightStickDirectionalGroupMacroCounter = -1;
            bindingCollection.AdditionalStickDirectionalGroupMacroCounter = -1;
            bindingCollection.GyroTiltDirectionalGroupMacroCounter = -1;
            bindingCollection.LeftTouchpadDirectionalGroupMacroCounter = -1;
            bindingCollection.RightTouchpadDirectionalGroupMacroCounter = -1;

            // The list order matters: the first direction of a group in this list is the one that
            // triggers the group-level compile, and the group's other directions are skipped by
            // the guards.
            foreach (GamepadButtonDescription gamepadButtonDescription in GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS)
            {
                // An unbound button gives null. Unbound and filtered-out buttons use continue, so
                // they never reach PopulateMacroInfo at the end of the loop body. Bindings that
                // leave the do block with break still reach it.
                XBBinding binding = bindingCollection.TryGetValue(gamepadButtonDescription.Button);
                if (binding == null || SkipAnalyzeGamepadButton(binding.GamepadButton, controllerIndex, controllerType, controllerAnalogTriggersPresent, controllerGyroPresent, isGyroTiltSwitchMode, joyconPair, isClone))
                    continue;
                // Breakable block. Every break jumps straight to PopulateMacroInfo and skips all
                // later paths, including the ordinary compile. A return false aborts the whole
                // controller. The while (false) condition means the body runs exactly once.
                do
                {
                    // Records that the rapid-fire feature is needed when the license lacks turbo
                    // and this binding has any turbo or toggle compiler flag. Once
                    // needRapidFireFeature is true, the check is skipped for every later binding,
                    // and it is never set back to false here.
                    if (!licenseData.IsTurboFeatureUnlocked && !needRapidFireFeature)
                    {
                        if (binding.IsAnyCompilerTurboFlagPresent)
                        {
                            needRapidFireFeature = true;
                        }
                        if (binding.IsAnyCompilerToggleFlagPresent)
                        {
                            needRapidFireFeature = true;
                        }
                    }
                    // Diagonal settings decide the routing at the virtual stick region below. A
                    // stick direction whose group has diagonals disabled enters that region. With
                    // diagonals enabled it skips the region, and the binding continues to the
                    // virtual touchpad check and then the ordinary compile.
                    bool isLeftStickDiagonalDirectionsEnabled = bindingCollection.LeftStickDirectionalGroup.IsDiagonalDirections;

                    bool isRightStickDiagonalDirectionsEnabled = bindingCollection.RightStickDirectionalGroup.IsDiagonalDirections;

                    bool isAdditionalStickDiagonalDirectionsEnabled = bindingCollection.AdditionalStickDirectionalGroup.IsDiagonalDirections;
                    // Only the left and right stick flags are forced off for SNES types. The
                    // additional stick keeps its group's setting.
                    if (controllerType.IsSNES())
                    {
                        // Don't support diagonal directions
                        isLeftStickDiagonalDirectionsEnabled = false;
                        isRightStickDiagonalDirectionsEnabled = false;
                    }

                    // Analog sources for the mouse-analog region: any stick direction, any gyro
                    // tilt direction, or a touchpad direction while that touchpad is in analog
                    // mode. A touchpad outside analog mode never enters this region.
                    if (binding.IsStickDirection || binding.IsAnyGyroTiltDirection || (binding.IsPhysicalTrackPad1Direction && bindingCollection.Touchpad1DirectionalGroup.TouchpadAnalogMode) ||
                        (binding.IsPhysicalTrackPad2Direction && bindingCollection.Touchpad2DirectionalGroup.TouchpadAnalogMode))
                    {
                        #region Virtual KB & mouse analog

                        // Only bindings whose single activator maps to a mouse analog target are
                        // handled here. This branch always ends at the break further down, so such
                        // a binding never reaches the virtual stick, virtual touchpad or ordinary
                        // paths, even when none of its inner branches adds a macro.
                        if (KeyScanCodeV2.IsMappedKeyByteMouseAnalog(binding.SingleActivator.MappedKeyBytes))
                        {
                            // Gyro-to-virtual-mouse is a single group macro. It is used only
                            // outside tilt switch mode, and only when the gyro group is bound to
                            // an inverted mouse. Other gyro mouse bindings fall through to the
                            // per-binding path in the final else.
                            if (((binding.GamepadButton.IsGyroTiltDirection()) && (!isGyroTiltSwitchMode
                                && bindingCollection.GyroTiltDirectionalGroup.IsBoundToAnyInvertedMouse)))
                            {
                                // The gyro group was already compiled by an earlier gyro
                                // direction.
                                if (isGyroVirtualMouseCompiled)
                                {
                                    break;
                                }

                                var virtualGamepadStickDeflection = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> forCompileListGyro = new List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                                // Builds the point list consumed by GyroVirtualMouse from the gyro
                                // tilt group's deflection settings. It passes true for the flag
                                // that the touchpad calls below pass as false, and false for
                                // elliptic zoning. The list created on the line above is replaced
                                // by the returned one.
                                forCompileListGyro = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.GyroTiltDirectionalGroup, ref virtualGamepadStickDeflection, licenseData, ref needAdvancedMappingFeature, true, false);

                                // Axis flags for GyroVirtualMouse. The X flag is set when the left
                                // tilt is mapped to MouseXRight, and the Y flag when the up tilt
                                // is mapped to MouseYUp. In both cases the physical direction
                                // drives the opposite mouse direction. Any other mapping leaves
                                // the flag false.
                                bool isGyroTiltUseXAxis2 = false;
                                bool isGyroTiltUseYAxis2 = false;
                                if (bindingCollection.GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.MouseXRight)
                                {
                                    isGyroTiltUseXAxis2 = true;
                                }
                                if (bindingCollection.GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.MouseYUp)
                                {
                                    isGyroTiltUseYAxis2 = true;
                                }
                                // Builds the press bytes from the point list, the two axis flags,
                                // the gyro per-axis sensitivities and the gyro smoothing value.
                                byte[] gyroCopyBytes = GyroVirtualMouse(controllerMask, ref forCompileListGyro, isGyroTiltUseXAxis2, isGyroTiltUseYAxis2, mouseSensitivityXAxisGyroTilt, mouseSensitivityYAxisGyroTilt, mouseSmoothingGyroTilt, 0);

                                // The release part is a single zero byte.
                                byte[] gyroReleaseBytes = new byte[1];

                                // When GyroVirtualMouse returns null, nothing is added and
                                // isGyroVirtualMouseCompiled stays false, so the next gyro
                                // direction in the list tries the compile again.
                                if (gyroCopyBytes == null || gyroReleaseBytes == null)
                                {
                                    break;
                                }

                                // Trace strings are built only when a trace tag is given.
                                // gyroEvTraceText is also passed to AddCustomMacrosToList, so it
                                // stays empty when tracing is off.
                                string gyroEvTraceText = "";
                                if (!string.IsNullOrEmpty(traceWriteTag))
                                {
                                    //Current MAIN ACTIVATOR Line
                                    string writeGyroEvTraceString = "    Activator                         [Main   ]  ";

                                    gyroEvTraceText = String.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + "Gyro]  ";

                                    writeGyroEvTraceString += gyroEvTraceText;
                                    string writeGyroEvEventMappingTraceString = "Mapping" + "   -> ";

                                    writeGyroEvEventMappingTraceString += "Single:";
                                    writeGyroEvEventMappingTraceString += " Virtual Mouse";

                                    Tracer.TraceWriteTag(traceWriteTag, writeGyroEvTraceString);
                                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + writeGyroEvEventMappingTraceString);
                                }

                                // Stores the counter value as it stands before
                                // AddCustomMacrosToList, which receives macroCounter by ref.
                                bindingCollection.GyroTiltDirectionalGroupMacroCounter = (int)macroCounter;
                                // Allocates or looks up this controller's Gyro VGB. The activator
                                // value is stored one higher than the VGB index, so VGB 0 becomes
                                // activator 1 and VGB 5 becomes 6.
                                ushort buttonGyroEvIndex = (ushort)(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, VirtualGlobalAnalogButtonEnum.Gyro, 0, true).VirtualGlobalButtonIndex + 1);
                                // Uses the binding's feature flags when they are positive,
                                // otherwise Unknown_32. A binding with FeatureFlags 0 is tagged
                                // Unknown_32.
                                uint macroFlagsGyroEv = (uint)((binding.FeatureFlags > 0) ? binding.FeatureFlags : (int)MacroFeatureFlags.Unknown_32);

                                // A failed add is reported as a total macro size error and aborts
                                // the whole controller compile with false.
                                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref gyroCopyBytes, ref gyroReleaseBytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, buttonGyroEvIndex, 0, 0, 0, 0, 0, 0, 0, (byte)BelsaZo.REWASD_MACRO_COMMAND.m_button, 0, 0, macroFlagsGyroEv, false, gyroEvTraceText))
                                {
                                    Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!");
                                    return false;
                                }

                                // Marks the gyro group done so its remaining directions break out
                                // at the guard above.
                                isGyroVirtualMouseCompiled |= true;
                            }
                            else if (bindingCollection.Touchpad1DirectionalGroup.IsAnalogModeVirtualMouseAllowed(controllerType)
                                 && binding.GamepadButton.IsPhysicalTrackPad1Direction()
                                 && bindingCollection.Touchpad1DirectionalGroup.IsBoundToAnyInvertedMouse)
                            {
                                // This guard flag is also passed by ref to
                                // CompileTrackPadToVirtualMouse below, and the touchpad 1 virtual
                                // stick and DS4 touchpad paths check the same flag.
                                if (isLeftVirtualMouseCompiled)
                                {
                                    break;
                                }

                                var tpad1Gr = bindingCollection.Touchpad1DirectionalGroup;

                                var leftAnalogGroupDeflection = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> forCompileListTPad1 = new List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                                // Prepares touchpad 1 deflection points. It passes false where the
                                // gyro and stick paths pass true, and elliptic zoning is never
                                // used for touchpads.
                                forCompileListTPad1 = PrepareDirectionalGroupDeflection(controllerType, tpad1Gr, ref leftAnalogGroupDeflection, licenseData, ref needAdvancedMappingFeature, false, false);

                                // Delegates the whole touchpad 1 group compile, including VGB
                                // allocation and macro adds. It uses the touchpad 1 per-axis
                                // sensitivities, smoothing and group rotation. A false result
                                // aborts the controller compile.
                                if (!CompileTrackPadToVirtualMouse(controllerIndex, controllerType, ref controllerProfile, tpad1Gr,
                                                                   ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref forCompileListTPad1, 0, ref macroCounter, ref totalMacroSizeError,
                                                                   ref slotMacroList, ref currentMacroIndex, ref isLeftVirtualMouseCompiled, mouseSensitivityXAxisTrackPad1, mouseSensitivityYAxisTrackPad1,
                                                                   mouseSmoothingTrackPad1, traceWriteTag, bindingCollection.Touchpad1DirectionalGroup.Rotation))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileTrackPadToVirtualMouse return false!");
                                    return false;
                                }
                                // Unlike the gyro and stick branches, this counter is stored after
                                // the delegated compile has updated macroCounter.
                                bindingCollection.LeftTouchpadDirectionalGroupMacroCounter = (int)macroCounter;
                            }
                            else if (bindingCollection.Touchpad2DirectionalGroup.IsAnalogModeVirtualMouseAllowed(controllerType)
                                 && binding.GamepadButton.IsPhysicalTrackPad2Direction()
                                 && bindingCollection.Touchpad2DirectionalGroup.IsBoundToAnyInvertedMouse)
                            {
                                // Touchpad 2 mirrors the touchpad 1 branch, using its own guard,
                                // sensitivities, smoothing and rotation.
                                if (isRightVirtualMouseCompiled)
                                {
                                    break;
                                }

                                var tpad2Gr = bindingCollection.Touchpad2DirectionalGroup;

                                var rightAnalogGroupDeflection = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> forCompileListTPad2 = new List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                                forCompileListTPad2 = PrepareDirectionalGroupDeflection(controllerType, tpad2Gr, ref rightAnalogGroupDeflection, licenseData, ref needAdvancedMappingFeature, false, false);

                                if (!CompileTrackPadToVirtualMouse(controllerIndex, controllerType, ref controllerProfile, tpad2Gr,
                                                                   ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref forCompileListTPad2, 0, ref macroCounter, ref totalMacroSizeError,
                                                                   ref slotMacroList, ref currentMacroIndex, ref isRightVirtualMouseCompiled, mouseSensitivityXAxisTrackPad2, mouseSensitivityYAxisTrackPad2,
                                                                   mouseSmoothingTrackPad2, traceWriteTag, bindingCollection.Touchpad2DirectionalGroup.Rotation))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileTrackPadToVirtualMouse return false!");
                                    return false;
                                }
                                // Stored after the delegated compile, as for touchpad 1.
                                bindingCollection.RightTouchpadDirectionalGroupMacroCounter = (int)macroCounter;
                            }
                            else
                            {
                                // Per-binding mouse analog path for anything the group branches
                                // above did not claim. The defaults are the global sensitivity, an
                                // empty point list and rotation 0. They apply when none of the
                                // four group checks below matches. The checks are separate ifs, so
                                // the last one that matches wins.
                                byte mouseSens = (byte)bindingCollection.MouseSensitivity;

                                var virtualGamepadStickDeflection = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();

                                List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> forCompileList = new List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();

                                short rotation = 0;

                                // For the left stick, elliptic zoning applies only when this
                                // binding is a Y-axis direction and the group has it enabled. The
                                // X sensitivity is used unless the target is a mouse Y axis. For
                                // example, if the group's pair came out as X 40 and Y 60, a left
                                // stick direction mapped to a mouse Y target gets 60.
                                if (binding.GamepadButton.IsLeftStickDirection())
                                {
                                    rotation = bindingCollection.LeftStickDirectionalGroup.Rotation;

                                    bool useEllipseZonningDeflection = binding.GamepadButton.IsLeftStickDirectionYAxis() && bindingCollection.LeftStickDirectionalGroup.IsEllipticZoning;
                                    forCompileList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.LeftStickDirectionalGroup,
                                                                                       ref virtualGamepadStickDeflection, licenseData, ref needAdvancedMappingFeature, true, useEllipseZonningDeflection);
                                    mouseSens = mouseSensitivityXAxisLeftGamepadStick;

                                    if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(binding.SingleActivator.MappedKeyBytes))
                                    {
                                        mouseSens = mouseSensitivityYAxisLeftGamepadStick;
                                    }
                                }

                                // Same selection for the right stick group, using its rotation,
                                // elliptic setting and sensitivity pair.
                                if (binding.GamepadButton.IsRightStickDirection())
                                {
                                    rotation = bindingCollection.RightStickDirectionalGroup.Rotation;

                                    bool useEllipseZonningDeflection = binding.GamepadButton.IsRightStickDirectionYAxis() && bindingCollection.RightStickDirectionalGroup.IsEllipticZoning;
                                    forCompileList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.RightStickDirectionalGroup,
                                                                                       ref virtualGamepadStickDeflection, licenseData, ref needAdvancedMappingFeature, true, useEllipseZonningDeflection);
                                    mouseSens = mouseSensitivityXAxisRightGamepadStick;

                                    if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(binding.SingleActivator.MappedKeyBytes))
                                    {
                                        mouseSens = mouseSensitivityYAxisRightGamepadStick;
                                    }
                                }

                                // Same selection for the additional stick group.
                                if (binding.GamepadButton.IsAdditionalStickDirection())
                                {
                                    rotation = bindingCollection.AdditionalStickDirectionalGroup.Rotation;

                                    bool useEllipseZonningDeflection = binding.GamepadButton.IsAdditionalStickDirectionYAxis() && bindingCollection.AdditionalStickDirectionalGroup.IsEllipticZoning;
                                    forCompileList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.AdditionalStickDirectionalGroup,
                                                                                       ref virtualGamepadStickDeflection, licenseData, ref needAdvancedMappingFeature, true, useEllipseZonningDeflection);
                                    mouseSens = mouseSensitivityXAxisAdditionalGamepadStick;

                                    if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(binding.SingleActivator.MappedKeyBytes))
                                    {
                                        mouseSens = mouseSensitivityYAxisAdditionalGamepadStick;
                                    }
                                }

                                // The gyro tilt group sets no rotation, so rotation stays 0, and
                                // zoning is never elliptic. The sensitivity follows the same X or
                                // Y rule.
                                if (binding.GamepadButton.IsAnyGyroTiltDirection())
                                {
                                    forCompileList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.GyroTiltDirectionalGroup,
                                                                                       ref virtualGamepadStickDeflection, licenseData, ref needAdvancedMappingFeature, true, false);

                                    mouseSens = mouseSensitivityXAxisGyroTilt;

                                    if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(binding.SingleActivator.MappedKeyBytes))
                                    {
                                        mouseSens = mouseSensitivityYAxisGyroTilt;
                                    }
                                }

                                // Both texts stay empty when tracing is off. tPAEvTraceText is
                                // also handed to AddMacrosToList.
                                string tPadAnalogsText = "";
                                string tPAEvTraceText = "";
                                if (!string.IsNullOrEmpty(traceWriteTag))
                                {
                                    //Current MAIN ACTIVATOR Line
                                    tPadAnalogsText = "    Activator                         [Main   ]  ";

                                    tPAEvTraceText = String.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) +
                                        GetGamepadButtonDescriptionForTrace(binding.GamepadButton, controllerType, isGyroTiltSwitchMode) + "]  ";
                                    tPadAnalogsText += tPAEvTraceText;
                                }

                                // CompileStickMouse builds this binding's own press macro inside
                                // its MacroCompilerButtonBinding. It uses the chosen sensitivity,
                                // the collection's wheel deflection, a linear curve and the
                                // rotation. If it fails or leaves no press bytes, the binding is
                                // skipped without an error and nothing is added.
                                if (!binding.MacroCompilerButtonBinding.CompileStickMouse(controllerMask, isGyroTiltSwitchMode, ref forCompileList,
                                                                              isFlydigiApex2, mouseSens, (byte)bindingCollection.WheelDeflection, traceWriteTag, tPadAnalogsText,
                                                                              BelsaZo.REWASD_CURVE_TYPE.XBEliteCurveLinear, 0, rotation)
                                    || !binding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                                {
                                    break;
                                }

                                // The trace text names this 2048 limit REWASD_MAX_MACROS. Reaching
                                // it aborts the whole controller rather than skipping the binding.
                                if (macroCounter < 2048)
                                {
                                    // Buttons that are not valid for this controller type and mode
                                    // are skipped without an error.
                                    if (!IsGamepadButtonValid(binding.GamepadButton, controllerType, isGyroTiltSwitchMode))
                                    {
                                        break;
                                    }
                                    // The m_virtual_analog flag is set only for gyro Y/Z
                                    // directions outside tilt switch mode. Every other binding
                                    // gets 0.
                                    byte macroFlags = 0;
                                    if (binding.GamepadButton.IsGyroYZDirection() && !isGyroTiltSwitchMode)
                                    {
                                        macroFlags = (byte)BelsaZo.REWASD_MACRO_FLAGS.m_virtual_analog;
                                    }

                                    // When the button has a virtual global analog equivalent, the
                                    // macro is activated by that VGB: the activator is the VGB
                                    // index + 1 and the target mask is 0. Otherwise it is
                                    // activated by the physical button index + 1 with this
                                    // controller's mask. For example, button index 7 on controller
                                    // 1 gives activator 8 with mask 2. Only the first of the four
                                    // activator and mask slots is used.
                                    bool isVirtualAnalogEnum = IsVirtualGlobalAnalogEnumValid(binding.GamepadButton, isGyroTiltSwitchMode);
                                    VirtualGlobalAnalogButton virtualGlobalButton = isVirtualAnalogEnum ? virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, GetVirtualGlobalAnalogEnum(binding.GamepadButton, isGyroTiltSwitchMode), 0, true) : null;

                                    ushort[] activators = new ushort[4] { isVirtualAnalogEnum ? (ushort)(virtualGlobalButton.VirtualGlobalButtonIndex + 1) : (ushort)(GetGamepadButtonIndex(binding.GamepadButton, controllerType, isGyroTiltSwitchMode, false) + 1), 0, 0, 0 };
                                    ushort[] targetControllerMasks = new ushort[4] { isVirtualAnalogEnum ? (ushort)0 : controllerMask, 0, 0, 0 };
                                    uint macroFlagsStickMouse = (uint)((binding.FeatureFlags > 0) ? binding.FeatureFlags : (int)MacroFeatureFlags.Unknown_32);

                                    // AddMacrosToList takes the binding by ref and reads the press
                                    // macro that CompileStickMouse stored in it. A false result is
                                    // reported as a total macro size error.
                                    if (!AddMacrosToList(ref controllerProfile, ref macroCounter, 0, ref binding, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, activators, targetControllerMasks,
                                                         (byte)BelsaZo.REWASD_MACRO_COMMAND.m_button, 0, macroFlags, macroFlagsStickMouse, false, false, false, false, false, tPAEvTraceText))
                                    {
                                        Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!");
                                        return false;
                                    }
                                }
                                else
                                {
                                    Tracer.TraceWrite("CompileGamepad: macro counter >= REWASD_MAX_MACROS");
                                    return false;
                                }
                            }

                            // Ends every mouse-analog binding here, whether or not a macro was
                            // added.
                            break;
                        }
                        #endregion
                    }

                    // Entry to the virtual stick and flick region. It applies to stick directions
                    // whose group has diagonals disabled, to any gyro tilt direction, and to
                    // touchpad directions in analog mode. A stick with diagonals enabled never
                    // enters, even when it is mapped to a virtual stick.
                    if ((binding.GamepadButton.IsLeftStickDirection() && !isLeftStickDiagonalDirectionsEnabled) ||
                        (binding.GamepadButton.IsRightStickDirection() && !isRightStickDiagonalDirectionsEnabled) ||
                        (binding.GamepadButton.IsAdditionalStickDirection() && !isAdditionalStickDiagonalDirectionsEnabled) ||
                        (binding.IsAnyGyroTiltDirection || (binding.IsPhysicalTrackPad1Direction && bindingCollection.Touchpad1DirectionalGroup.TouchpadAnalogMode) ||
                        (binding.IsPhysicalTrackPad2Direction && bindingCollection.Touchpad2DirectionalGroup.TouchpadAnalogMode)))
                    {
                        // Only virtual gamepad direction targets or mouse flick stick targets are
                        // handled here. Other targets of these sources fall through to the virtual
                        // touchpad check. Once inside, the region always ends in a break or a
                        // return, so the ordinary compile is never reached.
                        if (KeyScanCodeV2.IsMappedVirtualGamepadDirection(binding.SingleActivator.MappedKeyBytes) || KeyScanCodeV2.IsMappedKeyByteMouseFlickStick(binding.SingleActivator.MappedKeyBytes))
                        {
                            #region virtual stick / flick activator

                            // Builds the shared point list from whichever group the binding
                            // belongs to. If several checks match, the last one wins. For sticks
                            // and touchpads the third flag is true only when the group is bound to
                            // neither virtual stick, as with a flick-stick group, and the gyro
                            // group always passes true. Elliptic zoning is applied only to Y-axis
                            // stick bindings.
                            var virtualGamepadStickDeflection = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                            List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> forCompileList = new List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                            if (binding.GamepadButton.IsLeftStickDirection())
                            {
                                forCompileList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.LeftStickDirectionalGroup,
                                                                                   ref virtualGamepadStickDeflection, licenseData, ref needAdvancedMappingFeature,
                                                                                   !bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualRightStick,
                                                                                   binding.GamepadButton.IsLeftStickDirectionYAxis() && bindingCollection.LeftStickDirectionalGroup.IsEllipticZoning);
                            }

                            if (binding.GamepadButton.IsRightStickDirection())
                            {
                                forCompileList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.RightStickDirectionalGroup,
                                                                                   ref virtualGamepadStickDeflection, licenseData, ref needAdvancedMappingFeature,
                                                                                   !bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualRightStick,
                                                                                   binding.GamepadButton.IsRightStickDirectionYAxis() && bindingCollection.RightStickDirectionalGroup.IsEllipticZoning);
                            }

                            if (binding.GamepadButton.IsAdditionalStickDirection())
                            {
                                forCompileList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.AdditionalStickDirectionalGroup,
                                                                                   ref virtualGamepadStickDeflection, licenseData, ref needAdvancedMappingFeature,
                                                                                   !bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualRightStick,
                                                                                   binding.GamepadButton.IsAdditionalStickDirectionYAxis() && bindingCollection.AdditionalStickDirectionalGroup.IsEllipticZoning);
                            }

                            if (binding.GamepadButton.IsAnyGyroTiltDirection())
                            {
                                forCompileList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.GyroTiltDirectionalGroup, ref virtualGamepadStickDeflection, licenseData, ref needAdvancedMappingFeature, true, false);
                            }

                            if (bindingCollection.Touchpad1DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) && binding.GamepadButton.IsPhysicalTrackPad1Direction())
                            {
                                forCompileList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.Touchpad1DirectionalGroup, ref virtualGamepadStickDeflection,
                                                                                   licenseData, ref needAdvancedMappingFeature, !bindingCollection.Touchpad1DirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.Touchpad1DirectionalGroup.IsBoundToVirtualRightStick, false);
                            }

                            if (bindingCollection.Touchpad2DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) && binding.GamepadButton.IsPhysicalTrackPad2Direction())
                            {
                                forCompileList = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.Touchpad2DirectionalGroup, ref virtualGamepadStickDeflection,
                                                                                   licenseData, ref needAdvancedMappingFeature, !bindingCollection.Touchpad2DirectionalGroup.IsBoundToVirtualLeftStick && !bindingCollection.Touchpad2DirectionalGroup.IsBoundToVirtualRightStick, false);
                            }

                            // Compiles the whole left stick group to a virtual stick. It uses the
                            // guard shared with the left stick flick branch and always breaks
                            // after a successful compile.
                            if (binding.GamepadButton.IsLeftStickDirection() && (bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualRightStick))
                            {
                                if (isVirtualStickLeftCompiled)
                                {
                                    break;
                                }
                                bool isLeftStickUseXAxis = false;
                                bool isLeftStickUseYAxis = false;

                                BelsaZo.REWASD_MACRO_COMMAND macroCommand = BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick;

                                // Command bytes start at the 130/131 pair. An axis moves to the
                                // 132/133 pair when its direction maps to a right-stick key. A
                                // use-axis flag is set when the mapped key points opposite to the
                                // physical direction: left mapped to a Right key, or up mapped to
                                // a Down key. For example, left mapped to
                                // GamepadButtonRightStickRight gives an X byte of 132 with the X
                                // flag true. Any mapping not listed keeps 130 and false.
                                byte stickCommandBytePressValueAxisX = 130;

                                byte stickCommandByteReleaseValueAxisX = 130;

                                byte stickCommandBytePressValueAxisY = 131;

                                byte stickCommandByteReleaseValueAxisY = 131;

                                if (bindingCollection.LeftStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                                {
                                    stickCommandBytePressValueAxisX = 130;
                                    stickCommandByteReleaseValueAxisX = 130;
                                    isLeftStickUseXAxis = true;
                                }
                                else if (bindingCollection.LeftStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickLeft)
                                {
                                    stickCommandBytePressValueAxisX = 132;
                                    stickCommandByteReleaseValueAxisX = 132;
                                }
                                else if (bindingCollection.LeftStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                                {
                                    stickCommandBytePressValueAxisX = 132;
                                    stickCommandByteReleaseValueAxisX = 132;
                                    isLeftStickUseXAxis = true;
                                }

                                if (bindingCollection.LeftStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                                {
                                    stickCommandBytePressValueAxisY = 131;
                                    stickCommandByteReleaseValueAxisY = 131;
                                    isLeftStickUseYAxis = true;
                                }
                                else if (bindingCollection.LeftStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickUp)
                                {
                                    stickCommandBytePressValueAxisY = 133;
                                    stickCommandByteReleaseValueAxisY = 133;
                                }
                                else if (bindingCollection.LeftStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                                {
                                    stickCommandBytePressValueAxisY = 133;
                                    stickCommandByteReleaseValueAxisY = 133;
                                    isLeftStickUseYAxis = true;
                                }

                                // Each command byte is cast to a macro command to look up its
                                // global and local relative-axis variables. Press and release
                                // bytes are always set together to the same value, so the release
                                // lookups repeat the press ones.
                                var varStickRelativeValuePressXAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisX);
                                var varVirtStickRelativeValuePressXAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisX);

                                var varStickRelativeValueReleaseXAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisX);
                                var varVirtStickRelativeValueReleaseXAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisX);

                                var varStickRelativeValuePressYAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisY);
                                var varVirtStickRelativeValuePressYAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisY);

                                var varStickRelativeValueReleaseYAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisY);
                                var varVirtStickRelativeValueReleaseYAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisY);

                                // Press bytes carry the REWASD_LEFT_STICK flag and the group's
                                // rotation. The Apex 2 flag is passed as false here and is passed
                                // through only on the right-stick call.
                                byte[] pressStickBytes = VirtualStickPress(controllerMask, macroCommand, stickCommandBytePressValueAxisX, stickCommandBytePressValueAxisY, varStickRelativeValuePressXAxis, varVirtStickRelativeValuePressXAxis,
                                                                           varStickRelativeValuePressYAxis, varVirtStickRelativeValuePressYAxis, ref forCompileList, isLeftStickUseXAxis, isLeftStickUseYAxis,
                                                                           (byte)BelsaZo.gamepadStickFlags.REWASD_LEFT_STICK, 0, 0, 0, true,
                                                                           bindingCollection.LeftStickDirectionalGroup.Rotation, false, false, false);
                                byte[] releaseStickBytes = VirtualStickRelease(stickCommandBytePressValueAxisX, stickCommandBytePressValueAxisY, varStickRelativeValueReleaseXAxis, varVirtStickRelativeValueReleaseXAxis,
                                                                               varStickRelativeValueReleaseYAxis, varVirtStickRelativeValueReleaseYAxis, (byte)BelsaZo.gamepadStickFlags.REWASD_LEFT_STICK);

                                // If either builder returns null, nothing is added and the guard
                                // stays false, so the next left stick direction tries again.
                                if (pressStickBytes == null || releaseStickBytes == null)
                                {
                                    break;
                                }

                                // Allocates or looks up this controller's LeftStick VGB. It passes
                                // 100 where the gyro allocations pass 0.
                                VirtualGlobalAnalogButton buttonIndex = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, VirtualGlobalAnalogButtonEnum.LeftStick, 100, true);

                                string leftStickEvTraceText = "";
                                if (!string.IsNullOrEmpty(traceWriteTag))
                                {
                                    //Current MAIN ACTIVATOR Line
                                    string writeLeftStickEvTraceString = "    Activator                         [Main   ]  ";

                                    leftStickEvTraceText = String.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + String.Format("LeftStick]  (VGB: {0}) ", buttonIndex.VirtualGlobalButtonIndex);
                                    writeLeftStickEvTraceString += leftStickEvTraceText;
                                    string writeLeftStickEvEventMappingTraceString = "Mapping" + "   -> ";

                                    writeLeftStickEvEventMappingTraceString += "Single:";

                                    // The mapping line reads Virtual LeftStick when the group is
                                    // bound to the virtual left stick, and Virtual RightStick
                                    // otherwise.
                                    writeLeftStickEvEventMappingTraceString += bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualLeftStick ? " Virtual LeftStick" : " Virtual RightStick";

                                    Tracer.TraceWriteTag(traceWriteTag, writeLeftStickEvTraceString);
                                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + writeLeftStickEvEventMappingTraceString);
                                }

                                // Stored before the add, like the gyro branch.
                                bindingCollection.LeftStickDirectionalGroupMacroCounter = (int)macroCounter;
                                uint macroFlags = (uint)((binding.FeatureFlags > 0) ? binding.FeatureFlags : (int)MacroFeatureFlags.Unknown_32);

                                ushort virtButtonIndexPressCopy = (ushort)((buttonIndex.VirtualGlobalButtonIndex) + 1);

                                // Stick group macros are added with the m_only_press spec flag,
                                // activated by VGB index + 1, and aborted on failure like the
                                // other adds.
                                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref pressStickBytes, ref releaseStickBytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, virtButtonIndexPressCopy,
                                                            0, 0, 0, 0, 0, 0, 0, (byte)BelsaZo.REWASD_MACRO_COMMAND.m_button, 0, (byte)BelsaZo.REWASD_MACRO_SPEC_FLAGS.m_only_press,
                                                            macroFlags, false, leftStickEvTraceText))
                                {
                                    Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!");
                                    return false;
                                }

                                isVirtualStickLeftCompiled |= true;
                                break;
                            }

                            // The right stick mirrors the left stick branch with defaults swapped.
                            // It starts at the 132/133 pair and moves an axis to 130/131 when that
                            // direction maps to a left-stick key. It uses the RightStick VGB and
                            // passes the Apex 2 flag into VirtualStickPress.
                            if (binding.GamepadButton.IsRightStickDirection() && (bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualRightStick))
                            {
                                if (isVirtualStickRightCompiled)
                                {
                                    break;
                                }
                                BelsaZo.REWASD_MACRO_COMMAND macroCommand = BelsaZo.REWASD_MACRO_COMMAND.m_get_right_stick;

                                bool isRightStickUseXAxis = false;
                                bool isRightStickUseYAxis = false;

                                byte stickCommandBytePressValueAxisX = 132;
                                byte stickCommandByteReleaseValueAxisX = 132;

                                byte stickCommandBytePressValueAxisY = 133;
                                byte stickCommandByteReleaseValueAxisY = 133;

                                if (bindingCollection.RightStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                                {
                                    stickCommandBytePressValueAxisX = 132;
                                    stickCommandByteReleaseValueAxisX = 132;
                                    isRightStickUseXAxis = true;
                                }
                                else if (bindingCollection.RightStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickLeft)
                                {
                                    stickCommandBytePressValueAxisX = 130;
                                    stickCommandByteReleaseValueAxisX = 130;
                                }
                                else if (bindingCollection.RightStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                                {
                                    stickCommandBytePressValueAxisX = 130;
                                    stickCommandByteReleaseValueAxisX = 130;
                                    isRightStickUseXAxis = true;
                                }

                                if (bindingCollection.RightStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                                {
                                    stickCommandBytePressValueAxisY = 133;
                                    stickCommandByteReleaseValueAxisY = 133;
                                    isRightStickUseYAxis = true;
                                }
                                else if (bindingCollection.RightStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickUp)
                                {
                                    stickCommandBytePressValueAxisY = 131;
                                    stickCommandByteReleaseValueAxisY = 131;
                                }
                                else if (bindingCollection.RightStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                                {
                                    stickCommandBytePressValueAxisY = 131;
                                    stickCommandByteReleaseValueAxisY = 131;
                                    isRightStickUseYAxis = true;
                                }


                                var varStickRelativeValuePressXAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisX);
                                var varVirtStickRelativeValuePressXAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisX);

                                var varStickRelativeValueReleaseXAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisX);
                                var varVirtStickRelativeValueReleaseXAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisX);

                                var varStickRelativeValuePressYAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisY);
                                var varVirtStickRelativeValuePressYAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisY);

                                var varStickRelativeValueReleaseYAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisY);
                                var varVirtStickRelativeValueReleaseYAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisY);

                                // The same argument layout as the left stick call, with
                                // REWASD_RIGHT_STICK and the right group's rotation, plus
                                // isFlydigiApex2.
                                byte[] pressStickBytes = VirtualStickPress(controllerMask, macroCommand, stickCommandBytePressValueAxisX, stickCommandBytePressValueAxisY, varStickRelativeValuePressXAxis, varVirtStickRelativeValuePressXAxis,
                                                                           varStickRelativeValuePressYAxis, varVirtStickRelativeValuePressYAxis, ref forCompileList, isRightStickUseXAxis, isRightStickUseYAxis,
                                                                           (byte)BelsaZo.gamepadStickFlags.REWASD_RIGHT_STICK, 0, 0, 0, true,
                                                                           bindingCollection.RightStickDirectionalGroup.Rotation, false, isFlydigiApex2, false);
                                byte[] releaseStickBytes = VirtualStickRelease(stickCommandBytePressValueAxisX, stickCommandBytePressValueAxisY, varStickRelativeValueReleaseXAxis, varVirtStickRelativeValueReleaseXAxis,
                                                                               varStickRelativeValueReleaseYAxis, varVirtStickRelativeValueReleaseYAxis, (byte)BelsaZo.gamepadStickFlags.REWASD_RIGHT_STICK);


                                if (pressStickBytes == null || releaseStickBytes == null)
                                {
                                    break;
                                }

                                VirtualGlobalAnalogButton buttonIndex = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, VirtualGlobalAnalogButtonEnum.RightStick, 100, true);

                                string rightStickEvTraceText = "";
                                if (!string.IsNullOrEmpty(traceWriteTag))
                                {
                                    //Current MAIN ACTIVATOR Line
                                    string writeRightStickEvTraceString = "    Activator                         [Main   ]  ";

                                    rightStickEvTraceText = String.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + String.Format("RightStick] (VGB: {0}) ", buttonIndex.VirtualGlobalButtonIndex);
                                    writeRightStickEvTraceString += rightStickEvTraceText;
                                    string writeRightStickEvEventMappingTraceString = "Mapping" + "   -> ";

                                    writeRightStickEvEventMappingTraceString += "Single:";

                                    writeRightStickEvEventMappingTraceString += bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualLeftStick ? " Virtual LeftStick" : " Virtual RightStick";

                                    Tracer.TraceWriteTag(traceWriteTag, writeRightStickEvTraceString);
                                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + writeRightStickEvEventMappingTraceString);
                                }

                                bindingCollection.RightStickDirectionalGroupMacroCounter = (int)macroCounter;
                                uint macroFlags = (uint)((binding.FeatureFlags > 0) ? binding.FeatureFlags : (int)MacroFeatureFlags.Unknown_32);

                                ushort virtButtonIndexPressCopy = (ushort)((buttonIndex.VirtualGlobalButtonIndex + 1));
                                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref pressStickBytes, ref releaseStickBytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, virtButtonIndexPressCopy,
                                                            0, 0, 0, 0, 0, 0, 0, (byte)BelsaZo.REWASD_MACRO_COMMAND.m_button, 0, (byte)BelsaZo.REWASD_MACRO_SPEC_FLAGS.m_only_press,
                                                            macroFlags, false, rightStickEvTraceText))
                                {
                                    Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!");
                                    return false;
                                }

                                isVirtualStickRightCompiled |= true;
                                break;
                            }

                            // The additional stick gets a virtual stick compile only on Flydigi
                            // types that do not count as Apex 2 here. It uses its own guard and
                            // the AdditionalStick VGB. The axis rules are the same as the right
                            // stick's.
                            if (controllerType.IsFlydigi() && !isFlydigiApex2 &&
                               (binding.GamepadButton.IsAdditionalStickDirection() && (bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualRightStick)))
                            {
                                if (isVirtualStickRightAdditionalCompiled)
                                {
                                    break;
                                }
                                BelsaZo.REWASD_MACRO_COMMAND macroCommand = BelsaZo.REWASD_MACRO_COMMAND.m_get_trigger;

                                bool isRightStickUseXAxis = false;
                                bool isRightStickUseYAxis = false;

                                byte stickCommandBytePressValueAxisX = 132;
                                byte stickCommandByteReleaseValueAxisX = 132;

                                byte stickCommandBytePressValueAxisY = 133;
                                byte stickCommandByteReleaseValueAxisY = 133;

                                if (bindingCollection.AdditionalStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                                {
                                    stickCommandBytePressValueAxisX = 132;
                                    stickCommandByteReleaseValueAxisX = 132;
                                    isRightStickUseXAxis = true;
                                }
                                else if (bindingCollection.AdditionalStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickLeft)
                                {
                                    stickCommandBytePressValueAxisX = 130;
                                    stickCommandByteReleaseValueAxisX = 130;
                                }
                                else if (bindingCollection.AdditionalStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                                {
                                    stickCommandBytePressValueAxisX = 130;
                                    stickCommandByteReleaseValueAxisX = 130;
                                    isRightStickUseXAxis = true;
                                }

                                if (bindingCollection.AdditionalStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                                {
                                    stickCommandBytePressValueAxisY = 133;
                                    stickCommandByteReleaseValueAxisY = 133;
                                    isRightStickUseYAxis = true;
                                }
                                else if (bindingCollection.AdditionalStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickUp)
                                {
                                    stickCommandBytePressValueAxisY = 131;
                                    stickCommandByteReleaseValueAxisY = 131;
                                }
                                else if (bindingCollection.AdditionalStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                                {
                                    stickCommandBytePressValueAxisY = 131;
                                    stickCommandByteReleaseValueAxisY = 131;
                                    isRightStickUseYAxis = true;
                                }
                                var varStickRelativeValuePressXAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisX);
                                var varVirtStickRelativeValuePressXAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisX);

                                var varStickRelativeValueReleaseXAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisX);
                                var varVirtStickRelativeValueReleaseXAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisX);

                                var varStickRelativeValuePressYAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisY);
                                var varVirtStickRelativeValuePressYAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisY);

                                var varStickRelativeValueReleaseYAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisY);
                                var varVirtStickRelativeValueReleaseYAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisY);

                                // Compared with the other stick calls, this one uses the
                                // m_get_trigger command and passes true in the position where the
                                // left and right stick calls pass false. It keeps the
                                // REWASD_RIGHT_STICK source flag.
                                byte[] pressStickBytes = VirtualStickPress(controllerMask, macroCommand, stickCommandBytePressValueAxisX, stickCommandBytePressValueAxisY, varStickRelativeValuePressXAxis, varVirtStickRelativeValuePressXAxis,
                                                                           varStickRelativeValuePressYAxis, varVirtStickRelativeValuePressYAxis, ref forCompileList, isRightStickUseXAxis, isRightStickUseYAxis,
                                                                           (byte)BelsaZo.gamepadStickFlags.REWASD_RIGHT_STICK, 0, 0, 0, true,
                                                                           bindingCollection.AdditionalStickDirectionalGroup.Rotation, true, false, false);
                                byte[] releaseStickBytes = VirtualStickRelease(stickCommandBytePressValueAxisX, stickCommandBytePressValueAxisY, varStickRelativeValueReleaseXAxis, varVirtStickRelativeValueReleaseXAxis,
                                                                               varStickRelativeValueReleaseYAxis, varVirtStickRelativeValueReleaseYAxis, (byte)BelsaZo.gamepadStickFlags.REWASD_RIGHT_STICK);


                                if (pressStickBytes == null || releaseStickBytes == null)
                                {
                                    break;
                                }

                                VirtualGlobalAnalogButton buttonIndex = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, VirtualGlobalAnalogButtonEnum.AdditionalStick, 100, true);

                                string additionalStickEvTraceText = "";
                                if (!string.IsNullOrEmpty(traceWriteTag))
                                {
                                    //Current MAIN ACTIVATOR Line
                                    string writeAdditionalStickEvTraceString = "    Activator                         [Main   ]  ";

                                    additionalStickEvTraceText = String.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + String.Format("AdditionalStick] (VGB: {0}) ", buttonIndex.VirtualGlobalButtonIndex);
                                    writeAdditionalStickEvTraceString += additionalStickEvTraceText;
                                    string AdditionalStickWriteEvEventMappingTraceString = "Mapping" + "   -> ";

                                    AdditionalStickWriteEvEventMappingTraceString += "Single:";

                                    AdditionalStickWriteEvEventMappingTraceString += bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick ? " Virtual LeftStick" : " Virtual RightStick";

                                    Tracer.TraceWriteTag(traceWriteTag, writeAdditionalStickEvTraceString);
                                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + AdditionalStickWriteEvEventMappingTraceString);
                                }

                                // Stored before the add, as in the other stick branches.
                                bindingCollection.AdditionalStickDirectionalGroupMacroCounter = (int)macroCounter;
                                uint macroFlags = (uint)((binding.FeatureFlags > 0) ? binding.FeatureFlags : (int)MacroFeatureFlags.Unknown_32);

                                ushort virtButtonIndexPressCopy = (ushort)((buttonIndex.VirtualGlobalButtonIndex + 1));

                                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref pressStickBytes, ref releaseStickBytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, virtButtonIndexPressCopy,
                                                            0, 0, 0, 0, 0, 0, 0, (byte)BelsaZo.REWASD_MACRO_COMMAND.m_button, 0, (byte)BelsaZo.REWASD_MACRO_SPEC_FLAGS.m_only_press,
                                                            macroFlags, false, additionalStickEvTraceText))
                                {
                                    Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!");
                                    return false;
                                }

                                isVirtualStickRightAdditionalCompiled |= true;
                                break;
                            }

                            // Compiles the gyro tilt group to a virtual stick once, using the
                            // guard isGyroVGBCompiled. The axis bytes and flags follow the right
                            // stick rules.
                            if (binding.GamepadButton.IsGyroTiltDirection() && (bindingCollection.GyroTiltDirectionalGroup.IsBoundToVirtualLeftStick ||
                                 bindingCollection.GyroTiltDirectionalGroup.IsBoundToVirtualRightStick))
                            {
                                if (isGyroVGBCompiled)
                                {
                                    break;
                                }

                                bool isGyroTiltUseXAxis = false;
                                bool isGyroTiltUseYAxis = false;

                                byte stickCommandBytePressValueAxisX = 132;
                                byte stickCommandByteReleaseValueAxisX = 132;

                                byte stickCommandBytePressValueAxisY = 133;
                                byte stickCommandByteReleaseValueAxisY = 133;

                                if (bindingCollection.GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                                {
                                    stickCommandBytePressValueAxisX = 132;
                                    stickCommandByteReleaseValueAxisX = 132;
                                    isGyroTiltUseXAxis = true;
                                }
                                else if (bindingCollection.GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickLeft)
                                {
                                    stickCommandBytePressValueAxisX = 130;
                                    stickCommandByteReleaseValueAxisX = 130;
                                }
                                else if (bindingCollection.GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                                {
                                    stickCommandBytePressValueAxisX = 130;
                                    stickCommandByteReleaseValueAxisX = 130;
                                    isGyroTiltUseXAxis = true;
                                }

                                if (bindingCollection.GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                                {
                                    stickCommandBytePressValueAxisY = 133;
                                    stickCommandByteReleaseValueAxisY = 133;
                                    isGyroTiltUseYAxis = true;
                                }
                                else if (bindingCollection.GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickUp)
                                {
                                    stickCommandBytePressValueAxisY = 131;
                                    stickCommandByteReleaseValueAxisY = 131;
                                }
                                else if (bindingCollection.GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                                {
                                    stickCommandBytePressValueAxisY = 131;
                                    stickCommandByteReleaseValueAxisY = 131;
                                    isGyroTiltUseYAxis = true;
                                }

                                var varStickRelativeValuePressXAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisX);
                                var varVirtStickRelativeValuePressXAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisX);

                                var varStickRelativeValueReleaseXAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisX);
                                var varVirtStickRelativeValueReleaseXAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisX);

                                var varStickRelativeValuePressYAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisY);
                                var varVirtStickRelativeValuePressYAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandBytePressValueAxisY);

                                var varStickRelativeValueReleaseYAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisY);
                                var varVirtStickRelativeValueReleaseYAxis = GetVarLocalVirtualStickRelativeAxisByCommand((BelsaZo.REWASD_MACRO_COMMAND)stickCommandByteReleaseValueAxisY);

                                // Gyro uses its own relative press and release builders, which
                                // also receive the tilt switch mode and the gyro group. A null
                                // from either leaves the guard false for a retry on the next gyro
                                // direction.
                                var gyroRelativePressAction = GyroTiltVirtualStickRelativePress(isGyroTiltSwitchMode, controllerMask, bindingCollection.GyroTiltDirectionalGroup,
                                    stickCommandBytePressValueAxisX,
                                    stickCommandBytePressValueAxisY,
                                    varStickRelativeValuePressXAxis,
                                    varVirtStickRelativeValuePressXAxis,
                                    varStickRelativeValuePressYAxis,
                                    varVirtStickRelativeValuePressYAxis,
                                    ref forCompileList, isGyroTiltUseXAxis, isGyroTiltUseYAxis, 0);

                                var gyroRelativeReleaseAction = GyroTiltVirtualStickRelativeRelease(isGyroTiltSwitchMode, stickCommandBytePressValueAxisX, stickCommandBytePressValueAxisY,
                                    varStickRelativeValueReleaseXAxis, varVirtStickRelativeValueReleaseXAxis,
                                    varStickRelativeValueReleaseYAxis, varVirtStickRelativeValueReleaseYAxis);

                                if (gyroRelativePressAction == null || gyroRelativeReleaseAction == null)
                                {
                                    break;
                                }

                                string gyroVEvTraceText = "";
                                if (!string.IsNullOrEmpty(traceWriteTag))
                                {
                                    //Current MAIN ACTIVATOR Line
                                    string writeGyroVEvTraceString = "    Activator                         [Main   ]  ";

                                    gyroVEvTraceText = String.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + "RightStick]  ";
                                    writeGyroVEvTraceString += gyroVEvTraceText;
                                    string writeGyroVEvEventMappingTraceString = "Mapping" + "   -> ";

                                    writeGyroVEvEventMappingTraceString += "Single:";

                                    writeGyroVEvEventMappingTraceString += bindingCollection.GyroTiltDirectionalGroup.IsBoundToVirtualLeftStick ? " Virtual LeftStick" : " Virtual RightStick";

                                    Tracer.TraceWriteTag(traceWriteTag, writeGyroVEvTraceString);
                                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + writeGyroVEvEventMappingTraceString);
                                }

                                bindingCollection.GyroTiltDirectionalGroupMacroCounter = (int)macroCounter;
                                // Activated by the Tilt VGB in tilt switch mode and by the Gyro
                                // VGB otherwise, stored one higher than the VGB index.
                                ushort buttonGyroVEvIndex = (ushort)((isGyroTiltSwitchMode ? virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, VirtualGlobalAnalogButtonEnum.Tilt, 0, true) : virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, VirtualGlobalAnalogButtonEnum.Gyro, 0, true)).VirtualGlobalButtonIndex + 1);
                                uint macroFlagsGyroVEv = (uint)((binding.FeatureFlags > 0) ? binding.FeatureFlags : (int)MacroFeatureFlags.Unknown_32);

                                // Unlike the stick groups, the gyro macro is added with spec flags
                                // 0 instead of m_only_press.
                                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref gyroRelativePressAction, ref gyroRelativeReleaseAction, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, buttonGyroVEvIndex,
                                                            0, 0, 0, 0, 0, 0, 0, (byte)BelsaZo.REWASD_MACRO_COMMAND.m_button, 0, 0,
                                                            macroFlagsGyroVEv, false, gyroVEvTraceText))
                                {
                                    Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!");
                                    return false;
                                }

                                isGyroVGBCompiled |= true;
                                break;
                            }

                            #region TrackPad Virtual Stick

                            // A touchpad 1 group bound to either virtual stick or to a flick stick
                            // is compiled here as a whole. It shares the
                            // isLeftVirtualMouseCompiled guard with the touchpad 1 virtual mouse
                            // and DS4 touchpad paths.
                            if (bindingCollection.Touchpad1DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) &&
                                binding.GamepadButton.IsPhysicalTrackPad1Direction())
                            {
                                if (bindingCollection.Touchpad1DirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.Touchpad1DirectionalGroup.IsBoundToVirtualRightStick || bindingCollection.Touchpad1DirectionalGroup.IsBoundToFlickStick)
                                {
                                    if (isLeftVirtualMouseCompiled)
                                    {
                                        break;
                                    }
                                    var ts1Gr = bindingCollection.Touchpad1DirectionalGroup;

                                    bool isInheritStickParams = IsSteamTrackpadInheritVirtualStickFromMainToShift(0, ts1Gr, null);

                                    // The delegated compiler gets the prepared point list, the
                                    // inherit result and the Apex 2 flag, and it receives the
                                    // guard by ref. A false result aborts the controller compile.
                                    if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(controllerIndex, controllerType, ref controllerProfile, ts1Gr, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons,
                                        ref forCompileList, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isLeftVirtualMouseCompiled, traceWriteTag,
                                        isInheritStickParams, isFlydigiApex2))
                                    {
                                        Tracer.TraceWrite("CompileGamepad: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!");
                                        return false;
                                    }
                                    // Stored after the delegated compile. The break then ends this
                                    // binding even if the guard was left unset.
                                    bindingCollection.LeftTouchpadDirectionalGroupMacroCounter = (int)macroCounter;
                                    break;
                                }
                            }
                            #endregion

                            #region TrackPad2 Virtual Stick

                            // Touchpad 2 mirrors the touchpad 1 branch with
                            // isRightVirtualMouseCompiled as its guard.
                            if (bindingCollection.Touchpad2DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType) &&
                                binding.GamepadButton.IsPhysicalTrackPad2Direction())
                            {
                                if (bindingCollection.Touchpad2DirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.Touchpad2DirectionalGroup.IsBoundToVirtualRightStick || bindingCollection.Touchpad2DirectionalGroup.IsBoundToFlickStick)
                                {
                                    if (isRightVirtualMouseCompiled)
                                    {
                                        break;
                                    }
                                    var ts2Gr = bindingCollection.Touchpad2DirectionalGroup;

                                    bool isInheritStickParams = IsSteamTrackpadInheritVirtualStickFromMainToShift(0, ts2Gr, null);

                                    if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(controllerIndex, controllerType, ref controllerProfile, ts2Gr, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons,
                                        ref forCompileList, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isRightVirtualMouseCompiled, traceWriteTag,
                                        isInheritStickParams, isFlydigiApex2))
                                    {
                                        Tracer.TraceWrite("CompileGamepad: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!");
                                        return false;
                                    }
                                    bindingCollection.RightTouchpadDirectionalGroupMacroCounter = (int)macroCounter;
                                    break;
                                }
                            }
                            #endregion

                            #region LeftStick Flick Stick
                            // A flick stick group is compiled only from its X-axis binding. The
                            // Y-axis bindings of a flick-bound group match none of these branches
                            // and end at the final break unless their own key is a virtual gamepad
                            // direction. The guard is shared with the left stick virtual stick
                            // branch.
                            if (binding.GamepadButton.IsLeftStickDirectionXAxis() && bindingCollection.LeftStickDirectionalGroup.IsBoundToFlickStick)
                            {
                                if (isVirtualStickLeftCompiled)
                                {
                                    break;
                                }
                                bool isInheritStickParams = IsVirtualStickInheritFromMainToShift(controllerType, 0, bindingCollection.LeftStickDirectionalGroup, null);

                                if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(controllerIndex, controllerType, ref controllerProfile, bindingCollection.LeftStickDirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons,
                                ref forCompileList, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isVirtualStickLeftCompiled, traceWriteTag,
                                isInheritStickParams, isFlydigiApex2))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!");
                                    return false;
                                }
                                bindingCollection.LeftStickDirectionalGroupMacroCounter = (int)macroCounter;
                                break;
                            }
                            #endregion

                            #region RightStick Flick Stick
                            // Same flick compile for the right stick, guarded by
                            // isVirtualStickRightCompiled.
                            if (binding.GamepadButton.IsRightStickDirectionXAxis() && bindingCollection.RightStickDirectionalGroup.IsBoundToFlickStick)
                            {
                                if (isVirtualStickRightCompiled)
                                {
                                    break;
                                }
                                bool isInheritStickParams = IsVirtualStickInheritFromMainToShift(controllerType, 0, bindingCollection.RightStickDirectionalGroup, null);

                                if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(controllerIndex, controllerType, ref controllerProfile, bindingCollection.RightStickDirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons,
                                ref forCompileList, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isVirtualStickRightCompiled, traceWriteTag,
                                isInheritStickParams, isFlydigiApex2))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!");
                                    return false;
                                }
                                bindingCollection.RightStickDirectionalGroupMacroCounter = (int)macroCounter;
                                break;
                            }
                            #endregion

                            #region AdditionalStick Flick Stick
                            // Same flick compile for the additional stick, guarded by
                            // isVirtualStickRightAdditionalCompiled. It has no Flydigi condition,
                            // unlike the additional-stick virtual stick branch.
                            if (binding.GamepadButton.IsAdditionalStickDirectionXAxis() && bindingCollection.AdditionalStickDirectionalGroup.IsBoundToFlickStick)
                            {
                                if (isVirtualStickRightAdditionalCompiled)
                                {
                                    break;
                                }
                                bool isInheritStickParams = IsVirtualStickInheritFromMainToShift(controllerType, 0, bindingCollection.AdditionalStickDirectionalGroup, null);

                                if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(controllerIndex, controllerType, ref controllerProfile, bindingCollection.AdditionalStickDirectionalGroup, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons,
                                ref forCompileList, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isVirtualStickRightAdditionalCompiled, traceWriteTag,
                                isInheritStickParams, isFlydigiApex2))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!");
                                    return false;
                                }
                                bindingCollection.AdditionalStickDirectionalGroupMacroCounter = (int)macroCounter;
                                break;
                            }
                            #endregion

                            else if (KeyScanCodeV2.IsMappedVirtualGamepadDirection(binding.SingleActivator.MappedKeyBytes))
                            {
                                // This else chains to the additional stick flick check. Every
                                // earlier branch that matches ends in break or return, so this
                                // point is reached whenever no group-level branch claimed the
                                // binding. The binding is then compiled on its own to a virtual
                                // gamepad direction.
                                string activatorTextVGPDEv = "";
                                string gamepDescTextVGPDEv = "";
                                if (!string.IsNullOrEmpty(traceWriteTag))
                                {
                                    //Current MAIN ACTIVATOR Line
                                    activatorTextVGPDEv = "    Activator                         [Main   ]  ";

                                    gamepDescTextVGPDEv = String.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + GetGamepadButtonDescriptionForTrace(binding.GamepadButton, controllerType, isGyroTiltSwitchMode) + "]  ";
                                    activatorTextVGPDEv += gamepDescTextVGPDEv;
                                }

                                // Builds this binding's own press macro for its virtual direction.
                                // A failure or null press bytes skips the binding without an
                                // error.
                                if (!binding.MacroCompilerButtonBinding.CompileStickDirectionToVirtualDirection(controllerMask, isGyroTiltSwitchMode, ref forCompileList, isFlydigiApex2, traceWriteTag, activatorTextVGPDEv, 0) ||
                                    !binding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                                {
                                    break;
                                }

                                // From here the steps match the per-binding mouse path: the same
                                // 2048 limit, validity check, m_virtual_analog rule, choice
                                // between VGB and physical activator, and feature flag fallback.
                                if (macroCounter < 2048)
                                {
                                    if (!IsGamepadButtonValid(binding.GamepadButton, controllerType, isGyroTiltSwitchMode))
                                    {
                                        break;
                                    }

                                    byte macroFlags = 0;
                                    if (binding.GamepadButton.IsGyroYZDirection() && !isGyroTiltSwitchMode)
                                    {
                                        macroFlags = (byte)BelsaZo.REWASD_MACRO_FLAGS.m_virtual_analog;
                                    }
                                    bool isVirtualAnalogEnum = IsVirtualGlobalAnalogEnumValid(binding.GamepadButton, isGyroTiltSwitchMode);
                                    VirtualGlobalAnalogButton virtualGlobalButton = isVirtualAnalogEnum ? virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, GetVirtualGlobalAnalogEnum(binding.GamepadButton, isGyroTiltSwitchMode), 0, true) : null;

                                    ushort[] activators = new ushort[4] { isVirtualAnalogEnum ? (ushort)(virtualGlobalButton.VirtualGlobalButtonIndex + 1) : (ushort)(GetGamepadButtonIndex(binding.GamepadButton, controllerType, isGyroTiltSwitchMode, false) + 1), 0, 0, 0 };
                                    ushort[] targetControllerMasks = new ushort[4] { isVirtualAnalogEnum ? (ushort)0 : controllerMask, 0, 0, 0 };
                                    uint macroFlags2 = (uint)((binding.FeatureFlags > 0) ? binding.FeatureFlags : (int)MacroFeatureFlags.Unknown_32);

                                    if (!AddMacrosToList(ref controllerProfile, ref macroCounter, 0, ref binding, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, activators, targetControllerMasks,
                                                         (byte)BelsaZo.REWASD_MACRO_COMMAND.m_button, 0, macroFlags, macroFlags2, false, false, false, false, false, gamepDescTextVGPDEv))
                                    {
                                        Tracer.TraceWrite("CompileGamepad: TotalMacroSizeError!");
                                        return false;
                                    }
                                }
                                else
                                {
                                    Tracer.TraceWrite("CompileGamepad: macro counter >= REWASD_MAX_MACROS");
                                    return false;
                                }
                            }
                            // Ends every binding that entered this region, including flick targets
                            // that matched no flick branch.
                            break;
                            #endregion
                        }
                    }

                    #region Virtual Touchpad
                    // Only touchpad directions in analog mode can reach the virtual touchpad path.
                    // Stick and gyro bindings that got this far skip to the ordinary compile.
                    if ((binding.GamepadButton.IsPhysicalTrackPad1Direction() && bindingCollection.Touchpad1DirectionalGroup.TouchpadAnalogMode) ||
                        (binding.GamepadButton.IsPhysicalTrackPad2Direction() && bindingCollection.Touchpad2DirectionalGroup.TouchpadAnalogMode))
                    {
                        // Only virtual touchpad targets are handled here. The region always ends
                        // with the break below, so such a binding never reaches the ordinary
                        // compile, even when neither pad branch matches.
                        if (KeyScanCodeV2.IsMappedVirtualTouchpadDirection(binding.SingleActivator.MappedKeyBytes))
                        {
                            #region TouchPads to DS4 Touchpad

                            if (bindingCollection.Touchpad1DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) &&
                               binding.GamepadButton.IsPhysicalTrackPad1Direction() && (bindingCollection.Touchpad1DirectionalGroup.IsBoundToDS4Touchpad))
                            {
                                // The touchpad 1 guard is shared with its virtual mouse and
                                // virtual stick paths, so a pad already compiled by one of those
                                // is not compiled again as a DS4 touchpad.
                                if (isLeftVirtualMouseCompiled)
                                {
                                    break;
                                }

                                // Compiles touchpad 1 alone to the DS4 touchpad and receives its
                                // guard by ref. A false result aborts the controller compile.
                                if (!CompileSteamTrackPadToVirtualTouchpad(controllerIndex, controllerType,
                                                                           ref controllerProfile, bindingCollection.Touchpad1DirectionalGroup,
                                                                           ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isLeftVirtualMouseCompiled, traceWriteTag))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileSteamTrackPadToVirtualTouchpad return false!");
                                    return false;
                                }
                                bindingCollection.LeftTouchpadDirectionalGroupMacroCounter = (int)macroCounter;
                                break;
                            }

                            // Touchpad 2 single-pad DS4 compile. Its guard is
                            // isRightVirtualMouseCompiled, and the counter is stored after the
                            // call.
                            if (bindingCollection.Touchpad2DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) &&
                               binding.GamepadButton.IsPhysicalTrackPad2Direction() && (bindingCollection.Touchpad2DirectionalGroup.IsBoundToDS4Touchpad))
                            {
                                if (isRightVirtualMouseCompiled)
                                {
                                    break;
                                }

                                if (!CompileSteamTrackPadToVirtualTouchpad(controllerIndex, controllerType,
                                                                           ref controllerProfile, bindingCollection.Touchpad2DirectionalGroup,
                                                                           ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isRightVirtualMouseCompiled, traceWriteTag))
                                {
                                    Tracer.TraceWrite("CompileGamepad: CompileSteamTrackPadToVirtualTouchpad return false!");
                                    return false;
                                }
                                bindingCollection.RightTouchpadDirectionalGroupMacroCounter = (int)macroCounter;
                            }
                            #endregion
                            // Ends every virtual touchpad binding here, compiled or not.
                            break;
                        }
                    }
                    #endregion

                    #region Ordinary
                    // Everything not claimed above ends here. That covers digital buttons, stick
                    // directions whose group has diagonals enabled, and analog sources whose
                    // target matched no special kind. CompileGamepadBinding also updates the need
                    // flags and cheat state by ref, and a false result aborts the controller
                    // compile.
                    if (!CompileGamepadBinding(binding, controllerIndex, id, controllerType, ref controllerProfile, bindingCollection, configDataAnalyzer, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref macroCounter, 0, ref needMacroFeature, ref needRapidFireFeature,
                        ref needAdvancedMappingFeature, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isCheatsExist, licenseData,
                        controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, traceWriteTag))
                    {
                        Tracer.TraceWrite("CompileGamepad: error! CompileGamepadBinding return false");
                        return false;
                    }
                    #endregion
                }
                while (false);
                // Runs for every bound binding that passed the skip filter, including those that
                // left the do block early through break, so macro info is filled in even when the
                // binding added no macro of its own.
                XBUtils.PopulateMacroInfo(ref macroInfo, binding);
            }

            #region Mapping SteamController Touchpad to Virtual DS4 Touchpad
            // The combined DS4 touchpad compile runs after the loop and only when both touchpads
            // allow virtual touchpad mode and both are bound to the DS4 touchpad. It runs in
            // addition to any single-pad compiles done in the loop.
            if (bindingCollection.Touchpad1DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) && bindingCollection.Touchpad2DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType) &&
                (bindingCollection.Touchpad1DirectionalGroup.IsBoundToDS4Touchpad && bindingCollection.Touchpad2DirectionalGroup.IsBoundToDS4Touchpad))
            {
                if (!CompileSteamTrackPadsToVirtualTouchpad(controllerIndex, controllerType,
                                               ref controllerProfile, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, 0, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, traceWriteTag))
                {
                    Tracer.TraceWrite("CompileGamepad: CompileSteamTrackPadsToVirtualTouchpad return false!");
                    return false;
                }
            }
            #endregion
            // Reached only when no step returned false. Skipped and duplicate bindings still count
            // as success.
            return true;
        }
    }
}
