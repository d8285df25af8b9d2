/*
 * Binds the DPAD's four buttons to the shared directional-group logic. The base class's remap,
 * invert, unmap and virtual-stick checks then read and write the DPAD bindings of the host layer.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups
{
    /// <summary>
    /// The four DPAD buttons seen as one directional group.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class DPADDirectionalGroup : BaseDirectionalGroup
    {
        public DPADDirectionalGroup(BaseXBBindingCollection baseHostCollection) : base(baseHostCollection)
        {
        }

        /// <summary>
        /// The DPAD group has no analog settings, because it derives from the plain base and not
        /// the analog one.
        /// </summary>
        public override GamepadButton LeftDirection => GamepadButton.BTN_DPAD_LEFT;
        public override GamepadButton UpDirection => GamepadButton.BTN_DPAD_UP;
        public override GamepadButton RightDirection => GamepadButton.BTN_DPAD_RIGHT;
        public override GamepadButton DownDirection => GamepadButton.BTN_DPAD_DOWN;
    }
}
