/*
 * Maps the direction, up-left diagonal and click roles of BaseTouchpadDirectionalGroup to the
 * trackpad 2 GamepadButton values. Whether the group is present is decided from the controller
 * type through the IsTouchpad2Expected extension.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;
using XBEliteWPF.Utils.Extensions;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups
{
    /// <summary>
    /// Trackpad 2: the touchpad of a DualShock 4 or DualSense, or the right trackpad of a Steam
    /// controller.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Touchpad2DirectionalGroup : BaseTouchpadDirectionalGroup
    {
        public Touchpad2DirectionalGroup(BaseXBBindingCollection baseHostCollection) : base(baseHostCollection)
        {
        }

        public override GamepadButton LeftDirection => GamepadButton.BTN_TRACKPAD_2_LEFT;
        public override GamepadButton UpDirection => GamepadButton.BTN_TRACKPAD_2_UP;
        public override GamepadButton RightDirection => GamepadButton.BTN_TRACKPAD_2_RIGHT;
        public override GamepadButton DownDirection => GamepadButton.BTN_TRACKPAD_2_DOWN;
        public override GamepadButton UpLeft => GamepadButton.BTN_TRACKPAD_2_UP_LEFT;
        public override GamepadButton Click => GamepadButton.BTN_TRACKPAD_2_CLICK;

        /// <summary>
        /// Returns whatever IsTouchpad2Expected reports for the given controller type, so trackpad
        /// 2 can be absent where trackpad 1 is present.
        /// </summary>
        protected override bool IsPresentOn(ControllerTypeEnum controllerType) => controllerType.IsTouchpad2Expected();
    }
}
