/*
 * Compiles the analog-group macros that one shift collection inherits from the main collection. It
 * covers the left, right and additional stick, gyro or tilt to a virtual stick, gyro to a virtual
 * mouse, and both touchpads to a virtual stick, mouse or touchpad. A block runs only when the main
 * group is bound to the matching virtual target and the shift group has no virtual mapping of its
 * own and is not unmapped. The stick and gyro blocks build their press and release byte macros
 * here, take a virtual global button and append through AddCustomMacrosToList, while the touchpad
 * blocks hand the main group to dedicated compile helpers. All blocks share the same ref counters,
 * macro list and profile, so they run in a fixed order and each block sees whatever earlier blocks
 * left in that state. The first failed append or helper call returns false, and macros added by
 * earlier blocks stay in place.
 */
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using System.Collections.Generic;
using XBEliteWPF.Utils;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.KeyBindingsModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        #region Shared

        /// <summary>
        /// Returns true when every block either compiled or was skipped, and false as soon as a
        /// macro append or a compile helper fails. shiftIndex is a zero-based index into
        /// ShiftXBBindingCollections, and downstream calls receive shiftIndex + 1, so index 0 is
        /// passed as 1. The ref parameters are running state shared with the caller: macroCounter,
        /// currentMacroIndex, currentVirtualGlobalButtonIndex, slotMacroList, totalMacroSizeError
        /// and controllerProfile are handed on to helpers by ref. A null press or release macro, or
        /// a missing or invalid virtual button, skips a block rather than failing it.
        /// </summary>
        private static bool InheritGroupMappingsToShift(
            ConfigDataAnalyzer configDataAnalyzer,
            byte controllerIndex,
            ControllerTypeEnum controllerType, 
            ref REWASD_CONTROLLER_PROFILE controllerProfile, 
            MainXBBindingCollection bindingCollection, 
            ref uint currentVirtualGlobalButtonIndex, 
            ref VirtualGlobalButtons virtualGlobalButtons, 
            ref uint macroCounter, 
            int shiftIndex, 
            ref bool needAdvancedMappingFeature, 
            ref uint totalMacroSizeError, 
            ref List<byte[]> slotMacroList, 
            ref uint currentMacroIndex, 
            LicenseData licenseData,
            bool controllerGyroPresent,
            string traceWriteTag)
        {
            // Read once from the main gyro group. It chooses between tilt and gyro processing in
            // the gyro block and excludes tilt mode from the gyro-to-mouse block.
            bool isTiltMode = bindingCollection.GyroTiltDirectionalGroup.IsTiltMode;

            // Sets one bit per controller index: for example, controllerIndex 2 gives 1 << 2 = 4
            // (binary 100). Only indices 0 to 15 land inside the ushort. This same flag goes to
            // every virtual button lookup and to every press builder below.
            ushort controllerStateFlag = (ushort)(1 << controllerIndex);

            // Both flags start false and are passed by ref into the touchpad helpers, so a
            // touchpad's stick, mouse and touchpad blocks all share one flag per touchpad.
            bool leftTouchpadEmpty = false;
            bool rightTouchpadEmpty = false;

            // True only when this controller-model check passes and the main additional stick
            // group is in native mode. It is forwarded to the right-stick press builder and to
            // both touchpad virtual-stick helpers, and it disables the additional-stick block
            // entirely.
            bool nativeAxisMapping = XBEliteWPF.Utils.Extensions.ControllerTypeExtensions.IsFlydigiApex2(controllerType) && bindingCollection.AdditionalStickDirectionalGroup.IsNativeMode;

            // These diagonal flags come from the shift collection's groups, not the main ones, so
            // a shift group set to diagonal directions stops inheritance for that stick. The
            // additional-stick flag is never cleared by the type check below.
            bool leftStickShiftDiagonalDirections = bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsDiagonalDirections;
            bool rightStickShiftDiagonalDirections = bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsDiagonalDirections;
            bool additionalStickShiftDiagonalDirections = bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsDiagonalDirections;

            //Snes controllers can't support diagonal movement with macroses, so only direct compiling will be done
            if ((XBEliteWPF.Utils.Extensions.ControllerTypeExtensions.IsSNES(controllerType)))
            {
                // Clearing both flags lets left and right stick inheritance go ahead for these
                // controller types even when the shift group is set to diagonals. They take the
                // direct compile path instead of being skipped.
                leftStickShiftDiagonalDirections = false;
                rightStickShiftDiagonalDirections = false;
            }

            //LeftStick
            if ((bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.LeftStickDirectionalGroup.IsBoundToVirtualRightStick) &&
                !leftStickShiftDiagonalDirections &&
                !bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsAnyDirectionVirtualMappingPresent &&
                !bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup.IsUnmapped)
            {
                // Reaching here requires the main left stick group to drive a virtual stick, while
                // the shift group adds no virtual mapping, is not unmapped and is not diagonal.
                // The flag is true when the main group already received a macro, meaning its
                // counter is not -1. When true, the virtual button argument becomes 50 and the
                // AddCustomMacrosToList argument becomes 8, instead of shiftIndex + 1 and 0.
                bool isLeftStickMainGroupUseGlobalDeadzone = bindingCollection.LeftStickDirectionalGroupMacroCounter != -1;

                //Prepare Mapping refs
                JALRALIA_GAMEPAD_STICK_DEFLECTION mServiceDeflectionLeftStick = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                // Builds the deflection point list from the shift group and the main group
                // together, filling the blank deflection struct through ref. Among the shift-aware
                // calls, only the gyro block passes a different first flag. The returned list is
                // later passed by ref into VirtualStickPress.
                List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> mLeftStickMapping = PrepareDirectionalGroupDeflectionShift(
                    controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup, bindingCollection.LeftStickDirectionalGroup, ref mServiceDeflectionLeftStick, licenseData, ref needAdvancedMappingFeature, false, false, true);

                //We need to write +x +y commands correctly depending on the activator key used.
                bool xPlus = false;
                // xPlus and yPlus start false, meaning the main group's left and up directions
                // feed the negative side of an axis. Each turns true when that direction is mapped
                // to the opposite direction of a stick, which inverts the axis.
                bool yPlus = false;

                //In standard order
                byte xMinusCommand = 130;  //leftstick
                // Defaults used when the main group's left or up key matches none of the checked
                // stick directions. For example, a left key of LeftStickLeft is not tested, so it
                // keeps 130 with xPlus false.
                byte yMinusCommand = 131; //leftstick

                //Try to determine axis and commands
                if (bindingCollection.LeftStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                {
                    // Left is mapped to this stick's right direction, so the axis stays the same
                    // with its sign inverted.
                    xPlus = true;
                }
                else if (bindingCollection.LeftStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickLeft)
                {
                    // Left is mapped to the other stick's left direction, so the X command moves
                    // to that stick and the sign is unchanged.
                    xMinusCommand = 132; //rightstick
                }
                else if (bindingCollection.LeftStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                {
                    // Worked case: left mapped to RightStickRight gives xMinusCommand 132 with
                    // xPlus true, so the main left direction drives the other stick's X axis in
                    // reverse.
                    xMinusCommand = 132; //rightstick
                    xPlus = true;
                }

                // The Y axis is resolved from the up direction by the same rules, independently of
                // X. X and Y can therefore end up on different sticks, for example X on 130 with Y
                // on 133.
                if (bindingCollection.LeftStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                {
                    yPlus = true;
                }
                else if (bindingCollection.LeftStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickUp)
                {
                    // Up is mapped to the other stick's up direction, so Y moves to that stick's Y
                    // command and the sign is kept.
                    yMinusCommand = 133; //rightstick
                }
                else if (bindingCollection.LeftStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                {
                    yMinusCommand = 133; //rightstick
                    yPlus = true;
                }

                //Make a variable to handle X axis for LeftStick in a case where it is only one axis for up and left directions
                byte xGlobalVariableIndex = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xMinusCommand, 0);
                // Global and local variable indexes are looked up from the chosen command, cast to
                // REWASD_MACRO_COMMAND, with 0 as the second argument. All four indexes must reach
                // both the press and release builders unchanged so both macros work on the same
                // variables.
                byte xLocalVariableIndex = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xMinusCommand, 0);

                //Make a variable to handle Y axis for left stick in a case where it is only one axis for up and left directions
                byte yGlobalVariableIndex = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yMinusCommand, 0);
                byte yLocalVariableIndex = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yMinusCommand, 0);

                //Start compiling
                //m_get_left_stick
                byte[] macro = VirtualStickPress(
                    configDataAnalyzer,
                    controllerType,
                    controllerStateFlag,
                    REWASD_MACRO_COMMAND.m_get_left_stick,
                    xMinusCommand,
                    yMinusCommand,
                    xGlobalVariableIndex,
                    xLocalVariableIndex,
                    yGlobalVariableIndex,
                    yLocalVariableIndex,
                    ref mLeftStickMapping,
                    xPlus,
                    yPlus,
                    5,
                    (byte)(shiftIndex + 1),
                    0, //No start delay info for direct analog assignments
                    0, //No start delay info for direct analog assignments
                    isLeftStickMainGroupUseGlobalDeadzone,
                    bindingCollection.LeftStickDirectionalGroup.Rotation,
                    false,
                    false,
                    false);

                // The release macro reuses the commands, the four variable indexes and the same 5
                // as the press call, so the pair matches.
                byte[] releaseMacro = VirtualStickRelease(
                    configDataAnalyzer,
                    xMinusCommand,
                    yMinusCommand,
                    xGlobalVariableIndex,
                    xLocalVariableIndex,
                    yGlobalVariableIndex,
                    yLocalVariableIndex,
                    5);

                // Either builder returning null skips this stick without failing the whole
                // compile.
                if (macro != null && releaseMacro != null)
                {
                    // The counter is stored on the shift group before the virtual button lookup,
                    // so it holds the macroCounter value the append below receives. It stays set
                    // even if the lookup yields no valid button.
                    bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroupMacroCounter = (int)macroCounter;

                    string additionName = "";
                    // The byte argument is 50 when the main group already has a macro and
                    // shiftIndex + 1 otherwise; for example, shiftIndex 1 with no main macro gives
                    // 2. currentVirtualGlobalButtonIndex is passed by ref, so the lookup works on
                    // the shared allocation position.
                    VirtualGlobalAnalogButton virtualGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerStateFlag, VirtualGlobalAnalogButtonEnum.LeftStick, isLeftStickMainGroupUseGlobalDeadzone ? (byte)50 : (byte)(shiftIndex + 1), true);
                    if (virtualGlobalAnalogButton != null && virtualGlobalAnalogButton.IsValid())
                    {
                        // Button indexes are passed one higher than VirtualGlobalButtonIndex, so
                        // index 0 becomes 1. The ushort cast keeps only the low 16 bits.
                        ushort btnIndex = (ushort)(virtualGlobalAnalogButton.VirtualGlobalButtonIndex + 1);
                        // Appends the press and release pair under shift number shiftIndex + 1
                        // into the profile and slotMacroList. A false result is traced as a size
                        // error and ends the method with false, leaving earlier macros in place.
                        if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, shiftIndex + 1, ref macro, ref releaseMacro, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, btnIndex, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (byte)202, (byte)0, isLeftStickMainGroupUseGlobalDeadzone ? (byte)8 : (byte)0, 0, false, additionName))
                        {
                            Tracer.TraceWrite("InheritGroupMappingsToShift: TotalMacroSizeError!");
                            return false;
                        }
                    }
                }
            }

            // The right stick block is skipped for every controller type this check matches, so
            // those types never inherit a right stick mapping here.
            if (!XBEliteWPF.Utils.Extensions.ControllerTypeExtensions.IsAnySteam(controllerType))
            {
                //RightStick
                if ((bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.RightStickDirectionalGroup.IsBoundToVirtualRightStick) &&
                    !rightStickShiftDiagonalDirections &&
                    !bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsAnyDirectionVirtualMappingPresent &&
                    !bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup.IsUnmapped)
                {
                    // Same rule as the left stick: the main group's counter decides between the 50
                    // and 8 arguments and the shiftIndex + 1 and 0 ones when the button is
                    // requested and the macro appended.
                    bool isRightStickMainGroupUseGlobalDeadzone = bindingCollection.RightStickDirectionalGroupMacroCounter != -1;

                    //Prepare Mapping refs
                    JALRALIA_GAMEPAD_STICK_DEFLECTION mServiceDeflectionRightStick = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                    List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> mRightStickMapping = PrepareDirectionalGroupDeflectionShift(
                        controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup, bindingCollection.RightStickDirectionalGroup, ref mServiceDeflectionRightStick, licenseData, ref needAdvancedMappingFeature, false, false, true);

                    //We need to write +x +y commands correctly depending on the activator key used.
                    bool xPlus = false;
                    bool yPlus = false;

                    //In standard order
                    byte xMinusCommand = 132; //rightstick
                    // Mirror of the left stick defaults: 132 and 133, switching to 130 and 131
                    // when the main group's left or up key points at the left stick.
                    byte yMinusCommand = 133; //rightstick

                    //Try to determine axis and commands
                    if (bindingCollection.RightStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                    {
                        // Left is mapped to this stick's right direction, so X is inverted on the
                        // same stick.
                        xPlus = true;
                    }
                    else if (bindingCollection.RightStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickLeft)
                    {
                        xMinusCommand = 130; //leftstick
                    }
                    else if (bindingCollection.RightStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                    {
                        xMinusCommand = 130; //leftstick
                        xPlus = true;
                    }

                    // Y is resolved independently of X. For example, up mapped to LeftStickDown
                    // gives yMinusCommand 131 with yPlus true.
                    if (bindingCollection.RightStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                    {
                        yPlus = true;
                    }
                    else if (bindingCollection.RightStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickUp)
                    {
                        yMinusCommand = 131; //leftstick
                    }
                    else if (bindingCollection.RightStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                    {
                        yMinusCommand = 131; //leftstick
                        yPlus = true;
                    }

                    //Make a variable to handle X axis for RightStick in a case where it is only one axis for up and left directions
                    byte xGlobalVariableIndex = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xMinusCommand, 0);
                    byte xLocalVariableIndex = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xMinusCommand, 0);

                    //Make a variable to handle Y axis for right stick in a case where it is only one axis for up and left directions
                    byte yGlobalVariableIndex = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yMinusCommand, 0);
                    byte yLocalVariableIndex = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yMinusCommand, 0);

                    //Start compiling
                    //m_get_right_stick
                    byte[] macro = VirtualStickPress(
                        configDataAnalyzer,
                        controllerType,
                        controllerStateFlag,
                        REWASD_MACRO_COMMAND.m_get_right_stick,
                        xMinusCommand,
                        yMinusCommand,
                        xGlobalVariableIndex,
                        xLocalVariableIndex,
                        yGlobalVariableIndex,
                        yLocalVariableIndex,
                        ref mRightStickMapping,
                        xPlus,
                        yPlus,
                        6,
                        (byte)(shiftIndex + 1),
                        0, //No start delay info for direct analog assignments
                        0, //No start delay info for direct analog assignments
                        isRightStickMainGroupUseGlobalDeadzone,
                        bindingCollection.RightStickDirectionalGroup.Rotation,
                        false,
                        nativeAxisMapping,
                        false);

                    // The press call above reads m_get_right_stick with 6 instead of 5, and
                    // forwards nativeAxisMapping as the second of its last three flags. The
                    // release repeats the 6 so the pair matches.
                    byte[] releaseMacro = VirtualStickRelease(
                        configDataAnalyzer,
                        xMinusCommand,
                        yMinusCommand,
                        xGlobalVariableIndex,
                        xLocalVariableIndex,
                        yGlobalVariableIndex,
                        yLocalVariableIndex,
                        6);

                    // As for the left stick, a null macro from either builder skips inheritance
                    // without an error.
                    if (macro != null && releaseMacro != null)
                    {
                        // The counter is recorded on the shift collection's right stick group, not
                        // the main one.
                        bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroupMacroCounter = (int)macroCounter;

                        string additionName = "";
                        // Requests the RightStick virtual button with the same choice between 50
                        // and shiftIndex + 1 as the left stick.
                        VirtualGlobalAnalogButton virtualGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerStateFlag, VirtualGlobalAnalogButtonEnum.RightStick, isRightStickMainGroupUseGlobalDeadzone ? (byte)50 : (byte)(shiftIndex + 1), true);
                        if (virtualGlobalAnalogButton != null && virtualGlobalAnalogButton.IsValid())
                        {
                            ushort btnIndex = (ushort)(virtualGlobalAnalogButton.VirtualGlobalButtonIndex + 1);
                            // Same append as the left stick. A false result returns at once, so
                            // the additional stick, gyro and touchpad blocks are not attempted.
                            if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, shiftIndex + 1, ref macro, ref releaseMacro, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, btnIndex, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (byte)202, (byte)0, isRightStickMainGroupUseGlobalDeadzone ? (byte)8 : (byte)0, 0, false, additionName))
                            {
                                Tracer.TraceWrite("InheritGroupMappingsToShift: TotalMacroSizeError!");
                                return false;
                            }
                        }
                    }
                }
            }

            //AdditionalStick
            if (XBEliteWPF.Utils.Extensions.ControllerTypeExtensions.IsFlydigi(controllerType)
                && !nativeAxisMapping
                && ((bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.AdditionalStickDirectionalGroup.IsBoundToVirtualRightStick) &&
                    !additionalStickShiftDiagonalDirections &&
                    !bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsAnyDirectionVirtualMappingPresent &&
                    !bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup.IsUnmapped))
            {
                // Runs only for the controller family this type check matches, only with native
                // axis mapping off, and under the same main-bound and shift-free conditions as the
                // other sticks. The diagonal flag here is never cleared by a type check. The
                // counter test then selects the 50 and 8 arguments as before.
                bool isAdditionalStickMainGroupUseGlobalDeadzone = bindingCollection.AdditionalStickDirectionalGroupMacroCounter != -1;

                //Prepare Mapping refs
                JALRALIA_GAMEPAD_STICK_DEFLECTION mServiceDeflectionAdditionalStick = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                // The deflection points combine the shift and main additional stick groups, using
                // the same flags as the stick calls.
                List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> mAdditionalStickMapping = PrepareDirectionalGroupDeflectionShift(
                    controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup, bindingCollection.AdditionalStickDirectionalGroup, ref mServiceDeflectionAdditionalStick, licenseData, ref needAdvancedMappingFeature, false, false, true);

                //We need to write +x +y commands correctly depending on the activator key used.
                bool xPlus = false;
                bool yPlus = false;

                //In standard order
                byte xMinusCommand = 132;  //rightstick
                // Defaults to the right stick commands, with the same remapping rules as the right
                // stick block. For example, left mapped to LeftStickLeft switches X to 130 with no
                // inversion.
                byte yMinusCommand = 133; //rightstick

                //Try to determine axis and commands
                if (bindingCollection.AdditionalStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                {
                    xPlus = true;
                }
                else if (bindingCollection.AdditionalStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickLeft)
                {
                    xMinusCommand = 130;  //leftstick
                }
                else if (bindingCollection.AdditionalStickDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                {
                    xMinusCommand = 130;  //leftstick
                    xPlus = true;
                }

                if (bindingCollection.AdditionalStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                {
                    yPlus = true;
                }
                else if (bindingCollection.AdditionalStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickUp)
                {
                    yMinusCommand = 131; //leftstick
                }
                else if (bindingCollection.AdditionalStickDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                {
                    yMinusCommand = 131; //leftstick
                    yPlus = true;
                }

                //Make a variable to handle X axis in a case where it is only one axis for up and left directions
                byte xGlobalVariableIndex = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xMinusCommand, 0);
                byte xLocalVariableIndex = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xMinusCommand, 0);

                //Make a variable to handle Y axis in a case where it is only one axis for up and left directions
                byte yGlobalVariableIndex = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yMinusCommand, 0);
                byte yLocalVariableIndex = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yMinusCommand, 0);

                //Start compiling
                //m_get_trigger
                byte[] macro = VirtualStickPress(
                    configDataAnalyzer,
                    controllerType,
                    controllerStateFlag,
                    REWASD_MACRO_COMMAND.m_get_trigger,
                    xMinusCommand,
                    yMinusCommand,
                    xGlobalVariableIndex,
                    xLocalVariableIndex,
                    yGlobalVariableIndex,
                    yLocalVariableIndex,
                    ref mAdditionalStickMapping,
                    xPlus,
                    yPlus,
                    6,
                    (byte)(shiftIndex + 1),
                    0, //No start delay info for direct analog assignments
                    0, //No start delay info for direct analog assignments
                    isAdditionalStickMainGroupUseGlobalDeadzone,
                    bindingCollection.AdditionalStickDirectionalGroup.Rotation,
                    true,
                    false,
                    false);

                // The press above reads m_get_trigger with 6, and its true as the first of the
                // last three flags is the only flag that differs from the other stick calls. The
                // release uses 6 to match.
                byte[] releaseMacro = VirtualStickRelease(
                    configDataAnalyzer,
                    xMinusCommand,
                    yMinusCommand,
                    xGlobalVariableIndex,
                    xLocalVariableIndex,
                    yGlobalVariableIndex,
                    yLocalVariableIndex,
                    6);

                if (macro != null && releaseMacro != null)
                {
                    // The counter is stored on the shift's additional stick group before the
                    // button lookup, as in the stick blocks.
                    bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroupMacroCounter = (int)macroCounter;
                    string additionName = "";
                    // Uses the AdditionalStick virtual button, with 50 or shiftIndex + 1 chosen as
                    // before.
                    VirtualGlobalAnalogButton virtualGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerStateFlag, VirtualGlobalAnalogButtonEnum.AdditionalStick, isAdditionalStickMainGroupUseGlobalDeadzone ? (byte)50 : (byte)(shiftIndex + 1), true);
                    if (virtualGlobalAnalogButton != null && virtualGlobalAnalogButton.IsValid())
                    {
                        ushort btnIndex = (ushort)(virtualGlobalAnalogButton.VirtualGlobalButtonIndex + 1);
                        // A failure here returns false before gyro and touchpad inheritance run.
                        if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, shiftIndex + 1, ref macro, ref releaseMacro, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, btnIndex, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (byte)202, (byte)0, isAdditionalStickMainGroupUseGlobalDeadzone ? (byte)8 : (byte)0, 0, false, additionName))
                        {
                            Tracer.TraceWrite("InheritGroupMappingsToShift: TotalMacroSizeError!");
                            return false;
                        }
                    }
                }
            }

            //Gyro
            if (controllerGyroPresent && (bindingCollection.GyroTiltDirectionalGroupMacroCounter != -1 &&
                (bindingCollection.GyroTiltDirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.GyroTiltDirectionalGroup.IsBoundToVirtualRightStick) &&
                !bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsAnyDirectionVirtualMappingPresent &&
                !bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsUnmapped))
            {
                //Prepare Mapping refs
                JALRALIA_GAMEPAD_STICK_DEFLECTION mServiceDeflectionGyro = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                // Gyro inheritance requires a gyro on the controller, an existing main gyro macro
                // (counter not -1) and a main gyro group bound to a virtual stick. There is no
                // diagonal check here. The deflection call passes true as its first flag, unlike
                // the stick blocks.
                List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> mGyroMapping = PrepareDirectionalGroupDeflectionShift(
                    controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup, bindingCollection.GyroTiltDirectionalGroup, ref mServiceDeflectionGyro, licenseData, ref needAdvancedMappingFeature, true, false, true);

                //We need to write +x +y commands correctly depending on the activator key used.
                bool xPlus = false;
                bool yPlus = false;

                //In standard order
                byte xMinusCommand = 132; //rightstick
                // Defaults to the right stick commands and is remapped by the same rules as the
                // right stick. For example, up mapped to LeftStickUp gives yMinusCommand 131 with
                // no inversion.
                byte yMinusCommand = 133; //rightstick

                //Try to determine axis and commands
                if (bindingCollection.GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
                {
                    // Same inversion rule as the right stick: left mapped to RightStickRight flips
                    // the X sign.
                    xPlus = true;
                }
                else if (bindingCollection.GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickLeft)
                {
                    xMinusCommand = 130;  //leftstick
                }
                else if (bindingCollection.GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
                {
                    xMinusCommand = 130;  //leftstick
                    xPlus = true;
                }

                if (bindingCollection.GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
                {
                    yPlus = true;
                }
                else if (bindingCollection.GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickUp)
                {
                    yMinusCommand = 131; //leftstick
                }
                else if (bindingCollection.GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
                {
                    yMinusCommand = 131; //leftstick
                    yPlus = true;
                }

                //Make a variable to handle X axis in a case where it is only one axis for up and left directions
                byte xGlobalVariableIndex = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xMinusCommand, 0);
                byte xLocalVariableIndex = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)xMinusCommand, 0);

                //Make a variable to handle Y axis in a case where it is only one axis for up and left directions
                byte yGlobalVariableIndex = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yMinusCommand, 0);
                byte yLocalVariableIndex = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)yMinusCommand, 0);

                //Start compiling
                byte[] macro = GyroTiltVirtualStickRelativePress(
                    configDataAnalyzer,
                    isTiltMode,
                    controllerStateFlag,
                    bindingCollection.GyroTiltDirectionalGroup,
                    xMinusCommand,
                    yMinusCommand,
                    xGlobalVariableIndex,
                    xLocalVariableIndex,
                    yGlobalVariableIndex,
                    yLocalVariableIndex,
                    ref mGyroMapping,
                    xPlus,
                    yPlus,
                    (byte)(shiftIndex + 1));

                // Both builders take isTiltMode and the same commands and variable indexes, so
                // press and release act on the same axes. Only the press gets the main gyro group,
                // the deflection list, both signs and the shift number.
                byte[] releaseMacro = GyroTiltVirtualStickRelativeRelease(
                    configDataAnalyzer,
                    isTiltMode,
                    xMinusCommand,
                    yMinusCommand,
                    xGlobalVariableIndex,
                    xLocalVariableIndex,
                    yGlobalVariableIndex,
                    yLocalVariableIndex);

                // A null macro from either builder skips gyro inheritance without failing.
                if (macro != null && releaseMacro != null)
                {
                    // Tilt mode requests the Tilt virtual button, otherwise the Gyro one. Both use
                    // shiftIndex + 1 directly, since the outer condition already requires a main
                    // gyro macro.
                    VirtualGlobalAnalogButton virtualGlobalAnalogButton = isTiltMode
                        ? virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerStateFlag, VirtualGlobalAnalogButtonEnum.Tilt, (byte)(shiftIndex + 1), true)
                        : virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerStateFlag, VirtualGlobalAnalogButtonEnum.Gyro, (byte)(shiftIndex + 1), true);
                    if (virtualGlobalAnalogButton != null && virtualGlobalAnalogButton.IsValid())
                    {
                        ushort btnIndex = (ushort)(virtualGlobalAnalogButton.VirtualGlobalButtonIndex + 1);
                        // Unlike the stick blocks, the counter is stored only after a valid button
                        // has been found.
                        bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroupMacroCounter = (int)macroCounter;
                        string additionName = "";
                        // The argument that the stick blocks set to 8 or 0 is always 0 here.
                        if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, shiftIndex + 1, ref macro, ref releaseMacro, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, btnIndex, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, 0, false, additionName))
                        {
                            Tracer.TraceWrite("InheritGroupMappingsToShift: TotalMacroSizeError!");
                            return false;
                        }
                    }
                }
            }

            //GYRO TO VIRTUAL MOUSE
            if (controllerGyroPresent && (!isTiltMode &&
                bindingCollection.GyroTiltDirectionalGroupMacroCounter != -1 &&
                 bindingCollection.GyroTiltDirectionalGroup.IsBoundToAnyInvertedMouse &&
                 !bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsAnyDirectionVirtualMappingPresent &&
                 !bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup.IsUnmapped))
            {
                // Gyro-to-mouse runs only outside tilt mode, with a gyro present, an existing main
                // gyro macro and the main group bound to an inverted mouse. Both axes start from
                // the global mouse sensitivity cast to a byte.
                byte mMouseSensitivity = (byte)bindingCollection.MouseSensitivity;
                byte mMouseSensitivityY = (byte)bindingCollection.MouseSensitivity;
                byte mMouseSmoothing = (byte)bindingCollection.GyroTiltDirectionalGroup.MouseSmoothing; //0-5

                //Check if we should apply directional group values
                if (!bindingCollection.GyroTiltDirectionalGroup.IsUseGlobalMouseSensitivity)
                {
                    // When the group opts out of global sensitivity, the helper receives the
                    // global value and the group, and overwrites the X and Y sensitivities by ref.
                    GetDirectionalGroupMouseSensitivity((byte)bindingCollection.MouseSensitivity, bindingCollection.GyroTiltDirectionalGroup,
                        ref mMouseSensitivity, ref mMouseSensitivityY);
                }

                //Prepare Mapping refs
                JALRALIA_GAMEPAD_STICK_DEFLECTION mServiceDeflectionGyro = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> mGyroMapping = new List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                // Only the main gyro group feeds this deflection list, through the non-shift
                // preparation, so the shift group's own settings do not shape it. The returned
                // list replaces the empty one created just above.
                mGyroMapping = PrepareDirectionalGroupDeflection(controllerType, bindingCollection.GyroTiltDirectionalGroup, ref mServiceDeflectionGyro, licenseData, ref needAdvancedMappingFeature, true, false);

                // Mouse polarity comes straight from the mapped key: xPlusGyro is true only when
                // left maps to MouseXRight, and yPlusGyro only when up maps to MouseYUp. Any other
                // key leaves both false.
                bool xPlusGyro = false;
                bool yPlusGyro = false;
                if (bindingCollection.GyroTiltDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.MouseXRight)
                {
                    xPlusGyro = true;
                }
                if (bindingCollection.GyroTiltDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.MouseYUp)
                {
                    yPlusGyro = true;
                }
                // Builds the mouse macro from the controller flag, the deflection list, both
                // polarities, both sensitivities, smoothing, the analyzer's Performance setting
                // and the shift number.
                byte[] macro = GyroVirtualMouse(controllerStateFlag, ref mGyroMapping, xPlusGyro, yPlusGyro, mMouseSensitivity, mMouseSensitivityY, mMouseSmoothing, configDataAnalyzer.Performance, (byte)(shiftIndex + 1));
                // The release side is a one-byte array, which C# initialises to zero.
                byte[] releaseMacro = new byte[1];

                if (macro != null && releaseMacro != null)
                {
                    // The Gyro virtual button's index is used directly, plus one; for example,
                    // index 4 becomes 5.
                    ushort btnIndex = (ushort)(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerStateFlag, VirtualGlobalAnalogButtonEnum.Gyro, (byte)(shiftIndex + 1), true).VirtualGlobalButtonIndex + 1);
                    bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroupMacroCounter = (int)macroCounter;
                    string additionName = "";
                    // A failure here stops all touchpad inheritance.
                    if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, shiftIndex + 1, ref macro, ref releaseMacro, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, btnIndex, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, 0, false, additionName))
                    {
                        Tracer.TraceWrite("InheritGroupMappingsToShift: TotalMacroSizeError!");
                        return false;
                    }
                }
            }

            #region LeftTouchpadPad
            //LeftTouchpad
            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType))
            {
                //Compile main movement
                if (bindingCollection.LeftTouchpadDirectionalGroupMacroCounter != -1
                    && (bindingCollection.Touchpad1DirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.Touchpad1DirectionalGroup.IsBoundToVirtualRightStick)
                    && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.TouchpadAnalogMode
                    && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnyDirectionVirtualMappingPresent
                    && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsUnmapped)
                {
                    //Prepare Mapping refs
                    JALRALIA_GAMEPAD_STICK_DEFLECTION mServiceDeflectionLeftTouchpad = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                    // Touchpad inheritance requires the shift group itself to allow analog
                    // virtual-stick mode for this controller type and to be in TouchpadAnalogMode,
                    // besides the usual main-bound and shift-free conditions. The deflection list
                    // merges the shift and main Touchpad1 groups.
                    List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> mLeftTouchpadMapping = PrepareDirectionalGroupDeflectionShift(
                        controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup, bindingCollection.Touchpad1DirectionalGroup, ref mServiceDeflectionLeftTouchpad, licenseData, ref needAdvancedMappingFeature, false, false, true);

                    // Computed from the shift number and both groups, then passed to the helper,
                    // which receives the main group rather than the shift group.
                    bool isPartOfMainGroup = IsSteamTrackpadInheritVirtualStickFromMainToShift(shiftIndex + 1, bindingCollection.Touchpad1DirectionalGroup, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup);
                    // The helper compiles and appends the macros itself using the shared counters
                    // and lists. It receives leftTouchpadEmpty by ref, along with
                    // nativeAxisMapping.
                    if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(
                        configDataAnalyzer,
                        controllerIndex,
                        controllerType,
                        ref controllerProfile,
                        bindingCollection.Touchpad1DirectionalGroup,
                        ref currentVirtualGlobalButtonIndex,
                        ref virtualGlobalButtons,
                        ref mLeftTouchpadMapping,
                        shiftIndex + 1,
                        ref macroCounter,
                        ref totalMacroSizeError,
                        ref slotMacroList,
                        ref currentMacroIndex,
                        ref leftTouchpadEmpty,
                        traceWriteTag,
                        isPartOfMainGroup,
                        nativeAxisMapping
                   ))
                    {
                        Tracer.TraceWrite("InheritGroupMappingsToShift: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!");
                        return false;
                    }
                }
            }
            #endregion

            #region RightTouchpad
            // Mirror of the left touchpad block for Touchpad2, using
            // RightTouchpadDirectionalGroupMacroCounter and rightTouchpadEmpty.
            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnalogModeVirtualStickAllowed(controllerType))
            {
                //Compile main movement
                if (bindingCollection.RightTouchpadDirectionalGroupMacroCounter != -1
                    && (bindingCollection.Touchpad2DirectionalGroup.IsBoundToVirtualLeftStick || bindingCollection.Touchpad2DirectionalGroup.IsBoundToVirtualRightStick)
                    && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.TouchpadAnalogMode
                    && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnyDirectionVirtualMappingPresent
                    && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsUnmapped)
                {
                    //Prepare Mapping refs
                    JALRALIA_GAMEPAD_STICK_DEFLECTION mServiceDeflectionRightTouchpad = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                    List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> mRightTouchpadMapping = PrepareDirectionalGroupDeflectionShift(
                       controllerType, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup, bindingCollection.Touchpad2DirectionalGroup, ref mServiceDeflectionRightTouchpad, licenseData, ref needAdvancedMappingFeature, false, false, true);

                    bool isPartOfMainGroup = IsSteamTrackpadInheritVirtualStickFromMainToShift(shiftIndex + 1, bindingCollection.Touchpad2DirectionalGroup, bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup);
                    if (!CompileBaseAnalogGroupToVirtualStickOrFlickStick(
                        configDataAnalyzer,
                        controllerIndex,
                        controllerType,
                        ref controllerProfile,
                        bindingCollection.Touchpad2DirectionalGroup,
                        ref currentVirtualGlobalButtonIndex,
                        ref virtualGlobalButtons,
                        ref mRightTouchpadMapping,
                        shiftIndex + 1,
                        ref macroCounter,
                        ref totalMacroSizeError,
                        ref slotMacroList,
                        ref currentMacroIndex,
                        ref rightTouchpadEmpty,
                        traceWriteTag,
                        isPartOfMainGroup,
                        nativeAxisMapping
                       ))
                    {
                        Tracer.TraceWrite("InheritGroupMappingsToShift: CompileBaseAnalogGroupToVirtualStickOrFlickStick return false!");
                        return false;
                    }
                }
            }
            #endregion

            #region LeftTouchpadMouse
            //Touchpad1 Analog XY Mouse
            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnalogModeVirtualMouseAllowed(controllerType)
                && bindingCollection.LeftTouchpadDirectionalGroupMacroCounter != -1
                && bindingCollection.Touchpad1DirectionalGroup.IsBoundToAnyInvertedMouse
                && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.TouchpadAnalogMode
                && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnyDirectionVirtualMappingPresent
                && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsUnmapped)
            {
                // Mouse inheritance for Touchpad1 needs the shift group to allow analog
                // virtual-mouse mode, an existing main macro and the main group bound to an
                // inverted mouse. Everything inside reads from the main group.
                XBBindingDirectionalGroups.BaseTouchpadDirectionalGroup touchpad1DirectionalGroup = bindingCollection.Touchpad1DirectionalGroup;
                {
                    JALRALIA_GAMEPAD_STICK_DEFLECTION mServiceDeflectionTouchpad1 = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                    List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> mTouchpad1Mapping = new List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                    // Sensitivities and smoothing follow the same rule as the gyro mouse block:
                    // global values first, overridden when the group opts out.
                    byte mMouseSensitivityAT1 = (byte)bindingCollection.MouseSensitivity;
                    byte mMouseSensitivityYAT1 = (byte)bindingCollection.MouseSensitivity;
                    byte mMouseSmoothingAT1 = (byte)touchpad1DirectionalGroup.MouseSmoothing; //0-5

                    //Check if we should apply directional group values
                    if (!touchpad1DirectionalGroup.IsUseGlobalMouseSensitivity)
                    {
                        GetDirectionalGroupMouseSensitivity((byte)bindingCollection.MouseSensitivity, touchpad1DirectionalGroup, 
                            ref mMouseSensitivityAT1, ref mMouseSensitivityYAT1);
                    }

                    // The deflection comes from the main group alone via the non-shift
                    // preparation, replacing the empty list created above.
                    mTouchpad1Mapping = PrepareDirectionalGroupDeflection(controllerType, touchpad1DirectionalGroup, ref mServiceDeflectionTouchpad1, licenseData, ref needAdvancedMappingFeature, false, false);

                    // The helper appends the mouse macro with the shift number, the prepared
                    // sensitivities and smoothing, and the main group's rotation. It also receives
                    // leftTouchpadEmpty by ref.
                    if (!CompileTrackPadToVirtualMouse(
                        controllerIndex,
                        controllerType,
                        ref controllerProfile,
                        touchpad1DirectionalGroup,
                        ref currentVirtualGlobalButtonIndex,
                        ref virtualGlobalButtons,
                        ref mTouchpad1Mapping,
                        shiftIndex + 1,
                        ref macroCounter,
                        ref totalMacroSizeError,
                        ref slotMacroList,
                        ref currentMacroIndex,
                        ref leftTouchpadEmpty,
                        mMouseSensitivityAT1,
                        mMouseSensitivityYAT1,
                        mMouseSmoothingAT1,
                        traceWriteTag,
                        bindingCollection.Touchpad1DirectionalGroup.Rotation))
                    {
                        Tracer.TraceWrite("InheritGroupMappingsToShift: CompileTrackPadToVirtualMouse return false!");
                        return false;
                    }
                }
            }
            #endregion

            #region RightTouchpadMouse
            //Touchpad2 Analog XY Mouse
            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnalogModeVirtualMouseAllowed(controllerType)
                && bindingCollection.RightTouchpadDirectionalGroupMacroCounter != -1
                && bindingCollection.Touchpad2DirectionalGroup.IsBoundToAnyInvertedMouse
                && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.TouchpadAnalogMode
                && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnyDirectionVirtualMappingPresent
                && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsUnmapped)
            {
                // Same as the Touchpad1 mouse block, but for Touchpad2 and rightTouchpadEmpty.
                XBBindingDirectionalGroups.BaseTouchpadDirectionalGroup touchpad2DirectionalGroup = bindingCollection.Touchpad2DirectionalGroup;
                {
                    JALRALIA_GAMEPAD_STICK_DEFLECTION mServiceDeflectionTouchpad2 = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                    List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> mTouchpad2Mapping = new List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
                    byte mMouseSensitivityAT2 = (byte)bindingCollection.MouseSensitivity;
                    byte mMouseSensitivityYAT2 = (byte)bindingCollection.MouseSensitivity;
                    byte mMouseSmoothingAT2 = (byte)touchpad2DirectionalGroup.MouseSmoothing;

                    //Check if we should apply directional group values
                    if (!touchpad2DirectionalGroup.IsUseGlobalMouseSensitivity)
                    {
                        GetDirectionalGroupMouseSensitivity((byte)bindingCollection.MouseSensitivity, touchpad2DirectionalGroup, 
                            ref mMouseSensitivityAT2, ref mMouseSensitivityYAT2);
                    }

                    // As for Touchpad1, only the main Touchpad2 group shapes this list.
                    mTouchpad2Mapping = PrepareDirectionalGroupDeflection(controllerType, touchpad2DirectionalGroup, ref mServiceDeflectionTouchpad2, licenseData, ref needAdvancedMappingFeature, false, false);

                    if (!CompileTrackPadToVirtualMouse(
                        controllerIndex,
                        controllerType,
                        ref controllerProfile,
                        touchpad2DirectionalGroup,
                        ref currentVirtualGlobalButtonIndex,
                        ref virtualGlobalButtons,
                        ref mTouchpad2Mapping,
                        shiftIndex + 1,
                        ref macroCounter,
                        ref totalMacroSizeError,
                        ref slotMacroList,
                        ref currentMacroIndex,
                        ref rightTouchpadEmpty,
                        mMouseSensitivityAT2,
                        mMouseSensitivityYAT2,
                        mMouseSmoothingAT2,
                        traceWriteTag,
                        bindingCollection.Touchpad2DirectionalGroup.Rotation))
                    {
                        Tracer.TraceWrite("InheritGroupMappingsToShift: CompileTrackPadToVirtualMouse return false!");
                        return false;
                    }
                }
            }
            #endregion

            #region LeftTouchpadTouchpad
            //Touchpad1 Analog XY Touchpad
            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType)
                && bindingCollection.LeftTouchpadDirectionalGroupMacroCounter != -1
                && bindingCollection.Touchpad1DirectionalGroup.IsBoundToDS4Touchpad
                && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.TouchpadAnalogMode
                && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsAnyDirectionVirtualMappingPresent
                && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsUnmapped)
            {
                // Virtual touchpad inheritance needs the shift group to allow analog
                // virtual-touchpad mode and the main group to be bound to the virtual touchpad. No
                // deflection list or sensitivity is prepared; the helper gets the analyzer's
                // Performance setting instead.
                XBBindingDirectionalGroups.BaseTouchpadDirectionalGroup touchpad1DirectionalGroup = bindingCollection.Touchpad1DirectionalGroup;
                {
                    if (!CompileSteamTrackPadToVirtualTouchpad(
                        controllerIndex,
                        controllerType,
                        ref controllerProfile,
                        touchpad1DirectionalGroup,
                        ref currentVirtualGlobalButtonIndex,
                        ref virtualGlobalButtons,
                        shiftIndex + 1,
                        ref macroCounter,
                        ref totalMacroSizeError,
                        ref slotMacroList,
                        ref currentMacroIndex,
                        ref leftTouchpadEmpty,
                        configDataAnalyzer.Performance,
                        traceWriteTag))
                    {
                        Tracer.TraceWrite("InheritGroupMappingsToShift: CompileSteamTrackPadToVirtualTouchpad return false!");
                        return false;
                    }
                }
            }
            #endregion

            #region RightTouchpadTouchpad
            //Touchpad2 Analog XY Touchpad
            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnalogModeVirtualTouchpadAllowed(controllerType)
                && bindingCollection.RightTouchpadDirectionalGroupMacroCounter != -1
                && bindingCollection.Touchpad2DirectionalGroup.IsBoundToDS4Touchpad
                && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.TouchpadAnalogMode
                && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsAnyDirectionVirtualMappingPresent
                && !bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad2DirectionalGroup.IsUnmapped)
            {
                XBBindingDirectionalGroups.BaseTouchpadDirectionalGroup touchpad2DirectionalGroup = bindingCollection.Touchpad2DirectionalGroup;
                {
                    // Touchpad2 counterpart of the block above. Its failure is the last place the
                    // method can return false.
                    if (!CompileSteamTrackPadToVirtualTouchpad(
                        controllerIndex,
                        controllerType,
                        ref controllerProfile,
                        touchpad2DirectionalGroup,
                        ref currentVirtualGlobalButtonIndex,
                        ref virtualGlobalButtons,
                        shiftIndex + 1,
                        ref macroCounter,
                        ref totalMacroSizeError,
                        ref slotMacroList,
                        ref currentMacroIndex,
                        ref rightTouchpadEmpty,
                        configDataAnalyzer.Performance,
                        traceWriteTag))
                    {
                        Tracer.TraceWrite("InheritGroupMappingsToShift: CompileSteamTrackPadToVirtualTouchpad return false!");
                        return false;
                    }
                }
            }
            #endregion

            // Reached only when no append or helper failed. Skipped blocks and null macros still
            // count as success.
            return true;
        }
        #endregion
    }
}
