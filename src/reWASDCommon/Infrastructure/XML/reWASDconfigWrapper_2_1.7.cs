/*
 * Writes one button binding into a 2.1 XML button element, taking its single activator as the
 * source. It first sets the activator's mode and its repeat, turbo and key-delay attributes. It
 * then adds an optional rumble command and a description, followed by either one mapped key or the
 * macro steps (keys, pauses, breaks and rumbles). All entries share one running order counter, so
 * the XML keeps their sequence. Finally it sets the hardware remap id. Timing values are divided
 * by 10 before they are written, and several are capped to fit the format's ranges.
 */
using System;
using System.Linq;
using reWASDConfigXML_2_1;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.XBUtilModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;



namespace reWASDCommon.Infrastructure.XML
{
	public partial class reWASDconfigWrapper_2_1
	{
        /// <summary>
        /// Does nothing when the XML button is null or the binding has no single activator. The
        /// three save flags let callers skip the rumble, macro and description sections, but the
        /// mode and hardware sections are always written.
        /// </summary>
        private void WriteMappedButton (reWASDConfigXML_2_1.button currButton, XBBinding binding, bool saveHardware, bool saveZeroRumble = true, bool saveMacros = true, bool saveDescription = true)
		{
			if (currButton == null)
				return;
			ActivatorXBBinding activator = binding.SingleActivator;

			if (activator == null)
				return;

			if (activator.MacroSequence.Count > 0)
			{
				// Normalizes the macro keys before any step is read, so every later check sees the
				// fixed sequence.
				activator.MacroSequence.FixMacroSequenceKeys();
			}

			// Gives the order attribute for each rumble, key, pause and break entry. It increments
			// only when an entry is actually added, so the orders stay contiguous from 0.
			int keyOrder = 0;

			// A virtual mapping or a description needs an activators/single container. A new
			// container defaults to the lowercase onetime mode, which later code may overwrite.
			if (activator.IsVirtualMappingPresent || !string.IsNullOrEmpty (activator.Description))
			{
				if (currButton.mapping.activators == null)
					currButton.mapping.activators = new activators () { single = new activatorSingle () { mode = MacroSequenceType.Onetime.ToString ().ToLower () } };
				if (currButton.mapping.activators.single == null)
					currButton.mapping.activators.single = new activatorSingle () { mode = MacroSequenceType.Onetime.ToString ().ToLower () };
			}


			if (activator.MacroSequence.Count > 0 || activator.IsRumble)
			{
				if (currButton.mapping.activators.single == null)
					currButton.mapping.activators.single = new activatorSingle ();

				// The mode string combines the sequence type with the turbo and toggle flags and
				// the repeat count.
				currButton.mapping.activators.single.mode = ConvertMacroSequenceType (ActivatorType.Single, activator.MacroSequence.MacroSequenceType, activator.turboFlagForCompiler, activator.toggleFlagForCompiler, activator.MacroSequence.RepeatCount);

				if (currButton.mapping.activators.single.mode == "onetime")
					currButton.mapping.activators.single.expert = true;

				if (!activator.turboFlagForCompiler && !activator.toggleFlagForCompiler)
				{
					if (activator.MacroSequence.IsOnetime && activator.MacroSequence.RepeatCount > 1)
						currButton.mapping.activators.single.times = activator.MacroSequence.RepeatCount <= 9999 ? activator.MacroSequence.RepeatCount.ToString () : 9999.ToString ();

					if (activator.MacroSequence.IsOnetime && activator.MacroSequence.RepeatInterval > 0)
					{
						// The interval is divided by 10 and capped at "255". For example, 1230
						// becomes "123", and anything above 2550 becomes "255".
						if (activator.MacroSequence.RepeatInterval <= 2550)
							currButton.mapping.activators.single.pause1 = (activator.MacroSequence.RepeatInterval / 10).ToString ();
						else
							currButton.mapping.activators.single.pause1 = "255";
					}
				}
				else
				{
					// In turbo mode, pause1 carries the turbo delay divided by 10. Up to 60000 is
					// allowed, so values reach "6000" with no 255 cap.
					if (activator.turboFlagForCompiler && activator.TurboDelay > 0 && activator.TurboDelay <= 60000)
						currButton.mapping.activators.single.pause1 = (activator.TurboDelay / 10).ToString ();
				}

				// Key delay applies only to non-hold-until-release macros or to activators without
				// a virtual mapping. The range is capped at 500, so the largest result is "50".
				if (activator.MacroSequence.Count > 0 || !activator.IsVirtualMappingPresent || activator.MappedKey == KeyScanCodeV2.NoInheritance)
				{
					if (activator.MacroSequence.Count <= 0 || !activator.MacroSequence.IsHoldUntilRelease)
					{
						if (activator.MacroSequence.KeyDelay > 0 && activator.MacroSequence.KeyDelay <= 500)
							currButton.mapping.activators.single.delay = (activator.MacroSequence.KeyDelay / 10).ToString ();
					}
				}
			}

			if (saveZeroRumble)
			{
				if (activator.IsRumble && activator.RumbleDuration > 0)
				{
					// The duration is divided by 10 and clamped to 255 on the next lines, so 3000
					// gives 300, which is written as "255".
					uint rumbleDuration = activator.RumbleDuration / 10;
					// A rumble command is built only if at least one of the four amplitudes lies
					// within 1..100. Values outside that range are left out individually below.
					if ((activator.RumbleLeftTriggerSpeed > 0 && activator.RumbleLeftTriggerSpeed <= 100) ||
						(activator.RumbleRightTriggerSpeed > 0 && activator.RumbleRightTriggerSpeed <= 100) ||
						(activator.RumbleLeftMotorSpeed > 0 && activator.RumbleLeftMotorSpeed <= 100) ||
						(activator.RumbleRightMotorSpeed > 0 && activator.RumbleRightMotorSpeed <= 100))
					{

						// keyOrder is still 0 here, so an activator-level rumble always comes
						// first in the order.
						activatorRumble rumble_cmd = new activatorRumble () { order = keyOrder.ToString () };// always only one rumble command for 2.1;
						rumble_cmd.duration.value = rumbleDuration > 255 ? ((byte)255).ToString () : rumbleDuration.ToString ();

						if (activator.RumbleLeftTriggerSpeed > 0 && activator.RumbleLeftTriggerSpeed <= 100)
						{
							rumbleAmplitude rmpl = new rumbleAmplitude () { name = rumbleAmplitudeName.trigger_left, value = activator.RumbleLeftTriggerSpeed.ToString () };
							rumble_cmd.amplitude.Add (rmpl);
						}
						if (activator.RumbleRightTriggerSpeed > 0 && activator.RumbleRightTriggerSpeed <= 100)
						{
							rumbleAmplitude rmpl = new rumbleAmplitude () { name = rumbleAmplitudeName.trigger_right, value = activator.RumbleRightTriggerSpeed.ToString () };
							rumble_cmd.amplitude.Add (rmpl);
						}
						if (activator.RumbleLeftMotorSpeed > 0 && activator.RumbleLeftMotorSpeed <= 100)
						{
							rumbleAmplitude rmpl = new rumbleAmplitude () { name = rumbleAmplitudeName.motor_left, value = activator.RumbleLeftMotorSpeed.ToString () };
							rumble_cmd.amplitude.Add (rmpl);
						}
						if (activator.RumbleRightMotorSpeed > 0 && activator.RumbleRightMotorSpeed <= 100)
						{
							rumbleAmplitude rmpl = new rumbleAmplitude () { name = rumbleAmplitudeName.motor_right, value = activator.RumbleRightMotorSpeed.ToString () };
							rumble_cmd.amplitude.Add (rmpl);
						}

						if (currButton.mapping.activators.single == null)
							currButton.mapping.activators.single = new activatorSingle ();

						if (currButton.mapping.activators.single != null)
						{
							// The order counter advances only after the command is stored.
							currButton.mapping.activators.single?.rumble.Add (rumble_cmd);
							keyOrder++;
						}
					}
				}
			}

			if (saveDescription)
			{
				if (!string.IsNullOrEmpty (activator.Description))
				{
					if (currButton.mapping.activators.single == null)
						currButton.mapping.activators.single = new activatorSingle ();
					// If no earlier step set a mode, the description falls back to onetime so the
					// element carries a mode.
					currButton.mapping.activators.single.description = activator.Description;
					if (string.IsNullOrEmpty (currButton.mapping.activators.single.mode))
						currButton.mapping.activators.single.mode = MacroSequenceType.Onetime.ToString ().ToLower ();
				}
			}

			if (saveMacros)
			{
				// This branch handles a plain remap with no macro steps. The mode is computed as
				// hold-until-release with a repeat count of 1, and the turbo and toggle flags may
				// still change it.
				if (activator.MacroSequence.Count == 0 && activator.IsVirtualMappingPresent)
				{
					if (currButton.mapping.activators.single == null)
						currButton.mapping.activators.single = new activatorSingle ();

					currButton.mapping.activators.single.mode = ConvertMacroSequenceType (ActivatorType.Single, MacroSequenceType.HoldUntilRelease, activator.turboFlagForCompiler, activator.toggleFlagForCompiler, 1);

					if (currButton.mapping.activators.single.mode == "hold_until_release")
						currButton.mapping.activators.single.expert = false;

					if (activator.turboFlagForCompiler && activator.TurboDelay > 0 && activator.TurboDelay <= 60000)
						currButton.mapping.activators.single.pause1 = (activator.TurboDelay / 10).ToString ();

					if (activator.MappedKey == KeyScanCodeV2.NoInheritance)
						currButton.mapping.disable_copying = true;
					else
					{
						if (activator.MappedKey is KeyScanCodeV2 key)
						{
							string keyString = "";
							// The digital lookup is tried first and the analog lookup second. A
							// key with no name in either is silently dropped and does not use an
							// order number.
							if (GetDigitalMappingKeyString (key, ref keyString) || GetAnalogMappingKeyString (key, ref keyString))
							{
								activatorKey strKey = new activatorKey () { order = keyOrder.ToString (), name = keyString };
								if (currButton.mapping.activators.single != null)
								{
									currButton.mapping.activators.single.key.Add (strKey);
									keyOrder++;
								}
							}
						}
					}
				}

				// Macro steps are written in sequence order. Each kind of step is checked
				// independently by its Is flag.
				for (int i = 0; i < activator.MacroSequence.Count; ++i)
				{
					if (activator.MacroSequence[i].IsKeyBinding)
					{
						var kbind = (MacroKeyBinding) activator.MacroSequence[i];
						if (KeyScanCodeV2.IsValid (kbind.KeyScanCode))
						{
							KeyScanCodeV2 kbindSC = kbind.KeyScanCode;

							if (kbindSC == KeyScanCodeV2.NoInheritance)
								currButton.mapping.disable_copying = true;
							else
							{
								string keyString = "";
								if (GetDigitalMappingKeyString (kbindSC, ref keyString) || GetAnalogMappingKeyString (kbindSC, ref keyString))
								{
									if (currButton.mapping.activators.single == null)
										currButton.mapping.activators.single = new activatorSingle ();

									if (currButton.mapping.activators.single != null)
									{                                        
										activatorKey strKey = new activatorKey ();
										// In OneOrMore sequences, only Single keys get an order,
										// and they carry no action. Other key types get no order
										// and are dropped at the check below. In other sequence
										// types, Single becomes down, SingleDown becomes
										// single_down and Up becomes up.
										if (activator.MacroSequence.MacroSequenceType == MacroSequenceType.OneOrMore)
										{
										    if (kbind.MacroKeyType == MacroKeyType.Single)
											    strKey.order = keyOrder.ToString ();
										}
										else
                                        {
											if (kbind.MacroKeyType == MacroKeyType.Single)
											{
												strKey.action = activatorKeyAction.down;
												strKey.order = keyOrder.ToString();
											}
											else if (kbind.MacroKeyType == MacroKeyType.SingleDown)
											{
												strKey.action = activatorKeyAction.single_down;
												strKey.order = keyOrder.ToString();
											}
											else if (kbind.MacroKeyType == MacroKeyType.Up)
											{
												strKey.action = activatorKeyAction.up;
												strKey.order = keyOrder.ToString();
											}
										}

										// An empty order marks a key that this sequence type
										// cannot express, so it is skipped without advancing
										// keyOrder.
										if (!string.IsNullOrEmpty (strKey.order))
										{
											strKey.name = keyString;
											currButton.mapping.activators.single.key.Add (strKey);
											keyOrder++;
										}
									}
								}
							}
						}
					}

					if (activator.MacroSequence[i].IsPause)
					{
						if (currButton.mapping.activators.single == null)
							currButton.mapping.activators.single = new activatorSingle ();

						if (currButton.mapping.activators.single != null)
						{
							var p = (MacroPause) activator.MacroSequence[i];
							activatorPause strPause = new activatorPause ();

							// Pauses of zero duration produce no entry.
							if (p.Duration > 0)
							{
								uint val = p.Duration / 10;
								strPause.value = val.ToString ();
								strPause.order = keyOrder.ToString ();

								// Consecutive positive pauses are merged into the previous pause
								// entry, which has order keyOrder - 1. For example, pauses of 100
								// and 250 become one entry with value "35" instead of two entries.
								if (i > 0 && activator.MacroSequence[i - 1].IsPause
									&& ((MacroPause) activator.MacroSequence[i - 1]).Duration > 0)
								{
									activatorPause inActivator = GetPauseInActivator (keyOrder - 1, currButton.mapping.activators.single.pause);

									uint v = Convert.ToUInt32 (inActivator.value);

									v += val;
									inActivator.value = v.ToString ();
								}
								else
								{
									currButton.mapping.activators.single.pause.Add (strPause);
									keyOrder++;
								}
							}
						}
					}

					if (activator.MacroSequence[i].IsBreak)
					{
						// A break ends the loop in sequence types other than Onetime and
						// OneOrMore, so no later steps are written.
						if (activator.MacroSequence.MacroSequenceType != MacroSequenceType.Onetime && activator.MacroSequence.MacroSequenceType != MacroSequenceType.OneOrMore)
							break;

						if (currButton.mapping.activators.single == null)
							currButton.mapping.activators.single = new activatorSingle ();

						if (currButton.mapping.activators.single != null)
						{
							var strBreak = new activatorBreak () { order = keyOrder.ToString () };
							currButton.mapping.activators.single.@break.Add (strBreak);
							keyOrder++;
						}
					}

					// The first step's rumble is skipped when the activator itself is flagged as
					// rumble. In that case, the rumble built earlier from the activator's own
					// fields is the one written.
					if ((i == 0 && !activator.IsRumble && activator.MacroSequence[0].IsRumble) || (i > 0 && activator.MacroSequence[i].IsRumble))
					{
						if (currButton.mapping.activators.single == null)
							currButton.mapping.activators.single = new activatorSingle ();

						if (currButton.mapping.activators.single != null)
						{
							var t = (MacroRumble) activator.MacroSequence[i];
							activatorRumble strRumble = new activatorRumble ();

							if (t.Duration > 0)
							{
								// The step duration is divided by 10 and capped at 255, matching
								// the activator-level rumble.
								uint durationValue = t.Duration / 10;
								if (durationValue > 255)
									durationValue = 255;

								if (t.TriggerLeft > 0 && t.TriggerLeft <= 100)
								{
									rumbleAmplitude rmpl = new rumbleAmplitude () { name = rumbleAmplitudeName.trigger_left, value = t.TriggerLeft.ToString () };
									strRumble.amplitude.Add (rmpl);
								}

								if (t.TriggerRight > 0 && t.TriggerRight <= 100)
								{
									rumbleAmplitude rmpl = new rumbleAmplitude () { name = rumbleAmplitudeName.trigger_right, value = t.TriggerRight.ToString () };
									strRumble.amplitude.Add (rmpl);
								}

								if (t.MotorLeft > 0 && t.MotorLeft <= 100)
								{
									rumbleAmplitude rmpl = new rumbleAmplitude () { name = rumbleAmplitudeName.motor_left, value = t.MotorLeft.ToString () };
									strRumble.amplitude.Add (rmpl);
								}

								if (t.MotorRight > 0 && t.MotorRight <= 100)
								{
									rumbleAmplitude rmpl = new rumbleAmplitude () { name = rumbleAmplitudeName.motor_right, value = t.MotorRight.ToString () };
									strRumble.amplitude.Add (rmpl);
								}

								strRumble.duration.value = durationValue.ToString ();
								strRumble.order = keyOrder.ToString ();

								currButton.mapping.activators.single.rumble.Add (strRumble);
								keyOrder++;
							}
						}
					}
				}
			}

			// An Unmapped target writes the "unmap" id and stops, after the activator data above
			// has already been stored.
			if (object.Equals (binding.RemapedTo, GamepadButtonDescription.Unmapped))
			{
				currButton.mapping.hardware.id = "unmap";
				return;
			}


			if (binding.RemapedTo != null && binding.IsRemaped)
			{
				if (saveHardware)
				{
					// A paddle that is not actually remapped keeps no hardware id.
					if (XBUtils.IsPaddle (binding.GamepadButtonDescription) && !XBUtils.IsPaddleRemaped (binding.GamepadButtonDescription, binding.RemapedTo))
						return;

					// The hardware id is the target button's numeric value.
					currButton.mapping.hardware.id = ((ushort) binding.RemapedTo.Button).ToString ();

					string descriptionFromGamepad = XBUtils.GetGamepadButtonDescription (binding.RemapedTo.Button);
					// An empty description from the lookup leaves the existing description
					// untouched.
					if (descriptionFromGamepad != "")
						currButton.mapping.hardware.description = descriptionFromGamepad;
				}
			}
		}

	}
}
