/*
 * Wireless DualSense Edge that inherits all layout and icon settings from SonyDualSenseEdgeUSB and
 * overrides only the controller and service type codes.
 */
using reWASDProtocol.Infrastructure.Enums;

// ReSharper disable once CheckNamespace
namespace reWASDCommon.Infrastructure.SupportedControllers;

internal class SonyDualSenseEdgeBT : SonyDualSenseEdgeUSB
{
    public override ControllerType ControllerType => ControllerType.SONY_DualSenseEdge_BT;
    public override uint ServiceControllerType => (uint)ServiceControllerTypes.SONY_DualSense_BT;
}
