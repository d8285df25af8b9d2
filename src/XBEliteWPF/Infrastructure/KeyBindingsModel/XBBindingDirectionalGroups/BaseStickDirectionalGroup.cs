using Newtonsoft.Json;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups
{
    /// <summary>
    /// The directional group of a thumbstick. Besides the analog settings it knows the stick's
    /// hardware changes: axes remapped, inverted or unmapped, a hardware deadzone, a curve.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class BaseStickDirectionalGroup : BaseDirectionalAnalogGroup
    {
        protected BaseStickDirectionalGroup(BaseXBBindingCollection baseHostCollection) : base(baseHostCollection)
        {
        }

        /// <summary>
        /// True when the stick is changed at hardware level: a direction remapped or unmapped, a
        /// hardware deadzone or a curve other than the default.
        /// </summary>
        public bool IsHardwareChangesPresent => IsAnyDirectionRemapedOrUnmapped || IsHardwareDeadzone || !IsSensitivityDefault();

        /// <summary>
        /// With invert, remaps left and right onto each other; otherwise, with revert, gives both
        /// back their own direction.
        /// </summary>
        public void InvertStickX(bool revert, bool invert)
        {
            RemapAxis(LeftDirection, RightDirection, revert, invert);
        }

        /// <summary>
        /// Same as InvertStickX for up and down.
        /// </summary>
        public void InvertStickY(bool revert, bool invert)
        {
            RemapAxis(UpDirection, DownDirection, revert, invert);
        }

        private void RemapAxis(GamepadButton first, GamepadButton second, bool revert, bool invert)
        {
            if (invert)
            {
                HostCollection[first].RemapedTo = GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(second);
                HostCollection[second].RemapedTo = GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(first);
            }
            else if (revert)
            {
                HostCollection[first].RemapedTo = GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(first);
                HostCollection[second].RemapedTo = GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(second);
            }
        }

        /// <summary>
        /// A curve that starts above zero output makes up for a deadzone of the game: the stick
        /// leaves the centre at that output at once.
        /// </summary>
        public bool IsGameDeadzonePresent()
        {
            return GetGameDeadzoneFromSensitivity() > 0;
        }

        /// <summary>
        /// The output the curve starts at: the first point's value when the first point is at
        /// the centre, else 0.
        /// </summary>
        public int GetGameDeadzoneFromSensitivity()
        {
            if (Sensitivity == null || Sensitivity.HorizontalPoint[0].TravelDistance != 0)
            {
                return 0;
            }

            return Sensitivity.HorizontalPoint[0].NewValue;
        }

        /// <summary>
        /// True when every direction keeps the hardware direction of the given stick, so the
        /// stick is not remapped. A direction the layer has no binding for counts as kept.
        /// </summary>
        public bool IsStickDirectionDefaultHwRemap(Stick stick)
        {
            GamepadButton[] stickDirections = GetStickDirections(stick);
            if (stickDirections == null)
            {
                return false;
            }

            GamepadButton[] directions = { LeftDirection, UpDirection, RightDirection, DownDirection };
            for (int i = 0; i < directions.Length; i++)
            {
                GamepadButtonDescription remapedTo = FindBinding(directions[i])?.RemapedTo;
                if (remapedTo != null && remapedTo.Button != stickDirections[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Left, up, right and down of a stick; null for other controls.
        /// </summary>
        private static GamepadButton[] GetStickDirections(Stick stick)
        {
            switch (stick)
            {
                case Stick.Left:
                    return new[] { GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, GamepadButton.BTN_LEFT_THUMBSTICK_UP, GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, GamepadButton.BTN_LEFT_THUMBSTICK_DOWN };
                case Stick.Right:
                    return new[] { GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, GamepadButton.BTN_RIGHT_THUMBSTICK_UP, GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN };
                case Stick.Additional:
                    return new[] { GamepadButton.BTN_THUMBSTICK_3_LEFT, GamepadButton.BTN_THUMBSTICK_3_UP, GamepadButton.BTN_THUMBSTICK_3_RIGHT, GamepadButton.BTN_THUMBSTICK_3_DOWN };
                default:
                    return null;
            }
        }
    }
}
