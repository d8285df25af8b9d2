/*
 * Reserves virtual global buttons for a gamepad's analog inputs and builds a byte program in which
 * one digital virtual button is derived from analog sources, one source per layer. Every method
 * takes the running button index and the VirtualGlobalButtons container by ref, so each
 * reservation or init call continues from the state the previous call left. The order of calls
 * therefore decides which index each button type receives. Each method stops at its first failed
 * step and reports it through a null or false result. Nothing already reserved or initialised is
 * rolled back.
 */
using JalraLia.NET.Common.Utils;
using reWASDCommon.Enums;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.MacroCompilers
{
	public static partial class MacroCompiler
	{
		/// <summary>
		/// Builds a byte program in which one digital virtual button is derived from the virtual
		/// buttons of a single analog source type, one for each of the layerTotal layers. It
		/// returns null on any failure. The running
		/// button index may already have advanced when it fails, because reservations made before
		/// the failure are not undone here.
		/// </summary>
		private static byte[] CompileVirtualGlobalAnalogButtonToBase(
			int layerTotal,
			ref uint currentVirtualGlobalButtonIndex, 
			VirtualGlobalAnalogButtonEnum sourceGlobalAnalogButtonType, 
			GamepadButton gamepadButton, 
			ref VirtualGlobalButtons virtualGlobalButtons, 
			ControllerTypeEnum controllerType,
			ushort controllerIndexBitmask)
		{
			// The Invalid type is rejected before anything is reserved, so this early exit leaves
			// the running index and the container exactly as they were passed in.
			if (sourceGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.Invalid)
			{
				Tracer.TraceWrite("CompileVirtualGlobalAnalogButtonToBase: invalid GlobalButtonType. ", false);
				return null;
			}
			
			// The result button is requested before any source button, so the ref index passes
			// through this call first. The value 150 passed here is the same value that opens the
			// fixed header chunk emitted further down.
			VirtualGlobalDigitalButton resultVirtualGlobalDigitalButton = virtualGlobalButtons.GetVirtualGlobalButton(
				 ref currentVirtualGlobalButtonIndex, 
				 controllerIndexBitmask,
				 new AssociatedControllerButtonCompiler(gamepadButton),
				 150,
				 true);
			// A null result and a result whose IsValid check fails are handled the same way. The
			// trace names the gamepad button for the given controller type, and the method then
			// returns null with no bytes built.
			if (resultVirtualGlobalDigitalButton is null || !resultVirtualGlobalDigitalButton.IsValid())
			{
				Tracer.TraceWrite("CompileVirtualGlobalAnalogButtonToBase: GetVirtualGlobalButton failed. " +
								  GetGamepadButtonDescriptionForTrace(gamepadButton, controllerType, false), false);
				return null;
			}

			// Sources are collected in full before any bytes are emitted, so a failure part way
			// through the layers never produces a partial program.
			List<VirtualGlobalAnalogButton> sourceVirtualGlobalAnalogButtonList = new List<VirtualGlobalAnalogButton>();

			// The loop runs for every layer i, so it requests one source button per layer. Each one
			// has the same analog type and differs only in the byte passed as i. The loop below
			// emits one step for each, so the layer count sets the program's length.
			for (int i = 0; i < layerTotal; i++)
			{
				// The same ref index is passed on every pass, so each layer's request continues
				// from where the previous request left it. The cast (byte)i keeps only the low
				// eight bits of i.
				VirtualGlobalAnalogButton sourceVirtualGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(
					 ref currentVirtualGlobalButtonIndex,
					 controllerIndexBitmask,
					 sourceGlobalAnalogButtonType,
					 (byte)i,
					 true);
				// One missing or invalid source aborts the whole build with null. The program is
				// never emitted with fewer source steps than layers.
				if (sourceVirtualGlobalAnalogButton is null || !sourceVirtualGlobalAnalogButton.IsValid())
				{
					// The trace names the analog source type rather than the layer, so a failure
					// message does not say which layer failed.
					Tracer.TraceWrite("CompileVirtualGlobalAnalogButtonToBase: GetVirtualGlobalAnalogButton failed. " +
									   GetGamepadButtonDescriptionForTrace(sourceGlobalAnalogButtonType), false);
					return null;
				}

				// List order equals layer order, 0 to layerTotal minus 1, and the emitting loop
				// below keeps that order.
				sourceVirtualGlobalAnalogButtonList.Add(sourceVirtualGlobalAnalogButton);
			}

			// The program is assembled as a list of chunks so the number of per-layer steps can
			// vary before one final join. This first chunk is a fixed 4 bytes that does not depend
			// on any input.
			List<byte[]> allBytes = new List<byte[]>()
			{
				new byte[]
				{
					150, 33, 0, 0
				}
			};

			// With layerTotal zero or negative the list is empty and this loop adds nothing, so
			// only the header and the closing block are emitted.
			foreach (VirtualGlobalAnalogButton sourceVirtualGlobalAnalogButton in sourceVirtualGlobalAnalogButtonList)
			{
				// Each source adds an 11-byte chunk that differs from the others only in the two
				// index bytes. The index is split into a low byte (index % 256) and a high byte
				// (index / 256). For example, index 300 gives 44 then 1. The byte cast keeps only
				// the low eight bits of the quotient, so the pair carries the low 16 bits of the
				// index.
				allBytes.Add(new byte[]
				{
					31, 0,
					0,
					(byte)(sourceVirtualGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
					(byte)(sourceVirtualGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
					4, 0,
					152, 33,
					1, 0
				});
			}

			// The closing block is 33 bytes and contains the result button's index four times,
			// each time in the same low-then-high byte form. The whole program is therefore 37 +
			// 11 × layerTotal bytes. For example, 4 layers give 4 + 44 + 33 = 81 bytes, and zero
			// layers give 37.
			allBytes.Add(new byte[]
			{
				170, 33,
				1, 0,
				15, 0,

				31, 0,
				0,
				(byte)(resultVirtualGlobalDigitalButton.VirtualGlobalButtonIndex % 256),
				(byte)(resultVirtualGlobalDigitalButton.VirtualGlobalButtonIndex / 256),
				5, 0,
				91, 0, 0,
				(byte)(resultVirtualGlobalDigitalButton.VirtualGlobalButtonIndex % 256),
				(byte)(resultVirtualGlobalDigitalButton.VirtualGlobalButtonIndex / 256),
				6, 12, 0,
				30, 0, 0,
				(byte)(resultVirtualGlobalDigitalButton.VirtualGlobalButtonIndex % 256), 
				(byte)(resultVirtualGlobalDigitalButton.VirtualGlobalButtonIndex / 256),
				5, 0,
				90, 0, 0,
				(byte)(resultVirtualGlobalDigitalButton.VirtualGlobalButtonIndex % 256), 
				(byte)(resultVirtualGlobalDigitalButton.VirtualGlobalButtonIndex / 256),
			});

			// The chunks are joined in insertion order: the header, then the per-layer source steps,
			// then the closing block. The joined array is what the caller receives on success.
			return allBytes
					.SelectMany(x => x)
					.ToArray();
		}

		/// <summary>
		/// Initialises three analog button types in a fixed order: LeftStick, RightStick, and then
		/// either Tilt or Gyro. It returns false at the first InitVirtualGlobalButton call that
		/// fails, and calls that already succeeded are not undone here.
		/// </summary>
		private static bool InitGamepadStickVirtualGlobalButtons(
			ref uint currentVirtualGlobalButtonIndex, 
			ref VirtualGlobalButtons virtualGlobalButtons, 
			ushort controllerIndexBitmask,
			bool tiltMode = false)
		{
			// The right stick is initialised only after the left stick succeeds, so the two always
			// take their turns on the running index in this order.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.LeftStick))
			{
				return false;
			}
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.RightStick))
			{
				return false;
			}
			// Exactly one of Tilt and Gyro is initialised, never both. The optional parameter
			// defaults to false, so a caller that omits it gets Gyro.
			if (tiltMode)
			{
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Tilt))
				{
					return false;
				}
			}
			else
			{
				// Gyro takes the third place in the sequence that Tilt takes when tiltMode is
				// true, so the calls made before it are the same either way.
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Gyro))
				{
					return false;
				}
			}

			// True means all three calls succeeded.
			return true;
		}

		/// <summary>
		/// Initialises 24 analog button types for the additional stick in a fixed order, stopping
		/// with false at the first InitVirtualGlobalButton call that fails. Types initialised
		/// before the failure stay initialised, and the running index keeps whatever the earlier
		/// calls left in it.
		/// </summary>
		private static bool InitGamepadAdditionalStickVirtualGlobalButtons(
			ref uint currentVirtualGlobalButtonIndex, 
			ref VirtualGlobalButtons virtualGlobalButtons, 
			ushort controllerIndexBitmask)
		{
			// The order is: the stick itself, its eight directions, then the High, Med and Low
			// groups. Each group is a base entry followed by its Up, Down, Left and Right entries.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStick))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickUp))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickDown))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickLeft))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickRight))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickUpLeft))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickDownLeft))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickUpRight))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickDownRight))
			{
				return false;
			}

			// The High group comes first among the zone groups here, followed by Med and then Low.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickHigh))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickHighUp))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickHighDown))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickHighLeft))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickHighRight))
			{
				return false;
			}

			// The Med group repeats the High group's pattern of one base entry and four
			// directions.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickMed))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickMedUp))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickMedDown))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickMedLeft))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickMedRight))
			{
				return false;
			}

			// The Low group is the last of the three, with the same five-entry pattern.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickLow))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickLowUp))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickLowDown))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickLowLeft))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.AdditionalStickLowRight))
			{
				return false;
			}

			// True is reached only after all 24 calls have succeeded.
			return true;
		}

		/// <summary>
		/// Initialises eight trigger types: the left trigger and its High, Med and Low entries,
		/// then the same four entries for the right trigger. It stops with false at the first
		/// failed call and does not undo earlier ones.
		/// </summary>
		private static bool InitGamepadTriggerZonesVirtualGlobalButtons(
			ref uint currentVirtualGlobalButtonIndex, 
			ref VirtualGlobalButtons virtualGlobalButtons,
			ushort controllerIndexBitmask)
		{
			// Within each trigger the base entry comes first, followed by High, Med and Low. This
			// is the reverse of the Low, Med, High order used in the DS3 method below.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.LeftTrigger))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.LeftTriggerHigh))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.LeftTriggerMed))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.LeftTriggerLow))
			{
				return false;
			}

			// The right trigger entries start only after all four left trigger entries have
			// succeeded.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.RightTrigger))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.RightTriggerHigh))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.RightTriggerMed))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.RightTriggerLow))
			{
				return false;
			}

			// True means all eight trigger types were initialised.
			return true;
		}

		/// <summary>
		/// Initialises 40 analog button types: Button1 through Button6, then DpadUp, DpadDown,
		/// DpadLeft and DpadRight, each with its Low, Med and High entries. The method stops with
		/// false at the first failed call, and earlier calls are not undone.
		/// </summary>
		private static bool InitDS3AnalogButtonsZonesVirtualGlobalButtons(
			ref uint currentVirtualGlobalButtonIndex, 
			ref VirtualGlobalButtons virtualGlobalButtons, 
			ushort controllerIndexBitmask)
		{
			// Each input contributes four consecutive calls in the order base, Low, Med, High, so
			// 6 buttons and 4 dpad directions give 40 calls.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button1))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button1Low))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button1Med))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button1High))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button2))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button2Low))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button2Med))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button2High))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button3))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button3Low))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button3Med))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button3High))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button4))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button4Low))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button4Med))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button4High))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button5))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button5Low))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button5Med))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button5High))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button6))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button6Low))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button6Med))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.Button6High))
			{
				return false;
			}

			// The dpad entries follow all 24 button entries and use the same four-entry pattern
			// per direction.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadUp))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadUpLow))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadUpMed))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadUpHigh))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadDown))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadDownLow))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadDownMed))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadDownHigh))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadLeft))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadLeftLow))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,  controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadLeftMed))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadLeftHigh))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadRight))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadRightLow))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadRightMed))
			{
				return false;
			}

			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.DpadRightHigh))
			{
				return false;
			}


			// True is reached only after all 40 calls have succeeded.
			return true;
		}
	}
}
