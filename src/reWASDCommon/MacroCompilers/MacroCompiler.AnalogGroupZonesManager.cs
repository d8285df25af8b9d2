/*
 * Turns one gamepad analog group (left stick, right stick, additional stick or gyro tilt) into a
 * single byte-coded macro that drives virtual global buttons. The buttons are four cardinal
 * directions, four optional diagonals, and three zones bounded by the group's Low, Med and High
 * thresholds, each zone with its own up, down, left and right buttons. The main method chooses the
 * button set for the group type, fetches and validates every button from the shared
 * virtualGlobalButtons registry, then appends configuration, axis, rotation, direction and zone
 * commands to one list in a fixed order. Several commands carry 16-bit length fields that are
 * filled in only after the blocks that follow them are built, and a closing three-byte command
 * holds a size taken from the whole list. The finished bytes go to AddCustomMacrosToList, and
 * cardinal buttons that have radial-menu activators are then recorded for the radial menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using reWASDCommon.Infrastructure.Enums;
using BelsaZo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Utils.XBUtilModel;
using XBEliteWPF.Utils.Extensions;
using JalraLia.NET.Common.Utils;

namespace reWASDCommon.MacroCompilers
{
	//----------------------------------------------------------------------------------------------
	// Class to handle compiling for all slots
	//----------------------------------------------------------------------------------------------
	public static partial class MacroCompiler
	{
		/// <summary>
		/// Returns false for a non-gamepad controller, an unknown group kind, any missing or
		/// invalid button, or a failed macro add, and true otherwise. Results also flow out through
		/// the ref arguments: the running button index, the button registries, the profile, the
		/// macro counter, the slot macro list and the size error. A false return after the button
		/// lookups leaves in place whatever those lookups already changed.
		/// </summary>
		static bool CompileGamepadAnalogGroupZonesVirtualGlobalButtonManager(ref UInt32 currentVirtualGlobalButtonIndex, BaseXBBindingCollection bindingCollection, BaseDirectionalAnalogGroup analogGroup, ref VirtualGlobalButtons virtualGlobalButtons, ref RadialMenuVirtualGlobalButtons radialMenuVirtualGlobalButtons, ControllerTypeEnum controllerType, UInt16 controllerIndexBitmask, ref REWASD_CONTROLLER_PROFILE controllerProfile, LicenseData licenseData, ref UInt32 macroCounter, Int32 modeIndex, ref UInt32 totalMacroSizeError, ref List<Byte[]> slotMacroList, ref UInt32 currentMacroIndex, Boolean minimizeAngleSensitivity = false, Boolean additionalStickNativeMode = false)
		{
			// Controllers that are not gamepads are rejected before any ref argument is touched.
			if (!controllerType.IsGamepad())
				return false;

			// Every block is appended here in the order it must run. The final macro is the plain
			// concatenation of this list.
			List<Byte[]> prependCommandList = new List<byte[]>();
			#region Compile Configuration
			UInt16 sensitivityX;
			UInt16 sensitivityY;
			sensitivityX = analogGroup.XSensitivity;
			sensitivityY = analogGroup.YSensitivity;
			// Eight four-byte entries, each a fixed two-byte lead followed by a UInt16 split into
			// LSB (value % 256) and MSB (value / 256). For example, an XLow of 300 is written as
			// 44, 1. Y sensitivity comes before X, and each zone threshold pair is written X then
			// Y.
			Byte[] confiaguration = new Byte[]
			{
				150, 163, (Byte)(sensitivityY % 256), (Byte)(sensitivityY / 256),
				150, 164, (Byte)(sensitivityX % 256), (Byte)(sensitivityX / 256),
				150, 165, (Byte)(analogGroup.XLow % 256), (Byte)(analogGroup.XLow / 256),
				150, 166, (Byte)(analogGroup.YLow % 256), (Byte)(analogGroup.YLow / 256),
				150, 167, (Byte)(analogGroup.XMed % 256), (Byte)(analogGroup.XMed / 256),
				150, 168, (Byte)(analogGroup.YMed % 256), (Byte)(analogGroup.YMed / 256),
				150, 169, (Byte)(analogGroup.XHigh % 256), (Byte)(analogGroup.XHigh / 256),
				150, 170, (Byte)(analogGroup.YHigh % 256), (Byte)(analogGroup.YHigh / 256),
			};
			prependCommandList.Add(confiaguration);
			#endregion
			// Measured while the list holds only the configuration block, so this is always 8 × 4
			// = 32 bytes. It feeds the closing size computation, so anything added to the list
			// before this line would change that size.
			Int32 prependCommandTotalSize = prependCommandList.SelectMany(x => x).ToArray().Length;

			// Writes value 1 under the same two leads as the sensitivity entries above. It is
			// added after the size was taken, so these 8 bytes are not part of
			// prependCommandTotalSize. The real sensitivities are written again inside the bitmap
			// block.
			if (minimizeAngleSensitivity)
				prependCommandList.Add(new Byte[] { 150, 163, 1, 0, 150, 164, 1, 0 });

			Byte directionBitResultNumber;
			VirtualGlobalAnalogButtonEnum upVirtualGlobalAnalogButtonEnum, downVirtualGlobalAnalogButtonEnum, leftVirtualGlobalAnalogButtonEnum, rightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.Invalid;
			// The four diagonal enums start as Invalid because they are assigned only when
			// diagonals are allowed, and never for gyro tilt groups.
			VirtualGlobalAnalogButtonEnum upLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.Invalid;
			VirtualGlobalAnalogButtonEnum upRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.Invalid;
			VirtualGlobalAnalogButtonEnum downLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.Invalid;
			VirtualGlobalAnalogButtonEnum downRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.Invalid;

			VirtualGlobalAnalogButtonEnum extremeUpVirtualGlobalAnalogButtonEnum,
				extremeUpUpVirtualGlobalAnalogButtonEnum,
				extremeUpDownVirtualGlobalAnalogButtonEnum,
				extremeUpLeftVirtualGlobalAnalogButtonEnum,
				extremeUpRightVirtualGlobalAnalogButtonEnum;

			VirtualGlobalAnalogButtonEnum midRangeUpVirtualGlobalAnalogButtonEnum,
				midRangeUpUpVirtualGlobalAnalogButtonEnum,
				midRangeUpDownVirtualGlobalAnalogButtonEnum,
				midRangeUpLeftVirtualGlobalAnalogButtonEnum,
				midRangeUpRightVirtualGlobalAnalogButtonEnum;

			VirtualGlobalAnalogButtonEnum nearMidUpVirtualGlobalAnalogButtonEnum,
				nearMidUpUpVirtualGlobalAnalogButtonEnum,
				nearMidUpDownVirtualGlobalAnalogButtonEnum,
				nearMidUpLeftVirtualGlobalAnalogButtonEnum,
				nearMidUpRightVirtualGlobalAnalogButtonEnum;

			#region Analog Group Type

			// The checks run in the order left, right, additional, gyro, and the first true one
			// wins. Each branch sets the lead byte for the axis command and all 19 non-diagonal
			// enum values from one family, so adding a group kind means adding a full branch like
			// these.
			if (analogGroup.IsLeftStickGroup)
			{
				// Used only as the first byte of the five-byte axis command below. An additional
				// stick outside native mode never reaches that command.
				directionBitResultNumber = 42;
				upVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickUp;
				downVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickDown;
				leftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickLeft;
				rightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickRight;

				extremeUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickHigh;
				extremeUpUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickHighUp;
				extremeUpDownVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickHighDown;
				extremeUpLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickHighLeft;
				extremeUpRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickHighRight;

				midRangeUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickMed;
				midRangeUpUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickMedUp;
				midRangeUpDownVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickMedDown;
				midRangeUpLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickMedLeft;
				midRangeUpRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickMedRight;

				nearMidUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickLow;
				nearMidUpUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickLowUp;
				nearMidUpDownVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickLowDown;
				nearMidUpLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickLowLeft;
				nearMidUpRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickLowRight;

				// Diagonal enums are picked only when the group allows diagonals. Otherwise they
				// stay Invalid and are never looked up.
				if (analogGroup.IsDiagonalDirectionsAllowed)
				{
					upLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickUpLeft;
					upRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickUpRight;
					downLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickDownLeft;
					downRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.LeftStickDownRight;
				}
			}
			else if (analogGroup.IsRightStickGroup)
			{
				directionBitResultNumber = 43;
				upVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickUp;
				downVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickDown;
				leftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickLeft;
				rightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickRight;

				extremeUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickHigh;
				extremeUpUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickHighUp;
				extremeUpDownVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickHighDown;
				extremeUpLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickHighLeft;
				extremeUpRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickHighRight;

				midRangeUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickMed;
				midRangeUpUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickMedUp;
				midRangeUpDownVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickMedDown;
				midRangeUpLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickMedLeft;
				midRangeUpRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickMedRight;

				nearMidUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickLow;
				nearMidUpUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickLowUp;
				nearMidUpDownVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickLowDown;
				nearMidUpLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickLowLeft;
				nearMidUpRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickLowRight;

				if (analogGroup.IsDiagonalDirectionsAllowed)
				{
					upLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickUpLeft;
					upRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickUpRight;
					downLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickDownLeft;
					downRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RightStickDownRight;
				}
			}
			else if (analogGroup.IsAdditionalStickGroup)
			{
				directionBitResultNumber = 36;
				upVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickUp;
				downVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickDown;
				leftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickLeft;
				rightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickRight;

				extremeUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickHigh;
				extremeUpUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickHighUp;
				extremeUpDownVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickHighDown;
				extremeUpLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickHighLeft;
				extremeUpRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickHighRight;

				midRangeUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickMed;
				midRangeUpUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickMedUp;
				midRangeUpDownVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickMedDown;
				midRangeUpLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickMedLeft;
				midRangeUpRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickMedRight;

				nearMidUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickLow;
				nearMidUpUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickLowUp;
				nearMidUpDownVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickLowDown;
				nearMidUpLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickLowLeft;
				nearMidUpRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickLowRight;

				if (analogGroup.IsDiagonalDirectionsAllowed)
				{
					upLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickUpLeft;
					upRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickUpRight;
					downLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickDownLeft;
					downRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.AdditionalStickDownRight;
				}
			}
			else if (analogGroup.IsGyroTiltGroup)
			{
				// The tilt branch assigns no diagonal enums, so for a tilt group they remain
				// Invalid even if IsDiagonalDirectionsAllowed is true.
				directionBitResultNumber = 44;
				upVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltUp;
				downVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltDown;
				leftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltLeft;
				rightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltRight;

				extremeUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltHigh;
				extremeUpUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltHighUp;
				extremeUpDownVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltHighDown;
				extremeUpLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltHighLeft;
				extremeUpRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltHighRight;

				midRangeUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltMed;
				midRangeUpUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltMedUp;
				midRangeUpDownVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltMedDown;
				midRangeUpLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltMedLeft;
				midRangeUpRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltMedRight;

				nearMidUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltLow;
				nearMidUpUpVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltLowUp;
				nearMidUpDownVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltLowDown;
				nearMidUpLeftVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltLowLeft;
				nearMidUpRightVirtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.TiltLowRight;
			}
			else
			{
				// An analog group of none of the four kinds is traced and rejected before any
				// button lookup, so the running index is untouched.
				Tracer.TraceWrite("CompileGamepadAnalogGroupZonesVirtualGlobalButtonManager: invalid type of BaseDirectionalAnalogGroup", false);
				return false;
			}
			#endregion

			#region Directions
			// The running index is passed by reference to every lookup, so any change one call
			// makes carries into the next. Reordering these calls can therefore change which index
			// each button receives. modeIndex is cast to Byte, which keeps only its low 8 bits
			// (256 becomes 0).
			VirtualGlobalAnalogButton upGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, upVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
			VirtualGlobalAnalogButton downGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, downVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
			VirtualGlobalAnalogButton leftGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, leftVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
			VirtualGlobalAnalogButton rightGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, rightVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);

			VirtualGlobalAnalogButton extremeUpGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, extremeUpVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
			VirtualGlobalAnalogButton extremeUpUpGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, extremeUpUpVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
			VirtualGlobalAnalogButton extremeUpDownGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, extremeUpDownVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
			VirtualGlobalAnalogButton extremeUpLeftGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, extremeUpLeftVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
			VirtualGlobalAnalogButton extremeUpRightGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, extremeUpRightVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);

			VirtualGlobalAnalogButton midRangeUpGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, midRangeUpVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
			VirtualGlobalAnalogButton midRangeUpUpGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, midRangeUpUpVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
			VirtualGlobalAnalogButton midRangeUpDownGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, midRangeUpDownVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
			VirtualGlobalAnalogButton midRangeUpLeftGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, midRangeUpLeftVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
			VirtualGlobalAnalogButton midRangeUpRightGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, midRangeUpRightVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);

			VirtualGlobalAnalogButton nearMidUpGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, nearMidUpVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
			VirtualGlobalAnalogButton nearMidUpUpGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, nearMidUpUpVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
			VirtualGlobalAnalogButton nearMidUpDownGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, nearMidUpDownVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
			VirtualGlobalAnalogButton nearMidUpLeftGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, nearMidUpLeftVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
			VirtualGlobalAnalogButton nearMidUpRightGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, nearMidUpRightVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);

			// These stay null unless diagonals are allowed. CompileDirections relies on that null
			// to skip diagonal blocks.
			VirtualGlobalAnalogButton upLeftGlobalVirtualButton = null;
			VirtualGlobalAnalogButton upRightGlobalVirtualButton = null;
			VirtualGlobalAnalogButton downLeftGlobalVirtualButton = null;
			VirtualGlobalAnalogButton downRightGlobalVirtualButton = null;
			if (analogGroup.IsDiagonalDirectionsAllowed)
			{
				upLeftGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, upLeftVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
				upRightGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, upRightVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
				downLeftGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, downLeftVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
				downRightGlobalVirtualButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, downRightVirtualGlobalAnalogButtonEnum, (Byte)modeIndex, true);
				// The diagonal buttons are validated before the cardinal and zone buttons. A bad
				// diagonal therefore aborts first, even if the others are fine.
				if (upLeftGlobalVirtualButton == null
					|| !upLeftGlobalVirtualButton.IsValid()
					|| upRightGlobalVirtualButton == null
					|| !upRightGlobalVirtualButton.IsValid()
					|| downLeftGlobalVirtualButton == null
					|| !downLeftGlobalVirtualButton.IsValid()
					|| downRightGlobalVirtualButton == null
					|| !downRightGlobalVirtualButton.IsValid()
					)
				{
					Tracer.TraceWrite("CompileGamepadAnalogGroupZonesVirtualGlobalButtonManager: GetVirtualGlobalAnalogButton failed", false);
					return false;
				}
			}

			// All 19 cardinal and zone buttons must be non-null and valid. A single failure aborts
			// compilation with no bytes added to the profile.
			if (upGlobalVirtualButton == null
				|| !upGlobalVirtualButton.IsValid()
				|| downGlobalVirtualButton == null
				|| !downGlobalVirtualButton.IsValid()
				|| leftGlobalVirtualButton == null
				|| !leftGlobalVirtualButton.IsValid()
				|| rightGlobalVirtualButton == null
				|| !rightGlobalVirtualButton.IsValid()
				|| extremeUpGlobalVirtualButton == null
				|| !extremeUpGlobalVirtualButton.IsValid()
				|| extremeUpUpGlobalVirtualButton == null
				|| !extremeUpUpGlobalVirtualButton.IsValid()
				|| extremeUpDownGlobalVirtualButton == null
				|| !extremeUpDownGlobalVirtualButton.IsValid()
				|| extremeUpLeftGlobalVirtualButton == null
				|| !extremeUpLeftGlobalVirtualButton.IsValid()
				|| extremeUpRightGlobalVirtualButton == null
				|| !extremeUpRightGlobalVirtualButton.IsValid()
				|| midRangeUpGlobalVirtualButton == null
				|| !midRangeUpGlobalVirtualButton.IsValid()
				|| midRangeUpUpGlobalVirtualButton == null
				|| !midRangeUpUpGlobalVirtualButton.IsValid()
				|| midRangeUpDownGlobalVirtualButton == null
				|| !midRangeUpDownGlobalVirtualButton.IsValid()
				|| midRangeUpLeftGlobalVirtualButton == null
				|| !midRangeUpLeftGlobalVirtualButton.IsValid()
				|| midRangeUpRightGlobalVirtualButton == null
				|| !midRangeUpRightGlobalVirtualButton.IsValid()
				|| nearMidUpGlobalVirtualButton == null
				|| !nearMidUpGlobalVirtualButton.IsValid()
				|| nearMidUpUpGlobalVirtualButton == null
				|| !nearMidUpUpGlobalVirtualButton.IsValid()
				|| nearMidUpDownGlobalVirtualButton == null
				|| !nearMidUpDownGlobalVirtualButton.IsValid()
				|| nearMidUpLeftGlobalVirtualButton == null
				|| !nearMidUpLeftGlobalVirtualButton.IsValid()
				|| nearMidUpRightGlobalVirtualButton == null
				|| !nearMidUpRightGlobalVirtualButton.IsValid()
				)
			{
				Tracer.TraceWrite("CompileGamepadAnalogGroupZonesVirtualGlobalButtonManager: GetVirtualGlobalAnalogButton failed", false);
				return false;
			}

			// The order is the four cardinals, then the extreme, mid-range and near groups of five
			// each, with the diagonals last when allowed. That gives 19 or 23 entries, and this
			// list feeds the reset command.
			List<VirtualGlobalAnalogButton> virtualGlobalButtonList = new List<VirtualGlobalAnalogButton>() { upGlobalVirtualButton, downGlobalVirtualButton, leftGlobalVirtualButton, rightGlobalVirtualButton,
				extremeUpGlobalVirtualButton,extremeUpUpGlobalVirtualButton, extremeUpDownGlobalVirtualButton, extremeUpLeftGlobalVirtualButton, extremeUpRightGlobalVirtualButton,
				midRangeUpGlobalVirtualButton, midRangeUpUpGlobalVirtualButton, midRangeUpDownGlobalVirtualButton, midRangeUpLeftGlobalVirtualButton, midRangeUpRightGlobalVirtualButton,
				nearMidUpGlobalVirtualButton,nearMidUpUpGlobalVirtualButton, nearMidUpDownGlobalVirtualButton, nearMidUpLeftGlobalVirtualButton, nearMidUpRightGlobalVirtualButton};

			if (analogGroup.IsDiagonalDirectionsAllowed)
			{
				virtualGlobalButtonList.Add(upLeftGlobalVirtualButton);
				virtualGlobalButtonList.Add(upRightGlobalVirtualButton);
				virtualGlobalButtonList.Add(downLeftGlobalVirtualButton);
				virtualGlobalButtonList.Add(downRightGlobalVirtualButton);
			}
			#endregion

			// Collects the axis source, optional rotation and a fixed trailing sequence. These are
			// flattened into one block placed right after the configuration.
			List<Byte[]> paramStickAxisCommand = new List<Byte[]>();
			#region Additional Stick return
			// An additional stick outside native mode takes its axis command from
			// GetSpecialStickAxis. Every other case uses the five-byte form: the lead byte, the
			// controller bitmask as LSB and MSB (bitmask 3 gives 3, 0), then 83 and 84.
			if (analogGroup.IsAdditionalStickGroup && !additionalStickNativeMode)
			{
				paramStickAxisCommand.Add(GetSpecialStickAxis(controllerIndexBitmask, 83, 84, 0, 1));
			}
			else
			{
				paramStickAxisCommand.Add(new Byte[] { directionBitResultNumber, (Byte)(controllerIndexBitmask % 256), (Byte)(controllerIndexBitmask / 256), 83, 84 });
				// Only a right-stick group in native mode gets the extra
				// ApplyAdditionalStickAxisToAnotherStick bytes. The & on two booleans evaluates
				// both sides but yields the same result as &&.
				if (analogGroup.IsRightStickGroup & additionalStickNativeMode)
					paramStickAxisCommand.Add(ApplyAdditionalStickAxisToAnotherStick(controllerIndexBitmask, 83, 84));
			}
			#endregion

			#region Rotation
			// Rotation applies only to stick groups with a nonzero angle from -90 to 90. Gyro
			// groups and out-of-range angles such as 120 add no rotation bytes at all, and no
			// error is reported.
			if ((analogGroup.IsLeftStickGroup || analogGroup.IsRightStickGroup || analogGroup.IsAdditionalStickGroup) && (analogGroup.Rotation != 0 && analogGroup.Rotation >= -90 && analogGroup.Rotation <= 90))
			{
				// Only the magnitude is encoded here. For -45 this gives 45, 0, and the negative
				// sign is expressed by the extra two-byte command added just below.
				UInt16 rotation = (UInt16)Math.Abs(analogGroup.Rotation);

				paramStickAxisCommand.Add(new Byte[]
				{
					150, 33, (Byte)(rotation % 256), (Byte)(rotation / 256),
					156, 33, 108, 1
				});
				if (analogGroup.Rotation < 0)
				{
					paramStickAxisCommand.Add(new Byte[] { 190, 33 });
				}
				// This closing four-byte command follows the rotation value and any sign command,
				// and it reuses 83 and 84 from the axis command.
				paramStickAxisCommand.Add(new Byte[] { 227, 83, 84, 33
				});
			}
			#endregion
			// This sequence is always appended after any rotation. The same seven bytes are
			// repeated in the bitmap block when minimizeAngleSensitivity is set.
			paramStickAxisCommand.Add(new Byte[] { 226, 83, 84, 3, 163, 161, 162 });

			Byte[] paramStickAxis = paramStickAxisCommand.SelectMany(x => x).ToArray();
			// The whole axis block goes in as one element, after the configuration and any value-1
			// sensitivity bytes.
			prependCommandList.Add(paramStickAxis);

			#region Virtual Directions and Bitmap
			// The last two bytes are placeholders. They are later set to the length of
			// analogSwitchCommand, which is always 5, giving 5, 0.
			Byte[] resetGlobalAnalogButtonsCommand = new Byte[] { 208, 10, 0, 0, 0 };

			// The third byte carries only the low byte of modeIndex. The last two bytes are
			// placeholders for the length of directionCommand.
			Byte[] analogSwitchCommand = new Byte[]
			{
						0xD0, 01, (Byte)(modeIndex % 256), 00, 00 //Select AnalogSwitch
			};

			// The reset bytes cover every button in virtualGlobalButtonList. The trailing 6, 0, 0
			// reserves two bytes that later receive the bitmap block's length.
			List<Byte[]> listDirectionCommands = new List<Byte[]>
			{
				CompileVirtualGlobalAnalogButtonReset(ref virtualGlobalButtonList),
				new Byte[] { 6, 0, 0 }
			};

			// Flattening creates a new array, so patching its tail further down changes this array
			// and not the {6, 0, 0} element in the list.
			Byte[] directionCommand = listDirectionCommands.SelectMany(x => x).ToArray();

			List<Byte[]> bitmapCommandList = new List<Byte[]>();

			#region Commands
			// IsDiagonalDirections decides whether diagonal blocks are emitted, while
			// IsDiagonalDirectionsAllowed decided whether diagonal buttons were fetched. SNES
			// controllers never get diagonal blocks.
			Boolean isDiagonalDirections = analogGroup.IsDiagonalDirections;
			if (controllerType.IsSNES())
				isDiagonalDirections = false;

			// When diagonals are requested but were not allowed, the diagonal arguments are null.
			// CompileDirections then emits only the four cardinal blocks instead of failing.
			Byte[] directionsCommand = isDiagonalDirections ? CompileDirections(162, upGlobalVirtualButton, downGlobalVirtualButton, leftGlobalVirtualButton, rightGlobalVirtualButton, isDiagonalDirections, upLeftGlobalVirtualButton, upRightGlobalVirtualButton, downLeftGlobalVirtualButton, downRightGlobalVirtualButton) : CompileDirections(162, upGlobalVirtualButton, downGlobalVirtualButton, leftGlobalVirtualButton, rightGlobalVirtualButton);
			// Each zone gets a level (3, 2, 1), its five buttons, a lower X/Y threshold and an
			// upper one. Extreme uses High with upper 0, 0, mid uses Med up to High, and close
			// uses Low up to Med. With XLow 8000, XMed 16000 and XHigh 24000, close receives 8000
			// and 16000 and mid receives 16000 and 24000.
			Byte[] extremeRange = CompileGroupZones(162, 161, 3, extremeUpGlobalVirtualButton, extremeUpUpGlobalVirtualButton, extremeUpDownGlobalVirtualButton, extremeUpLeftGlobalVirtualButton, extremeUpRightGlobalVirtualButton, 83, 84, analogGroup.XHigh, analogGroup.YHigh, 0, 0);
			Byte[] midRange = CompileGroupZones(162, 161, 2, midRangeUpGlobalVirtualButton, midRangeUpUpGlobalVirtualButton, midRangeUpDownGlobalVirtualButton, midRangeUpLeftGlobalVirtualButton, midRangeUpRightGlobalVirtualButton, 83, 84, analogGroup.XMed, analogGroup.YMed, analogGroup.XHigh, analogGroup.YHigh);
			Byte[] closeRange = CompileGroupZones(162, 161, 1, nearMidUpGlobalVirtualButton, nearMidUpUpGlobalVirtualButton, nearMidUpDownGlobalVirtualButton, nearMidUpLeftGlobalVirtualButton, nearMidUpRightGlobalVirtualButton, 83, 84, analogGroup.XLow, analogGroup.YLow, analogGroup.XMed, analogGroup.YMed);
			#endregion

			#region Commands List
			// Bitmap order is: directions, skipped-zone triggers, the optional sensitivity
			// restore, then extreme, mid and close zones.
			bitmapCommandList.Add(directionsCommand);
			// Skipped-zone triggers are added only for left and right sticks. Additional-stick and
			// tilt groups get none.
			if (analogGroup.IsLeftStickGroup || analogGroup.IsRightStickGroup)
			{
				// Three pairings are made, each passing an outer and an inner zone button plus a
				// zone value: extreme with mid using MedZoneValue, extreme with near using
				// LowZoneValue, and mid with near using LowZoneValue.
				TriggerSkippedZoneFromDeadzone(ref bitmapCommandList, 161, extremeUpGlobalVirtualButton, midRangeUpGlobalVirtualButton, analogGroup.MedZoneValue);
				TriggerSkippedZoneFromDeadzone(ref bitmapCommandList, 161, extremeUpGlobalVirtualButton, nearMidUpGlobalVirtualButton, analogGroup.LowZoneValue);
				TriggerSkippedZoneFromDeadzone(ref bitmapCommandList, 161, midRangeUpGlobalVirtualButton, nearMidUpGlobalVirtualButton, analogGroup.LowZoneValue);
			}

			// Writes the real sensitivities back under the same leads used for the value 1 at the
			// start, and repeats the fixed axis sequence. The zone commands after it therefore run
			// with the original values rather than the 1s.
			if (minimizeAngleSensitivity)
				bitmapCommandList.Add(new Byte[]
				{
					150, 163, (Byte)(sensitivityY % 256), (Byte)(sensitivityY / 256),
					150, 164, (Byte)(sensitivityX % 256), (Byte)(sensitivityX / 256),
					226, 83, 84, 3, 163, 161, 162
				});

			bitmapCommandList.Add(extremeRange);
			bitmapCommandList.Add(midRange);
			bitmapCommandList.Add(closeRange);
			#endregion

			// This flattened bitmap must be final before the length patches below, because its
			// length is copied into directionCommand.
			Byte[] bitmapCommand = bitmapCommandList.SelectMany(x => x).ToArray();

			// Patching forms a chain in which each command's last two bytes hold the byte length
			// of the block after it: reset holds the switch length, the switch holds the direction
			// length, and the direction holds the bitmap length. Each length is stored as LSB then
			// MSB, so a length above 65535 keeps only its low 16 bits.
			resetGlobalAnalogButtonsCommand[resetGlobalAnalogButtonsCommand.Length - 2] = (Byte)(analogSwitchCommand.Length % 256);
			resetGlobalAnalogButtonsCommand[resetGlobalAnalogButtonsCommand.Length - 1] = (Byte)(analogSwitchCommand.Length / 256);

			analogSwitchCommand[analogSwitchCommand.Length - 2] = (Byte)(directionCommand.Length % 256);
			analogSwitchCommand[analogSwitchCommand.Length - 1] = (Byte)(directionCommand.Length / 256);

			directionCommand[directionCommand.Length - 2] = (Byte)(bitmapCommand.Length % 256);
			directionCommand[directionCommand.Length - 1] = (Byte)(bitmapCommand.Length / 256);

			// These four must stay in this order, because each patched length describes the block
			// that directly follows it.
			prependCommandList.Add(resetGlobalAnalogButtonsCommand);
			prependCommandList.Add(analogSwitchCommand);
			prependCommandList.Add(directionCommand);
			prependCommandList.Add(bitmapCommand);

			Byte[] releaseGlobalAnalogButtonsCommand = new Byte[]
			{
						0x14, 04, 00
			};

			// The three-byte release command comes after the bitmap block and before the closing
			// size command.
			prependCommandList.Add(releaseGlobalAnalogButtonsCommand);
			#endregion

			// The whole list is passed as the range from index 0 to Count, which covers everything
			// except the closing command not yet built.
			Int32 totalSize = XBUtils.GetListRangeElementsTotalSize(ref prependCommandList, 0, prependCommandList.Count);
			// The +3 matches the three-byte command appended next. The result is minus the byte
			// count from the end of the configuration through that command, which is negative
			// whenever anything follows the configuration. For example, 32 - (500 + 3) = -471 is
			// stored in 16-bit two's complement as 0xFE29, giving lsb 41 and msb 254.
			Int32 blockSize = prependCommandTotalSize - ((totalSize + 3) /*SetVariable*/);
			Byte lsb = (Byte)((blockSize) & 0xFF);
			Byte msb = (Byte)(((blockSize) >> 8) & 0xFF);
			Byte[] applyFirstWhileLastBlockCommand = new Byte[] { 6, lsb, msb };

			prependCommandList.Add(applyFirstWhileLastBlockCommand);

			// The full macro is the concatenation of every block in list order.
			Byte[] mainResultCommand = prependCommandList.SelectMany(x => x).ToArray();
			if (mainResultCommand.Length > 0)
			{
				// A one-byte buffer is passed by reference as the swlcAddress argument of
				// AddCustomMacrosToList.
				Byte[] swlcAddress = new Byte[1];
				// If adding the macro fails, the method returns false before any radial-menu
				// registration. The radial list therefore changes only on success.
				if (!AddCustomMacrosToList(
					ref controllerProfile,
					ref macroCounter,
					0,
					ref mainResultCommand,
					ref swlcAddress,
					ref slotMacroList,
					ref currentMacroIndex,
					ref totalMacroSizeError,
					0, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, 0u, true, "skip")
				)
				{
					Tracer.TraceWrite("CompileGamepadAnalogGroupZonesVirtualGlobalButtonManager: TotalMacroSizeError!", false);
					return false;
				}
			}

			// Radial-menu registration needs both a radial-menu collection and the unlocked
			// feature. Only the four cardinal buttons are ever considered, never diagonals or zone
			// buttons.
			if (bindingCollection.IsRadialMenuCollection && licenseData.IsRadialMenuFeatureUnlocked)
			{
				// A null direction value makes the ?. expression null, which is not equal to true,
				// so that direction is skipped without an exception.
				if (analogGroup.UpDirectionValue?.IsAnyActivatorRadialMenuPresent == true && upGlobalVirtualButton.IsValid())
					radialMenuVirtualGlobalButtons.Add(upGlobalVirtualButton);

				if (analogGroup.DownDirectionValue?.IsAnyActivatorRadialMenuPresent == true && downGlobalVirtualButton.IsValid())
					radialMenuVirtualGlobalButtons.Add(downGlobalVirtualButton);

				if (analogGroup.LeftDirectionValue?.IsAnyActivatorRadialMenuPresent == true && leftGlobalVirtualButton.IsValid())
					radialMenuVirtualGlobalButtons.Add(leftGlobalVirtualButton);

				if (analogGroup.RightDirectionValue?.IsAnyActivatorRadialMenuPresent == true && rightGlobalVirtualButton.IsValid())
					radialMenuVirtualGlobalButtons.Add(rightGlobalVirtualButton);
			}

			return true;
		}


		#region DirectionsCommand
		/// <summary>
		/// Builds a fixed 18-byte block for one cardinal direction from the result byte, the
		/// direction's bit number and the button index. The index is written twice as LSB and MSB,
		/// so an index of 258 appears as 2, 1 in both places, and both copies must change together
		/// if the format changes.
		/// </summary>
		static Byte[] CompileDirection(Byte directionResult, Byte directionBitNumber, VirtualGlobalAnalogButton directionGlobalAnalogButton) => new Byte[]
		{
						204,
						(Byte)directionResult,
						(Byte)directionBitNumber,
						0x8,//ActivateStatusButton
						00, //Reserved
						91,
						00, //Reserved
						00, //Reserved
						(Byte)(directionGlobalAnalogButton.VirtualGlobalButtonIndex % 256), //VirtualGlobalButtonNumber LSB
						(Byte)(directionGlobalAnalogButton.VirtualGlobalButtonIndex / 256), //VirtualGlobalButtonNumber MSB

						6,
						5,
						00,
						90,
						00,
						00,
						(Byte)(directionGlobalAnalogButton.VirtualGlobalButtonIndex % 256), //VirtualGlobalButtonNumber LSB
						(Byte)(directionGlobalAnalogButton.VirtualGlobalButtonIndex / 256) //VirtualGlobalButtonNumber MSB
		};

		/// <summary>
		/// Builds a fixed 45-byte block that tests two direction bits of the same result byte and
		/// acts on one diagonal button only when both tests pass. directionResult appears three
		/// times and the button index twice, each time as LSB then MSB.
		/// </summary>
		static Byte[] CompileDiagonalDirection(Byte directionResult, Byte direction1BitNumber, Byte direction2BitNumber, VirtualGlobalAnalogButton directionGlobalAnalogButton) => new Byte[]
		{
						//Ready to check 2 statuses
						150,
						32,
						0,
						0,

						//Getting first condition
						205,
						(Byte)directionResult,
						(Byte)direction1BitNumber,
						4, //CheckStatusNonZero
						0, //Reserved

						//If first condition is valid then treat it as true
						152,
						32,
						1,
						0,

						//Getting second condition
						205,
						(Byte)directionResult,
						(Byte)direction2BitNumber,
						4, //CheckStatusNonZero
						0, //Reserved

						//If second condition is valid then treat it as true
						152,
						32,
						1,
						0,

						//Condition is valid if two previous conditions are valid
						174,
						32,
						2,
						0,

						//Activate Global Virtual Button if result is valid
						8,
						00,
						91,
						00,
						00,
						(Byte)(directionGlobalAnalogButton.VirtualGlobalButtonIndex % 256), //VirtualGlobalButtonNumber LSB
						(Byte)(directionGlobalAnalogButton.VirtualGlobalButtonIndex / 256), //VirtualGlobalButtonNumber MSB

						6,
						9,
						0,

						150,
						(Byte)(directionResult),
						0,
						0,

						90,
						00,
						00,
						(Byte)(directionGlobalAnalogButton.VirtualGlobalButtonIndex % 256), //VirtualGlobalButtonNumber LSB
						(Byte)(directionGlobalAnalogButton.VirtualGlobalButtonIndex / 256) //VirtualGlobalButtonNumber MSB
		};

		/// <summary>
		/// Cardinal bits come from masks 1 (up), 2 (down), 4 (left) and 8 (right) passed through
		/// GetFirstNonZeroBit. Each diagonal pairs one vertical mask with one horizontal mask:
		/// up-left uses 1 and 4, up-right 1 and 8, down-left 2 and 4, down-right 2 and 8.
		/// </summary>
		static Byte[] CompileDirections(Byte directionResult, VirtualGlobalAnalogButton directionUpGlobalAnalogButton, VirtualGlobalAnalogButton directionDownGlobalAnalogButton, VirtualGlobalAnalogButton directionLeftGlobalAnalogButton, VirtualGlobalAnalogButton directionRightGlobalAnalogButton, Boolean diagonalDirections = false, VirtualGlobalAnalogButton directionUpLeftGlobalAnalogButton = null, VirtualGlobalAnalogButton directionUpRightGlobalAnalogButton = null, VirtualGlobalAnalogButton directionDownLeftGlobalAnalogButton = null, VirtualGlobalAnalogButton directionDownRightGlobalAnalogButton = null)
		{
			List<Byte[]> commandsList = new List<Byte[]>();
			// Diagonal blocks are emitted only when requested and all four diagonal buttons are
			// non-null. One null suppresses all four, and they are placed before the cardinal
			// blocks.
			if (diagonalDirections && directionUpLeftGlobalAnalogButton != null && directionUpRightGlobalAnalogButton != null && directionDownLeftGlobalAnalogButton != null && directionDownRightGlobalAnalogButton != null)
			{
				commandsList.Add(CompileDiagonalDirection(directionResult, GetFirstNonZeroBit(1), GetFirstNonZeroBit(4), directionUpLeftGlobalAnalogButton));
				commandsList.Add(CompileDiagonalDirection(directionResult, GetFirstNonZeroBit(1), GetFirstNonZeroBit(8), directionUpRightGlobalAnalogButton));
				commandsList.Add(CompileDiagonalDirection(directionResult, GetFirstNonZeroBit(2), GetFirstNonZeroBit(4), directionDownLeftGlobalAnalogButton));
				commandsList.Add(CompileDiagonalDirection(directionResult, GetFirstNonZeroBit(2), GetFirstNonZeroBit(8), directionDownRightGlobalAnalogButton));
			}

			// The four cardinal blocks are always emitted, in the order up, down, left, right.
			commandsList.Add(CompileDirection(directionResult, GetFirstNonZeroBit(1), directionUpGlobalAnalogButton));
			commandsList.Add(CompileDirection(directionResult, GetFirstNonZeroBit(2), directionDownGlobalAnalogButton));
			commandsList.Add(CompileDirection(directionResult, GetFirstNonZeroBit(4), directionLeftGlobalAnalogButton));
			commandsList.Add(CompileDirection(directionResult, GetFirstNonZeroBit(8), directionRightGlobalAnalogButton));
			// The result is 4 × 18 = 72 bytes without diagonals, or 72 + 4 × 45 = 252 bytes with
			// them.
			return commandsList.SelectMany(x => x).ToArray();
		}
		#endregion
	}
}
