/*
 * Byte flags: bits 0 to 4 are LEDs, so all five together make 31, and Microphone is 32.
 */
using System;

namespace reWASDCommon.Infrastructure.LED
{
	[Flags]
	public enum PlayerLedBits : byte
	{
		None = 0,

		Led1 = 0b00001,
		Led2 = 0b00010,
		Led3 = 0b00100,
		Led4 = 0b01000,
		Led5 = 0b10000,

		Microphone = 0b100000
	}
}
