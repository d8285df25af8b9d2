/*
 * Numbers every remappable controller input, from plain buttons and paddles through stick,
 * trigger, mouse, gyro, touchpad and trackpad zones and directions, and stores each input in JSON
 * by member name. Values up to 51 are written out. Every member after BTN_LEFT_TRIGGER counts up
 * by one in declaration order, ending at BTN_LAST_ITEM, while BTN_EMPTY and BTN_NOT_SELECTED sit
 * apart at 2000 and 2001. A rename breaks saved JSON, and an insertion shifts the numbers of all
 * later inputs.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

#pragma warning disable CA1028, CA1008, CS0075, CS8981, IDE1006

namespace reWASDCommon.Infrastructure.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum GamepadButton
    {
        /// <summary>
        /// BTN_CONNECT is 0, so it is the default value of an unset field.
        /// </summary>
        BTN_CONNECT = 0,
        BUTTON_1 = 1,
        BUTTON_2 = 2,
        BUTTON_3 = 3,
        BUTTON_4 = 4,
        BUTTON_5 = 5,
        BUTTON_6 = 6,
        BUTTON_7 = 7,
        BUTTON_8 = 8,
        BUTTON_9 = 9,
        BUTTON_10 = 10,
        BUTTON_11 = 11,
        BUTTON_12 = 12,
        BUTTON_13 = 13,
        BUTTON_14 = 14,
        BUTTON_15 = 15,
        BUTTON_16 = 16,
        BUTTON_17 = 17,
        BUTTON_18 = 18,
        BUTTON_19 = 19,
        BUTTON_20 = 20,
        BUTTON_21 = 21,
        BUTTON_22 = 22,
        BUTTON_23 = 23,
        BUTTON_24 = 24,
        BUTTON_25 = 25,
        BUTTON_26 = 26,
        BUTTON_27 = 27,

        /// <summary>
        /// No member takes 28: the numbered buttons stop at 27 and the paddles start at 29.
        /// </summary>
        BTN_LEFT_UPPER_PADDLE = 29,
        BTN_RIGHT_UPPER_PADDLE = 30,
        BTN_LEFT_LOWER_PADDLE = 31,
        BTN_RIGHT_LOWER_PADDLE = 32,

        /// <summary>
        /// Explicit values from here to 51 give each control its own block: d-pad 33 to 36, left
        /// stick 37 to 43, right stick 44 to 50.
        /// </summary>
        BTN_DPAD_UP = 33,
        BTN_DPAD_DOWN = 34,
        BTN_DPAD_LEFT = 35,
        BTN_DPAD_RIGHT = 36,

        BTN_LEFT_THUMBSTICK_LOW = 37,
        BTN_LEFT_THUMBSTICK_MED = 38,
        BTN_LEFT_THUMBSTICK_HIGH = 39,
        BTN_LEFT_THUMBSTICK_UP = 40,
        BTN_LEFT_THUMBSTICK_DOWN = 41,
        BTN_LEFT_THUMBSTICK_LEFT = 42,
        BTN_LEFT_THUMBSTICK_RIGHT = 43,    

        BTN_RIGHT_THUMBSTICK_LOW = 44,
        BTN_RIGHT_THUMBSTICK_MED = 45,
        BTN_RIGHT_THUMBSTICK_HIGH = 46,
        BTN_RIGHT_THUMBSTICK_UP = 47,
        BTN_RIGHT_THUMBSTICK_DOWN = 48,
        BTN_RIGHT_THUMBSTICK_LEFT = 49,
        BTN_RIGHT_THUMBSTICK_RIGHT = 50,

        /// <summary>
        /// This is the last explicit value, and each member after it is 51 plus its distance from
        /// here, so BTN_LEFT_TRIGGER_LOW is 52 and BTN_RIGHT_TRIGGER is 55.
        /// </summary>
        BTN_LEFT_TRIGGER = 51,
        BTN_LEFT_TRIGGER_LOW,
        BTN_LEFT_TRIGGER_MED,
        BTN_LEFT_TRIGGER_HIGH,

        BTN_RIGHT_TRIGGER,
        BTN_RIGHT_TRIGGER_LOW,
        BTN_RIGHT_TRIGGER_MED,
        BTN_RIGHT_TRIGGER_HIGH,

        BTN_LEFT_TRIGGER_ANALOG,
        BTN_RIGHT_TRIGGER_ANALOG,

        BTN_MOUSE_LOW,
        BTN_MOUSE_MED,
        BTN_MOUSE_HIGH,
        BTN_MOUSE_UP,
        BTN_MOUSE_DOWN,
        BTN_MOUSE_LEFT,
        BTN_MOUSE_RIGHT,

        BTN_GYRO_TILT_UP,
        BTN_GYRO_TILT_DOWN,
        BTN_GYRO_TILT_LEFT,
        BTN_GYRO_TILT_RIGHT,

        BTN_GYRO_TILT_LEAN_LEFT,
        BTN_GYRO_TILT_LEAN_RIGHT,

        BTN_GYRO_TILT_LOW,
        BTN_GYRO_TILT_MED,
        BTN_GYRO_TILT_HIGH,

        BTN_TOUCHPAD_TAP_LEFT,
        BTN_TOUCHPAD_TAP_RIGHT,
        BTN_TOUCHPAD_TAP_CENTER,
        BTN_TOUCHPAD_MULTI_TAP,
        BTN_TOUCHPAD_ZOOM_IN,
        BTN_TOUCHPAD_ZOOM_OUT,

        BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP,
        BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN,
        BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT,
        BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT,

        BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP,
        BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN,
        BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT,
        BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT,
        

        /// <summary>
        /// Trackpad 1 takes 91 to 98 for its eight directions and 99 for its click, so trackpad 2
        /// starts at 100.
        /// </summary>
        BTN_TRACKPAD_1_UP,
        BTN_TRACKPAD_1_DOWN,
        BTN_TRACKPAD_1_LEFT,
        BTN_TRACKPAD_1_RIGHT,

        BTN_TRACKPAD_1_UP_LEFT,
        BTN_TRACKPAD_1_UP_RIGHT,
        BTN_TRACKPAD_1_DOWN_LEFT,
        BTN_TRACKPAD_1_DOWN_RIGHT,

        BTN_TRACKPAD_1_CLICK,
        BTN_TRACKPAD_2_UP,
        BTN_TRACKPAD_2_DOWN,
        BTN_TRACKPAD_2_LEFT,
        BTN_TRACKPAD_2_RIGHT,

        BTN_TRACKPAD_2_UP_LEFT,
        BTN_TRACKPAD_2_UP_RIGHT,
        BTN_TRACKPAD_2_DOWN_LEFT,
        BTN_TRACKPAD_2_DOWN_RIGHT,
        BTN_TRACKPAD_2_CLICK,

        /// <summary>
        /// Each stick gets twelve zone-and-direction members, four directions for each of the LOW,
        /// MED and HIGH levels, so the left stick spans 109 to 120 and the right stick 121 to 132.
        /// </summary>
        BTN_LEFT_THUMBSTICK_LOW_UP,
        BTN_LEFT_THUMBSTICK_LOW_DOWN,
        BTN_LEFT_THUMBSTICK_LOW_LEFT,
        BTN_LEFT_THUMBSTICK_LOW_RIGHT,

        BTN_LEFT_THUMBSTICK_MED_UP,
        BTN_LEFT_THUMBSTICK_MED_DOWN,
        BTN_LEFT_THUMBSTICK_MED_LEFT,
        BTN_LEFT_THUMBSTICK_MED_RIGHT,

        BTN_LEFT_THUMBSTICK_HIGH_UP,
        BTN_LEFT_THUMBSTICK_HIGH_DOWN,
        BTN_LEFT_THUMBSTICK_HIGH_LEFT,
        BTN_LEFT_THUMBSTICK_HIGH_RIGHT,

        BTN_RIGHT_THUMBSTICK_LOW_UP,
        BTN_RIGHT_THUMBSTICK_LOW_DOWN,
        BTN_RIGHT_THUMBSTICK_LOW_LEFT,
        BTN_RIGHT_THUMBSTICK_LOW_RIGHT,

        BTN_RIGHT_THUMBSTICK_MED_UP,
        BTN_RIGHT_THUMBSTICK_MED_DOWN,
        BTN_RIGHT_THUMBSTICK_MED_LEFT,
        BTN_RIGHT_THUMBSTICK_MED_RIGHT,

        BTN_RIGHT_THUMBSTICK_HIGH_UP,
        BTN_RIGHT_THUMBSTICK_HIGH_DOWN,
        BTN_RIGHT_THUMBSTICK_HIGH_LEFT,
        BTN_RIGHT_THUMBSTICK_HIGH_RIGHT,

        /// <summary>
        /// The same twelve-member pattern repeats for mouse (133 to 144) and for gyro tilt (145 to
        /// 156).
        /// </summary>
        BTN_MOUSE_LOW_UP,
        BTN_MOUSE_LOW_DOWN,
        BTN_MOUSE_LOW_LEFT,
        BTN_MOUSE_LOW_RIGHT,

        BTN_MOUSE_MED_UP,
        BTN_MOUSE_MED_DOWN,
        BTN_MOUSE_MED_LEFT,
        BTN_MOUSE_MED_RIGHT,

        BTN_MOUSE_HIGH_UP,
        BTN_MOUSE_HIGH_DOWN,
        BTN_MOUSE_HIGH_LEFT,
        BTN_MOUSE_HIGH_RIGHT,

        BTN_GYRO_TILT_LOW_UP,
        BTN_GYRO_TILT_LOW_DOWN,
        BTN_GYRO_TILT_LOW_LEFT,
        BTN_GYRO_TILT_LOW_RIGHT,

        BTN_GYRO_TILT_MED_UP,
        BTN_GYRO_TILT_MED_DOWN,
        BTN_GYRO_TILT_MED_LEFT,
        BTN_GYRO_TILT_MED_RIGHT,

        BTN_GYRO_TILT_HIGH_UP,
        BTN_GYRO_TILT_HIGH_DOWN,
        BTN_GYRO_TILT_HIGH_LEFT,
        BTN_GYRO_TILT_HIGH_RIGHT,

        BTN_GYRO_TILT_LEAN_LOW_LEFT,
        BTN_GYRO_TILT_LEAN_LOW_RIGHT,
        BTN_GYRO_TILT_LEAN_MED_LEFT,
        BTN_GYRO_TILT_LEAN_MED_RIGHT,
        BTN_GYRO_TILT_LEAN_HIGH_LEFT,
        BTN_GYRO_TILT_LEAN_HIGH_RIGHT,

        BTN_TRACKPAD_1_TAP,
        BTN_TRACKPAD_2_TAP,

        BTN_VIRTUAL_TOUCHPAD_UP,
        BTN_VIRTUAL_TOUCHPAD_DOWN,
        BTN_VIRTUAL_TOUCHPAD_LEFT,
        BTN_VIRTUAL_TOUCHPAD_RIGHT,

        BTN_LEFT_TRIGGER_FULL_PULL,
        BTN_RIGHT_TRIGGER_FULL_PULL,

        BTN_MOUSE_SCROLL_UP,
        BTN_MOUSE_SCROLL_DOWN,
        BTN_MOUSE_SCROLL_LEFT,
        BTN_MOUSE_SCROLL_RIGHT,

        /// <summary>
        /// Stick diagonals sit here, away from the stick's other directions, so the left stick
        /// diagonals are 175 to 178 rather than next to 37 to 43.
        /// </summary>
        BTN_LEFT_THUMBSTICK_UP_LEFT,
        BTN_LEFT_THUMBSTICK_UP_RIGHT,
        BTN_LEFT_THUMBSTICK_DOWN_LEFT,
        BTN_LEFT_THUMBSTICK_DOWN_RIGHT,

        BTN_RIGHT_THUMBSTICK_UP_LEFT,
        BTN_RIGHT_THUMBSTICK_UP_RIGHT,
        BTN_RIGHT_THUMBSTICK_DOWN_LEFT,
        BTN_RIGHT_THUMBSTICK_DOWN_RIGHT,

        /// <summary>
        /// Each bumper has three levels: the left bumper takes 183 to 185 and the right bumper 186
        /// to 188.
        /// </summary>
        BTN_LEFT_BUMPER_LOW,
        BTN_LEFT_BUMPER_MED,
        BTN_LEFT_BUMPER_HIGH,
        BTN_RIGHT_BUMPER_LOW,
        BTN_RIGHT_BUMPER_MED,
        BTN_RIGHT_BUMPER_HIGH,

        /// <summary>
        /// Face buttons have three levels each, running from BTN_CROSS_LOW at 189 through
        /// BTN_SQUARE_HIGH at 200.
        /// </summary>
        BTN_CROSS_LOW,
        BTN_CROSS_MED,
        BTN_CROSS_HIGH,
        BTN_TRIANGLE_LOW,
        BTN_TRIANGLE_MED,
        BTN_TRIANGLE_HIGH,
        BTN_CIRCLE_LOW,
        BTN_CIRCLE_MED,
        BTN_CIRCLE_HIGH,
        BTN_SQUARE_LOW,
        BTN_SQUARE_MED,
        BTN_SQUARE_HIGH,

        /// <summary>
        /// D-pad levels run three per direction, from 201 to 212, apart from the plain d-pad
        /// members at 33 to 36.
        /// </summary>
        BTN_DPAD_UP_LOW,
        BTN_DPAD_UP_MED,
        BTN_DPAD_UP_HIGH,
        BTN_DPAD_DOWN_LOW,
        BTN_DPAD_DOWN_MED,
        BTN_DPAD_DOWN_HIGH,
        BTN_DPAD_LEFT_LOW,
        BTN_DPAD_LEFT_MED,
        BTN_DPAD_LEFT_HIGH,
        BTN_DPAD_RIGHT_LOW,
        BTN_DPAD_RIGHT_MED,
        BTN_DPAD_RIGHT_HIGH,

        /// <summary>
        /// Thumbstick 3 keeps all 23 of its members together, from 213 to 235, unlike the first two
        /// sticks.
        /// </summary>
        BTN_THUMBSTICK_3_LOW,
        BTN_THUMBSTICK_3_MED,
        BTN_THUMBSTICK_3_HIGH,
        BTN_THUMBSTICK_3_UP,
        BTN_THUMBSTICK_3_DOWN,
        BTN_THUMBSTICK_3_LEFT,
        BTN_THUMBSTICK_3_RIGHT,
        BTN_THUMBSTICK_3_UP_LEFT,
        BTN_THUMBSTICK_3_UP_RIGHT,
        BTN_THUMBSTICK_3_DOWN_LEFT,
        BTN_THUMBSTICK_3_DOWN_RIGHT,
        BTN_THUMBSTICK_3_LOW_UP,
        BTN_THUMBSTICK_3_LOW_DOWN,
        BTN_THUMBSTICK_3_LOW_LEFT,
        BTN_THUMBSTICK_3_LOW_RIGHT,
        BTN_THUMBSTICK_3_MED_UP,
        BTN_THUMBSTICK_3_MED_DOWN,
        BTN_THUMBSTICK_3_MED_LEFT,
        BTN_THUMBSTICK_3_MED_RIGHT,
        BTN_THUMBSTICK_3_HIGH_UP,
        BTN_THUMBSTICK_3_HIGH_DOWN,
        BTN_THUMBSTICK_3_HIGH_LEFT,
        BTN_THUMBSTICK_3_HIGH_RIGHT,

        /// <summary>
        /// Pressure levels for both trackpads take 236 to 241, and the plain pressure members
        /// follow at 242 and 243.
        /// </summary>
        BTN_TRACKPAD_1_PRESSURE_LOW,
        BTN_TRACKPAD_1_PRESSURE_MED,
        BTN_TRACKPAD_1_PRESSURE_HIGH,
        BTN_TRACKPAD_2_PRESSURE_LOW,
        BTN_TRACKPAD_2_PRESSURE_MED,
        BTN_TRACKPAD_2_PRESSURE_HIGH,

        BTN_TRACKPAD_1_PRESSURE,
        BTN_TRACKPAD_2_PRESSURE,

        /// <summary>
        /// These BTN_TILT members are separate from the BTN_GYRO_TILT members at 68 to 71, and take
        /// 244 to 247.
        /// </summary>
        BTN_TILT_UP,
        BTN_TILT_DOWN,
        BTN_TILT_LEFT,
        BTN_TILT_RIGHT,
        
        /// <summary>
        /// Holds 248, one past BTN_TILT_RIGHT; it stays the highest sequential value only while new
        /// inputs are declared before it.
        /// </summary>
        BTN_LAST_ITEM,

        /// <summary>
        /// Set explicitly, far above the sequential run, so adding inputs never changes these two
        /// values.
        /// </summary>
        BTN_EMPTY = 2000,
        BTN_NOT_SELECTED = 2001,
    }
}
