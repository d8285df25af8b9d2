/*
 * Both members share the Description "Unknown", so their description text cannot tell them apart.
 */
using System.ComponentModel;

namespace reWASDCommon.Enums
{
    public enum ControllerBindingFrameAdditionalModes
    {
        [Description("Unknown")]
        ControllerWizard = 0,
        [Description("Unknown")]
        MouseDirections = 1
    }
}
