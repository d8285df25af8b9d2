/*
 * Names for localized string ids, cast to int and passed to DTLocalization.GetString. Each value
 * is the id the other copy of the same controller map passes as a number.
 */
namespace reWASDCommon.Localization
{
    public enum TextIDs
    {
        STR_DPAD_UP = 11047,
        STR_DPAD_DOWN = 11048,
        STR_DPAD_LEFT = 11049,
        STR_DPAD_RIGHT = 11050,
        STR_RAWINPUT_BUTTON_BACK = 11675,
        STR_RAWINPUT_BUTTON_KMINUS = 11678,
        STR_RAWINPUT_BUTTON_START = 11681,
        STR_RAWINPUT_BUTTON_KPLUS = 11682,
        STR_LEFT_THUMB = 11683,
        STR_RAWINPUT_BUTTON_CAPTURE = 11684,
        STR_RAWINPUT_LOW_ZONE = 11697,
        STR_RAWINPUT_LOW_ZONE_RT = 11699,
        STR_RAWINPUT_MED_ZONE = 11704,
        STR_RAWINPUT_MED_ZONE_RT = 11706,
        STR_RAWINPUT_HIGH_ZONE = 11711,
        STR_RAWINPUT_HIGH_ZONE_RT = 11713,
        BUTTON_LB = 11816,
        BUTTON_LT = 11817,
        BUTTON_RB = 11818,
        BUTTON_RT = 11819,
        STR_LEFT_THUMB_TAP = 12375
    }
}
