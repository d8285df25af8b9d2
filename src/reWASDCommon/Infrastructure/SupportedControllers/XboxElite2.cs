/*
 * Series 2 Elite model that inherits XboxElite's button map and mini icons, replacing only the
 * controller type, numeric code and picture.
 */
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class XboxElite2 : XboxElite
    {
        public override ControllerType ControllerType => ControllerType.XboxEliteSeries2;

        public override uint ServiceControllerType => 4;

        public override string Image => "GamepadXBElite2";
    }
}
