/*
 * Converts the activator part of a v2.1 XML button mapping into binding objects: a single
 * activator, plus long, double, triple, start and release activators. ReadButtonSingleActivator
 * and ReadButtonOtherActivators are the entry points. Each calls its reader (ReadSingleActivator
 * or ReadOtherActivators), which walks the activator's keys, rumbles, pauses and breaks in order
 * and builds a MacroSequence, using ReadRumble for rumble items. A reader can instead reduce the
 * activator to one key byte and return early. The entry point then stores an ActivatorXBBinding in
 * bindings[button].ActivatorXBBindingDictionary and copies the turbo and toggle flags that came
 * back by ref. Key names are turned into bytes by finding the scan-code table entry whose
 * Description or AltDescription matches and taking its index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Windows;
using System.Security.Cryptography;
using JalraLia.NET.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Manatee.Json;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using reWASDCommon.Enums;
using System.Net.Http;
using System.ComponentModel.DataAnnotations;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using System.ServiceProcess;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;

using static XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2;

using reWASDConfigXML_2_1;
using KeyScanCodes = XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.Infrastructure.XML
{
    /// <summary>
    /// reWASD Wrapper to read v2.1 xml.
    /// </summary>
    public partial class reWASDconfigWrapper_2_1
    {
		/// <summary>
		/// Fills keyBytes with the scan-code table indices of the first four trigger keys, matched
		/// by name against Description or AltDescription; keyBytes must hold at least
		/// min(keyList.Count, 4) entries.
		/// </summary>
		private void ReadTriggerAnalogKeyBytes(ref byte[] keyBytes, List<triggerAnalogMappingKey> keyList)
		{
			for (int i = 0; i < keyList.Count; i++) // there are can be 4 keys
			{
				// Keys past the fourth are skipped instead of ending the loop, so a list of six
				// writes only keyBytes[0..3].
				if (i < 4)
				{
					keyBytes[i] = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => (item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString())));
				}
			}
		}

		/// <summary>
		/// Same lookup as ReadTriggerAnalogKeyBytes, applied to zone mapping keys, with the same
		/// limit of four.
		/// </summary>
		private void ReadZoneKeyBytes(ref byte[] keyBytes, List<zoneMappingKey> keyList)
		{
			for (int i = 0; i < keyList.Count; i++) // there are can be 4 keys
			{
				if (i < 4)
				{
					keyBytes[i] = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => (item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString())));
				}
			}
		}

		/// <summary>
		/// Returns currDescr unchanged when there is no hardware id, and Unmapped for "unmap". A
		/// numeric id is resolved only for the main binding, to the description whose Button value
		/// equals it; a non-main binding keeps currDescr.
		/// </summary>
		private GamepadButtonDescription ReadButtonHardwareRemap(GamepadButtonDescription currDescr, button currButton, bool mainBinding = true)
		{
			GamepadButtonDescription remappedButtonDescr = currDescr;
			if (!string.IsNullOrEmpty(currButton.mapping.hardware.id))
			{
				if (currButton.mapping.hardware.id == "unmap") remappedButtonDescr = GamepadButtonDescription.Unmapped;
				else
				{
					if (mainBinding)
					{
						// Convert.ToUInt16 throws on an id that is not numeric or is outside
						// 0..65535; Array.Find returns the type's default when no button matches.
						remappedButtonDescr = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => (int)item.Button == Convert.ToUInt16(currButton.mapping.hardware.id));
					}
				}
			}
			return remappedButtonDescr;
		}

		/// <summary>
		/// All outputs are reset first, so a rumble with no duration or no amplitudes comes back as
		/// all zeros and isZeroRumble false.
		/// </summary>
		private void ReadRumble(activatorRumble rumble, ref bool isZeroRumble, ref uint rumbleDuration, ref byte rumbleLeftMotorSpeed, ref byte rumbleRightMotorSpeed, ref byte rumbleLeftTriggerSpeed, ref byte rumbleRightTriggerSpeed)
		{
			rumbleLeftTriggerSpeed = 0;
			rumbleRightTriggerSpeed = 0;
			rumbleLeftMotorSpeed = 0;
			rumbleRightMotorSpeed = 0;
			rumbleDuration = 0;

			isZeroRumble = false;

			if (rumble?.duration != null)
			{
				if (rumble.amplitude?.Count > 0)
				{
					// isZeroRumble stays true only if order is "0", the duration is non-zero and
					// at least one speed is non-zero; the later checks clear it otherwise.
					if (rumble.order == "0")
					{
						isZeroRumble = true;
					}

					rumbleDuration = Convert.ToUInt32(rumble.duration.value);
					if (rumbleDuration == 0)
					{
						isZeroRumble = false;
					}

					// The duration is stored in tens of milliseconds and multiplied by 10 by the
					// callers, so "300" becomes 255 here and 2550 in the MacroRumble.
					if (rumbleDuration > 255) // max time is 2550 ms
					{
						rumbleDuration = 255;
					}

					rumbleAmplitude _rumbleAmplitudeMotorLeft = GetRumbleAmplitude(rumble, rumbleAmplitudeName.motor_left);
					if (_rumbleAmplitudeMotorLeft != null)
					{
						// Convert.ToByte throws for values above 255 before the clamp to 100 is
						// reached; a value of 150 becomes 100.
						rumbleLeftMotorSpeed = Convert.ToByte(_rumbleAmplitudeMotorLeft.value);
						if (rumbleLeftMotorSpeed > 100) // sould be less or equal 100
						{
							rumbleLeftMotorSpeed = 100;
						}
					}

					rumbleAmplitude _rumbleAmplitudeMotorRight = GetRumbleAmplitude(rumble, rumbleAmplitudeName.motor_right);
					if (_rumbleAmplitudeMotorRight != null)
					{
						rumbleRightMotorSpeed = Convert.ToByte(_rumbleAmplitudeMotorRight.value);
						if (rumbleRightMotorSpeed > 100) // sould be less or equal 100
						{
							rumbleRightMotorSpeed = 100;
						}
					}

					rumbleAmplitude _rumbleAmplitudeTriggerLeft = GetRumbleAmplitude(rumble, rumbleAmplitudeName.trigger_left);
					if (_rumbleAmplitudeTriggerLeft != null)
					{
						rumbleLeftTriggerSpeed = Convert.ToByte(_rumbleAmplitudeTriggerLeft.value);
						if (rumbleLeftTriggerSpeed > 100) // sould be less or equal 100
						{
							rumbleLeftTriggerSpeed = 100;
						}
					}

					rumbleAmplitude _rumbleAmplitudeTriggerRight = GetRumbleAmplitude(rumble, rumbleAmplitudeName.trigger_right);
					if (_rumbleAmplitudeTriggerRight != null)
					{
						rumbleRightTriggerSpeed = Convert.ToByte(_rumbleAmplitudeTriggerRight.value);
						if (rumbleRightTriggerSpeed > 100) // sould be less or equal 100
						{
							rumbleRightTriggerSpeed = 100;
						}
					}

					// A rumble with all four speeds at zero is never reported as a zero-order
					// rumble, even when order is "0".
					if (rumbleLeftTriggerSpeed == 0 && rumbleRightTriggerSpeed == 0 && rumbleLeftMotorSpeed == 0 && rumbleRightMotorSpeed == 0)
					{
						isZeroRumble = false;
					}
				}
			}
		}

		/// <summary>
		/// Builds macroSequence from the single activator, or sets firstMappedKeyByte and returns
		/// when the activator is one key, or one down/up press of the same key. Items from the four
		/// lists share one position range 0..keysNumber-1, and each position is tested as rumble,
		/// break, pause, then key.
		/// </summary>
		private void ReadSingleActivator(activatorSingle single, GamepadButton currButton, ref MacroSequence macroSequence, ref byte firstMappedKeyByte, ref bool isTurbo, ref bool isToggle, ref string mappingDescription)
		{
			if (single == null) return;

			int repeatCount = 1;
			int repeatIntervalSec = 0;
			int turboInterValSec = 0;

			// read activator description
			if (!string.IsNullOrEmpty(single.description)) mappingDescription = single.description;

			// read activator mode
			MacroSequenceType macroSequenceType = ConvertToMacroSequenceType(single.mode, single.times, single.pause1, single.delay, ref isTurbo, ref isToggle, ref repeatCount, ref repeatIntervalSec, ref turboInterValSec);

			// The sequence is created before the items are read, so every early return after this
			// point leaves a non-null, possibly empty sequence for the caller to inspect.
			macroSequence = new MacroSequence(currButton, macroSequenceType, ActivatorType.Single);
			macroSequence.RepeatCount = repeatCount; // read activator repeat count
			// Example: repeatIntervalSec 5 gives RepeatInterval 50, and TurboDelay 50 when turbo
			// is on.
			macroSequence.RepeatInterval = repeatIntervalSec * 10; // read activator repeat interval with silent delay (should be repeatIntervalSec * 10!)

			if (isTurbo)
			{
				macroSequence.TurboDelay = repeatIntervalSec * 10;
			}

			// read activator delayTime
			if (!string.IsNullOrEmpty(single.delay) && turboInterValSec <= 50) // has delayTime
			{
				// A delay is used only when the delay string is present and the converted value is
				// 50 or less, so the largest stored value is 500; otherwise the silent delay is
				// 10. Example: 30 gives 300.
				macroSequence.KeyDelaySilentChange = turboInterValSec * 10; // read activator delayTime
			}
			else
			{
				macroSequence.KeyDelaySilentChange = 10; // options_macros_silent_delay
			}

			// The count spans all four lists, so one key, one pause and one rumble give positions
			// 0, 1 and 2.
			int keysNumber = single.key.Count + single.rumble.Count + single.pause.Count + single.@break.Count; // get keys number
			// An activator with no items returns here with an empty sequence and no first key
			// byte.
			if (keysNumber == 0) return;

			for (int i = 0; i < keysNumber; i++)
			{
				// A rumble at position 0 is never added; the single-key and hold checks below
				// count on skipping it.
				if (IsRumbleInActivatorExist(i, single.rumble) && i > 0)
				{
					bool isZeroRumble = false;
					uint rumbleDuration = 0;
					byte rumbleLeftMotorSpeed = 0;
					byte rumbleRightMotorSpeed = 0;
					byte rumbleLeftTriggerSpeed = 0;
					byte rumbleRightTriggerSpeed = 0;

					ReadRumble(GetRumbleInActivator(i, single.rumble), ref isZeroRumble, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed);

					// Example: a stored duration of 255 becomes a 2550 rumble.
					MacroRumble macroRumbleParam = new MacroRumble((uint)(rumbleDuration * 10), rumbleLeftMotorSpeed, rumbleRightMotorSpeed, rumbleLeftTriggerSpeed, rumbleRightTriggerSpeed);

					macroSequence.Add(macroRumbleParam);
				}
				else
				if (IsBreakInActivatorExist(i, single.@break))
				{
					// A break cancels turbo and toggle and resets repeat to 1 with no interval;
					// the cleared flags also reach the caller by ref.
					if (isTurbo | isToggle)
					{
						isTurbo = false;
						isToggle = false;

						macroSequence.RepeatCount = 1;
						macroSequence.RepeatInterval = 0;
					}

					macroSequence.Add(new MacroBreak());
				}
				else
				if (IsPauseInActivatorExist(i, single.pause))
				{
					// Pauses with value 0 are dropped.
					uint pauseInMs = Convert.ToUInt32(GetPauseInActivator(i, single.pause).value);

					if (pauseInMs > 0)
					{
						// Consecutive pauses are merged: values 3 then 5 give one MacroPause of 80
						// instead of two entries.
						if (i > 0 && IsPauseInActivatorExist(i - 1, single.pause) && macroSequence.LastOrDefault() is { IsPause: true })  // merging pauses
						{
							BaseMacro lastMacroInSequence = macroSequence.LastOrDefault();
							if (lastMacroInSequence != null && lastMacroInSequence.IsPause)
							{
								((MacroPause)lastMacroInSequence).Duration += pauseInMs * 10;
							}
						}
						else
							macroSequence.Add(new MacroPause(pauseInMs * 10)); // pauseInMs * 10 because 'options_macros_silent_delay' option value is 10 (in reWASDEngine 1ms pause == 100ms pause)
					}
				}
				else
				if (IsKeyInActivatorExist(i, single.key))
				{
					activatorKey keyItem = GetKeyInActivator(i, single.key);
					byte keyScanCode = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => (item.Description == keyItem.name.ToString() || item.AltDescription == keyItem.name.ToString())));

					// && binds tighter than ||. The activator reduces to a bare key when the key
					// is the only item, or when it follows a rumble at position 0; nothing is
					// added to the sequence.
					if (i == 0 && keysNumber == 1 || (i == 1 && keysNumber == 2 && IsRumbleInActivatorExist(0, single.rumble)))
					{
						firstMappedKeyByte = keyScanCode;
						return;
					}
					else
					{ 
						// A down and up of the same key with no more than one repeat is read as
						// hold-until-release on that key, not as a two-step macro.
						if (i == 0 && keysNumber == 2)
						{
							activatorKey keyItem2 = GetKeyInActivator(1, single.key); // next key item
							if (keyItem2 != null)
							{
								byte keyScanCode2 = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => (item.Description == keyItem2.name.ToString() || item.AltDescription == keyItem2.name.ToString())));

								if (keyScanCode == keyScanCode2 && keyItem.action == activatorKeyAction.down && keyItem2.action == activatorKeyAction.up && macroSequence.RepeatCount < 2)
								{
									macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
									firstMappedKeyByte = keyScanCode;
									return;
								}
							}
						}

						// Same down/up check shifted by one, for a rumble at position 0 followed
						// by the two key items at positions 1 and 2.
						if (i == 1 && keysNumber == 3 && IsRumbleInActivatorExist(0, single.rumble))
						{
							activatorKey keyItem2 = GetKeyInActivator(2, single.key); // next key item
							if (keyItem2 != null)
							{
								byte keyScanCode2 = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => (item.Description == keyItem2.name.ToString() || item.AltDescription == keyItem2.name.ToString())));

								if (keyScanCode == keyScanCode2 && keyItem.action == activatorKeyAction.down && keyItem2.action == activatorKeyAction.up && macroSequence.RepeatCount < 2)
								{
									macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
									firstMappedKeyByte = keyScanCode;
									return;
								}
							}
						}

						// Key actions that convert to InvalidType are dropped, not added.
						MacroKeyType macroKeyType = ConvertActivatorKeyAction(keyItem.action);

						if (macroKeyType != MacroKeyType.InvalidType)
							macroSequence.Add(new MacroKeyBinding(keyScanCode, macroKeyType));
					}
				}
			}
		}

		/// <summary>
		/// Reads the single activator and stores it when it produced a bare key byte or a sequence
		/// that passes IsMacroSequenceValid after FixMacroSequenceKeys.
		/// </summary>
		private void ReadButtonSingleActivator(ref BaseXBBindingCollection bindings, button buttomItem, GamepadButton button, GamepadButtonDescription curButtonDescription, GamepadButtonDescription remappedToButtonDescription, string mappingDescription)
		{
			byte activatorFirstKeyByte = 0x00;
			MacroSequence singleMacroSequence = null;
			bool isTurbo = false;
			bool isToggle = false;

			ReadSingleActivator(buttomItem.mapping.activators?.single, button, ref singleMacroSequence, ref activatorFirstKeyByte, ref isTurbo, ref isToggle, ref mappingDescription);

			singleMacroSequence?.FixMacroSequenceKeys();

			if (activatorFirstKeyByte != 0 || (singleMacroSequence != null && singleMacroSequence.IsMacroSequenceValid()))
			{
				// The binding keeps both the sequence and the key scan code for
				// activatorFirstKeyByte, so a bare-key result still carries the empty sequence
				// created by the reader.
				bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single] = new ActivatorXBBinding(curButtonDescription.Button, ActivatorType.Single, singleMacroSequence, KeyScanCodes.KeyScanCodeV2.GetKeyScanCodeByIndex(activatorFirstKeyByte), mappingDescription);

				// A bare key with an empty sequence is marked hold-until-release, matching the
				// down/up case the reader handles itself.
				if (activatorFirstKeyByte != 0 && singleMacroSequence?.Count == 0)
				{
					bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single].MacroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
				}

				bindings[button].SingleActivator.SetIsTurboLocal(isTurbo);
				bindings[button].SingleActivator.SetIsToggleLocal(isToggle);

				bindings[button].SingleActivator.turboFlagForCompiler = isTurbo;
				bindings[button].SingleActivator.toggleFlagForCompiler = isToggle;

				// With turbo or toggle on, the stored sequence is forced to one repeat with no
				// interval; the turbo delay is copied from the sequence first.
				if (isTurbo | isToggle)
				{
					if (isTurbo)
					{
						if (singleMacroSequence != null) bindings[button].SingleActivator.TurboDelay = (uint)singleMacroSequence.TurboDelay;
					}
					bindings[button].SingleActivator.MacroSequence.RepeatCount = 1;
					bindings[button].SingleActivator.MacroSequence.RepeatInterval = 0;
				}
			}

			// The description is written to the Single entry whether or not this call stored one,
			// using the activator's own description when it had one.
			if (!string.IsNullOrEmpty(mappingDescription)) bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single].Description = mappingDescription;
		}

		/// <summary>
		/// Works like ReadSingleActivator for the long, double, triple, start and release
		/// activators. It gives up without creating a sequence when the mode is empty, when
		/// hold_until_release is set on start or release, or when turbo is set on start or release.
		/// Unlike the single reader, it replaces the description with an empty string when the
		/// activator has none.
		/// </summary>
		private void ReadOtherActivators(ActivatorType activatorType, activator refActivator, GamepadButton currButton, ref MacroSequence macroSequence, ref byte firstMappedKeyByte, ref bool isTurbo, ref bool isToggle, ref string mappingDescription)
		{
			if (refActivator == null) return;

			int repeatCount = 1;
			int repeatIntervalSec = 0;
			int turboInterValSec = 0;

			// read activator type and mode
			string mode;
			// The cast must match activatorType or it throws InvalidCastException;
			// ReadButtonOtherActivators pairs each type with the matching activator.
			switch (activatorType)
			{
				case ActivatorType.Long:
					{
						mode = ((activatorLong)refActivator).mode;
						break;
					}
				case ActivatorType.Double:
					{
						mode = ((activatorDouble)refActivator).mode;
						break;
					}
				case ActivatorType.Triple:
					{
						mode = ((activatorTriple)refActivator).mode;
						break;
					}
				case ActivatorType.Start:
					{
						mode = ((activatorStart)refActivator).mode.ToString();
						break;
					}
				case ActivatorType.Release:
					{
						mode = ((activatorRelease)refActivator).mode.ToString();
						break;
					}
				// Single and any other type return here, leaving every ref argument unchanged.
				default: return;
			}

			if (mode == "" || (mode == "hold_until_release" && activatorType != ActivatorType.Long && activatorType != ActivatorType.Double && activatorType != ActivatorType.Triple)) return;
			MacroSequenceType macroSequenceType = ConvertToMacroSequenceType(mode, refActivator.times, refActivator.pause1, refActivator.delay, ref isTurbo, ref isToggle, ref repeatCount, ref repeatIntervalSec, ref turboInterValSec);

			// Start and release activators never keep toggle, whatever the mode says.
			if (activatorType == ActivatorType.Start || activatorType == ActivatorType.Release) isToggle = false;
			// Turbo on start or release returns before macroSequence is assigned, so the caller
			// still holds null and stores nothing.
			if (isTurbo)  if (activatorType != ActivatorType.Long && activatorType != ActivatorType.Double && activatorType != ActivatorType.Triple) return;

			// read activator description
			mappingDescription = !string.IsNullOrEmpty(refActivator.description) ? refActivator.description : "";

			// RepeatInterval and TurboDelay use the same tens scaling as the single reader.
			macroSequence = new MacroSequence(currButton, macroSequenceType, activatorType)
			{
				RepeatCount = repeatCount, // read activator repeat count
				RepeatInterval = repeatIntervalSec * 10 // read activator repeat interval with silent delay (should be repeatIntervalSec * 10!)
			};

			if (isTurbo)
			{
				macroSequence.TurboDelay = repeatIntervalSec * 10;
			}

			// read activator delayTime
			if (!string.IsNullOrEmpty(refActivator.delay) && turboInterValSec <= 50) // has delayTime
			{
				// Same rule as the single reader: delays up to 50 are used ×10; a missing or
				// larger delay gives 10.
				macroSequence.KeyDelaySilentChange = turboInterValSec * 10; // read activator delayTime
			}
			else
			{
				macroSequence.KeyDelaySilentChange = 10; // options_macros_silent_delay
			}

			// An activator with no items leaves an empty sequence and no first key byte.
			int keysNumber = refActivator.key.Count + refActivator.rumble.Count + refActivator.pause.Count + refActivator.@break.Count; // get keys number
			if (keysNumber == 0) return;

			for (int i = 0; i < keysNumber; i++)
			{
				// A rumble at position 0 is skipped here as well.
				if (IsRumbleInActivatorExist(i, refActivator.rumble) && i > 0)
				{
					bool isZeroRumble = false;
					uint rumbleDuration = 0;
					byte rumbleLeftMotorSpeed = 0;
					byte rumbleRightMotorSpeed = 0;
					byte rumbleLeftTriggerSpeed = 0;
					byte rumbleRightTriggerSpeed = 0;

					ReadRumble(GetRumbleInActivator(i, refActivator.rumble), ref isZeroRumble, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed);

					MacroRumble macroRumbleParam = new MacroRumble((uint)(rumbleDuration * 10), rumbleLeftMotorSpeed, rumbleRightMotorSpeed, rumbleLeftTriggerSpeed, rumbleRightTriggerSpeed);

					macroSequence.Add(macroRumbleParam);
				}
				else
				if (IsBreakInActivatorExist(i, refActivator.@break))
				{
					// A break clears turbo and toggle for the caller too, so no turbo delay is
					// stored for this activator.
					if (isTurbo | isToggle)
					{
						isTurbo = false;
						isToggle = false;

						macroSequence.RepeatCount = 1;
						macroSequence.RepeatInterval = 0;
					}

					macroSequence.Add(new MacroBreak());
				}
				else
				if (IsPauseInActivatorExist(i, refActivator.pause))
				{
					uint pauseInMs = Convert.ToUInt32(GetPauseInActivator(i, refActivator.pause).value);

					if (pauseInMs > 0)
					{
						// Consecutive non-zero pauses collapse into one MacroPause, e.g. 2 and 4
						// give 60.
						if (i > 0 && IsPauseInActivatorExist(i - 1, refActivator.pause) && macroSequence.LastOrDefault() is { IsPause: true })  // merging pauses
						{
							BaseMacro lastMacroInSequence = macroSequence.LastOrDefault();
							if (lastMacroInSequence != null && lastMacroInSequence.IsPause)
							{
								((MacroPause)lastMacroInSequence).Duration += pauseInMs * 10;
							}
						}
						else
							macroSequence.Add(new MacroPause(pauseInMs * 10)); // pauseInMs * 10 because 'options_macros_silent_delay' option value is 10 (in reWASDEngine 1ms pause == 100ms pause)
					}
				}
				else
					if (IsKeyInActivatorExist(i, refActivator.key))
				{
					activatorKey keyItem = GetKeyInActivator(i, refActivator.key);
					byte keyScanCode = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => (item.Description == keyItem.name.ToString() || item.AltDescription == keyItem.name.ToString())));


					// Bare-key case: the only item is a key, or a key follows a rumble at position
					// 0.
					if (i == 0 && keysNumber == 1 || (i == 1 && keysNumber == 2 && IsRumbleInActivatorExist(0, refActivator.rumble)))
					{
						firstMappedKeyByte = keyScanCode;
						return;
					}
					else
					{
						// Down then up of the same key with RepeatCount under 2 becomes
						// hold-until-release.
						if (i == 0 && keysNumber == 2)
						{
							activatorKey keyItem2 = GetKeyInActivator(1, refActivator.key); // next key item
							if (keyItem2 != null)
							{
								byte keyScanCode2 = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => (item.Description == keyItem2.name.ToString() || item.AltDescription == keyItem2.name.ToString())));

								if (keyScanCode == keyScanCode2 && keyItem.action == activatorKeyAction.down && keyItem2.action == activatorKeyAction.up && macroSequence.RepeatCount < 2)
								{
									macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
									firstMappedKeyByte = keyScanCode;
									return;
								}
							}
						}

						// Same check when a rumble sits at position 0 and the keys are at
						// positions 1 and 2.
						if (i == 1 && keysNumber == 3 && IsRumbleInActivatorExist(0, refActivator.rumble))
						{
							activatorKey keyItem2 = GetKeyInActivator(2, refActivator.key); // next key item
							if (keyItem2 != null)
							{
								byte keyScanCode2 = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => (item.Description == keyItem2.name.ToString() || item.AltDescription == keyItem2.name.ToString())));

								if (keyScanCode == keyScanCode2 && keyItem.action == activatorKeyAction.down && keyItem2.action == activatorKeyAction.up && macroSequence.RepeatCount < 2)
								{
									macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
									firstMappedKeyByte = keyScanCode;
									return;
								}
							}
						}
						// Actions that convert to InvalidType are dropped.
						MacroKeyType macroKeyType = ConvertActivatorKeyAction(keyItem.action);

						if (macroKeyType != MacroKeyType.InvalidType)
							macroSequence.Add(new MacroKeyBinding(keyScanCode, macroKeyType));
					}
				}
			}
		}

		/// <summary>
		/// Loops over every ActivatorType value; only long, double, triple, start and release pick
		/// an activator, so Single and any other value leave currReWASDActivator null and are
		/// skipped.
		/// </summary>
		private void ReadButtonOtherActivators(ref BaseXBBindingCollection bindings, button buttomItem, GamepadButton button, GamepadButtonDescription curButtonDescription, string mappingDescription)
		{
			foreach (ActivatorType curActivator in System.Enum.GetValues(typeof(ActivatorType)))
			{
				byte activatorFirstKeyByte = 0x00;
				MacroSequence currMacroSequence = null;
				bool isTurbo = false;
				bool isToggle = false;

				activator currReWASDActivator = null;

				// The description is reset on each pass so one activator's text cannot carry over
				// to the next.
				mappingDescription = "";

				if (curActivator == ActivatorType.Long)
				{
					if (buttomItem.mapping.activators?.@long != null)
					{
						currReWASDActivator = buttomItem.mapping.activators?.@long;
					}
				}

				if (curActivator == ActivatorType.Double)
				{
					if (buttomItem.mapping.activators?.@double != null)
					{
						currReWASDActivator = buttomItem.mapping.activators?.@double;
					}
				}

				if (curActivator == ActivatorType.Triple)
				{
					if (buttomItem.mapping.activators?.triple != null)
					{
						currReWASDActivator = buttomItem.mapping.activators?.triple;
					}
				}

				if (curActivator == ActivatorType.Start)
				{
					if (buttomItem.mapping.activators?.start != null)
					{
						currReWASDActivator = buttomItem.mapping.activators?.start;
					}
				}

				if (curActivator == ActivatorType.Release)
				{
					if (buttomItem.mapping.activators?.release != null)
					{
						currReWASDActivator = buttomItem.mapping.activators?.release;
					}
				}

				if (currReWASDActivator != null)
				{
					ReadOtherActivators(curActivator, currReWASDActivator, button, ref currMacroSequence, ref activatorFirstKeyByte, ref isTurbo, ref isToggle, ref mappingDescription);

					currMacroSequence?.FixMacroSequenceKeys();

					// Only a valid sequence is stored; unlike the single path, a bare first key
					// byte does not cause a binding to be stored on its own.
					if (currMacroSequence != null && currMacroSequence.IsMacroSequenceValid())
					{
						bindings[button].ActivatorXBBindingDictionary[curActivator] = new ActivatorXBBinding(curButtonDescription.Button, curActivator, currMacroSequence, KeyScanCodes.KeyScanCodeV2.GetKeyScanCodeByIndex(activatorFirstKeyByte), mappingDescription);

						bindings[button].ActivatorXBBindingDictionary[curActivator].SetIsTurboLocal(isTurbo);
						bindings[button].ActivatorXBBindingDictionary[curActivator].SetIsToggleLocal(isToggle);

						bindings[button].ActivatorXBBindingDictionary[curActivator].turboFlagForCompiler = isTurbo;
						bindings[button].ActivatorXBBindingDictionary[curActivator].toggleFlagForCompiler = isToggle;

						if (isTurbo | isToggle)
						{
							// The turbo delay is stored only for long, double and triple, the only
							// types the reader lets keep turbo.
							if (isTurbo && ((curActivator == ActivatorType.Long || (curActivator == ActivatorType.Double) || (curActivator == ActivatorType.Triple))))
							{
								bindings[button].ActivatorXBBindingDictionary[curActivator].TurboDelay = (uint)currMacroSequence.TurboDelay;
							}
							bindings[button].ActivatorXBBindingDictionary[curActivator].MacroSequence.RepeatCount = 1;
							bindings[button].ActivatorXBBindingDictionary[curActivator].MacroSequence.RepeatInterval = 0;
						}
					}

					//read mapping description
					if (!string.IsNullOrEmpty(mappingDescription)) bindings[button].ActivatorXBBindingDictionary[curActivator].Description = mappingDescription;
				}
			}
		}
	}
}
