/*
 * Reuses all FlydigiVader2 behaviour and only reports FlydigiVader2Pro as its controller type.
 */
using reWASDCommon.Enums;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    internal class FlydigiVader2Pro : FlydigiVader2
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.FlydigiVader2Pro;
    }
}
