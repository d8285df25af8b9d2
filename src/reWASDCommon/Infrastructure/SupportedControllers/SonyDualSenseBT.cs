/*
 * Wireless DualSense that reuses every button, icon and picture setting of SonyDualSenseUSB and
 * changes only its two type codes.
 */
using reWASDProtocol.Infrastructure.Enums;

// ReSharper disable once CheckNamespace
namespace reWASDCommon.Infrastructure.SupportedControllers;

internal class SonyDualSenseBT : SonyDualSenseUSB
{
    public override ControllerType ControllerType => ControllerType.SONY_DualSense_BT;
    public override uint ServiceControllerType => (uint)ServiceControllerTypes.SONY_DualSense_BT;
}
