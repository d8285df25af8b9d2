/*
 * Converts keyboard and mouse binding collections into the version 3.0 JSON config. It appends
 * mapping entries to the shared mapping list that JsonGet and JsonGetMappingList return, and fills
 * per-device hardware sections on the same root. WriteBasePeripheralBindingCollection writes the
 * mapped buttons and their activators. For a mouse it then sends the stick and scroll bindings
 * through the gamepad writers and calls WriteMouseStickHardware last. WritePeripheralHardware
 * separately emits hardware-condition mappings per button through WritePeripheralButtonHardware.
 * Most stick, zone and scroll values are written only when they pass range checks and differ from
 * specific fixed values, so the output stays sparse.
 */
using XBEliteWPF.Infrastructure;
using System.Xml.Linq;
using reWASDCommon.Enums;
using reWASDConfigJSON_3_0;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using reWASDMapping = XBEliteWPF.Infrastructure.reWASDMapping;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
#region Write Gamepad packing

        /// <summary>
        /// Write peripheral button hardware
        /// </summary>
        /// <param name="deviceIndex">device index in config</param>
        /// <param name="binding">button binding</param>
        /// <param name="isShift">is written collection shift</param>
        /// <param name="shiftNum">shift collection num</param>
        private void WritePeripheralButtonHardware(byte deviceIndex, ControllerBinding binding, bool isShift, ShiftModificatorNum shiftNum = ShiftModificatorNum.Shift1)
        {
            // Without a JSON root there is nowhere to write, so the binding is silently dropped.
            var json = JsonGet();
            if (json == null)
                return;

            // The mapping list is fetched before the mapping is built, but it is only null-checked
            // just before the append at the end.
            var mappingList = JsonGetMappingList(ref json, true);

            // Each call builds a fresh Mapping, so the Condition and Hardware null checks below
            // always take the creating branch here.
            var mapping = new Mapping();
            //condition
            if (mapping.Condition == null)
                mapping.Condition = new Condition();
            //shift Id
            if (isShift)
                mapping.Condition.ShiftId = (int) shiftNum + 1;
            //hardware
            if (mapping.Condition.Hardware == null)
                mapping.Condition.Hardware = new ConditionHardware();
            //device Id
            mapping.Condition.Hardware.DeviceId = deviceIndex + 1;
            //button Id
            var buttonId = reWASDMapping.KeyScanCodes.KeyScanCodeV2.GetIndex(binding.XBBinding.KeyScanCode);
            // Mouse digital codes are rebased after the index lookup, for example index 253
            // becomes 253 - 252 + 1 = 2, while keyboard codes keep their raw index.
            if (binding.XBBinding.KeyScanCode.IsMouseDigital)
                buttonId = buttonId - 252 + 1;
            // The button id from the index lookup, rebased for mouse digital codes, goes into the
            // hardware condition alongside the one-based DeviceId set above.
            mapping.Condition.Hardware.ButtonId = buttonId;
            //description
            var description = binding.XBBinding.KeyScanCode.Description;
            // An empty or null description leaves the Description field unset rather than writing
            // an empty string.
            if (!string.IsNullOrEmpty(description))
                mapping.Condition.Hardware.Description = description;

            //hardware
            if (mapping.Hardware == null)
                mapping.Hardware = new MappingHardware();

            // Only an explicit Unmapped target sets the Unmap flag; any other remap leaves the
            // hardware block empty apart from being created.
            if (binding.XBBinding.RemapedTo== GamepadButtonDescription.Unmapped)
                mapping.Hardware.Unmap = true;

            //put mapping
            if (mappingList == null)
                return;
            // Each qualifying binding adds one new entry; nothing here checks for an existing
            // mapping with the same condition.
            mappingList.Add(mapping);
        }

        /// <summary>
        /// Write peripheral button hardware binding.
        /// </summary>
        /// <param name="deviceIndex">device index in config</param>
        /// <param name="bindings">bindings</param>
        private bool WritePeripheralHardware(byte deviceIndex, BaseXBBindingCollection bindings)
        {
            // Shift collections carry a one-based number, while ShiftModificatorNum is used
            // zero-based. Collection number 2 becomes enum value 1 here, and
            // WritePeripheralButtonHardware adds 1 back to give ShiftId 2.
            var isShiftCollection = bindings.IsShiftCollection;
            // Main collections keep Shift1, but isShift is false for them, so no ShiftId is
            // written.
            var shiftModificator = ShiftModificatorNum.Shift1;
            if (isShiftCollection)
                shiftModificator = (ShiftModificatorNum)(((ShiftXBBindingCollection)bindings).ShiftModificatorNum - 1);

            foreach (var bind in bindings.ControllerBindings)
            {
                // Inherited bindings in a shift collection are skipped, so shift layers only emit
                // the entries they define themselves.
                if (isShiftCollection && bind.XBBinding.IsInheritedBinding)
                    continue;
                
                // A binding needs both an existing hardware mapping and a key scan code that
                // KeyScanCodeV2 accepts before its index is looked up.
                if (!IsPeripheralHWMappingExist(bind) || !reWASDMapping.KeyScanCodes.KeyScanCodeV2.IsValid(bind.XBBinding.KeyScanCode))
                    continue;
                var index = reWASDMapping.KeyScanCodes.KeyScanCodeV2.GetIndex(bind.XBBinding.KeyScanCode);
                // Standard keyboard codes whose index exceeds 0xff (255) are skipped, so only
                // single-byte indexes reach the unmap-validity check.
                if (bind.XBBinding.KeyScanCode.IsCategoryKeyboardStandart && index > 0xff)
                    continue;
                // Standard keyboard keys must also pass the macro compiler's unmap-validity test
                // on that index; other categories skip this test.
                if (bind.XBBinding.KeyScanCode.IsCategoryKeyboardStandart && !reWASDCommon.MacroCompilers.MacroCompiler.IsKeyboardUnmapValid(index))
                    continue;

                // The target device index depends on the key's category, so one keyboard or mouse
                // can spread its buttons across several device entries.
                var index2 = CalculatePeripheralDeviceIndex(deviceIndex, bind.XBBinding.KeyScanCode.KeyScanCodeCategory);
                // The computed index is cast to byte without the 0 to 255 range check that
                // WriteBasePeripheralBindingCollection applies.
                WritePeripheralButtonHardware((byte)index2, bind, isShiftCollection, shiftModificator);
            }

            // Returns true whatever the bindings contain; skipped bindings do not change the
            // result.
            return true;
        }

        /// <summary>
        /// Writes the low, medium and high zones of an analog group into the stick's zone list.
        /// Each zone is touched only if its X or Y differs from the group's default for that zone.
        /// </summary>
        private void FillStickClassZones(BaseDirectionalAnalogGroup analogGroup, ref StickClass stickClass)
        {
            // A null stick class, or a null zone list from JsonGetDeviceHardwareStickZoneList,
            // ends the method with nothing written.
            if (stickClass == null)
                return;
            var zones = JsonGetDeviceHardwareStickZoneList(ref stickClass, true);
            if (zones == null)
                return;

            //zoneLow
            if (analogGroup.XLow != analogGroup.DefaultXLow || analogGroup.YLow != analogGroup.DefaultYLow)
            {
                // A null zone from JsonGetZone leaves that level unwritten while the other levels
                // are still processed.
                var zone = JsonGetZone(ref zones, ZoneName.Low, true);
                if (zone != null)
                {
                    // X is always written for a changed zone. Y is written only when the group
                    // allows zone shape changes and Y differs from X. For example, XLow 2000 with
                    // YLow 2000 writes only X, while YLow 3000 with shape changes allowed writes
                    // both.
                    zone.X = analogGroup.XLow;
                    if (analogGroup.IsZonesShapeChangeAllowed && analogGroup.YLow != analogGroup.XLow)
                        zone.Y = analogGroup.YLow;
                }
            }
            //zoneMed
            if (analogGroup.XMed != analogGroup.DefaultXMed || analogGroup.YMed != analogGroup.DefaultYMed)
            {
                // Medium zone follows the same rule as the low zone: X is always written, and Y
                // only when shape changes are allowed and Y differs.
                var zone = JsonGetZone(ref zones, ZoneName.Med, true);
                if (zone != null)
                {
                    zone.X = analogGroup.XMed;
                    if (analogGroup.IsZonesShapeChangeAllowed && analogGroup.YMed != analogGroup.XMed)
                        zone.Y = analogGroup.YMed;
                }
            }
            //zoneHigh
            if (analogGroup.XHigh != analogGroup.DefaultXHigh || analogGroup.YHigh != analogGroup.DefaultYHigh)
            {
                // High zone uses the same X and Y rule as the low and medium zones.
                var zone = JsonGetZone(ref zones, ZoneName.High, true);
                if (zone != null)
                {
                    zone.X = analogGroup.XHigh;
                    if (analogGroup.IsZonesShapeChangeAllowed && analogGroup.YHigh != analogGroup.XHigh)
                        zone.Y = analogGroup.YHigh;
                }
            }
        }

        /// <summary>
        /// Answers whether WriteMouseStickSettings would write at least one value, using the same
        /// conditions in the same order. The two methods must be kept in step, or a stick section
        /// could be created and left empty, or values could be lost.
        /// </summary>
        private bool IsWriteMouseStickSettings(BaseDirectionalAnalogGroup mouseDirectionalGroup)
        {
            //SpringMode
            if (!mouseDirectionalGroup.SpringMode)
                return true;
            //NoiseFilter
            if (mouseDirectionalGroup.NoiseFilter > 0u && mouseDirectionalGroup.NoiseFilter != 3u && mouseDirectionalGroup.NoiseFilter <= 20u)
                return true;
            //ReturnTime
            if (mouseDirectionalGroup.ReturnTime > 0 && mouseDirectionalGroup.ReturnTime != 30)
                return true;
            //Smoothing
            if (mouseDirectionalGroup.Smoothing > 0u && mouseDirectionalGroup.Smoothing != 3u && mouseDirectionalGroup.Smoothing <= 9u)
                return true;
            //Deadzone
            if (!mouseDirectionalGroup.SpringMode && mouseDirectionalGroup.XLow > 0 && mouseDirectionalGroup.XLow <= 32768)
                return true;
            //ScaleFactor
            if (mouseDirectionalGroup.ScaleFactorX != 1500u || mouseDirectionalGroup.ScaleFactorY != 1500u)
            {
                // A changed X scale factor counts only within 1 to 5000.
                if (mouseDirectionalGroup.ScaleFactorX != 1500u && mouseDirectionalGroup.ScaleFactorX > 0u && mouseDirectionalGroup.ScaleFactorX <= 5000u)
                    return true;
                // For non-radial zoning, differing X and Y factors count if either lies in 1 to
                // 5000. For example, X 1500 with Y 2000 counts here even though the previous check
                // rejected X.
                if (!mouseDirectionalGroup.IsRadialZoning && mouseDirectionalGroup.ScaleFactorY != mouseDirectionalGroup.ScaleFactorX)
                    if (mouseDirectionalGroup.ScaleFactorX > 0u && mouseDirectionalGroup.ScaleFactorX <= 5000u
                        || mouseDirectionalGroup.ScaleFactorY > 0u && mouseDirectionalGroup.ScaleFactorY <= 5000u)
                        return true;
            }
            //Sensitivity
            if (mouseDirectionalGroup.Sensitivity != null && !mouseDirectionalGroup.IsSensitivityDefault())
                return true;

            // Reached only when every property matches the skipped values or falls outside its
            // range, meaning nothing would be written.
            return false;
        }

        /// <summary>
        /// Copies mouse stick values onto the JSON stick class, each only under the condition
        /// IsWriteMouseStickSettings tests for it; fields that fail their check are left untouched.
        /// </summary>
        private void WriteMouseStickSettings(BaseDirectionalAnalogGroup mouseDirectionalGroup, ref StickClass stickClass)
        {
            // Null inputs end the method with nothing written.
            if (mouseDirectionalGroup == null || stickClass == null)
                return;

            //SpringMode
            if (!mouseDirectionalGroup.SpringMode)
                stickClass.SpringMode = mouseDirectionalGroup.SpringMode;
            //NoiseFilter
            if (mouseDirectionalGroup.NoiseFilter > 0u && mouseDirectionalGroup.NoiseFilter != 3u && mouseDirectionalGroup.NoiseFilter <= 20u)
                stickClass.NoiseFilter = mouseDirectionalGroup.NoiseFilter;
            //ReturnTime
            if (mouseDirectionalGroup.ReturnTime > 0 && mouseDirectionalGroup.ReturnTime != 30)
                stickClass.ReturnTime = mouseDirectionalGroup.ReturnTime;
            //Smoothing
            if (mouseDirectionalGroup.Smoothing > 0u && mouseDirectionalGroup.Smoothing != 3u && mouseDirectionalGroup.Smoothing <= 9u)
                stickClass.Smoothing = mouseDirectionalGroup.Smoothing;
            //Deadzone
            if (!mouseDirectionalGroup.SpringMode && mouseDirectionalGroup.XLow > 0 && mouseDirectionalGroup.XLow <= 32768)
                stickClass.Deadzone = mouseDirectionalGroup.XLow;
            //ScaleFactor
            if (mouseDirectionalGroup.ScaleFactorX != 1500u || mouseDirectionalGroup.ScaleFactorY != 1500u)
            {
                // Covers a changed X factor on its own, whatever the zoning mode.
                if (mouseDirectionalGroup.ScaleFactorX != 1500u && mouseDirectionalGroup.ScaleFactorX > 0u && mouseDirectionalGroup.ScaleFactorX <= 5000u)
                    stickClass.ScaleFactorX = mouseDirectionalGroup.ScaleFactorX;
                // For non-radial zoning with unequal factors, both axes are written when each is
                // within range. For example, X 1500 and Y 2000 gives ScaleFactorX 1500 and
                // ScaleFactorY 2000, while radial zoning with the same values writes neither.
                if (!mouseDirectionalGroup.IsRadialZoning && mouseDirectionalGroup.ScaleFactorY != mouseDirectionalGroup.ScaleFactorX)
                {
                    if (mouseDirectionalGroup.ScaleFactorX > 0u && mouseDirectionalGroup.ScaleFactorX <= 5000u)
                        stickClass.ScaleFactorX = mouseDirectionalGroup.ScaleFactorX;
                    if (mouseDirectionalGroup.ScaleFactorY > 0u && mouseDirectionalGroup.ScaleFactorY <= 5000u)
                        stickClass.ScaleFactorY = mouseDirectionalGroup.ScaleFactorY;
                }
            }

            //Sensitivity
            if (mouseDirectionalGroup.Sensitivity != null && !mouseDirectionalGroup.IsSensitivityDefault())
            {
                // Curves is created on demand so FillStickDeflection always receives an object to
                // fill.
                if (stickClass.Curves == null) stickClass.Curves = new Curves();
                //fill
                FillStickDeflection(stickClass.Curves, mouseDirectionalGroup.Sensitivity, mouseDirectionalGroup);
            }
        }

        /// <summary>
        /// Writes the mouse's hardware section for one collection. It adds X and Y unmap mappings
        /// when the mouse stick is unmapped, then writes stick, zone and scroll-delta settings into
        /// the device default for main collections or into the numbered shift entry for shift
        /// collections.
        /// </summary>
        private void WriteMouseStickHardware(byte groupIndex, byte deviceIndex, BaseXBBindingCollection bindings, bool isShift, ShiftModificatorNum shiftNum = ShiftModificatorNum.Shift1)
        {
            var json = JsonGet();
            if (json == null)
                return;

            // The mapping list is only used for the unmap entries; the settings below go into the
            // device hardware section instead.
            var mappingList = JsonGetMappingList(ref json, true);

            if (mappingList != null && bindings.MouseDirectionalGroup.IsUnmapped)
            {
                // An unmapped mouse stick produces two separate mappings, one per axis, both on
                // the same device index.
                var mappingX = PrepareStickAxisUnmapMapping(deviceIndex, StickEnum.Mouse, Axis.X, isShift, shiftNum);
                mappingList.Add(mappingX);
                var mappingY = PrepareStickAxisUnmapMapping(deviceIndex, StickEnum.Mouse, Axis.Y, isShift, shiftNum);
                mappingList.Add(mappingY);
            }

            var isScrollDelta = false;
            var isScrollDeltaDefault = false;
            // The scroll-up and scroll-down bindings may be absent, so both are null-checked
            // before their deltas are read.
            var axisdescrUp = bindings.GetXBBindingByGamepadButton(GamepadButton.BTN_MOUSE_SCROLL_UP);
            var axisdescrDown = bindings.GetXBBindingByGamepadButton(GamepadButton.BTN_MOUSE_SCROLL_DOWN);
            if (bindings.IsMainCollection)
            {
                // Scroll deltas are considered only for the main collection. A delta in 1 to 10
                // other than 2 on either direction sets isScrollDelta, for example up 5 with down
                // 2.
                if (axisdescrUp != null && (axisdescrUp.MouseScrollDelta > 0 && axisdescrUp.MouseScrollDelta <= 10 && axisdescrUp.MouseScrollDelta != 2)
                    || axisdescrDown != null && (axisdescrDown.MouseScrollDelta > 0 && axisdescrDown.MouseScrollDelta <= 10 && axisdescrDown.MouseScrollDelta != 2))
                    isScrollDelta = true;
                // When the two directions do not share a delta, isScrollDeltaDefault lets a delta
                // of 2 also be written below. With up 5 and down 2, both are written; if they
                // counted as the same, only up 5 would be.
                if (!((MainXBBindingCollection)bindings).IsSameScrollDelta)
                    isScrollDeltaDefault = true;
            }

                
            // The hardware entry is created only when stick settings, spring-mode zone changes or
            // scroll deltas have something to write, so an unchanged mouse adds no device section.
            if (IsWriteMouseStickSettings(bindings.MouseDirectionalGroup) || bindings.MouseDirectionalGroup.SpringMode && bindings.MouseDirectionalGroup.IsZoneChangesPresent() || isScrollDelta)
            {
                // The device is looked up or created as a mouse under the given group and device
                // index; a null result skips all settings.
                var commonDevice = GetPeripheralHardware(ref json, groupIndex, deviceIndex, "mouse", null);
                if (commonDevice != null)
                {
                    // Main-layer settings go into the device default. Shift layers write only
                    // stick data into their shift entry, so mouse, keyboard and scroll settings
                    // are never written for shifts.
                    if (!isShift)
                    {
                        // write mouse settings
                        if (bindings.IsMainCollection)
                        {
                            // Mouse settings are written only when they are not the defaults and
                            // the device has no Mouse block yet, so a block already present is not
                            // overwritten.
                            if (!IsMouseSettingsDefaults((MainXBBindingCollection)bindings) && commonDevice.Mouse == null)
                                WriteMouseSettings(commonDevice, (MainXBBindingCollection)bindings);
                            // Keyboard repeat settings ride on the same device entry and are
                            // written whenever the repeat rate is not Native.
                            if (((MainXBBindingCollection)bindings).VirtualKeyboardRepeatRate != KeyboardRepeatType.Native)
                                WriteKeyboardSettings(commonDevice, (MainXBBindingCollection)bindings);
                        }
                        // deviceDefault
                        var deviceDefault = JsonGetDeviceHardwareDefault(ref commonDevice);
                        // A null device default skips the stick and scroll writes but keeps the
                        // mouse and keyboard settings already written above.
                        if (deviceDefault != null)
                        {
                            // stick
                            if (IsWriteMouseStickSettings(bindings.MouseDirectionalGroup) || bindings.MouseDirectionalGroup.SpringMode && bindings.MouseDirectionalGroup.IsZoneChangesPresent())
                            {
                                // The stick class is fetched only after the same condition that
                                // gated the device lookup, so it is not added when only scroll
                                // deltas changed.
                                var stickClass = JsonGetDeviceHardwareStickClass(ref deviceDefault);
                                if (stickClass != null)
                                {
                                    if (IsWriteMouseStickSettings(bindings.MouseDirectionalGroup))
                                        WriteMouseStickSettings(bindings.MouseDirectionalGroup, ref stickClass);
                                    // Zones are written only in spring mode; without spring mode
                                    // the deadzone comes from XLow through WriteMouseStickSettings
                                    // instead.
                                    if (bindings.MouseDirectionalGroup.SpringMode && bindings.MouseDirectionalGroup.IsZoneChangesPresent())
                                        FillStickClassZones(bindings.MouseDirectionalGroup, ref stickClass);
                                }
                            }

                            // mouse settings
                            if (isScrollDelta)
                            {
                                // Scrolls is created only when isScrollDelta is set, which keeps
                                // an empty scroll section out of the output.
                                if (deviceDefault.Scrolls == null)
                                    deviceDefault.Scrolls = new Scrolls();
                                // Each direction is written independently, so one direction can be
                                // present while the other is left out.
                                if (axisdescrUp != null && deviceDefault.Scrolls != null
                                    && axisdescrUp.MouseScrollDelta > 0 && axisdescrUp.MouseScrollDelta <= 10
                                    && (isScrollDeltaDefault || axisdescrUp.MouseScrollDelta != 2))
                                    deviceDefault.Scrolls.ScrollUpDelta = axisdescrUp.MouseScrollDelta;
                                if (axisdescrDown != null && deviceDefault.Scrolls != null
                                    && axisdescrDown.MouseScrollDelta > 0 && axisdescrDown.MouseScrollDelta <= 10
                                    && (isScrollDeltaDefault || axisdescrDown.MouseScrollDelta != 2))
                                    deviceDefault.Scrolls.ScrollDownDelta = axisdescrDown.MouseScrollDelta;
                            }
                                
                        }
                    }
                    else
                    {
                        // The shift entry id is one-based, so enum Shift1 (zero-based) maps to
                        // entry 1.
                        var deviceProfileShift = JsonGetDeviceHardwareShift(ref commonDevice, (int)shiftNum + 1);
                        if (deviceProfileShift != null)
                        {
                            // stick
                            if (IsWriteMouseStickSettings(bindings.MouseDirectionalGroup) || bindings.MouseDirectionalGroup.SpringMode && bindings.MouseDirectionalGroup.IsZoneChangesPresent())
                            {
                                // Shift layers reuse the same stick and zone rules as the device
                                // default.
                                var stickClass = JsonGetDeviceHardwareStickClass(ref deviceProfileShift);
                                if (stickClass != null)
                                {
                                    if (IsWriteMouseStickSettings(bindings.MouseDirectionalGroup))
                                        WriteMouseStickSettings(bindings.MouseDirectionalGroup, ref stickClass);
                                    if (bindings.MouseDirectionalGroup.SpringMode && bindings.MouseDirectionalGroup.IsZoneChangesPresent())
                                        FillStickClassZones(bindings.MouseDirectionalGroup, ref stickClass);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Write base binding collection action (it's better to use for peripheral).
        /// </summary>
        /// <param name="controllerFamily">current controller family</param>
        /// <param name="groupIndex">config group index</param>
        /// <param name="deviceIndex">config device index</param>
        /// <param name="isMouse">is mouse bindings</param>
        /// <param name="bindings">bindings</param>
        /// <param name="shiftModificators">shift modificators</param>
        private bool WriteBasePeripheralBindingCollection(ControllerFamily controllerFamily, byte groupIndex, byte deviceIndex, bool isMouse, BaseXBBindingCollection bindings, ShiftModificatorDictionary shiftModificators)
        {

            // Writes one peripheral binding collection. It handles key and mouse-button bindings
            // first, then for mice the stick and scroll bindings, and finally the mouse stick
            // hardware, which must come after the mapped buttons for the same collection.
            var isShiftCollection = bindings.IsShiftCollection;
            var shiftModificator = ShiftModificatorNum.Shift1;
            if (isShiftCollection)
                shiftModificator = (ShiftModificatorNum)(((ShiftXBBindingCollection) bindings).ShiftModificatorNum - 1);

            // binding
            foreach (var bind in bindings.ControllerBindings)
            {
                // Inherited bindings in shift collections are skipped so a shift layer does not
                // duplicate the main layer's mappings.
                if (isShiftCollection && bind.XBBinding.IsInheritedBinding)
                    continue;

                // A binding without a mapping is still kept when it has an activator description,
                // so its activators are written.
                if (!IsPeripheralMappingExist(bind) && !bind.XBBinding.IsAnyActivatorDescriptionPresent)
                    continue;

                // mapping
                if (bind.XBBinding.KeyScanCode.KeyScanCodeCategory == KeyScanCodeCategory.KeyboardStandart
                    || bind.XBBinding.KeyScanCode.KeyScanCodeCategory == KeyScanCodeCategory.KeyboardSystem
                    || bind.XBBinding.KeyScanCode.KeyScanCodeCategory == KeyScanCodeCategory.KeyboardConsumer
                    || bind.XBBinding.KeyScanCode.KeyScanCodeCategory == KeyScanCodeCategory.MouseDigital)
                {
                    // Only the four listed categories reach the peripheral writers; mouse analog
                    // and any other category are handled elsewhere or ignored.
                    var deviceIndex2 = CalculatePeripheralDeviceIndex(deviceIndex, bind.XBBinding.KeyScanCode.KeyScanCodeCategory);
                    // The range check guards the byte cast, so an index outside 0 to 255 drops the
                    // binding instead of wrapping.
                    if (deviceIndex2 >= 0 && deviceIndex2 <= 255)
                    {
                        // The button mapping is written before its activators, with false and 0u
                        // passed as the writer's last two arguments.
                        WritePeripheralMappedButton(controllerFamily, (byte)deviceIndex2, bind, isShiftCollection, shiftModificator, false, 0u);
                        WritePeripheralMappedButtonActivators(controllerFamily, (byte)deviceIndex2, bind, isShiftCollection, shiftModificator);
                    }
                }
            }

            if (isMouse)
            {
                // All mouse stick and scroll bindings share one device index, derived for the
                // MouseAnalog category, and the same index is reused for the stick hardware below.
                var deviceIndex2 = CalculatePeripheralDeviceIndex(deviceIndex, KeyScanCodeCategory.MouseAnalog);
                // The collection is enumerated directly as XBBinding items, unlike the
                // ControllerBindings loop above, and only mouse stick or scroll buttons are kept.
                foreach (XBBinding xbBinding in bindings)
                {
                    if (!xbBinding.GamepadButton.IsMouseStick() && !xbBinding.GamepadButton.IsMouseScroll())
                        continue;
                    
                    // IsMappingExist is called with false, and bindings with only an activator
                    // description still pass.
                    if (IsMappingExist(xbBinding, false) || xbBinding.IsAnyActivatorDescriptionPresent)
                    { 
                        // Mouse stick and scroll bindings go through the gamepad writer.
                        WriteGamepadMappedButton((byte)deviceIndex2, xbBinding, isShiftCollection, shiftModificator, false, 0u);
                        //unmap
                        if (xbBinding.GamepadButton.IsMouseScroll() && xbBinding.IsUnmapped)
                            WriteGamepadButtonHardware((byte)deviceIndex2, xbBinding, isShiftCollection, shiftModificator);
                    }
                }
                // mouse stick
                WriteMouseStickHardware(groupIndex, (byte)deviceIndex2, bindings, isShiftCollection, shiftModificator);
            }
            
            // Returns true whatever the bindings contain, including when bindings are skipped or
            // out of range.
            return true;
        }

#endregion //Write Gamepad packing
    }
}
