/*
 * Reads parts of a version 3.0 JSON config into the in-memory binding model: the extra activators
 * of a gamepad button, rumble values, touchpad group settings and adaptive trigger settings. The
 * button reader finds one JSON mapping per activator, lets ReadOtherActivators fill its by-ref
 * locals, and stores a binding only when the resulting macro is valid. The other readers copy each
 * JSON field only when it is present and in range, so the target keeps its previous value
 * otherwise. The touchpad reader only ever raises the shared someButtonsMapped flag, and only when
 * it finds non-default settings.
 */
using BelsaZo;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.KeyBindingsModel;
using reWASDConfigJSON_3_0;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.ReWASDProfileDataStructureModel;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.Wrappers;
using XBEliteWPF.Utils.XBUtilModel;
using ActivatorType = reWASDCommon.Enums.ActivatorType;

namespace reWASDCommon.Infrastructure.JSONModel
{
	public partial class ConfigJSON_3_0
	{
		/// <summary>
		/// Runs once per button and writes into bindings[button].ActivatorXBBindingDictionary,
		/// keyed by activator. A null list leaves the bindings unchanged.
		/// </summary>
		private void ReadGamepadButtonOtherActivators(ref RewasdJson rewasdJson, ref BaseXBBindingCollection bindings, List<reWASDConfigJSON_3_0.Mapping> mappings, GamepadButton button, GamepadButtonDescription curButtonDescription)
		{
			if (mappings == null)
			{
				return;
			}
			// Walks every ActivatorType value. Only Release, Start, Long, Double and Triple have a
			// case below, so any other value leaves findedMapping null and is skipped.
			foreach (var item in Enum.GetValues(typeof(ActivatorType)))
			{
				var activator = (ActivatorType)item;
				BaseRewasdMapping mapping = null;
				MacroBinding.MacroSequence sequenceOriginal = null;
				bool turboFlag = false;
				bool toggleFlag = false;
				reWASDConfigJSON_3_0.Mapping findedMapping = null;
				JumpToLayer jumpToLayerJson = null;
				var description = "";
				switch (activator)
				{
					case ActivatorType.Release:
						// List.Find returns the first match, so if two mappings share an activator
						// type, only the first one is read.
						findedMapping = mappings.Find((reWASDConfigJSON_3_0.Mapping x) => x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Release);
						break;
					case ActivatorType.Start:
						findedMapping = mappings.Find((reWASDConfigJSON_3_0.Mapping x) => x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Start);
						break;
					case ActivatorType.Long:
						findedMapping = mappings.Find((reWASDConfigJSON_3_0.Mapping x) => x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Long);
						break;
					case ActivatorType.Double:
						findedMapping = mappings.Find((reWASDConfigJSON_3_0.Mapping x) => x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Double);
						break;
					case ActivatorType.Triple:
						findedMapping = mappings.Find((reWASDConfigJSON_3_0.Mapping x) => x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Triple);
						break;
				}
				// Single (the old name Click) is skipped even if the switch ever matched it, because the main press is
				// read elsewhere. A list with no mapping for an activator leaves that activator
				// untouched.
				if (findedMapping == null || activator == ActivatorType.Single)
				{
					continue;
				}
				// The locals above are passed by ref so this call can fill them. Any it leaves
				// alone keep the defaults set at the top of the loop.
				ReadOtherActivators(ref rewasdJson, activator, findedMapping, button, ref sequenceOriginal, ref mapping, ref jumpToLayerJson, ref turboFlag, ref toggleFlag, ref description);
				// Keys are fixed before validation so the check sees the final sequence. A null or
				// invalid sequence stores no binding for this activator.
				sequenceOriginal?.FixMacroSequenceKeys();
				bool isMacroValid = sequenceOriginal != null && sequenceOriginal.IsMacroSequenceValid(false);
				if (isMacroValid)
				{
					// A new binding replaces any existing entry for this activator. The turbo and
					// toggle flags are then stored both as local settings and as the separate
					// compiler flags.
					bindings[button].ActivatorXBBindingDictionary[activator] = new XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB.ActivatorXBBinding(curButtonDescription.Button, activator, sequenceOriginal, mapping, description);
					bindings[button].ActivatorXBBindingDictionary[activator].SetIsTurboLocal(turboFlag);
					bindings[button].ActivatorXBBindingDictionary[activator].SetIsToggleLocal(toggleFlag);
					bindings[button].ActivatorXBBindingDictionary[activator].turboFlagForCompiler = turboFlag;
					bindings[button].ActivatorXBBindingDictionary[activator].toggleFlagForCompiler = toggleFlag;
					if (turboFlag || toggleFlag)
					{
						// Release is the only handled activator missing from this list, so a turbo
						// Release binding does not get the sequence's TurboDelay.
						bool copyTurboDelay = (turboFlag && activator == ActivatorType.Long) || (turboFlag && activator == ActivatorType.Double) || (turboFlag && activator == ActivatorType.Triple) || (turboFlag && activator == ActivatorType.Start);
						if (copyTurboDelay)
						{
							bindings[button].ActivatorXBBindingDictionary[activator].TurboDelay = (uint)sequenceOriginal.TurboDelay;
						}
						// With turbo or toggle on, the macro is forced to a single run with no
						// interval between repeats.
						bindings[button].ActivatorXBBindingDictionary[activator].MacroSequence.RepeatCount = 1;
						bindings[button].ActivatorXBBindingDictionary[activator].MacroSequence.RepeatInterval = 0;
					}
				}
				// This and the jump handling below run whether or not the macro branch above
				// stored a binding.
				if (!string.IsNullOrEmpty(description))
				{
					bindings[button].ActivatorXBBindingDictionary[activator].Description = description;
				}
				if (jumpToLayerJson == null)
				{
					continue;
				}
				long layer = jumpToLayerJson.Layer;
				// Only layers 0 to 4 are accepted. A layer of 5 or -1 skips the jump entirely,
				// including its delay and postpone settings.
				if (layer >= 0 && layer <= 4)
				{
					bindings[button].ActivatorXBBindingDictionary[activator].JumpToShift = (int)jumpToLayerJson.Layer;
					long? delay = jumpToLayerJson.Delay;
					if (delay.HasValue)
					{
						long? delay2 = jumpToLayerJson.Delay;
						long num = 0L;
						// Only a positive delay enables the delay setting. A delay of 0 leaves
						// both delay fields as they were.
						if (delay2.GetValueOrDefault() > num && delay2.HasValue)
						{
							bindings[button].ActivatorXBBindingDictionary[activator].DelayBerforeJump = (int)jumpToLayerJson.Delay.Value;
							bindings[button].ActivatorXBBindingDictionary[activator].IsDelayBerforeJumpChecked = true;
							// Postpone is read only inside the positive-delay branch, so it has no
							// effect without a delay.
							bool? postpone = jumpToLayerJson.Postpone;
							if (postpone.HasValue)
							{
								bool? postpone2 = jumpToLayerJson.Postpone;
								bool flag2 = true;
								if (postpone2.GetValueOrDefault() == flag2 && postpone2.HasValue)
								{
									bindings[button].ActivatorXBBindingDictionary[activator].IsPostponeMapping = true;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Every output except isZeroRumble is reset to zero first, so a null rumble or a missing
		/// duration returns all zeros. isZeroRumble is only ever set to false here; otherwise it
		/// keeps the caller's value.
		/// </summary>
		private void ReadGamepadRumble(Rumble rumble, ref bool isZeroRumble, ref uint rumbleDuration, ref byte rumbleLeftMotorSpeed, ref byte rumbleRightMotorSpeed, ref byte rumbleLeftTriggerSpeed, ref byte rumbleRightTriggerSpeed)
		{
			rumbleLeftTriggerSpeed = 0;
			rumbleRightTriggerSpeed = 0;
			rumbleLeftMotorSpeed = 0;
			rumbleRightMotorSpeed = 0;
			rumbleDuration = 0u;
			if (rumble != null)
			{
				long? duration = rumble.Duration;
				if (duration.HasValue)
				{
					// Convert.ToUInt32 throws OverflowException for a negative duration.
					rumbleDuration = Convert.ToUInt32(rumble.Duration);
					// A zero duration clears isZeroRumble but still reads the amplitudes below.
					if (rumbleDuration == 0)
					{
						isZeroRumble = false;
					}
					if (rumble.Amplitude != null)
					{
						// The duration local is reused to hold each amplitude in turn.
						duration = rumble.Amplitude.Motor?.Left;
						if (duration.HasValue)
						{
							long leftMotorAmplitude = duration.GetValueOrDefault();
							// Convert.ToByte throws for values outside 0 to 255, so the clamp only
							// affects 101 to 255. For example, 150 becomes 100.
							rumbleLeftMotorSpeed = Convert.ToByte(leftMotorAmplitude);
							if (rumbleLeftMotorSpeed > 100)
							{
								rumbleLeftMotorSpeed = 100;
							}
						}
						duration = rumble.Amplitude.Motor?.Right;
						if (duration.HasValue)
						{
							long rightMotorAmplitude = duration.GetValueOrDefault();
							rumbleRightMotorSpeed = Convert.ToByte(rightMotorAmplitude);
							if (rumbleRightMotorSpeed > 100)
							{
								rumbleRightMotorSpeed = 100;
							}
						}
						duration = rumble.Amplitude.Trigger?.Left;
						if (duration.HasValue)
						{
							long leftTriggerAmplitude = duration.GetValueOrDefault();
							rumbleLeftTriggerSpeed = Convert.ToByte(leftTriggerAmplitude);
							if (rumbleLeftTriggerSpeed > 100)
							{
								rumbleLeftTriggerSpeed = 100;
							}
						}
						duration = rumble.Amplitude.Trigger?.Right;
						if (duration.HasValue)
						{
							long rightTriggerAmplitude = duration.GetValueOrDefault();
							rumbleRightTriggerSpeed = Convert.ToByte(rightTriggerAmplitude);
							if (rumbleRightTriggerSpeed > 100)
							{
								rumbleRightTriggerSpeed = 100;
							}
						}
						// Amplitudes that are all zero, or all absent, clear isZeroRumble even
						// when the duration is positive.
						if (rumbleLeftTriggerSpeed == 0 && rumbleRightTriggerSpeed == 0 && rumbleLeftMotorSpeed == 0 && rumbleRightMotorSpeed == 0)
						{
							isZeroRumble = false;
						}
					}
					else if (rumbleDuration > 0)
					{
						// If there is no amplitude block but the duration is positive, both motors
						// default to 80 and the triggers stay at 0.
						rumbleLeftMotorSpeed = 80;
						rumbleRightMotorSpeed = 80;
					}
					return;
				}
			}
			isZeroRumble = false;
		}

		/// <summary>
		/// A null element returns without touching the group. someButtonsMapped is only ever set to
		/// true here, so the caller's value accumulates across calls.
		/// </summary>
		private void ReadBaseTrackPad(BaseTouchpadDirectionalGroup touchpadGroup, ref TouchpadElement touchpadElement, ref bool someButtonsMapped)
		{
			if (touchpadElement == null)
			{
				return;
			}
			switch (touchpadElement.Mode)
			{
				// Each mode only sets its own flag and never clears the other, so a flag set
				// earlier on the group stays set.
				case TouchpadMode.Analog:
					touchpadGroup.TouchpadAnalogMode = true;
					break;
				case TouchpadMode.Digital:
					touchpadGroup.TouchpadDigitalMode = true;
					break;
			}
			if (touchpadGroup.TouchpadDigitalMode)
			{
				bool? zoneClickRequired = touchpadElement.ZoneClickRequired;
				bool valueOrDefault;
				if (zoneClickRequired.HasValue)
				{
					valueOrDefault = zoneClickRequired.GetValueOrDefault();
					touchpadGroup.TouchpadZoneClickRequired = valueOrDefault;
				}
				zoneClickRequired = touchpadElement.DiagonalZones;
				if (zoneClickRequired.HasValue)
				{
					valueOrDefault = zoneClickRequired.GetValueOrDefault();
					touchpadGroup.IsDiagonalDirections = valueOrDefault;
				}
				long? deadzone = touchpadElement.Deadzone;
				if (deadzone.HasValue)
				{
					long deadzoneValue = deadzone.GetValueOrDefault();
					// Deadzones above 32768 are ignored. XLow can still be overwritten later by
					// the curve deadzone or the Low zone.
					if (deadzoneValue <= 32768)
					{
						touchpadGroup.XLow = (ushort)deadzoneValue;
					}
				}
			}
			long? scaleFactorX;
			if (touchpadGroup.TouchpadAnalogMode)
			{
				bool? zoneClickRequired = touchpadElement.SpringMode;
				bool springMode;
				if (zoneClickRequired.HasValue)
				{
					springMode = zoneClickRequired.GetValueOrDefault();
					// A false SpringMode leaves the group's existing value unchanged.
					if (springMode)
					{
						touchpadGroup.SpringMode = true;
					}
				}
				scaleFactorX = touchpadElement.ScaleFactorX;
				if (scaleFactorX.HasValue)
				{
					scaleFactorX = touchpadElement.ScaleFactorX;
					if (scaleFactorX.HasValue)
					{
						long scaleX = scaleFactorX.GetValueOrDefault();
						if (scaleX <= 200)
						{
							touchpadGroup.ScaleFactorX = (uint)scaleX;
						}
					}
				}
				// ScaleFactorY first copies X, then is overridden when Y is present and no more
				// than 200. For example, X=150 with no Y gives Y=150. X=150 with Y=120 sets Y=120
				// and turns radial zoning off. If X was over 200, Y copies the group's previous X.
				touchpadGroup.ScaleFactorY = touchpadGroup.ScaleFactorX;
				scaleFactorX = touchpadElement.ScaleFactorY;
				if (scaleFactorX.HasValue)
				{
					scaleFactorX = touchpadElement.ScaleFactorY;
					if (scaleFactorX.HasValue)
					{
						long scaleY = scaleFactorX.GetValueOrDefault();
						if (scaleY <= 200)
						{
							touchpadGroup.ScaleFactorY = (uint)scaleY;
							if (scaleY != (long)touchpadGroup.ScaleFactorX)
							{
								touchpadGroup.IsRadialZoning = false;
							}
						}
					}
				}
				JALRALIA_GAMEPAD_STICK_DEFLECTION stickDeflection = GetStickDeflection(touchpadElement.Curves, Stick.TrackPad1);
				JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE value = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(stickDeflection);
				// A first horizontal point with travel but no output is treated as a hardware
				// deadzone of that travel distance.
				if (value.HorizontalPoint[0].TravelDistance != 0 && value.HorizontalPoint[0].NewValue == 0)
				{
					touchpadGroup.XLow = Convert.ToUInt16(value.HorizontalPoint[0].TravelDistance);
					touchpadGroup.IsHardwareDeadzone = true;
					someButtonsMapped = true;
				}
				// A custom curve counts as a mapped setting even without a deadzone.
				if (XBUtils.IsStickCurveDeflectionCustom(ref stickDeflection))
				{
					someButtonsMapped = true;
				}
				touchpadGroup.Sensitivity = value;
				scaleFactorX = touchpadElement.Mouse?.Sensitivity;
				if (scaleFactorX.HasValue)
				{
					long valueOrDefault3 = scaleFactorX.GetValueOrDefault();
					ushort mouseSensitivity = Convert.ToUInt16(valueOrDefault3);
					// Convert.ToUInt16 throws for negative values or values above 65535. A value
					// of 1 to 100 that differs from the global sensitivity switches the group off
					// the global setting; either axis can trigger this.
					if (mouseSensitivity != touchpadGroup.GlobalMouseSensitivity && mouseSensitivity > 0 && mouseSensitivity <= 100)
					{
						touchpadGroup.MouseSensitivity = mouseSensitivity;
						touchpadGroup.IsUseGlobalMouseSensitivity = false;
					}
				}
				scaleFactorX = touchpadElement.Mouse?.SensitivityY;
				if (scaleFactorX.HasValue)
				{
					long valueOrDefault4 = scaleFactorX.GetValueOrDefault();
					ushort mouseSensitivityY = Convert.ToUInt16(valueOrDefault4);
					if (mouseSensitivityY != touchpadGroup.GlobalMouseSensitivity && mouseSensitivityY > 0 && mouseSensitivityY <= 100)
					{
						touchpadGroup.MouseSensitivityY = mouseSensitivityY;
						touchpadGroup.IsUseGlobalMouseSensitivity = false;
					}
				}
				scaleFactorX = touchpadElement.Mouse?.Smoothing;
				if (scaleFactorX.HasValue)
				{
					long valueOrDefault5 = scaleFactorX.GetValueOrDefault();
					ushort mouseSmoothing = Convert.ToUInt16(valueOrDefault5);
					// Only 1 to 31 is stored. A value of 32 leaves MouseSmoothing as it was.
					if (mouseSmoothing != 32 && mouseSmoothing > 0 && mouseSmoothing <= 32)
					{
						touchpadGroup.MouseSmoothing = mouseSmoothing;
					}
				}
				scaleFactorX = touchpadElement.Mouse?.FlickSensitivity;
				long num;
				if (scaleFactorX.HasValue)
				{
					num = scaleFactorX.GetValueOrDefault();
					ushort flickStickSensitivity = Convert.ToUInt16(num);
					if (flickStickSensitivity > 0 && flickStickSensitivity <= 2000)
					{
						touchpadGroup.FlickStickSensitivity = flickStickSensitivity;
					}
				}
				scaleFactorX = touchpadElement.Mouse?.FlickDuration;
				if (scaleFactorX.HasValue)
				{
					num = scaleFactorX.GetValueOrDefault();
					ushort flickDuration = Convert.ToUInt16(num);
					if (flickDuration >= 0 && flickDuration <= 1500)
					{
						touchpadGroup.FlickStickDuration = flickDuration;
					}
				}
				scaleFactorX = touchpadElement.Mouse?.FlickThreshold;
				if (scaleFactorX.HasValue)
				{
					num = scaleFactorX.GetValueOrDefault();
					ushort flickThreshold = Convert.ToUInt16(num);
					// Thresholds below 1000 or above 32768 are ignored.
					if (flickThreshold >= 1000 && flickThreshold <= 32768)
					{
						touchpadGroup.FlickStickThreshold = flickThreshold;
					}
				}
				scaleFactorX = touchpadElement.Mouse?.FlickSmoothing;
				// No HasValue check is needed here: a missing value reads as 0, fails the positive
				// test, and leaves MouseFlickSmoothing unchanged.
				num = scaleFactorX.GetValueOrDefault();
				ushort flickSmoothing = Convert.ToUInt16(num);
				if (flickSmoothing > 0 && flickSmoothing <= 32)
				{
					touchpadGroup.MouseFlickSmoothing = flickSmoothing;
				}
				if (touchpadElement.Zones != null)
				{
					if (touchpadElement.Zones.Exists((ZoneElement zone) => zone.Name == ZoneName.Low))
					{
						// The first Low zone wins. Because it runs after the curve check, its X
						// overrides any deadzone taken from the curve.
						ZoneElement zoneElement = touchpadElement.Zones.Find((ZoneElement zone) => zone.Name == ZoneName.Low);
						if (zoneElement.X <= 32768)
						{
							touchpadGroup.XLow = (ushort)zoneElement.X;
						}
					}
				}
				scaleFactorX = touchpadElement.TrackballFriction;
				if (scaleFactorX.HasValue)
				{
					scaleFactorX = touchpadElement.TrackballFriction;
					if (scaleFactorX.HasValue)
					{
						long friction = scaleFactorX.GetValueOrDefault();
						// An in-range friction both sets the value and enables trackball friction.
						// Values outside 0 to 100 leave both alone.
						if (friction >= 0 && friction <= 100)
						{
							touchpadGroup.TrackballFriction = (ushort)friction;
							touchpadGroup.IsTrackballFriction = true;
						}
					}
				}
			}
			// Axis sensitivity and rotation are read in both analog and digital mode.
			scaleFactorX = touchpadElement.Sensitivity?.X;
			if (scaleFactorX.HasValue)
			{
				long valueOrDefault5 = scaleFactorX.GetValueOrDefault();
				ushort xSensitivity = (ushort)valueOrDefault5;
				if (xSensitivity > 0 && xSensitivity <= 32768)
				{
					touchpadGroup.XSensitivity = xSensitivity;
					// Any accepted value other than 13573 counts as a mapped setting.
					if (xSensitivity != 13573)
					{
						someButtonsMapped = true;
					}
				}
			}
			scaleFactorX = touchpadElement.Sensitivity?.Y;
			if (scaleFactorX.HasValue)
			{
				long valueOrDefault6 = scaleFactorX.GetValueOrDefault();
				ushort ySensitivity = (ushort)valueOrDefault6;
				if (ySensitivity > 0 && ySensitivity <= 32768)
				{
					touchpadGroup.YSensitivity = ySensitivity;
					if (ySensitivity != 13573)
					{
						someButtonsMapped = true;
					}
				}
			}
			scaleFactorX = touchpadElement.Rotation;
			if (scaleFactorX.HasValue)
			{
				long rotation = scaleFactorX.GetValueOrDefault();
				// A rotation of 0 or one outside -45 to 45 leaves the group's rotation unchanged.
				if (rotation != 0 && rotation >= -45 && rotation <= 45)
				{
					touchpadGroup.Rotation = (short)rotation;
					if (touchpadGroup.Rotation != 0)
					{
						someButtonsMapped = true;
					}
				}
			}
		}

		/// <summary>
		/// Returns true when the description equals the DoNotInherit preset's description, or when
		/// any of the six numeric adaptive fields is present and within 0 to 255. Any other
		/// description on its own does not count.
		/// </summary>
		private bool IsAdaptiveTriggerSettingsPresent(TriggerElement triggerJSON)
		{
			if (triggerJSON == null)
			{
				return false;
			}
			string adaptiveDescription = triggerJSON.AdaptiveDescription;
			if (adaptiveDescription != null && !string.IsNullOrEmpty(adaptiveDescription) && adaptiveDescription == AdaptiveTriggerPresetExtensions.GetDescription(AdaptiveTriggerPreset.DoNotInherit))
			{
				return true;
			}
			long? adaptiveMode = triggerJSON.AdaptiveMode;
			if (adaptiveMode.HasValue)
			{
				long mode = adaptiveMode.GetValueOrDefault();
				if (mode >= 0 && mode <= 255)
				{
					return true;
				}
			}
			adaptiveMode = triggerJSON.AdaptiveStartResistance;
			if (adaptiveMode.HasValue)
			{
				long startResistance = adaptiveMode.GetValueOrDefault();
				if (startResistance >= 0 && startResistance <= 255)
				{
					return true;
				}
			}
			adaptiveMode = triggerJSON.AdaptiveEndResistance;
			if (adaptiveMode.HasValue)
			{
				long endResistance = adaptiveMode.GetValueOrDefault();
				if (endResistance >= 0 && endResistance <= 255)
				{
					return true;
				}
			}
			adaptiveMode = triggerJSON.AdaptiveForce;
			if (adaptiveMode.HasValue)
			{
				long force = adaptiveMode.GetValueOrDefault();
				if (force >= 0 && force <= 255)
				{
					return true;
				}
			}
			adaptiveMode = triggerJSON.AdaptiveStrength;
			if (adaptiveMode.HasValue)
			{
				long strength = adaptiveMode.GetValueOrDefault();
				if (strength >= 0 && strength <= 255)
				{
					return true;
				}
			}
			adaptiveMode = triggerJSON.AdaptiveFrequency;
			if (adaptiveMode.HasValue)
			{
				long frequency = adaptiveMode.GetValueOrDefault();
				if (frequency >= 0 && frequency <= 255)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Applies the JSON to an existing settings object, so fields that are absent or out of
		/// range keep their previous values.
		/// </summary>
		private void ReadBaseAdaptiveTriggerSettings(TriggerElement triggerJSON, AdaptiveTriggerSettings trigger, bool isShift)
		{
			if (triggerJSON == null || trigger == null)
			{
				return;
			}
			string adaptiveDescription = triggerJSON.AdaptiveDescription;
			if (adaptiveDescription != null && !string.IsNullOrEmpty(adaptiveDescription))
			{
				// Outside the shift layer, a DoNotInherit description returns before anything is
				// written. On the shift layer, the preset and the raw description are both stored.
				if (!isShift && AdaptiveTriggerPresetExtensions.GetPresetByName(AdaptiveTriggerPreset.None, adaptiveDescription) == AdaptiveTriggerPreset.DoNotInherit)
				{
					return;
				}
				trigger.Preset = AdaptiveTriggerPresetExtensions.GetPresetByName(AdaptiveTriggerPreset.None, adaptiveDescription);
				trigger.Name = adaptiveDescription;
			}
			long? adaptiveMode = triggerJSON.AdaptiveMode;
			if (adaptiveMode.HasValue)
			{
				long mode = adaptiveMode.GetValueOrDefault();
				if (mode >= 0 && mode <= 255)
				{
					trigger.Mode = (byte)mode;
				}
			}
			// IsCustom is cleared whenever the DoNotInherit early return is not taken, even if no
			// numeric field follows.
			trigger.IsCustom = false;
			adaptiveMode = triggerJSON.AdaptiveStartResistance;
			if (adaptiveMode.HasValue)
			{
				long startResistance = adaptiveMode.GetValueOrDefault();
				if (startResistance >= 0 && startResistance <= 255)
				{
					// Each numeric field is copied only when it lies within 0 to 255, matching the
					// ranges that IsAdaptiveTriggerSettingsPresent checks.
					trigger.StartResistance = (byte)startResistance;
				}
			}
			adaptiveMode = triggerJSON.AdaptiveEndResistance;
			if (adaptiveMode.HasValue)
			{
				long endResistance = adaptiveMode.GetValueOrDefault();
				if (endResistance >= 0 && endResistance <= 255)
				{
					trigger.EndResistance = (byte)endResistance;
				}
			}
			adaptiveMode = triggerJSON.AdaptiveForce;
			if (adaptiveMode.HasValue)
			{
				long force = adaptiveMode.GetValueOrDefault();
				if (force >= 0 && force <= 255)
				{
					trigger.Force = (byte)force;
				}
			}
			adaptiveMode = triggerJSON.AdaptiveStrength;
			if (adaptiveMode.HasValue)
			{
				long strength = adaptiveMode.GetValueOrDefault();
				if (strength >= 0 && strength <= 255)
				{
					trigger.Strength = (byte)strength;
				}
			}
			adaptiveMode = triggerJSON.AdaptiveFrequency;
			if (adaptiveMode.HasValue)
			{
				long frequency = adaptiveMode.GetValueOrDefault();
				if (frequency >= 0 && frequency <= 255)
				{
					trigger.Frequency = (byte)frequency;
				}
			}
		}
	}
}
