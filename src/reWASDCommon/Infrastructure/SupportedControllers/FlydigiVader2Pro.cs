/*
 * Reuses the Vader2 button map, icons and image, overriding only the two controller-type values.
 */
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
	internal class FlydigiVader2Pro : FlydigiVader2
	{
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.FlydigiVader2Pro;

		public override uint ServiceControllerType => 83u;
	}
}
