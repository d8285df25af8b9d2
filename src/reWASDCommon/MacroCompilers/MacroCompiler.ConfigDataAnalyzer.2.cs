/*
 * Compiles virtual global button data for every configured device into one shared remap table and
 * controller profile. It walks the device collections in order and gives each device a slot index,
 * which becomes a bit position in 16-bit masks. Gamepad collections take a gamepad sub-config, may
 * hide the physical pad, prepare its hardware map and may add a built-in consumer keypad as one
 * extra slot. Keyboard and mouse collections go through CompilePeripheralsVirtualGlobalButtons,
 * which gives each sub-device its own slot. The remap table, profile, macro counters, slot macro
 * list and button index are passed by ref through every call, so each step sees what earlier steps
 * wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Enums;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Services.Interfaces;
using XBEliteWPF.Utils.Enums;
using XBEliteWPF.Utils.Extensions;
using ControllerCollection = XBEliteWPF.DataModels.ControllerProfileInfo.ControllerProfileInfoCollection;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class ConfigDataAnalyzer
        {
            /// <summary>
            /// Picks the mask bindings of one shift layer and hands them to
            /// AnalyzeComplexMasksShiftInternal. For an index outside 1 to 4 it returns false
            /// without calling it, so controllerInfos is left untouched.
            /// </summary>
            private bool AnalyzeComplexMasksShift(
                ref ControllerCollection[] controllerInfos,
                ConfigData bindingsCollections,
                int modeIndex,
                List<REWASD_CONTROLLER_INFO> fullControllersList = null)
            {
                // Indexes below 1 or above 4 are traced and rejected before any cast to LayerType
                // is attempted.
                if (modeIndex < 1 || modeIndex > 4)
                {
                    Tracer.TraceWrite("CompileComplexMasksShift: invalid shift index");
                    return false;
                }

                MaskItemCollection maskBindingCollection;
                switch ((LayerType)modeIndex)
                {
                    case LayerType.Layer1:
                        maskBindingCollection = bindingsCollections.Shift1MaskBindingCollection;
                        break;
                    case LayerType.Layer2:
                        maskBindingCollection = bindingsCollections.Shift2MaskBindingCollection;
                        break;
                    case LayerType.Layer3:
                        maskBindingCollection = bindingsCollections.Shift3MaskBindingCollection;
                        break;
                    case LayerType.Layer4:
                        maskBindingCollection = bindingsCollections.Shift4MaskBindingCollection;
                        break;
                    // This still rejects an index that passed the range check but whose cast
                    // matches none of the four layer members. That keeps maskBindingCollection
                    // assigned whenever the call below runs.
                    default:
                        Tracer.TraceWrite("CompileComplexMasksShift: invalid shift index");
                        return false;
                }

                return AnalyzeComplexMasksShiftInternal(
                    ref controllerInfos,
                    maskBindingCollection,
                    modeIndex,
                    fullControllersList);
            }

            /// <summary>
            /// Returns false as soon as any gamepad or peripheral compile step fails, leaving the
            /// ref outputs partly updated. Returns true when every processed device compiled, which
            /// includes the case where controllerInfos is null or empty.
            /// </summary>
            public bool CompileVirtualGlobalButtons(
                ref JALRALIA_KERNEL_REMAP[,] remap,
                ref REWASD_CONTROLLER_PROFILE controllerProfile,
                ConfigData configData,
                ControllerCollection[] controllerInfos,
                ref uint currentVirtualGlobalButtonIndex,
                ref VirtualGlobalButtons virtualGlobalButtons,
                IUserSettingsService userSettingsService,
                LicenseData licenseData,
                ref bool needAdvancedMappingFeature,
                ref bool skippedAdvancedMapping,
                ref bool hwMappingWithoutUnmappingPresent,
                ref bool unmappingPresent,
                ref uint macroCounter,
                ref uint totalMacroSizeError,
                ref List<byte[]> slotMacroList,
                ref uint currentMacroIndex,
                bool virtualGamepadMapping,
                bool hideOriginalGamepad,
                string traceWriteTag,
                List<REWASD_CONTROLLER_INFO> fullControllersList = null)
            {
                // deviceIndex is the running slot number across all families and supplies the bit
                // position in HiddenControllersMask and in per-device bitmasks. The other three
                // count how far each family has gone through its own sub-configs.
                byte deviceIndex = 0;
                byte gamepadIndex = 0;
                byte keyboardIndex = 0;
                byte mouseIndex = 0;
                // Once set, this flag stays true for the rest of the walk, so every later gamepad
                // is also passed true when its hardware map is prepared.
                bool hideOriginalGamepadProcessed = false;
                
                if (controllerInfos?.Length > 0)
                {
                    foreach (var controllerInfo in controllerInfos)
                    {
                        // Entries that start at slot 15 or above are skipped while the loop runs
                        // on; slots end up as shifts into 16-bit masks.
                        if (deviceIndex >= 15) continue;

                        if (controllerInfo.ControllerFamily == ControllerFamily.Gamepad)
                        {
                            // A gamepad entry whose profile infos are all Unknown takes no slot.
                            // Otherwise it takes a slot even when no sub-config is found for it.
                            if (controllerInfo.ControllerProfileInfos.Any(x => x.ControllerType != ControllerTypeEnum.Unknown))
                            {
                                MainXBBindingCollection subConfigGamepadCollection = null;
                                ControllerTypeEnum controllerType = ControllerTypeEnum.Unknown;
                                Guid containerId = Guid.Empty;
                                bool analogTriggersPresent = true;
                                bool triggerRumbleMotorPresent = false;

                                // Type, container id and trigger capabilities come from the first
                                // profile info whose type is a gamepad. If none is, controllerType
                                // stays Unknown and the compile block below is skipped, but the
                                // slot is still consumed.
                                foreach (var controller in controllerInfo.ControllerProfileInfos)
                                {
                                    if (controller.ControllerType.IsGamepad())
                                    {
                                        controllerType = controller.ControllerType;
                                        containerId = controller.ContainerId;
                                        analogTriggersPresent = controller.AnalogTriggersPresent;
                                        triggerRumbleMotorPresent = controller.TriggerRumbleMotorPresent;
                                        break;
                                    }
                                }

                                // Each gamepad uses the sub-config at its own gamepad position. A
                                // later gamepad without one falls back to sub-config 0, while
                                // gamepad 0 without one gets nothing. Example: with only
                                // sub-config 0 defined, the second gamepad (gamepadIndex 1) reuses
                                // it.
                                if (configData.IsSubConfigGamepadExist(gamepadIndex))
                                {
                                    // The ?. leaves the collection null when the lookup returns
                                    // nothing, which then skips the compile block.
                                    subConfigGamepadCollection = configData.FindSubConfigGamepad(gamepadIndex, false)?.MainXBBindingCollection;
                                }
                                else
                                {
                                    if (gamepadIndex > 0)
                                    {
                                        if (configData.IsSubConfigGamepadExist(0))
                                        {
                                            subConfigGamepadCollection = configData.FindSubConfigGamepad(0, false)?.MainXBBindingCollection;
                                        }
                                    }
                                }
                            
                                if (subConfigGamepadCollection != null && controllerType.IsGamepad())
                                {
                                    // The non-short-circuit & on two bools gives the same result
                                    // as &&. The bit for this slot is set, so slot 2 adds 0x0004
                                    // to HiddenControllersMask.
                                    if (virtualGamepadMapping & hideOriginalGamepad)
                                    {
                                        hideOriginalGamepadProcessed = true;
                                        controllerProfile.HiddenControllersMask |= (ushort) (1 << deviceIndex);
                                    }

                                    // The hardware map for this slot is written into remap and
                                    // controllerProfile before the virtual global button manager
                                    // runs on the same structures.
                                    MacroCompiler.PrepareGamepadHardwareProfileMap(
                                        subConfigGamepadCollection,
                                        ref remap,
                                        ref controllerProfile,
                                        controllerType,
                                        deviceIndex,
                                        ref needAdvancedMappingFeature,
                                        ref skippedAdvancedMapping,
                                        ref hwMappingWithoutUnmappingPresent,
                                        ref unmappingPresent,
                                        userSettingsService,
                                        triggerRumbleMotorPresent,
                                        hideOriginalGamepadProcessed,
                                        licenseData.IsAdvancedMappingFeatureUnlocked,
                                        traceWriteTag);

                                    // A failure here aborts the whole walk with false; whatever
                                    // the hardware map step already wrote stays in remap and
                                    // controllerProfile.
                                    if (!MacroCompiler.CompileGamepadVirtualGlobalButtonManager(
                                        ref currentVirtualGlobalButtonIndex,
                                        subConfigGamepadCollection,
                                        ref virtualGlobalButtons,
                                        controllerType,
                                        deviceIndex,
                                        ref remap,
                                        ref controllerProfile,
                                        licenseData,
                                        ref macroCounter,
                                        ref totalMacroSizeError,
                                        ref slotMacroList,
                                        ref currentMacroIndex,
                                        analogTriggersPresent))
                                    {
                                        Tracer.TraceWrite("ConfigDataAnalyzer: CompileVirtualGlobalButtons: Error! CompileGamepadVirtualGlobalButtonManager failed");
                                        return false;
                                    }

                                    // gamepadIndex advances only for a gamepad that had a
                                    // sub-config and compiled. A gamepad without one therefore
                                    // does not change which sub-config the next gamepad receives.
                                    gamepadIndex++;

                                    //add internal peripherals of gamepad
                                    if (controllerType.IsGamepadWithBuiltInAnyKeypad() && fullControllersList != null &&
                                        fullControllersList.Exists(x =>
                                            x.Type == (uint) ControllerTypeEnum.Consumer &&
                                            x.ContainerId == containerId))
                                    {
                                        // This is reached only when a Consumer device with the
                                        // same ContainerId exists in fullControllersList. That
                                        // device takes the slot right after the gamepad, and Find
                                        // returns the first such entry.
                                        deviceIndex++;
                                        var rewasdControllerInfo = fullControllersList.Find(x =>
                                            x.Type == (uint) ControllerTypeEnum.Consumer &&
                                            x.ContainerId == containerId);
                                        // The consumer device is wrapped in a one-entry
                                        // keyboard-family collection so it can be compiled like
                                        // any peripheral. Example: a gamepad at slot 1 puts the
                                        // consumer at slot 2, and the gamepad's closing increment
                                        // then makes the next device slot 3.
                                        var consumerControllerProfileInfoColl = new ControllerCollection()
                                        {
                                            ControllerFamily = ControllerFamily.Keyboard,
                                            ControllerProfileInfos =
                                                new ControllerProfileInfo[]
                                                {
                                                    new ControllerProfileInfo()
                                                    {
                                                        Id = rewasdControllerInfo.Id,
                                                        ControllerType = ControllerTypeEnum.Consumer,
                                                        VendorId =
                                                            rewasdControllerInfo.VendorId,
                                                        ProductId =
                                                            rewasdControllerInfo.ProductId,
                                                        ContainerId =
                                                            rewasdControllerInfo.ContainerId
                                                    }
                                                }
                                        };

                                        // The consumer is compiled with the gamepad's own binding
                                        // collection rather than a keyboard sub-config, and a
                                        // failure here also aborts the walk.
                                        if (!CompilePeripheralsVirtualGlobalButtons(
                                            deviceIndex,
                                            consumerControllerProfileInfoColl,
                                            ref remap,
                                            ref controllerProfile,
                                            subConfigGamepadCollection,
                                            ref currentVirtualGlobalButtonIndex,
                                            ref virtualGlobalButtons,
                                            ref macroCounter,
                                            ref totalMacroSizeError,
                                            ref slotMacroList,
                                            ref currentMacroIndex,
                                            licenseData,
                                            ref skippedAdvancedMapping,
                                            ref unmappingPresent,
                                            traceWriteTag))
                                        {
                                            Tracer.TraceWrite(
                                                "ConfigDataAnalyzer: CompileVirtualGlobalButtons: Error! CompilePeripheralsVirtualGlobalButtons failed");
                                            return false;
                                        } 
                                    }
                                }

                                // This runs for every gamepad entry with a known type, whether or
                                // not anything was compiled for it.
                                deviceIndex++;
                            }
                        }
                        
                        // Keyboard and mouse entries use the same lookup with fallback to
                        // sub-config 0 as gamepads, each family with its own counter.
                        if (controllerInfo.ControllerFamily == ControllerFamily.Keyboard ||
                            controllerInfo.ControllerFamily == ControllerFamily.Mouse)
                        {
                            if (controllerInfo.ControllerProfileInfos.Any(x => x.ControllerType != ControllerTypeEnum.Unknown))
                            {
                                MainXBBindingCollection subConfigCollection = null;

                                if (controllerInfo.ControllerFamily == ControllerFamily.Keyboard)
                                {
                                    if (configData.IsSubConfigKeyboardExist(keyboardIndex))
                                    {
                                        subConfigCollection =
                                            configData.FindSubConfigKeyboard(keyboardIndex, false)?.MainXBBindingCollection;
                                    }
                                    else
                                    {
                                        if (keyboardIndex > 0)
                                        {
                                            if (configData.IsSubConfigKeyboardExist(0))
                                            {
                                                subConfigCollection =
                                                    configData.FindSubConfigKeyboard(0, false)?.MainXBBindingCollection;
                                            }
                                        }
                                    }
                                }

                                if (controllerInfo.ControllerFamily == ControllerFamily.Mouse)
                                {
                                    if (configData.IsSubConfigMouseExist(mouseIndex))
                                    {
                                        subConfigCollection =
                                            configData.FindSubConfigMouse(mouseIndex, false)?.MainXBBindingCollection;
                                    }
                                    else
                                    {
                                        if (mouseIndex > 0)
                                        {
                                            if (configData.IsSubConfigMouseExist(0))
                                            {
                                                subConfigCollection =
                                                    configData.FindSubConfigMouse(0, false)?.MainXBBindingCollection;
                                            }
                                        }
                                    }
                                }

                                // Without a sub-config nothing is compiled and the family counter
                                // stays where it is, but the entry's slots are still consumed
                                // below.
                                if (subConfigCollection != null)
                                {
                                    // The collection's first slot is passed in, and the callee
                                    // assigns consecutive slots to its sub-devices from there.
                                    if (!CompilePeripheralsVirtualGlobalButtons(
                                        deviceIndex,
                                        controllerInfo,
                                        ref remap,
                                        ref controllerProfile,
                                        subConfigCollection,
                                        ref currentVirtualGlobalButtonIndex,
                                        ref virtualGlobalButtons,
                                        ref macroCounter,
                                        ref totalMacroSizeError,
                                        ref slotMacroList,
                                        ref currentMacroIndex,
                                        licenseData,
                                        ref skippedAdvancedMapping,
                                        ref unmappingPresent,
                                        traceWriteTag))
                                    {
                                        Tracer.TraceWrite("ConfigDataAnalyzer: CompileVirtualGlobalButtons: Error! CompilePeripheralsVirtualGlobalButtons failed");
                                        return false;
                                    }

                                    switch (controllerInfo.ControllerFamily)
                                    {
                                        case ControllerFamily.Keyboard:
                                            keyboardIndex++;
                                            break;
                                        case ControllerFamily.Mouse:
                                            mouseIndex++;
                                            break;
                                    }
                                }

                                // An entry takes one slot per profile info whose type is known.
                                // Example: profile infos Keyboard, Consumer, Unknown advance
                                // deviceIndex by 2.
                                deviceIndex += (byte) controllerInfo.ControllerProfileInfos.Count(x =>
                                                   x.ControllerType != ControllerTypeEnum.Unknown);
                            }
                        }
                    }
                }
                return true;
            } //CompileVirtualGlobalButtons

            /// <summary>
            /// Compiles each peripheral sub-device of one collection, starting at slot
            /// controllerGroupIndex, one slot per profile info in order. Returns false on the first
            /// failed digital or mouse compile and true otherwise, including for an empty
            /// collection.
            /// </summary>
            private bool CompilePeripheralsVirtualGlobalButtons(
                byte controllerGroupIndex,
                ControllerCollection controllerInfo,
                ref JALRALIA_KERNEL_REMAP[,] remap,
                ref REWASD_CONTROLLER_PROFILE controllerProfile,
                MainXBBindingCollection bindingCollection,
                ref uint currentVirtualGlobalButtonIndex,
                ref VirtualGlobalButtons virtualGlobalButtons,
                ref uint macroCounter,
                ref uint totalMacroSizeError,
                ref List<byte[]> slotMacroList,
                ref uint currentMacroIndex,
                LicenseData licenseData,
                ref bool skippedAdvancedMapping,
                ref bool unmappingPresent,
                string traceWriteTag)
            {
                // deviceIndex is a local copy, so the slots used here do not flow back to the
                // caller, which advances its own counter separately.
                byte deviceIndex = controllerGroupIndex;
                foreach (var controllerInfoInternal in controllerInfo.ControllerProfileInfos)
                {
                    // Only keyboard, mouse, consumer and system sub-devices are compiled. Any
                    // other type, Unknown included, still advances the slot before being skipped.
                    // Example: starting at 3 with Unknown then Keyboard, the keyboard compiles at
                    // slot 4.
                    switch (controllerInfoInternal.ControllerType)
                    {
                        case ControllerTypeEnum.Keyboard:
                        case ControllerTypeEnum.Mouse:
                        case ControllerTypeEnum.Consumer:
                        case ControllerTypeEnum.System:
                            //fine
                            break;
                        default:
                            deviceIndex++;
                            continue;
                    }

                    // Slot 4 gives 0x0010. This one mask selects the sub-device's virtual global
                    // buttons and is also passed to the mouse manager.
                    var controllerIndexBitmask = (ushort) (1 << deviceIndex);
                    MacroCompiler.PreparePeripheralHardwareProfileMap(
                        bindingCollection,
                        ref remap,
                        ref controllerProfile,
                        controllerInfoInternal,
                        deviceIndex,
                        ref unmappingPresent,
                        ref skippedAdvancedMapping,
                        licenseData.IsAdvancedMappingFeatureUnlocked,
                        traceWriteTag);

                    // Only valid entries bound to this exact slot mask and with Mode 150 are
                    // compiled. ToList takes a snapshot of the matches, so the dictionary, which
                    // is passed by ref to the compile call, is not enumerated live while that call
                    // runs.
                    foreach (var kvp in virtualGlobalButtons.VirtualGlobalDigitalButtonsDictionary
                        .Where(x => x.Value != null && x.Value.IsValid() &&
                                    x.Value.ControllerIndexBitmask == controllerIndexBitmask && x.Value.Mode ==
                                    150).ToList())
                    {
                        // Each match is compiled for this slot with the sub-device's own type. The
                        // button index and macro counters carry over from one match to the next.
                        if (!MacroCompiler.CompileVirtualGlobalDigitalButtonManager(
                            ref currentVirtualGlobalButtonIndex,
                            bindingCollection,
                            kvp.Value,
                            ref virtualGlobalButtons,
                            controllerInfoInternal.ControllerType,
                            deviceIndex,
                            ref controllerProfile,
                            licenseData,
                            ref macroCounter,
                            ref totalMacroSizeError,
                            ref slotMacroList,
                            ref currentMacroIndex))
                        {
                            Tracer.TraceWrite(
                                "CompilePeripheralsVirtualGlobalButtons: CompileVirtualGlobalDigitalButtonManager failed");
                            return false;
                        }
                    }

                    // Mouse sub-devices get an extra pass through the mouse manager after their
                    // digital buttons, using the same slot mask.
                    if (controllerInfoInternal.ControllerType.IsMouse())
                    {
                        if (!MacroCompiler.CompileMouseVirtualGlobalButtonManager(
                            bindingCollection,
                            ref currentVirtualGlobalButtonIndex,
                            ref virtualGlobalButtons,
                            controllerInfoInternal.ControllerType,
                            controllerIndexBitmask,
                            ref controllerProfile,
                            ref macroCounter,
                            ref totalMacroSizeError,
                            ref slotMacroList,
                            ref currentMacroIndex))
                        {
                            Tracer.TraceWrite(
                                "CompilePeripheralsVirtualGlobalButtons: CompileMouseStickVirtualGlobalButtonManager failed");
                            return false;
                        }
                    } //ControllerType == ControllerTypeEnum.Mouse

                    deviceIndex++;
                } //foreach (var controllerInfoInternal in controllerInfo.ControllerProfileInfos)

                return true;
            } //CompilePeripheralsVirtualGlobalButtons
        }
    }
}
