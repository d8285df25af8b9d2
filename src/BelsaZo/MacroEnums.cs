/*
 * Values the macro compiler writes into the byte streams of a profile's macro table, and the
 * small selectors that go with them. The macro table is read by the driver, which is not part of
 * this project: only the opcodes the names state (command_x36 ... command_x96) are fixed by the
 * code, every other number here is this project's own choice (see README), one distinct byte per
 * opcode and none below 0x10, where reWASDCommon.Utils.Command has its opcodes.
 */
namespace BelsaZo
{
    public enum REWASD_MACRO_COMMAND : byte
    {
        ReleaseVirtualButtonCommand = 0x10,
        TrackPad1ToSpring = 0x11,
        TrackPad2ToSpring = 0x12,
        command_if_press = 0x13,
        command_start_final_block = 0x14,
        delay = 0x15,
        exit_command = 0x16,
        exit_macro = 0x17,
        m_button = 0x18,
        m_get_input_touchpad = 0x19,
        m_get_left_finger = 0x1A,
        m_get_left_stick = 0x1B,
        m_get_left_stick_end = 0x1C,
        m_get_left_stick_x = 0x1D,
        m_get_left_stick_y = 0x1E,
        m_get_right_finger = 0x1F,
        m_get_right_stick = 0x20,
        m_get_right_stick_end = 0x21,
        m_get_right_stick_x = 0x22,
        m_get_right_stick_y = 0x23,
        m_get_trigger = 0x24,
        m_get_trigger_left = 0x25,
        m_get_trigger_right = 0x26,
        m_ret = 0x27,
        m_rumble = 0x28,
        m_set_input_touchpad_x = 0x29,
        m_set_input_touchpad_x2 = 0x2A,
        m_set_input_touchpad_y = 0x2B,
        m_set_input_touchpad_y2 = 0x2C,
        m_set_left_stick = 0x2D,
        m_set_right_stick = 0x2E,
        m_set_virtual_left_microsecond_motor = 0x2F,
        m_set_virtual_left_motor = 0x30,
        m_set_virtual_left_stick_x = 0x31,
        m_set_virtual_left_stick_y = 0x32,
        m_set_virtual_left_trigger_motor = 0x33,
        m_set_virtual_right_microsecond_motor = 0x34,
        m_set_virtual_right_motor = 0x35,
        command_x36 = 0x36,
        command_x37 = 0x37,
        command_x38 = 0x38,
        command_x39 = 0x39,
        m_set_virtual_right_stick_x = 0x3A,
        m_set_virtual_right_stick_y = 0x3B,
        m_set_virtual_right_trigger_motor = 0x3C,
        m_set_xb360_left_motor = 0x3D,
        m_set_xb360_left_motor_0 = 0x3E,
        m_set_xb360_left_trigger_motor = 0x3F,
        m_set_xb360_left_trigger_motor_0 = 0x40,
        m_set_xb360_right_motor = 0x41,
        m_set_xb360_right_motor_0 = 0x42,
        m_set_xb360_right_trigger_motor = 0x43,
        m_set_xb360_right_trigger_motor_0 = 0x44,
        m_virtual_left_stick_x_abs = 0x45,
        m_virtual_left_stick_y_abs = 0x46,
        m_virtual_right_stick_x_abs = 0x47,
        m_virtual_right_stick_y_abs = 0x48,
        m_virtual_trigger_abs = 0x49,
        m_virtual_trigger_lt_abs = 0x4A,
        m_virtual_trigger_rt_abs = 0x4B,
        s_add_int = 0x4C,
        s_add_u32 = 0x4D,
        s_if_int_less = 0x4E,
        s_if_int_not_eq = 0x4F,
        s_if_js_button_released = 0x50,
        s_if_u32_greater_or_eq = 0x51,
        s_if_u32_less_or_eq = 0x52,
        s_mov = 0x53,
        s_mov_u32 = 0x54,
        s_nop = 0x55,
        s_sub_u32 = 0x56,
        var_set_to_value = 0x57,
        command_x5A = 0x5A,
        command_x5B = 0x5B,
        command_x96 = 0x96
    }

    /// <summary>Stick index operand of a stick macro step.</summary>
    public enum REWASD_GAMEPAD_STICK : byte
    {
        JALRALIA_GAMEPAD_LEFT_STICK = 0,
        JALRALIA_GAMEPAD_RIGHT_STICK = 1
    }

    /// <summary>Response curve of a stick-to-mouse macro step.</summary>
    public enum REWASD_CURVE_TYPE : byte
    {
        XBEliteCurveLinear = 0,
        XBEliteCurveParabolic = 1
    }

    /// <summary>Motor index operand of a rumble step; ALL drives every motor.</summary>
    public enum REWASD_VIB_DEVICE_INDEX : byte
    {
        ALL = 0xFF
    }

    /// <summary>
    /// Feature bits a button macro or profile uses, for licence checks and statistics: bit n is
    /// TelmeNex.REWASD_STATS_FEATURE_FLAG n (the names the statistics print); BASIC, no bit, is a
    /// plain remap.
    /// </summary>
    [System.Flags]
    public enum REWASD_MACRO_FEATURE_FLAG : uint
    {
        REWASD_FEATURE_FLAG_BASIC = 0,
        REWASD_FEATURE_FLAG_VIRTUAL_GAMEPAD = 1u << 0,
        REWASD_FEATURE_FLAG_VIRTUAL_BT_GAMEPAD = 1u << 1,
        REWASD_FEATURE_FLAG_ADVANCED = 1u << 2,
        REWASD_FEATURE_FLAG_COMBINATION = 1u << 3,
        REWASD_FEATURE_FLAG_RAPID_FIRE = 1u << 4,
        REWASD_FEATURE_FLAG_CLASSIC_MAPPING = 1u << 5,
        REWASD_FEATURE_FLAG_SLOTS = 1u << 6,
        REWASD_FEATURE_FLAG_ALLOW_CONTROLLER_MOBILE = 1u << 7
    }
}
