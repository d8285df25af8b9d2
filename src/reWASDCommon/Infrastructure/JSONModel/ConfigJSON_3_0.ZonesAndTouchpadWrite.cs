/*
 * Copies zone, touchpad, stick-sensitivity and rotation settings from the in-memory binding model
 * into the hardware-device sections of the JSON config object returned by JsonGet. Each writer
 * follows the same path: fetch the JSON root, find the device by index in the hardware list, check
 * the device kind, open its default section (or a numbered shift section), find the trigger,
 * stick, analog button or touchpad element, and set only the fields whose values differ from a
 * fixed value or from the group's Default* properties. The IsXxx predicates mirror the writers'
 * conditions so callers can skip a write when nothing would change. Lookup failures either return
 * false, which callers trace and stop on, or silently return.
 */
using XBEliteWPF.Infrastructure;
using System.Collections.Generic;
using System.ServiceProcess;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using Manatee.Json;
using Manatee.Json.Schema;
using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;
using JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using reWASDConfigJSON_3_0;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.KeyBindingsModel;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {

        /// <summary>
        /// Emits a trigger binding only when it has at least one activator description or virtual
        /// mapping. Otherwise nothing is written. The entry is written through the button writers,
        /// the mapped button first and then its activators.
        /// </summary>
        private void WriteGamepadMappedTrigger(byte deviceIndex, XBBinding binding, bool isShift, ShiftModificatorNum shiftNum = ShiftModificatorNum.Shift1)
        {
            if (!binding.IsAnyActivatorDescriptionPresent && !binding.IsAnyActivatorVirtualMappingPresent)
                return;

            // though we're handling triggers, we're working with buttons here
            WriteGamepadMappedButton(deviceIndex, binding, isShift, shiftNum);
            WriteGamepadMappedButtonActivators(deviceIndex, binding, isShift, shiftNum);
        }

        /// <summary>
        /// Writes up to three trigger zone thresholds (Low, Med, High) for one trigger of the
        /// gamepad at deviceIndex. Returns false when the JSON root, hardware list, device, trigger
        /// element, zone list or any needed zone cannot be obtained. It also returns false when the
        /// device is not a "gamepad" or the hardware list is empty.
        /// </summary>
        private bool FillTriggerZones(byte deviceIndex, ZoneValues triggerZoneValues, LeftRightEnum triggerName)
        {
            RewasdJson json = JsonGet(false);
            if (json == null)
                return false;
            List<HardwareDevice> list_HardwareDevice = JsonGetDevicesHardwareList(ref json, true);
            if (list_HardwareDevice == null)
                return false;
            if (list_HardwareDevice.Count == 0)
                return false;
            HardwareDevice device = JsonGetDeviceHardware(deviceIndex, ref list_HardwareDevice);
            if (device == null)
                return false;
            // Trigger zones are only written for a device named "gamepad". A mouse or other device
            // makes the whole call fail rather than being skipped.
            if (device.Name.ToString() != "gamepad")
            {
                return false;
            }
            HardwareDeviceDefault deviceDefault = JsonGetDeviceHardwareDefault(ref device, true);
            TriggerElement triggerElement = JsonGetDeviceHardwareTrigger(ref deviceDefault, triggerName, true);
            if (triggerElement == null)
            {
                return false;
            }
            List<ZoneElement> list_ZoneElement = JsonGetDeviceHardwareTriggerZoneList(ref triggerElement, true);
            if (list_ZoneElement == null)
            {
                return false;
            }

            // Each zone is compared with a fixed literal (960, 11562, 22164), and a value equal to
            // it writes nothing. For example, Low=960, Med=12000 and High=22164 fetch and set only
            // the Med zone, so its X becomes 12000.
            if (triggerZoneValues.Low != 960)
            {
                // If a Low lookup fails here, the method returns false. Zones set earlier in the
                // same call are not rolled back; this holds for every zone step below.
                ZoneElement lowZone = JsonGetZone(ref list_ZoneElement, ZoneName.Low, true);
                if (lowZone == null)
                    return false;

                lowZone.X = triggerZoneValues.Low;
            }

            if (triggerZoneValues.Med != 11562)
            {
                ZoneElement medZone = JsonGetZone(ref list_ZoneElement, ZoneName.Med, true);
                if (medZone == null)
                    return false;

                medZone.X = triggerZoneValues.Med;
            }

            if (triggerZoneValues.High != 22164)
            {
                ZoneElement highZone = JsonGetZone(ref list_ZoneElement, ZoneName.High, true);
                if (highZone == null)
                    return false;

                highZone.X = triggerZoneValues.High;
            }
            
            return true;
        }

        private bool FillAnalogGroupZonesInternal(XBBindingDirectionalGroups.BaseDirectionalAnalogGroup analogGroup, List<ZoneElement> zoneList)
        {
            // Either axis differing is enough to emit the zone. A group with XLow at its default
            // but YLow changed still writes the zone, and X gets the unchanged XLow.
            if (analogGroup.XLow != analogGroup.DefaultXLow || analogGroup.YLow != analogGroup.DefaultYLow)
            {
                ZoneElement lowZone = JsonGetZone(ref zoneList, ZoneName.Low, true);
                if (lowZone == null)
                    return false;

                lowZone.X = analogGroup.XLow;

                // Equal axes write an X-only zone. Example: XLow=YLow=3000 with defaults of 2000
                // produces X=3000 and no Y. XLow=3000 with YLow=4000 writes Y=4000 only if
                // IsZonesShapeChangeAllowed is true. Otherwise Y is dropped and only X is kept.
                if (analogGroup.IsZonesShapeChangeAllowed && analogGroup.YLow != analogGroup.XLow)
                {
                    lowZone.Y = analogGroup.YLow;
                }
            }

            if (analogGroup.XMed != analogGroup.DefaultXMed || analogGroup.YMed != analogGroup.DefaultYMed)
            {
                ZoneElement medZone = JsonGetZone(ref zoneList, ZoneName.Med, true);
                if (medZone == null)
                    return false;

                medZone.X = analogGroup.XMed;

                if (analogGroup.IsZonesShapeChangeAllowed && analogGroup.YMed != analogGroup.XMed)
                {
                    medZone.Y = analogGroup.YMed;
                }
            }

            if (analogGroup.XHigh != analogGroup.DefaultXHigh || analogGroup.YHigh != analogGroup.DefaultYHigh)
            {
                ZoneElement highZone = JsonGetZone(ref zoneList, ZoneName.High, true);
                if (highZone == null)
                    return false;

                highZone.X = analogGroup.XHigh;

                if (analogGroup.IsZonesShapeChangeAllowed && analogGroup.YHigh != analogGroup.XHigh)
                {
                    highZone.Y = analogGroup.YHigh;
                }
            }

            return true;
        }

        /// <summary>
        /// Finds the stick element (stickType) for the device at deviceIndex and hands its zone
        /// list to FillAnalogGroupZonesInternal. Unlike the trigger and analog-button writers, it
        /// accepts a device named either "gamepad" or "mouse".
        /// </summary>
        private bool FillAnalogGroupZones(byte deviceIndex, StickEnum stickType, XBBindingDirectionalGroups.BaseDirectionalAnalogGroup analogGroup)
        {
            RewasdJson json;
            List<HardwareDevice> list_HardwareDevice;
            HardwareDevice device;
            HardwareDeviceDefault deviceDefault = null;
            StickElement stickElement;
            List<ZoneElement> zoneList;

            {
                json = JsonGet(false);
                if (json == null)
                    return false;
                list_HardwareDevice = JsonGetDevicesHardwareList(ref json, true);
                if (list_HardwareDevice == null)
                    return false;
                if (list_HardwareDevice.Count == 0)
                    return false;
                device = JsonGetDeviceHardware(deviceIndex, ref list_HardwareDevice);
                if (device == null)
                    return false;
                // Both device kinds are accepted because sticks can live on either. Any other name
                // returns false before the default section is touched.
                if (device.Name.ToString() != "gamepad" && device.Name.ToString() != "mouse")
                {
                    return false;
                }
                deviceDefault = JsonGetDeviceHardwareDefault(ref device, true);
                stickElement = JsonGetDeviceHardwareStick(ref deviceDefault, stickType, true);
                if (stickElement == null)
                {
                    return false;
                }
                zoneList = JsonGetDeviceHardwareStickZoneList(ref stickElement, true);
                if (zoneList == null)
                {
                    return false;
                }
            }

            // The result of the internal fill is passed straight through. False means a zone
            // lookup failed part way, and earlier zones may already be set.
            if (!FillAnalogGroupZonesInternal(analogGroup, zoneList))
                return false;
            
            return true;
        }

        /// <summary>
        /// Writes Low/Med/High pressure zones for one analog button, identified by buttonId, on the
        /// gamepad at deviceIndex. It follows the same lookup chain and failure returns as
        /// FillTriggerZones.
        /// </summary>
        private bool FillAnalogButtonZones(byte deviceIndex, ZoneValues analogButtonZoneValues, long buttonId)
        {
            RewasdJson json = JsonGet(false);
            if (json == null)
                return false;
            List<HardwareDevice> list_HardwareDevice = JsonGetDevicesHardwareList(ref json, true);
            if (list_HardwareDevice == null)
                return false;
            if (list_HardwareDevice.Count == 0)
                return false;
            HardwareDevice device = JsonGetDeviceHardware(deviceIndex, ref list_HardwareDevice);
            if (device == null)
                return false;
            if (device.Name.ToString() != "gamepad")
            {
                return false;
            }
            HardwareDeviceDefault deviceDefault = JsonGetDeviceHardwareDefault(ref device, true);
            AnalogButtonElement analogButtonElement = JsonGetDeviceHardwareAnalogButton(ref deviceDefault, buttonId, true);
            if (analogButtonElement == null)
            {
                return false;
            }
            List<ZoneElement> list_ZoneElement = JsonGetDeviceHardwareAnalogButtonZoneList(ref analogButtonElement, true);
            if (list_ZoneElement == null)
            {
                return false;
            }

            // Low is skipped for two values, 0 and 10, not just one. Med is skipped only at 91 and
            // High only at 172. Example: Low=10, Med=91, High=200 writes just High.X=200.
            if (analogButtonZoneValues.Low != 0 && analogButtonZoneValues.Low != 10)
            {
                ZoneElement lowZone = JsonGetZone(ref list_ZoneElement, ZoneName.Low, true);
                if (lowZone == null)
                    return false;

                lowZone.X = analogButtonZoneValues.Low;
            }

            if (analogButtonZoneValues.Med != 91)
            {
                ZoneElement medZone = JsonGetZone(ref list_ZoneElement, ZoneName.Med, true);
                if (medZone == null)
                    return false;

                medZone.X = analogButtonZoneValues.Med;
            }

            if (analogButtonZoneValues.High != 172)
            {
                ZoneElement highZone = JsonGetZone(ref list_ZoneElement, ZoneName.High, true);
                if (highZone == null)
                    return false;

                highZone.X = analogButtonZoneValues.High;
            }

            return true;
        }

        /// <summary>
        /// Walks the ten analog-capable buttons in a fixed order: bumpers, four face buttons, then
        /// four D-pad directions. For each button whose zones changed, it calls
        /// FillAnalogButtonZones with the matching GamepadButtons id. Each binding is passed
        /// directly as the ZoneValues argument.
        /// </summary>
        private bool CheckAndFillAnalogButtonsZones(MainXBBindingCollection bindings, byte deviceIndex)
        {
            if (IsAnalogButtonZonesChanged(bindings.LeftBumper))
            {
                if (!FillAnalogButtonZones(deviceIndex, bindings.LeftBumper, (long)GamepadButtons.LB))
                {
                    // The first failing button logs a trace and returns false. Buttons after it
                    // are not attempted, and zones already written for earlier buttons stay in the
                    // JSON.
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing LeftBumper zones failed");
                    return false;
                }
            }

            if (IsAnalogButtonZonesChanged(bindings.RightBumper))
            {
                if (!FillAnalogButtonZones(deviceIndex, bindings.RightBumper, (long)GamepadButtons.RB))
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing RightBumper zones failed");
                    return false;
                }
            }

            if (IsAnalogButtonZonesChanged(bindings.DS3CrossAnalog))
            {
                if (!FillAnalogButtonZones(deviceIndex, bindings.DS3CrossAnalog, (long)GamepadButtons.DS3Cross))
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing DS3CrossAnalog zones failed");
                    return false;
                }
            }

            if (IsAnalogButtonZonesChanged(bindings.DS3CircleAnalog))
            {
                if (!FillAnalogButtonZones(deviceIndex, bindings.DS3CircleAnalog, (long)GamepadButtons.DS3Circle))
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing DS3CircleAnalog zones failed");
                    return false;
                }
            }

            if (IsAnalogButtonZonesChanged(bindings.DS3SquareAnalog))
            {
                if (!FillAnalogButtonZones(deviceIndex, bindings.DS3SquareAnalog, (long)GamepadButtons.DS3Square))
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing DS3SquareAnalog zones failed");
                    return false;
                }
            }

            if (IsAnalogButtonZonesChanged(bindings.DS3TriangleAnalog))
            {
                if (!FillAnalogButtonZones(deviceIndex, bindings.DS3TriangleAnalog, (long)GamepadButtons.DS3Triangle))
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing DS3TriangleAnalog zones failed");
                    return false;
                }
            }

            if (IsAnalogButtonZonesChanged(bindings.DS3DPADUpAnalog))
            {
                if (!FillAnalogButtonZones(deviceIndex, bindings.DS3DPADUpAnalog, (long)GamepadButtons.DPAD_Up))
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing DS3DPADUpAnalog zones failed");
                    return false;
                }
            }

            if (IsAnalogButtonZonesChanged(bindings.DS3DPADDownAnalog))
            {
                if (!FillAnalogButtonZones(deviceIndex, bindings.DS3DPADDownAnalog, (long)GamepadButtons.DPAD_Down))
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing DS3DPADDownAnalog zones failed");
                    return false;
                }
            }

            if (IsAnalogButtonZonesChanged(bindings.DS3DPADLeftAnalog))
            {
                if (!FillAnalogButtonZones(deviceIndex, bindings.DS3DPADLeftAnalog, (long)GamepadButtons.DPAD_Left))
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing DS3DPADLeftAnalog zones failed");
                    return false;
                }
            }

            if (IsAnalogButtonZonesChanged(bindings.DS3DPADRightAnalog))
            {
                if (!FillAnalogButtonZones(deviceIndex, bindings.DS3DPADRightAnalog, (long)GamepadButtons.DPAD_Right))
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing DS3DPADRightAnalog zones failed");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Predicts whether WriteBaseTouchpadSettings would set anything for this group, using the
        /// same thresholds. It returns true on the first condition met. For a shift group,
        /// mainTouchpadGroup is the unshifted group it is compared against.
        /// </summary>
        private bool IsTouchpadSettingsNonDefault(
            XBBindingDirectionalGroups.BaseTouchpadDirectionalGroup touchpadGroup,
            bool isShift = false,
            XBBindingDirectionalGroups.BaseTouchpadDirectionalGroup mainTouchpadGroup = null
            )
        {
            if (!isShift)
            {
                // Because && binds tighter than ||, this reads as: the analog mode differs from
                // its default, or the group is digital and has a zone-click setting. Both checks
                // apply only to the unshifted group.
                if (touchpadGroup.TouchpadAnalogMode != touchpadGroup.DefaultTouchpadAnalogMode ||
                    touchpadGroup.TouchpadDigitalMode && touchpadGroup.TouchpadZoneClickRequired != null)
                    return true;
            }

            // shift settings are always saved with spring mode to deactivate the touchpad as virtual stick
            if (touchpadGroup.TouchpadAnalogMode && touchpadGroup.SpringMode)
            {
                // An analog touchpad in spring mode always counts as non-default, in both the main
                // and the shift sections.
                return true;
            }
            else if (isShift && mainTouchpadGroup != null)
            {
                // A shift group counts as changed when its mode, diagonal flag or XLow differs
                // from the main group. A zone-click setting also counts, but only when the shift
                // group has one that differs, because a null zone-click on the shift side is
                // treated as matching.
                if (!(touchpadGroup.TouchpadAnalogMode == mainTouchpadGroup.TouchpadAnalogMode &&
                    (touchpadGroup.TouchpadZoneClickRequired == null || touchpadGroup.TouchpadZoneClickRequired == mainTouchpadGroup.TouchpadZoneClickRequired) &&
                    touchpadGroup.IsDiagonalDirections == mainTouchpadGroup.IsDiagonalDirections &&
                    touchpadGroup.XLow == mainTouchpadGroup.XLow))
                {
                    return true;
                }
                    
            }

            if (touchpadGroup.TouchpadAnalogMode)
            {
                // Analog XLow only matters when spring mode is off and the touchpad drives a
                // virtual left or right stick. This matches the condition under which the writer
                // emits a Low zone.
                if (touchpadGroup.XLow != touchpadGroup.DefaultXLow && !touchpadGroup.SpringMode &&
                    (touchpadGroup.IsBoundToVirtualLeftStick || touchpadGroup.IsBoundToVirtualRightStick))
                {
                    return true;
                }
                else if (touchpadGroup.ScaleFactorX != 100u || touchpadGroup.ScaleFactorY != 100u)
                {
                    // A scale factor of 100 counts as unset, and values above 200 are ignored.
                    // Example: X=150 returns true here. X=250 with Y=150 and non-radial zoning
                    // skips this line but returns true at the next check, because Y is within
                    // range and differs from X.
                    if (touchpadGroup.ScaleFactorX != 100u &&
                        touchpadGroup.ScaleFactorX <= 200u)
                    {
                        return true;
                    }
                    if (!touchpadGroup.IsRadialZoning && touchpadGroup.ScaleFactorY != touchpadGroup.ScaleFactorX)
                    {
                        if (touchpadGroup.ScaleFactorX <= 200u ||
                            touchpadGroup.ScaleFactorY <= 200u)
                        {
                            return true;
                        }
                    }
                }

                // Any flick-stick value differing from what IsFlickStickDefault accepts makes the
                // analog group non-default.
                if (!touchpadGroup.IsFlickStickDefault())
                {
                    return true;
                }
            }
            
            // In digital mode, a changed XLow (written as Deadzone) or enabled diagonal directions
            // is enough.
            if (touchpadGroup.TouchpadDigitalMode)
            {
                if (touchpadGroup.XLow != touchpadGroup.DefaultXLow)
                {
                    return true;
                }
                else if (touchpadGroup.IsDiagonalDirections)
                {
                    return true;
                }
            }

            // Per-touchpad mouse sensitivity only counts when the group does not follow the global
            // value. Either axis differing from GlobalMouseSensitivity qualifies.
            if (!touchpadGroup.IsUseGlobalMouseSensitivity)
            {
                if (touchpadGroup.MouseSensitivity != touchpadGroup.GlobalMouseSensitivity || touchpadGroup.MouseSensitivityY != touchpadGroup.GlobalMouseSensitivity)
                {
                    return true;
                }
            }

            // Smoothing counts only when it is within 1..32 and not 32. Values of 0, negatives and
            // anything above 32 are treated as nothing to write.
            if (touchpadGroup.MouseSmoothing != 32 &&
                (touchpadGroup.MouseSmoothing > 0 && touchpadGroup.MouseSmoothing <= 32))
            {
                return true;
            }

            if (!(touchpadGroup.Sensitivity is null) && !touchpadGroup.IsSensitivityDefault())
            {
                return true;
            }

            // Axis sensitivity counts only within 1..32768 and not equal to 13573. Example: 20000
            // qualifies, while 0, 40000 and 13573 do not. The same test is applied to Y below.
            if (touchpadGroup.XSensitivity > 0 && touchpadGroup.XSensitivity <= 32768 &&
                touchpadGroup.XSensitivity != 13573)
            {
                return true;
            }

            if (touchpadGroup.YSensitivity > 0 && touchpadGroup.YSensitivity <= 32768 &&
                touchpadGroup.YSensitivity != 13573)
            {
                return true;
            }

            // Rotation counts only for the unshifted group, and only when it is non-zero and
            // within -45..45. A rotation of 60 is ignored entirely.
            if (!isShift && touchpadGroup.Rotation != 0 && touchpadGroup.Rotation >= -45 && touchpadGroup.Rotation <= 45)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes one touchpad element (id 1 or 2) into either the device's default section or its
        /// shift section. Fields are filled only when they differ from fixed values, from the
        /// group's defaults or, for shift groups, from the main group. Nested Mouse, Curves and
        /// Sensitivity objects are created only when a field inside them is set.
        /// </summary>
        private void WriteBaseTouchpadSettings(
            byte id,
            ref HardwareDevice device,
            XBBindingDirectionalGroups.BaseTouchpadDirectionalGroup touchpadGroup,
            bool isShift = false,
            XBBindingDirectionalGroups.BaseTouchpadDirectionalGroup mainTouchpadGroup = null,
            ShiftModificatorNum shiftModificatorNum = ShiftModificatorNum.Shift1)
        {
            TouchpadElement touchpadElement;

            if (!isShift)
            {
                HardwareDeviceDefault deviceDefault = JsonGetDeviceHardwareDefault(ref device, true);
                touchpadElement = JsonGetDeviceHardwareTouchpad(ref deviceDefault, id, true);
            }
            else
            {
                // The shift section is looked up with shiftModificatorNum + 1.
                // WriteTouchpadSettings passes the collection's number minus one, so collection
                // number 2 arrives as enum value 1 and opens shift section 2.
                HardwareDeviceShift deviceShift = JsonGetDeviceHardwareShift(ref device, (int)shiftModificatorNum + 1, true);
                touchpadElement = JsonGetDeviceHardwareTouchpad(ref deviceShift, id, true);
            }
            // A missing element ends the method silently. There is no return value, so callers
            // cannot tell that nothing was written.
            if (touchpadElement == null)
            {
                return;
            }

            touchpadElement.Id = id;
            // Id and Mode are set on every element that is reached, even when no other field
            // changes. Mode is Digital when TouchpadDigitalMode is true and Analog otherwise.
            touchpadElement.Mode = touchpadGroup.TouchpadDigitalMode ? TouchpadMode.Digital : TouchpadMode.Analog;

            if (touchpadGroup.TouchpadAnalogMode)
            {
                if (touchpadGroup.SpringMode)
                {
                    touchpadElement.SpringMode = true;
                }

                // Scale factors are written only when the touchpad is bound to a virtual stick,
                // with the same 100/200 limits as in the predicate. When zoning is non-radial and
                // the axes differ, each axis is written separately if it is at most 200.
                if (touchpadGroup.IsBoundToVirtualLeftStick || touchpadGroup.IsBoundToVirtualRightStick)
                {
                    if (touchpadGroup.ScaleFactorX != 100u || touchpadGroup.ScaleFactorY != 100u)
                    {
                        if (touchpadGroup.ScaleFactorX != 100u &&
                            touchpadGroup.ScaleFactorX <= 200u)
                        {
                            touchpadElement.ScaleFactorX = touchpadGroup.ScaleFactorX;
                        }
                        if (!touchpadGroup.IsRadialZoning && touchpadGroup.ScaleFactorY != touchpadGroup.ScaleFactorX)
                        {
                            if (touchpadGroup.ScaleFactorX <= 200u)
                            {
                                touchpadElement.ScaleFactorX = touchpadGroup.ScaleFactorX;
                            }
                            if (touchpadGroup.ScaleFactorY <= 200u)
                            {
                                touchpadElement.ScaleFactorY = touchpadGroup.ScaleFactorY;
                            }
                        }
                    }
                }

                if (touchpadGroup.XLow != touchpadGroup.DefaultXLow && !touchpadGroup.SpringMode &&
                (touchpadGroup.IsBoundToVirtualLeftStick || touchpadGroup.IsBoundToVirtualRightStick))
                {
                    // The Low zone is requested from a new, empty list, and that list is attached
                    // to the element only when a zone comes back. Any Zones list the element
                    // already had is replaced rather than merged.
                    List<ZoneElement> list_ZoneElement = new List<ZoneElement>();
                    ZoneElement lowZone = JsonGetZone(ref list_ZoneElement, ZoneName.Low, true);
                    if (lowZone != null)
                    {
                        lowZone.X = touchpadGroup.XLow;
                        touchpadElement.Zones = list_ZoneElement;
                    }
                }

                // For a shift group, XLow is compared against the main group instead of
                // DefaultXLow. A shift deadzone equal to the default is still written when the
                // main group uses a different one. Spring mode suppresses it in both branches.
                if (isShift && mainTouchpadGroup != null && touchpadGroup.XLow != mainTouchpadGroup.XLow && !touchpadGroup.SpringMode)
                {
                    List<ZoneElement> list_ZoneElement = new List<ZoneElement>();
                    ZoneElement lowZone = JsonGetZone(ref list_ZoneElement, ZoneName.Low, true);
                    if (lowZone != null)
                    {
                        lowZone.X = touchpadGroup.XLow;
                        touchpadElement.Zones = list_ZoneElement;
                    }
                }

                if (!touchpadGroup.IsUseGlobalMouseSensitivity)
                {
                    if (touchpadGroup.MouseSensitivity != touchpadGroup.GlobalMouseSensitivity ||
                        touchpadGroup.MouseSensitivityY != touchpadGroup.GlobalMouseSensitivity)
                    {
                        // The Mouse object is created on first use and shared by the sensitivity,
                        // smoothing and flick blocks below. It stays null when none of them apply.
                        if (touchpadElement.Mouse is null)
                        {
                            touchpadElement.Mouse = new MouseConfig();
                        }

                        // Each axis is written independently. When only Y differs from the global
                        // value, Mouse gets SensitivityY and leaves Sensitivity unset.
                        if (touchpadGroup.MouseSensitivity != touchpadGroup.GlobalMouseSensitivity)
                        {
                            touchpadElement.Mouse.Sensitivity = touchpadGroup.MouseSensitivity;
                        }

                        if (touchpadGroup.MouseSensitivityY != touchpadGroup.GlobalMouseSensitivity)
                        {
                            touchpadElement.Mouse.SensitivityY = touchpadGroup.MouseSensitivityY;
                        }
                    }
                }

                if (touchpadGroup.MouseSmoothing != 32 &&
                    (touchpadGroup.MouseSmoothing > 0 && touchpadGroup.MouseSmoothing <= 32))
                {
                    if (touchpadElement.Mouse is null)
                    {
                        touchpadElement.Mouse = new MouseConfig();
                    }

                    touchpadElement.Mouse.Smoothing = touchpadGroup.MouseSmoothing;
                }

                if (!touchpadGroup.IsFlickStickDefault())
                {
                    if (touchpadElement.Mouse is null)
                    {
                        touchpadElement.Mouse = new MouseConfig();
                    }

                    // Within a non-default flick configuration, each field is still skipped when
                    // it equals its literal (500, 100, 20000). Flick smoothing is skipped when
                    // IsMouseFlickSmoothingDefault holds.
                    if (touchpadGroup.FlickStickSensitivity != 500)
                    {
                        touchpadElement.Mouse.FlickSensitivity = touchpadGroup.FlickStickSensitivity;
                    }

                    if (touchpadGroup.FlickStickDuration != 100)
                    {
                        touchpadElement.Mouse.FlickDuration = touchpadGroup.FlickStickDuration;
                    }

                    if (touchpadGroup.FlickStickThreshold != 20000)
                    {
                        touchpadElement.Mouse.FlickThreshold = touchpadGroup.FlickStickThreshold;
                    }

                    if (!touchpadGroup.IsMouseFlickSmoothingDefault())
                    {
                        touchpadElement.Mouse.FlickSmoothing = touchpadGroup.MouseFlickSmoothing;
                    }
                }

                if (!(touchpadGroup.Sensitivity is null) && !touchpadGroup.IsSensitivityDefault())
                {
                    if (touchpadElement.Curves is null)
                    {
                        touchpadElement.Curves = new Curves();
                    }
                    // The deflection curve is filled into the element's Curves object, which is
                    // created here when absent. It is written only when the group has a
                    // Sensitivity object that is not the default.
                    FillStickDeflection(touchpadElement.Curves, touchpadGroup.Sensitivity, touchpadGroup);
                }
            }

            if (touchpadGroup.TouchpadDigitalMode)
            {
                if (touchpadGroup.IsDiagonalDirections)
                {
                    touchpadElement.DiagonalZones = true;
                }

                // A zone-click setting is copied whenever it is present, in both the main and the
                // shift sections. The shift block below can overwrite it with the same value.
                if (touchpadGroup.TouchpadZoneClickRequired != null)
                {
                    touchpadElement.ZoneClickRequired = touchpadGroup.TouchpadZoneClickRequired;
                }

                if (touchpadGroup.XLow != touchpadGroup.DefaultXLow)
                {
                    touchpadElement.Deadzone = touchpadGroup.XLow;
                }

                // A shift group also writes the fields where it differs from the main group.
                // DiagonalZones can therefore be written as false to switch off diagonals that the
                // main touchpad enables.
                if (isShift && mainTouchpadGroup != null)
                {
                    if (touchpadGroup.IsDiagonalDirections != mainTouchpadGroup.IsDiagonalDirections)
                    {
                        touchpadElement.DiagonalZones = touchpadGroup.IsDiagonalDirections;
                    }

                    // The zone-click setting is written when the shift group has one and the main
                    // group either has none or a different one. A null shift value never clears
                    // the main value.
                    if (touchpadGroup.TouchpadZoneClickRequired != null && mainTouchpadGroup.TouchpadZoneClickRequired == null ||
                        (touchpadGroup.TouchpadZoneClickRequired != null && mainTouchpadGroup.TouchpadZoneClickRequired != null && touchpadGroup.TouchpadZoneClickRequired != mainTouchpadGroup.TouchpadZoneClickRequired))
                    {
                        touchpadElement.ZoneClickRequired = touchpadGroup.TouchpadZoneClickRequired;
                    }

                    if (touchpadGroup.XLow != mainTouchpadGroup.XLow)
                    {
                        touchpadElement.Deadzone = touchpadGroup.XLow;
                    }
                }
            }

            // Axis sensitivity sits outside the mode blocks, so it is written for both analog and
            // digital touchpads. It uses the same 1..32768, not-13573 test as the predicate.
            if (touchpadGroup.XSensitivity > 0 && touchpadGroup.XSensitivity <= 32768 &&
                touchpadGroup.XSensitivity != 13573)
            {
                if (touchpadElement.Sensitivity is null)
                {
                    touchpadElement.Sensitivity = new Sensitivity();
                }
                touchpadElement.Sensitivity.X = touchpadGroup.XSensitivity;
            }

            if (touchpadGroup.YSensitivity > 0 && touchpadGroup.YSensitivity <= 32768 &&
                touchpadGroup.YSensitivity != 13573)
            {
                if (touchpadElement.Sensitivity is null)
                {
                    touchpadElement.Sensitivity = new Sensitivity();
                }
                touchpadElement.Sensitivity.Y = touchpadGroup.YSensitivity;
            }

            // Rotation goes only into the default section. Shift elements never receive it,
            // matching the predicate's !isShift check.
            if (!isShift && touchpadGroup.Rotation != 0 && touchpadGroup.Rotation >= -45 && touchpadGroup.Rotation <= 45)
            {
                touchpadElement.Rotation = touchpadGroup.Rotation;
            }
        }

        /// <summary>
        /// Writes touchpads 1 and 2 from the main bindings, then the same two touchpads for every
        /// shift collection. Each write is guarded by IsTouchpadSettingsNonDefault, so elements are
        /// created only where something would be set.
        /// </summary>
        private void WriteTouchpadSettings(MainXBBindingCollection bindings, ref HardwareDevice device)
        {
            if (IsTouchpadSettingsNonDefault(bindings.Touchpad1DirectionalGroup))
            {
                WriteBaseTouchpadSettings(id: 1, device: ref device, touchpadGroup: bindings.Touchpad1DirectionalGroup);
            }

            if (IsTouchpadSettingsNonDefault(bindings.Touchpad2DirectionalGroup))
            {
                WriteBaseTouchpadSettings(id: 2, device: ref device, touchpadGroup: bindings.Touchpad2DirectionalGroup);
            }

            List<ShiftXBBindingCollection> ShiftXBBindingCollections = bindings.ShiftXBBindingCollections;

            if (ShiftXBBindingCollections.Count > 0)
            {
                foreach (ShiftXBBindingCollection eachShiftBinding in ShiftXBBindingCollections)
                {
                    // Shift groups are compared against the main collection's group for the same
                    // touchpad id. Without this, each shift section would repeat settings already
                    // inherited from the main section.
                    if (IsTouchpadSettingsNonDefault(touchpadGroup: eachShiftBinding.Touchpad1DirectionalGroup,
                        isShift: true, mainTouchpadGroup: bindings.Touchpad1DirectionalGroup))
                    {
                        WriteBaseTouchpadSettings(id: 1, device: ref device, touchpadGroup: eachShiftBinding.Touchpad1DirectionalGroup,
                            isShift: true, mainTouchpadGroup: bindings.Touchpad1DirectionalGroup,
                            shiftModificatorNum: (ShiftModificatorNum)(eachShiftBinding.ShiftModificatorNum - 1));
                    }

                    if (IsTouchpadSettingsNonDefault(touchpadGroup: eachShiftBinding.Touchpad2DirectionalGroup,
                        isShift: true, mainTouchpadGroup: bindings.Touchpad2DirectionalGroup))
                    {
                        WriteBaseTouchpadSettings(id: 2, device: ref device, touchpadGroup: eachShiftBinding.Touchpad2DirectionalGroup,
                            isShift: true, mainTouchpadGroup: bindings.Touchpad2DirectionalGroup,
                            shiftModificatorNum: (ShiftModificatorNum)(eachShiftBinding.ShiftModificatorNum - 1));
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when either axis has a sensitivity within 1..32768 that differs from
        /// 13573. Example: X=0 and Y=13573 count as default. X=20000 does not, whatever Y is.
        /// </summary>
        private bool IsStickSensitivityDefault(XBBindingDirectionalGroups.BaseDirectionalAnalogGroup directionalGroup)
        {
            if ((directionalGroup.XSensitivity > 0 && directionalGroup.XSensitivity <= 32768 && directionalGroup.XSensitivity != 13573) ||
                (directionalGroup.YSensitivity > 0 && directionalGroup.YSensitivity <= 32768 && directionalGroup.YSensitivity != 13573))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes stick sensitivity into the default section, or into the shift section numbered
        /// shiftModificatorNum + 1. Returns true when there is nothing to write, and false only
        /// when the stick element cannot be obtained.
        /// </summary>
        private bool SaveDirectionalGroupStickSensitivity(ref HardwareDevice device,
            XBBindingDirectionalGroups.BaseDirectionalAnalogGroup directionalGroup,
            StickEnum stickEnum, bool isShift = false, ShiftModificatorNum shiftModificatorNum = ShiftModificatorNum.Shift1)
        {
            if (!IsStickSensitivityDefault(directionalGroup))
            {
                StickElement stickElement;
                if (!isShift)
                {
                    HardwareDeviceDefault deviceDefault = JsonGetDeviceHardwareDefault(ref device, true);
                    stickElement = JsonGetDeviceHardwareStick(ref deviceDefault, stickEnum, true);
                }
                else
                {
                    HardwareDeviceShift deviceShift = JsonGetDeviceHardwareShift(ref device, (int)shiftModificatorNum + 1, true);
                    stickElement = JsonGetDeviceHardwareStick(ref deviceShift, stickEnum, true);
                }
                
                if (stickElement == null)
                {
                    return false;
                }

                // The actual per-axis fields are filled by FillStickSensivity from the same
                // directional group.
                FillStickSensivity(ref stickElement, directionalGroup);
            }

            return true;
        }

        /// <summary>
        /// Rotation counts as default when it is zero or outside -45..45. For example, 30 is
        /// non-default, while -60 is treated as default and is never written.
        /// </summary>
        private bool IsStickRotationDefault(XBBindingDirectionalGroups.BaseDirectionalAnalogGroup directionalGroup)
        {
            if (directionalGroup.Rotation != 0 && directionalGroup.Rotation >= -45 && directionalGroup.Rotation <= 45)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes stick rotation into the device's default section only. There is no shift variant.
        /// Returns false only when the stick element lookup fails.
        /// </summary>
        private bool SaveDirectionalGroupStickRotation(ref HardwareDevice device,
            XBBindingDirectionalGroups.BaseDirectionalAnalogGroup directionalGroup,
            StickEnum stickEnum)
        {
            if (!IsStickRotationDefault(directionalGroup))
            {
                HardwareDeviceDefault deviceDefault = JsonGetDeviceHardwareDefault(ref device, true);
                StickElement stickElement = JsonGetDeviceHardwareStick(ref deviceDefault, stickEnum, true);
                
                if (stickElement == null)
                {
                    return false;
                }

                // Repeats the range test from IsStickRotationDefault, so only a non-zero rotation
                // within -45..45 reaches the element.
                if (directionalGroup.Rotation != 0 && directionalGroup.Rotation >= -45 && directionalGroup.Rotation <= 45)
                {
                    stickElement.Rotation = directionalGroup.Rotation;
                }
            }
            return true;
        }
    }
}
