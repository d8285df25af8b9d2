/*
 * Maps the direction, up-left diagonal and click roles of BaseTouchpadDirectionalGroup to the
 * trackpad 1 GamepadButton values. Whether the group is present is decided from the controller
 * type through the IsTouchpadExpected extension.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;
using XBEliteWPF.Utils.Extensions;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups
{
    /// <summary>
    /// Trackpad 1: the touchpad of a DualShock 4 or DualSense, or the left trackpad of a Steam
    /// controller.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Touchpad1DirectionalGroup : BaseTouchpadDirectionalGroup
    {
        public Touchpad1DirectionalGroup(BaseXBBindingCollection baseHostCollection) : base(baseHostCollection)
        {
        }

        public override GamepadButton LeftDirection => GamepadButton.BTN_TRACKPAD_1_LEFT;
        public override GamepadButton UpDirection => GamepadButton.BTN_TRACKPAD_1_UP;
        public override GamepadButton RightDirection => GamepadButton.BTN_TRACKPAD_1_RIGHT;
        public override GamepadButton DownDirection => GamepadButton.BTN_TRACKPAD_1_DOWN;
        public override GamepadButton UpLeft => GamepadButton.BTN_TRACKPAD_1_UP_LEFT;
        public override GamepadButton Click => GamepadButton.BTN_TRACKPAD_1_CLICK;

        /// <summary>
        /// Returns whatever IsTouchpadExpected reports for the given controller type;
        /// Touchpad2DirectionalGroup uses IsTouchpad2Expected instead.
        /// </summary>
        protected override bool IsPresentOn(ControllerTypeEnum controllerType) => controllerType.IsTouchpadExpected();
    }
}
