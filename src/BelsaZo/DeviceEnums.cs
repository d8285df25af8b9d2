/*
 * Button, mouse and statistics numbering of the driver. The gamepad button is the bit index of
 * the driver's JALRALIA_GAMEPAD_* button bits (a remap value is that index + 1, see
 * JALRALIA_GAMEPAD_BUTTON_MAPPING_*); the mouse button is the bit index of the JALRALIA_MOUSE_* /
 * JALRALIA_WHEEL_* bits. The device statistics bits are this project's own choice except the
 * keyboard (0x1) and mouse (0x2) bits the profile code sets by number (see README).
 */
namespace BelsaZo
{
    /// <summary>
    /// Each member is the driver's mapping constant minus one, turning a 1-based remap value into a
    /// 0-based bit index into the Buttons bits of the gamepad state. A mapping constant of n gives
    /// bit n - 1, so a button whose constant is 1 is bit 0. Adding a member means taking the
    /// matching mapping constant and subtracting one the same way; using the constant itself would
    /// point one bit too high.
    /// </summary>
    public enum JALRALIA_GAMEPAD_BUTTON
    {
        A_BUTTON = JalraLiaReWASDService.JALRALIA_XBOX_BUTTON_MAPPING_A - 1,
        B_BUTTON = JalraLiaReWASDService.JALRALIA_XBOX_BUTTON_MAPPING_B - 1,
        X_BUTTON = JalraLiaReWASDService.JALRALIA_XBOX_BUTTON_MAPPING_X - 1,
        Y_BUTTON = JalraLiaReWASDService.JALRALIA_XBOX_BUTTON_MAPPING_Y - 1,
        LEFT_THUMB = JalraLiaReWASDService.JALRALIA_XBOX_BUTTON_MAPPING_LS - 1,
        RIGHT_THUMB = JalraLiaReWASDService.JALRALIA_XBOX_BUTTON_MAPPING_RS - 1,
        VIEW_BUTTON = JalraLiaReWASDService.JALRALIA_XBOX_BUTTON_MAPPING_VIEW - 1,
        MENU_BUTTON = JalraLiaReWASDService.JALRALIA_XBOX_BUTTON_MAPPING_MENU - 1,
        LEFT_BUMPER = JalraLiaReWASDService.JALRALIA_XBOX_BUTTON_MAPPING_LTMB - 1,
        RIGHT_BUMPER = JalraLiaReWASDService.JALRALIA_XBOX_BUTTON_MAPPING_RTMB - 1,
        BUTTON_XBOX = JalraLiaReWASDService.JALRALIA_XBOX_BUTTON_MAPPING_GUIDE - 1,
        BUTTON_SHARE = JalraLiaReWASDService.JALRALIA_XBOX_BUTTON_MAPPING_CONNECT - 1,
        /// <summary>
        /// These four slots, the digital triggers and the D-pad take their index from the generic
        /// JALRALIA_GAMEPAD_BUTTON_MAPPING_* constants, not the Xbox ones above.
        /// </summary>
        JalraLiaGamepadButton13 = JalraLiaReWASDService.JALRALIA_GAMEPAD_BUTTON_MAPPING_13 - 1,
        JalraLiaGamepadButton14 = JalraLiaReWASDService.JALRALIA_GAMEPAD_BUTTON_MAPPING_14 - 1,
        JalraLiaGamepadButton15 = JalraLiaReWASDService.JALRALIA_GAMEPAD_BUTTON_MAPPING_15 - 1,
        JalraLiaGamepadButton16 = JalraLiaReWASDService.JALRALIA_GAMEPAD_BUTTON_MAPPING_16 - 1,
        /// <summary>
        /// The digital trigger is a bit among the button bits, apart from the analog LeftTrigger
        /// and RightTrigger fields of the gamepad state.
        /// </summary>
        LEFT_TRIGGER = JalraLiaReWASDService.JALRALIA_GAMEPAD_BUTTON_MAPPING_LT_DIGITAL - 1,
        RIGHT_TRIGGER = JalraLiaReWASDService.JALRALIA_GAMEPAD_BUTTON_MAPPING_RT_DIGITAL - 1,
        DPAD_UP = JalraLiaReWASDService.JALRALIA_GAMEPAD_BUTTON_MAPPING_DPAD_UP - 1,
        DPAD_DOWN = JalraLiaReWASDService.JALRALIA_GAMEPAD_BUTTON_MAPPING_DPAD_DOWN - 1,
        DPAD_LEFT = JalraLiaReWASDService.JALRALIA_GAMEPAD_BUTTON_MAPPING_DPAD_LEFT - 1,
        DPAD_RIGHT = JalraLiaReWASDService.JALRALIA_GAMEPAD_BUTTON_MAPPING_DPAD_RIGHT - 1
    }

