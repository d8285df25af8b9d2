/*
 * Compiles one analog source (left, right or additional stick, or either trackpad) that is bound
 * to a virtual stick or to flick stick into a press and release macro pair tied to a global
 * virtual button. The source decides the read command, the rotation and the input id. The group's
 * left and up mappings decide the destination axes and whether each is inverted. The press and
 * release builders produce the bytes; this method then reserves a global virtual button and adds
 * both macros. The ref flag compileAnalogGroup stops a second compile once one call has added the
 * macros.
 */
using System;
using System.Collections.Generic;

using JalraLia.NET.Common.Utils;
using BelsaZo;

using reWASDCommon.Infrastructure.Enums;

using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {

        private static bool CompileBaseAnalogGroupToVirtualStickOrFlickStick(ConfigDataAnalyzer configDataAnalyzer, byte controllerIndex, ControllerTypeEnum controllerType, ref REWASD_CONTROLLER_PROFILE controllerProfile, XBBindingDirectionalGroups.BaseDirectionalAnalogGroup analogGroup, ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, int modeIndex, ref uint macroCounter, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref bool compileAnalogGroup, string traceWriteTag, bool specialMode = false, bool additionalStickNativeMode = false)
        {
            // Gyro tilt groups are rejected before anything else is checked, so they return false
            // even when the group was already compiled.
            if (analogGroup.IsGyroTiltGroup)
            {
                Tracer.TraceWrite("CompileBaseAnalogGroupToVirtualStickOrFlickStick: invalid BaseDirectionalAnalogGroup type!", false);
                return false;
            }

            ushort deviceBitMask = (ushort)(1 << controllerIndex);

            // Once an earlier call has added this group's macros, later calls return true and do
            // nothing.
            if (compileAnalogGroup) // skip if it was aldready compiled
                return true;

            bool isInvertedLeft = false;
            bool isInvertedUp = false;

            // Used only when specialMode is true. A caller that passes specialMode without a flick
            // binding gets this layer type; a flick binding replaces it.
            LayerType layerType = LayerType.LayerMainWithShiftInherits;

            REWASD_MACRO_COMMAND getStickCommand;
            short stickRotation = 0;
            // Input id is 5 for the left stick and the first trackpad, and 6 for the right stick,
            // the additional stick and the second trackpad. Trackpads keep rotation 0 unless the
            // controller is a Steam type.
            byte uniqueInputId = 5;
            if (analogGroup.IsLeftStickGroup)
            {
                getStickCommand = REWASD_MACRO_COMMAND.m_get_left_stick;
                stickRotation = analogGroup.Rotation;
                uniqueInputId = 5;
            }
            else if (analogGroup.IsRightStickGroup)
            {
                getStickCommand = REWASD_MACRO_COMMAND.m_get_right_stick;
                stickRotation = analogGroup.Rotation;
                uniqueInputId = 6;
            }
            else if (analogGroup.IsAdditionalStickGroup)
            {
                getStickCommand = REWASD_MACRO_COMMAND.m_get_trigger;
                stickRotation = analogGroup.Rotation;
                uniqueInputId = 6;
            }
            else if (analogGroup.IsTrackPad1Group)
            {
                getStickCommand = REWASD_MACRO_COMMAND.m_get_left_finger;
                if (controllerType.IsAnySteam())
                    stickRotation = analogGroup.Rotation;
                uniqueInputId = 5;
            }
            else if (analogGroup.IsTrackPad2Group)
            {
                getStickCommand = REWASD_MACRO_COMMAND.m_get_right_finger;
                if (controllerType.IsAnySteam())
                    stickRotation = analogGroup.Rotation;
                uniqueInputId = 6;
            }
            else
            {
                // No other group kind has a read command, so the call fails here.
                Tracer.TraceWrite("CompileBaseAnalogGroupToVirtualStickOrFlickStick: invalid BaseDirectionalAnalogGroup type!", false);
                return false;
            }

            // Defaults are virtual left stick X and Y, not inverted. A left-direction key of
            // LeftStickRight or RightStickRight inverts X, and RightStickLeft or RightStickRight
            // moves X to the virtual right stick. For example, GamepadButtonRightStickRight sends
            // X to right stick X, inverted. Any other mapped key keeps the defaults.
            byte destVirStickLeftCommand = (byte)REWASD_MACRO_COMMAND.m_set_virtual_left_stick_x;
            byte destVirStickUpCommand = (byte)REWASD_MACRO_COMMAND.m_set_virtual_left_stick_y;

            if (analogGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
            {
                isInvertedLeft = true;
            }
            else if (analogGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickLeft)
            {
                destVirStickLeftCommand = (byte)REWASD_MACRO_COMMAND.m_set_virtual_right_stick_x;
            }
            else if (analogGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
            {
                destVirStickLeftCommand = (byte)REWASD_MACRO_COMMAND.m_set_virtual_right_stick_x;
                isInvertedLeft = true;
            }

            // Same rules for the up direction: Down on either stick inverts Y, and the right
            // stick's Up or Down moves Y to the virtual right stick.
            if (analogGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
            {
                isInvertedUp = true;
            }
            else if (analogGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickUp)
            {
                destVirStickUpCommand = (byte)REWASD_MACRO_COMMAND.m_set_virtual_right_stick_y;
            }
            else if (analogGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
            {
                destVirStickUpCommand = (byte)REWASD_MACRO_COMMAND.m_set_virtual_right_stick_y;
                isInvertedUp = true;
            }

            // Each destination axis needs both a global and a local variable index, and both go to
            // the press and release builders.
            byte destVirStickLeftIndex_global_byte = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)destVirStickLeftCommand);
            byte destVirStickLeftIndex_local_byte = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)destVirStickLeftCommand);

            byte destVirStickUpIndex_global_byte = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)destVirStickUpCommand);
            byte destVirStickUpIndex_local_byte = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)destVirStickUpCommand);

            byte[] macroPress = null;
            byte[] macroRelease = null;

            // Trackball release needs all five conditions: friction enabled, friction at most 100,
            // support on this controller type, a trackpad source and a virtual-stick binding. A
            // friction of 150, for example, falls back to the plain release.
            bool isTouchAvailiable = analogGroup.IsTrackballFriction && analogGroup.TrackballFriction <= 100 && ControllerTypeExtensions.IsTrackballFrictionAvailiable(controllerType) && analogGroup.IsAnyTrackPadGroup && (analogGroup.IsBoundToVirtualLeftStick || analogGroup.IsBoundToVirtualRightStick);

            if (analogGroup.IsBoundToVirtualLeftStick || analogGroup.IsBoundToVirtualRightStick)
            {
                // write macros

                if (analogGroup.IsAnyTrackPadGroup && analogGroup.SpringMode)
                {
                    // Spring mode applies only to trackpads. Sticks and non-spring trackpads use
                    // VirtualStickPress, which also receives specialMode and the additional-stick
                    // flags.
                    macroPress = VirtualStickSpringModePress(configDataAnalyzer, controllerType, deviceBitMask, getStickCommand, destVirStickLeftCommand, destVirStickUpCommand, destVirStickLeftIndex_global_byte, destVirStickLeftIndex_local_byte, destVirStickUpIndex_global_byte, destVirStickUpIndex_local_byte, ref deflectionPoints, isInvertedLeft, isInvertedUp, uniqueInputId, (byte)modeIndex, (ushort)analogGroup.ScaleFactorX, (ushort)analogGroup.ScaleFactorY, stickRotation, isTouchAvailiable);
                }
                else
                {
                    macroPress = VirtualStickPress(configDataAnalyzer, controllerType, deviceBitMask, getStickCommand, destVirStickLeftCommand, destVirStickUpCommand, destVirStickLeftIndex_global_byte, destVirStickLeftIndex_local_byte, destVirStickUpIndex_global_byte, destVirStickUpIndex_local_byte, ref deflectionPoints, isInvertedLeft, isInvertedUp, uniqueInputId, (byte)modeIndex, (ushort)analogGroup.ScaleFactorX, (ushort)analogGroup.ScaleFactorY, specialMode, stickRotation, analogGroup.IsAdditionalStickGroup, additionalStickNativeMode, isTouchAvailiable);
                }
                // The release pairs with the press above: the trackball variant when
                // isTouchAvailiable is true, otherwise the plain one.
                macroRelease = !isTouchAvailiable ? VirtualStickRelease(configDataAnalyzer, destVirStickLeftCommand, destVirStickUpCommand, destVirStickLeftIndex_global_byte, destVirStickLeftIndex_local_byte, destVirStickUpIndex_global_byte, destVirStickUpIndex_local_byte, uniqueInputId) :
                                                  VirtualStickReleaseTrackball(configDataAnalyzer, controllerType, deviceBitMask, getStickCommand, analogGroup, destVirStickLeftCommand, destVirStickUpCommand, destVirStickLeftIndex_global_byte, destVirStickLeftIndex_local_byte, destVirStickUpIndex_global_byte, destVirStickUpIndex_local_byte, uniqueInputId);
            }

            // Checked after the virtual-stick branch, so for a group bound both ways the flick
            // press and release replace the virtual-stick pair.
            if (analogGroup.IsBoundToFlickStick)
            {
                // Forces macro type 8 and makes the global button lookup use LayerFlickStick
                // instead of modeIndex.
                specialMode = true;

                layerType = LayerType.LayerFlickStick;

                // Flick inversion needs both swaps together: left mapped to flick-right and right
                // mapped to flick-left.
                if (analogGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.MouseFlickRight && analogGroup.RightDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.MouseFlickLeft)
                    isInvertedLeft = true;

                macroPress = MouseFlickStickPress(controllerType, analogGroup, deviceBitMask, getStickCommand, isInvertedLeft, uniqueInputId, configDataAnalyzer.Performance, stickRotation, analogGroup.IsAdditionalStickGroup, additionalStickNativeMode);

                // Picks the flick variable for this source. The earlier else already returned for
                // any other group kind, so one branch matches.
                int varIndexGlobalVirtualStickRelative = 0;
                if (analogGroup.IsLeftStickGroup)
                    varIndexGlobalVirtualStickRelative = GetVarGlobalFlickStick(VirtualGlobalAnalogButtonEnum.LeftStick);
                else if (analogGroup.IsRightStickGroup)
                    varIndexGlobalVirtualStickRelative = GetVarGlobalFlickStick(VirtualGlobalAnalogButtonEnum.RightStick);
                else if (analogGroup.IsAdditionalStickGroup)
                    varIndexGlobalVirtualStickRelative = GetVarGlobalFlickStick(VirtualGlobalAnalogButtonEnum.AdditionalStick);
                else if (analogGroup.IsTrackPad1Group)
                    varIndexGlobalVirtualStickRelative = GetVarGlobalFlickStick(VirtualGlobalAnalogButtonEnum.TrackPad1);
                else if (analogGroup.IsTrackPad2Group)
                    varIndexGlobalVirtualStickRelative = GetVarGlobalFlickStick(VirtualGlobalAnalogButtonEnum.TrackPad2);

                // Five-byte release macro that addresses the flick variable and this controller's
                // bit position taken from deviceBitMask.
                macroRelease = new byte[] {
                    (byte)0x02,
                    (byte)0xCF,
                    (byte)varIndexGlobalVirtualStickRelative,
                    GetFirstNonZeroBit(deviceBitMask),
                    (byte)0
                };
            }

            // A group bound to neither a virtual stick nor flick leaves both macros null. Nothing
            // is added, true is returned and compileAnalogGroup stays false.
            if (macroPress != null && macroRelease != null)
            {
                string keyDisplayName = "";
                VirtualGlobalAnalogButtonEnum enumMemberType = VirtualGlobalAnalogButtonEnum.Invalid;

                if (analogGroup.IsLeftStickGroup)
                {
                    enumMemberType = VirtualGlobalAnalogButtonEnum.LeftStick;
                    keyDisplayName = "Left Stick";
                }

                if (analogGroup.IsRightStickGroup)
                {
                    enumMemberType = VirtualGlobalAnalogButtonEnum.RightStick;
                    keyDisplayName = "Right Stick";
                }

                if (analogGroup.IsAdditionalStickGroup)
                {
                    enumMemberType = VirtualGlobalAnalogButtonEnum.AdditionalStick;
                    keyDisplayName = "Additional Stick";
                }

                if (analogGroup.IsTrackPad1Group)
                {
                    enumMemberType = VirtualGlobalAnalogButtonEnum.TrackPad1;
                    keyDisplayName = "Left Touchpad";
                }

                if (analogGroup.IsTrackPad2Group)
                {
                    enumMemberType = VirtualGlobalAnalogButtonEnum.TrackPad2;
                    keyDisplayName = "Right Touchpad";
                }

                //find first unused global virtual button

                VirtualGlobalAnalogButton virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex
                                                                                                            , deviceBitMask
                                                                                                            , enumMemberType
                                                                                                            , !specialMode ? (byte)modeIndex
                                                                                                            : (byte)layerType
                                                                                                            , true); //true: mapped through arithmetic parser
                // Without a valid global virtual button the macros have nowhere to attach, so the
                // call fails before any logging or adding.
                if (virtualGlobalButton == null || !virtualGlobalButton.IsValid())
                {
                    Tracer.TraceWrite("CompileBaseAnalogGroupToVirtualStickOrFlickStick: invalid VirtualGlobalAnalogButton!", false);
                    return false;
                }

                string logMessage = "";

                // Logging runs only when a tag is given; otherwise logMessage stays empty, and
                // that empty string is what AddCustomMacrosToList receives.
                if (!string.IsNullOrEmpty(traceWriteTag))
                {
                    // The Main and Shift heads have the same width, and PadLeft(49) below indents
                    // the mapping line beneath the head.
                    string logHead = modeIndex == 0 ? "    Activator                         [Main   ]  " : $"    Activator                         [Shift {modeIndex}]  ";

                    logMessage = $"Source    -> Gamepad [{controllerType.GetLetter()} {controllerIndex}: {keyDisplayName}]  (VGB: {virtualGlobalButton.VirtualGlobalButtonIndex}) ";

                    logHead = $"{logHead}{logMessage}";

                    string mappingDisplayName = "Mapping";
                    mappingDisplayName += "   -> ";

                    mappingDisplayName += "Single:";
                    if (analogGroup.IsBoundToVirtualLeftStick || analogGroup.IsBoundToVirtualRightStick)
                    {
                        mappingDisplayName += analogGroup.IsBoundToVirtualLeftStick ? " Virtual LeftStick" : " Virtual RightStick";
                    }
                    if (analogGroup.IsBoundToFlickStick)
                    {
                        mappingDisplayName += " FlickStick";
                    }

                    Tracer.TraceWriteTag(traceWriteTag, logHead, false);
                    Tracer.TraceWriteTag(traceWriteTag, $"{string.Empty.PadLeft(49, ' ')}{mappingDisplayName}", false);
                }

                uint unk1 = 32; // group id

                // The variable number is the button index plus one, so button 0 becomes number 1.
                ushort varIndex_global_virtual_button = (ushort)(virtualGlobalButton.VirtualGlobalButtonIndex + 1); // VARBELL number

                // specialMode, whether passed by the caller or set by a flick binding, selects
                // type 8; otherwise the type is 0.
                byte macroType = specialMode ? (byte)8 : (byte)0; // VARBELL type: 0 = Normal/1 = Shift/8 = VS

                // Press and release are registered together for modeIndex. On failure the flag is
                // left unset, so a later call can try again.
                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref macroPress, ref macroRelease, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, varIndex_global_virtual_button, 0, 0, 0, 0, 0, 0, 0, 0xCA, 0, macroType, unk1, false, logMessage))
                {
                    Tracer.TraceWrite("CompileBaseAnalogGroupToVirtualStickOrFlickStick: TotalMacroSizeError!", false);
                    return false;
                }

                // Set only after a successful add, which lets the early return above skip repeat
                // calls.
                compileAnalogGroup = true;
            }

            return true;
        }
    }
}
