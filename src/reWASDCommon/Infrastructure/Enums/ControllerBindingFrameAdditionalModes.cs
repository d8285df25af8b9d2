/*
 * Two extra binding frame modes whose Description texts are both "Unknown", so that text can't
 * tell them apart.
 */
using System.ComponentModel;

namespace reWASDCommon.Infrastructure.Enums
{
    public enum ControllerBindingFrameAdditionalModes
    {
        [Description("Unknown")]
        ControllerWizard,
        [Description("Unknown")]
        MouseDirections
    }
}
