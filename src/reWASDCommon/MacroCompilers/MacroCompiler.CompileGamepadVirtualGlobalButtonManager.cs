/*
 * Builds the virtual global buttons for one gamepad and compiles what they drive into the shared
 * controller profile and macro lists. The work has two phases. First a series of Init steps
 * registers button groups for sticks, stick zones, triggers, DS3 analog buttons, Steam Deck
 * trackpad pressure, gyro tilt and the Apex 2 extra stick. Then compile steps run over the present
 * digital buttons, over every layer's analog groups, and over trackpads. Every step shares the
 * same ref counters, index and lists, so each one continues from the state the previous one left,
 * and the first failure stops the whole run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Services;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using Newtonsoft.Json;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        #region CompileGamepad(XboxLike,Xbox360,DS4,DSense*,DS3,DiInput,Steam,RazerKishi,Switch,Stadia,Luna,Droid)VGBManager


        /// <summary>
        /// Returns true only when every step it runs succeeds. On false, the ref arguments keep
        /// whatever the steps before the failure already wrote to them. Controller types outside
        /// the gamepad family return false without writing anything.
        /// </summary>
        private static bool CompileGamepadVirtualGlobalButtonManager(int layerTotal,
             ref uint currentVirtualGlobalButtonIndex,
                MainXBBindingCollection bindingCollection,
                ref VirtualGlobalButtons virtualGlobalButtons,
                ref RadialMenuVirtualGlobalButtons radialMenuVirtualGlobalButtons,
                ControllerTypeEnum controllerType,
                Byte controllerIndex,
                ref JALRALIA_KERNEL_REMAP[,] remap,
                ref REWASD_CONTROLLER_PROFILE controllerProfile,
                LicenseData licenseData,
                ref UInt32 macroCounter,
                ref UInt32 totalMacroSizeError,
                ref List<Byte[]> slotMacroList,
                ref UInt32 currentMacroIndex,
                Int32 virtualGlobalButtonProcessOffset,
                Int32 virtualGlobalButtonReleaseOffset,
                Boolean controllerAnalogTriggersPresent)
        {
            // A non-gamepad type gives the same false result as a failed step, but nothing is
            // traced for it.
            if (!controllerType.IsGamepad())
            {
                return false;
            }

            // Gives one bit per controller slot. For example, index 3 gives 0x0008. Only indexes 0
            // to 15 produce a nonzero 16-bit mask.
            UInt16 controllerIndexBitmask = (UInt16)(1 << controllerIndex);

            // Tilt mode is read from the base collection only, and it decides the gyro handling
            // for every layer below, shift layers included.
            bool isControllerModeStickVirtual = bindingCollection.GyroTiltDirectionalGroup.IsTiltMode;

            // All Init steps receive the same ref index. Any index one step uses is gone for the
            // steps after it, so changing the order of these calls changes which indexes each
            // group gets.
            if (!InitGamepadStickVirtualGlobalButtons(ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons,
                    controllerIndexBitmask, isControllerModeStickVirtual))
            {
                Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: InitGamepadStickVirtualGlobalButtons failed");
                return false;
            }

            // Stick zone and direction buttons are registered for every gamepad, whatever its
            // type.
            if (!InitGamepadSticksZonesAndDirectionsVirtualGlobalButtons(ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons,
                    controllerIndexBitmask))
            {
                Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: InitGamepadSticksZonesAndDirectionsVirtualGlobalButtons failed");
                return false;
            }

            // Trigger zone buttons are registered only when the caller reports analog triggers.
            // The compile step for trigger zones inside the layer loop uses the same flag.
            if (controllerAnalogTriggersPresent)
            {
                if (!InitGamepadTriggerZonesVirtualGlobalButtons(ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons,
                        controllerIndexBitmask))
                {
                    Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: InitGamepadTriggerZonesVirtualGlobalButtons failed");
                    return false;
                }
            }

            // DS3 analog button zones get their own buttons. They are compiled per layer further
            // down under the same type check.
            if (controllerType.IsSonyDS3())
            {
                if (!InitDS3AnalogButtonsZonesVirtualGlobalButtons(ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons,
                     controllerIndexBitmask))
                {
                    Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: InitDS3AnalogButtonsZonesVirtualGlobalButtons failed");
                    return false;
                }

            }

            // Steam Deck trackpad pressure zones follow the same pattern: registered here and
            // compiled per layer under the same check.
            if (controllerType.IsSteamDeck())
            {
                if (!InitSteamDeckTrackpadPressureZonesVirtualGlobalButtons(ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons,
                     controllerIndexBitmask))
                {
                    Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: InitSteamDeckTrackpadPressureZonesVirtualGlobalButtons failed");
                    return false;
                }
            }

            // Gyro tilt buttons are registered for every gamepad. The tilt-mode flag is passed so
            // the step can register stick-style or axis-style buttons.
            if (!InitGamepadGyroTiltZonesAndDirectionsVirtualGlobalButtons(ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons,
                    controllerIndexBitmask, isControllerModeStickVirtual))
            {
                Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: InitGamepadGyroTiltZonesAndDirectionsVirtualGlobalButtons failed");
                return false;
            }

            // Only the Apex 2 gets buttons for its additional stick.
            if (controllerType.IsFlydigiApex2())
            {
                if (!InitGamepadAdditionalStickVirtualGlobalButtons(ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons,
                     controllerIndexBitmask))
                {
                    Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: InitGamepadAdditionalStickVirtualGlobalButtons failed");
                    return false;
                }
            }

            // Only entries marked present are compiled. ToList copies them before the loop starts,
            // so the called method can change the shared dictionary through its ref argument
            // without breaking the enumeration. Entries it adds are not visited here.
            foreach (KeyValuePair<uint, VirtualGlobalDigitalButton> dbutton in virtualGlobalButtons.VirtualGlobalDigitalButtonsDictionary.Where(vgb => vgb.Value.IsPresent).ToList())
            {
                if (!CompileVirtualGlobalDigitalButtonManager(layerTotal,
                    ref currentVirtualGlobalButtonIndex,
                    bindingCollection,
                    dbutton.Value,
                    ref virtualGlobalButtons,
                    ref radialMenuVirtualGlobalButtons,
                    controllerType,
                    controllerIndex,
                    ref controllerProfile,
                    licenseData,
                    ref macroCounter,
                    ref totalMacroSizeError,
                    ref slotMacroList,
                    ref currentMacroIndex,
                    virtualGlobalButtonProcessOffset,
                    virtualGlobalButtonReleaseOffset))
                {
                    Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: CompileVirtualGlobalDigitalButtonManager failed");
                    return false;
                }
            }

            // Stick and gyro buttons are compiled once for all layers and also receive the remap
            // table. This is the only step in the method that gets the remap table.
            if (!CompileGamepadSticksAndGyroVirtualGlobalButtonManager(layerTotal,
                    ref currentVirtualGlobalButtonIndex,
                    bindingCollection,
                    ref virtualGlobalButtons,
                    controllerType,
                    controllerIndex,
                    ref remap,
                    ref controllerProfile,
                    ref macroCounter,
                    ref totalMacroSizeError,
                    ref slotMacroList,
                    ref currentMacroIndex))
            {
                Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: CompileGamepadSticksAndGyroVirtualGlobalButtonManager failed");
                return false;
            }

            // One flag for the whole run. It is true when the base collection or any shift
            // collection has a gyro-tilt direction, zone or directional-zone mapping. For example,
            // if only the second shift layer maps a gyro zone, the flag is still true, and the
            // gyro compile below runs for every layer, base included.
            Boolean isAnyShiftStickDirectionMapped = bindingCollection.GyroTiltDirectionalGroup.IsAnyDirectionVirtualMappingPresent ||
                                                     bindingCollection.GyroTiltDirectionalGroup.IsAnyZoneVirtualMappingPresent ||
                                                     bindingCollection.GyroTiltDirectionalGroup.IsAnyZoneDirectionalVirtualMappingPresent ||
                                                     bindingCollection.ShiftXBBindingCollections.Any(c => c.GyroTiltDirectionalGroup.IsAnyDirectionVirtualMappingPresent ||
                                                                                                          c.GyroTiltDirectionalGroup.IsAnyZoneVirtualMappingPresent ||
                                                                                                          c.GyroTiltDirectionalGroup.IsAnyZoneDirectionalVirtualMappingPresent);

            // Lean-direction mappings count toward the flag only when the gyro is not in tilt
            // mode.
            if (!isControllerModeStickVirtual)
            {
                isAnyShiftStickDirectionMapped |= bindingCollection.GyroTiltDirectionalGroup.IsLeanDirectionVirtualMappingPresent ||
                                                  bindingCollection.ShiftXBBindingCollections.Any(c => c.GyroTiltDirectionalGroup.IsLeanDirectionVirtualMappingPresent);
            }

            // Layer 0 is the base collection and layer n is shift collection n-1. So layerTotal
            // must not exceed the number of shift collections plus one, or the index at 175 goes
            // out of range. With layerTotal 3, layers 0, 1 and 2 use the base collection, shift[0]
            // and shift[1].
            for (int layerIndex = 0; layerIndex < layerTotal; layerIndex++)
            {
                BaseXBBindingCollection collection;
                if (layerIndex == 0)
                {
                    collection = bindingCollection;
                }
                else
                {
                    collection = bindingCollection.ShiftXBBindingCollections[layerIndex - 1];
                }

                // The left stick is compiled on every layer for every gamepad type. Both trailing
                // flags are false for it.
                LeftStickDirectionalGroup LeftStickDirectionalGroup = collection.LeftStickDirectionalGroup;
                if (!CompileGamepadAnalogGroupZonesVirtualGlobalButtonManager(
                        ref currentVirtualGlobalButtonIndex,
                        collection,
                        LeftStickDirectionalGroup,
                        ref virtualGlobalButtons,
                        ref radialMenuVirtualGlobalButtons,
                        controllerType,
                        controllerIndexBitmask,
                        ref controllerProfile,
                        licenseData,
                        ref macroCounter,
                        layerIndex,
                        ref totalMacroSizeError,
                        ref slotMacroList,
                        ref currentMacroIndex,
                        false,
                        false))
                {
                    Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: CompileGamepadAnalogGroupZonesVirtualGlobalButtonManager failed");
                    return false;
                }

                // Read from the base collection, so the value is the same on every pass even
                // though it is computed inside the loop.
                Boolean isApex2NativeModeStick = controllerType.IsFlydigiApex2() && bindingCollection.AdditionalStickDirectionalGroup.IsNativeMode;

                // Steam-type controllers skip the right-stick zones.
                if (!(controllerType.IsSteam()))
                {
                    RightStickDirectionalGroup RightStickDirectionalGroup = collection.RightStickDirectionalGroup;
                    // The last argument tells the right-stick compile when an Apex 2 extra stick
                    // is in native mode.
                    if (!CompileGamepadAnalogGroupZonesVirtualGlobalButtonManager(
                            ref currentVirtualGlobalButtonIndex,
                            collection,
                            RightStickDirectionalGroup,
                            ref virtualGlobalButtons,
                            ref radialMenuVirtualGlobalButtons,
                            controllerType,
                            controllerIndexBitmask,
                            ref controllerProfile,
                            licenseData,
                            ref macroCounter,
                            layerIndex,
                            ref totalMacroSizeError,
                            ref slotMacroList,
                            ref currentMacroIndex,
                            false,
                            isApex2NativeModeStick))
                    {
                        Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: CompileGamepadAnalogGroupZonesVirtualGlobalButtonManager failed");
                        return false;
                    }
                }

                // The extra stick gets its own zone compile only when it is not in native mode.
                // The two cases are exclusive: native mode goes through the right-stick call
                // above, and non-native mode goes through this block.
                if (controllerType.IsFlydigiApex2() && !isApex2NativeModeStick)
                {
                    AdditionalStickDirectionalGroup AdditionalStickDirectionalGroup = collection.AdditionalStickDirectionalGroup;
                    if (!CompileGamepadAnalogGroupZonesVirtualGlobalButtonManager(
                            ref currentVirtualGlobalButtonIndex,
                            collection,
                            AdditionalStickDirectionalGroup,
                            ref virtualGlobalButtons,
                            ref radialMenuVirtualGlobalButtons,
                            controllerType,
                            controllerIndexBitmask,
                            ref controllerProfile,
                            licenseData,
                            ref macroCounter,
                            layerIndex,
                            ref totalMacroSizeError,
                            ref slotMacroList,
                            ref currentMacroIndex,
                            false,
                            false))
                    {
                        Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: CompileGamepadAnalogGroupZonesVirtualGlobalButtonManager failed");
                        return false;
                    }
                }

                if (controllerAnalogTriggersPresent)
                {
                    // Unlike the stick calls, this step receives the base collection plus the
                    // layer index, not the layer's own collection. The DS3 and Steam Deck steps
                    // below do the same.
                    if (!CompileGamepadAnalogTriggerZonesVirtualGlobalButtonManager(
                            ref currentVirtualGlobalButtonIndex,
                            bindingCollection,
                            ref virtualGlobalButtons,
                            ref radialMenuVirtualGlobalButtons,
                            controllerType,
                            controllerIndexBitmask,
                            ref controllerProfile,
                            licenseData,
                            ref macroCounter,
                            layerIndex,
                            ref totalMacroSizeError,
                            ref slotMacroList,
                            ref currentMacroIndex))
                    {
                        Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: CompileGamepadAnalogTriggerZonesVirtualGlobalButtonManager failed");
                        return false;
                    }
                }

                if (controllerType.IsSonyDS3())
                {
                    // Runs once per layer for DS3 controllers, using the zone buttons registered
                    // by the DS3 Init step above.
                    if (!CompileDS3AnalogButtonsZonesVirtualGlobalButtonManager(
                            ref currentVirtualGlobalButtonIndex,
                            bindingCollection,
                            ref virtualGlobalButtons,
                            ref radialMenuVirtualGlobalButtons,
                            controllerType,
                            controllerIndexBitmask,
                            ref controllerProfile,
                            licenseData,
                            ref macroCounter,
                            layerIndex,
                            ref totalMacroSizeError,
                            ref slotMacroList,
                            ref currentMacroIndex))
                    {
                        Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: CompileDS3AnalogButtonsZonesVirtualGlobalButtonManager failed");
                        return false;
                    }
                }

                if (controllerType.IsSteamDeck())
                {
                    // Runs once per layer for Steam Deck controllers, using the pressure-zone
                    // buttons registered earlier.
                    if (!CompileSteamDeckTrackpadPressureZonesVirtualGlobalButtonManager(
                            ref currentVirtualGlobalButtonIndex,
                            bindingCollection,
                            ref virtualGlobalButtons,
                            ref radialMenuVirtualGlobalButtons,
                            controllerType,
                            controllerIndexBitmask,
                            ref controllerProfile,
                            licenseData,
                            ref macroCounter,
                            layerIndex,
                            ref totalMacroSizeError,
                            ref slotMacroList,
                            ref currentMacroIndex))
                    {
                        Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: CompileSteamDeckTrackpadPressureZonesVirtualGlobalButtonManager failed");
                        return false;
                    }
                }

                // Taken from the current layer's collection, so each layer compiles its own gyro
                // mappings.
                GyroTiltDirectionalGroup GyroTiltDirectionalGroup = collection.GyroTiltDirectionalGroup;

                // When no layer maps any gyro direction or zone, the gyro compile is skipped for
                // every layer.
                if (isAnyShiftStickDirectionMapped)
                {
                    // Tilt mode treats the gyro like a stick and sends it through the same
                    // analog-group compile as the physical sticks. Otherwise, the X and Y/Z axes
                    // are compiled separately.
                    if (isControllerModeStickVirtual)
                    {
                        // True when this layer's gyro drives a virtual stick or an inverted mouse.
                        // The value goes to the group compile as its first flag.
                        Boolean _isBoundToSticks = GyroTiltDirectionalGroup.IsBoundToVirtualLeftStick ||
                                                   GyroTiltDirectionalGroup.IsBoundToVirtualRightStick ||
                                                   GyroTiltDirectionalGroup.IsBoundToAnyInvertedMouse;

                        // A shift layer that maps no gyro directions of its own takes the stick
                        // binding from the base layer. For example, if the base gyro drives the
                        // virtual left stick and shift layer 1 maps only zones, the flag is still
                        // true for layer 1.
                        if (layerIndex > 0 && !GyroTiltDirectionalGroup.IsAnyDirectionVirtualMappingPresent)
                        {
                            if (bindingCollection.GyroTiltDirectionalGroup.IsBoundToVirtualLeftStick ||
                                 bindingCollection.GyroTiltDirectionalGroup.IsBoundToVirtualRightStick ||
                                 bindingCollection.GyroTiltDirectionalGroup.IsBoundToAnyInvertedMouse)
                            {
                                _isBoundToSticks = true;
                            }
                        }

                        // The same analog-group compile as the sticks, with the gyro group, the
                        // binding flag and false for the native-stick flag.
                        if (!CompileGamepadAnalogGroupZonesVirtualGlobalButtonManager(
                                 ref currentVirtualGlobalButtonIndex,
                                 collection,
                                 GyroTiltDirectionalGroup,
                                 ref virtualGlobalButtons,
                                 ref radialMenuVirtualGlobalButtons,
                                 controllerType,
                                 controllerIndexBitmask,
                                 ref controllerProfile,
                                 licenseData,
                                 ref macroCounter,
                                 layerIndex,
                                 ref totalMacroSizeError,
                                 ref slotMacroList,
                                 ref currentMacroIndex,
                                 _isBoundToSticks,
                                 false))
                        {
                            Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: CompileGamepadAnalogGroupZonesVirtualGlobalButtonManager failed");
                            return false;
                        }
                    }
                    else
                    {
                        // The per-axis compiles receive only the gyro group. They do not get the
                        // collection, license data or radial-menu buttons.
                        if (!CompileGamepadGyroXZonesVirtualGlobalButtonManager(
                                ref currentVirtualGlobalButtonIndex,
                                GyroTiltDirectionalGroup,
                                ref virtualGlobalButtons,
                                controllerType,
                                controllerIndexBitmask,
                                ref controllerProfile,
                                ref macroCounter,
                                layerIndex,
                                ref totalMacroSizeError,
                                ref slotMacroList,
                                ref currentMacroIndex))
                        {
                            Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: CompileGamepadGyroXZonesVirtualGlobalButtonManager failed");
                            return false;
                        }

                        // Runs only after the X-axis compile succeeds. It uses the same layer
                        // index and the same ref counters.
                        if (!CompileGamepadGyroYZZonesVirtualGlobalButtonManager(
                          ref currentVirtualGlobalButtonIndex,
                          GyroTiltDirectionalGroup,
                          ref virtualGlobalButtons,
                          controllerType,
                          controllerIndexBitmask,
                          ref controllerProfile,
                          ref macroCounter,
                          layerIndex,
                          ref totalMacroSizeError,
                          ref slotMacroList,
                          ref currentMacroIndex))
                        {
                            Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: CompileGamepadGyroYZZonesVirtualGlobalButtonManager failed");
                            return false;
                        }
                    }
                }
            }

            // Trackpads are compiled once, after the layer loop, with layerTotal passed in, and
            // not once per layer.
            if (IsAnyTrackPadAllowed(controllerType))
            {
                if (!CompileGamepadTrackPadVirtualGlobalButtonManager(layerTotal,
                        ref currentVirtualGlobalButtonIndex,
                        bindingCollection,
                        ref virtualGlobalButtons,
                        controllerType,
                        controllerIndexBitmask,
                        ref controllerProfile,
                        ref macroCounter,
                        ref totalMacroSizeError,
                        ref slotMacroList,
                        ref currentMacroIndex))
                {
                    Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: CompileGamepadTrackPadVirtualGlobalButtonManager failed");
                    return false;
                }

                //see if VirtualGlobalDigitalButton created for saved unallocatedPresetButtonList
                List<KeyValuePair<uint, VirtualGlobalDigitalButton>> vgbList = virtualGlobalButtons.VirtualGlobalDigitalButtonsDictionary.Where(x =>
                    x.Value.IsPresent && x.Value.IsSavedUnallocatedElement).ToList();

                // The filter runs after the trackpad step. It therefore sees digital buttons that
                // are present and marked as saved unallocated elements at that point, including
                // any the steps above have created or marked.
                if (vgbList.Count > 0)
                {
                    foreach (KeyValuePair<uint, VirtualGlobalDigitalButton> dbutton in vgbList)
                    {
                        // Each match goes through the same digital-button compile used at the
                        // start of the method, with the same offsets.
                        if (!CompileVirtualGlobalDigitalButtonManager(layerTotal,
                                ref currentVirtualGlobalButtonIndex,
                                bindingCollection,
                                dbutton.Value,
                                ref virtualGlobalButtons,
                                ref radialMenuVirtualGlobalButtons,
                                controllerType,
                                controllerIndex,
                                ref controllerProfile,
                                licenseData,
                                ref macroCounter,
                                ref totalMacroSizeError,
                                ref slotMacroList,
                                ref currentMacroIndex,
                                virtualGlobalButtonProcessOffset,
                                virtualGlobalButtonReleaseOffset))
                        {
                            Tracer.TraceWrite("CompileGamepadVirtualGlobalButtonManager: CompileVirtualGlobalDigitalButtonManager failed");
                            return false;
                        }
                    }
                }
            }

            // Reached only when every step that ran succeeded. All counters and lists passed by
            // ref now hold this controller's contributions.
            return true;
        }

        #endregion

    }
}
