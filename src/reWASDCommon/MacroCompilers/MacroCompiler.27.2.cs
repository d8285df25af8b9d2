/*
 * Emits byte sequences for the macro engine and holds the public entry points that compile a
 * binding's activators. Most private builders make a conditional block: a fixed header whose bytes
 * 4 and 5 hold, little-endian, the byte length of the parts placed after it (the code calls this
 * the jump length), followed by those parts. The parts are optional releases for the touchpad,
 * triggers, stick and jump-to-layer, each added only when its flag is set. The public methods
 * first reset the macro counter and clear the cached press and release bytes. They then pass the
 * work to the single-, all- or custom-activator compilers, so a compile that returns false leaves
 * no earlier output behind.
 */
using System.Collections.Generic;
using System.Linq;
using BelsaZo;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;

namespace reWASDCommon.MacroCompilers
{
	public static partial class MacroCompiler
	{
		public partial class MacroCompilerButtonBinding
		{
			/// <summary>
			/// Builds a 7-byte header carrying the variable at index 1, then the release parts,
			/// then an 8-byte resetVariables tail that holds the same variable at index 5. The
			/// stick toggle and stick axis resets are always included. The touchpad, trigger and
			/// hold jump-to-layer parts are added only under their flags.
			/// </summary>
			private byte[] CompileResetCounterAfterDoubleHoldActivator(byte variable, bool isVirtualTouchpadPresent, bool isGamepadLeftTriggerMacroSequencePresent, bool isGamepadRightTriggerMacroSequencePresent, bool onlyJumpToLayer, ActivatorXBBinding activator)
			{
				List<byte[]> macroParts = new List<byte[]>();
				// Indexes 4 and 5 start as zero placeholders and are filled only after every part
				// length is known.
				byte[] resetCheck = new byte[7] { 174, variable, 0, 0, 0, 0, 5 };
				byte[] resetStickToggle = ResetVirtualStickToggle();
				byte[] resetStickAxis = ResetVirtualStickAxis(keyUp: true);
				byte[] touchpadRelease = null;
				// An absent part keeps length 0, so the jumpLength sum is unaffected and the part
				// is never appended.
				int touchpadReleaseLength = 0;
				if (isVirtualTouchpadPresent)
				{
					touchpadRelease = CompileVirtualGamepadTouchpadTwoFingersRelease();
					touchpadReleaseLength = touchpadRelease.Length;
				}
				byte[] leftTriggerRelease = null;
				int leftTriggerReleaseLength = 0;
				if (isGamepadLeftTriggerMacroSequencePresent)
				{
					leftTriggerRelease = CompileVirtualGamepadTriggerButtonAbs(reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER, 0, isVirtualPress: false);
					leftTriggerReleaseLength = leftTriggerRelease.Length;
				}
				byte[] rightTriggerRelease = null;
				int rightTriggerReleaseLength = 0;
				if (isGamepadRightTriggerMacroSequencePresent)
				{
					rightTriggerRelease = CompileVirtualGamepadTriggerButtonAbs(reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER, 0, isVirtualPress: false);
					rightTriggerReleaseLength = rightTriggerRelease.Length;
				}
				byte[] resetHoldJumpToLayer = null;
				int resetHoldJumpToLayerLength = 0;
				// All four conditions must hold. The bytes are the activator's precompiled array,
				// appended as they are rather than compiled here.
				if (onlyJumpToLayer && activator.IsJumpToShiftPresent && activator.GetCurrentShiftType() == ShiftType.Hold && activator.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
				{
					resetHoldJumpToLayer = activator.ActivatorCompiledResetHoldJumpToLayerMappingBytes;
					resetHoldJumpToLayerLength = resetHoldJumpToLayer.Length;
				}
				byte[] resetVariables = new byte[8] { 150, 0, 1, 0, 150, variable, 0, 0 };
				// The value is one more than the total length of everything appended after
				// resetCheck. For example, if the stick parts are 10 and 12 bytes and nothing
				// optional is present, the sum is 1 + 10 + 12 + 8 = 31.
				int jumpLength = 1 + resetStickToggle.Length + resetStickAxis.Length + touchpadReleaseLength + leftTriggerReleaseLength + rightTriggerReleaseLength + resetHoldJumpToLayerLength + resetVariables.Length;
				// Splits the length into little-endian bytes, so 300 becomes 44 and 1. Bits above
				// 16 are dropped by the mask.
				byte lowByte = (byte)(jumpLength & 0xFF);
				byte highByte = (byte)((jumpLength >> 8) & 0xFF);
				resetCheck[4] = lowByte;
				resetCheck[5] = highByte;
				macroParts.Add(resetCheck);
				// The parts appended must be exactly the ones counted in jumpLength, or the stored
				// length would not match the bytes that follow. The hold jump-to-layer reset comes
				// first, right after the header.
				if (resetHoldJumpToLayerLength > 0 && resetHoldJumpToLayer != null)
				{
					macroParts.Add(resetHoldJumpToLayer);
				}
				macroParts.Add(resetStickToggle);
				macroParts.Add(resetStickAxis);
				// Each optional part is appended only under the same flag and non-zero length that
				// were used when summing, so null arrays never reach the list.
				if (isVirtualTouchpadPresent && touchpadReleaseLength > 0)
				{
					macroParts.Add(touchpadRelease);
				}
				if (isGamepadLeftTriggerMacroSequencePresent && leftTriggerReleaseLength > 0)
				{
					macroParts.Add(leftTriggerRelease);
				}
				if (isGamepadRightTriggerMacroSequencePresent && rightTriggerReleaseLength > 0)
				{
					macroParts.Add(rightTriggerRelease);
				}
				macroParts.Add(resetVariables);
				// Concatenates the parts in list order into one array, with the header first.
				return macroParts.SelectMany((byte[] x) => x).ToArray();
			}

			/// <summary>
			/// The byte argument is scaled by 10, so the largest input, 255, gives 2550 (0x09F6 →
			/// bytes 246, 9) and always fits the two length bytes. For example, 30 gives 300,
			/// written as 44 and 1.
			/// </summary>
			private byte[] CompileCheckReleaseTime(byte time)
			{
				int ticks = time * 10;
				byte lowByte = (byte)(ticks & 0xFF);
				byte highByte = (byte)((ticks >> 8) & 0xFF);
				byte[] result = new byte[8] { 24, 2, 170, 2, lowByte, highByte, 0, 0 };
				return result;
			}

			/// <summary>
			/// Uses the same tick encoding as CompileCheckReleaseTime and differs only in the four
			/// fixed leading bytes.
			/// </summary>
			private byte[] CompileCheckPressTime(byte time)
			{
				int ticks = time * 10;
				byte lowByte = (byte)(ticks & 0xFF);
				byte highByte = (byte)((ticks >> 8) & 0xFF);
				byte[] result = new byte[8] { 23, 1, 172, 1, lowByte, highByte, 0, 0 };
				return result;
			}

			/// <summary>
			/// Puts the value at index 2 and leaves bytes 3–5 zero, so unlike the other counter
			/// headers no length is filled in.
			/// </summary>
			private byte[] CompileCounterCheck(byte value)
			{
				return new byte[6] { 172, 0, value, 0, 0, 0 };
			}

			/// <summary>
			/// The press-side counterprt of the release builders. Here the stick resets also depend
			/// on isGamepadStickPresent, and the 2-byte resetCounter is always counted and always
			/// appended last.
			/// </summary>
			private byte[] CompileToggleCounterCheckMax_PressMacro(byte maxCounter, bool isGamepadStickPresent, bool isVirtualTouchpadPresent, bool isGamepadLeftTriggerMacroSequencePresent, bool isGamepadRightTriggerMacroSequencePresent)
			{
				List<byte[]> macroParts = new List<byte[]>();
				byte[] counterCheck = new byte[6] { 172, 0, maxCounter, 0, 0, 0 };
				byte[] resetCounter = new byte[2] { 5, 3 };
				// The count starts with resetCounter's length because that part is always present
				// at the end of the block.
				int jumpLength = resetCounter.Length;
				byte[] resetStickToggle = null;
				byte[] resetStickAxis = null;
				byte[] touchpadRelease = null;
				if (isVirtualTouchpadPresent)
				{
					touchpadRelease = CompileVirtualGamepadTouchpadTwoFingersRelease();
					// Counting order (touchpad before stick) differs from append order (stick
					// before touchpad). Only the total goes into the header, so the difference is
					// harmless.
					jumpLength += touchpadRelease.Length;
				}
				if (isGamepadStickPresent)
				{
					resetStickToggle = ResetVirtualStickToggle();
					resetStickAxis = ResetVirtualStickAxis(keyUp: true);
					jumpLength += resetStickToggle.Length;
					jumpLength += resetStickAxis.Length;
				}
				byte[] leftTriggerRelease = null;
				if (isGamepadLeftTriggerMacroSequencePresent)
				{
					leftTriggerRelease = CompileVirtualGamepadTriggerButtonAbs(reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER, 0, isVirtualPress: false);
					jumpLength += leftTriggerRelease.Length;
				}
				byte[] rightTriggerRelease = null;
				if (isGamepadRightTriggerMacroSequencePresent)
				{
					rightTriggerRelease = CompileVirtualGamepadTriggerButtonAbs(reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER, 0, isVirtualPress: false);
					jumpLength += rightTriggerRelease.Length;
				}
				byte lowByte = (byte)(jumpLength & 0xFF);
				byte highByte = (byte)((jumpLength >> 8) & 0xFF);
				counterCheck[4] = lowByte;
				counterCheck[5] = highByte;
				macroParts.Add(counterCheck);
				// Appends under the same flags that were used for counting, so only arrays that
				// were actually built are added.
				if (isGamepadStickPresent)
				{
					macroParts.Add(resetStickToggle);
					macroParts.Add(resetStickAxis);
				}
				if (isVirtualTouchpadPresent)
				{
					macroParts.Add(touchpadRelease);
				}
				if (isGamepadLeftTriggerMacroSequencePresent)
				{
					macroParts.Add(leftTriggerRelease);
				}
				if (isGamepadRightTriggerMacroSequencePresent)
				{
					macroParts.Add(rightTriggerRelease);
				}
				macroParts.Add(resetCounter);
				return macroParts.SelectMany((byte[] x) => x).ToArray();
			}

			/// <summary>
			/// Release-side block: the header takes maxCounter at index 2, then the optional
			/// jump-to-layer reset, the stick resets, the optional touchpad and trigger releases,
			/// and a 1-byte releaseEnd. maskItemConditions is only forwarded to
			/// CompileResetToggleJumpToLayerOnReleaseButton.
			/// </summary>
			private byte[] CompileToggleCounterCheckMax_ReleaseMacro(byte maxCounter, bool isVirtualTouchpadPresent, bool isGamepadLeftTriggerMacroSequencePresent, bool isGamepadRightTriggerMacroSequencePresent, bool resetJumpToLayer, ref List<MaskItemConditionCompiler> maskItemConditions)
			{
				List<byte[]> macroParts = new List<byte[]>();
				byte[] counterCheck = new byte[6] { 172, 0, maxCounter, 0, 0, 0 };
				byte[] resetStickToggle = ResetVirtualStickToggle();
				byte[] resetStickAxis = ResetVirtualStickAxis(keyUp: true);
				byte[] touchpadRelease = null;
				int touchpadReleaseLength = 0;
				if (isVirtualTouchpadPresent)
				{
					touchpadRelease = CompileVirtualGamepadTouchpadTwoFingersRelease();
					touchpadReleaseLength = touchpadRelease.Length;
				}
				byte[] leftTriggerRelease = null;
				int leftTriggerReleaseLength = 0;
				if (isGamepadLeftTriggerMacroSequencePresent)
				{
					leftTriggerRelease = CompileVirtualGamepadTriggerButtonAbs(reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER, 0, isVirtualPress: false);
					leftTriggerReleaseLength = leftTriggerRelease.Length;
				}
				byte[] rightTriggerRelease = null;
				int rightTriggerReleaseLength = 0;
				if (isGamepadRightTriggerMacroSequencePresent)
				{
					rightTriggerRelease = CompileVirtualGamepadTriggerButtonAbs(reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER, 0, isVirtualPress: false);
					rightTriggerReleaseLength = rightTriggerRelease.Length;
				}
				byte[] resetJumpToLayerBytes = null;
				int resetJumpToLayerLength = 0;
				if (resetJumpToLayer)
				{
					// The call can return an empty array when no condition qualifies. Its length
					// is then 0 and the later check skips it.
					resetJumpToLayerBytes = CompileResetToggleJumpToLayerOnReleaseButton(ref maskItemConditions);
					resetJumpToLayerLength = resetJumpToLayerBytes.Length;
				}
				byte[] releaseEnd = new byte[1] { 4 };
				// Unlike CompileResetCounterAfterDoubleHoldActivator, there is no extra 1 here.
				// The length is exactly the byte count after the 6-byte header, releaseEnd
				// included.
				int jumpLength = resetStickToggle.Length + resetStickAxis.Length + touchpadReleaseLength + leftTriggerReleaseLength + rightTriggerReleaseLength + resetJumpToLayerLength + releaseEnd.Length;
				byte lowByte = (byte)(jumpLength & 0xFF);
				byte highByte = (byte)((jumpLength >> 8) & 0xFF);
				counterCheck[4] = lowByte;
				counterCheck[5] = highByte;
				macroParts.Add(counterCheck);
				// The jump-to-layer reset is placed right after the header, ahead of the stick
				// resets.
				if (resetJumpToLayerLength > 0 && resetJumpToLayerBytes != null)
				{
					macroParts.Add(resetJumpToLayerBytes);
				}
				macroParts.Add(resetStickToggle);
				macroParts.Add(resetStickAxis);
				if (isVirtualTouchpadPresent && touchpadReleaseLength > 0)
				{
					macroParts.Add(touchpadRelease);
				}
				if (isGamepadLeftTriggerMacroSequencePresent && leftTriggerReleaseLength > 0)
				{
					macroParts.Add(leftTriggerRelease);
				}
				if (isGamepadRightTriggerMacroSequencePresent && rightTriggerReleaseLength > 0)
				{
					macroParts.Add(rightTriggerRelease);
				}
				macroParts.Add(releaseEnd);
				return macroParts.SelectMany((byte[] x) => x).ToArray();
			}

			/// <summary>
			/// A fixed block with the same leading layout as the counter headers. Its bytes 4–5 are
			/// set to 1 (little-endian) rather than a computed length, and a seventh zero byte
			/// follows.
			/// </summary>
			private byte[] CompileToggleCounterCheckMaxWithoutReset_ReleaseMacro(byte maxCounter)
			{
				return new byte[7] { 172, 0, maxCounter, 0, 1, 0, 0 };
			}

			/// <summary>
			/// Init block: the header, stick resets, six global variable resets, optional touchpad
			/// and trigger releases, and a 1-byte initEnd. Every one of these is counted in the
			/// header's length.
			/// </summary>
			private byte[] CompileToggleInitCode(byte maxCounter, bool isVirtualTouchpadPresent, bool isGamepadLeftTriggerMacroSequencePresent, bool isGamepadRightTriggerMacroSequencePresent)
			{
				List<byte[]> macroParts = new List<byte[]>();
				byte[] counterCheck = new byte[6] { 172, 0, maxCounter, 0, 0, 0 };
				byte[] resetStickToggle = ResetVirtualStickToggle();
				byte[] resetStickAxis = ResetVirtualStickAxis(keyUp: true);
				byte[] touchpadRelease = null;
				int touchpadReleaseLength = 0;
				if (isVirtualTouchpadPresent)
				{
					touchpadRelease = CompileVirtualGamepadTouchpadTwoFingersRelease();
					touchpadReleaseLength = touchpadRelease.Length;
				}
				byte[] leftTriggerRelease = null;
				int leftTriggerReleaseLength = 0;
				if (isGamepadLeftTriggerMacroSequencePresent)
				{
					leftTriggerRelease = CompileVirtualGamepadTriggerButtonAbs(reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER, 0, isVirtualPress: false);
					leftTriggerReleaseLength = leftTriggerRelease.Length;
				}
				byte[] rightTriggerRelease = null;
				int rightTriggerReleaseLength = 0;
				if (isGamepadRightTriggerMacroSequencePresent)
				{
					rightTriggerRelease = CompileVirtualGamepadTriggerButtonAbs(reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER, 0, isVirtualPress: false);
					rightTriggerReleaseLength = rightTriggerRelease.Length;
				}
				byte[] initEnd = new byte[1] { 1 };
				// Six calls with first arguments 25 to 30 paired with 135 to 140. Their outputs
				// are concatenated in that order into a single part.
				byte[] resetGlobalVariables = new List<byte[]>
					{
						SetVarGlobalFalseWithZeroCheck(25, 135),
						SetVarGlobalFalseWithZeroCheck(26, 136),
						SetVarGlobalFalseWithZeroCheck(27, 137),
						SetVarGlobalFalseWithZeroCheck(28, 138),
						SetVarGlobalFalseWithZeroCheck(29, 139),
						SetVarGlobalFalseWithZeroCheck(30, 140)
					}.SelectMany((byte[] x) => x).ToArray();
				// The sum covers all parts after counterCheck, including the global resets and
				// initEnd, with no extra 1.
				int jumpLength = resetStickToggle.Length + resetStickAxis.Length + touchpadReleaseLength + leftTriggerReleaseLength + rightTriggerReleaseLength + resetGlobalVariables.Length + initEnd.Length;
				byte lowByte = (byte)(jumpLength & 0xFF);
				byte highByte = (byte)((jumpLength >> 8) & 0xFF);
				counterCheck[4] = lowByte;
				counterCheck[5] = highByte;
				macroParts.Add(counterCheck);
				macroParts.Add(resetStickToggle);
				macroParts.Add(resetStickAxis);
				// The global resets sit between the stick resets and the optional touchpad and
				// trigger releases. The order changes the byte layout but not the total length.
				macroParts.Add(resetGlobalVariables);
				if (isVirtualTouchpadPresent && touchpadReleaseLength > 0)
				{
					macroParts.Add(touchpadRelease);
				}
				if (isGamepadLeftTriggerMacroSequencePresent && leftTriggerReleaseLength > 0)
				{
					macroParts.Add(leftTriggerRelease);
				}
				if (isGamepadRightTriggerMacroSequencePresent && rightTriggerReleaseLength > 0)
				{
					macroParts.Add(rightTriggerRelease);
				}
				macroParts.Add(initEnd);
				return macroParts.SelectMany((byte[] x) => x).ToArray();
			}

			/// <summary>
			/// Appends the CompileSetVar(26, 0) bytes. The list is passed by ref, but only Add is
			/// called, so the caller keeps the same list object.
			/// </summary>
			private void SetVarPressToZero(ref List<byte[]> resultPressMacro)
			{
				byte[] item = CompileSetVar(26, 0);
				resultPressMacro.Add(item);
			}

			/// <summary>
			/// Same as SetVarPressToZero, but writes 1 to variable 26.
			/// </summary>
			private void SetVarPressToOne(ref List<byte[]> resultPressMacro)
			{
				byte[] item = CompileSetVar(26, 1);
				resultPressMacro.Add(item);
			}

			/// <summary>
			/// Release counterpart: writes 0 to variable 27 into the release list.
			/// </summary>
			private void SetVarReleaseToZero(ref List<byte[]> resultReleaseMacro)
			{
				byte[] item = CompileSetVar(27, 0);
				resultReleaseMacro.Add(item);
			}

			/// <summary>
			/// Writes 1 to variable 27 into the release list.
			/// </summary>
			private void SetVarReleaseToOne(ref List<byte[]> resultReleaseMacro)
			{
				byte[] item = CompileSetVar(27, 1);
				resultReleaseMacro.Add(item);
			}

			/// <summary>
			/// For each qualifying mask condition, appends a 7-byte header and a 25-byte body,
			/// which is 32 bytes per condition. An empty list, or one with no qualifying entries,
			/// yields an empty array.
			/// </summary>
			private byte[] CompileResetToggleJumpToLayerOnReleaseButton(ref List<MaskItemConditionCompiler> maskItemConditions)
			{
				List<byte[]> macroParts = new List<byte[]>();
				foreach (MaskItemConditionCompiler maskItemCondition in maskItemConditions)
				{
					// Conditions with a null or invalid virtual global button are skipped.
					if (maskItemCondition.VirtualGlobalButton?.IsValid() ?? false)
					{
						VirtualGlobalButton virtualGlobalButton = maskItemCondition.VirtualGlobalButton;
						bool isJumpToLayerButtonValid;
						if (virtualGlobalButton == null)
						{
							isJumpToLayerButtonValid = false;
						}
						else
						{
							// A null nested button gives a null result, which counts as false.
							// Only an explicit true from IsValid lets the condition through.
							bool? isValid = virtualGlobalButton.JumpToLayerExecutedVirtualGlobalDigitalButton?.IsValid();
							bool expected = true;
							isJumpToLayerButtonValid = (isValid.GetValueOrDefault() == expected && isValid.HasValue);
						}
						if (isJumpToLayerButtonValid)
						{
							// Both indexes are written as two bytes using %256 and /256, so 300
							// becomes 44 and 1. Only values up to 65535 survive the byte casts
							// intact.
							uint virtualGlobalButtonIndex = maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
							uint jumpToLayerButtonIndex = maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;
							// A fixed 25-byte body that embeds the jump-to-layer button index
							// twice, at indexes 3–4 and 10–11. The other bytes are constants.
							byte[] jumpToLayerReset = new byte[25]
							{
								31, 0, 0, (byte)(jumpToLayerButtonIndex % 256),
								(byte)(jumpToLayerButtonIndex / 256), 5, 0, 91, 0, 0,
								(byte)(jumpToLayerButtonIndex % 256), (byte)(jumpToLayerButtonIndex / 256), 150, 33, 0, 0, 201, 41, 33, 202,
								33, 0, 201, 1, 33
							};
							// The header carries the condition's own button index at 3–4 and the
							// body length at 5–6 (25 → 25, 0). This keeps the length correct if
							// the body array changes size.
							byte[] buttonCheck = new byte[7]
							{
								30,
								0,
								0,
								(byte)(virtualGlobalButtonIndex % 256),
								(byte)(virtualGlobalButtonIndex / 256),
								(byte)(jumpToLayerReset.Length % 256),
								(byte)(jumpToLayerReset.Length / 256)
							};
							macroParts.Add(buttonCheck);
							macroParts.Add(jumpToLayerReset);
						}
					}
				}
				// Flattens all header and body pairs in the order of maskItemConditions.
				return macroParts.SelectMany((byte[] x) => x).ToArray();
			}

			/// <summary>
			/// Clears the counter and the cached bytes before checking anything, so a false result
			/// (no start activator, or no virtual mapping) leaves both byte fields null. The
			/// "Start" tag is passed through to CompileCustomActivator.
			/// </summary>
			public bool CompileStartActivator(ref REWASD_CONTROLLER_PROFILE controllerProfile, bool onlyJumpToLayer, ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, bool controllerAnalogTriggersPresent, bool controllerTriggerRumbleMotorPresent, bool joyconPair, ref bool isCheatsExist, LicenseData licenseData, MouseData mouseData, KeyboardData keyboardData, MaxDeflectionData maxDeflectionData, ref VirtualSticks virtualSticks, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, bool additionalStickNativeMode, bool isMask = false, bool isMaskItem = false, bool breakOnShiftChange = false, byte modeIndex = 0, string traceWriteTag = "", string logText = "")
			{
				bool result = false;
				_macroCounter = -1;
				if (IsCompiledPressMacroBytesNotNull)
				{
					_compiledPressMacroBytes = null;
				}
				if (IsCompiledReleaseMacroBytesNotNull)
				{
					_compiledReleaseMacroBytes = null;
				}
				if (_binding.StartActivator != null && _binding.StartActivator.IsVirtualMappingPresentSkipJumpToLayer)
				{
					result = CompileCustomActivator(ref controllerProfile, onlyJumpToLayer, _binding.StartActivator, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, additionalStickNativeMode, isMask, isMaskItem, breakOnShiftChange, modeIndex, traceWriteTag, logText, "Start");
				}
				return result;
			}

			/// <summary>
			/// Mirrors CompileStartActivator for the release activator and passes "Release" as the
			/// tag.
			/// </summary>
			public bool CompileReleaseActivator(ref REWASD_CONTROLLER_PROFILE controllerProfile, bool onlyJumpToLayer, ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, bool controllerAnalogTriggersPresent, bool controllerTriggerRumbleMotorPresent, bool joyconPair, ref bool isCheatsExist, LicenseData licenseData, MouseData mouseData, KeyboardData keyboardData, MaxDeflectionData maxDeflectionData, ref VirtualSticks virtualSticks, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, bool additionalStickNativeMode, bool isMask = false, bool isMaskItem = false, bool breakOnShiftChange = false, byte modeIndex = 0, string traceWriteTag = "", string logText = "")
			{
				bool result = false;
				_macroCounter = -1;
				if (IsCompiledPressMacroBytesNotNull)
				{
					_compiledPressMacroBytes = null;
				}
				if (IsCompiledReleaseMacroBytesNotNull)
				{
					_compiledReleaseMacroBytes = null;
				}
				if (_binding.ReleaseActivator != null && _binding.ReleaseActivator.IsVirtualMappingPresentSkipJumpToLayer)
				{
					result = CompileCustomActivator(ref controllerProfile, onlyJumpToLayer, _binding.ReleaseActivator, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, additionalStickNativeMode, isMask, isMaskItem, breakOnShiftChange, modeIndex, traceWriteTag, logText, "Release");
				}
				return result;
			}

			/// <summary>
			/// Decides in order: a lone single activator goes to CompileOnlySingleActivator;
			/// otherwise any activator with a virtual mapping goes to CompileAllActivators. If
			/// neither holds, it returns false with the caches cleared.
			/// </summary>
			public bool CompileActivators(ref REWASD_CONTROLLER_PROFILE controllerProfile, ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, bool controllerAnalogTriggersPresent, bool controllerTriggerRumbleMotorPresent, bool joyconPair, ref bool isCheatsExist, LicenseData licenseData, MouseData mouseData, KeyboardData keyboardData, MaxDeflectionData maxDeflectionData, VirtualSticks virtualSticks, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, bool additionalStickNativeMode, bool isMask = false, bool isMaskItem = false, bool breakOnShiftChange = false, byte modeIndex = 0, string traceWriteTag = "", string logText = "")
			{
				bool result = false;
				_macroCounter = -1;
				if (IsCompiledPressMacroBytesNotNull)
				{
					_compiledPressMacroBytes = null;
				}
				if (IsCompiledReleaseMacroBytesNotNull)
				{
					_compiledReleaseMacroBytes = null;
				}
				if (IsOnlySingleActivatorExist())
				{
					// virtualSticks is this method's own by-value parameter passed on by ref, so a
					// reassignment inside the callee does not reach this method's caller.
					result = CompileOnlySingleActivator(ref controllerProfile, false, false, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, additionalStickNativeMode, isMask, isMaskItem, breakOnShiftChange, modeIndex, traceWriteTag, logText);
				}
				else if (_binding.IsAnyActivatorVirtualMappingPresent)
				{
					result = CompileAllActivators(ref controllerProfile, false, false, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, additionalStickNativeMode, isMask, isMaskItem, breakOnShiftChange, modeIndex, traceWriteTag, logText);
				}
				return result;
			}

			/// <summary>
			/// Stores the caller's array reference as the release bytes, so later changes the
			/// caller makes to that array show up here.
			/// </summary>
			public void ReplaceReleaseMacroBytes(byte[] releaseMacro)
			{
				if (IsCompiledReleaseMacroBytesNotNull)
				{
					_compiledReleaseMacroBytes = null;
				}
				_compiledReleaseMacroBytes = releaseMacro;
			}

			public bool CompileZeroRumble(ref REWASD_CONTROLLER_PROFILE controllerProfile, ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, bool controllerTriggerRumbleMotorPresent, VirtualSticks virtualSticks, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, bool isTurboFeatureUnlocked = false, bool isToggleFeatureUnlocked = false, bool breakOnShiftChange = false, byte modeIndex = 0, string traceWriteTag = "", string logText = "")
			{
				bool result = false;
				bool isCheatsExist = false;
				// Builds license, keyboard, mouse and deflection values locally. Only the turbo
				// and toggle flags come from the parameters, and isCheatsExist is a local
				// discarded after the call.
				LicenseData licenseData = new LicenseData(false, isTurboFeatureUnlocked, isToggleFeatureUnlocked, false, false);
				KeyboardData keyboardData = default(KeyboardData);
				MouseData mouseData = new MouseData(0, 0, 0, 0);
				MaxDeflectionData maxDeflectionData = default(MaxDeflectionData);
				maxDeflectionData.InitMaxDeflectionData();
				// The early returns happen before the caches are cleared, so press and release
				// bytes from an earlier compile stay in place when the binding has no rumble
				// single activator.
				if (_binding.SingleActivator == null)
				{
					return false;
				}
				if (!_binding.SingleActivator.IsRumble)
				{
					return false;
				}
				// Resets _zeroRumbleCounter rather than _macroCounter, which the other entry
				// points reset.
				_zeroRumbleCounter = -1;
				if (IsCompiledPressMacroBytesNotNull)
				{
					_compiledPressMacroBytes = null;
				}
				if (IsCompiledReleaseMacroBytesNotNull)
				{
					_compiledReleaseMacroBytes = null;
				}
				if (IsOnlySingleActivatorExist())
				{
					// Passes true in the first flag position where CompileActivators passes false.
					// It also passes false where CompileActivators forwards the analog-trigger,
					// joycon-pair, additional-stick-native-mode, isMask and isMaskItem arguments.
					result = CompileOnlySingleActivator(ref controllerProfile, true, false, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, false, controllerTriggerRumbleMotorPresent, false, ref isCheatsExist, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, false, false, false, breakOnShiftChange, modeIndex, traceWriteTag, logText);
				}
				else if (_binding.IsAnyActivatorVirtualMappingPresent)
				{
					// The fallback branch uses the same argument pattern as the single-activator
					// call above, for bindings whose activators have a virtual mapping.
					result = CompileAllActivators(ref controllerProfile, true, false, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, false, controllerTriggerRumbleMotorPresent, false, ref isCheatsExist, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, false, false, false, breakOnShiftChange, modeIndex, traceWriteTag, logText);
				}
				return result;
			}
		}
	}
}
