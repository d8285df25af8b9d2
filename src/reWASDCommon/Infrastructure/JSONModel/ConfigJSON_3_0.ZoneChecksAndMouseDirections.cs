/*
 * Helpers for a partial converter class that moves controller configuration between the in-memory
 * binding model and the JSON configuration model. They test trigger and analog-button zones
 * against fixed numbers, and they translate mouse button ids, direction strings and direction
 * enums into key scan codes. They also collapse activator, sequence type, turbo, toggle and repeat
 * count into one JSON mode. Check methods decide whether a binding carries a virtual mapping, an
 * unmap, a hardware remap or a rumble setting inside a tested range. Zone getters look up a named
 * zone in a trigger, analog button or stick element and can add it when it is missing, and the two
 * zone copiers feed those lookups into an analog group's X and Y thresholds.
 */
namespace reWASDCommon.Infrastructure.JSONModel
{
    using JalraLia.NET.Common.Utils;
    using XBEliteWPF.Infrastructure;
    using Manatee.Json.Schema;
    using reWASDCommon.Enums;
    using reWASDCommon.Infrastructure.KeyBindingsModel;
    using System;
    using XBEliteWPF.Infrastructure.KeyBindingsModel;
    using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
    using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
    using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
    using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
    using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
    using XBEliteWPF.Utils.XBUtilModel;

    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Root JSON model built by JsonCreate in the constructor; it stays null when that call
        /// throws, so code that uses it must allow for null.
        /// </summary>
        private reWASDConfigJSON_3_0.RewasdJson _reWASDconfigJson;
        

        /// <summary>
        /// Both condition dictionaries are created before the try, so they exist even when
        /// JsonCreate fails. An exception from JsonCreate is passed to Tracer.TraceException and
        /// swallowed, so construction does not fail because of it.
        /// </summary>
        public ConfigJSON_3_0()
        {
            _maskItemConditionDictionary = new ObservableDictionary<UInt32, MaskItemCondition>();
            _maskItemConditionCollectionDictionary = new ObservableDictionary<UInt32, MaskItemConditionCollection>();
            try
            {
                _reWASDconfigJson = this.JsonCreate();
            }
            catch (Exception exc)
            {
                Tracer.TraceException(exc);
            }
        }

        #region ZONES VALUES CHANGED CHECK

