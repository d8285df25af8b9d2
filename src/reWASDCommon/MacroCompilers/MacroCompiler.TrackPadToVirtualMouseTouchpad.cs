/*
 * Compiles trackpad mappings into press and release macro pairs, each bound to a virtual global
 * button for one controller and mode. One path turns a single trackpad into a virtual mouse, a
 * second turns a single trackpad into a one-finger virtual touchpad, and a third joins both
 * trackpads into a two-finger touchpad. Each method builds its press and release data and, when a
 * trace tag is given, writes source and mapping lines. It then takes a button slot from the shared
 * VirtualGlobalButtons and passes both macros to AddCustomMacrosToList, which advances the shared
 * counters and indexes. The first two methods skip all work once their ref flag is set, and a
 * false return comes only from a failed add.
 */
using System;
using System.Collections.Generic;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        //TRACKPADS TO VIRTUAL MOUSE
        private static bool CompileTrackPadToVirtualMouse(byte controllerIndex, ControllerTypeEnum controllerType, ref REWASD_CONTROLLER_PROFILE controllerProfile,
            BaseDirectionalAnalogGroup analogGroup, ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints,
            int modeIndex, ref uint macroCounter, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref bool compileToVirtualMouse,
        ushort trackpadMouseSensitivity, ushort trackpadMouseSensitivityY, byte trackpadMouseSmoothing, string traceWriteTag, short rotation = 0)
        {
            // One bit per controller index, so index 2 gives 1 << 2 = 4; the same bit is passed to
            // the macro builders and to the button lookup.
            var controllerBit = (ushort)(1 << controllerIndex);
            // A previous successful call already set this flag, so return success without adding a
            // second copy of the macros.
            if (compileToVirtualMouse)
            {
                return true;
            }
            var isTrackPadLeftGroup = analogGroup.IsTrackPad1Group;

            // Both flags start false and are set only by the exact key checks below. They go
            // unchanged to the press builder and to the trackball release builder, so the two
            // agree.
            var convertToRelativeUp = false;
            var convertToRelativeLeft = false;
            if (analogGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.MouseXRight)
            {
                convertToRelativeLeft = true;
            }
            if (analogGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.MouseYUp)
            {
                convertToRelativeUp = true;
            }
            // The spring command follows the group, TrackPad1ToSpring for the first trackpad and
            // TrackPad2ToSpring otherwise, and is passed together with the X and Y sensitivity,
            // smoothing, mode and rotation.
            var singleMacroStructData = MacroCompilerVirtualMouse.TrackPadSpringVirtualMouse(analogGroup, controllerType,
                isTrackPadLeftGroup ? REWASD_MACRO_COMMAND.TrackPad1ToSpring : REWASD_MACRO_COMMAND.TrackPad2ToSpring, controllerBit, ref deflectionPoints, convertToRelativeLeft, convertToRelativeUp,
                trackpadMouseSensitivity, trackpadMouseSensitivityY, trackpadMouseSmoothing, (byte)modeIndex, rotation);
            // Default release data is a single zero byte, kept whenever the trackball friction
            // release below is not built.
            byte[] releaseMacroStructData = new byte[1];

            // Friction release needs all three conditions: friction enabled, a value of at most
            // 100, and a controller type that allows it. A friction of 150, for example, keeps the
            // one-byte default.
            if (analogGroup.IsTrackballFriction && analogGroup.TrackballFriction <= 100 && controllerType.IsTrackballFrictionAvailiable())
            {
                releaseMacroStructData = MacroCompilerVirtualMouse.TrackPadSpringVirtualMouseReleaseTrackball(controllerType, analogGroup,
                isTrackPadLeftGroup ? REWASD_MACRO_COMMAND.TrackPad1ToSpring : REWASD_MACRO_COMMAND.TrackPad2ToSpring, controllerBit, convertToRelativeLeft, convertToRelativeUp);
            }

            // With no press data nothing is added, the method still returns true and the flag
            // stays false, so a later call can try again.
            if (singleMacroStructData != null)
            {
                // Stays empty when no tag is given, and that empty text is what
                // AddCustomMacrosToList receives.
                string traceWrite = "";

                if (!string.IsNullOrEmpty(traceWriteTag))
                {
                    var trackPadIndexName = isTrackPadLeftGroup ? "Left TrackPad" : "Right TrackPad";

                    // Mode 0 is labelled Main and any other mode by its number, so mode 3 gives
                    // "[Shift 3]".
                    var modeNameString = modeIndex == 0 ?
                        ("    Activator                         " + "[Main   ]  ") :
                        (string.Format("    Activator                         " + "[Shift {0}]  ", modeIndex));

                    // The source text is kept in traceWrite because it is used both in the trace
                    // line and as the last argument of AddCustomMacrosToList.
                    traceWrite = string.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + trackPadIndexName + "]  ";
                    modeNameString += traceWrite;

                    var mappingValueText = "Mapping";
                    mappingValueText += "   -> ";
                    mappingValueText += "Single:";
                    mappingValueText += " Virtual Mouse";
                    
                    // Two lines are written: activator plus source, then the mapping text indented
                    // under it.
                    Tracer.TraceWriteTag(traceWriteTag, modeNameString, append: false);
                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + mappingValueText, append: false);
                }

                // The slot is looked up by controller bit, trackpad kind and mode. The shared
                // index is passed by ref so the pool can move it forward.
                var virtualMouseButtonSingle = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerBit, (isTrackPadLeftGroup ? VirtualGlobalAnalogButtonEnum.TrackPad1 : VirtualGlobalAnalogButtonEnum.TrackPad2), (byte)modeIndex);
                // Without a valid button nothing is added, the method returns true and the flag is
                // not set.
                if (virtualMouseButtonSingle != null && virtualMouseButtonSingle.IsValid())
                {
                    // The stored index is one above the button's own, so VirtualGlobalButtonIndex
                    // 5 gives 6.
                    var trueVirtualMouseButtonIndexSingle = (ushort)(virtualMouseButtonSingle.VirtualGlobalButtonIndex + 1);

                    // The same constant 32 is passed by all three methods in the same argument
                    // position, next to ReleaseVirtualButtonCommand.
                    const uint trueVirtualButtonIndexSingle = 32u;

                    // Press and release data go by ref together with the shifted button index and
                    // the release command; every other numeric argument is zero.
                    if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref singleMacroStructData, ref releaseMacroStructData, ref slotMacroList,
                        ref currentMacroIndex, ref totalMacroSizeError, trueVirtualMouseButtonIndexSingle, 0, 0, 0, 0, 0, 0, 0, (uint)REWASD_MACRO_COMMAND.ReleaseVirtualButtonCommand,
                          0, 0, trueVirtualButtonIndexSingle, false, traceWrite))
                    {
                        Tracer.TraceWrite("CompileTrackPadToVirtualMouse: TotalMacroSizeError!");
                        // A false result from AddCustomMacrosToList is passed on to the caller and
                        // leaves the flag unset.
                        return false;
                    }
                    // Set only after a successful add, so later calls for the same flag return
                    // early.
                    compileToVirtualMouse = true; //Prevent double + overflow
                }
            }
            return true;
        }

        private static bool CompileSteamTrackPadToVirtualTouchpad(byte controllerIndex, ControllerTypeEnum controllerType, ref REWASD_CONTROLLER_PROFILE controllerProfile,
            BaseDirectionalAnalogGroup analogGroup, ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons,
            int modeIndex, ref uint macroCounter, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref bool compileToVirtualTouchpad,
            Performance performance, string traceWriteTag)
        {
            var controllerBit = (ushort)(1 << controllerIndex);
            // Same guard as the virtual mouse path, using a separate flag, so the touchpad macros
            // are added at most once per flag.
            if (compileToVirtualTouchpad)
            {
                return true;
            }
            var isTrackPadLeftGroup = analogGroup.IsTrackPad1Group;
            // Press data depends on the performance setting and not on the mode, while the release
            // data built next does take the mode index.
            var singleMacroStructData = SteamTrackPadToVirtualOneFingerPress(controllerType,
                isTrackPadLeftGroup ? REWASD_MACRO_COMMAND.TrackPad1ToSpring : REWASD_MACRO_COMMAND.TrackPad2ToSpring, controllerBit, performance);
            var releaseMacroStructData = SteamTrackPadToVirtualOneFingerRelease(controllerType,
                isTrackPadLeftGroup ? REWASD_MACRO_COMMAND.TrackPad1ToSpring : REWASD_MACRO_COMMAND.TrackPad2ToSpring, controllerBit, modeIndex);
           
            // A null press leaves the flag unset and still returns true. Release data is built
            // whether or not press data exists.
            if (singleMacroStructData != null)
            {
                string traceWrite = "";

                if (!string.IsNullOrEmpty(traceWriteTag))
                {
                    var trackPadIndexName = isTrackPadLeftGroup ? "Left TrackPad" : "Right TrackPad";

                    var modeNameString = modeIndex == 0 ?
                        ("    Activator                         " + "[Main   ]  ") :
                        (string.Format("    Activator                         " + "[Shift {0}]  ", modeIndex));

                    traceWrite = string.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + trackPadIndexName + "]  ";
                    modeNameString += traceWrite;

                    var mappingValueText = "Mapping";
                    mappingValueText += "   -> ";
                    mappingValueText += "Single:";
                    mappingValueText += " Virtual Touchpad";

                    Tracer.TraceWriteTag(traceWriteTag, modeNameString, append: false);
                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + mappingValueText, append: false);
                }

                // The one-virtual-finger slot kind matches the trackpad group, so each trackpad
                // gets its own slot per controller and mode.
                var virtualMouseButtonSingle = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerBit, (isTrackPadLeftGroup ? VirtualGlobalAnalogButtonEnum.TrackPad1OneVirtualFinger : VirtualGlobalAnalogButtonEnum.TrackPad2OneVirtualFinger), (byte)modeIndex);
                if (virtualMouseButtonSingle != null && virtualMouseButtonSingle.IsValid())
                {
                    var trueVirtualMouseButtonIndexSingle = (ushort)(virtualMouseButtonSingle.VirtualGlobalButtonIndex + 1);

                    const uint trueVirtualButtonIndexSingle = 32u;

                    if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref singleMacroStructData, ref releaseMacroStructData, ref slotMacroList,
                        ref currentMacroIndex, ref totalMacroSizeError, trueVirtualMouseButtonIndexSingle, 0, 0, 0, 0, 0, 0, 0, (uint)REWASD_MACRO_COMMAND.ReleaseVirtualButtonCommand,
                          0, 0, trueVirtualButtonIndexSingle, false, traceWrite))
                    {
                        Tracer.TraceWrite("CompileSteamTrackPadToVirtualTouchpad: TotalMacroSizeError!");
                        return false;
                    }
                    // Marks the one-finger touchpad as compiled only after the macros were added.
                    compileToVirtualTouchpad = true; //Prevent double + overflow
                }
            }
            return true;
        }

        /// <summary>
        /// Uses both trackpads together and has no guard flag, so each call builds and adds a new
        /// two-finger macro pair.
        /// </summary>
        private static bool CompileSteamTrackPadsToVirtualTouchpad(byte controllerIndex, ControllerTypeEnum controllerType, ref REWASD_CONTROLLER_PROFILE controllerProfile,
            ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons,
            int modeIndex, ref uint macroCounter, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, Performance performance, string traceWriteTag)
        {
            var controllerBit = (ushort)(1 << controllerIndex);

            // Two-finger press and release data depend only on controller type, controller bit,
            // performance and, for the release, the mode.
            var singleMacroStructData = SteamTrackPadToVirtualTwoFingersPress(controllerType, controllerBit, performance);
            var releaseMacroStructData = SteamTrackPadToVirtualTwoFingersRelease(controllerType, controllerBit, modeIndex);

            if (singleMacroStructData != null)
            {
                string traceWrite = "";

                if (!string.IsNullOrEmpty(traceWriteTag))
                {
                    var modeNameString = modeIndex == 0 ?
                        ("    Activator                         " + "[Main   ]  ") :
                        (string.Format("    Activator                         " + "[Shift {0}]  ", modeIndex));

                    // The trace names "TrackPads" because this source covers both pads.
                    traceWrite = string.Format("Source    -> Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + "TrackPads]  ";
                    modeNameString += traceWrite;

                    var mappingValueText = "Mapping";
                    mappingValueText += "   -> ";
                    mappingValueText += "Single:";
                    mappingValueText += " Virtual Touchpad";

                    Tracer.TraceWriteTag(traceWriteTag, modeNameString, append: false);
                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + mappingValueText, append: false);
                }

                // A single TrackPadsTwoVirtualFingers slot per controller and mode serves both
                // trackpads.
                var virtualMouseButtonSingle = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, 
                    controllerBit, VirtualGlobalAnalogButtonEnum.TrackPadsTwoVirtualFingers, (byte)modeIndex);
                if (virtualMouseButtonSingle != null && virtualMouseButtonSingle.IsValid())
                {
                    var trueVirtualMouseButtonIndexSingle = (ushort)(virtualMouseButtonSingle.VirtualGlobalButtonIndex + 1);

                    const uint trueVirtualButtonIndexSingle = 32u;

                    if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref singleMacroStructData, ref releaseMacroStructData, ref slotMacroList,
                        ref currentMacroIndex, ref totalMacroSizeError, trueVirtualMouseButtonIndexSingle, 0, 0, 0, 0, 0, 0, 0, (uint)REWASD_MACRO_COMMAND.ReleaseVirtualButtonCommand,
                          0, 0, trueVirtualButtonIndexSingle, false, traceWrite))
                    {
                        // Only a failed add returns false; a missing press macro or an invalid
                        // button both fall through to true.
                        Tracer.TraceWrite("CompileSteamTrackPadsToVirtualTouchpad: TotalMacroSizeError!");
                        return false;
                    }
                }
            }
            // Success here does not set any flag, so the caller must avoid calling twice for the
            // same controller and mode.
            return true;
        }
    }
}
