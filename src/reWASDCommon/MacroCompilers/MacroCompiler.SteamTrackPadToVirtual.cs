/*
 * Builds byte-code macro sequences for two jobs: mapping a physical trackpad finger onto a virtual
 * 1920x942 touch surface, and combining virtual global analog buttons. The trackpad builders
 * concatenate blocks produced by ConvertSteamTrackPadFingerToVirtualDS4Finger and
 * PhysicalTrackPadsCheckReleasedFingers, with one-finger and two-finger variants for press and
 * release. Size fields in those blocks are written only after the blocks they measure are built.
 * Each press ends with a negative offset back to a position recorded mid-build. Press and release
 * must use the same registers (0xA2–0xAC) for the same fingers. The global-button compilers pass a
 * running button index by reference through every lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
	public static partial class MacroCompiler
	{
		#region Steam TrackPad Commands to Virtual One Finger Macro
		/// <summary>
		/// Emits one finger read followed by a test block and a checker block, with varX, varY and
		/// varFingerId placed where the bytes name a register. On the non-IsSteamDeck path the
		/// result is always 6 + 22 + 112 = 140 bytes; the other path's size depends on
		/// ConvertSteamDeckTrackpadToSteamTrackpad.
		/// </summary>
		private static byte[] ConvertSteamTrackPadFingerToVirtualDS4Finger(ControllerTypeEnum controllerType, REWASD_MACRO_COMMAND command, ushort controllerIndexBitmask, byte varX, byte varY, byte varFingerId)
		{
			// Half the diagonal of the 1920x942 surface: sqrt(3,686,400 + 887,364) is about
			// 2138.6, halved to 1069.3 and truncated to 1069. It is later stored little-endian as
			// 0x2D, 0x04.
			var virtualPadRadius = (ushort) (Math.Sqrt(Math.Pow(1920, 2) + Math.Pow(942, 2)) / 2);
			var macroBytesList = new List<byte[]>();

			// IsSteamDeck controllers go through ConvertSteamDeckTrackpadToSteamTrackpad with 2
			// and 3 for the left-finger command and 5 and 6 for any other command. That path never
			// uses varFingerId. Other controllers get a six-byte record: the command, the 16-bit
			// bitmask low byte first, then the three register bytes.
			var macroUsbTouchBytes = controllerType.IsSteamDeck()
				? ConvertSteamDeckTrackpadToSteamTrackpad(controllerIndexBitmask, varX, varY, command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte) 2 : (byte) 5, command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte) 3 : (byte) 6)
				: new byte[] { (byte) command, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), varX, varY, varFingerId };

			// The last two bytes are placeholders. They are overwritten below with the size of the
			// checker block that follows.
			var macroTestAreaBytes = new byte[]
				{
					0x96, 0x20, 0x00, 0x00, // SET @[32], 0
					0xB7, 0x20, varX, 0xB7, 0x20, varY, // SET @[32], [X]; SET @[32], [Y];
					0xAE, 0x20, 0x00, 0x00, // CALL 0
					0x03, 0x00, 0x06, 0x03, 0x00, 0x06, 0x00, 0x00
				};

			// The existing comments show the X and Y registers ending clamped to 1..1919 and
			// 1..941. They are set to 960 and 471 (half of 1920 and 942) at one point. Its length
			// is fixed at 112 bytes, because only register numbers and the radius change.
			var macroMovementCheckerBytes = new byte[]
				{
					0xA4, varX, 0xFF, 0x7F, // SET DX, 32 767   +4  A
					0xA4, varY, 0xFF, 0x7F, // SET DY, 32 767   +4  A
					0xDE, varX, varY, 0x20, // PUSH [X], [Y]    +4  A
					0xB6, 0x21, 0x20, // CALL CLAMP_UV [32]   +3  A
					0x9C, 0x20, (byte) (virtualPadRadius % 256), (byte) (virtualPadRadius / 256), // SET [32], radius
					0x9E, 0x20, 0xFF, 0x7F, // SET P0, 32 767   +4  A
					0xAE, 0x21, 0x00, 0x00, 0x09, 0x00, // CALL W9          +6  A

					0xB9, varX, 0x20, // GET [X], DX      +3  A
					0xBA, varX, 0x21, // GET [X], DY
					0x06, 0x04, 0x00, // ADD [X], [32]    +3  A
					0x96, varX, 0x00, 0x00, // SET @[X], [32]   +4  A

					0xAE, 0x21, 0x00, 0x00, 0x09, 0x00, // CALL W9          +6  A

					0xB9, varY, 0x20, // GET [Y], DX      +3  A
					0xBA, varY, 0x21, // GET [Y], DY      +3  A
					0x06, 0x04, 0x00, // ADD [Y], [32]    +3  A
					0x96, varY, 0x00, 0x00, // SET @[Y], [32]   +4  A

					0x98, varX, 0xC0, 0x03, // SET [X], 960
					0x98, varY, 0xD7, 0x01, // SET [Y], 471

					0xAA, varX, 0x01, 0x00, // MIN [X], 1
					0x04, 0x00, 0x96, varX, 0x01, 0x00, // SET @[X], 1
					0xAC, varX, 0x80, 0x07, // MAX [X], 1920
					0x04, 0x00, 0x96, varX, 0x7F, 0x07, // SET @[X], 1919

					0xAA, varY, 0x01, 0x00, // MIN [Y], 1
					0x04, 0x00, 0x96, varY, 0x01, 0x00, // SET @[Y], 1
					0xAC, varY, 0xAE, 0x03, // MAX [Y], 942
					0x04, 0x00, 0x96, varY, 0xAD, 0x03, // SET @[Y], 941
					0x14, 0x01, 0x00
				};

			// The size is written little-endian, so 112 gives 0x70, 0x00. Adding or removing bytes
			// in the checker block changes this value automatically. The block must still be fully
			// built before this point.
			macroTestAreaBytes[macroTestAreaBytes.Length - 2] = (byte) (macroMovementCheckerBytes.Length % 256);
			macroTestAreaBytes[macroTestAreaBytes.Length - 1] = (byte) (macroMovementCheckerBytes.Length / 256);

			// The order is read record, then test block, then checker block. The patched size in
			// the test block only describes the checker because it directly follows.
			macroBytesList.Add(macroUsbTouchBytes);
			macroBytesList.Add(macroTestAreaBytes);
			macroBytesList.Add(macroMovementCheckerBytes);

			return macroBytesList.SelectMany(x => x).ToArray();

		}
		
		/// <summary>
		/// Builds the press macro for one finger, using registers 0xA3 (X), 0xA5 (Y) and 0xAA
		/// (finger). The finger is read once before smoothing is set up and once more inside the
		/// section that the trailing offset points back to.
		/// </summary>
		private static byte[] SteamTrackPadToVirtualOneFingerPress(ControllerTypeEnum controllerType, REWASD_MACRO_COMMAND command, ushort controllerIndexBitmask, Performance performance)
		{
			// Two four-byte records for 0xA2 and 0xA4, the registers that the index patterns below
			// pair with 0xA3 and 0xA5.
			var macroBytesList = new List<byte[]>
			{
				new byte[] {0x96, 0xa2, 0x00, 0x00, 0x96, 0xa4, 0x00, 0x00}
			};

			// This first read fills 0xA3 and 0xA5 before the smoothing buffers are initialised
			// from them.
			macroBytesList.Add(ConvertSteamTrackPadFingerToVirtualDS4Finger(controllerType, command, controllerIndexBitmask, 0xA3, 0xA5, 0xAA));

			// Buffer index 0 is given 0xA3 (X) and index 1 is given 0xA5 (Y). The REL_POS records
			// below use the same indices 0 and 1.
			macroBytesList.Add(InitSmoothingBufferWithValue(0, 32, 0xA3, 0));
			macroBytesList.Add(new byte[] {0x14, 0x01, 0x00});
			macroBytesList.Add(InitSmoothingBufferWithValue(1, 32, 0xA5, 0));
			macroBytesList.Add(new byte[] {0x14, 0x01, 0x00});

			// Only the right-finger command adds this three-byte record. The left and right press
			// macros therefore differ in length, and vBytes moves by 3.
			if (command == REWASD_MACRO_COMMAND.m_get_right_finger)
			{
				macroBytesList.Add(new byte[] {0xCE, 0x25, GetFirstNonZeroBit(controllerIndexBitmask)});
			}

			// The byte position where the repeated section starts. Everything appended after this
			// line lies between that position and the trailing offset record.
			int vBytes = macroBytesList.SelectMany(x => x).ToArray().Length;

			macroBytesList.Add(ConvertSteamTrackPadFingerToVirtualDS4Finger(controllerType, command, controllerIndexBitmask, 0xA3, 0xA5, 0xAA));

			// The REL_POS records pair buffer 0 with 0xA3 and buffer 1 with 0xA5. The 0x89 and
			// 0x8A records end the X and Y halves and match the pair that the release macro emits.
			var indexPatterns = new byte[]
				{
					0xE9, 0x00, 0xA3, 0xA3, // REL_POS [0]
					0xE9, 0x01, 0xA5, 0xA5, // REL_POS [1]

					0xBD, 0xA3, 0xA2, 0x07, 0x00,
					0xB6, 0xA2, 0xA3,
					0x89, 0x00, 0x80, 0xA3,

					0xBD, 0xA5, 0xA4, 0x07, 0x00,
					0xB6, 0xA4, 0xA5,
					0x8A, 0x00, 0x80, 0xA5
				};

			macroBytesList.Add(indexPatterns);

			// adding virtual timer start bytes
			var virtualTimerStartBytesPart = new byte[] {0x14, GetVirtualTimerPeriod(performance), 0x00,};
			macroBytesList.Add(virtualTimerStartBytesPart);

			// The offset is measured from the end of the three-byte record appended next, hence
			// the +3, back to vBytes. For example, vBytes 300 and a total of 500 give 300 - 503 =
			// -203.
			int executionQuantityBytes = XBUtils.GetListRangeElementsTotalSize(ref macroBytesList, 0, macroBytesList.Count);
			var vResult = vBytes - (executionQuantityBytes + 3);

			// Negative offsets are stored as 16-bit two's complement, low byte first. For example,
			// -203 becomes 0x35, 0xFF. The offset must stay within 16 bits for this to hold.
			var vByte = (byte) (vResult & 0xFF);
			var vByte1 = (byte) ((vResult >> 8) & 0xFF); 
			var databaseCommandValue = new byte[] { 0x06, vByte, vByte1} ;

			macroBytesList.Add(databaseCommandValue);

			return macroBytesList.SelectMany(x => x).ToArray();

		}

		/// <summary>
		/// Builds the one-finger release macro, wrapped between a leading 0x02 and a trailing 0x01.
		/// It reuses the press registers 0xA3, 0xA5 and 0xAA so that it acts on the same finger
		/// state.
		/// </summary>
		private static byte[] SteamTrackPadToVirtualOneFingerRelease(ControllerTypeEnum controllerType, REWASD_MACRO_COMMAND command, ushort controllerIndexBitmask, int modeIndex)
		{
			var macroBytesList = new List<byte[]>
			{
				new byte[] {0x02}
			};

			// The same read as in the press. The registers must match
			// SteamTrackPadToVirtualOneFingerPress or the release would act on other values.
			macroBytesList.Add(ConvertSteamTrackPadFingerToVirtualDS4Finger(controllerType, command, controllerIndexBitmask, 0xA3, 0xA5, 0xAA));

			var indexPatterns = new byte[]
				{
					0x89, 0x00, 0x80, 0xA3,
					0x8A, 0x00, 0x80, 0xA5
				};

			macroBytesList.Add(indexPatterns);

			// if command == get_right_finger then stop virtual timer
			if (command == REWASD_MACRO_COMMAND.m_get_right_finger)
			{
				// The byte derived from GetFirstNonZeroBit appears twice, after a 0xCE and a 0xCF
				// record. Each of the two comment-labelled sets reads 0xA3 and 0xA5 into [33], as
				// the existing comments show.
				macroBytesList.Add(new byte[]
					{
						0x96, 0x21, 0x00, 0x00, // SET @[33], 0
						0xB7, 0x21, 0xA3, // SET @[33], [163]
						0xB7, 0x21, 0xA5, // SET @[33], [165]
						0xAE, 0x21, 0x00, 0x00, // CALL 0
						0x06, 0x00,
						0xCE, 0x25, GetFirstNonZeroBit(controllerIndexBitmask),
						0x06, 0x03, 0x00,
						0xCF, 0x25, GetFirstNonZeroBit(controllerIndexBitmask)
					});
			}

			// Appends the physical-trackpad check. For modeIndex 0 this is the single byte 0xFF.
			macroBytesList.Add(PhysicalTrackPadsCheckReleasedFingers(controllerType, controllerIndexBitmask, modeIndex));

			macroBytesList.Add(new byte[] {0x01});

			return macroBytesList.SelectMany(x => x).ToArray();
		}

		#endregion

		#region Steam TrackPad Commands to Virtual Two Fingers Macro
		/// <summary>
		/// Builds the press macro for two fingers. The left finger uses 0xA3, 0xA5 and 0xAA with
		/// smoothing buffers 0 and 1. The right finger uses 0xA7, 0xA9 and 0xAB with buffers 2 and
		/// 3. Each finger then gets a condition record followed by two alternative blocks.
		/// </summary>
		private static byte[] SteamTrackPadToVirtualTwoFingersPress(ControllerTypeEnum controllerType, ushort controllerIndexBitmask, Performance performance)
		{
			// Four four-byte records, for 0xA2, 0xA4, 0xA6 and 0xA8, the registers paired with the
			// four finger coordinates below.
			var macroBytesList = new List<byte[]>
			{
				new byte[] {0x96, 0xa2, 0x00, 0x00, 0x96, 0xa4, 0x00, 0x00, 0x96, 0xa6, 0x00, 0x00, 0x96, 0xa8, 0x00, 0x00}
			};

			// 1) left macro
			macroBytesList.Add(ConvertSteamTrackPadFingerToVirtualDS4Finger(controllerType, REWASD_MACRO_COMMAND.m_get_left_finger, controllerIndexBitmask,
				0xA3, 0xA5, 0xAA));

			// 2) right macro
			macroBytesList.Add(ConvertSteamTrackPadFingerToVirtualDS4Finger(controllerType, REWASD_MACRO_COMMAND.m_get_right_finger, controllerIndexBitmask,
				0xA7, 0xA9, 0xAB));

			// 3) smoothing buffers for both fingers
			macroBytesList.Add(InitSmoothingBufferWithValue(0, 32, 0xA3, 0));
			macroBytesList.Add(new byte[] { 0x14, 0x01, 0x00 });
			macroBytesList.Add(InitSmoothingBufferWithValue(1, 32, 0xA5, 0));
			macroBytesList.Add(new byte[] { 0x14, 0x01, 0x00 });
			macroBytesList.Add(InitSmoothingBufferWithValue(2, 32, 0xA7, 0));
			macroBytesList.Add(new byte[] { 0x14, 0x01, 0x00 });
			macroBytesList.Add(InitSmoothingBufferWithValue(3, 32, 0xA9, 0));
			macroBytesList.Add(new byte[] { 0x14, 0x01, 0x00 });

			// Same role as in the one-finger press: the start of the section that the trailing
			// offset points back to.
			int vBytes = macroBytesList.SelectMany(x => x).ToArray().Length;

			// Both fingers are read again inside that section. The left finger is read first,
			// matching the order before vBytes.
			macroBytesList.Add(ConvertSteamTrackPadFingerToVirtualDS4Finger(controllerType, REWASD_MACRO_COMMAND.m_get_left_finger, controllerIndexBitmask,
				0xA3, 0xA5, 0xAA));

			macroBytesList.Add(ConvertSteamTrackPadFingerToVirtualDS4Finger(controllerType, REWASD_MACRO_COMMAND.m_get_right_finger, controllerIndexBitmask,
				0xA7, 0xA9, 0xAB));

			// bytes for left finger
			var leftFingerPositionBytes = new byte[]
				{
					0xE9, 0x00, 0xA3, 0xA3, // REL_POS [0]
					0xE9, 0x01, 0xA5, 0xA5 // REL_POS [1]
				};

			// Its last two bytes are placeholders for the size of the first variant that follows.
			var leftFingerConditionBytes = new byte[] {0xD0, 0x25, GetFirstNonZeroBit(controllerIndexBitmask), 0x00, 0x00};

			// The first left variant, 27 bytes. It ends with a three-byte record whose last two
			// bytes receive the size of the second variant.
			var leftFingerFirstBytes = new byte[]
				{
					0xBD, 0xA3, 0xA2, 0x07, 0x00,
					0xB6, 0xA2, 0xA3,
					0x89, 0x00, 0x80, 0xA3,
					0xBD, 0xA5, 0xA4, 0x07, 0x00,
					0xB6, 0xA4, 0xA5,
					0x8A, 0x00, 0x80, 0xA5,
					0x06, 0x00, 0x00
				};

			// The second left variant, 24 bytes. It differs from the first only in using 0x8B and
			// 0x8C instead of 0x89 and 0x8A for the same registers.
			var leftFingerSecondBytes = new byte[]
				{
					0xBD, 0xA3, 0xA2, 0x07, 0x00,
					0xB6, 0xA2, 0xA3,
					0x8B, 0x00, 0x80, 0xA3,
					0xBD, 0xA5, 0xA4, 0x07, 0x00,
					0xB6, 0xA4, 0xA5,
					0x8C, 0x00, 0x80, 0xA5
				};

			// With the arrays as written, the condition gets 27 (0x1B, 0x00) and the first
			// variant's tail gets 24 (0x18, 0x00). Editing either variant updates these values, as
			// long as the patch stays after the edit.
			leftFingerConditionBytes[leftFingerConditionBytes.Length - 2] = (byte) (leftFingerFirstBytes.Length % 256);
			leftFingerConditionBytes[leftFingerConditionBytes.Length - 1] = (byte) (leftFingerFirstBytes.Length / 256);
			leftFingerFirstBytes[leftFingerFirstBytes.Length - 2] = (byte) (leftFingerSecondBytes.Length % 256);
			leftFingerFirstBytes[leftFingerFirstBytes.Length - 1] = (byte) (leftFingerSecondBytes.Length / 256);

			macroBytesList.Add(leftFingerPositionBytes);
			macroBytesList.Add(leftFingerConditionBytes);
			macroBytesList.Add(leftFingerFirstBytes);
			macroBytesList.Add(leftFingerSecondBytes);

			// bytes for right finger
			var rightFingerPositionBytes = new byte[]
				{
					0xE9, 0x02, 0xA7, 0xA7, // REL_POS [2]
					0xE9, 0x03, 0xA9, 0xA9 // REL_POS [3]
				};

			// The right-finger blocks mirror the left ones, with the variants swapped: the first
			// uses 0x8B and 0x8C, the second 0x89 and 0x8A.
			var rightFingerConditionBytes = new byte[] {0xD0, 0x25, GetFirstNonZeroBit(controllerIndexBitmask), 0x00, 0x00};

			var rightFingerFirstBytes = new byte[]
				{
					0xBD, 0xA7, 0xA6, 0x07, 0x00,
					0xB6, 0xA6, 0xA7,
					0x8B, 0x00, 0x80, 0xA7,
					0xBD, 0xA9, 0xA8, 0x07, 0x00,
					0xB6, 0xA8, 0xA9,
					0x8C, 0x00, 0x80, 0xA9,
					0x06, 0x00, 0x00
				};

			var rightFingerSecondBytes = new byte[]
				{
					0xBD, 0xA7, 0xA6, 0x07, 0x00,
					0xB6, 0xA6, 0xA7,
					0x89, 0x00, 0x80, 0xA7,
					0xBD, 0xA9, 0xA8, 0x07, 0x00,
					0xB6, 0xA8, 0xA9,
					0x8A, 0x00, 0x80, 0xA9
				};

			// Same patching as for the left finger, giving 27 and 24 again.
			rightFingerConditionBytes[rightFingerConditionBytes.Length - 2] = (byte) (rightFingerFirstBytes.Length % 256);
			rightFingerConditionBytes[rightFingerConditionBytes.Length - 1] = (byte) (rightFingerFirstBytes.Length / 256);
			rightFingerFirstBytes[rightFingerFirstBytes.Length - 2] = (byte) (rightFingerSecondBytes.Length % 256);
			rightFingerFirstBytes[rightFingerFirstBytes.Length - 1] = (byte) (rightFingerSecondBytes.Length / 256);

			macroBytesList.Add(rightFingerPositionBytes);
			macroBytesList.Add(rightFingerConditionBytes);
			macroBytesList.Add(rightFingerFirstBytes);
			macroBytesList.Add(rightFingerSecondBytes);

			// adding virtual timer start bytes
			var virtualTimerStartBytesPart = new byte[] { 0x14, GetVirtualTimerPeriod(performance), 0x00 , };
			macroBytesList.Add(virtualTimerStartBytesPart);

			// Same backward offset as in the one-finger press, here covering both fingers' reads
			// and all four variant blocks.
			int executionQuantityBytes = XBUtils.GetListRangeElementsTotalSize(ref macroBytesList, 0, macroBytesList.Count);
			var vResult = vBytes - (executionQuantityBytes + 3);

			var vByte = (byte) (vResult & 0xFF);
			var vByte1 = (byte) ((vResult >> 8) & 0xFF);
			var databaseCommandValue = new byte[] { 0x06, vByte, vByte1 } ;

			macroBytesList.Add(databaseCommandValue);

			return macroBytesList.SelectMany(x => x).ToArray();

		}

		/// <summary>
		/// Builds the release macro for two fingers, wrapped between 0x02 and 0x01. It holds a 0xD1
		/// record, two alternative sections checking the right-finger registers and then the
		/// left-finger registers, and a final check sequence.
		/// </summary>
		private static byte[] SteamTrackPadToVirtualTwoFingersRelease(ControllerTypeEnum controllerType, ushort controllerIndexBitmask, int modeIndex)
		{
			var macroBytesList = new List<byte[]>
			{
				new byte[] {0x02}
			};
			// The left finger here uses 0xAC as its third register, while the press uses 0xAA. The
			// right finger keeps 0xAB.
			macroBytesList.Add(ConvertSteamTrackPadFingerToVirtualDS4Finger(controllerType, REWASD_MACRO_COMMAND.m_get_left_finger, controllerIndexBitmask,
				0xA3, 0xA5, 0xAC));

			macroBytesList.Add(ConvertSteamTrackPadFingerToVirtualDS4Finger(controllerType, REWASD_MACRO_COMMAND.m_get_right_finger, controllerIndexBitmask,
				0xA7, 0xA9, 0xAB));

			// 25 bytes that read 0xA7 and 0xA9 into [33]. The same array object is embedded in
			// both alternative sections and again at the end.
			var checkReleaseBytes = new byte[]
				{
					0x96, 0x21, 0x00, 0x00, // SET @[33], 0
					0xB7, 0x21, 0xA7, // SET @[33], [167]
					0xB7, 0x21, 0xA9, // SET @[33], [169]
					0xAE, 0x21, 0x00, 0x00, // CALL 0
					0x06, 0x00,
					0xCE, 0x25, GetFirstNonZeroBit(controllerIndexBitmask),
					0x06, 0x03, 0x00,
					0xCF, 0x25, GetFirstNonZeroBit(controllerIndexBitmask)
				};

			// Its last two bytes are placeholders for the size of indexPatterns.
			var releaseCommandBytes = new byte[] {0xD1, 0x25, GetFirstNonZeroBit(controllerIndexBitmask), 0x00, 0x00};

			// The inline size counts the bytes after that field up to and including the 0x01 byte.
			// These are 20 bytes of five four-byte records, checkReleaseBytes, the physical check
			// and the 0x01. With modeIndex 0 this is 20 + 25 + 1 + 1 = 47, stored as 0x2F, 0x00.
			var indexPatternsList = new List<byte[]>
			{
				new byte[]
				{
					0x96, 0x21, 0x00, 0x00, // SET @[33], 0
					0xB7, 0x21, 0xA7, // SET @[33], [167]
					0xB7, 0x21, 0xA9, // SET @[33], [169]
					0xAE, 0x21, 0x00, 0x00, // CALL 0
					0x03, 0x00,
					0x06,
					(byte) ((20 + checkReleaseBytes.Length
					+ PhysicalTrackPadsCheckReleasedFingers(controllerType, controllerIndexBitmask, modeIndex).Length
					+ 1) % 256),
					(byte) ((20 + checkReleaseBytes.Length
					+ PhysicalTrackPadsCheckReleasedFingers(controllerType, controllerIndexBitmask, modeIndex).Length
					+ 1) / 256),
					0x89, 0x00, 0x80, 0xA7,
					0x89, 0x00, 0x80, 0xA3,
					0x8A, 0x00, 0x80, 0xA5,
					0x8B, 0x00, 0x80, 0xA7,
					0x8C, 0x00, 0x80, 0xA7
				},
				checkReleaseBytes,
				PhysicalTrackPadsCheckReleasedFingers(controllerType, controllerIndexBitmask, modeIndex),
				new byte[] {0x01},
				new byte[] {0x89, 0x00, 0x80, 0xA7, 0x8A, 0x00, 0x80, 0xA9, 0x8B, 0x00, 0x80, 0xA3, 0x8C, 0x00, 0x80, 0xA5},
				new byte[] {0x06, 0x00, 0x00}
			};

			// Ends with a three-byte record whose last two bytes receive the size of
			// indexPatterns1. With modeIndex 0 on the non-IsSteamDeck path, the whole array is 85
			// bytes.
			var indexPatterns = indexPatternsList.SelectMany(x => x).ToArray();

			// Mirrors the first section but reads 0xA3 and 0xA5. It has no trailing three-byte
			// record, so with modeIndex 0 on the non-IsSteamDeck path it is 82 bytes.
			var indexPatternsList1 = new List<byte[]>
			{
				new byte[]
				{
					0x96, 0x21, 0x00, 0x00, // SET @[33], 0
					0xB7, 0x21, 0xA3, // SET @[33], [163]
					0xB7, 0x21, 0xA5, // SET @[33], [165]
					0xAE, 0x21, 0x00, 0x00, // CALL 0
					0x03, 0x00,
					0x06,
					(byte) ((20 + checkReleaseBytes.Length
					+ PhysicalTrackPadsCheckReleasedFingers(controllerType, controllerIndexBitmask, modeIndex).Length
					+ 1) % 256),
					(byte) ((20 + checkReleaseBytes.Length
					+ PhysicalTrackPadsCheckReleasedFingers(controllerType, controllerIndexBitmask, modeIndex).Length + 1) / 256),
					0x89, 0x00, 0x80, 0xA3,
					0x89, 0x00, 0x80, 0xA7,
					0x8A, 0x00, 0x80, 0xA9,
					0x8B, 0x00, 0x80, 0xA3,
					0x8C, 0x00, 0x80, 0xA3
				},
				checkReleaseBytes,
				PhysicalTrackPadsCheckReleasedFingers(controllerType, controllerIndexBitmask, modeIndex),
				new byte[] {0x01},
				new byte[] {0x89, 0x00, 0x80, 0xA3, 0x8A, 0x00, 0x80, 0xA5, 0x8B, 0x00, 0x80, 0xA7, 0x8C, 0x00, 0x80, 0xA9}
			};

			var indexPatterns1 = indexPatternsList1.SelectMany(x => x).ToArray();

			// With the sizes above, the 0xD1 record receives 85 (0x55, 0x00) and indexPatterns'
			// tail receives 82 (0x52, 0x00). Both patches run after the sections are flattened,
			// because they need final lengths.
			releaseCommandBytes[releaseCommandBytes.Length - 2] = (byte) (indexPatterns.Length % 256);
			releaseCommandBytes[releaseCommandBytes.Length - 1] = (byte) (indexPatterns.Length / 256);
			indexPatterns[indexPatterns.Length - 2] = (byte) (indexPatterns1.Length % 256);
			indexPatterns[indexPatterns.Length - 1] = (byte) (indexPatterns1.Length / 256);

			// The order must match the patched sizes: the 0xD1 record, then the section it
			// measures, then the section measured by that section's tail.
			macroBytesList.Add(releaseCommandBytes);
			macroBytesList.Add(indexPatterns);
			macroBytesList.Add(indexPatterns1);
			macroBytesList.Add(checkReleaseBytes);

			macroBytesList.Add(PhysicalTrackPadsCheckReleasedFingers(controllerType, controllerIndexBitmask, modeIndex));
			macroBytesList.Add(new byte[] {0x01});

			return macroBytesList.SelectMany(x => x).ToArray();
		}

		#endregion

		/// <summary>
		/// Emits a check on both physical trackpads for a non-zero mode. The left pad is read into
		/// 0x55 and 0x57, the right into 0x60 and 0x62. For the same inputs the result has the same
		/// shape, which is why callers can compute its length separately.
		/// </summary>
		private static byte[] PhysicalTrackPadsCheckReleasedFingers(ControllerTypeEnum controllerType, ushort controllerIndexBitmask, int modeIndex)
		{
			// Mode 0 skips the check and yields one byte. The callers' inline size sums rely on
			// this exact length.
			if (modeIndex == 0)
				return new byte[] { 0xFF };

			// IsSteamDeck controllers use the converter with 2,3 and 5,6, as in the finger
			// conversion. Other controllers use the 0x34 and 0x35 six-byte records with 0x20 as
			// the last byte. On that path the whole result is 6 + 6 + 25 = 37 bytes.
			var macroBytesList = new List<byte[]>
			{
				controllerType.IsSteamDeck() 
				? ConvertSteamDeckTrackpadToSteamTrackpad(controllerIndexBitmask, 0x55, 
					0x57, 2, 3)
				: new byte[] {
				0x34, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256),
				0x55, 0x57, 0x20
					},
				controllerType.IsSteamDeck() ? 
				ConvertSteamDeckTrackpadToSteamTrackpad(controllerIndexBitmask, 0x60,
					0x62, 5, 6)
					: new byte[]
					{
						0x35, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256),
						0x60, 0x62, 0x20
					}
			};

			// The comment-labelled sets load all four read registers into [33]. These are 85, 87,
			// 96 and 98, which are 0x55, 0x57, 0x60 and 0x62.
			var checkPadDataIsNullBytes = new byte[]
				{
					0x96, 0x21, 0x00, 0x00, // SET @[33], 0
					0xB7, 0x21, 0x55, // SET @[33], [85]
					0xB7, 0x21, 0x57, // SET @[33], [87]
					0xB7, 0x21, 0x60, // SET @[33], [96]
					0xB7, 0x21, 0x62, // SET @[33], [98]
					0xAE, 0x21, 0x00, 0x00, // CALL 0
					0x03, 0x00,

					0xCE, 0x26, GetFirstNonZeroBit(controllerIndexBitmask)
				};

			macroBytesList.Add(checkPadDataIsNullBytes);

			return macroBytesList.SelectMany(x => x).ToArray();
		}

		#region Compile Virtual Global Analog Button command

		/// <summary>
		/// Emits one five-byte 0x5B record per button, in list order.
		/// </summary>
		private static byte[] CompileVirtualGlobalAnalogButtonReset(ref List<VirtualGlobalAnalogButton> resetVirtualGlobalButtonList)
		{
			// A single invalid button rejects the whole list with null. An empty list passes and
			// yields an empty array.
			if (resetVirtualGlobalButtonList.Any(x => !x.IsValid()))
				return null;

			// Indices are stored as two bytes, low first. For example, 300 gives 0x2C, 0x01.
			var macroBytesList = resetVirtualGlobalButtonList.Select(virtualGlobalButton => new byte[]
				{
					0x5B, 0x00, 0x00,
					(byte) (virtualGlobalButton.VirtualGlobalButtonIndex % 256),
					(byte) (virtualGlobalButton.VirtualGlobalButtonIndex / 256)
				})
				.ToList();

			return macroBytesList.SelectMany(x => x).ToArray();
		}

		/// <summary>
		/// Makes the result button follow whether any source button is set. The result and every
		/// source are looked up or allocated for the given controller bitmask and mode.
		/// </summary>
		private static byte[] CompileOrVirtualGlobalAnalogButtons(ref uint currentVirtualGlobalButtonIndex, List<VirtualGlobalAnalogButtonEnum> sourceGlobalButtonTypesList,
			VirtualGlobalAnalogButtonEnum resultGlobalAnalogButtonType, ref VirtualGlobalButtons virtualGlobalButtons, ushort controllerIndexBitmask, int modeIndex)
		{
			// Any Invalid type, in the sources or as the result, returns null before any lookup
			// runs.
			if (sourceGlobalButtonTypesList.Any(x => x == VirtualGlobalAnalogButtonEnum.Invalid) || resultGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.Invalid)
			{
				Tracer.TraceWrite("CompileOrVirtualGlobalAnalogButtons: invalid GlobalButtonType. ");
				return null;
			}

			// currentVirtualGlobalButtonIndex is passed by reference, so whatever this lookup does
			// to it carries into the source lookups and back to the caller. modeIndex is cast to
			// byte, so only its low 8 bits reach the lookup.
			var resultGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, resultGlobalAnalogButtonType, (byte) modeIndex, true);

			if (resultGlobalAnalogButton == null || !resultGlobalAnalogButton.IsValid())
			{
				Tracer.TraceWrite("CompileOrVirtualGlobalAnalogButtons: GetVirtualGlobalAnalogButton failed. " + GetGamepadButtonDescriptionForTrace(resultGlobalAnalogButtonType));
				return null;
			}

			var macroBytesList = new List<byte[]>
			{
				new byte[] { 0x96, 0x20, 0x00, 0x00 } // Set 32 byte to 0
			};

			// A failed source lookup returns null. Changes that earlier lookups made to the index
			// or to virtualGlobalButtons are not undone here.
			foreach (var globalButtonType in sourceGlobalButtonTypesList)
			{
				var source = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, globalButtonType, (byte) modeIndex, true);

				if (source == null || !source.IsValid())
				{
					Tracer.TraceWrite("CompileOrVirtualGlobalAnalogButtons: GetVirtualGlobalAnalogButton failed. " + GetGamepadButtonDescriptionForTrace(globalButtonType));
					return null;
				}

				// Or for each pair of source-result globalButtons
				macroBytesList.Add(new byte[]
					{
						0x1F, 0x00, 0x00,
						(byte) (source.VirtualGlobalButtonIndex % 256),
						(byte) (source.VirtualGlobalButtonIndex / 256),
						// Source virtualGlobalButton index
						0x04, 0x00,
						0x98, 0x20, 0x01, 0x00 // 32 byte state
					}
				);
			}

			// Set pressed data to result virtualGlobalButton
			macroBytesList.Add(new byte[]
				{
					0xAA, 0x20, 0x01, 0x00,
					0x08, 0x00, 0x5B, 0x00, 0x00,
					(byte) (resultGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
					(byte) (resultGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
					0x06, 0x05, 0x00, 0x5A, 0x00, 0x00,
					(byte) (resultGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
					(byte) (resultGlobalAnalogButton.VirtualGlobalButtonIndex / 256)
				}
			);
			// The result is 4 bytes of prologue, 11 bytes per source and a 19-byte closing record.
			// For example, two sources give 4 + 22 + 19 = 45 bytes. An empty source list gives 23.
			return macroBytesList.SelectMany(x => x).ToArray();
		}

		/// <summary>
		/// Same structure as the OR compiler, but the closing record compares the running value
		/// against the number of sources rather than 1.
		/// </summary>
		private static byte[] CompileAndVirtualGlobalAnalogButtons(ref uint currentVirtualGlobalButtonIndex, List<VirtualGlobalAnalogButtonEnum> sourceGlobalButtonTypesList,
			VirtualGlobalAnalogButtonEnum resultGlobalAnalogButtonType, ref VirtualGlobalButtons virtualGlobalButtons, ushort controllerIndexBitmask, int modeIndex)
		{
			// Any Invalid type returns null before lookups, exactly as in the OR variant.
			if (sourceGlobalButtonTypesList.Any(x => x == VirtualGlobalAnalogButtonEnum.Invalid) || resultGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.Invalid)
			{
				Tracer.TraceWrite("CompileOrVirtualGlobalAnalogButtons: invalid GlobalButtonType. ");
				return null;
			}

			var resultGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, resultGlobalAnalogButtonType, (byte) modeIndex, true);

			if (resultGlobalAnalogButton == null || !resultGlobalAnalogButton.IsValid())
			{
				Tracer.TraceWrite("CompileOrVirtualGlobalAnalogButtons: GetVirtualGlobalAnalogButton failed. " + GetGamepadButtonDescriptionForTrace(resultGlobalAnalogButtonType));
				return null;
			}

			var macroBytesList = new List<byte[]>
			{
				new byte[] { 0x96, 0x20, 0x00, 0x00 } // Set 32 byte to 0
			};

			// Every source adds the same 11-byte record as in the OR variant. A failure returns
			// null without undoing earlier lookups.
			foreach (var globalButtonType in sourceGlobalButtonTypesList)
			{
				var source = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, globalButtonType, (byte) modeIndex, true);

				if (source == null || !source.IsValid())
				{
					Tracer.TraceWrite("CompileOrVirtualGlobalAnalogButtons: GetVirtualGlobalAnalogButton failed. " + GetGamepadButtonDescriptionForTrace(globalButtonType));
					return null;
				}

				// Count pressed source globalButtons
				macroBytesList.Add(new byte[]
					{
						0x1F, 0x00, 0x00,
						(byte) (source.VirtualGlobalButtonIndex % 256),
						(byte) (source.VirtualGlobalButtonIndex / 256),
						// Source virtualGlobalButton index
						0x04, 0x00,
						0x98, 0x20, 0x01, 0x00 // 32 byte state
					}
				);
			}

			// Set pressed data to result virtualGlobalButton
			macroBytesList.Add(new byte[]
				{
					0xAE, 0x20, (byte) (sourceGlobalButtonTypesList.Count % 256), (byte) (sourceGlobalButtonTypesList.Count / 256),
					0x08, 0x00, 0x5B, 0x00, 0x00,
					(byte) (resultGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
					(byte) (resultGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
					0x06, 0x05, 0x00, 0x5A, 0x00, 0x00,
					(byte) (resultGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
					(byte) (resultGlobalAnalogButton.VirtualGlobalButtonIndex / 256)
				}
			);

			// The closing record uses 0xAE with the source count, low byte first. For example,
			// three sources give 0x03, 0x00. An empty list passes the checks and compares against
			// 0.
			return macroBytesList.SelectMany(x => x).ToArray();
		}

		#endregion

		/// <summary>
		/// The button for specialMode is set from the same analog button type across every mode in
		/// modeIndexList. It uses the OR-style closing record with 1.
		/// </summary>
		private static byte[] CompileSpecialModeVirtualGlobalAnalogButton(ref uint currentVirtualGlobalButtonIndex, VirtualGlobalAnalogButtonEnum sourceGlobalAnalogButtonType,
			ref VirtualGlobalButtons virtualGlobalButtons, ushort controllerIndexBitmask, ref List<int> modeIndexList, int specialMode)
		{
			if (sourceGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.Invalid)
			{
				Tracer.TraceWrite("CompileSpecialModeVirtualGlobalAnalogButton: invalid GlobalButtonType. ");
				return null;
			}

			// This lookup uses specialMode as the mode. Only its low 8 bits are kept.
			var sourceGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, sourceGlobalAnalogButtonType, (byte) specialMode, true);

			if (sourceGlobalButton == null || !sourceGlobalButton.IsValid())
			{
				Tracer.TraceWrite("CompileSpecialModeVirtualGlobalAnalogButton: GetCustomVirtualGlobalButton failed. " + GetGamepadButtonDescriptionForTrace(sourceGlobalAnalogButtonType));
				return null;
			}

			var macroBytesList = new List<byte[]>
			{
				new byte[] { 0x96, 0x20, 0x00, 0x00 } // Set 32 byte to 0
			};

			// Each listed mode adds an 11-byte source record for the same button type. An empty
			// list leaves just the prologue and closing record, 23 bytes.
			foreach (var modeIndex in modeIndexList)
			{
				var source = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, sourceGlobalAnalogButtonType, (byte) modeIndex, true);

				if (source == null || !source.IsValid())
				{
					Tracer.TraceWrite("CompileSpecialModeVirtualGlobalAnalogButton: GetVirtualGlobalAnalogButton failed. " + GetGamepadButtonDescriptionForTrace(sourceGlobalAnalogButtonType));
					return null;
				}

				macroBytesList.Add(new byte[]
					{
						0x1F, 0x00, 0x00,
						(byte) (source.VirtualGlobalButtonIndex % 256),
						(byte) (source.VirtualGlobalButtonIndex / 256),
						// Source virtualGlobalButton index
						0x04, 0x00,
						0x98, 0x20, 0x01, 0x00 // 32 byte state
					}
				);
			}

			// Set pressed data to result virtualGlobalButton
			macroBytesList.Add(new byte[]
				{
					0xAA, 0x20, 0x01, 0x00,
					0x08, 0x00, 0x5B, 0x00, 0x00,
					(byte) (sourceGlobalButton.VirtualGlobalButtonIndex % 256),
					(byte) (sourceGlobalButton.VirtualGlobalButtonIndex / 256),
					0x06, 0x05, 0x00, 0x5A, 0x00, 0x00,
					(byte) (sourceGlobalButton.VirtualGlobalButtonIndex % 256),
					(byte) (sourceGlobalButton.VirtualGlobalButtonIndex / 256)
				}
			);
			// The closing record targets sourceGlobalButton, the specialMode button, not any
			// per-mode source.
			return macroBytesList.SelectMany(x => x).ToArray();
		}

		/// <summary>
		/// True whenever GetVirtualGlobalAnalogEnum maps the button and tilt flag to anything other
		/// than Invalid.
		/// </summary>
		public static bool IsVirtualGlobalAnalogEnumValid(GamepadButton button, bool isTiltMode)
		{
			return GetVirtualGlobalAnalogEnum(button, isTiltMode) != VirtualGlobalAnalogButtonEnum.Invalid;
		}
	}
}
