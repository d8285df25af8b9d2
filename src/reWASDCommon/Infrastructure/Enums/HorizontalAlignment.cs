/*
 * Four horizontal placement choices; Left is 0, so it is the default.
 */
namespace reWASDCommon.Infrastructure.Enums
{
	public enum HorizontalAlignment
	{
		Left,
		Center,
		Right,
		Stretch
	}
}
