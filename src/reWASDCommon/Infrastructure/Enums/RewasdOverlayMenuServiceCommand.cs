/*
 * Navigation commands for the overlay menu. None is 0, and PreviousSector through Left run 1 to 8
 * in the same order as RewasdUserCommand's radial-menu block.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum RewasdOverlayMenuServiceCommand
	{
		None = 0,
		PreviousSector     = 1,
		NextSector         = 2,
		Apply              = 3,
		Back               = 4,
		Up                 = 5,
		Down               = 6,
		Right              = 7,
		Left               = 8,
	}
}
