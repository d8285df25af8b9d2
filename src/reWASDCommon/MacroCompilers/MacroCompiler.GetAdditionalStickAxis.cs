/*
 * Builds a fixed 26-byte sequence for the macro compiler from a controller bitmask and two
 * variable slots, made of two 5-byte records followed by two 8-byte records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Enums;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
	public static partial class MacroCompiler
	{

		public static byte[] GetAdditionalStickAxis(ushort controllerIndexBitmask, byte varResultStickX, byte varResultStickY)
		{
			// Each 5-byte record stores the bitmask low byte first, so 259 becomes 3 then 1; the X
			// and Y records differ only in their variable slot and a trailing 0 or 1.
			return new byte[]
			{
				36,
				(byte)(controllerIndexBitmask % 256),
				(byte)(controllerIndexBitmask / 256),
				varResultStickX,
				0
			}.Concat(new byte[]
			{
				36,
				(byte)(controllerIndexBitmask % 256),
				(byte)(controllerIndexBitmask / 256),
				varResultStickY,
				1
			}).ToArray<byte>().Concat(new byte[]
			{
				166,
				varResultStickX,
				2,
				0,
				164,
				varResultStickX,
				byte.MaxValue,
				127
			}).ToArray<byte>().Concat(new byte[]
			{
				166,
				varResultStickY,
				2,
				0,
				164,
				varResultStickY,
				byte.MaxValue,
				127
			}).ToArray<byte>();
		}

	}
}
