/*
 * System buttons; InvalidButton is 0, the default for an unset value.
 */
namespace reWASDCommon.Infrastructure.Enums
{
	public enum SystemButton
	{
		InvalidButton = 0,
		Power = 1,
		Sleep = 2,
		DismissNotification = 3,
		Wake = 4
	}
}
