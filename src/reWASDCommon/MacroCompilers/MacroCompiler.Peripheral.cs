/*
 * Turns the keyboard, mouse, consumer and system bindings of one device collection into macros in
 * the controller profile, first for the main layer (CompilePeripheral) and then for each shift
 * layer (CompilePeripheralShift). Both walk the devices in order, give each a controller index,
 * pick the device's virtually mapped keys with GetPeripheralBindings and compile each key with
 * CompilePeripheralBinding. A mouse also sends its wheel notches through the gamepad binding
 * compiler and its movement through CompileMouseToVirtualStick. The shift pass reads the macro
 * counters the main pass left on each binding to copy main-layer macros into keys it leaves alone,
 * so the main pass must run first. The macro counter, virtual button allocator, slot macro list,
 * size error and need flags are shared through ref parameters and carry over from call to call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Compiles the main layer (modeIndex 0) of the keyboard, mouse, consumer and system devices
        /// of one collection: a keyboard or mouse group, or the built-in keypad or mouse of a gamepad,
        /// which the caller hands over as a one-entry collection together with the gamepad's
        /// bindings. Each entry takes its own controller index counted from controllerIndex, the way
        /// ConfigDataAnalyzer.CompilePeripheralsVirtualGlobalButtons counts them; that step has
        /// already written the devices' hardware unmaps into remap and compiled their virtual button
        /// managers. Here every virtually mapped key or button of the device's category is compiled
        /// into macros (CompilePeripheralBinding), a mouse also gets its wheel bindings and its
        /// movement bound to a virtual stick, and every layer's remap of the device is handed to its
        /// controller info. The need*Feature flags are only ever set, never cleared. Returns false as
        /// soon as a macro cannot be added; what was added before stays.
        /// </summary>
        private static bool CompilePeripheral(ref ControllerProfileInfoCollection[] controllerInfos, byte controllerIndex, byte keyboardIndex, byte mouseIndex,
            ControllerProfileInfoCollection controllerInfoCollection, ref JALRALIA_KERNEL_REMAP[,] remap, ref REWASD_CONTROLLER_PROFILE controllerProfile,
            MainXBBindingCollection bindingCollection, ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons,
            ConfigDataAnalyzer configDataAnalyzer, ref uint macroCounter, int modeIndex,
            ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref bool needMobileControllerFeature, ref bool needRadialMenuFeature,
            ref string needFeatureAdditionalInfo, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref bool isCheatsExist,
            LicenseData licenseData, ref MacroInfo macroInfo, string traceWriteTag)
        {
            // Counts up from controllerIndex once per entry, skipped or compiled: with
            // controllerIndex 3 and entries keyboard, gamepad, mouse, the keyboard gets 3, the
            // gamepad uses up 4 and the mouse gets 5.
            byte currentControllerIndex = controllerIndex;

            foreach (ControllerProfileInfo controllerProfileInfo in controllerInfoCollection.ControllerProfileInfos)
            {
                ControllerTypeEnum controllerType = controllerProfileInfo.ControllerType;
                // Null only for a type that is not a peripheral. A peripheral with no virtually
                // mapped keys gets an empty list and still goes on to the wheel, the stick and
                // SetRemap below.
                List<XBBinding> peripheralBindings = GetPeripheralBindings(bindingCollection, controllerProfileInfo);
                // Entries of other types still take an index, so each index stays matched to its
                // position in ControllerProfileInfos.
                if (peripheralBindings == null)
                {
                    currentControllerIndex++;
                    continue;
                }
                // The remap array has 15 controller entries.
                if (currentControllerIndex >= 15)
                {
                    // Break rather than continue: the index only grows, so every later entry would
                    // be 15 or more as well. A non-peripheral entry is counted before this test,
                    // so it never triggers the break.
                    break;
                }

                // Tracing runs only when a tag is given; an empty or null tag writes nothing.
                if (!string.IsNullOrEmpty(traceWriteTag))
                {
                    Tracer.TraceWriteTag(traceWriteTag, $"ControllerIndex: {currentControllerIndex}");
                    Tracer.TraceWriteTag(traceWriteTag, $"ControllerType: \"{controllerType.GetDescription()}\"");
                    Tracer.TraceWriteTag(traceWriteTag, $"Id: 0x{controllerProfileInfo.Id:X} / {controllerProfileInfo.Id}");
                }

                // The family index goes into the key's own mask condition. System and consumer
                // devices count as keyboards here and take keyboardIndex.
                byte controllerFamilyIndex = IsPeripheralMouse(controllerType) ? mouseIndex : keyboardIndex;
                foreach (XBBinding xbBinding in peripheralBindings)
                {
                    // As in CompileGamepad: checked only while the turbo licence is locked and the
                    // flag is still clear, and a toggle counts as rapid fire too.
                    if (!licenseData.IsTurboFeatureUnlocked && !needRapidFireFeature)
                    {
                        // This runs before the engine-licence test, so a key that is skipped below
                        // can still set needRapidFireFeature.
                        if (xbBinding.IsAnyCompilerTurboFlagPresent || xbBinding.IsAnyCompilerToggleFlagPresent)
                        {
                            needRapidFireFeature = true;
                        }
                    }
                    // An engine keyboard without the mobile-controller licence compiles nothing; the
                    // device is named in the additional info once.
                    if (!licenseData.IsMobileControllerFeatureUnlocked && controllerType.IsAnyEngineController())
                    {
                        needMobileControllerFeature = true;
                        AddPeripheralFeatureAdditionalInfo(ref needFeatureAdditionalInfo, controllerType);
                        // AddPeripheralFeatureAdditionalInfo runs once per binding, but it removes
                        // duplicates, so the device is named only once.
                        continue;
                    }
                    // Returns true for a key it passes over (one that is not a valid peripheral
                    // code), so only the macro limit or a macro that does not fit ends the whole
                    // pass here.
                    if (!CompilePeripheralBinding(xbBinding, currentControllerIndex, controllerProfileInfo, controllerFamilyIndex, ref controllerProfile, bindingCollection, configDataAnalyzer,
                        ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref macroCounter, modeIndex, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature,
                        ref needRadialMenuFeature, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isCheatsExist, licenseData, traceWriteTag))
                    {
                        Tracer.TraceWrite("CompilePeripheral: error! CompilePeripheralBinding return false");
                        return false;
                    }
                    // Runs after every successful call, even when the binding emitted no macro.
                    XBUtils.PopulateMacroInfo(ref macroInfo, xbBinding);
                }

                // The wheel and the movement are compiled after all keys, so their macros come
                // after the keys' macros in the table.
                if (IsPeripheralMouse(controllerType))
                {
                    // Only the wheel's up and down notches have a virtual button manager
                    // (CompileMouseVirtualGlobalButtonManager), so only they are compiled. They are
                    // analog virtual buttons and go through the gamepad binding compiler.
                    foreach (GamepadButton wheelButton in new[] { GamepadButton.BTN_MOUSE_SCROLL_UP, GamepadButton.BTN_MOUSE_SCROLL_DOWN })
                    {
                        // Read from the main collection; a notch with no binding or no virtual
                        // mapping adds nothing.
                        XBBinding wheelBinding = bindingCollection.TryGetValue(wheelButton);
                        if (wheelBinding == null || !wheelBinding.IsAnyActivatorVirtualMappingPresent)
                        {
                            continue;
                        }
                        if (!licenseData.IsTurboFeatureUnlocked && !needRapidFireFeature)
                        {
                            if (wheelBinding.IsAnyCompilerTurboFlagPresent || wheelBinding.IsAnyCompilerToggleFlagPresent)
                            {
                                needRapidFireFeature = true;
                            }
                        }
                        // The notch uses the same controller index, Id and type as the device's
                        // keys, so its macros carry the same controller mask.
                        if (!CompileGamepadBinding(wheelBinding, currentControllerIndex, controllerProfileInfo.Id, controllerType, ref controllerProfile, bindingCollection, configDataAnalyzer,
                            ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref macroCounter, modeIndex, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature,
                            ref needRadialMenuFeature, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isCheatsExist, licenseData, false, false, false, traceWriteTag))
                        {
                            Tracer.TraceWrite("CompilePeripheral: error! CompileGamepadBinding return false");
                            return false;
                        }
                        XBUtils.PopulateMacroInfo(ref macroInfo, wheelBinding);
                    }

                    // The main layer's group only; CompilePeripheralShift decides for itself
                    // whether a shift layer reuses it.
                    MouseDirectionalGroup mouseDirectionalGroup = bindingCollection.MouseDirectionalGroup;
                    if (mouseDirectionalGroup.IsBoundToVirtualLeftStick || mouseDirectionalGroup.IsBoundToVirtualRightStick)
                    {
                        JALRALIA_GAMEPAD_STICK_DEFLECTION deflectionMapping = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                        // PrepareDirectionalGroupDeflection fills the blank deflection and returns
                        // the point list that the stick macro reads; it may also set
                        // needAdvancedMappingFeature.
                        List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionList = PrepareDirectionalGroupDeflection(controllerType, mouseDirectionalGroup, ref deflectionMapping, licenseData, ref needAdvancedMappingFeature, false);
                        // modeIndex is passed as the layer, so the macro is triggered by the
                        // mouse's analog virtual button of this layer.
                        if (!CompileMouseToVirtualStick(configDataAnalyzer, currentControllerIndex, controllerType, ref controllerProfile, mouseDirectionalGroup, bindingCollection.VirtualDeviceSettings,
                            ref deflectionList, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, modeIndex, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, traceWriteTag))
                        {
                            Tracer.TraceWrite("CompilePeripheral: error! CompileMouseToVirtualStick return false");
                            return false;
                        }
                    }
                }

                // As for a gamepad, the main layer hands every layer's remap to the controller
                // info; each shift pass then refreshes its own layer.
                ControllerInfo controllerInfo = configDataAnalyzer.GetControllerInfo(ref controllerInfos, currentControllerIndex, controllerProfileInfo.Id, controllerType, 0, keyboardIndex, mouseIndex);
                // Each layer column of this device's remap row goes to the controller info, which
                // assumes remap has at least LayerTotal columns.
                for (int layer = 0; layer < configDataAnalyzer.LayerTotal; layer++)
                {
                    // The index is a valid remap row here because the loop broke earlier for any
                    // index of 15 or more.
                    controllerInfo.SetRemap(remap[currentControllerIndex, layer], (LayerType)layer, controllerType);
                }

                // Only reached after a device was compiled; skipped entries were counted above.
                currentControllerIndex++;
            }

            // Also true for an empty collection or after the break at index 15.
            return true;
        }

        /// <summary>
        /// The shift layer shiftIndex + 1 of the same devices as CompilePeripheral (which must have
        /// compiled the main layer first). A key with a mapping of its own in the shift layer is
        /// compiled for that layer. A key the shift layer leaves alone (no mapping, not unmapped, no
        /// do-not-inherit) inherits the main layer: the macros the main layer compiled for it are
        /// copied and retriggered by the key's virtual button of this layer, as ReCompileGamepadShift
        /// does for gamepad buttons. The mouse wheel and the mouse movement bound to a virtual stick
        /// follow the same rule. The layer's remap of each device is handed to its controller info.
        /// Returns false as soon as a macro cannot be added.
        /// </summary>
        private static bool CompilePeripheralShift(ref ControllerProfileInfoCollection[] controllerInfos, byte controllerIndex, byte keyboardIndex, byte mouseIndex,
            ControllerProfileInfoCollection controllerInfoCollection, ref JALRALIA_KERNEL_REMAP[,] remap, ref REWASD_CONTROLLER_PROFILE controllerProfile,
            MainXBBindingCollection bindingCollection, ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons,
            ConfigDataAnalyzer configDataAnalyzer, ref uint macroCounter, int shiftIndex,
            ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref bool needMobileControllerFeature, ref bool needRadialMenuFeature,
            ref string needFeatureAdditionalInfo, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref bool isCheatsExist,
            LicenseData licenseData, ref MacroInfo macroInfo, string traceWriteTag)
        {
            // The shift collection index is zero-based and the layer is one-based: shiftIndex 0 is
            // layer 1, which is the mode index given to CompilePeripheralBinding and the remap
            // column written below.
            int layer = shiftIndex + 1;
            ShiftXBBindingCollection shiftBindingCollection = bindingCollection.ShiftXBBindingCollections[shiftIndex];
            byte currentControllerIndex = controllerIndex;

            foreach (ControllerProfileInfo controllerProfileInfo in controllerInfoCollection.ControllerProfileInfos)
            {
                ControllerTypeEnum controllerType = controllerProfileInfo.ControllerType;
                // Only keys with a virtual mapping of their own in this shift layer; inherited
                // keys are handled in the region below.
                List<XBBinding> shiftBindings = GetPeripheralBindings(shiftBindingCollection, controllerProfileInfo);
                if (shiftBindings == null)
                {
                    currentControllerIndex++;
                    continue;
                }
                if (currentControllerIndex >= 15)
                {
                    break;
                }
                // One bit per controller index: index 3 gives 0x0008. The break above keeps the
                // shift below 15, so the mask fits in 16 bits.
                ushort controllerMask = (ushort)(1 << currentControllerIndex);

                if (!string.IsNullOrEmpty(traceWriteTag))
                {
                    Tracer.TraceWriteTag(traceWriteTag, $"ControllerIndex: {currentControllerIndex}");
                    Tracer.TraceWriteTag(traceWriteTag, $"ControllerType: \"{controllerType.GetDescription()}\"");
                    Tracer.TraceWriteTag(traceWriteTag, $"Id: 0x{controllerProfileInfo.Id:X} / {controllerProfileInfo.Id}");
                }

                // Licence and type do not change within one device, so this is worked out once and
                // used both to skip the layer's own keys and to skip inheriting.
                bool isEngineLocked = !licenseData.IsMobileControllerFeatureUnlocked && controllerType.IsAnyEngineController();
                byte controllerFamilyIndex = IsPeripheralMouse(controllerType) ? mouseIndex : keyboardIndex;
                foreach (XBBinding xbBinding in shiftBindings)
                {
                    if (!licenseData.IsTurboFeatureUnlocked && !needRapidFireFeature)
                    {
                        if (xbBinding.IsAnyCompilerTurboFlagPresent || xbBinding.IsAnyCompilerToggleFlagPresent)
                        {
                            needRapidFireFeature = true;
                        }
                    }
                    // Same skip as in the main pass; the rapid-fire check above has already run
                    // for this binding.
                    if (isEngineLocked)
                    {
                        needMobileControllerFeature = true;
                        AddPeripheralFeatureAdditionalInfo(ref needFeatureAdditionalInfo, controllerType);
                        continue;
                    }
                    // The layer number is passed as the mode index, so CompilePeripheralBinding
                    // takes its shift branch and reads this layer's masks and virtual device
                    // settings.
                    if (!CompilePeripheralBinding(xbBinding, currentControllerIndex, controllerProfileInfo, controllerFamilyIndex, ref controllerProfile, bindingCollection, configDataAnalyzer,
                        ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref macroCounter, layer, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature,
                        ref needRadialMenuFeature, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isCheatsExist, licenseData, traceWriteTag))
                    {
                        Tracer.TraceWrite("CompilePeripheralShift: error! CompilePeripheralBinding return false");
                        return false;
                    }
                    XBUtils.PopulateMacroInfo(ref macroInfo, xbBinding);
                }

                #region Inherit from Main
                // An engine keyboard that compiled nothing in the main layer has nothing to inherit.
                foreach (XBBinding mainBinding in isEngineLocked ? new List<XBBinding>() : GetPeripheralBindings(bindingCollection, controllerProfileInfo))
                {
                    // The shift binding of the same key is matched with Equals on the scan code;
                    // the first match wins.
                    XBBinding shiftBinding = shiftBindingCollection.ControllerBindings.FirstOrDefault(x => x.XBBinding != null && Equals(x.XBBinding.KeyScanCode, mainBinding.KeyScanCode))?.XBBinding;
                    // A key the shift layer maps, remaps, unmaps or marks as not inheriting keeps
                    // its own behaviour and copies nothing.
                    if (shiftBinding != null && (shiftBinding.IsAnyActivatorVirtualMappingPresent || shiftBinding.IsRemapedOrUnmapped || shiftBinding.IsDoNotInheritPresent))
                    {
                        continue;
                    }

                    MacroCompilerButtonBinding mainCompiler = mainBinding.MacroCompilerButtonBinding;
                    // -1 means the main pass left no macro in that slot; the lock counter is left
                    // out, so a lock macro alone is never inherited.
                    bool isMainMacroPresent = mainCompiler.MacroCounter != -1 || mainCompiler.MacroCounterStartActivator != -1 || mainCompiler.MacroCounterReleaseActivator != -1;
                    bool isMainMappingPresent = mainBinding.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer || mainBinding.SingleActivator.IsRumble;
                    // Copies only when the main key had a mapping other than a jump-to-layer (or a
                    // rumble) and left either a macro or a zero-rumble macro: a mapped key whose
                    // counters are all -1 inherits nothing.
                    if (!isMainMappingPresent || (!isMainMacroPresent && mainCompiler.ZeroRumbleCounter == -1))
                    {
                        continue;
                    }

                    // The retrigger is the key's virtual button of this layer plus one, with the top
                    // bit set; the other three retriggers and all stop masks stay 0.
                    ushort macroRetrigger = (ushort)(new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask,
                        new AssociatedControllerButtonCompiler(mainBinding.KeyScanCode), GetMappingsLayer((byte)layer), true)).GetVirtualGlobalButtonIndex() + 1 | 0x8000);
                    // Only the first retrigger slot is used; the copied macros get no stop
                    // retrigger.
                    ushort[] macroRetriggers = new ushort[] { macroRetrigger, 0, 0, 0 };
                    ushort[] emptyForStopRetriggers = new ushort[4];

                    // Copies in the order lock, press, start, release; each copy takes the next
                    // macro counter.
                    if (isMainMacroPresent)
                    {
                        if (mainCompiler.LockMappingCounter != -1)
                        {
                            CopyMainMacrosToShift(ref controllerProfile, ref macroCounter, mainCompiler.LockMappingCounter, macroRetriggers, emptyForStopRetriggers);
                        }
                        if (mainCompiler.MacroCounter != -1)
                        {
                            CopyMainMacrosToShift(ref controllerProfile, ref macroCounter, mainCompiler.MacroCounter, macroRetriggers, emptyForStopRetriggers);
                        }
                        if (mainCompiler.MacroCounterStartActivator != -1)
                        {
                            CopyMainMacrosToShift(ref controllerProfile, ref macroCounter, mainCompiler.MacroCounterStartActivator, macroRetriggers, emptyForStopRetriggers);
                        }
                        if (mainCompiler.MacroCounterReleaseActivator != -1)
                        {
                            CopyMainMacrosToShift(ref controllerProfile, ref macroCounter, mainCompiler.MacroCounterReleaseActivator, macroRetriggers, emptyForStopRetriggers);
                        }
                    }
                    // Zero rumble is copied even when no other macro exists, which the check above
                    // allows.
                    if (mainCompiler.ZeroRumbleCounter != -1)
                    {
                        CopyMainMacrosToShift(ref controllerProfile, ref macroCounter, mainCompiler.ZeroRumbleCounter, macroRetriggers, emptyForStopRetriggers);
                    }
                }
                #endregion

                if (IsPeripheralMouse(controllerType))
                {
                    foreach (GamepadButton wheelButton in new[] { GamepadButton.BTN_MOUSE_SCROLL_UP, GamepadButton.BTN_MOUSE_SCROLL_DOWN })
                    {
                        // This notch's binding in the shift layer, not the main one.
                        XBBinding wheelBinding = shiftBindingCollection.TryGetValue(wheelButton);
                        // A binding that has neither its own virtual mapping nor a remap or unmap
                        // drops through to the inheriting path below, just like a missing one.
                        if (wheelBinding != null && (wheelBinding.IsAnyActivatorVirtualMappingPresent || wheelBinding.IsRemapedOrUnmapped))
                        {
                            // Reached only for a remap or unmap without a virtual mapping.
                            if (!wheelBinding.IsAnyActivatorVirtualMappingPresent)
                            {
                                // Unmapped or remapped in this layer: nothing to compile and nothing inherited.
                                continue;
                            }
                            if (!licenseData.IsTurboFeatureUnlocked && !needRapidFireFeature)
                            {
                                if (wheelBinding.IsAnyCompilerTurboFlagPresent || wheelBinding.IsAnyCompilerToggleFlagPresent)
                                {
                                    needRapidFireFeature = true;
                                }
                            }
                            if (!CompileGamepadBinding(wheelBinding, currentControllerIndex, controllerProfileInfo.Id, controllerType, ref controllerProfile, bindingCollection, configDataAnalyzer,
                                ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref macroCounter, layer, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature,
                                ref needRadialMenuFeature, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isCheatsExist, licenseData, false, false, false, traceWriteTag))
                            {
                                Tracer.TraceWrite("CompilePeripheralShift: error! CompileGamepadBinding return false");
                                return false;
                            }
                            XBUtils.PopulateMacroInfo(ref macroInfo, wheelBinding);
                            // Skips the inheriting path, because this layer's own mapping replaces
                            // the main one.
                            continue;
                        }

                        // Inherited wheel notch: the main binding must have compiled a macro, as in
                        // CompileGamepadShift. A layer without a binding of its own for the notch
                        // gets a blank one to compare with.
                        XBBinding mainWheelBinding = bindingCollection.TryGetValue(wheelButton);
                        // No main binding for the notch means there is nothing to inherit.
                        if (mainWheelBinding == null)
                        {
                            continue;
                        }
                        // The same test as for keys: a mapping other than a jump-to-layer (or a
                        // rumble), plus either a press, start or release macro or a zero-rumble
                        // macro.
                        if (((mainWheelBinding.MacroCompilerButtonBinding.MacroCounter != -1 ||
                              mainWheelBinding.MacroCompilerButtonBinding.MacroCounterStartActivator != -1 ||
                              mainWheelBinding.MacroCompilerButtonBinding.MacroCounterReleaseActivator != -1) &&
                             (mainWheelBinding.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer || mainWheelBinding.SingleActivator.IsRumble))
                            || mainWheelBinding.MacroCompilerButtonBinding.ZeroRumbleCounter != -1 && (mainWheelBinding.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer || mainWheelBinding.SingleActivator.IsRumble))
                        {
                            XBBinding shiftWheelBinding = wheelBinding ?? new XBBinding(shiftBindingCollection, wheelButton);
                            bool isRecompiled = false;
                            // Unlike the calls above, this one takes shiftIndex, not the layer
                            // number.
                            if (!ReCompileGamepadShift(ref shiftWheelBinding, ref mainWheelBinding, ref isRecompiled, currentControllerIndex, controllerProfileInfo.Id, controllerType, ref controllerProfile,
                                bindingCollection, configDataAnalyzer, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref macroCounter, shiftIndex,
                                ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature,
                                ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isCheatsExist, licenseData, false, false, false, traceWriteTag))
                            {
                                Tracer.TraceWrite("CompilePeripheralShift: error! ReCompileGamepadShift return false");
                                return false;
                            }
                        }
                    }

                    // The shift layer's own virtual stick binding of the mouse wins. Otherwise the
                    // main layer's is compiled again for this layer, unless the shift layer maps a
                    // direction of its own or unmaps the movement.
                    MouseDirectionalGroup shiftMouseDirectionalGroup = shiftBindingCollection.MouseDirectionalGroup;
                    MouseDirectionalGroup mainMouseDirectionalGroup = bindingCollection.MouseDirectionalGroup;
                    // Null means neither case below applies and no stick macro is built for this
                    // layer.
                    MouseDirectionalGroup compiledMouseDirectionalGroup = null;
                    JALRALIA_GAMEPAD_STICK_DEFLECTION deflectionMapping = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                    List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionList = null;
                    if (shiftMouseDirectionalGroup.IsBoundToVirtualLeftStick || shiftMouseDirectionalGroup.IsBoundToVirtualRightStick)
                    {
                        compiledMouseDirectionalGroup = shiftMouseDirectionalGroup;
                        // The two calls differ only in their last argument, false for the layer's
                        // own group and true for the inherited main group.
                        deflectionList = PrepareDirectionalGroupDeflectionShift(controllerType, shiftMouseDirectionalGroup, mainMouseDirectionalGroup, ref deflectionMapping, licenseData, ref needAdvancedMappingFeature, false, false, false);
                    }
                    else if ((mainMouseDirectionalGroup.IsBoundToVirtualLeftStick || mainMouseDirectionalGroup.IsBoundToVirtualRightStick) &&
                             !shiftMouseDirectionalGroup.IsAnyDirectionVirtualMappingPresent && !shiftMouseDirectionalGroup.IsUnmapped)
                    {
                        compiledMouseDirectionalGroup = mainMouseDirectionalGroup;
                        deflectionList = PrepareDirectionalGroupDeflectionShift(controllerType, shiftMouseDirectionalGroup, mainMouseDirectionalGroup, ref deflectionMapping, licenseData, ref needAdvancedMappingFeature, false, false, true);
                    }
                    // Short-circuit: the stick compiler runs only when a group was chosen. The
                    // shift layer's virtual device settings are used even for an inherited group,
                    // so the layer's stick limits apply.
                    if (compiledMouseDirectionalGroup != null &&
                        !CompileMouseToVirtualStick(configDataAnalyzer, currentControllerIndex, controllerType, ref controllerProfile, compiledMouseDirectionalGroup, shiftBindingCollection.VirtualDeviceSettings,
                            ref deflectionList, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, layer, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, traceWriteTag))
                    {
                        Tracer.TraceWrite("CompilePeripheralShift: error! CompileMouseToVirtualStick return false");
                        return false;
                    }
                }

                // Unlike the main pass, only this layer's remap column is handed over; the main
                // pass already set the others.
                ControllerInfo controllerInfo = configDataAnalyzer.GetControllerInfo(ref controllerInfos, currentControllerIndex, controllerProfileInfo.Id, controllerType, 0, keyboardIndex, mouseIndex);
                controllerInfo.SetRemap(remap[currentControllerIndex, layer], (LayerType)layer, controllerType);

                // Matched with the count in CompilePeripheral, so a device gets the same index in
                // every layer.
                currentControllerIndex++;
            }

            // Also true when the break at index 15 stopped the loop.
            return true;
        }

        /// <summary>
        /// The virtually mapped keys of the layer that the device reads, by device type as the
        /// analyzer picks them: standard keys for a keyboard (every keyboard category for a PS/2
        /// keyboard, which also sends the system and consumer keys), system keys, consumer keys, or
        /// the mouse buttons. Null for a type that is not a keyboard, mouse, consumer or system
        /// device.
        /// </summary>
        private static List<XBBinding> GetPeripheralBindings(BaseXBBindingCollection layerBindingCollection, ControllerProfileInfo controllerProfileInfo)
        {
            // The predicate picks which key category this device reads; the filter below applies
            // it.
            Func<KeyScanCodeV2, bool> isCategory;
            switch (controllerProfileInfo.ControllerType)
            {
                case ControllerTypeEnum.Keyboard:
                case ControllerTypeEnum.EngineController_Keyboard:
                case ControllerTypeEnum.EmulatedController_Keyboard:
                    // Engine and emulated keyboards follow the same PS/2 rule as plain keyboards.
                    isCategory = controllerProfileInfo.IsPS2 ? (x => x.IsCategoryAllKeyboardTypes) : (x => x.IsCategoryKeyboardStandart);
                    break;
                case ControllerTypeEnum.System:
                    isCategory = x => x.IsCategoryKeyboardSystem;
                    break;
                case ControllerTypeEnum.Consumer:
                    isCategory = x => x.IsCategoryKeyboardConsumer;
                    break;
                case ControllerTypeEnum.Mouse:
                case ControllerTypeEnum.EmulatedController_Mouse:
                    // Both mouse types read only the digital mouse buttons.
                    isCategory = x => x.IsCategoryMouseDigital;
                    break;
                default:
                    // Gamepads and every other type end up here; the callers treat null as "not a
                    // peripheral" and skip the entry.
                    return null;
            }

            // Keeps the order of ControllerBindings and can be empty. A key needs a binding, a
            // valid scan code, the right category and at least one virtual mapping.
            return layerBindingCollection.ControllerBindings
                .Where(x => x.XBBinding != null && KeyScanCodeV2.IsValid(x.XBBinding.KeyScanCode) && isCategory(x.XBBinding.KeyScanCode) && x.XBBinding.IsAnyActivatorVirtualMappingPresent)
                .Select(x => x.XBBinding).ToList();
        }

        /// <summary>
        /// Only plain and emulated mice count; engine devices and keyboards do not.
        /// </summary>
        private static bool IsPeripheralMouse(ControllerTypeEnum controllerType)
        {
            return controllerType == ControllerTypeEnum.Mouse || controllerType == ControllerTypeEnum.EmulatedController_Mouse;
        }

        /// <summary>
        /// Names the device that needs a feature in the additional info, once, separated by ", ".
        /// </summary>
        private static void AddPeripheralFeatureAdditionalInfo(ref string needFeatureAdditionalInfo, ControllerTypeEnum controllerType)
        {
            // Example: empty info and description A gives "A"; then B gives "A, B"; A again leaves
            // it unchanged.
            string description = controllerType.GetDescription();
            if (string.IsNullOrEmpty(needFeatureAdditionalInfo))
            {
                needFeatureAdditionalInfo = description;
            }
            else if (!needFeatureAdditionalInfo.Contains(description))
            {
                // Contains is a substring test, so a description that is already part of the text
                // is not added.
                needFeatureAdditionalInfo += ", " + description;
            }
        }

        /// <summary>
        /// Compiles every activator of one keyboard key or mouse button for one device and one layer
        /// (modeIndex 0 is the main layer, n is shift n), as CompileGamepadBinding does for a
        /// gamepad button: the key's digital virtual button of the layer triggers the macros, which
        /// are added in the order jump-to-layer, mapping lock, press, start, release, zero rumble.
        /// A peripheral key has no hardware remap to a gamepad control; its unmapping lives in the
        /// kernel remap. Returns false only when the counter reaches 2048 or a macro does not fit.
        /// </summary>
        private static bool CompilePeripheralBinding(XBBinding currButton, byte controllerIndex, ControllerProfileInfo controllerProfileInfo, byte controllerFamilyIndex,
            ref REWASD_CONTROLLER_PROFILE controllerProfile, MainXBBindingCollection bindingCollection, ConfigDataAnalyzer configDataAnalyzer,
            ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons, ref uint macroCounter, int modeIndex,
            ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref bool needRadialMenuFeature,
            ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref bool isCheatsExist, LicenseData licenseData, string traceWriteTag)
        {
            bool isShift = modeIndex > 0;
            // The shift collection index: modeIndex 2 reads ShiftXBBindingCollections[1]; the main
            // layer uses 0 but never reads it.
            byte shiftXinputIndex = isShift ? (byte)(modeIndex - 1) : (byte)0;
            // Read again on every call. Together with a jump-to-layer in the button info, it
            // decides whether the lock macro gets unlock entries.
            bool repressButtonForShift = Convert.ToBoolean(RegistryHelper.GetValue("Config", "RepressButtonForShift", (int)1, false));
            // With index 3 this is 0x0008; every virtual button the key takes below carries this
            // mask.
            ushort controllerMask = (ushort)(1 << controllerIndex);
            ControllerTypeEnum controllerType = controllerProfileInfo.ControllerType;
            KeyScanCodeV2 keyScanCode = currButton.KeyScanCode;
            int mappingsLayerTotal = configDataAnalyzer.LayerTotal;
            // Returning true lets the caller go on with the next key; an invalid code is not an
            // error.
            if (!KeyScanCodeV2.IsPeripheralValid(keyScanCode))
            {
                return true;
            }
            // This only records that the licence is needed. Compilation carries on.
            if (currButton.IsAnyMacroSequenceNeedLicence && !licenseData.IsMacroFeatureUnlocked)
            {
                needMacroFeature = true;
            }

            // The key's digital virtual button for this layer; its index forms dirPathIndex, which
            // triggers every macro this method adds.
            VirtualGlobalButton digitalVirtualGlobalButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, new AssociatedControllerButtonCompiler(keyScanCode), GetMappingsLayer((byte)modeIndex), true));
            // A second button for the same key, with the fixed layer value 150 and last argument
            // false. It becomes the condition's button and is referenced by the lock macro's
            // unlock entries.
            VirtualGlobalButton virtualGlobalButtonROT = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, new AssociatedControllerButtonCompiler(keyScanCode), (byte)150, false));
            // A key is never a zone or direction, so the 0x8000 bit always stays set.
            ushort dirPathIndex = (ushort)((digitalVirtualGlobalButton.GetVirtualGlobalButtonIndex() + 1u) | 0x8000u);
            // Masks of this layer that have more than one relevant item and include this key; only
            // their count is used, as a flag for the compilers and for replacing release macros.
            List<MaskItem> relevantMasks = (isShift
                ? bindingCollection.ShiftXBBindingCollections[shiftXinputIndex].MaskBindingCollection.Where(x => x.MaskConditions.RelevantItemsCount > 1 && x.MaskConditions.IsKeyScanCodePresent(keyScanCode))
                : bindingCollection.MaskBindingCollection.Where(x => x.MaskConditions.RelevantItemsCount > 1 && x.MaskConditions.IsKeyScanCodePresent(keyScanCode))).ToList();
            // A condition collection with only this key in its first item, so the compiled
            // activators are tied to this key on this device family.
            MaskItemConditionCollection maskConditions = new MaskItemConditionCollection(null);
            maskConditions[0].KeyScanCode = keyScanCode;
            // The family follows the key, not the device type, so a mouse button is a mouse
            // condition even when reached through a keyboard entry.
            maskConditions[0].ControllerFamily = keyScanCode.IsMouse ? ControllerFamily.Mouse : ControllerFamily.Keyboard;
            maskConditions[0].ControllerFamilyIndex = controllerFamilyIndex;
            MaskItemConditionCompilerCollection maskConditionCompilers = new MaskItemConditionCompilerCollection(maskConditions);
            List<ControllerTypeEnum> controllerTypes = new List<ControllerTypeEnum> { controllerType };
            List<int> controllerMasks = new List<int> { 1 << controllerIndex };
            // Repeat, sensitivity and wheel data always come from the main collection, also in a
            // shift layer.
            KeyboardData keyboardData = new KeyboardData(bindingCollection.VirtualKeyboardRepeatRate, bindingCollection.VirtualKeyboardRepeatValue);
            MouseData mouseData = new MouseData(bindingCollection.MouseSensitivity, bindingCollection.MouseDeflection, bindingCollection.MouseAcceleration, bindingCollection.WheelDeflection);
            // When this is empty, no scheduler or lock button is set and the lock macro below is
            // skipped.
            List<MaskItemConditionCompiler> conditionCompilers = maskConditionCompilers.GetRelevantItemsCollection().ToList();
            if (conditionCompilers.Count > 0)
            {
                // The 150-layer button becomes the condition's own virtual button.
                conditionCompilers[0].VirtualGlobalButton.SetVirtualGlobalButton(virtualGlobalButtonROT);
                // Four scheduler buttons with the fixed layer values 110 to 113, for single,
                // double, triple and single-toggle activators; each is stored only when it is
                // valid and digital.
                VirtualGlobalButton jumpScheduler = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, new AssociatedControllerButtonCompiler(keyScanCode), (byte)110, true));
                if (jumpScheduler.IsValid() && jumpScheduler.IsGlobalDigital)
                {
                    conditionCompilers[0].VirtualGlobalButton.SetJumpToLayerExecutedVirtualGlobalDigitalButton(jumpScheduler.VirtualGlobalDigitalButton);
                }
                VirtualGlobalButton jumpSchedulerDouble = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, new AssociatedControllerButtonCompiler(keyScanCode), (byte)111, true));
                if (jumpSchedulerDouble.IsValid() && jumpSchedulerDouble.IsGlobalDigital)
                {
                    conditionCompilers[0].VirtualGlobalButton.SetJumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton(jumpSchedulerDouble.VirtualGlobalDigitalButton);
                }
                VirtualGlobalButton jumpSchedulerTriple = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, new AssociatedControllerButtonCompiler(keyScanCode), (byte)112, true));
                if (jumpSchedulerTriple.IsValid() && jumpSchedulerTriple.IsGlobalDigital)
                {
                    conditionCompilers[0].VirtualGlobalButton.SetJumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton(jumpSchedulerTriple.VirtualGlobalDigitalButton);
                }
                VirtualGlobalButton jumpSchedulerSingleToggle = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, new AssociatedControllerButtonCompiler(keyScanCode), (byte)113, true));
                if (jumpSchedulerSingleToggle.IsValid() && jumpSchedulerSingleToggle.IsGlobalDigital)
                {
                    conditionCompilers[0].VirtualGlobalButton.SetJumpToLayerExecutedSingleToggleActivatorVirtualGlobalDigitalButton(jumpSchedulerSingleToggle.VirtualGlobalDigitalButton);
                }
                // The lock button for this layer; it is read back below as
                // MappingLockVirtualGlobalDigitalButton to build the lock macro.
                VirtualGlobalButton ml = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerMask, new AssociatedControllerButtonCompiler(keyScanCode), GetMappingsLockLayer((byte)modeIndex), true));
                if (ml.IsValid() && ml.IsGlobalDigital)
                {
                    conditionCompilers[0].VirtualGlobalButton.SetMappingLockVirtualGlobalDigitalButton(ml.VirtualGlobalDigitalButton);
                }
            }

            // Both stay empty without tracing, so the activator tag below is then just
            // "(Activator)".
            string traceWriteKeyFormatted = string.Empty;
            string traceWriteKey = string.Empty;
            if (!string.IsNullOrEmpty(traceWriteTag))
            {
                // Mouse buttons are shown by their service button number, keys by their table index.
                int scanCode = keyScanCode.IsMouse ? KeyScanCodeV2.GetMouseServiceButton(keyScanCode) : KeyScanCodeV2.GetIndex(keyScanCode);
                traceWriteKeyFormatted = isShift ? $"    Activator                         [Shift {modeIndex}]  " : $"    Activator                         [Main   ]  ";
                traceWriteKey = $"Source    -> Peripheral [{controllerType.GetLetter()} {controllerIndex}: 0x{scanCode:X2} - {keyScanCode.Description}]  ";
                traceWriteKeyFormatted = traceWriteKeyFormatted + traceWriteKey;
            }

            // A key mapped to a virtual stick or gyro is limited by the layers' virtual device settings.
            MaxDeflectionData maxDeflections = VirtualGamepadGenerateMaxDeflections(mappingsLayerTotal, bindingCollection);
            // The shift layer's settings in a shift pass, the main ones otherwise.
            VirtualDeviceSettings currentVirtualDeviceSettings = isShift ? bindingCollection.ShiftXBBindingCollections[shiftXinputIndex].VirtualDeviceSettings : bindingCollection.VirtualDeviceSettings;

            // Each flag is set by the first pass and tells the second pass which activators to
            // emit.
            bool isPressMacroGenerated = false;
            bool isStartActivatorPresent = false;
            bool isReleaseActivatorPresent = false;
            bool isActivatorZeroRumblePresent = false;

            // First pass with empty trace tags, only to learn which activators yield bytes; the
            // jump-to-layer and lock macros need to know it before the activators are emitted.
            if (currButton.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer)
            {
                // Each test also needs the counter below 2048, so at the limit no activator is
                // marked and nothing is emitted without an error; only the jump, lock and later
                // adds report the limit.
                if (currButton.IsFirstFourActivatorVirtualMappingPresentSkipJumpToLayer && currButton.MacroCompilerButtonBinding.CompileActivators(configDataAnalyzer, ref controllerProfile, ref conditionCompilers, ref controllerTypes, ref controllerMasks, false, false, false, ref isCheatsExist, licenseData, mouseData, keyboardData, maxDeflections, currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, false, false, relevantMasks.Count > 0, false, (byte)modeIndex, string.Empty, string.Empty)
                    && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull && macroCounter < 2048u)
                {
                    isPressMacroGenerated = true;
                }
                // Same first-pass test for the start activator.
                if (currButton.IsStartActivatorVirtualMappingPresentSkipJumpToLayer && currButton.MacroCompilerButtonBinding.CompileStartActivator(configDataAnalyzer, ref controllerProfile, false, ref conditionCompilers, ref controllerTypes, ref controllerMasks, false, false, false, ref isCheatsExist, licenseData, mouseData, keyboardData, maxDeflections, ref currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, false, false, relevantMasks.Count > 0, false, (byte)modeIndex, string.Empty, string.Empty)
                    && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull && macroCounter < 2048u)
                {
                    isStartActivatorPresent = true;
                }
                // Same test for the release activator.
                if (currButton.IsReleaseActivatorVirtualMappingPresentSkipJumpToLayer && currButton.MacroCompilerButtonBinding.CompileReleaseActivator(configDataAnalyzer, ref controllerProfile, false, ref conditionCompilers, ref controllerTypes, ref controllerMasks, false, false, false, ref isCheatsExist, licenseData, mouseData, keyboardData, maxDeflections, ref currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, false, false, relevantMasks.Count > 0, false, (byte)modeIndex, string.Empty, string.Empty)
                    && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull && macroCounter < 2048u)
                {
                    isReleaseActivatorPresent = true;
                }
            }
            // Outside the block above: a rumble activator is tested even when the key has no other
            // mapping.
            if (currButton.SingleActivator.IsRumble && currButton.MacroCompilerButtonBinding.CompileZeroRumble(configDataAnalyzer, mappingsLayerTotal, ref controllerProfile, ref conditionCompilers, ref controllerTypes, ref controllerMasks, false, currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, licenseData, licenseData.IsTurboFeatureUnlocked, licenseData.IsToggleFeatureUnlocked, false, (byte)modeIndex, string.Empty, string.Empty)
                && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull && macroCounter < 2048u)
            {
                isActivatorZeroRumblePresent = true;
            }

            // True when any activator will emit bytes; it sets flag 16 on the jump macro and gates
            // the lock macro.
            bool isActivatorContextPresent = isPressMacroGenerated || isStartActivatorPresent || isReleaseActivatorPresent || isActivatorZeroRumblePresent;

            // Compiled even when no other activator exists; it is added first so that it comes
            // before the lock and activator macros.
            if (currButton.IsAnyActivatorJumpToLayerPresent && currButton.MacroCompilerButtonBinding.CompileJumpToLayer(configDataAnalyzer, mappingsLayerTotal, ref controllerProfile, ref conditionCompilers, ref controllerTypes, ref controllerMasks, false, licenseData, currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, false, false, false, (byte)modeIndex, string.Empty, string.Empty)
                && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
            {
                // Unlike the first pass, reaching the limit here is an error.
                if (macroCounter >= 2048u)
                {
                    Tracer.TraceWrite("CompilePeripheralBinding: error! macro counter >= REWASD_MAX_MACROS", false);
                    return false;
                }
                ushort[] dirPath = { dirPathIndex, 0, 0, 0 };
                ushort[] endPath = { 0, 0, 0, 0 };
                byte secondFlag = 0;
                if (isActivatorContextPresent)
                {
                    // Flag 16 marks that more macros of the key follow.
                    secondFlag |= 16;
                }
                // Trace tag "skip", and the jump macro uses the same dirPathIndex trigger as the
                // activators.
                if (!AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref currButton, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, dirPath, endPath, 202, 0, secondFlag, 0, false, true, false, false, false, "skip"))
                {
                    Tracer.TraceWrite("CompilePeripheralBinding: error! TotalMacroSizeError!", false);
                    return false;
                }
            }

            // The lock macro, as CompileGamepadBinding builds it, for the key's button info.
            if (isActivatorContextPresent && conditionCompilers.Count > 0)
            {
                // Null when the analyzer has no info for this controller; then the button info is
                // null too and no lock macro is built.
                ControllerInfo controllerInfo = configDataAnalyzer.FindControllerInfo(controllerIndex, controllerProfileInfo.Id, controllerType);
                // The key's button info is matched by scan code equality.
                ConfigDataDigitalButtonInfo configDataDigitalButtonInfo = controllerInfo?.DigitalButtonInfoList.Find(x => x.ControllerButton.KeyScanCode == keyScanCode);
                // Null when the lock button above was not valid and digital, which skips the lock
                // macro.
                VirtualGlobalDigitalButton lockDigitalButton = conditionCompilers[0].VirtualGlobalButton.MappingLockVirtualGlobalDigitalButton;
                // Checked before the test below, so at the limit this fails even if no lock macro
                // would have been built.
                if (macroCounter >= 2048u)
                {
                    Tracer.TraceWrite("CompilePeripheralBinding: error! macro counter >= REWASD_MAX_MACROS", false);
                    return false;
                }
                // All four must hold; otherwise no lock macro is added and LockMappingCounter
                // keeps its value.
                if (lockDigitalButton != null && lockDigitalButton.IsValid() && configDataDigitalButtonInfo != null && virtualGlobalButtonROT.IsValid())
                {
                    // Button indices are split into low and high bytes: index 300 gives 44 and 1.
                    List<byte[]> virtualMappingsMacroBytesLast = new List<byte[]>
                    {
                        new byte[] { 30, 0, 0, (byte)(lockDigitalButton.VirtualGlobalButtonIndex % 256), (byte)(lockDigitalButton.VirtualGlobalButtonIndex / 256), 0x05, 0, 0x5a, 0, 0, (byte)(lockDigitalButton.VirtualGlobalButtonIndex % 256), (byte)(lockDigitalButton.VirtualGlobalButtonIndex / 256) },
                    };
                    // Without a jump-to-layer in the button info and with the repress setting off,
                    // the lock macro is only its first chunk and the terminating zero.
                    if (configDataDigitalButtonInfo.IsAnyJumpToLayerPresent || repressButtonForShift)
                    {
                        // The size of the first chunk alone, 12 bytes.
                        int totalMacroSize = virtualMappingsMacroBytesLast.SelectMany(x => x).ToArray().Length;
                        List<byte> layerList = configDataDigitalButtonInfo.GetMappingUnLockLayers((byte)modeIndex, configDataDigitalButtonInfo.IsAnyJumpToLayerPresent || repressButtonForShift);
                        if (layerList.Count > 0)
                        {
                            // Each layer adds a 28-byte chunk, 15 bytes that reference the
                            // 150-layer button and the layer, then 13 that reference the lock
                            // button.
                            foreach (byte layer in layerList)
                            {
                                virtualMappingsMacroBytesLast.Add([
                                    31, 0, 0, (byte)(virtualGlobalButtonROT.GetVirtualGlobalButtonIndex() % 256), (byte)(virtualGlobalButtonROT.GetVirtualGlobalButtonIndex() / 256), 0x08, 0, 0xd0, 0x01, layer, 0x03, 0, 0x06, 0x0d, 0,
                                    31, 0, 0, (byte)(lockDigitalButton.VirtualGlobalButtonIndex % 256), (byte)(lockDigitalButton.VirtualGlobalButtonIndex / 256), 0x05, 0, 0x5b, 0, 0, (byte)(lockDigitalButton.VirtualGlobalButtonIndex % 256), (byte)(lockDigitalButton.VirtualGlobalButtonIndex / 256), 0
                                ]);
                            }
                            byte[] end = { 20, 4, 0 };
                            virtualMappingsMacroBytesLast.Add(end);
                            // The size of every chunk so far, the first one included.
                            int all = XBUtils.GetListRangeElementsTotalSize(ref virtualMappingsMacroBytesLast, 0, virtualMappingsMacroBytesLast.Count);
                            // Jump back over the unlock entries, the end chunk and this chunk.
                            int thisMacroSize = totalMacroSize - (all + 3);
                            // Traced with one layer: 12 - (12 + 28 + 3 + 3) = -34, stored as 0xDE
                            // 0xFF, a jump back over the 28-byte entry, the 3-byte end chunk and
                            // this 3-byte chunk.
                            byte[] goto_finish = { 6, (byte)(thisMacroSize & 0xFF), (byte)((thisMacroSize >> 8) & 0xFF) };
                            virtualMappingsMacroBytesLast.Add(goto_finish);
                        }
                    }
                    // The zero byte closes the macro whether or not unlock entries were added.
                    virtualMappingsMacroBytesLast.Add([0]);

                    byte[] macro = virtualMappingsMacroBytesLast.SelectMany(x => x).ToArray();
                    // The same 13 bytes as the second half of each unlock entry.
                    byte[] releaseMacro = { 31, 0, 0, (byte)(lockDigitalButton.VirtualGlobalButtonIndex % 256), (byte)(lockDigitalButton.VirtualGlobalButtonIndex / 256), 0x05, 0, 0x5b, 0, 0, (byte)(lockDigitalButton.VirtualGlobalButtonIndex % 256), (byte)(lockDigitalButton.VirtualGlobalButtonIndex / 256), 0 };
                    // Flag 16 is fixed here, since the lock macro is built only when an activator
                    // follows.
                    if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref macro, ref releaseMacro, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, dirPathIndex, 0, 0, 0, 0, 0, 0, 0, 202, 0, 16, 0u, false, "skip"))
                    {
                        Tracer.TraceWrite("CompilePeripheralBinding: error! TotalMacroSizeError!", false);
                        return false;
                    }
                    if (!isShift)
                    {
                        // Only the main pass records this, so CompilePeripheralShift can copy the
                        // macro at macroCounter - 1 for inheriting layers.
                        currButton.MacroCompilerButtonBinding.LockMappingCounter = (int)macroCounter - 1;
                    }
                }
            }

            if (isPressMacroGenerated)
            {
                // Second pass, now with the trace tag. A compile that fails here is passed over;
                // only a failed add returns false.
                if (currButton.MacroCompilerButtonBinding.CompileActivators(configDataAnalyzer, ref controllerProfile, ref conditionCompilers, ref controllerTypes, ref controllerMasks, false, false, false, ref isCheatsExist, licenseData, mouseData, keyboardData, maxDeflections, currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, false, false, relevantMasks.Count > 0, false, (byte)modeIndex, traceWriteTag, traceWriteKeyFormatted)
                    && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull
                    && !AddPeripheralActivatorMacros(currButton, relevantMasks.Count > 0, isStartActivatorPresent || isReleaseActivatorPresent || isActivatorZeroRumblePresent, false, false, ref controllerProfile, ref macroCounter, modeIndex, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, dirPathIndex, traceWriteKey + "(Activator)"))
                {
                    return false;
                }
            }
            if (isStartActivatorPresent)
            {
                // Later activators for the start activator are release and zero rumble; the start
                // flag makes AddMacrosToList treat it as a start activator.
                if (currButton.MacroCompilerButtonBinding.CompileStartActivator(configDataAnalyzer, ref controllerProfile, false, ref conditionCompilers, ref controllerTypes, ref controllerMasks, false, false, false, ref isCheatsExist, licenseData, mouseData, keyboardData, maxDeflections, ref currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, false, false, relevantMasks.Count > 0, false, (byte)modeIndex, string.Empty, string.Empty)
                    && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull
                    && !AddPeripheralActivatorMacros(currButton, relevantMasks.Count > 0, isReleaseActivatorPresent || isActivatorZeroRumblePresent, true, false, ref controllerProfile, ref macroCounter, modeIndex, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, dirPathIndex, traceWriteKey + "(Activator)"))
                {
                    return false;
                }
            }
            if (isReleaseActivatorPresent)
            {
                if (currButton.MacroCompilerButtonBinding.CompileReleaseActivator(configDataAnalyzer, ref controllerProfile, false, ref conditionCompilers, ref controllerTypes, ref controllerMasks, false, false, false, ref isCheatsExist, licenseData, mouseData, keyboardData, maxDeflections, ref currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, false, false, relevantMasks.Count > 0, false, (byte)modeIndex, string.Empty, string.Empty)
                    && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                {
                    // The mask flag is false, so a release activator's release macro is never
                    // replaced.
                    if (!AddPeripheralActivatorMacros(currButton, false, isActivatorZeroRumblePresent, false, true, ref controllerProfile, ref macroCounter, modeIndex, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, dirPathIndex, traceWriteKey + "(Activator)"))
                    {
                        return false;
                    }
                    if (!isShift)
                    {
                        // Only the main pass records the release counter that
                        // CompilePeripheralShift copies.
                        currButton.MacroCompilerButtonBinding.MacroCounterReleaseActivator = (int)macroCounter - 1;
                    }
                }
            }
            if (isActivatorZeroRumblePresent)
            {
                if (currButton.MacroCompilerButtonBinding.CompileZeroRumble(configDataAnalyzer, mappingsLayerTotal, ref controllerProfile, ref conditionCompilers, ref controllerTypes, ref controllerMasks, false, currentVirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, licenseData, licenseData.IsTurboFeatureUnlocked, licenseData.IsToggleFeatureUnlocked, false, (byte)modeIndex, string.Empty, string.Empty)
                    && currButton.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
                {
                    // Zero rumble is the last macro, so nothing after it needs flag 16.
                    if (macroCounter >= 2048u)
                    {
                        Tracer.TraceWrite("CompilePeripheralBinding: error! macro counter >= REWASD_MAX_MACROS", false);
                        return false;
                    }
                    ushort[] dirPath = { dirPathIndex, 0, 0, 0 };
                    ushort[] endPath = { 0, 0, 0, 0 };
                    if (!AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref currButton, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, dirPath, endPath, 202, 0, 0, 0, true, false, false, false, false, "skip"))
                    {
                        Tracer.TraceWrite("CompilePeripheralBinding: error! TotalMacroSizeError!", false);
                        return false;
                    }
                }
            }

            // Also true when no activator produced bytes and nothing was added.
            return true;
        }

        /// <summary>
        /// Adds one activator's compiled macro to the slot's table (a release activator's bytes run
        /// as the release macro of an empty press); flag 16 tells that another activator of the
        /// key follows.
        /// </summary>
        private static bool AddPeripheralActivatorMacros(XBBinding currButton, bool isMaskPresent, bool isLaterActivatorPresent, bool startActivator, bool releaseActivator,
            ref REWASD_CONTROLLER_PROFILE controllerProfile, ref uint macroCounter, int modeIndex, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref uint totalMacroSizeError, ushort dirPathIndex, string traceWriteTag)
        {
            // The same limit as in CompilePeripheralBinding, checked again for each activator.
            if (macroCounter >= 2048u)
            {
                Tracer.TraceWrite("CompilePeripheralBinding: error! macro counter >= REWASD_MAX_MACROS", false);
                return false;
            }
            // Only press and start activators can have their release macro replaced.
            if (!releaseActivator)
            {
                ReplacePeripheralMaskReleaseMacro(currButton, isMaskPresent);
            }
            byte secondFlag = (byte)(isLaterActivatorPresent ? 16 : 0);
            // A binding with feature flags 0 gets the default 32.
            uint thirdFlag = currButton.FeatureFlags != 0 ? currButton.FeatureFlags : 32u;
            byte[] emptyPressMacro = new byte[] { 0 };
            // For a release activator, the compiled press bytes become the release macro of a
            // one-byte empty press.
            byte[] releaseActivatorMacro = currButton.MacroCompilerButtonBinding.CompiledPressMacroBytes;
            // The release activator goes through AddCustomMacrosToList; press and start go through
            // AddMacrosToList, which reads the compiled bytes from the binding.
            if (releaseActivator
                ? !AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref emptyPressMacro, ref releaseActivatorMacro, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, dirPathIndex, 0, 0, 0, 0, 0, 0, 0, 202, 0, secondFlag, thirdFlag, false, traceWriteTag)
                : !AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref currButton, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, [dirPathIndex, 0, 0, 0], [0, 0, 0, 0], 202, 0, secondFlag, thirdFlag, false, false, startActivator, false, false, traceWriteTag))
            {
                Tracer.TraceWrite("CompilePeripheralBinding: error! TotalMacroSizeError!", false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// With multi-item masks on the key, a release macro that only stops the press macro and
        /// resets is swapped for the fixed stop sequence, as CompileGamepadBinding does (the longer
        /// one when ShortcutPressTimeInMs exceeds 100).
        /// </summary>
        private static void ReplacePeripheralMaskReleaseMacro(XBBinding currButton, bool isMaskPresent)
        {
            // Nothing to replace without masks or without release bytes.
            if (!isMaskPresent || currButton.MacroCompilerButtonBinding.CompiledReleaseMacroBytes == null || currButton.MacroCompilerButtonBinding.CompiledReleaseMacroBytes.Length == 0)
            {
                return;
            }
            if (currButton.MacroCompilerButtonBinding.IsMacroStopPressMacroResetAndRet())
            {
                // Only ShortcutPressTimeInMs picks between the two fixed sequences: the 15-byte
                // one above 100, the 4-byte one otherwise.
                byte[] stopSequenceStep = Constants.ShortcutPressTimeInMs > 100
                    ? [23, 49, 170, 49, 1, 0, 3, 0, 20, 70, 0, 20, 20, 0, 4]
                    : [20, 20, 0, 4];
                currButton.MacroCompilerButtonBinding.ReplaceReleaseMacroBytes(stopSequenceStep);
            }
        }

        /// <summary>
        /// The mouse's movement bound to a virtual stick, for one layer: a spring-mode macro
        /// (MouseStickSpringModePress) that adds up the mouse deltas into the stick's deflection,
        /// limited by the layer's virtual stick settings, and recentres the stick on release. The
        /// group's Left and Up mappings pick the destination axes and their inversion, as for a
        /// gamepad stick (CompileBaseAnalogGroupToVirtualStickOrFlickStick). The macro is triggered
        /// by the mouse's analog virtual button of the layer. A group whose smoothing is out of range
        /// builds no macro and adds nothing. Returns false when the virtual button cannot be had or
        /// the macro does not fit.
        /// </summary>
        private static bool CompileMouseToVirtualStick(ConfigDataAnalyzer configDataAnalyzer, byte controllerIndex, ControllerTypeEnum controllerType,
            ref REWASD_CONTROLLER_PROFILE controllerProfile, MouseDirectionalGroup mouseDirectionalGroup, VirtualDeviceSettings virtualDeviceSettings,
            ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons,
            int modeIndex, ref uint macroCounter, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, string traceWriteTag)
        {
            // One bit per controller index, as for the keys.
            ushort controllerIndexBitmask = (ushort)(1 << controllerIndex);
            // By default the movement drives the virtual left stick's x and y, not inverted.
            bool isInvertedLeft = false;
            bool isInvertedUp = false;
            byte destVirStickLeftCommand = (byte)REWASD_MACRO_COMMAND.m_set_virtual_left_stick_x;
            byte destVirStickUpCommand = (byte)REWASD_MACRO_COMMAND.m_set_virtual_left_stick_y;
            // The Left mapping picks the x axis: left stick right inverts it, right stick left
            // moves it to the right stick, right stick right does both. Any other mapping keeps
            // the default.
            if (mouseDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickRight)
            {
                isInvertedLeft = true;
            }
            else if (mouseDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickLeft)
            {
                destVirStickLeftCommand = (byte)REWASD_MACRO_COMMAND.m_set_virtual_right_stick_x;
            }
            else if (mouseDirectionalGroup.LeftDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickRight)
            {
                destVirStickLeftCommand = (byte)REWASD_MACRO_COMMAND.m_set_virtual_right_stick_x;
                isInvertedLeft = true;
            }
            // The Up mapping picks the y axis the same way, independently of x, so x and y may end
            // up on different sticks.
            if (mouseDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonLeftStickDown)
            {
                isInvertedUp = true;
            }
            else if (mouseDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickUp)
            {
                destVirStickUpCommand = (byte)REWASD_MACRO_COMMAND.m_set_virtual_right_stick_y;
            }
            else if (mouseDirectionalGroup.UpDirectionValue.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonRightStickDown)
            {
                destVirStickUpCommand = (byte)REWASD_MACRO_COMMAND.m_set_virtual_right_stick_y;
                isInvertedUp = true;
            }

            // Global and local variable slots for each chosen axis, worked out from its command.
            byte destVirStickLeftIndexGlobal = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)destVirStickLeftCommand);
            byte destVirStickLeftIndexLocal = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)destVirStickLeftCommand);
            byte destVirStickUpIndexGlobal = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)destVirStickUpCommand);
            byte destVirStickUpIndexLocal = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)destVirStickUpCommand);

            // The press macro takes its scratch slots by the same test, so the settings follow it:
            // the virtual right stick's, or else the left one's. 5 and 6 are the left and right
            // input ids the gamepad sticks use.
            bool isBoundToRightStick = mouseDirectionalGroup.IsBoundToVirtualRightStick;
            VirtualStickSettings virtualStickSettings = isBoundToRightStick ? virtualDeviceSettings.VirtualRightStick : virtualDeviceSettings.VirtualLeftStick;
            byte uniqueInputId = isBoundToRightStick ? (byte)6 : (byte)5;

            // Deflection points pass by ref into the press macro, with the layer and the
            // controller mask.
            byte[] macroPress = MouseStickSpringModePress(configDataAnalyzer, mouseDirectionalGroup, ref virtualStickSettings, destVirStickLeftCommand, destVirStickUpCommand,
                destVirStickLeftIndexGlobal, destVirStickLeftIndexLocal, destVirStickUpIndexGlobal, destVirStickUpIndexLocal, ref deflectionPoints, isInvertedLeft, isInvertedUp,
                controllerIndexBitmask, (byte)modeIndex);
            // The release macro takes the input id chosen above.
            byte[] macroRelease = MouseStickSpringModeRelease(configDataAnalyzer, destVirStickLeftCommand, destVirStickUpCommand,
                destVirStickLeftIndexGlobal, destVirStickLeftIndexLocal, destVirStickUpIndexGlobal, destVirStickUpIndexLocal, uniqueInputId);
            // Both macros are built before a virtual button is requested, so a group with bad
            // smoothing uses up no button.
            if (macroPress == null || macroRelease == null)
            {
                Tracer.TraceWrite("CompileMouseToVirtualStick: invalid smoothing, no macro", false);
                return true;
            }

            // The mouse's analog virtual button for this layer, marked with the controller mask.
            VirtualGlobalAnalogButton virtualGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Mouse, (byte)modeIndex, true);
            // Unlike bad smoothing, a missing button is an error.
            if (virtualGlobalAnalogButton == null || !virtualGlobalAnalogButton.IsValid())
            {
                Tracer.TraceWrite("CompileMouseToVirtualStick: GetVirtualGlobalButton failed", false);
                return false;
            }

            string traceMappingInfoforMacro = "";
            if (!string.IsNullOrEmpty(traceWriteTag))
            {
                // The same activator line layout as the key traces.
                string line = modeIndex > 0 ? $"    Activator                         [Shift {modeIndex}]  " : "    Activator                         [Main   ]  ";
                traceMappingInfoforMacro = $"Source    -> Peripheral [{controllerType.GetLetter()} {controllerIndex}: Mouse]  (VGB: {virtualGlobalAnalogButton.VirtualGlobalButtonIndex}) ";
                Tracer.TraceWriteTag(traceWriteTag, line + traceMappingInfoforMacro, onScreenOutput: false);
                Tracer.TraceWriteTag(traceWriteTag, "                                                 " + "Mapping   -> Single:" + (isBoundToRightStick ? " Virtual RightStick" : " Virtual LeftStick"));
            }

            // As for the gamepad's virtual sticks, flag 8 and the default feature flags.
            if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref macroPress, ref macroRelease, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                virtualGlobalAnalogButton.VirtualGlobalButtonIndex + 1, 0, 0, 0, 0, 0, 0, 0, 202, 0, 8, 32u, false, traceMappingInfoforMacro))
            {
                Tracer.TraceWrite("CompileMouseToVirtualStick: TotalMacroSizeError!", false);
                return false;
            }

            // True once the macro pair has been added.
            return true;
        }
    }
}
