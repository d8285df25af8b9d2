/*
 * Four vertical placement choices; Top is 0, the default.
 */
namespace reWASDCommon.Infrastructure.Enums
{
	public enum VerticalAlignment
	{
		Top,
		Center,
		Bottom,
		Stretch
	}
}
