/*
 * Internal base for supported-device descriptions: the controller type, two icon strings and the
 * info kind.
 */
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers.Controllers.Interfaces;

internal interface ISupportedControllerInfo
{
	ControllerType ControllerType { get;}
	string Icon { get;}
	string IconBT { get;}
	SupportedControllerType InfoType { get;}
}
