/*
 * Flags with one bit each, so XBElite combined with XB360 gives 5.
 */
using System;

namespace reWASDCommon.Infrastructure.Enums
{
	[Flags]
	public enum XBControllers
	{
		None = 0,
		XBElite = 1 << 0,
		XBOne = 1 << 1,
		XB360 = 1 << 2
	}
}
