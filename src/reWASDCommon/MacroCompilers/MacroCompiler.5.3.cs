/*
 * Compiles one gamepad button's binding for one mode (the main layer or one shift layer) into
 * macro entries, which it appends through the controller profile and the slot macro list. It first
 * resolves the virtual global buttons that identify the button. It then compiles each activator
 * kind once with empty trace tags, only to learn which kinds yield press bytes. After that it
 * emits macros in a fixed order: jump-to-layer, mapping lock, hardware remap, single press, start
 * activator and release activator, and last the rumble entry. The ref counters and feature flags
 * belong to the caller and keep advancing across calls for successive buttons, so the order of
 * allocations and additions here shapes the profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using reWASDCommon.Chords;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB.XbActivator;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Macro;
using XBEliteWPF.Macro.Compile;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.Macro;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Returns false only when an add fails or the macro counter has reached 2048. A button
        /// that IsGamepadButtonValid rejects compiles nothing and still returns true. modeIndex 0
        /// selects the main collection, and any higher value selects the shift collection at
        /// modeIndex − 1. This method itself only ever sets needMacroFeature to true; the other
        /// need flags and isCheatsExist are handed by ref to the compile calls. A non-empty
        /// traceWriteTag turns on trace text.
        /// </summary>
        private static bool CompileGamepadBinding
        (
            XBBinding currButton
          , byte controllerIndex
          , ulong id
          , ControllerTypeEnum controllerType
          , ref BelsaZo.REWASD_CONTROLLER_PROFILE controllerProfile
          , MainXBBindingCollection bindingCollection
          , ConfigDataAnalyzer configDataAnalyzer
          , ref uint currentVirtualGlobalButtonIndex
          , ref VirtualGlobalButtons virtualGlobalButtons
          , ref uint macroCounter
          , int modeIndex
          , ref bool needMacroFeature
          , ref bool needRapidFireFeature
          , ref bool needAdvancedMappingFeature
          , ref uint totalMacroSizeError
          , ref List<byte[]> slotMacroList
          , ref uint currentMacroIndex
          , ref bool isCheatsExist
          , LicenseData licenseData
          , bool controllerAnalogTriggersPresent
          , bool controllerTriggerRumbleMotorPresent
          , bool joyconPair
          , string traceWriteTag
        )
        {
            // modeIndex 3 gives isShift true and shiftIndex 2. modeIndex 0 gives shiftIndex 0, but
            // every shift lookup below is guarded by isShift or modeIndex > 0, so that value is
            // never used to index.
            var isShift = modeIndex > 0;
            var shiftIndex = isShift ? (byte)(modeIndex - 1) : (byte)0;
            // The tilt flag comes from the main collection's gyro group even when a shift mode is
            // being compiled. It selects the gyro meaning of the button in every validity and enum
            // check.
            var isTilt = bindingCollection.GyroTiltDirectionalGroup.IsTiltMode;
            // Read from the registry on each call (section Config, default 1) and converted to
            // bool. It is used only in the mapping lock step, where true forces the layer release
            // block even when the button's metadata reports no jump-to-layer.
            var isRepress = Convert.ToBoolean(RegistryHelper.GetValue("Config", "RepressButtonForShift", 1));

            // One bit per controller slot: controllerIndex 2 gives 0b100 = 4. Every virtual global
            // button allocation below passes this mask, and the same bit as an int is the single
            // entry of controllerMask.
            var currentControllerMask = (ushort)(1 << controllerIndex);

            // True only for controller types that pass IsFlydigiApex2 and whose additional stick
            // group is in native mode. It is forwarded unchanged to the single, start and release
            // activator compiles.
            var isNativeMode = controllerType.IsFlydigiApex2() && bindingCollection.AdditionalStickDirectionalGroup.IsNativeMode;

            // Every step sits behind this check. For an invalid button no virtual button is
            // allocated, no counter moves, and the method falls through to return true.
            if (IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTilt))
            {
                // Only raises the flag. Compilation goes on anyway, so the caller decides what to
                // do about an unlicensed macro sequence.
                if (currButton.IsAnyMacroSequenceNeedLicence && !licenseData.IsMacroFeatureUnlocked)
                {
                    needMacroFeature = true;
                }

                // First-touchpad directions on DS4/DualSense controllers get special handling
                // below. They never take the analog enum path, and they are not counted as digital
                // direction buttons.
                var isSonyTouchPad1Direction = controllerType.IsSonyDS4OrDualSense()
                                               && currButton.ControllerButton.IsGamepad
                                               && currButton.GamepadButton.IsPhysicalTrackPad1Direction();

                // For a shift mode, the shift collection's touchpad group is used only when
                // modeIndex − 1 is within ShiftXBBindingCollections. Otherwise, including an
                // out-of-range shift index, the main collection's group decides. The group must
                // report both that a zone click is required and that it is in digital mode.
                var isTaskSonyTouchPadF1ZonesDirectionalClickRequired = isSonyTouchPad1Direction
                                                                        && ((modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count) ?
                                                                           bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.GetTouchpadZoneClickRequired(controllerType)
                                                                                && bindingCollection.ShiftXBBindingCollections[shiftIndex].Touchpad1DirectionalGroup.IsDigitalMode
                                                                      : bindingCollection.Touchpad1DirectionalGroup.GetTouchpadZoneClickRequired(controllerType)
                                                                                && bindingCollection.Touchpad1DirectionalGroup.IsDigitalMode);


                // Picks which of the two allocation paths below is used for vgb. Sony
                // first-touchpad directions and any trackpad tap are forced onto the button-based
                // path, even when an analog enum exists for them.
                var isVirtualGlobalAnalogEnumValid = IsVirtualGlobalAnalogEnumValid(currButton.GamepadButton, isTilt);
                if (isSonyTouchPad1Direction || currButton.GamepadButton.IsAnyPhysicalTrackPadTap())
                {
                    isVirtualGlobalAnalogEnumValid = false;
                }

                // With a valid analog enum, the virtual button is looked up by that enum and the
                // raw modeIndex. Otherwise it is looked up by the button itself and the layer that
                // GetMappingsLayer derives. Each call takes currentVirtualGlobalButtonIndex by
                // ref, so the order of these allocations matters.
                var vgb = isVirtualGlobalAnalogEnumValid ?
                    new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, currentControllerMask, GetVirtualGlobalAnalogEnum(currButton.GamepadButton, isTilt), (byte)modeIndex, true))
                    : new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, currentControllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), (byte)GetMappingsLayer((byte)modeIndex), true));

                // Allocates a second, zone virtual button. It uses layer byte 160 when a touchpad
                // zone click is required, and layer byte 150 with a final argument of false for
                // any other non-analog button. It is null for analog-enum buttons. A valid zone
                // button is required later for the mapping lock macro.
                var vgbZone = isTaskSonyTouchPadF1ZonesDirectionalClickRequired
                    ? new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, currentControllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), (byte)160, true))
                    : !isVirtualGlobalAnalogEnumValid ? new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, currentControllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), (byte)150, false)) : null;

                // Operator precedence makes this (index + 1) | 32768: the one-based index with the
                // top bit set. Index 5 gives 6 | 0x8000 = 32774. This value is the start trigger
                // of every macro added below.
                var vgbVirtualGamepadIndex = (ushort)(vgb.GetVirtualGlobalButtonIndex() + 1u | 32768);

                var currGamepadButton = currButton.GamepadButton;
                // Keeps only the masks of the current layer that contain this button plus at least
                // one other relevant condition; single-item masks are ignored. A non-empty list
                // changes how the activators compile and can cause release bytes to be replaced.
                var currentMask = (isShift ? bindingCollection.ShiftXBBindingCollections[shiftIndex].MaskBindingCollection : bindingCollection.MaskBindingCollection).Where(x => x.MaskConditions.RelevantItemsCount > 1 && x.MaskConditions.IsGamepadButtonPresent(currGamepadButton)).ToList();

                // When every such mask involves a zone or direction, the top bit is dropped, so
                // index 5 gives plain 6. An empty list never takes this branch.
                if (currentMask.Count > 0 && currentMask.Count(x => x.MaskConditions.IsZoneOrDirectionsPresent()) == currentMask.Count)
                {
                    vgbVirtualGamepadIndex = (ushort)(vgb.GetVirtualGlobalButtonIndex() + 1u);
                }

                // A zone or direction button with no multi-item mask also uses the plain one-based
                // index without the top bit.
                if (currGamepadButton.IsAnyZoneOrDirections() && currentMask.Count == 0)
                {
                    vgbVirtualGamepadIndex = (ushort)(vgb.GetVirtualGlobalButtonIndex() + 1u);
                }


                // A one-condition collection that describes only this button (gamepad family,
                // current tilt flag) and belongs to no mask item. Its relevant items are the
                // condition list that every compile below receives.
                var itemConditionCollection = new MaskItemConditionCollection((MaskItem)null) {[0] = {GamepadButton = currButton.GamepadButton, ControllerFamily = ControllerFamily.Gamepad, IsTiltMode = isTilt}};

                var maskItemConditionCompilerCollection = new MaskItemConditionCompilerCollection(itemConditionCollection);

                // Single-entry lists are passed by ref to each compile, so those calls receive
                // this controller's type and bit as lists.
                var controllerTypeEnumList = new List<ControllerTypeEnum>
                                             {
                                                 controllerType
                                             };

                var controllerMask = new List<int>
                                     {
                                         1 << controllerIndex
                                     };

                // Repeat rate and value for the virtual keyboard, and sensitivity, deflection,
                // acceleration and wheel settings for the mouse. All are taken from the main
                // collection and go only to the single, start and release activator compiles.
                var keyboardData = new KeyboardData(bindingCollection.VirtualKeyboardRepeatRate, bindingCollection.VirtualKeyboardRepeatValue);
                var mouseData = new MouseData(bindingCollection.MouseSensitivity, bindingCollection.MouseDeflection, bindingCollection.MouseAcceleration, bindingCollection.WheelDeflection);

                // May be empty, which is why every use of element 0 is guarded by a count check.
                var maskItemConditionsList = maskItemConditionCompilerCollection.GetRelevantItemsCollection().ToList();

                if (maskItemConditionsList.Count > 0)
                {
                    // Binds the first condition to the zone virtual button when one was allocated,
                    // and to vgb otherwise.
                    maskItemConditionsList[0].VirtualGlobalButton.SetVirtualGlobalButton(vgbZone ?? vgb);
                }

                if (maskItemConditionsList.Count > 0)
                {
                    // Only non-analog buttons get the extra jump-to-layer and mapping-lock virtual
                    // buttons. Each is requested with its own constant layer byte: 111, 112, 113,
                    // 114, and then the mapping-lock layer. Each is attached to the first
                    // condition only if the result is valid and is a global digital button.
                    if (!isVirtualGlobalAnalogEnumValid)
                    {
                        var jumpToLayerExecutedDigitalVgbId = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, currentControllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), (byte)111, true);
                        var jumpToLayerExecutedDigitalVgb = new VirtualGlobalButton(jumpToLayerExecutedDigitalVgbId);
                        if (jumpToLayerExecutedDigitalVgb.IsValid() && jumpToLayerExecutedDigitalVgb.IsGlobalDigital)
                        {
                            maskItemConditionsList[0].VirtualGlobalButton.SetJumpToLayerExecutedVirtualGlobalDigitalButton(jumpToLayerExecutedDigitalVgb.VirtualGlobalDigitalButton);
                        }

                        var jumpToLayerExecutedDoubleActivatorDigitalVgbId = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, currentControllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), (byte)112, true);
                        var jumpToLayerExecutedTouchpadZoneDoubleActivatorDigitalVgb = new VirtualGlobalButton(jumpToLayerExecutedDoubleActivatorDigitalVgbId);
                        if (jumpToLayerExecutedTouchpadZoneDoubleActivatorDigitalVgb.IsValid() && jumpToLayerExecutedTouchpadZoneDoubleActivatorDigitalVgb.IsGlobalDigital)
                        {
                            maskItemConditionsList[0].VirtualGlobalButton.SetJumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton(jumpToLayerExecutedTouchpadZoneDoubleActivatorDigitalVgb.VirtualGlobalDigitalButton);
                        }

                        var jumpToLayerExecutedTripleActivatorDigitalVgbId = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, currentControllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), (byte)113, true);
                        var jumpToLayerExecutedTouchpadZoneTripleActivatorDigitalVgb = new VirtualGlobalButton(jumpToLayerExecutedTripleActivatorDigitalVgbId);
                        if (jumpToLayerExecutedTouchpadZoneTripleActivatorDigitalVgb.IsValid() && jumpToLayerExecutedTouchpadZoneTripleActivatorDigitalVgb.IsGlobalDigital)
                        {
                            maskItemConditionsList[0].VirtualGlobalButton.SetJumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton(jumpToLayerExecutedTouchpadZoneTripleActivatorDigitalVgb.VirtualGlobalDigitalButton);
                        }
                        
                        var jumpToLayerExecutedTouchpadSingleToggleActivatorDigitalVgbId = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, currentControllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), (byte)114, true);
                        var jumpToLayerExecutedTouchpadZoneSingleToggleActivatorDigitalVgb = new VirtualGlobalButton(jumpToLayerExecutedTouchpadSingleToggleActivatorDigitalVgbId);
                        if (jumpToLayerExecutedTouchpadZoneSingleToggleActivatorDigitalVgb.IsValid() && jumpToLayerExecutedTouchpadZoneSingleToggleActivatorDigitalVgb.IsGlobalDigital)
                        {
                            maskItemConditionsList[0].VirtualGlobalButton.SetJumpToLayerExecutedSingleToggleActivatorVirtualGlobalDigitalButton(jumpToLayerExecutedTouchpadZoneSingleToggleActivatorDigitalVgb.VirtualGlobalDigitalButton);
                        }

                        // GetMappingsLockLayer supplies the layer byte for the mapping-lock
                        // allocation. The digital button attached here is read back later as
                        // MappingLockVirtualGlobalDigitalButton to build the lock macro.
                        var isMappingLock = GetMappingsLockLayer((byte)modeIndex);

                        var mappingLockDigitalVgbId = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, currentControllerMask, new AssociatedControllerButtonCompiler(currButton.GamepadButton), (byte)isMappingLock, true);
                        var mappingLockTouchpadZoneDigitalVgb = new VirtualGlobalButton(mappingLockDigitalVgbId);
                        if (mappingLockTouchpadZoneDigitalVgb.IsValid() && mappingLockTouchpadZoneDigitalVgb.IsGlobalDigital)
                        {
                            maskItemConditionsList[0].VirtualGlobalButton.SetMappingLockVirtualGlobalDigitalButton(mappingLockTouchpadZoneDigitalVgb.VirtualGlobalDigitalButton);
                        }
                    }
                }


                // Stick directions, gyro tilt directions and trackpad digital directions count as
                // digital direction buttons for all compiles. Sony first-touchpad directions are
                // excluded just below.
                var isDigitalDirectionButton = currButton.IsStickDirection || currButton.IsAnyGyroTiltDirection || currButton.IsAnyPhysicalTrackPadDigitalDirection;

                if (isSonyTouchPad1Direction)
                {
                    isDigitalDirectionButton = false;
                }

                // Both strings stay empty unless a trace tag is given. traceMacro is also appended
                // to the labels of the single, start and release macros.
                var traceClass = "";
                var traceMacro = "";
                if (!string.IsNullOrEmpty(traceWriteTag))
                {
                    // Fixed-width prefixes keep trace lines aligned. modeIndex 2, for example,
                    // yields "[Shift 2]" in the prefix.
                    traceClass = isShift ? $"    Activator                         [Shift {modeIndex}]  " : "    Activator                         [Main   ]  ";
                    // The source part names the controller letter and index and the button
                    // description under the current tilt meaning.
                    traceMacro = $"Source    -> Gamepad [{controllerType.GetLetter()} {controllerIndex}: " + GetGamepadButtonDescriptionForTrace(currButton.GamepadButton, controllerType, isTilt) + "]  ";
                    traceClass += traceMacro;
                }


                // Set only when automap actually assigns a gamepad scan code.
                // isDoNotInheritApplied records which value the finally block must restore.
                var autoMapAddedToGamepad = false;
                var isDoNotInheritApplied = false;
                // Automap: the activator is pointed at a gamepad scan code for the duration of the
                // compiles below, and the finally block restores MappedKey afterwards.
                if (currButton.SingleActivator.AutoMapFlagForCompiler)
                {
                    // map activators to virtual gamepad (automap)
                    var gamepadButton = currButton.GamepadButton;
                    // Paddles always map to their remap target. Any other button takes its remap
                    // target only when it differs and the controller allows hardware mapping
                    // without the advanced feature, or that feature is licensed. Otherwise the
                    // button maps to itself.
                    if (currButton.GamepadButtonDescription.IsPaddle())
                    {
                        gamepadButton = currButton.RemapedTo.Button;
                    }
                    else if (currButton.GamepadButton != currButton.RemapedTo.Button)
                    {
                        if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || licenseData.IsAdvancedMappingFeatureUnlocked)
                        {
                            gamepadButton = currButton.RemapedTo.Button;
                        }
                    }

                    var gamepadButtonKeyScanCode = KeyScanCodeV2.FindKeyScanCodeByGamepadButton(gamepadButton);
                    // If the resolved scan code is not a gamepad code, nothing is assigned and
                    // both automap flags stay false.
                    if (gamepadButtonKeyScanCode.IsGamepad)
                    {
                        // True only for a shift layer whose button has a do-not-inherit setting.
                        // In that case the finally block restores NoInheritance instead of NoMap.
                        isDoNotInheritApplied = isShift && currButton.IsDoNotInheritPresent;
                        currButton.SingleActivator.MappedKey = gamepadButtonKeyScanCode;
                        autoMapAddedToGamepad = true;

                        if (!string.IsNullOrEmpty(traceWriteTag))
                        {
                            // Emitted only when tracing, and always labelled as Main, even for a
                            // shift mode.
                            Tracer.TraceWriteTag(traceWriteTag, "    Activator  [hidden - masks]       [Main   ]  " + $"AutoMap      Gamepad [{controllerType.GetLetter()} {controllerIndex}: " + GetGamepadButtonDescriptionForTrace(currButton.GamepadButton, controllerType, isTilt) + "]  ");
                        }
                    }
                }

                // Computed once for this button and mode, and shared by the single, start and
                // release compiles.
                var maxDeflectionsData = GamepadGenerateMaxDeflections(bindingCollection, currButton.GamepadButton, (byte)modeIndex);

                // The first pass below sets these flags. A kind is taken when its compile succeeds
                // and leaves press bytes, the counter is under 2048, and the button is valid. The
                // flags also decide bit 16 of each later macro's flags byte, which is set when a
                // later kind was taken for this button.
                var doTakeSinglePress = false;
                var doTakeDoubleActivator = false;
                var doTakeTripleActivator = false;
                var doTakeToggleActivator = false;

                // Virtual sticks of the current layer. The start and release compiles take this by
                // ref and may replace it for every compile that follows.
                var virtualSticks = isShift ? bindingCollection.ShiftXBBindingCollections[shiftIndex].VirtualSticks : bindingCollection.VirtualSticks;

                // The three virtual-mapping kinds are considered only when some activator has a
                // virtual mapping other than jump-to-layer. Jump-to-layer is compiled separately
                // below.
                if (currButton.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer)
                {
                    if (currButton.IsFirstFourActivatorVirtualMappingPresentSkipJumpToLayer)
                    {
                        // First pass for the single-press kind, with empty trace tags.
                        // IsCompiledPressMacroBytesNotNull is read on the same binding right after
                        // each compile, so each kind is tested on the bytes its own call produced.
                        if (currButton.MacroCompilerButtonBinding.CompileActivators
                            (
                                ref controllerProfile
                              , ref maskItemConditionsList
                              , ref controllerTypeEnumList
                              , ref controllerMask
                              , controllerAnalogTriggersPresent
                              , controllerTriggerRumbleMotorPresent
                              , joyconPair
                              , ref isCheatsExist
                              , licenseData
                              , mouseData
                              , keyboardData
                              , maxDeflectionsData
                              , virtualSticks
                              , ref needMacroFeature
                              , ref needRapidFireFeature
                              , ref needAdvancedMappingFeature
                              , isNativeMode
                              , false
                              , currentMask.Count > 0
                              , isDigitalDirectionButton
                              , (byte)modeIndex
                              , "", "")
                            && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull
                            && macroCounter < 2048u
                            && IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTilt))
                            doTakeSinglePress = true;
                    }

                    // First pass for the start activator. Success sets doTakeDoubleActivator.
                    if (currButton.IsStartActivatorVirtualMappingPresentSkipJumpToLayer)
                    {
                        if (currButton.MacroCompilerButtonBinding.CompileStartActivator
                            (
                                ref controllerProfile
                              , false
                              , ref maskItemConditionsList
                              , ref controllerTypeEnumList
                              , ref controllerMask
                              , controllerAnalogTriggersPresent
                              , controllerTriggerRumbleMotorPresent
                              , joyconPair
                              , ref isCheatsExist
                              , licenseData
                              , mouseData
                              , keyboardData
                              , maxDeflectionsData
                              , ref virtualSticks
                              , ref needMacroFeature
                              , ref needRapidFireFeature
                              , ref needAdvancedMappingFeature
                              , isNativeMode
                              , false
                              , currentMask.Count > 0
                              , isDigitalDirectionButton
                              , (byte)modeIndex
                              , "", "")
                            && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull
                            && macroCounter < 2048u
                            && IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTilt))
                            doTakeDoubleActivator = true;
                    }

                    // First pass for the release activator. Success sets doTakeTripleActivator.
                    if (currButton.IsReleaseActivatorVirtualMappingPresentSkipJumpToLayer)
                    {
                        if (currButton.MacroCompilerButtonBinding.CompileReleaseActivator
                            (
                                ref controllerProfile
                              , false
                              , ref maskItemConditionsList
                              , ref controllerTypeEnumList
                              , ref controllerMask
                              , controllerAnalogTriggersPresent
                              , controllerTriggerRumbleMotorPresent
                              , joyconPair
                              , ref isCheatsExist
                              , licenseData
                              , mouseData
                              , keyboardData
                              , maxDeflectionsData
                              , ref virtualSticks
                              , ref needMacroFeature
                              , ref needRapidFireFeature
                              , ref needAdvancedMappingFeature
                              , isNativeMode
                              , false
                              , currentMask.Count > 0
                              , isDigitalDirectionButton
                              , (byte)modeIndex
                              , "", "")
                            && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull
                            && macroCounter < 2048u
                            && IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTilt))
                            doTakeTripleActivator = true;
                    }
                }


                //  CompileZeroRumble

                if (currButton.SingleActivator.IsRumble)
                {
                    // Rumble activators decide the toggle flag. This compile receives only the
                    // turbo and toggle licence states rather than the whole licence data, and it
                    // gets no keyboard, mouse or deflection data.
                    if (currButton.MacroCompilerButtonBinding.CompileZeroRumble
                        (
                            ref controllerProfile
                          , ref maskItemConditionsList
                          , ref controllerTypeEnumList
                          , ref controllerMask
                          , controllerTriggerRumbleMotorPresent
                          , virtualSticks
                          , ref needMacroFeature
                          , ref needRapidFireFeature
                          , ref needAdvancedMappingFeature
                          , licenseData.IsTurboFeatureUnlocked
                          , licenseData.IsToggleFeatureUnlocked
                          , isDigitalDirectionButton
                          , (byte)modeIndex
                          , "", "")
                        && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull
                        && macroCounter < 2048u
                        && IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTilt))
                        doTakeToggleActivator = true;
                }


                // True when any kind was taken. It enables the mapping lock step and sets bit 16
                // on the jump-to-layer macro.
                var doTakeAnyActivators = doTakeSinglePress || doTakeDoubleActivator || doTakeTripleActivator || doTakeToggleActivator;

                // The try covers every step that can return early, so the finally block restores
                // an automapped MappedKey on both success and failure.
                try
                {
                //  jump-to-layer
                if (currButton.IsAnyActivatorJumpToLayerPresent)
                {
                    // For Steam controllers, trackpad directions skip the jump-to-layer macro
                    // entirely.
                    var isDelayPresent = currGamepadButton.IsAnyPhysicalTrackPadDirection() && controllerType.IsSteam();
                    // jump to layer command
                    if (!isDelayPresent && currButton.MacroCompilerButtonBinding.CompileJumpToLayer
                        (
                            ref controllerProfile
                          , ref maskItemConditionsList
                          , ref controllerTypeEnumList
                          , ref controllerMask
                          , controllerTriggerRumbleMotorPresent
                          , licenseData
                          , virtualSticks
                          , ref needMacroFeature
                          , ref needRapidFireFeature
                          , ref needAdvancedMappingFeature
                          , false
                          , false
                          , isDigitalDirectionButton
                          , (byte)modeIndex
                          , "", "")
                        && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                    {
                        // A compiled jump-to-layer with the counter at 2048 or more aborts the
                        // whole button with false.
                        if (macroCounter < 2048u)
                        {
                            if (IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTilt))
                            {
                                // Start condition: the first slot holds vgbVirtualGamepadIndex and
                                // the rest are zero. The end condition is all zeros.
                                var start = new[]
                                            {
                                                vgbVirtualGamepadIndex
                                              , (ushort)0
                                              , (ushort)0
                                              , (ushort)0
                                            };

                                var end = new ushort[4];
                                byte controllerMask1 = 0;
                                // Bit 16 marks that activator macros were found for this button;
                                // with none, the flags byte stays 0.
                                if (doTakeAnyActivators) controllerMask1 |= 16;

                                // Added under the label "skip", with the virtual global analog
                                // zone value as the simulated button. Any failure returns false at
                                // once.
                                if (!AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref currButton, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, start, end,
                                        (ushort)RewasdSimulatedGamepadButton.VirtualGlobalAnalogZone, 0, controllerMask1, 0, false, true, false, false, false, "skip"))
                                {
                                    Tracer.TraceWrite("CompileGamepadBinding: error! TotalMacroSizeError!");
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            Tracer.TraceWrite("CompileGamepadBinding: error! macro counter >= REWASD_MAX_MACROS");
                            return false;
                        }
                    }
                }

                // mapping lock
                if (doTakeAnyActivators)
                {
                    // Mapping lock applies only to non-analog buttons that have a condition to
                    // read the lock virtual button from.
                    if (!isVirtualGlobalAnalogEnumValid && maskItemConditionsList.Count > 0)
                    {
                        // Metadata for this controller and button. If either lookup yields null,
                        // the lock macro is skipped without error.
                        var controllerMetaData = configDataAnalyzer.FindControllerInfo(controllerIndex, id, controllerType);
                        ConfigDataDigitalButtonInfo controllerActualDigitalMetaData = null;

                        if (controllerMetaData != null)
                        {
                            controllerActualDigitalMetaData = controllerMetaData.DigitalButtonInfoList.Find(x => x.ControllerButton.GamepadButton == currButton.GamepadButton);
                        }

                        // Non-null only if the mapping-lock virtual button was valid and global
                        // digital when it was attached above.
                        var maskcondition2Vgb = maskItemConditionsList[0].VirtualGlobalButton.MappingLockVirtualGlobalDigitalButton;

                        // The limit is checked before the validity tests, so a counter at 2048
                        // returns false even for a button that would add no lock macro.
                        if (macroCounter < 2048u)
                        {
                            // Requires all three: a valid lock button, digital metadata for the
                            // button, and a valid zone button.
                            if (maskcondition2Vgb?.IsValid() == true && controllerActualDigitalMetaData != null && vgbZone?.IsValid() == true)
                            {
                                var txMappingLock = new List<byte[]>();

                                // First chunk of the press sequence, 12 bytes. Index fields here
                                // and below are written low byte first: index 300 becomes 300 %
                                // 256 = 44, then 300 / 256 = 1.
                                txMappingLock.Add(new byte[]
                                                  {
                                                      30
                                                    , 0
                                                    , 0
                                                    , (byte)(maskcondition2Vgb.VirtualGlobalButtonIndex % 256)
                                                    , (byte)(maskcondition2Vgb.VirtualGlobalButtonIndex / 256)
                                                    , 5
                                                    , 0
                                                    , 90
                                                    , 0
                                                    , 0
                                                    , (byte)(maskcondition2Vgb.VirtualGlobalButtonIndex % 256)
                                                    , (byte)(maskcondition2Vgb.VirtualGlobalButtonIndex / 256)
                                                  });

                                // The repress registry setting forces the release block even when
                                // the metadata reports no jump-to-layer.
                                var isAnyJumpToLayerExist = controllerActualDigitalMetaData.IsAnyJumpToLayerPresent || isRepress;


                                if (isAnyJumpToLayerExist)
                                {
                                    //calc size of everything and then release jumps
                                    var currentSize = txMappingLock.SelectMany(x => x).ToArray().Length;
                                    // The metadata supplies the starting list of layers for this
                                    // mode. The flag passed is always true, because this branch
                                    // requires it.
                                    var allUnlockLayers = controllerActualDigitalMetaData.GetMappingUnLockLayers((byte)modeIndex, isAnyJumpToLayerExist);

                                    // For automapped buttons, layers 0 to 4 other than the current
                                    // mode are also considered, and each is added when it differs
                                    // from the current layer as tested below.
                                    if (currButton.SingleActivator.AutoMapFlagForCompiler)
                                    {
                                        for (byte i = 0; i <= 4; i++)
                                        {
                                            if (i != modeIndex)
                                            {
                                                // Since && binds tighter than ||, layer i qualifies
                                                // when it has no virtual mapping, or the current
                                                // layer has none and i has one, or the current layer
                                                // has one and i is marked DoNotInherit.
                                                if (controllerActualDigitalMetaData.VirtualMappingsMap[i] == 0 ||
                                                    controllerActualDigitalMetaData.VirtualMappingsMap[modeIndex] == 0 && controllerActualDigitalMetaData.VirtualMappingsMap[i] != 0 ||
                                                    controllerActualDigitalMetaData.VirtualMappingsMap[modeIndex] != 0 && controllerActualDigitalMetaData.DoNotInherit[i])
                                                {
                                                    var currentConfigDataDigitalButtonMapping = controllerActualDigitalMetaData.HwRemapsMap[modeIndex];
                                                    var currentLayerDigitalButtonMapping = controllerActualDigitalMetaData.HwRemapsMap[i];
                                                    var currentConfigDataDigitalButtonHwUnmapped = controllerActualDigitalMetaData.HwUnmapped[modeIndex];
                                                    var currentLayerDigitalButtonHwUnmapped = controllerActualDigitalMetaData.HwUnmapped[i];
                                                    // Despite the name, this is true when both layers
                                                    // have a jump-to-layer or when their virtual mapping
                                                    // entries differ.
                                                    var isSameJumpToLayer = controllerActualDigitalMetaData.JumpToLayerPresent[i] && controllerActualDigitalMetaData.JumpToLayerPresent[modeIndex] || controllerActualDigitalMetaData.VirtualMappingsMap[modeIndex] != controllerActualDigitalMetaData.VirtualMappingsMap[i];

                                                    // A qualifying layer is added only when its hardware
                                                    // remap, its hardware unmap state or the
                                                    // jump/mapping test differs from the current layer.
                                                    // Layers already in the list are not added twice.
                                                    // Example: with modeIndex 0, layer 2 having no
                                                    // virtual mapping and a different HwRemapsMap entry,
                                                    // 2 is added once.
                                                    if (currentConfigDataDigitalButtonMapping != currentLayerDigitalButtonMapping || currentConfigDataDigitalButtonHwUnmapped != currentLayerDigitalButtonHwUnmapped || isSameJumpToLayer)
                                                    {
                                                        if (allUnlockLayers.All(x => x != (byte)i))
                                                        {
                                                            allUnlockLayers.Add(i);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }


                                    if (allUnlockLayers.Count > 0)
                                    {
                                        // One 28-byte chunk per listed layer, in list order. Each
                                        // carries the zone button index, the layer number and the
                                        // lock button index.
                                        foreach (var unlockLayer in allUnlockLayers)
                                        {
                                            txMappingLock.Add(new byte[]
                                                              {
                                                                  31
                                                                , 0
                                                                , 0
                                                                , (byte)(vgbZone.GetVirtualGlobalButtonIndex() % 256)
                                                                , (byte)(vgbZone.GetVirtualGlobalButtonIndex() / 256)
                                                                , 8
                                                                , 0
                                                                , 208
                                                                , 1
                                                                , unlockLayer
                                                                , 3
                                                                , 0
                                                                , 6
                                                                , 13
                                                                , 0
                                                                , 31
                                                                , 0
                                                                , 0
                                                                , (byte)(maskcondition2Vgb.VirtualGlobalButtonIndex % 256)
                                                                , (byte)(maskcondition2Vgb.VirtualGlobalButtonIndex / 256)
                                                                , 5
                                                                , 0
                                                                , 91
                                                                , 0
                                                                , 0
                                                                , (byte)(maskcondition2Vgb.VirtualGlobalButtonIndex % 256)
                                                                , (byte)(maskcondition2Vgb.VirtualGlobalButtonIndex / 256)
                                                                , 0
                                                              });
                                        }

                                        // A 3-byte chunk follows all the per-layer chunks. After
                                        // it comes a 3-byte end chunk whose last two bytes hold a
                                        // computed offset.
                                        var elseBlockStart = new byte[]
                                                             {
                                                                 20
                                                               , 4
                                                               , 0
                                                             };

                                        txMappingLock.Add(elseBlockStart);

                                        var lenAfter = XBUtils.GetListRangeElementsTotalSize(ref txMappingLock, 0, txMappingLock.Count);
                                        // value = currentSize − (lenAfter + 3). currentSize is the
                                        // 12-byte first chunk, measured before the layer chunks
                                        // were added, and the 3 covers the end chunk itself. If
                                        // lenAfter counts every byte so far, one layer gives 12 +
                                        // 28 + 3 = 43 and value = 12 − 46 = −34. That is stored in
                                        // two's complement as lo 0xDE, hi 0xFF.
                                        var value = currentSize - (lenAfter + 3);
                                        var lo = (byte)(value & 0xff);
                                        var hi = (byte)((value >> 8) & 0xff);

                                        var elseBlockEnd = new byte[]
                                                           {
                                                               6
                                                             , lo
                                                             , hi
                                                           };
                                        txMappingLock.Add(elseBlockEnd);
                                    }
                                }

                                // A single zero byte ends the press sequence whether or not the
                                // release block was added. The chunks are then flattened into one
                                // array.
                                txMappingLock.Add(new byte[1]);
                                var macro = txMappingLock.SelectMany(x => x).ToArray();

                                // A 13-byte release sequence that repeats the lock button index
                                // and ends with a zero.
                                var macroRelease = new byte[]
                                                   {
                                                       31
                                                     , 0
                                                     , 0
                                                     , (byte)(maskcondition2Vgb.VirtualGlobalButtonIndex % 256)
                                                     , (byte)(maskcondition2Vgb.VirtualGlobalButtonIndex / 256)
                                                     , 5
                                                     , 0
                                                     , 91
                                                     , 0
                                                     , 0
                                                     , (byte)(maskcondition2Vgb.VirtualGlobalButtonIndex % 256)
                                                     , (byte)(maskcondition2Vgb.VirtualGlobalButtonIndex / 256)
                                                     , 0
                                                   };

                                // Passed as the flags byte of the lock macro, the same bit 16 used
                                // on the other macros.
                                const byte additionalMappingLockFeatureFlag = 16;


                                // The lock macro triggers on vgbVirtualGamepadIndex with the
                                // custom press and release arrays built above. A failed add
                                // returns false.
                                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex,
                                        ref macro, ref macroRelease, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, vgbVirtualGamepadIndex, 0, 0, 0, 0, 0, 0, 0,
                                        (ushort)RewasdSimulatedGamepadButton.VirtualGlobalAnalogZone, 0, additionalMappingLockFeatureFlag, 0, false, "skip"))
                                {
                                    Tracer.TraceWrite("CompileGamepadBinding: error! TotalMacroSizeError!");
                                    return false;
                                }

                                // save current index of macro to disable this when it is released
                                // we need to do so after macro is in the list
                                if (!isShift)
                                {
                                    // Only the main layer records it. For example, a counter of 40
                                    // after the add stores 39.
                                    currButton.MacroCompilerButtonBinding.LockMappingCounter = (int)macroCounter - 1;
                                }
                            }
                        }
                        else
                        {
                            Tracer.TraceWrite("CompileGamepadBinding: error! macro counter >= REWASD_MAX_MACROS");
                            return false;
                        }
                    }
                }

                // Hardware remap and the three virtual-mapping kinds are emitted here. The rumble
                // kind is handled after the finally block.
                if ((doTakeSinglePress || doTakeDoubleActivator || doTakeTripleActivator))
                {
                    // override controllerProfile: if we have hw remapping applied
                    if (currButton.IsRemaped && !currButton.SingleActivator.AutoMapFlagForCompiler)
                    {
                        if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || licenseData.IsAdvancedMappingFeatureUnlocked)
                        {
                            // Builds the remap press and release into tx and rx. The macro is
                            // added only when the call succeeds and both arrays are non-null, and
                            // it always carries flags byte 16.
                            if (CompileGamepadButtonToVirtualGamepad(ref maskItemConditionsList, currButton.GamepadButtonDescription, currButton.RemapedTo, controllerType, controllerIndex, bindingCollection, licenseData, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons,
                                    controllerAnalogTriggersPresent, out var tx, out var rx))
                            {
                                if (tx != null && rx != null)
                                {
                                    if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref tx, ref rx, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, vgbVirtualGamepadIndex,
                                            0, 0, 0, 0, 0, 0, 0, (ushort)RewasdSimulatedGamepadButton.VirtualGlobalAnalogZone, 0, 16, 0, false, "skip"))
                                    {
                                        Tracer.TraceWrite("CompileGamepadBinding: error! TotalMacroSizeError!");
                                        return false;
                                    }

                                    // save current index of macro to disable this when it is released
                                    // we need to do so after macro is in the list
                                    if (!isShift)
                                    {
                                        // Recorded only for the main layer, as with the lock
                                        // macro.
                                        currButton.MacroCompilerButtonBinding.CompileGamepadButtonToVirtualGamepadCounter = (int)macroCounter - 1;
                                    }
                                }
                            }
                        }
                    }


                    // Second pass: the compile is repeated, this time with the trace tag and
                    // class, and currButton, holding the freshly compiled bytes, is then passed by
                    // ref to AddMacrosToList.
                    if (doTakeSinglePress)
                    {
                        if (currButton.MacroCompilerButtonBinding.CompileActivators
                            (
                                ref controllerProfile
                              , ref maskItemConditionsList
                              , ref controllerTypeEnumList
                              , ref controllerMask
                              , controllerAnalogTriggersPresent
                              , controllerTriggerRumbleMotorPresent
                              , joyconPair
                              , ref isCheatsExist
                              , licenseData
                              , mouseData
                              , keyboardData
                              , maxDeflectionsData
                              , virtualSticks
                              , ref needMacroFeature
                              , ref needRapidFireFeature
                              , ref needAdvancedMappingFeature
                              , isNativeMode
                              , false
                              , currentMask.Count > 0
                              , isDigitalDirectionButton
                              , (byte)modeIndex
                              , traceWriteTag, traceClass)
                            && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                        {
                            if (macroCounter < 2048u)
                            {
                                if (IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTilt))
                                {
                                    // When multi-item masks exist and
                                    // IsMacroStopPressMacroResetAndRet accepts the compiled
                                    // release bytes, those bytes are replaced by a fixed sequence.
                                    // ShortcutPressTimeInMs above 100 selects a 15-byte sequence;
                                    // otherwise only its last four bytes, 20, 20, 0, 4, are used.
                                    if (currentMask.Count > 0)
                                    {
                                        var currentMaskReleaseMacroBytes = currButton.MacroCompilerButtonBinding.CompiledReleaseMacroBytes;
                                        if (currentMaskReleaseMacroBytes?.Length > 0)
                                        {
                                            if (currButton.MacroCompilerButtonBinding.IsMacroStopPressMacroResetAndRet())
                                            {
                                                byte[] allPressGamepadButtonEvent;
                                                if (reWASDCommon.Infrastructure.Constants.ShortcutPressTimeInMs > 100)
                                                {
                                                    allPressGamepadButtonEvent = new byte[]
                                                                                 {
                                                                                     23
                                                                                   , 49
                                                                                   , 170
                                                                                   , 49
                                                                                   , 1
                                                                                   , 0
                                                                                   , 3
                                                                                   , 0
                                                                                   , 20
                                                                                   , 70
                                                                                   , 0
                                                                                   , 20
                                                                                   , 20
                                                                                   , 0
                                                                                   , 4
                                                                                 };
                                                }


                                                else
                                                {
                                                    allPressGamepadButtonEvent = new byte[]
                                                                                 {
                                                                                     20
                                                                                   , 20
                                                                                   , 0
                                                                                   , 4
                                                                                 };
                                                }

                                                currButton.MacroCompilerButtonBinding.ReplaceReleaseMacroBytes(allPressGamepadButtonEvent);
                                            }
                                        }
                                    }

                                    // Same start and end conditions as the jump-to-layer macro.
                                    var start = new[]
                                                {
                                                    vgbVirtualGamepadIndex
                                                  , (ushort)0
                                                  , (ushort)0
                                                  , (ushort)0
                                                };

                                    var end = new ushort[4];

                                    byte controllerMask1 = 0;
                                    // Bit 16 is set when a start, release or rumble kind was taken
                                    // in the first pass. Bit 2 is set for a gyro Y/Z direction
                                    // outside tilt mode, so both together give 18.
                                    if (doTakeDoubleActivator || doTakeTripleActivator || doTakeToggleActivator) controllerMask1 |= 16;
                                    if (currButton.GamepadButton.IsGyroYZDirection() && !isTilt)
                                    {
                                        controllerMask1 |= 2;
                                    }

                                    // Uses the button's FeatureFlags when they are non-zero, and
                                    // 32 otherwise.
                                    var additionalFlag = currButton.FeatureFlags != 0 ? currButton.FeatureFlags : 32u;

                                    // Labelled traceMacro plus "(Activator)". Its boolean options
                                    // are all false, which is the one difference from the start
                                    // activator call below.
                                    if (!AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref currButton, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, start, end,
                                            (ushort)RewasdSimulatedGamepadButton.VirtualGlobalAnalogZone, 0, controllerMask1, additionalFlag, false, false, false, false, false,
                                            traceMacro + "(Activator)"))
                                    {
                                        Tracer.TraceWrite("CompileGamepadBinding: error! TotalMacroSizeError!");
                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                Tracer.TraceWrite("CompileGamepadBinding: error! macro counter >= REWASD_MAX_MACROS");
                                return false;
                            }
                        }
                    }


                    // Start activator second pass. It compiles with empty trace tags but still
                    // labels its macro with traceMacro.
                    if (doTakeDoubleActivator)
                    {
                        if (currButton.MacroCompilerButtonBinding.CompileStartActivator
                            (
                                ref controllerProfile
                              , false
                              , ref maskItemConditionsList
                              , ref controllerTypeEnumList
                              , ref controllerMask
                              , controllerAnalogTriggersPresent
                              , controllerTriggerRumbleMotorPresent
                              , joyconPair
                              , ref isCheatsExist
                              , licenseData
                              , mouseData
                              , keyboardData
                              , maxDeflectionsData
                              , ref virtualSticks
                              , ref needMacroFeature
                              , ref needRapidFireFeature
                              , ref needAdvancedMappingFeature
                              , isNativeMode
                              , false
                              , currentMask.Count > 0
                              , isDigitalDirectionButton
                              , (byte)modeIndex
                              , "", "")
                            && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                        {
                            if (macroCounter < 2048u)
                            {
                                if (IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTilt))
                                {
                                    // Applies the same release substitution as the single-press
                                    // step when multi-item masks exist.
                                    if (currentMask.Count > 0)
                                    {
                                        var currentMaskReleaseMacroBytes = currButton.MacroCompilerButtonBinding.CompiledReleaseMacroBytes;
                                        if (currentMaskReleaseMacroBytes?.Length > 0)
                                        {
                                            if (currButton.MacroCompilerButtonBinding.IsMacroStopPressMacroResetAndRet())
                                            {
                                                byte[] allPressGamepadButtonEvent;
                                                if (reWASDCommon.Infrastructure.Constants.ShortcutPressTimeInMs > 100)
                                                {
                                                    allPressGamepadButtonEvent = new byte[]
                                                                                 {
                                                                                     23
                                                                                   , 49
                                                                                   , 170
                                                                                   , 49
                                                                                   , 1
                                                                                   , 0
                                                                                   , 3
                                                                                   , 0
                                                                                   , 20
                                                                                   , 70
                                                                                   , 0
                                                                                   , 20
                                                                                   , 20
                                                                                   , 0
                                                                                   , 4
                                                                                 };
                                                }


                                                else
                                                {
                                                    allPressGamepadButtonEvent = new byte[]
                                                                                 {
                                                                                     20
                                                                                   , 20
                                                                                   , 0
                                                                                   , 4
                                                                                 };
                                                }

                                                currButton.MacroCompilerButtonBinding.ReplaceReleaseMacroBytes(allPressGamepadButtonEvent);
                                            }
                                        }
                                    }

                                    var start = new[]
                                                {
                                                    vgbVirtualGamepadIndex
                                                  , (ushort)0
                                                  , (ushort)0
                                                  , (ushort)0
                                                };
                                    var end = new ushort[4];

                                    byte controllerMask2 = 0;
                                    // Bit 16 is set only when a release or rumble kind follows. No
                                    // gyro bit is added for this kind.
                                    if (doTakeTripleActivator || doTakeToggleActivator) controllerMask2 |= 16;

                                    var additionalFlag = currButton.FeatureFlags != 0 ? currButton.FeatureFlags : 32u;

                                    // Same arguments as the single-press add, except that the
                                    // fourth boolean option is true.
                                    if (!AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref currButton, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, start, end,
                                            (ushort)RewasdSimulatedGamepadButton.VirtualGlobalAnalogZone, 0, controllerMask2, additionalFlag, false, false, false, true, false, traceMacro + "(Activator)"))
                                    {
                                        Tracer.TraceWrite("CompileGamepadBinding: error! TotalMacroSizeError!");
                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                Tracer.TraceWrite("CompileGamepadBinding: error! macro counter >= REWASD_MAX_MACROS");
                                return false;
                            }
                        }
                    }


                    if (doTakeTripleActivator)
                    {
                        // Release activator second pass. Its macro is added as a custom entry
                        // rather than through AddMacrosToList.
                        if (currButton.MacroCompilerButtonBinding.CompileReleaseActivator
                            (
                                ref controllerProfile
                              , false
                              , ref maskItemConditionsList
                              , ref controllerTypeEnumList
                              , ref controllerMask
                              , controllerAnalogTriggersPresent
                              , controllerTriggerRumbleMotorPresent
                              , joyconPair
                              , ref isCheatsExist
                              , licenseData
                              , mouseData
                              , keyboardData
                              , maxDeflectionsData
                              , ref virtualSticks
                              , ref needMacroFeature
                              , ref needRapidFireFeature
                              , ref needAdvancedMappingFeature
                              , isNativeMode
                              , false
                              , currentMask.Count > 0
                              , isDigitalDirectionButton
                              , (byte)modeIndex
                              , "", "")
                            && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                        {
                            if (macroCounter < 2048u)
                            {
                                if (IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTilt))
                                {
                                    byte controllerMask3 = 0;
                                    if (doTakeToggleActivator) controllerMask3 |= 16;

                                    var additionalFlag = currButton.FeatureFlags != 0 ? currButton.FeatureFlags : 32u;

                                    // The press position holds one zero byte, and the compiled
                                    // press bytes are placed in the release position of the entry.
                                    var tx = new byte[1];
                                    var rx = currButton.MacroCompilerButtonBinding.CompiledPressMacroBytes;
                                    if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref tx, ref rx, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, vgbVirtualGamepadIndex,
                                            0, 0, 0, 0, 0, 0, 0,
                                            (ushort)RewasdSimulatedGamepadButton.VirtualGlobalAnalogZone, 0, controllerMask3, additionalFlag, false, traceMacro + "(Activator)"))
                                    {
                                        Tracer.TraceWrite("CompileGamepadBinding: error! TotalMacroSizeError!");
                                        return false;
                                    }

                                    // save current index of macro to disable this when it is released
                                    // we need to do so after macro is in the list
                                    if (!isShift)
                                    {
                                        // Recorded only for the main layer, after the add has
                                        // advanced the counter.
                                        currButton.MacroCompilerButtonBinding.MacroCounterReleaseActivator = (int)macroCounter - 1;
                                    }
                                }
                            }
                            else
                            {
                                Tracer.TraceWrite("CompileGamepadBinding: error! macro counter >= REWASD_MAX_MACROS");
                                return false;
                            }
                        }
                    }
                }


                }
                finally
                {
                // Runs after every exit from the try, including the early false returns, so the
                // activator never keeps the temporary scan code.
                if (autoMapAddedToGamepad)
                {
                    // we did it after CompileActivators, because it needs mapped BUTTON
                    currButton.SingleActivator.MappedKey = !isDoNotInheritApplied ? KeyScanCodeV2.NoMap : KeyScanCodeV2.NoInheritance;
                }
                }


                // The rumble entry is added last, after MappedKey is restored. Its flags byte is
                // 0, and the first boolean option is true.
                if (doTakeToggleActivator)
                {
                    if (currButton.MacroCompilerButtonBinding.CompileZeroRumble
                        (
                            ref controllerProfile
                          , ref maskItemConditionsList
                          , ref controllerTypeEnumList
                          , ref controllerMask
                          , controllerTriggerRumbleMotorPresent
                          , virtualSticks
                          , ref needMacroFeature
                          , ref needRapidFireFeature
                          , ref needAdvancedMappingFeature
                          , licenseData.IsTurboFeatureUnlocked
                          , licenseData.IsToggleFeatureUnlocked
                          , isDigitalDirectionButton
                          , (byte)modeIndex
                          , "", "")
                        && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                    {
                        if (macroCounter < 2048u)
                        {
                            if (IsGamepadButtonValid(currButton.GamepadButton, controllerType, isTilt))
                            {
                                var start = new[]
                                            {
                                                vgbVirtualGamepadIndex
                                              , (ushort)0
                                              , (ushort)0
                                              , (ushort)0
                                            };
                                var end = new ushort[4];

                                byte controllerMask1 = 0;

                                // Labelled "skip" like the jump-to-layer macro. A failure returns
                                // false even though every earlier macro for this button is already
                                // in the list.
                                if (!AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref currButton, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, start, end,
                                        (ushort)RewasdSimulatedGamepadButton.VirtualGlobalAnalogZone, 0, controllerMask1, 0, true, false, false, false, false, "skip"))
                                {
                                    Tracer.TraceWrite("CompileGamepadBinding: error! TotalMacroSizeError!");
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            Tracer.TraceWrite("CompileGamepadBinding: error! macro counter >= REWASD_MAX_MACROS");
                            return false;
                        }
                    }
                }
            }

            // Reached when a valid button's steps all succeeded, and also for an invalid button
            // where nothing was compiled.
            return true;
        }
    }
}