        /// <summary>
        /// Returns true when any of the left trigger's Low, Med, High or RightDeadZone values
        /// differs from the fixed numbers below; all four must match for false. For example, Low
        /// 960, Med 11562, High 22164 and RightDeadZone 30000 gives true.
        /// </summary>
        private bool IsLeftTriggerZonesChanged(MainXBBindingCollection bindings)
        {
            if (bindings.LeftTrigger.Low != 960
                || bindings.LeftTrigger.Med != 11562
                || bindings.LeftTrigger.High != 22164
                || bindings.LeftTrigger.RightDeadZone != 32768)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same test as IsLeftTriggerZonesChanged, with the same four fixed numbers, applied to the
        /// right trigger.
        /// </summary>
        private bool IsRightTriggerZonesChanged(MainXBBindingCollection bindings)
        {
            if (bindings.RightTrigger.Low != 960
                || bindings.RightTrigger.Med != 11562
                || bindings.RightTrigger.High != 22164
                || bindings.RightTrigger.RightDeadZone != 32768)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares only Low, Med and High against three fixed numbers, with no dead-zone check;
        /// Low 10, Med 91 and High 172 is the only combination that gives false.
        /// </summary>
        private bool IsAnalogButtonZonesChanged(ZoneValues zoneValues)
        {
            if (zoneValues.Low != 10
                || zoneValues.Med != 91
                || zoneValues.High != 172)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region MOUSE BUTTON, DIRECTION

        /// <summary>
        /// Maps ids 1 to 5 onto Left, Right, Middle, XButton1 and XButton2. Any other id, such as
        /// 0, 6 or a negative value, returns false with mouse left at Left, so only the return
        /// value tells a real Left from a failure.
        /// </summary>
        private Boolean ConvertMouseButtonId(Int64 mouseButtonId, out MouseButton mouse)
        {
            mouse = MouseButton.Left;

            if (mouseButtonId >= 1 && mouseButtonId <= 5)
            {
                switch (mouseButtonId)
                {
                    case 1:
                        mouse = MouseButton.Left;
                        return true;
                    case 2:
                        mouse = MouseButton.Right;
                        return true;
                    case 3:
                        mouse = MouseButton.Middle;
                        return true;
                    case 4:
                        mouse = MouseButton.XButton1;
                        return true;
                    case 5:
                        mouse = MouseButton.XButton2;
                        return true;
                }
            }

            // Reached only for ids outside 1 to 5, because every case inside the range returns.
            return false;
        }

        /// <summary>
        /// Maps each of the four directions to its mouse-axis scan code; any other direction value
        /// gives NoMap.
        /// </summary>
        private KeyScanCodeV2 FindKeyScanCodeByMouseDirection(reWASDConfigJSON_3_0.Direction mouseDirection)
        {
            switch (mouseDirection)
            {
                case reWASDConfigJSON_3_0.Direction.Left:
                    return KeyScanCodeV2.MouseXLeft;
                case reWASDConfigJSON_3_0.Direction.Right:
                    return KeyScanCodeV2.MouseXRight;
                case reWASDConfigJSON_3_0.Direction.Up:
                    return KeyScanCodeV2.MouseYUp;
                case reWASDConfigJSON_3_0.Direction.Down:
                    return KeyScanCodeV2.MouseYDown;
                default:
                    return KeyScanCodeV2.NoMap;
            }
        }

        /// <summary>
        /// Flick codes exist only for Left and Right, so Up, Down or any other value gives NoMap.
        /// GetMouseDirection turns both MOUSE_X_LEFT and MOUSE_FLICK_LEFT into Left, so the
        /// direction alone does not tell a flick from an axis move; which of the two lookups is
        /// used decides that.
        /// </summary>
        private KeyScanCodeV2 FindKeyScanCodeByMouseFlickDirection(reWASDConfigJSON_3_0.Direction mouseDirection)
        {
            switch (mouseDirection)
            {
                case reWASDConfigJSON_3_0.Direction.Left:
                    return KeyScanCodeV2.MouseFlickLeft;
                case reWASDConfigJSON_3_0.Direction.Right:
                    return KeyScanCodeV2.MouseFlickRight;
                default:
                    return KeyScanCodeV2.NoMap;
            }
        }

        /// <summary>
        /// Wheel directions map one to one onto the four wheel scan codes, matching what
        /// GetMouseWheelDirection produces from the MOUSE_WHEEL_ strings; other values give NoMap.
        /// </summary>
        private KeyScanCodeV2 FindKeyScanCodeByWheelDirection(reWASDConfigJSON_3_0.Direction wheelDirection)
        {
            switch (wheelDirection)
            {
                case reWASDConfigJSON_3_0.Direction.Left:
                    return KeyScanCodeV2.MouseWheelLeft;
                case reWASDConfigJSON_3_0.Direction.Right:
                    return KeyScanCodeV2.MouseWheelRight;
                case reWASDConfigJSON_3_0.Direction.Up:
                    return KeyScanCodeV2.MouseWheelUp;
                case reWASDConfigJSON_3_0.Direction.Down:
                    return KeyScanCodeV2.MouseWheelDown;
                default:
                    return KeyScanCodeV2.NoMap;
            }
        }

        /// <summary>
        /// Parses a mouse-move string by exact, case-sensitive match. X and flick strings collapse
        /// onto the same Left or Right, flick has no Up or Down, and wheel strings are not
        /// recognised here. Any unmatched string, null included, returns false with direction left
        /// at Left.
        /// </summary>
        private Boolean GetMouseDirection(string decription, out reWASDConfigJSON_3_0.Direction direction )
        {
            direction = reWASDConfigJSON_3_0.Direction.Left;

            switch (decription)
            {
                case "MOUSE_X_LEFT":
                case "MOUSE_FLICK_LEFT":
                    direction = reWASDConfigJSON_3_0.Direction.Left;
                    return true;

                case "MOUSE_X_RIGHT":
                case "MOUSE_FLICK_RIGHT":
                    direction = reWASDConfigJSON_3_0.Direction.Right;
                    return true;

                case "MOUSE_Y_UP":
                    direction = reWASDConfigJSON_3_0.Direction.Up;
                    return true;

                case "MOUSE_Y_DOWN":
                    direction = reWASDConfigJSON_3_0.Direction.Down;
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Counterpart of GetMouseDirection for the four MOUSE_WHEEL_ strings only. MOUSE_X_ or
        /// flick strings return false, and direction stays Left on failure, so only the return
        /// value signals success.
        /// </summary>
        private Boolean GetMouseWheelDirection(string decription, out reWASDConfigJSON_3_0.Direction direction)
        {
            direction = reWASDConfigJSON_3_0.Direction.Left;

            switch (decription)
            {
                case "MOUSE_WHEEL_LEFT":
                    direction = reWASDConfigJSON_3_0.Direction.Left;
                    return true;

                case "MOUSE_WHEEL_RIGHT":
                    direction = reWASDConfigJSON_3_0.Direction.Right;
                    return true;

                case "MOUSE_WHEEL_UP":
                    direction = reWASDConfigJSON_3_0.Direction.Up;
                    return true;

                case "MOUSE_WHEEL_DOWN":
                    direction = reWASDConfigJSON_3_0.Direction.Down;
                    return true;

                default:
                    return false;
            }
        }

        #endregion

        #region MODE, MACRO SEQUENCE TYPE

        /// <summary>
        /// Single (the old name Normal), Long, Double and Triple activators, and any turbo binding, always give Onetime
        /// before the other rules are checked. Start and Release ignore toggle. A Onetime sequence
        /// with repeatCount above 1 becomes Repeat. For example, Start with toggle set, Onetime and
        /// repeatCount 3 gives Repeat. HoldUntilRelease without toggle falls through to Onetime.
        /// </summary>
        private reWASDConfigJSON_3_0.Mode ConvertMacroSequenceTypeActivator(ActivatorType activatorType, MacroSequenceType macroSequenceType, Boolean isTurbo, Boolean isToggle, int repeatCount = 1)
        {
            // Unlike ConvertMacroSequenceType, this method never yields Turbo or HoldUntilRelease:
            // turbo collapses to Onetime here, and the only results are Onetime, Repeat and
            // Toggle.
            if ((activatorType == ActivatorType.Single || activatorType == ActivatorType.Long || activatorType == ActivatorType.Double || activatorType == ActivatorType.Triple)
                || isTurbo)
            {
                return reWASDConfigJSON_3_0.Mode.Onetime;
            }

            if (activatorType == ActivatorType.Start || activatorType == ActivatorType.Release)
            {
                // isToggle is a value parameter, so clearing it changes only the decisions later
                // in this call, not the caller's flag.
                isToggle = false;
            }

            // isTurbo is already known to be false here, because any turbo input returned above.
            if (!isTurbo && !isToggle && macroSequenceType == MacroSequenceType.Onetime)
            {
                if (repeatCount > 1)
                {
                    return reWASDConfigJSON_3_0.Mode.Repeat;
                }

                return reWASDConfigJSON_3_0.Mode.Onetime;
            }

            // Reached when toggle survived the Start/Release reset or the sequence type is not
            // Onetime. With toggle set, toggle beats repeatCount: an activator that keeps its
            // toggle flag, with Onetime and repeatCount 5, gives Toggle rather than Repeat.
            if (isToggle)
            {
                return reWASDConfigJSON_3_0.Mode.Toggle;
            }

            return reWASDConfigJSON_3_0.Mode.Onetime;
        }

        /// <summary>
        /// Returns false when an activator other than Single (the old Normal), Long, Double or Triple asks for
        /// HoldUntilRelease or turbo. In that case mode stays Onetime. Without turbo or toggle, the
        /// sequence type decides the mode. Turbo takes priority over toggle, so Single with
        /// HoldUntilRelease, turbo and toggle gives Turbo.
        /// </summary>
        private Boolean ConvertMacroSequenceType(ActivatorType activatorType, MacroSequenceType macroSequenceType, out reWASDConfigJSON_3_0.Mode mode, Boolean isTurbo, Boolean isToggle, int repeatCount = 1)
        {
            // Preset so that the early false return leaves mode as Onetime; the out parameter must
            // be assigned on every path.
            mode = reWASDConfigJSON_3_0.Mode.Onetime;

            if (activatorType != ActivatorType.Single && activatorType != ActivatorType.Long && activatorType != ActivatorType.Double && activatorType != ActivatorType.Triple
                && (macroSequenceType == MacroSequenceType.HoldUntilRelease || isTurbo))
            {
                return false;
            }
            
            // With neither flag set, the switch handles only HoldUntilRelease and Onetime; any
            // other sequence type leaves it and ends at the Onetime fallback below. Start and
            // Release keep their toggle flag here, unlike in ConvertMacroSequenceTypeActivator.
            if (!isTurbo && !isToggle)
            {
                switch (macroSequenceType)
                {
                    case MacroSequenceType.HoldUntilRelease:
                        mode = reWASDConfigJSON_3_0.Mode.HoldUntilRelease;
                        return true;

                    case MacroSequenceType.Onetime:
                        // A repeatCount of 2 or more turns a plain Onetime into Repeat; the
                        // default of 1, zero or a negative count leaves Onetime.
                        if (repeatCount > 1)
                        {
                            mode = reWASDConfigJSON_3_0.Mode.Repeat;
                            return true;
                        }
                        mode = reWASDConfigJSON_3_0.Mode.Onetime;
                        return true;
                }
            }

            if (isTurbo)
            {
                mode = reWASDConfigJSON_3_0.Mode.Turbo;
                return true;
            }

            // Reached only without turbo. For example, Start with Onetime, toggle set and
            // repeatCount 3 returns Toggle here, while ConvertMacroSequenceTypeActivator gives
            // Repeat for the same input.
            if (isToggle)
            {
                mode = reWASDConfigJSON_3_0.Mode.Toggle;
                return true;
            }

            mode = reWASDConfigJSON_3_0.Mode.Onetime;
            return true;
        }

        #endregion

        #region CHECKS

        /// <summary>
        /// Returns true only when the single activator has rumble on, a duration from 1 to 2550
        /// inclusive, and at least one of the two trigger or two motor channels enabled with a
        /// speed from 1 to 100. For example, duration 2000 with the left motor on at speed 50 gives
        /// true; duration 3000, or every enabled channel at speed 0, gives false.
        /// </summary>
        private bool IsZeroRumbleExist(XBBinding binding)
        {
            Boolean zeroDurationFound = false;
            Boolean metRequirementForBadRumble = false;

            // A null binding, or one without a single activator, counts as having no such rumble.
            if (binding?.SingleActivator == null)
                return false;

            // A duration of 0 fails here, so the 2550 upper bound below is the only duration limit
            // left to test.
            if (binding.SingleActivator.IsRumble && binding.SingleActivator.RumbleDuration > 0)
            {
                UInt32 duration = binding.SingleActivator.RumbleDuration;
                if ((binding.SingleActivator.IsRumbleLeftTrigger && binding.SingleActivator.RumbleLeftTriggerSpeed > 0 && binding.SingleActivator.RumbleLeftTriggerSpeed <= 100) ||
                    (binding.SingleActivator.IsRumbleRightTrigger && binding.SingleActivator.RumbleRightTriggerSpeed > 0 && binding.SingleActivator.RumbleRightTriggerSpeed <= 100) ||
                    (binding.SingleActivator.IsRumbleLeftMotor && binding.SingleActivator.RumbleLeftMotorSpeed > 0 && binding.SingleActivator.RumbleLeftMotorSpeed <= 100) ||
                    (binding.SingleActivator.IsRumbleRightMotor && binding.SingleActivator.RumbleRightMotorSpeed > 0 && binding.SingleActivator.RumbleRightMotorSpeed <= 100))
                {
                    if (duration <= 2550)
                    {
                        zeroDurationFound = true;
                    }

                    // These four checks repeat the channel tests of the enclosing condition one by
                    // one, so inside this block at least one of them sets the flag.
                    if (binding.SingleActivator.IsRumbleLeftTrigger && binding.SingleActivator.RumbleLeftTriggerSpeed > 0 && binding.SingleActivator.RumbleLeftTriggerSpeed <= 100)
                    {
                        metRequirementForBadRumble = true;
                    }

                    if (binding.SingleActivator.IsRumbleRightTrigger && binding.SingleActivator.RumbleRightTriggerSpeed > 0 && binding.SingleActivator.RumbleRightTriggerSpeed <= 100)
                    {
                        metRequirementForBadRumble = true;
                    }

                    if (binding.SingleActivator.IsRumbleLeftMotor && binding.SingleActivator.RumbleLeftMotorSpeed > 0 && binding.SingleActivator.RumbleLeftMotorSpeed <= 100)
                    {
                        metRequirementForBadRumble = true;
                    }

                    if (binding.SingleActivator.IsRumbleRightMotor && binding.SingleActivator.RumbleRightMotorSpeed > 0 && binding.SingleActivator.RumbleRightMotorSpeed <= 100)
                    {
                        metRequirementForBadRumble = true;
                    }
                }
            }

            // Both flags must be set; the duration flag is set only inside the channel test, so
            // together they mean a qualifying channel with a short duration.
            if (zeroDurationFound && metRequirementForBadRumble)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Comparing the null-conditional result with true turns a null binding into false instead
        /// of throwing.
        /// </summary>
        private bool IsComplexMaskMappingExist(XBBinding binding)
        {
            if (binding?.IsAnyActivatorVirtualMappingPresent == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same null handling as IsComplexMaskMappingExist, applied to activator descriptions.
        /// </summary>
        private bool IsComplexMaskDescriptionExist(XBBinding binding)
        {
            if (binding?.IsAnyActivatorDescriptionPresent == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tests in order: an activator virtual mapping, then an explicit unmap, then a hardware
        /// remap only when checkHardware is set. An unmap counts even when checkHardware is false.
        /// binding is dereferenced without a null check, so it must not be null.
        /// </summary>
        private bool IsMappingExist(XBBinding binding, bool checkHardware)
        {
            if (binding.IsAnyActivatorVirtualMappingPresent)
            {
                return true;
            }

            if (Equals(binding.RemapedTo, GamepadButtonDescription.Unmapped))
            {
                return true;
            }

            // A paddle whose remap XBUtils.IsPaddleRemaped rejects is not counted, while any other
            // remapped button that has a target is counted.
            if (checkHardware && binding.RemapedTo != null && binding.IsRemaped)
            {
                if (XBUtils.IsPaddle(binding.GamepadButtonDescription) && !XBUtils.IsPaddleRemaped(binding.GamepadButtonDescription, binding.RemapedTo))
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Peripheral version without the hardware-remap branch: only a virtual mapping on the
        /// wrapped XBBinding or an unmap counts. Both binding and its XBBinding must be non-null.
        /// </summary>
        private bool IsPeripheralMappingExist(ControllerBinding binding)
        {
            return binding.XBBinding.IsAnyActivatorVirtualMappingPresent ||
                Equals(binding.XBBinding.RemapedTo, GamepadButtonDescription.Unmapped);
        }

        /// <summary>
        /// Only an explicit unmap counts as a peripheral hardware mapping; a remap to another
        /// button does not count here.
        /// </summary>
        private bool IsPeripheralHWMappingExist(ControllerBinding binding)
        {
            if (Equals(binding.XBBinding.RemapedTo, GamepadButtonDescription.Unmapped))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same as IsMappingExist with checkHardware set, except that activator virtual mappings
        /// are ignored, so only an unmap or a qualifying hardware remap gives true.
        /// </summary>
        private bool IsHWMappingExist(XBBinding binding)
        {
            if (Equals(binding.RemapedTo, GamepadButtonDescription.Unmapped))
            {
                return true;
            }

            if (binding.RemapedTo != null && binding.IsRemaped)
            {
                if (XBUtils.IsPaddle(binding.GamepadButtonDescription) && !XBUtils.IsPaddleRemaped(binding.GamepadButtonDescription, binding.RemapedTo))
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Returns the trigger zone with the given name. When it is missing and createIfNotExist is
        /// true, an empty one is added first, which changes the JSON model. A null trigger or null
        /// Zones list gives null even when creation is allowed, and with creation off a missing
        /// zone gives null. If several zones share a name, the first is returned.
        /// </summary>
        private reWASDConfigJSON_3_0.ZoneElement GetTriggerZone(reWASDConfigJSON_3_0.TriggerElement currTrigger, reWASDConfigJSON_3_0.ZoneName eZoneName, bool createIfNotExist = true)
        {
            if (currTrigger?.Zones != null)
            {
                if (!currTrigger.Zones.Exists(x => x.Name == eZoneName))
                {
                    if (createIfNotExist)
                    {
                        currTrigger.Zones.Add(new reWASDConfigJSON_3_0.ZoneElement { Name = eZoneName });
                    }
                    else
                    {
                        return null;
                    }
                }

                // Searching again after the add returns the element just inserted, or the first
                // existing match.
                return currTrigger.Zones.Find(x => x.Name == eZoneName);
            }

            return null;
        }

        /// <summary>
        /// Same lookup-or-create rules as GetTriggerZone, applied to an analog button's zone list.
        /// </summary>
        private reWASDConfigJSON_3_0.ZoneElement GetAnalogButtonZone(reWASDConfigJSON_3_0.AnalogButtonElement currAnalogButton, reWASDConfigJSON_3_0.ZoneName eZoneName, bool createIfNotExist = true)
        {
            if (currAnalogButton?.Zones != null)
            {
                if (!currAnalogButton.Zones.Exists(x => x.Name == eZoneName))
                {
                    if (createIfNotExist)
                    {
                        currAnalogButton.Zones.Add(new reWASDConfigJSON_3_0.ZoneElement { Name = eZoneName });
                    }
                    else
                    {
                        return null;
                    }
                }

                return currAnalogButton.Zones.Find(x => x.Name == eZoneName);
            }

            return null;
        }

        /// <summary>
        /// Same lookup-or-create rules as GetTriggerZone, for a stick element; the StickClass
        /// overload below repeats them for the other stick type.
        /// </summary>
        private reWASDConfigJSON_3_0.ZoneElement GetStickZone(reWASDConfigJSON_3_0.StickElement currStick, reWASDConfigJSON_3_0.ZoneName eZoneName, bool createIfNotExist = true)
        {
            if (currStick?.Zones != null)
            {
                if (!currStick.Zones.Exists(x => x.Name == eZoneName))
                {
                    if (createIfNotExist)
                    {
                        currStick.Zones.Add(new reWASDConfigJSON_3_0.ZoneElement { Name = eZoneName });
                    }
                    else
                    {
                        return null;
                    }
                }

                return currStick.Zones.Find(x => x.Name == eZoneName);
            }

            return null;
        }
        /// <summary>
        /// StickClass overload with identical rules; GetStickClassZones calls it with creation
        /// turned off, so reading through it adds no zones.
        /// </summary>
        private reWASDConfigJSON_3_0.ZoneElement GetStickZone(reWASDConfigJSON_3_0.StickClass currStick, reWASDConfigJSON_3_0.ZoneName eZoneName, bool createIfNotExist = true)
        {
            if (currStick?.Zones != null)
            {
                if (!currStick.Zones.Exists(x => x.Name == eZoneName))
                {
                    if (createIfNotExist)
                    {
                        currStick.Zones.Add(new reWASDConfigJSON_3_0.ZoneElement { Name = eZoneName });
                    }
                    else
                    {
                        return null;
                    }
                }

                return currStick.Zones.Find(x => x.Name == eZoneName);
            }

            return null;
        }

        /// <summary>
        /// Copies the Low, Med and High thresholds of one stick from the JSON model into
        /// analogGroup, reading only the Shift1 stick element for the given device. Zones are
        /// looked up with creation off. If GetStickHardware returns null, analogGroup is left
        /// untouched.
        /// </summary>
        private void GetAnalogGroupZones(Byte deviceIndex, ref reWASDConfigJSON_3_0.RewasdJson json, reWASDConfigJSON_3_0.StickEnum stickType, BaseDirectionalAnalogGroup analogGroup)
        {
            var leftAnalog = GetStickHardware(deviceIndex, ref json, stickType, false, ShiftModificatorNum.Shift1);
            if (leftAnalog != null)
            {
                var lowLeftAnalogZone = GetStickZone(leftAnalog, reWASDConfigJSON_3_0.ZoneName.Low, false);

                // X comes from the zone when present; otherwise the group's current value is kept.
                analogGroup.XLow = (ushort)(lowLeftAnalogZone?.X ?? analogGroup.XLow);
                // A Y value switches a radial group to elliptic zoning only when
                // IsZonesShapeChangeAllowed is set. For example, Low X 3000 and Y 5000 on an
                // allowed radial group give XLow 3000, YLow 5000 and elliptic zoning; if shape
                // change is not allowed, YLow becomes 3000.
                if (lowLeftAnalogZone?.Y != null)
                {
                    if (analogGroup.IsZonesShapeChangeAllowed)
                    {
                        if (!analogGroup.IsEllipticZoning)
                        {
                            analogGroup.IsEllipticZoning = true;
                            analogGroup.IsRadialZoning = false;
                        }
                        analogGroup.YLow = (ushort)lowLeftAnalogZone.Y;
                    }
                    else
                    {
                        analogGroup.YLow = analogGroup.XLow;
                    }
                }
                else
                {
                    // Without a Y value, Y mirrors X, but a group that is already elliptic stays
                    // elliptic.
                    analogGroup.YLow = analogGroup.XLow;    
                }

                // Med and High below follow exactly the same X and Y rules as Low.
                var midLeftAnalogZone = GetStickZone(leftAnalog, reWASDConfigJSON_3_0.ZoneName.Med, false);

                analogGroup.XMed = (ushort)(midLeftAnalogZone?.X ?? analogGroup.XMed);
                if (midLeftAnalogZone?.Y != null)
                {
                    if (analogGroup.IsZonesShapeChangeAllowed)
                    {
                        if (!analogGroup.IsEllipticZoning)
                        {
                            analogGroup.IsEllipticZoning = true;
                            analogGroup.IsRadialZoning = false;
                        }
                        analogGroup.YMed = (ushort)midLeftAnalogZone.Y;
                    }
                    else
                    {
                        analogGroup.YMed = analogGroup.XMed;    
                    }
                }
                else
                {
                    analogGroup.YMed = analogGroup.XMed;
                }

                var highLeftAnalogZone = GetStickZone(leftAnalog, reWASDConfigJSON_3_0.ZoneName.High, false);
                analogGroup.XHigh = (ushort)(highLeftAnalogZone?.X ?? analogGroup.XHigh);
                if (highLeftAnalogZone?.Y != null)
                {

                    if (analogGroup.IsZonesShapeChangeAllowed)
                    {
                        if (!analogGroup.IsEllipticZoning)
                        {
                            analogGroup.IsEllipticZoning = true;
                            analogGroup.IsRadialZoning = false;
                        }
                        analogGroup.YHigh = (ushort)highLeftAnalogZone.Y;
                    }
                    else
                    {
                        analogGroup.YHigh = analogGroup.XHigh;
                    }
                }
                else
                {
                    analogGroup.YHigh = analogGroup.XHigh;
                }
            }
        }

        /// <summary>
        /// Applies the same Low, Med and High rules as GetAnalogGroupZones to a StickClass the
        /// caller already holds; a null stickClass leaves analogGroup unchanged. Zones are read
        /// with creation off, so stickClass itself is not modified.
        /// </summary>
        private void GetStickClassZones(BaseDirectionalAnalogGroup analogGroup, ref reWASDConfigJSON_3_0.StickClass stickClass)
        {
            if (stickClass != null)
            {
                var lowLeftAnalogZone = GetStickZone(stickClass, reWASDConfigJSON_3_0.ZoneName.Low, false);

                analogGroup.XLow = (ushort)(lowLeftAnalogZone?.X ?? analogGroup.XLow);
                if (lowLeftAnalogZone?.Y != null)
                {
                    if (analogGroup.IsZonesShapeChangeAllowed)
                    {
                        if (!analogGroup.IsEllipticZoning)
                        {
                            analogGroup.IsEllipticZoning = true;
                            analogGroup.IsRadialZoning = false;
                        }
                        analogGroup.YLow = (ushort)lowLeftAnalogZone.Y;
                    }
                    else
                    {
                        analogGroup.YLow = analogGroup.XLow;
                    }
                }
                else
                {
                    analogGroup.YLow = analogGroup.XLow;    
                }

                var midLeftAnalogZone = GetStickZone(stickClass, reWASDConfigJSON_3_0.ZoneName.Med, false);

                analogGroup.XMed = (ushort)(midLeftAnalogZone?.X ?? analogGroup.XMed);
                if (midLeftAnalogZone?.Y != null)
                {
                    if (analogGroup.IsZonesShapeChangeAllowed)
                    {
                        if (!analogGroup.IsEllipticZoning)
                        {
                            analogGroup.IsEllipticZoning = true;
                            analogGroup.IsRadialZoning = false;
                        }
                        analogGroup.YMed = (ushort)midLeftAnalogZone.Y;
                    }
                    else
                    {
                        analogGroup.YMed = analogGroup.XMed;    
                    }
                }
                else
                {
                    analogGroup.YMed = analogGroup.XMed;
                }

                var highLeftAnalogZone = GetStickZone(stickClass, reWASDConfigJSON_3_0.ZoneName.High, false);
                analogGroup.XHigh = (ushort)(highLeftAnalogZone?.X ?? analogGroup.XHigh);
                if (highLeftAnalogZone?.Y != null)
                {
                    if (analogGroup.IsZonesShapeChangeAllowed)
                    {
                        if (!analogGroup.IsEllipticZoning)
                        {
                            analogGroup.IsEllipticZoning = true;
                            analogGroup.IsRadialZoning = false;
                        }
                        analogGroup.YHigh = (ushort)highLeftAnalogZone.Y;
                    }
                    else
                    {
                        analogGroup.YHigh = analogGroup.XHigh;    
                    }
                }
                else
                {
                    analogGroup.YHigh = analogGroup.XHigh;
                }
            }
        }

        /// <summary>
        /// Two different descriptions count as a hardware remap unless the source is a paddle that
        /// XBUtils.IsPaddleRemaped reports as not remapped to that target; equal descriptions are
        /// never a remap.
        /// </summary>
        private bool IsHardwareRemap(GamepadButtonDescription curButtonDescription, GamepadButtonDescription remappedToButtonDescription)
        {
            if (!Equals(curButtonDescription, remappedToButtonDescription))
            {
                if (XBUtils.IsPaddle(curButtonDescription) && !XBUtils.IsPaddleRemaped(curButtonDescription, remappedToButtonDescription))
                {
                    return false;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts from currDescr and changes it only when the mapping's condition names the same
        /// hardware button id as currDescr.Button. An unmap takes precedence over a target button
        /// id. A target id is resolved through GAMEPAD_BUTTON_DESCRIPTIONS with Array.Find, which
        /// gives the type's default value when no entry matches. A null mapping, condition or id
        /// leaves currDescr as the result.
        /// </summary>
        private GamepadButtonDescription ReadButtonHardwareRemap(GamepadButtonDescription currDescr, reWASDConfigJSON_3_0.Mapping currButton)
        {
            GamepadButtonDescription result = currDescr;

            if (currButton?.Condition?.Hardware?.ButtonId == ((Int32)currDescr.Button))
            {
                if (currButton.Hardware?.Unmap != null)
                {
                    result = GamepadButtonDescription.Unmapped;
                }
                else
                {
                    Int64? mappedToButtonId = currButton.Hardware?.ButtonId;

                    if (mappedToButtonId.HasValue)
                    {
                        result = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => (Int32)item.Button == (Int32)mappedToButtonId.Value);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Exact, case-sensitive comparison, so Repeat, REPEAT or null give false; the accepted
        /// string is the one ConvertModeToString produces for Repeat.
        /// </summary>
        private bool IsRepeatMacroSequenceType(string xmlMacroSequenceType)
        {
            if (xmlMacroSequenceType == "repeat")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same exact match as IsRepeatMacroSequenceType, for the string ConvertModeToString
        /// produces for Toggle.
        /// </summary>
        private bool IsToggleMacroSequenceType(string xmlMacroSequenceType)
        {
            if (xmlMacroSequenceType == "toggle")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same exact match, for the string ConvertModeToString produces for Turbo.
        /// </summary>
        private bool IsTurboMacroSequenceType(string xmlMacroSequenceType)
        {
            if (xmlMacroSequenceType == "turbo")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A missing action means Down for a Onetime sequence and InvalidType for any other
        /// sequence type. Down, Up and SingleDown map to their namesakes, and any other action
        /// value falls through to InvalidType.
        /// </summary>
        private MacroKeyType ConvertActivatorKeyAction(reWASDConfigJSON_3_0.Action? action, MacroSequenceType macroSequenceType)
        {
            if (action == null)
            {
                if (macroSequenceType == MacroSequenceType.Onetime)
                {
                    return MacroKeyType.Down;
                }
                else
                {
                    return MacroKeyType.InvalidType;
                }
            }

            if (action.HasValue)
            {
                switch (action.Value)
                {
                    case reWASDConfigJSON_3_0.Action.Down:
                        return MacroKeyType.Down;

                    case reWASDConfigJSON_3_0.Action.Up:
                        return MacroKeyType.Up;

                    case reWASDConfigJSON_3_0.Action.SingleDown:
                        return MacroKeyType.SingleDown;
                }
            }

            return MacroKeyType.InvalidType;
        }

        /// <summary>
        /// Turns a JSON mode into a lowercase string, for example Turbo into turbo, which
        /// IsTurboMacroSequenceType accepts. A null mode, or any value outside the five handled,
        /// gives an empty string.
        /// </summary>
        private String ConvertModeToString(reWASDConfigJSON_3_0.Mode? jsonmode)
        {
            if (jsonmode == null)
            {
                return "";
            }

            if (jsonmode.HasValue)
            {
                switch (jsonmode.Value)
                {
                    case reWASDConfigJSON_3_0.Mode.HoldUntilRelease:
                        return "hold_until_release";

                    case reWASDConfigJSON_3_0.Mode.Onetime:
                        return "onetime";

                    case reWASDConfigJSON_3_0.Mode.Repeat:
                        return "repeat";

                    case reWASDConfigJSON_3_0.Mode.Toggle:
                        return "toggle";

                    case reWASDConfigJSON_3_0.Mode.Turbo:
                        return "turbo";
                }
            }

            return "";
        }
    }
}
