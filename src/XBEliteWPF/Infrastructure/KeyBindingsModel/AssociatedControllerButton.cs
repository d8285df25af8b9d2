using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel
{
    /// <summary>
    /// A physical control a binding, shift or macro belongs to: either a gamepad button or a
    /// keyboard/mouse key scan code, never both. Setting one side clears the other.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AssociatedControllerButton
    {
        private GamepadButton _gamepadButton = GamepadButton.BTN_EMPTY;
        private KeyScanCodeV2 _keyScanCode;

        [JsonProperty("GamepadButton")]
        [JsonConverter(typeof(StringEnumConverter))]
        public GamepadButton GamepadButton
        {
            get => _gamepadButton;
            set
            {
                _gamepadButton = value;
                if (value != GamepadButton.BTN_EMPTY)
                {
                    _keyScanCode = null;
                }
            }
        }

        /// <summary>
        /// The table description of GamepadButton; assigning one sets GamepadButton from it.
        /// </summary>
        public GamepadButtonDescription GamepadButtonDescription
        {
            get => GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(GamepadButton);
            set => GamepadButton = value?.Button ?? GamepadButton.BTN_EMPTY;
        }

        [JsonProperty("KeyScanCode")]
        public KeyScanCodeV2 KeyScanCode
        {
            get => _keyScanCode;
            set
            {
                _keyScanCode = value;
                if (value != null && !value.IsNotMapped)
                {
                    _gamepadButton = GamepadButton.BTN_EMPTY;
                }
            }
        }

        public bool IsGamepad => _gamepadButton.IsRealButton();

        /// <summary>
        /// NoMap counts as no key.
        /// </summary>
        public bool IsKeyScanCode => _keyScanCode != null && !_keyScanCode.IsNotMapped;

        public bool IsSet => IsGamepad || IsKeyScanCode;

        /// <summary>
        /// Gamepad-side buttons that are fed by the mouse: its directions, zones and scroll.
        /// </summary>
        public bool IsMouseButton => IsGamepad && (_gamepadButton.IsMouseStick() || _gamepadButton.IsMouseScroll());

        public AssociatedControllerButton()
        {
        }

        /// <summary>
        /// The id a config file stores for this control: the GamepadButton number for a gamepad
        /// button, the scan code table index for a key, 0 when nothing is set.
        /// </summary>
        public long GetButtonId()
        {
            if (IsGamepad)
            {
                return (long)_gamepadButton;
            }

            if (IsKeyScanCode)
            {
                return KeyScanCodeV2.GetIndex(_keyScanCode);
            }

            return 0;
        }

        /// <summary>
        /// Clears both sides. With notSelected the gamepad side becomes BTN_NOT_SELECTED instead of
        /// BTN_EMPTY, which still counts as not set.
        /// </summary>
        public void SetDefaultButtons(bool notSelected)
        {
            _keyScanCode = null;
            _gamepadButton = notSelected ? GamepadButton.BTN_NOT_SELECTED : GamepadButton.BTN_EMPTY;
        }
    }
}