    /// <summary>
    /// Byte-sized because every value, 0 to 12, fits in one byte.
    /// </summary>
    public enum JALRALIA_MOUSE_BUTTON : byte
    {
        /// <summary>
        /// Indexes 0 to 4 are the physical buttons; index n matches the
        /// REWASD_CONTROLLER_STATE_Mouse.Buttons bit for button n + 1, so JalraLiaMouseButton3 = 2
        /// is bit 2.
        /// </summary>
        JalraLiaMouseButton1 = 0,
        JalraLiaMouseButton2 = 1,
        JalraLiaMouseButton3 = 2,
        JalraLiaMouseButton4 = 3,
        JalraLiaMouseButton5 = 4,
        /// <summary>
        /// Indexes from 5 on name movement directions on each axis, then wheel directions, not
        /// physical buttons.
        /// </summary>
        JalraLiaMouseXLeft = 5,
        JalraLiaMouseXRight = 6,
        JalraLiaMouseYUp = 7,
        JalraLiaMouseYDown = 8,
        JalraLiaMouseWheelLeft = 9,
        JalraLiaMouseWheelRight = 10,
        JalraLiaMouseWheelUp = 11,
        JalraLiaMouseWheelDown = 12
    }

    /// <summary>
    /// REWASD_CONTROLLER_PROFILE.DeviceStatFlags: one bit per device family in the profile.
    /// reWASDProtocol.Infrastructure.Enums.StatsTypes uses the same bits.
    /// </summary>
    [System.Flags]
    public enum JalraLiaDeviceStatFlags : ulong
    {
        /// <summary>
        /// A profile holding several device families sets one bit for each; a keyboard together
        /// with a DS4 pad gives 0x1 | 0x40 = 0x41.
        /// </summary>
        JALRALIA_DEVICE_STAT_FLAG_KEYBOARD = 1ul << 0,
        JALRALIA_DEVICE_STAT_FLAG_MOUSE = 1ul << 1,
        JALRALIA_DEVICE_STAT_FLAG_XBOX360_CONTROLLER = 1ul << 2,
        JALRALIA_DEVICE_STAT_FLAG_XBOX_ONE_CONTROLLER = 1ul << 3,
        JALRALIA_DEVICE_STAT_FLAG_XBOX_ELITE_CONTROLLER = 1ul << 4,
        JALRALIA_DEVICE_STAT_FLAG_DS3_CONTROLLER = 1ul << 5,
        JALRALIA_DEVICE_STAT_FLAG_DS4_CONTROLLER = 1ul << 6,
        JALRALIA_DEVICE_STAT_FLAG_DS5_CONTROLLER = 1ul << 7,
        JALRALIA_DEVICE_STAT_FLAG_NAV_CONTROLLER = 1ul << 8,
        JALRALIA_DEVICE_STAT_FLAG_SWITCH_PRO_CONTROLLER = 1ul << 9,
        JALRALIA_DEVICE_STAT_FLAG_JOYCON_CONTROLLER = 1ul << 10,
        JALRALIA_DEVICE_STAT_FLAG_NSO_CONTROLLER = 1ul << 11,
        JALRALIA_DEVICE_STAT_FLAG_SNES_CONTROLLER = 1ul << 12,
        JALRALIA_DEVICE_STAT_FLAG_GAMECUBE_CONTROLLER = 1ul << 13,
        JALRALIA_DEVICE_STAT_FLAG_WII_CONTROLLER = 1ul << 14,
        JALRALIA_DEVICE_STAT_FLAG_STEAM_CONTROLLER = 1ul << 15,
        JALRALIA_DEVICE_STAT_FLAG_STADIA_CONTROLLER = 1ul << 16,
        JALRALIA_DEVICE_STAT_FLAG_NVIDIA_SHIELD_CONTROLLER = 1ul << 17,
        JALRALIA_DEVICE_STAT_FLAG_LOGITECH_CONTROLLER = 1ul << 18,
        JALRALIA_DEVICE_STAT_FLAG_DUAL_ANALOG_CONTROLLER = 1ul << 19,
        JALRALIA_DEVICE_STAT_FLAG_GAMESIR_CONTROLLER = 1ul << 20,
        JALRALIA_DEVICE_STAT_FLAG_HORI_CONTROLLER = 1ul << 21,
        JALRALIA_DEVICE_STAT_FLAG_FLYDIGI_CONTROLLER = 1ul << 22,
        JALRALIA_DEVICE_STAT_FLAG_AZERON_CONTROLLER = 1ul << 23,
        JALRALIA_DEVICE_STAT_FLAG_WOLVERINE2_CONTROLLER = 1ul << 24,
        JALRALIA_DEVICE_STAT_FLAG_ANDROID_CONTROLLER = 1ul << 25,
        JALRALIA_DEVICE_STAT_FLAG_GENERIC_CONTROLLER = 1ul << 26,
        /// <summary>
        /// Bit 27 is the highest, so all flags together are 0xFFFFFFF and fit in the low 32 bits of
        /// the ulong.
        /// </summary>
        JALRALIA_DEVICE_STAT_FLAG_ENGINE_CONTROLLER = 1ul << 27
    }
}

namespace BelsaZo.Enums
{
    /// <summary>REWASD_CONTROLLER_PROFILE.VirtualType of the emulated Xbox One pad.</summary>
    public enum VirtualTypeEnum : uint
    {
        /// <summary>
        /// The value is the service type code itself, not an index, so it goes straight into
        /// REWASD_CONTROLLER_PROFILE.VirtualType.
        /// </summary>
        XBOXONE = JalraLiaReWASDService.REWASD_CONTROLLER_TYPE_XBOX_ONE
    }
}
