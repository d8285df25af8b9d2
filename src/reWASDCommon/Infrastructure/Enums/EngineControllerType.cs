/*
 * Controller kinds, from Gamepad (0) to MouseTouchpad, then the HID and combined controllers
 * that the engine service codes stand for; stored in JSON by member name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EngineControllerType
    {
        Gamepad,
        Touchpad,
        ControlPad,
        Keyboard,
        Mouse,
        MouseTouchpad,
        HIDController,
        CombinedController
    }
}
