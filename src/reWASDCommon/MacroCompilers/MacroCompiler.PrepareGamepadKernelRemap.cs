/*
 * Builds the per-controller gamepad section of a kernel remap record from a binding collection.
 * PrepareGamepadKernelRemap walks every binding to write button and trigger codes, then applies
 * stick unmapping, swaps, inversions, deadzones, response curves, vibration scaling, and touchpad
 * and gyro flags, in that order. It finally converts its local change markers into flag bits and
 * ORs summary results into the caller's ref booleans. Most steps write only when
 * isAdvancedMappingFeatureUnlocked or a controller-type check passes, and otherwise set
 * skippedAdvancedMapping. PrepareGamepadRadialMenuShiftKernelRemap zeroes buttons, triggers and
 * sticks that drive a radial menu in a shift layer, and only ever sets flags.
 */
using JalraLia.NET.Common.Utils;
using BelsaZo;
using Newtonsoft.Json;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Utils;
using System;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
	public static partial class MacroCompiler
	{
		/// <summary>
		/// Results leave through the ref parameters. hwMappingWithoutUnmappingPresent and
		/// unmappingPresent are only ever ORed, so a caller can share them across several calls and
		/// keep an earlier true. skippedAdvancedMapping and featureFlags are only ever set by this
		/// method, never cleared. Every trace line is written only when traceWriteTag is non-empty.
		/// </summary>
		private static void PrepareGamepadKernelRemap(MacroCompiler.ConfigDataAnalyzer configDataAnalyzer, ref JALRALIA_KERNEL_REMAP newKernelRemap, MainXBBindingCollection bindings, ControllerTypeEnum controllerType, byte controllerIndex, ref bool hwMappingWithoutUnmappingPresent, ref bool unmappingPresent, ref bool skippedAdvancedMapping, ref uint featureFlags, bool controllerTriggerRumbleMotorPresent, bool compileGamepadHardwareToVirtualGamepad, bool isAdvancedMappingFeatureUnlocked = false, string traceWriteTag = "")
		{
			// These eight markers gather what changed during the whole method. The closing steps
			// turn them into the button, stick and trigger flag bits and the two summary outputs.
			bool buttonsUnmapped = false;
			bool buttonsRemapped = false;
			bool sticksUnmapped = false;
			bool triggersUnmapped = false;
			bool triggersRemapped = false;
			bool sticksRemapped = false;
			bool touchpadUnmapped = false;
			bool gyroUnmapped = false;
			foreach (XBBinding binding in bindings)
			{
				// Trace prefix naming the controller letter, index and source button; it stays
				// empty when tracing is off.
				string buttonTrace = "";
				if (!string.IsNullOrEmpty(traceWriteTag))
				{
					buttonTrace = string.Concat(new string[]
					{
						string.Format("Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex),
						MacroCompiler.GetGamepadButtonDescriptionForTrace(binding.GamepadButton, controllerType, false),
						"] "
					});
				}
				if (object.Equals(binding.RemapedTo, GamepadButtonDescription.Unmapped))
				{
					// With the feature unlocked, the 4 bit is set for an unmapped binding even
					// when the hardware remap call below returns false.
					if (isAdvancedMappingFeatureUnlocked)
					{
						featureFlags |= 4U;
						binding.FeatureFlags |= 4U;
					}
					// Writing code 0 for the source button unmaps it. The trace, markers and
					// trigger handling below run only when this call reports success.
					if (MacroCompiler.ApplyGamepadHardwareRemap(ref newKernelRemap, binding.GamepadButton, 0, controllerType))
					{
						if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingFeatureUnlocked)
						{
							featureFlags |= 4U;
							binding.FeatureFlags |= 4U;
						}
						if (!string.IsNullOrEmpty(traceWriteTag))
						{
							Tracer.TraceWriteTag(traceWriteTag, "    Unmap                             [Main   ]  Unmap     -> " + buttonTrace, false);
						}
						buttonsUnmapped = true;
						// An unmapped trigger also has its analog axis zeroed, and one entry of
						// Buttons is cleared as well: index 26 for the left trigger, 27 for the
						// right.
						if (binding.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER)
						{
							newKernelRemap.Gamepad.LeftTrigger = 0;
							triggersUnmapped = true;
							newKernelRemap.Gamepad.Buttons[26] = 0;
						}
						else if (binding.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
						{
							newKernelRemap.Gamepad.RightTrigger = 0;
							triggersUnmapped = true;
							newKernelRemap.Gamepad.Buttons[27] = 0;
						}
					}
				}
				// Paddles pass only when IsPaddleRemaped returns true for their target; every
				// other button needs just a non-null target and IsRemaped. This check is separate
				// from the unmap branch above, so one binding may go through both.
				if (binding.RemapedTo != null && binding.IsRemaped && (!XBUtils.IsPaddle(binding.GamepadButtonDescription) || XBUtils.IsPaddleRemaped(binding.GamepadButtonDescription, binding.RemapedTo)))
				{
					int hardwareButton = 0;
					// Short-circuit order matters: ApplyGamepadHardwareRemap runs only if
					// GetGamepadHardwareRemap found a hardware code. That code is then cast to a
					// byte.
					if (MacroCompiler.GetGamepadHardwareRemap(binding.RemapedTo.Button, ref hardwareButton, controllerType) && MacroCompiler.ApplyGamepadHardwareRemap(ref newKernelRemap, binding.GamepadButton, (byte)hardwareButton, controllerType))
					{
						if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingFeatureUnlocked)
						{
							featureFlags |= 4U;
							binding.FeatureFlags |= 4U;
						}
						if (!string.IsNullOrEmpty(traceWriteTag))
						{
							string gamepadButtonDescriptionForTrace = MacroCompiler.GetGamepadButtonDescriptionForTrace(binding.RemapedTo.Button, controllerType, false);
							Tracer.TraceWriteTag(traceWriteTag, "    Remap                             [Main   ]  Remap     -> " + buttonTrace + "to " + gamepadButtonDescriptionForTrace, false);
						}
						buttonsRemapped = true;
						byte hardwareCode = (byte)hardwareButton;
						// A remapped trigger loses its analog axis unless its target code is one
						// of a fixed pair. For example, the left trigger sent to code 28 or 34
						// ends with LeftTrigger = 34, and any other target leaves it at 0.
						if (binding.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER)
						{
							newKernelRemap.Gamepad.LeftTrigger = 0;
							triggersRemapped = true;
							if (hardwareCode == 34 || hardwareCode == 28)
							{
								newKernelRemap.Gamepad.LeftTrigger = 34;
							}
						}
						else if (binding.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
						{
							newKernelRemap.Gamepad.RightTrigger = 0;
							triggersRemapped = true;
							if (hardwareCode == 33 || hardwareCode == 27)
							{
								newKernelRemap.Gamepad.RightTrigger = 33;
							}
						}
						// Any source button whose target is one of these four codes counts as a
						// trigger remap, even when the source is not a trigger.
						if (hardwareCode == 33 || hardwareCode == 34 || hardwareCode == 27 || hardwareCode == 28)
						{
							triggersRemapped = true;
						}
					}
				}
			}
			// Hardware trigger deadzones only set markers here; no kernel field for them is
			// written in this method.
			if (bindings.IsHardwareDeadzoneLeftTrigger || bindings.IsHardwareDeadzoneRightTrigger)
			{
				if (isAdvancedMappingFeatureUnlocked)
				{
					featureFlags |= 4U;
					triggersRemapped = true;
				}
				else
				{
					skippedAdvancedMapping = true;
				}
			}
			// An unmapped left stick zeroes both axes. This needs the unlocked feature or a Steam
			// controller type; otherwise it is only reported as skipped.
			if (bindings.LeftStickDirectionalGroup.IsUnmapped)
			{
				if (isAdvancedMappingFeatureUnlocked || controllerType.IsAnySteam())
				{
					featureFlags |= 4U;
					newKernelRemap.Gamepad.LeftStickX = 0;
					newKernelRemap.Gamepad.LeftStickY = 0;
					sticksUnmapped = true;
					if (!string.IsNullOrEmpty(traceWriteTag))
					{
						Tracer.TraceWriteTag(traceWriteTag, "    Unmap                             [Main   ]  Unmap     -> " + string.Format("Gamepad [{0} {1}] LeftStickX axis unmapped", controllerType.GetLetter(), controllerIndex), false);
						Tracer.TraceWriteTag(traceWriteTag, "    Unmap                             [Main   ]  Unmap     -> " + string.Format("Gamepad [{0} {1}] LeftStickY axis unmapped", controllerType.GetLetter(), controllerIndex), false);
					}
				}
				else
				{
					skippedAdvancedMapping = true;
				}
			}
			if (bindings.RightStickDirectionalGroup.IsUnmapped)
			{
				if (isAdvancedMappingFeatureUnlocked || controllerType.IsAnySteam())
				{
					featureFlags |= 4U;
					newKernelRemap.Gamepad.RightStickX = 0;
					newKernelRemap.Gamepad.RightStickY = 0;
					sticksUnmapped = true;
					if (!string.IsNullOrEmpty(traceWriteTag))
					{
						Tracer.TraceWriteTag(traceWriteTag, "    Unmap                             [Main   ]  Unmap     -> " + string.Format("Gamepad [{0} {1}] RightStickX axis unmapped", controllerType.GetLetter(), controllerIndex), false);
						Tracer.TraceWriteTag(traceWriteTag, "    Unmap                             [Main   ]  Unmap     -> " + string.Format("Gamepad [{0} {1}] RightStickY axis unmapped", controllerType.GetLetter(), controllerIndex), false);
					}
				}
				else
				{
					skippedAdvancedMapping = true;
				}
			}
			// This block runs after the unmapping blocks. A swap or inversion code written here
			// replaces a 0 written above for the same axis.
			if (bindings.IsLeftStickSwapped || bindings.IsRightStickSwapped || bindings.IsLeftStickXInverted || bindings.IsRightStickXInverted || bindings.IsLeftStickYInverted || bindings.IsRightStickYInverted)
			{
				// If the controller type is not allowed and the feature is locked, none of the
				// stick swaps or inversions is written.
				if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingFeatureUnlocked)
				{
					featureFlags |= 4U;
					// Without a swap, each inverted axis gets its own code: 39 for left X, 40 for
					// left Y. sticksRemapped is set even if neither axis is inverted.
					if (!bindings.IsLeftStickSwapped)
					{
						if (bindings.IsLeftStickXInverted)
						{
							newKernelRemap.Gamepad.LeftStickX = 39;
							if (!string.IsNullOrEmpty(traceWriteTag))
							{
								Tracer.TraceWriteTag(traceWriteTag, "    Remap                             [Main   ]  Remap     -> " + string.Format("Gamepad [{0} {1}] LeftStickX axis inverted", controllerType.GetLetter(), controllerIndex), false);
							}
						}
						if (bindings.IsLeftStickYInverted)
						{
							newKernelRemap.Gamepad.LeftStickY = 40;
							if (!string.IsNullOrEmpty(traceWriteTag))
							{
								Tracer.TraceWriteTag(traceWriteTag, "    Remap                             [Main   ]  Remap     -> " + string.Format("Gamepad [{0} {1}] LeftStickY axis inverted", controllerType.GetLetter(), controllerIndex), false);
							}
						}
						sticksRemapped = true;
					}
					else if (isAdvancedMappingFeatureUnlocked || controllerType.IsXboxEliteOrOne())
					{
						newKernelRemap.Gamepad.LeftStickX = 37;
						newKernelRemap.Gamepad.LeftStickY = 38;
						// Both trace strings are built even when tracing is off, so that " and
						// inverted" can be appended before the check below.
						string leftStickXTrace = "    Remap                             [Main   ]  Remap     -> " + string.Format("Gamepad [{0} {1}] LeftStickX axis swapped", controllerType.GetLetter(), controllerIndex);
						string leftStickYTrace = "    Remap                             [Main   ]  Remap     -> " + string.Format("Gamepad [{0} {1}] LeftStickY axis swapped", controllerType.GetLetter(), controllerIndex);
						if (bindings.IsLeftStickXInverted)
						{
							newKernelRemap.Gamepad.LeftStickX = 41;
							leftStickXTrace += " and inverted";
						}
						if (bindings.IsLeftStickYInverted)
						{
							newKernelRemap.Gamepad.LeftStickY = 42;
							leftStickYTrace += " and inverted";
						}
						if (!string.IsNullOrEmpty(traceWriteTag))
						{
							Tracer.TraceWriteTag(traceWriteTag, leftStickXTrace, false);
							Tracer.TraceWriteTag(traceWriteTag, leftStickYTrace, false);
						}
						sticksRemapped = true;
					}
					else
					{
						skippedAdvancedMapping = true;
					}
					// Right stick handling mirrors the left but with different codes. Unswapped
					// inversion uses 41 and 42; a swap uses 35 and 36, and 39 and 40 when
					// inverted.
					if (!bindings.IsRightStickSwapped)
					{
						if (bindings.IsRightStickXInverted)
						{
							newKernelRemap.Gamepad.RightStickX = 41;
							if (!string.IsNullOrEmpty(traceWriteTag))
							{
								Tracer.TraceWriteTag(traceWriteTag, "    Remap                             [Main   ]  Remap     -> " + string.Format("Gamepad [{0} {1}] RightStickX axis inverted", controllerType.GetLetter(), controllerIndex), false);
							}
						}
						if (bindings.IsRightStickYInverted)
						{
							newKernelRemap.Gamepad.RightStickY = 42;
							if (!string.IsNullOrEmpty(traceWriteTag))
							{
								Tracer.TraceWriteTag(traceWriteTag, "    Remap                             [Main   ]  Remap     -> " + string.Format("Gamepad [{0} {1}] RightStickY axis inverted", controllerType.GetLetter(), controllerIndex), false);
							}
						}
						sticksRemapped = true;
					}
					else if (isAdvancedMappingFeatureUnlocked || controllerType.IsXboxEliteOrOne())
					{
						newKernelRemap.Gamepad.RightStickX = 35;
						newKernelRemap.Gamepad.RightStickY = 36;
						string rightStickXTrace = "    Remap                             [Main   ]  Remap     -> " + string.Format("Gamepad [{0} {1}] RightStickX axis swapped", controllerType.GetLetter(), controllerIndex);
						string rightStickYTrace = "    Remap                             [Main   ]  Remap     -> " + string.Format("Gamepad [{0} {1}] RightStickY axis swapped", controllerType.GetLetter(), controllerIndex);
						if (bindings.IsRightStickXInverted)
						{
							newKernelRemap.Gamepad.RightStickX = 39;
							rightStickXTrace += " and inverted";
						}
						if (bindings.IsRightStickYInverted)
						{
							newKernelRemap.Gamepad.RightStickY = 40;
							rightStickYTrace += " and inverted";
						}
						if (!string.IsNullOrEmpty(traceWriteTag))
						{
							Tracer.TraceWriteTag(traceWriteTag, rightStickXTrace, false);
							Tracer.TraceWriteTag(traceWriteTag, rightStickYTrace, false);
						}
						sticksRemapped = true;
					}
					else
					{
						skippedAdvancedMapping = true;
					}
				}
				else
				{
					skippedAdvancedMapping = true;
				}
			}
			// Hardware stick deadzones, like trigger deadzones, only set markers here.
			if (bindings.LeftStickDirectionalGroup.IsHardwareDeadzone || bindings.RightStickDirectionalGroup.IsHardwareDeadzone)
			{
				if (isAdvancedMappingFeatureUnlocked)
				{
					featureFlags |= 4U;
					sticksRemapped = true;
				}
				else
				{
					skippedAdvancedMapping = true;
				}
			}
			// The curve starts from the default and is then overlaid with the binding's
			// sensitivity. Points the binding does not set therefore keep default values.
			if (bindings.LeftStickDirectionalGroup.Sensitivity != null)
			{
				JALRALIA_GAMEPAD_STICK_DEFLECTION customDeflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
				XBUtils.SetStickCurveDeflectionDefault(ref customDeflection);
				XBUtils.CopyStickDeflectionFromBinding(bindings.LeftStickDirectionalGroup.Sensitivity, ref customDeflection);
				// Without the unlocked feature, a first point with NewValue 0 on either axis is
				// replaced on both axes by a copy of the second point. That turns the first
				// segment into a flat copy of the second.
				if (!isAdvancedMappingFeatureUnlocked && (customDeflection.HorizontalPoint[0].NewValue == 0 || customDeflection.VerticalPoint[0].NewValue == 0))
				{
					skippedAdvancedMapping = true;
					customDeflection.HorizontalPoint[0].TravelDistance = customDeflection.HorizontalPoint[1].TravelDistance;
					customDeflection.HorizontalPoint[0].NewValue = customDeflection.HorizontalPoint[1].NewValue;
					customDeflection.VerticalPoint[0].TravelDistance = customDeflection.VerticalPoint[1].TravelDistance;
					customDeflection.VerticalPoint[0].NewValue = customDeflection.VerticalPoint[1].NewValue;
				}
				// A custom curve is written only when the feature is unlocked; otherwise the
				// kernel curve is reset to the default. A non-custom curve is copied for allowed
				// types, but the 4 bit is set only if it differs from the default.
				if (XBUtils.IsStickCurveDeflectionCustom(ref customDeflection))
				{
					if (isAdvancedMappingFeatureUnlocked)
					{
						featureFlags |= 4U;
						XBUtils.CopyStickDeflection(ref customDeflection, ref newKernelRemap.Gamepad.LeftStickCurve);
						sticksRemapped = true;
					}
					else
					{
						skippedAdvancedMapping = true;
						XBUtils.SetStickCurveDeflectionDefault(ref newKernelRemap.Gamepad.LeftStickCurve);
					}
				}
				else if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingFeatureUnlocked)
				{
					XBUtils.CopyStickDeflection(ref customDeflection, ref newKernelRemap.Gamepad.LeftStickCurve);
					if (!XBUtils.IsStickCurveDeflectionDefault(ref customDeflection))
					{
						featureFlags |= 4U;
						sticksRemapped = true;
					}
				}
				else
				{
					// Locked and not an allowed type: the kernel curve is forced to the default,
					// whatever the binding holds.
					XBUtils.SetStickCurveDeflectionDefault(ref newKernelRemap.Gamepad.LeftStickCurve);
				}
			}
			// Same steps as the left stick curve, applied to the right stick's sensitivity and
			// kernel curve.
			if (bindings.RightStickDirectionalGroup.Sensitivity != null)
			{
				JALRALIA_GAMEPAD_STICK_DEFLECTION rightStickDeflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
				XBUtils.SetStickCurveDeflectionDefault(ref rightStickDeflection);
				XBUtils.CopyStickDeflectionFromBinding(bindings.RightStickDirectionalGroup.Sensitivity, ref rightStickDeflection);
				if (!isAdvancedMappingFeatureUnlocked && (rightStickDeflection.HorizontalPoint[0].NewValue == 0 || rightStickDeflection.VerticalPoint[0].NewValue == 0))
				{
					skippedAdvancedMapping = true;
					rightStickDeflection.HorizontalPoint[0].TravelDistance = rightStickDeflection.HorizontalPoint[1].TravelDistance;
					rightStickDeflection.HorizontalPoint[0].NewValue = rightStickDeflection.HorizontalPoint[1].NewValue;
					rightStickDeflection.VerticalPoint[0].TravelDistance = rightStickDeflection.VerticalPoint[1].TravelDistance;
					rightStickDeflection.VerticalPoint[0].NewValue = rightStickDeflection.VerticalPoint[1].NewValue;
				}
				if (XBUtils.IsStickCurveDeflectionCustom(ref rightStickDeflection))
				{
					if (isAdvancedMappingFeatureUnlocked)
					{
						featureFlags |= 4U;
						XBUtils.CopyStickDeflection(ref rightStickDeflection, ref newKernelRemap.Gamepad.RightStickCurve);
						sticksRemapped = true;
					}
					else
					{
						skippedAdvancedMapping = true;
						XBUtils.SetStickCurveDeflectionDefault(ref newKernelRemap.Gamepad.RightStickCurve);
					}
				}
				else if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingFeatureUnlocked)
				{
					XBUtils.CopyStickDeflection(ref rightStickDeflection, ref newKernelRemap.Gamepad.RightStickCurve);
					if (!XBUtils.IsStickCurveDeflectionDefault(ref rightStickDeflection))
					{
						featureFlags |= 4U;
						sticksRemapped = true;
					}
				}
				else
				{
					XBUtils.SetStickCurveDeflectionDefault(ref newKernelRemap.Gamepad.RightStickCurve);
				}
			}
			// This block is entered only when hardware is not compiled to a virtual gamepad and
			// some motor setting differs from fully on at 100. The trigger motors count only when
			// controllerTriggerRumbleMotorPresent is true.
			if (!compileGamepadHardwareToVirtualGamepad && ((!bindings.GamepadVibrationMainLeft.TurnedOn || bindings.GamepadVibrationMainLeft.Intensivity != 100 || !bindings.GamepadVibrationMainRight.TurnedOn || bindings.GamepadVibrationMainRight.Intensivity != 100) || (controllerTriggerRumbleMotorPresent && ((!bindings.GamepadVibrationTriggerLeft.TurnedOn || bindings.GamepadVibrationTriggerLeft.Intensivity != 100) || !bindings.GamepadVibrationTriggerRight.TurnedOn || bindings.GamepadVibrationTriggerRight.Intensivity != 100))))
			{
				if (isAdvancedMappingFeatureUnlocked)
				{
					// A motor that is off gets scale 0; one that is on below 100 gets its
					// intensity, so 60 gives a scale of 60. At 100 or more no scale field is
					// written and the existing value stays.
					if (!bindings.GamepadVibrationMainLeft.TurnedOn)
					{
						newKernelRemap.Gamepad.ScaleFactorLeftMotor = 0;
					}
					else if (bindings.GamepadVibrationMainLeft.Intensivity < 100)
					{
						newKernelRemap.Gamepad.ScaleFactorLeftMotor = (byte)bindings.GamepadVibrationMainLeft.Intensivity;
					}
					if (!bindings.GamepadVibrationMainRight.TurnedOn)
					{
						newKernelRemap.Gamepad.ScaleFactorRightMotor = 0;
					}
					else if (bindings.GamepadVibrationMainRight.Intensivity < 100)
					{
						newKernelRemap.Gamepad.ScaleFactorRightMotor = (byte)bindings.GamepadVibrationMainRight.Intensivity;
					}
					if (controllerTriggerRumbleMotorPresent)
					{
						if (!bindings.GamepadVibrationTriggerLeft.TurnedOn)
						{
							newKernelRemap.Gamepad.ScaleFactorLeftTriggerMotor = 0;
						}
						else if (bindings.GamepadVibrationTriggerLeft.Intensivity < 100)
						{
							newKernelRemap.Gamepad.ScaleFactorLeftTriggerMotor = (byte)bindings.GamepadVibrationTriggerLeft.Intensivity;
						}
						if (!bindings.GamepadVibrationTriggerRight.TurnedOn)
						{
							newKernelRemap.Gamepad.ScaleFactorRightTriggerMotor = 0;
						}
						else if (bindings.GamepadVibrationTriggerRight.Intensivity < 100)
						{
							newKernelRemap.Gamepad.ScaleFactorRightTriggerMotor = (byte)bindings.GamepadVibrationTriggerRight.Intensivity;
						}
					}
					MacroCompiler.SetRemapFlagMotors(ref newKernelRemap.Gamepad.Flags);
				}
				else
				{
					skippedAdvancedMapping = true;
				}
			}
			// The touchpad flag is either set or reset on every call, so it always reflects this
			// binding set rather than an earlier one.
			if (isAdvancedMappingFeatureUnlocked && controllerType.IsGamepadWithSonyTouchpad() && MacroCompiler.IsSonyTouchpadUnmapped(bindings, false, 0))
			{
				MacroCompiler.SetRemapFlagTouchpad(ref newKernelRemap.Gamepad.Flags);
				touchpadUnmapped = true;
			}
			else
			{
				MacroCompiler.ResetRemapFlagTouchpad(ref newKernelRemap.Gamepad.Flags);
			}
			// With virtual gamepad mapping, a hidden original gamepad and ApplyToPhysicalBitmask
			// equal to 32768, the gyro flag is neither set nor reset and keeps whatever value it
			// already had.
			if (!(configDataAnalyzer.VirtualGamepadMapping && configDataAnalyzer.HideOriginalGamepad && (uint)configDataAnalyzer.ApplyToPhysicalBitmask == 32768U))
			{
				if (isAdvancedMappingFeatureUnlocked && MacroCompiler.IsGyroAccelUnmapped(controllerType, bindings, isAdvancedMappingFeatureUnlocked, false, 0))
				{
					MacroCompiler.SetRemapFlagGyro(ref newKernelRemap.Gamepad.Flags);
					gyroUnmapped = true;
				}
				else
				{
					MacroCompiler.ResetRemapFlagGyro(ref newKernelRemap.Gamepad.Flags);
				}
			}
			// Each of these three flags is set or cleared from the markers gathered above, so an
			// unchanged group has its flag cleared.
			MacroCompiler.ChangeRemapFlagButtons(ref newKernelRemap.Gamepad.Flags, buttonsUnmapped || buttonsRemapped);
			MacroCompiler.ChangeRemapFlagSticks(ref newKernelRemap.Gamepad.Flags, sticksUnmapped || sticksRemapped);
			MacroCompiler.ChangeRemapFlagTriggers(ref newKernelRemap.Gamepad.Flags, triggersUnmapped || triggersRemapped);
			// The motors flag counts toward hardware mapping even though no local marker tracks
			// motors.
			hwMappingWithoutUnmappingPresent |= (buttonsRemapped || triggersRemapped || sticksRemapped || MacroCompiler.IsRemapFlagMotorsPresent(ref newKernelRemap.Gamepad.Flags));
			unmappingPresent |= (buttonsUnmapped || triggersUnmapped || touchpadUnmapped || sticksUnmapped || gyroUnmapped);
			// This comes after ChangeRemapFlagButtons on purpose: for Sony touchpad and Joy-Con
			// types with the feature unlocked, the buttons flag ends set even if it was just
			// cleared.
			if (isAdvancedMappingFeatureUnlocked && (controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsNintendoSwitchJoyCon()))
			{
				MacroCompiler.SetRemapFlagButtons(ref newKernelRemap.Gamepad.Flags);
			}
		}

		/// <summary>
		/// Unmaps the controls that open a radial menu in this collection so that their hardware
		/// input is suppressed. Flags are only ever set here, never cleared, so bits already in
		/// kernelRemap survive.
		/// </summary>
		private static void PrepareGamepadRadialMenuShiftKernelRemap(ref JALRALIA_KERNEL_REMAP kernelRemap, BaseXBBindingCollection bindings, ControllerTypeEnum controllerType)
		{
			foreach (XBBinding binding in bindings)
			{
				// A button qualifies when a radial menu activator is attached and the button is
				// either not remapped or explicitly unmapped. Its hardware code is then written as
				// 0, and the follow-up steps run only if that write succeeds.
				if (binding.IsAnyActivatorRadialMenuPresent && (!binding.IsRemaped || binding.IsUnmapped) && MacroCompiler.ApplyGamepadHardwareRemap(ref kernelRemap, binding.GamepadButton, 0, controllerType))
				{
					MacroCompiler.ChangeRemapFlagButtons(ref kernelRemap.Gamepad.Flags, true);
					// A qualifying trigger also has its analog axis zeroed and the triggers flag
					// set, so neither its digital nor its analog input reaches the output.
					if (binding.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER)
					{
						kernelRemap.Gamepad.LeftTrigger = 0;
						MacroCompiler.ChangeRemapFlagTriggers(ref kernelRemap.Gamepad.Flags, true);
					}
					else if (binding.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
					{
						kernelRemap.Gamepad.RightTrigger = 0;
						MacroCompiler.ChangeRemapFlagTriggers(ref kernelRemap.Gamepad.Flags, true);
					}
				}
			}
			// A stick with a radial menu direction is zeroed on both axes unless some direction is
			// already remapped or unmapped. A stick marked fully unmapped is zeroed in either
			// case.
			if (bindings.LeftStickDirectionalGroup.IsAnyDirectionRadialMenuMappingPresent && (!bindings.LeftStickDirectionalGroup.IsAnyDirectionRemapedOrUnmapped || bindings.LeftStickDirectionalGroup.IsUnmapped))
			{
				kernelRemap.Gamepad.LeftStickX = 0;
				kernelRemap.Gamepad.LeftStickY = 0;
				MacroCompiler.ChangeRemapFlagSticks(ref kernelRemap.Gamepad.Flags, true);
			}
			if (bindings.RightStickDirectionalGroup.IsAnyDirectionRadialMenuMappingPresent && (!bindings.RightStickDirectionalGroup.IsAnyDirectionRemapedOrUnmapped || bindings.RightStickDirectionalGroup.IsUnmapped))
			{
				kernelRemap.Gamepad.RightStickX = 0;
				kernelRemap.Gamepad.RightStickY = 0;
				MacroCompiler.ChangeRemapFlagSticks(ref kernelRemap.Gamepad.Flags, true);
			}
		}
	}
}
