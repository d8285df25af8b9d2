/*
 * Defines, as compile-time constants in one static class, the numbers and strings the client and
 * the mapping service have to agree on. These cover version numbers, service and pipe names,
 * registry key and value names, command codes, controller and device type codes, and the bit flags
 * and limits used in profiles, controller options and status reports. The class runs no logic. The
 * only derived values are a few constants computed from others, such as the profile and macro
 * limits, the virtual controller bit and the combined mouse and wheel direction masks. Because
 * const values are copied into every assembly that compiles against them, changing one means
 * rebuilding each consumer. Such a value also only has meaning if the other side uses the same
 * number. The device interface and model GUIDs are the only non-constant members.
 */
using System;

namespace BelsaZo
{
    /// <summary>
    /// A static class cannot be instantiated, so every member is reached as
    /// JalraLiaReWASDService.Name, and all value families share one flat namespace told apart only
    /// by their prefixes. Three integer widths are mixed on purpose of range: int for small
    /// enumerations and counts, uint for flag words and for type codes that need bit 31, and ulong
    /// for button bit sets that reach above bit 31. A caller combining members has to keep the
    /// widths in mind, because a non-negative int constant converts implicitly to uint or ulong but
    /// a uint at or above 0x80000000 does not fit an int.
    /// </summary>
    public static class JalraLiaReWASDService
    {
        /**
	*\brief reWASD Service Major Version Number.
	*/
        public const int REWASD_SERVICE_MAJOR_VERSION = 5;

        /**
         *\brief reWASD Service Minor Version Number.
         */
        public const int REWASD_SERVICE_MINOR_VERSION = 36;

        /**
         *\brief reWASD Service Version String.
         */
        public const string REWASD_SERVICE_VERSION_STR = "5.36.0.0";

        /**
         *\brief reWASD Driver Major Version Number.
         */
        public const int REWASD_DRIVER_MAJOR_VERSION = 3;

        /**
         *\brief reWASD Driver Minor Version Number.
         */
        public const int REWASD_DRIVER_MINOR_VERSION = 33;

        /**
         *\brief reWASD Driver Version String.
         */
        public const string REWASD_DRIVER_VERSION_STR = "3.33.0.0";

        /**
         *\brief reWASD Service Product Name.
         */
        public const string REWASD_SERVICE_PRODUCT_NAME = "reWASD";

        /**
         *\brief reWASD Service Company Name.
         */
        public const string REWASD_SERVICE_COMPANY_NAME = "JalraLia Ltd";

        /**
         *\brief reWASD Service Copyright Years.
         */
        public const string REWASD_SERVICE_COPYRIGHT_YEARS = "2016-2024";

        /**
         *\brief reWASD Service Name.
         */
        public const string REWASD_SERVICE_NAME = "reWASDService";

        /**
         *\brief reWASD Service Display Name.
         */
        public const string REWASD_SERVICE_DISPLAY_NAME = "Game Controller Mapping Service";

        /**
         *\brief reWASD Service Description.
         */
        public const string REWASD_SERVICE_DESCRIPTION = "Used to map buttons on game controller to keyboard and mouse events";

        /**
         *\brief reWASD service named pipe.
         */
        public const string REWASD_PIPE_NAME = "\\\\.\\pipe\\reWASDService";

        /**
         *\brief reWASD service installation command line parameter.
         */
        public const string REWASD_SERVICE_INSTALL_CMD_PARAM = "-install";

        /**
         *\brief reWASD driver installation command line parameter.
         */
        public const string REWASD_SERVICE_DRIVER_INSTALL_CMD_PARAM = "-drvinstall";

        /**
         *\brief reWASD service uninstallation command line parameter.
        */
        public const string REWASD_SERVICE_UNINSTALL_CMD_PARAM = "-uninstall";

        /**
         *\brief reWASD driver uninstallation command line parameter.
         */
        public const string REWASD_SERVICE_DRIVER_UNINSTALL_CMD_PARAM = "-drvuninstall";

        /**
         *\brief reWASD driver check command line parameter.
         */
        public const string REWASD_SERVICE_DRIVER_CHECK_CMD_PARAM = "-drvcheck";

        /**
         *\brief reWASD service trace logging provider GUID.
         */
        public const string REWASD_SERVICE_LOG_GUID = "{0CEA7670-4CD6-45B1-9133-71A9DC48464E}";

        /**
         *\brief reWASD service logman control object name.
         */
        public const string REWASD_SERVICE_LOGMAN_NAME = "REWASD_service";

        /**
         *\brief reWASD driver trace logging provider GUID.
         */
        public const string REWASD_DRIVER_LOG_GUID = "{CC6AEC39-B441-4BC8-A92D-2EC99B921C82}";

        /**
         *\brief reWASD driver logman control object name.
         */
        public const string REWASD_DRIVER_LOGMAN_NAME = "REWASD_driver";

        /**
         *\brief reWASD registry key. Used to store reWASD options.
         */
        public const string REWASD_OPTIONS_KEY = "SOFTWARE\\JalraLia\\reWASD\\Options";

        /**
         *\brief reWASD registry key. Used to store reWASD calibration options.
         */
        public const string REWASD_CALIBRATION_KEY = "SOFTWARE\\JalraLia\\reWASD\\Calibration";

        /**
         *\brief reWASD registry key. Used to store controller personalization options.
         */
        public const string REWASD_NINTENDO_SUBKEY = "Nintendo";

        /**
         *\brief reWASD registry key. Used to store controller personalization options.
         */
        public const string REWASD_LOGITECH_SUBKEY = "Logitech";

        /**
         *\brief reWASD registry value. Switch Xbox controller to PC mode and back.
         */
        public const string REWASD_SWITCH_XBOX_TO_PC_VALUE = "SwitchXboxWheelToPC";

        /**
         *\brief reWASD registry value. Switch PS4 controller to PC mode and back.
         */
        public const string REWASD_SWITCH_PS4_TO_PC_VALUE = "SwitchPS4WheelToPC";

        /**
         *\brief reWASD registry value. Switch compatible controller to native mode and back.
         */
        public const string REWASD_SWITCH_COMPAT_TO_NATIVE_VALUE = "SwitchCompatWheelToNative";

        /**
         *\brief reWASD registry value. Enables virtual input device
         */
        public const string REWASD_VIRTUAL_INPUT_DEVICE_VALUE = "VirtualInputDeviceEnabled";

        /**
         *\brief reWASD registry value. Enables virtual USB hub
         */
        public const string REWASD_VIRTUAL_USB_HUB_VALUE = "VirtualUsbHubEnabled";

        /**
         *\brief reWASD registry value. Enables Apple Magic Trackpad 2
         */
        public const string REWASD_APPLE_MAGIC_TRACKPAD2_VALUE = "AppleMagicTrackpad2Enabled";

        /// <summary>
        /// Registry value name, defined next to the other option value names in this class; only
        /// the name string is fixed here, so the type of data stored under it is decided by the
        /// code that reads or writes it.
        /// </summary>
        public const string REWASD_IGNORED_VALUE = "IgnoredByreWASD";
        /// <summary>
        /// Registry value name; like the other value names it is a plain string without a key path,
        /// so it has to be paired with a key such as REWASD_OPTIONS_KEY when opened.
        /// </summary>
        public const string REWASD_DISABLE_ON_CAD_VALUE = "DisableProfilesOnCAD";

        /// <summary>
        /// Full key path under SOFTWARE, written like REWASD_OPTIONS_KEY and REWASD_CALIBRATION_KEY
        /// with doubled backslashes that become single separators in the actual string; it names no
        /// hive, so the code that opens it chooses between machine and user registry roots.
        /// </summary>
        public const string REWASD_BLUETOOTH_DATABASE_KEY = "SOFTWARE\\JalraLia\\reWASD\\Bluetooth";

        /**
         *\brief Disables all handle access to process using Windows 10.0 notifications.
         */
        public const uint REWASD_MITIGATION_HANDLE_RESTRICTION = 0x00000001;

        /**
         *\brief Disables dynamic code using Microsoft Windows 10.0.
         */
        public const uint REWASD_MITIGATION_DYNAMIC_CODE = 0x00000002;

        /**
         *\brief Disables the legacy appinit_dlls extensibility mechanism using Microsoft Windows 10.0.
         */
        public const uint REWASD_MITIGATION_APPINIT_DLLS = 0x00000004;

        /**
         *\brief Allows only images signed by the Microsoft Windows 10.0.
         */
        public const uint REWASD_MITIGATION_MICROSOFT_SIGNED = 0x00000008;

        /**
         *\brief Disables remote image loads using Microsoft Windows 10.0.
         */
        public const uint REWASD_MITIGATION_IMAGE_LOAD = 0x00000010;

        /**
         *\brief Get reWASD service version.
         */
        public const int REWASD_COMMAND_GET_VERSION = 0;

        /**
         *\brief Get profile list.
         */
        public const int REWASD_COMMAND_GET_PROFILE_INFO = 1;

        /**
         *\brief Get profile.
         */
        public const int REWASD_COMMAND_GET_PROFILE = 2;

        /**
         *\brief Add profile.
         */
        public const int REWASD_COMMAND_ADD_PROFILE = 3;

        /**
         *\brief Delete profiles.
         */
        public const int REWASD_COMMAND_DEL_PROFILES = 4;

        /**
         *\brief Get profile state.
         */
        public const int REWASD_COMMAND_GET_PROFILE_STATE = 5;

        /**
         *\brief Set profile state.
         */
        public const int REWASD_COMMAND_SET_PROFILE_STATE = 6;

        /**
         *\brief Get controller list.
         */
        public const int REWASD_COMMAND_GET_CONTROLLER_LIST = 7;

        /**
         *\brief Get controller state.
         */
        public const int REWASD_COMMAND_GET_CONTROLLER_STATE = 8;

        /**
         *\brief Set controller state.
         */
        public const int REWASD_COMMAND_SET_CONTROLLER_STATE = 9;

        /**
         *\brief Set controller options.
         */
        public const int REWASD_COMMAND_SET_CONTROLLER_OPTIONS = 10;

        /**
        *\brief Set controller vibration.
        */
        public const int REWASD_COMMAND_SET_VIBRATION = 11;

        /**
         *\brief Set controller LED.
         */
        public const int REWASD_COMMAND_SET_LED = 12;

        /**
         *\brief Set controller adaptive triggers.
         */
        public const int REWASD_COMMAND_SET_ADAPTIVE_TRIGGERS = 13;

        /**
         *\brief Install/Uninstall USB license.
         */
        public const int REWASD_COMMAND_LICENSE_CONTROL = 14;

        /**
         *\brief Restart Bluetooth.
         */
        public const int REWASD_COMMAND_RESTART_BLUETOOTH = 15;

        /**
         *\brief Get radio list.
         */
        public const int REWASD_COMMAND_GET_RADIO_INFO = 16;

        /**
         *\brief Add Bluetooth Radio.
         */
        public const int REWASD_COMMAND_ADD_RADIO = 17;

        /**
         *\brief Remove Bluetooth Radio.
         */
        public const int REWASD_COMMAND_DEL_RADIO = 18;

        /**
         *\brief Scan for Bluetooth controllers.
         */
        public const int REWASD_COMMAND_BLUETOOTH_SCAN = 19;

        /**
         *\brief Pair Bluetooth controller.
         */
        public const int REWASD_COMMAND_PAIR_CONTROLLER = 20;

        /**
         *\brief Unpair Bluetooth controller.
         */
        public const int REWASD_COMMAND_UNPAIR_CONTROLLER = 21;

        /**
         *\brief Enable mapping engine controller.
         */
        public const int REWASD_COMMAND_ADD_ENGINE_CONTROLLER = 22;

        /**
         *\brief Disable mapping engine controller.
         */
        public const int REWASD_COMMAND_DEL_ENGINE_CONTROLLER = 23;

        /**
         *\brief Start virtual device state broadcast.
         */
        public const int REWASD_COMMAND_START_BROADCAST = 24;

        /**
         *\brief Stop virtual device state broadcast.
         */
        public const int REWASD_COMMAND_STOP_BROADCAST = 25;

        /**
         *\brief Stop reWASD service.
         */
        public const int REWASD_COMMAND_STOP_SERVICE = 26;

        /// <summary>
        /// Controller type codes start here as int values grouped by family in numeric ranges (1 to
        /// 5, 20 to 26, 40 to 57, 60 to 70, 80 to 85, 100 to 102, then single codes up to 400).
        /// Numbers between the ranges are not assigned, and a new code must not repeat an existing
        /// number, since the type code is the only thing that tells families apart. These ints
        /// convert implicitly when compared or assigned to the uint type codes further down,
        /// because they are non-negative constants.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_XBOX_360 = 1;
        public const int REWASD_CONTROLLER_TYPE_XBOX_ONE = 2;
        public const int REWASD_CONTROLLER_TYPE_XBOX_ELITE = 3;
        public const int REWASD_CONTROLLER_TYPE_XBOX_ELITE_2 = 4;
        /// <summary>
        /// Last code of the first family; the next family starts at 20, so codes 6 to 19 have no
        /// meaning in this class.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_XBOX_SERIES_X = 5;

        /// <summary>
        /// Second family, codes 20 to 26; some models get two codes, one per connection (USB and
        /// Bluetooth), so a check for a model has to test both codes rather than one.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_DUALSHOCK3 = 20;
        public const int REWASD_CONTROLLER_TYPE_PS3_NAVIGATION = 21;
        public const int REWASD_CONTROLLER_TYPE_PS3_ADAPTER = 22;
        /// <summary>
        /// USB and Bluetooth variants of the same model are consecutive, 23 and 24, so a range test
        /// of 23 to 24 covers both connections of this model.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_DUALSHOCK4_USB = 23;
        public const int REWASD_CONTROLLER_TYPE_DUALSHOCK4_BT = 24;

        /// <summary>
        /// Another USB/Bluetooth pair, 25 and 26, directly after the previous pair, which makes 20
        /// to 26 one contiguous family range.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_DUALSENSE_USB = 25;
        public const int REWASD_CONTROLLER_TYPE_DUALSENSE_BT = 26;

        /// <summary>
        /// Third family, codes 40 to 57, the largest contiguous block; it mixes full controllers,
        /// adapters and attachments, each with its own code.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_SNES = 40;
        public const int REWASD_CONTROLLER_TYPE_GAMECUBE = 41;
        public const int REWASD_CONTROLLER_TYPE_GAMECUBE_MAYFLASH = 42;
        public const int REWASD_CONTROLLER_TYPE_WII_REMOTE = 43;
        public const int REWASD_CONTROLLER_TYPE_WII_NUNCHUK = 44;
        public const int REWASD_CONTROLLER_TYPE_WII_CLASSIC = 45;
        public const int REWASD_CONTROLLER_TYPE_WII_U_PRO = 46;
        /// <summary>
        /// Codes 47 and 48 are two distinct models of the same line, one wired and one wireless by
        /// their names.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_SWITCH_WIRED = 47;
        public const int REWASD_CONTROLLER_TYPE_SWITCH_PRO = 48;
        /// <summary>
        /// Left and right halves of a split controller have separate codes, 49 and 50, so code that
        /// treats the pair as one device has to accept both.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_SWITCH_JOY_CON_L = 49;
        public const int REWASD_CONTROLLER_TYPE_SWITCH_JOY_CON_R = 50;
        /// <summary>
        /// Four more left/right codes follow, 51 to 54, in the same left-then-right order as 49 and
        /// 50; the odd code is left and the even code is right throughout 49 to 54.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_NES_NSO_WEST_L = 51;
        public const int REWASD_CONTROLLER_TYPE_NES_NSO_WEST_R = 52;
        public const int REWASD_CONTROLLER_TYPE_NES_NSO_JAPAN_L = 53;
        public const int REWASD_CONTROLLER_TYPE_NES_NSO_JAPAN_R = 54;
        /// <summary>
        /// Codes 55 to 57 close this family; 58 and 59 are not assigned.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_SNES_NSO = 55;
        public const int REWASD_CONTROLLER_TYPE_N64_NSO = 56;
        public const int REWASD_CONTROLLER_TYPE_SEGA_NSO = 57;

        /// <summary>
        /// Generic controllers are told apart by button count: 60, 61 and 62 for 12, 13 and 14
        /// buttons by name, while the dual-trigger 12-button variant sits apart at 70 rather than
        /// at 63.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_GENERIC_12B = 60;
        public const int REWASD_CONTROLLER_TYPE_GENERIC_13B = 61;
        public const int REWASD_CONTROLLER_TYPE_GENERIC_14B = 62;
        /// <summary>
        /// Only code between 63 and 79 that has a meaning; it is not part of the 60 to 62 sequence,
        /// so a range test of 60 to 62 does not include it.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_GENERIC_12B_DUAL_TRIGGER = 70;

        /// <summary>
        /// Family of codes 80 to 85; 80, 81 and 84 share one model line and 82, 83 and 85 another,
        /// so the numeric order does not group models by line.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_FLYDIGI_APEX_1 = 80;
        public const int REWASD_CONTROLLER_TYPE_FLYDIGI_APEX_2 = 81;
        public const int REWASD_CONTROLLER_TYPE_FLYDIGI_VADER_2 = 82;
        public const int REWASD_CONTROLLER_TYPE_FLYDIGI_VADER_2_PRO = 83;
        /// <summary>
        /// Code 84 continues the line of 80 and 81 even though it is numbered after 82 and 83.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_FLYDIGI_APEX_3 = 84;
        public const int REWASD_CONTROLLER_TYPE_FLYDIGI_VADER_3_PRO = 85;

        /// <summary>
        /// Family of codes 100 to 102, the base model first and variants after it.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_AZERON = 100;
        public const int REWASD_CONTROLLER_TYPE_AZERON_CYBORG = 101;
        public const int REWASD_CONTROLLER_TYPE_AZERON_CYRO = 102;
        /// <summary>
        /// From here on most vendors get a single code or a short run at a round number (120, 140,
        /// 160, 180, 200 and up), with unassigned numbers in between.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_IPEGA = 120;
        /// <summary>
        /// Codes 140 and 141 form a pair within one vendor line.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_STEAM = 140;
        public const int REWASD_CONTROLLER_TYPE_STEAM_NEPTUNE = 141;
        /// <summary>
        /// Codes 160 and 161 form a pair within one vendor line.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_NVIDIA_SHIELD = 160;
        public const int REWASD_CONTROLLER_TYPE_NVIDIA_SHIELD_2 = 161;
        public const int REWASD_CONTROLLER_TYPE_STADIA = 180;
        /// <summary>
        /// Codes 200 to 204 are consecutive but belong to different vendors; unlike the earlier
        /// ranges, this run is not one family.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_LOGITECH = 200;
        public const int REWASD_CONTROLLER_TYPE_TM_DUAL_ANALOG_4 = 201;
        public const int REWASD_CONTROLLER_TYPE_MOGA = 202;
        public const int REWASD_CONTROLLER_TYPE_8BITDO_USB_ADAPTER = 203;
        public const int REWASD_CONTROLLER_TYPE_RAIJU_MOBILE = 204;
        /// <summary>
        /// Largest small codes, 300 and 400; every int controller type stays far below the uint
        /// codes that start near 0x0FFFFFFC.
        /// </summary>
        public const int REWASD_CONTROLLER_TYPE_GAMESIR_G7 = 300;
        public const int REWASD_CONTROLLER_TYPE_DARKWALKER_SHOTPAD = 400;

        /// <summary>
        /// Mapping-engine device types occupy the four values just below 0x10000000 (0x0FFFFFFC to
        /// 0x0FFFFFFF), so they sit directly under the next block and far above any int controller
        /// code. The unchecked wrapper does not change these values, since each fits in a uint.
        /// </summary>
        public const uint REWASD_CONTROLLER_TYPE_ENGINE_TOUCHPAD = (unchecked(0x0ffffffc));
        public const uint REWASD_CONTROLLER_TYPE_ENGINE_KEYBOARD = (unchecked(0x0ffffffd));
        public const uint REWASD_CONTROLLER_TYPE_ENGINE_MOUSE = (unchecked(0x0ffffffe));
        /// <summary>
        /// Highest engine type, 0x0FFFFFFF; adding 1 gives 0x10000000, the first code of the next
        /// block, so no further engine code can be added above this one without colliding.
        /// </summary>
        public const uint REWASD_CONTROLLER_TYPE_ENGINE_GAMEPAD = (unchecked(0x0fffffff));

        /// <summary>
        /// Block of wheel and gamepad models at 0x10000000 plus a model index, here 0 to 0xD. The
        /// leading zero in 0x010000000 makes it 0x10000000 (268435456), not a nine-digit value. The
        /// next free code in this block would be 0x1000000E.
        /// </summary>
        public const uint REWASD_CONTROLLER_TYPE_LOGITECH_WINGMAN_GP = (unchecked(0x010000000));
        public const uint REWASD_CONTROLLER_TYPE_LOGITECH_WINGMAN_FORCE_GP = (unchecked(0x010000001));
        public const uint REWASD_CONTROLLER_TYPE_LOGITECH_DRIVING = (unchecked(0x010000002));
        public const uint REWASD_CONTROLLER_TYPE_LOGITECH_DRIVING_PRO = (unchecked(0x010000003));
        public const uint REWASD_CONTROLLER_TYPE_LOGITECH_MOMO_RED = (unchecked(0x010000004));
        public const uint REWASD_CONTROLLER_TYPE_LOGITECH_MOMO_BLACK = (unchecked(0x010000005));
        public const uint REWASD_CONTROLLER_TYPE_LOGITECH_VIBRATION = (unchecked(0x010000006));
        public const uint REWASD_CONTROLLER_TYPE_LOGITECH_GT = (unchecked(0x010000007));
        public const uint REWASD_CONTROLLER_TYPE_LOGITECH_G25 = (unchecked(0x010000008));
        public const uint REWASD_CONTROLLER_TYPE_LOGITECH_G27 = (unchecked(0x010000009));
        public const uint REWASD_CONTROLLER_TYPE_LOGITECH_G29 = (unchecked(0x01000000a));
        public const uint REWASD_CONTROLLER_TYPE_LOGITECH_G920 = (unchecked(0x01000000b));
        public const uint REWASD_CONTROLLER_TYPE_LOGITECH_G923_PS4 = (unchecked(0x01000000c));
        /// <summary>
        /// Last model of the block at 0x1000000D; a new model added here must take the following
        /// index so the block stays contiguous.
        /// </summary>
        public const uint REWASD_CONTROLLER_TYPE_LOGITECH_G923_XBOX = (unchecked(0x01000000d));

        /// <summary>
        /// Single generic sensor type at 0x60000000, read like the other leading-zero literals as
        /// 0x60000000; it has no neighbours, so nothing else falls in 0x60000001 to 0x6FFFFFFF.
        /// </summary>
        public const uint REWASD_CONTROLLER_TYPE_SENSOR = (unchecked(0x060000000));

        /// <summary>
        /// Generic device classes start at 0x70000000: wheel at 0x70000000 and flight at
        /// 0x70000001.
        /// </summary>
        public const uint REWASD_CONTROLLER_TYPE_WHEEL = (unchecked(0x070000000));
        public const uint REWASD_CONTROLLER_TYPE_FLIGHT = (unchecked(0x070000001));
        /// <summary>
        /// Generic gamepad type is 0x7FFFFFFF, which equals int.MaxValue (2147483647), the largest
        /// type code that still fits a signed 32-bit int.
        /// </summary>
        public const uint REWASD_CONTROLLER_TYPE_GAMEPAD = (unchecked(0x07FFFFFFF));
        /// <summary>
        /// First code with bit 31 set: 0x80000000 would be -2147483648 as an int, which is why
        /// these types are uint. Keyboard, mouse, consumer, system, touchpad and touchscreen then
        /// follow as 0x80000000 to 0x80000005. Casting any of them to int flips them negative and
        /// breaks ordered comparisons against the int codes.
        /// </summary>
        public const uint REWASD_CONTROLLER_TYPE_KEYBOARD = (unchecked(0x080000000));
        public const uint REWASD_CONTROLLER_TYPE_MOUSE = (unchecked(0x080000001));
        public const uint REWASD_CONTROLLER_TYPE_CONSUMER = (unchecked(0x080000002));
        public const uint REWASD_CONTROLLER_TYPE_SYSTEM = (unchecked(0x080000003));
        /// <summary>
        /// Touchpad and touchscreen are the last two device classes, 0x80000004 and 0x80000005.
        /// </summary>
        public const uint REWASD_CONTROLLER_TYPE_TOUCHPAD = (unchecked(0x080000004));
        public const uint REWASD_CONTROLLER_TYPE_TOUCHSCREEN = (unchecked(0x080000005));
        /// <summary>
        /// MAX is the same number as TOUCHSCREEN (0x80000005), so it marks the last valid code of
        /// the device class block rather than one past it. A new class added after touchscreen
        /// needs MAX raised to match, or a test such as type &lt;= MAX will reject it.
        /// </summary>
        public const uint REWASD_CONTROLLER_TYPE_MAX = (unchecked(0x080000005));

        /// <summary>
        /// HID type is 0xFFFFFFFF, all 32 bits set and equal to uint.MaxValue, so it lies above MAX
        /// and a range test against MAX excludes it. It is the same bit pattern as (uint)-1, so a
        /// value produced by casting -1 to uint compares equal to it.
        /// </summary>
        public const uint REWASD_CONTROLLER_TYPE_HID = (unchecked(0x0FFFFFFFF));

        // machines
        public const uint REWASD_MACHINE_TYPE_ASUS_ROG_ALLY = 0x1000;
        /// <summary>
        /// Machine types step by 0x1000: 0x1000, 0x2000, 0x3000, so the low 12 bits of each are
        /// zero and the next free value in this sequence is 0x4000.
        /// </summary>
        public const uint REWASD_MACHINE_TYPE_AYANEO_2S = 0x2000;
        /// <summary>
        /// Third machine type, 0x3000, which sets both bits of the first two values (0x1000 |
        /// 0x2000), so these values are distinct codes and not independent flags.
        /// </summary>
        public const uint REWASD_MACHINE_TYPE_AOKZOE_A1 = 0x3000;

        /**
         *\brief JalraLia USB vendor ID.
         */
        public const uint JALRALIA_USB_VENDOR_ID = 0x25B1;

        /**
         *\brief Virtual HID input device PID.
         */
        public const uint JALRALIA_VIRTUAL_INPUT_DEVICE_PID = 0x0003;

        /**
         *\brief Virtual mapping engine controller PID.
         */
        public const uint JALRALIA_VIRTUAL_ENGINE_CONTROLLER_PID = 0x0004;

        /**
         *\brief Virtual HID joystick PID.
         */
        public const uint JALRALIA_VIRTUAL_JOYSTICK_DEVICE_PID = 0x0005;

        /**
         *\brief Virtual Xbox 360 controller PID.
         */
        public const uint JALRALIA_VIRTUAL_XBOX_360_PID = 0x0360;

        /**
         *\brief Virtual Xbox One controller PID.
         */
        public const uint JALRALIA_VIRTUAL_XBOX_ONE_PID = 0x02EA;

        /// <summary>
        /// Pseudo vendor IDs count down from 0xFFFF, the largest 16-bit value: 0xFFFF, 0xFFFE and
        /// 0xFFFD, each named for the input source it stands for. They are typed uint like
        /// JALRALIA_USB_VENDOR_ID but stay within 16 bits, so they fit any 16-bit vendor field.
        /// </summary>
        public const uint REWASD_VENDOR_ID_RDP = (unchecked(0x0FFFF));
        public const uint REWASD_VENDOR_ID_PS2 = (unchecked(0x0FFFE));
        /// <summary>
        /// Third pseudo vendor ID, 0xFFFD; the next one down in this sequence would be 0xFFFC.
        /// </summary>
        public const uint REWASD_VENDOR_ID_SERIAL = (unchecked(0x0FFFD));

        /**
 *\brief The value of reWASD service timeout in ms.
 */
        public const int REWASD_SERVICE_TIMEOUT = 500;

        /**
         *\brief The maximum number of bits in profile ID.
         */
        public const int REWASD_MAX_PROFILE_ID_BITS = 6;

        /**
         *\brief Maximum number of mapping profiles.
         */
        public const int REWASD_MAX_PROFILES = (1 << REWASD_MAX_PROFILE_ID_BITS);

        /**
         *\brief Maximum number of mapping profiles macros.
         */
        public const int REWASD_MAX_MACROS = (REWASD_MAX_PROFILES * 32);

        /**
         *\brief Maximum number of physical controllers per host.
         */
        public const int REWASD_MAX_PHYSICAL_CONTROLLERS = 15;

        /// <summary>
        /// Mask with the low 15 bits set (0x7FFF), matching REWASD_MAX_PHYSICAL_CONTROLLERS of 15.
        /// Masking an ID with it drops every higher bit, for example 0x8003 &amp; 0x7FFF = 0x0003.
        /// REWASD_VIRTUAL_CONTROLLER_BIT is derived as this mask plus 1, giving 0x8000, the bit
        /// just above it. Raising the physical controller limit would need this mask widened, and
        /// the virtual bit moves with it.
        /// </summary>
        public const uint REWASD_ALL_PHYSICAL_CONTROLLER_BITS = 0x7FFF;

        /**
         *\brief Controller flag in controller ID field. Used internally by reWASD service.
         */
        public const uint REWASD_VIRTUAL_CONTROLLER_BIT = (REWASD_ALL_PHYSICAL_CONTROLLER_BITS + 1);

        /**
         *\brief Maximum number of controllers available in reWASD service.
         *
         *Physical devices and virtual.
         */
        public const int REWASD_MAX_CONTROLLERS_IN_SERVICE = 512;

        /**
         *\brief Maximum number of buttons per macro step.
         */
        public const int REWASD_MAX_MACRO_BUTTONS = 4;

        /**
         *\brief Size of the table reporting all macro button names.
         */
        public const int REWASD_MACRO_TABLE_SIZE = (64 * 4096);

        /**
         *\brief Maximum size of image used in profile.
         */
        public const int REWASD_MAX_IMAGE_SIZE = (16 * 1024);

        /**
         *\brief Maximum number of keyboard buttons.
         */
        public const int REWASD_MAX_KEYBOARD_BUTTONS = 255;

        /**
         *\brief Maximum number of consumer page buttons.
         */
        public const int REWASD_MAX_CONSUMER_BUTTONS = 255;

        /**
         *\brief Maximum number of mouse buttons.
         */
        public const int REWASD_MAX_MOUSE_BUTTONS = 5;

        /**
         *\brief Maximum number of virtual controller buttons.
         */
        public const int REWASD_MAX_VIRTUAL_BUTTONS = 32767;

        /**
         *\brief Maximum number of gamepad buttons (physical buttons).
         */
        public const int REWASD_MAX_GAMEPAD_PHYSICAL_BUTTONS = 32;

        /**
         *\brief Maximum number of gamepad buttons (all buttons + triggers).
         */
        public const int REWASD_MAX_GAMEPAD_BUTTONS = 35;

        /**
         *\brief Maximum number of touchpad fingers.
         */
        public const int REWASD_MAX_TOUCHPAD_FINGERS = 5;

        /**
         *\brief Maximum number of touchscreen digitizer fingers.
         */
        public const int REWASD_MAX_TOUCHSCREEN_FINGERS = 10;

        /**
         *\brief Maximum number of averaged triggers.
         */
        public const int REWASD_MAX_CYCLIC_BUFFERS = 4;

        /**
         *\brief Maximum number of values in averaged trigger cyclic buffer.
         */
        public const int REWASD_MAX_CYCLIC_BUFFER_ENTRIES = 32;

        /**
         *\brief Arithmetic mean (average) is used to average buffer values.
         */
        public const int REWASD_BUFFER_ALGORITHM_ARITHMETIC_MEAN = 0;

        /**
         *\brief Maximum number of characters in COM port names.
         */
        public const int REWASD_MAX_COM_PORT_NAME_LENGTH = 16;

        /**
         *\brief Amiibo NTAG215 image size in bytes.
         */
        public const int REWASD_AMIIBO_SIZE = 572;

        /**
         *\brief Maximum number of amiibos supported by Engine Controller.
         */
        public const int REWASD_MAX_AMIIBOS = 128;

        /**
         *\brief Bluetooth honeypot address.
         */
        public const ulong REWASD_BLUETOOTH_HONEYPOT_ADDRESS = (unchecked(279280282174469));

        /**
         *\brief Mouse button 1 (left).
         */
        public const ulong JALRALIA_MOUSE_BUTTON_1 = (unchecked(0x00000001));

        /**
         *\brief Mouse button 2 (right).
         */
        public const ulong JALRALIA_MOUSE_BUTTON_2 = (unchecked(0x00000002));

        /**
         *\brief Mouse button 3 (middle).
         */
        public const ulong JALRALIA_MOUSE_BUTTON_3 = (unchecked(0x00000004));

        /**
         *\brief Mouse button 4 (side 1).
         */
        public const ulong JALRALIA_MOUSE_BUTTON_4 = (unchecked(0x00000008));

        /**
         *\brief Mouse button 5 (side 2).
         */
        public const ulong JALRALIA_MOUSE_BUTTON_5 = (unchecked(0x00000010));

        /**
         *\brief Mouse view left.
         */
        public const ulong JALRALIA_MOUSE_X_LEFT = (unchecked(0x00000020));

        /**
         *\brief Mouse view right.
         */
        public const ulong JALRALIA_MOUSE_X_RIGHT = (unchecked(0x00000040));

        /**
         *\brief Mouse view up.
         */
        public const ulong JALRALIA_MOUSE_Y_UP = (unchecked(0x00000080));

        /**
         *\brief Mouse view down.
         */
        public const ulong JALRALIA_MOUSE_Y_DOWN = (unchecked(0x00000100));

        /// <summary>
        /// Combined mask of the four mouse view directions: 0x20 | 0x40 | 0x80 | 0x100 = 0x1E0
        /// (480). The ulong bits are cast to int; every bit here is below 2^31, so the cast keeps
        /// the value exactly. As a non-negative constant the int result converts implicitly when
        /// ANDed with a ulong button set, so (state &amp; JALRALIA_MOUSE_DIRECTIONS) != 0 tests for
        /// any view movement.
        /// </summary>
        public const int JALRALIA_MOUSE_DIRECTIONS = ((int)JALRALIA_MOUSE_X_LEFT | (int)JALRALIA_MOUSE_X_RIGHT |
                                                       (int)JALRALIA_MOUSE_Y_UP | (int)JALRALIA_MOUSE_Y_DOWN);

        /// <summary>
        /// Wheel direction bits continue right after the view bits, at bits 9 to 12 (0x200 to
        /// 0x1000). Buttons take bits 0 to 4, view directions bits 5 to 8 and wheel directions bits
        /// 9 to 12, so the three groups never overlap.
        /// </summary>
        public const ulong JALRALIA_WHEEL_X_LEFT = (unchecked(0x00000200));

        /// <summary>
        /// Wheel right, bit 10 (0x400).
        /// </summary>
        public const ulong JALRALIA_WHEEL_X_RIGHT = (unchecked(0x00000400));

        /// <summary>
        /// Wheel up, bit 11 (0x800).
        /// </summary>
        public const ulong JALRALIA_WHEEL_Y_UP = (unchecked(0x00000800));

        /// <summary>
        /// Wheel down, bit 12 (0x1000), the highest mouse bit defined; all mouse bits together span
        /// 0x1FFF.
        /// </summary>
        public const ulong JALRALIA_WHEEL_Y_DOWN = (unchecked(0x00001000));

        /// <summary>
        /// Combined wheel mask: 0x200 | 0x400 | 0x800 | 0x1000 = 0x1E00 (7680), built with the same
        /// int casts as JALRALIA_MOUSE_DIRECTIONS. ORing the two masks gives 0x1FE0, every
        /// directional bit, while the five plain buttons remain in 0x1F.
        /// </summary>
        public const int JALRALIA_WHEEL_DIRECTIONS = ((int)JALRALIA_WHEEL_X_LEFT | (int)JALRALIA_WHEEL_X_RIGHT |
                                                       (int)JALRALIA_WHEEL_Y_UP | (int)JALRALIA_WHEEL_Y_DOWN);

        /**
         *\brief Left trigger content index.
         */
        public const int REWASD_TRIGGER_INDEX_LEFT = 0;

        /**
         *\brief Right trigger content index.
         */
        public const int REWASD_TRIGGER_INDEX_RIGHT = 1;

        /**
         *\brief DS3 cross trigger content index.
         */
        public const int REWASD_TRIGGER_INDEX_DS3_CROSS = 2;

        /**
         *\brief DS3 circle trigger content index.
         */
        public const int REWASD_TRIGGER_INDEX_DS3_CIRCLE = 3;

        /**
         *\brief DS3 square trigger content index.
         */
        public const int REWASD_TRIGGER_INDEX_DS3_SQUARE = 4;

        /**
         *\brief DS3 triangle trigger content index.
         */
        public const int REWASD_TRIGGER_INDEX_DS3_TRIANGLE = 5;

        /**
         *\brief DS3 L1 trigger content index.
         */
        public const int REWASD_TRIGGER_INDEX_DS3_L1 = 6;

        /**
         *\brief DS3 R1 trigger content index.
         */
        public const int REWASD_TRIGGER_INDEX_DS3_R1 = 7;

        /**
         *\brief DS3 Dpad UP trigger content index.
         */
        public const int REWASD_TRIGGER_INDEX_DS3_DPAD_UP = 8;

        /**
         *\brief DS3 Dpad DOWN trigger content index.
         */
        public const int REWASD_TRIGGER_INDEX_DS3_DPAD_DOWN = 9;

        /**
         *\brief DS3 Dpad LEFT trigger content index.
         */
        public const int REWASD_TRIGGER_INDEX_DS3_DPAD_LEFT = 10;

        /**
         *\brief DS3 Dpad RIGHT trigger content index.
         */
        public const int REWASD_TRIGGER_INDEX_DS3_DPAD_RIGHT = 11;

        /**
         *\brief Left trackpad X content index.
         */
        public const int REWASD_TRIGGER_INDEX_LEFT_PAD_X = 2;

        /**
         *\brief Left trackpad Y content index.
         */
        public const int REWASD_TRIGGER_INDEX_LEFT_PAD_Y = 3;

        /**
         *\brief Left trackpad Z content index.
         */
        public const int REWASD_TRIGGER_INDEX_LEFT_PAD_Z = 4;

        /**
         *\brief Right trackpad X content index.
         */
        public const int REWASD_TRIGGER_INDEX_RIGHT_PAD_X = 5;

        /**
         *\brief Right trackpad Y content index.
         */
        public const int REWASD_TRIGGER_INDEX_RIGHT_PAD_Y = 6;

        /**
         *\brief Right trackpad Z content index.
         */
        public const int REWASD_TRIGGER_INDEX_RIGHT_PAD_Z = 7;

        /**
         *\brief Generic controller button 1.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_1 = (unchecked(0x00000001));

        /**
         *\brief Generic controller button 2.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_2 = (unchecked(0x00000002));

        /**
         *\brief Generic controller button 3.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_3 = (unchecked(0x00000004));

        /**
         *\brief Generic controller button 4.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_4 = (unchecked(0x00000008));

        /**
         *\brief Generic controller left stick button.
         */
        public const ulong JALRALIA_GAMEPAD_LS = (unchecked(0x00000010));

        /**
         *\brief Generic controller right stick button.
         */
        public const ulong JALRALIA_GAMEPAD_RS = (unchecked(0x00000020));

        /**
         *\brief Generic controller button 7.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_7 = (unchecked(0x00000040));

        /**
         *\brief Generic controller button 8.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_8 = (unchecked(0x00000080));

        /**
         *\brief Generic controller Left Middle button.
         */
        public const ulong JALRALIA_GAMEPAD_LTMB = (unchecked(0x00000100));

        /**
         *\brief Generic controller Right Middle button.
         */
        public const ulong JALRALIA_GAMEPAD_RTMB = (unchecked(0x00000200));

        /**
         *\brief Generic controller button 11.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_11 = (unchecked(0x00000400));

        /**
         *\brief Generic controller button 12.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_12 = (unchecked(0x00000800));

        /**
         *\brief Generic controller button 13.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_13 = (unchecked(0x00001000));

        /**
         *\brief Generic controller button 14.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_14 = (unchecked(0x00002000));

        /**
         *\brief Generic controller button 15.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_15 = (unchecked(0x00004000));

        /**
         *\brief Generic controller button 16.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_16 = (unchecked(0x00008000));

        /**
         *\brief Generic controller button 17.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_17 = (unchecked(0x00010000));

        /**
         *\brief Generic controller button 18.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_18 = (unchecked(0x00020000));

        /**
         *\brief Generic controller button 19.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_19 = (unchecked(0x00040000));

        /**
         *\brief Generic controller button 20.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_20 = (unchecked(0x00080000));

        /**
         *\brief Generic controller button 21.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_21 = (unchecked(0x00100000));

        /**
         *\brief Generic controller button 22.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_22 = (unchecked(0x00200000));

        /**
         *\brief Generic controller button 23.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_23 = (unchecked(0x00400000));

        /**
         *\brief Generic controller button 24.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_24 = (unchecked(0x00800000));

        /**
         *\brief Generic controller button 25.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_25 = (unchecked(0x01000000));

        /**
         *\brief Generic controller button 26.
         */
        public const ulong JALRALIA_GAMEPAD_BUTTON_26 = (unchecked(0x02000000));

        /**
         *\brief Digital left trigger.
         */
        public const ulong JALRALIA_GAMEPAD_LT_DIGITAL = (unchecked(0x04000000));

        /**
         *\brief Digital right trigger.
         */
        public const ulong JALRALIA_GAMEPAD_RT_DIGITAL = (unchecked(0x08000000));

        /**
         *\brief Generic xontroller D-pad up.
         */
        public const ulong JALRALIA_GAMEPAD_DPAD_UP = (unchecked(0x010000000));

        /**
         *\brief Generic controller D-pad down.
         */
        public const ulong JALRALIA_GAMEPAD_DPAD_DOWN = (unchecked(0x020000000));

        /**
         *\brief Generic controller D-pad left.
         */
        public const ulong JALRALIA_GAMEPAD_DPAD_LEFT = (unchecked(0x040000000));

        /**
         *\brief Generic controller D-pad right.
         */
        public const ulong JALRALIA_GAMEPAD_DPAD_RIGHT = (unchecked(0x080000000));

        /**
         *\brief Xbox controller button A.
         */
        public const ulong JALRALIA_XBOX_BUTTON_A = JALRALIA_GAMEPAD_BUTTON_1;

        /**
         *\brief Xbox controller button B.
         */
        public const ulong JALRALIA_XBOX_BUTTON_B = JALRALIA_GAMEPAD_BUTTON_2;

        /**
         *\brief Xbox controller button X.
         */
        public const ulong JALRALIA_XBOX_BUTTON_X = JALRALIA_GAMEPAD_BUTTON_3;

        /**
         *\brief Xbox controller button Y.
         */
        public const ulong JALRALIA_XBOX_BUTTON_Y = JALRALIA_GAMEPAD_BUTTON_4;

        /**
         *\brief Xbox controller button LS.
         */
        public const ulong JALRALIA_XBOX_BUTTON_LS = JALRALIA_GAMEPAD_LS;

        /**
         *\brief Xbox controller button RS.
         */
        public const ulong JALRALIA_XBOX_BUTTON_RS = JALRALIA_GAMEPAD_RS;

        /**
         *\brief Xbox controller button View / Back.
         */
        public const ulong JALRALIA_XBOX_BUTTON_VIEW = JALRALIA_GAMEPAD_BUTTON_7;

        /**
         *\brief Xbox controller button Menu / Start.
         */
        public const ulong JALRALIA_XBOX_BUTTON_MENU = JALRALIA_GAMEPAD_BUTTON_8;

        /**
         *\brief Xbox controller button LTMB.
         */
        public const ulong JALRALIA_XBOX_BUTTON_LTMB = JALRALIA_GAMEPAD_LTMB;

        /**
         *\brief Xbox controller button RTMB.
         */
        public const ulong JALRALIA_XBOX_BUTTON_RTMB = JALRALIA_GAMEPAD_RTMB;

        /**
         *\brief Xbox controller button Guide.
         */
        public const ulong JALRALIA_XBOX_BUTTON_GUIDE = JALRALIA_GAMEPAD_BUTTON_11;

        /**
         *\brief Xbox controller button Connect.
         */
        public const ulong JALRALIA_XBOX_BUTTON_CONNECT = JALRALIA_GAMEPAD_BUTTON_12;

        /**
         *\brief Xbox controller button Left Paddle Upper.
         */
        public const ulong JALRALIA_XBOX_BUTTON_LUP = JALRALIA_GAMEPAD_BUTTON_13;

        /**
         *\brief Xbox controller button Right Paddle Upper.
         */
        public const ulong JALRALIA_XBOX_BUTTON_RUP = JALRALIA_GAMEPAD_BUTTON_14;

        /**
         *\brief Xbox controller button Left Paddle Lower.
         */
        public const ulong JALRALIA_XBOX_BUTTON_LLP = JALRALIA_GAMEPAD_BUTTON_15;

        /**
         *\brief Xbox controller button Right Paddle Lowerr.
         */
        public const ulong JALRALIA_XBOX_BUTTON_RLP = JALRALIA_GAMEPAD_BUTTON_16;

        /**
         *\brief Xbox controller button Slot.
         */
        public const ulong JALRALIA_XBOX_BUTTON_SLOT = JALRALIA_GAMEPAD_BUTTON_17;

        /**
         *\brief Xbox controller button Lock.
         */
        public const ulong JALRALIA_XBOX_BUTTON_LOCK = JALRALIA_GAMEPAD_BUTTON_18;

        /**
         *\brief Xbox controller button Profile 0.
         */
        public const ulong JALRALIA_XBOX_BUTTON_PROFILE_0 = JALRALIA_GAMEPAD_BUTTON_19;

        /**
         *\brief Xbox controller button Profile 1.
         */
        public const ulong JALRALIA_XBOX_BUTTON_PROFILE_1 = JALRALIA_GAMEPAD_BUTTON_20;

        /**
         *\brief Xbox controller Dpad Up button.
         */
        public const ulong JALRALIA_XBOX_BUTTON_DPAD_UP = JALRALIA_GAMEPAD_DPAD_UP;

        /**
         *\brief Xbox controller Dpad Down button.
         */
        public const ulong JALRALIA_XBOX_BUTTON_DPAD_DOWN = JALRALIA_GAMEPAD_DPAD_DOWN;

        /**
         *\brief Xbox controller Dpad Left button.
         */
        public const ulong JALRALIA_XBOX_BUTTON_DPAD_LEFT = JALRALIA_GAMEPAD_DPAD_LEFT;

        /**
         *\brief Xbox controller Dpad Right button.
         */
        public const ulong JALRALIA_XBOX_BUTTON_DPAD_RIGHT = JALRALIA_GAMEPAD_DPAD_RIGHT;

        /**
         *\brief touch with one finger.
         *
         *Supported only for virtual touchpad.
         */

        public const ulong JALRALIA_GAMEPAD_TOUCHPAD_ONE_FINGER = (unchecked(0x0100000000));

        /**
         *\brief touch with two fingers.
         *
         *Supported only for virtual touchpad.
         */
        public const ulong JALRALIA_GAMEPAD_TOUCHPAD_TWO_FINGERS = (unchecked(0x0200000000));

        /**
         *\brief upside down stick orientation.
         */

        public const ulong JALRALIA_GAMEPAD_UPSIDE_DOWN = (unchecked(0x0400000000));

        /**
         *\brief empty mapping.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_NONE = 0;

        /**
         *\brief mapped to button 1 (A).
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_1 = 1;

        /**
         *\brief mapped to button 2 (B).
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_2 = 2;

        /**
         *\brief mapped to button 3 (X).
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_3 = 3;

        /**
         *\brief mapped to button 4 (Y).
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_4 = 4;

        /**
         *\brief mapped to left stick.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_LS = 5;

        /**
         *\brief mapped to right stick.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_RS = 6;

        /**
         *\brief mapped to button 7.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_7 = 7;

        /**
         *\brief mapped to button 8.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_8 = 8;

        /**
         *\brief mapped to left middle button.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_LTMB = 9;

        /**
         *\brief mapped to right middle button.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_RTMB = 10;

        /**
         *\brief mapped to button 11.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_11 = 11;

        /**
         *\brief mapped to button 12.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_12 = 12;

        /**
         *\brief mapped to button 13.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_13 = 13;

        /**
         *\brief mapped to button 14.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_14 = 14;

        /**
         *\brief mapped to button 15.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_15 = 15;

        /**
         *\brief mapped to button 16.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_16 = 16;

        /**
         *\brief mapped to button 17.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_17 = 17;

        /**
         *\brief mapped to button 18.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_18 = 18;

        /**
         *\brief mapped to button 19.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_19 = 19;

        /**
         *\brief mapped to button 20.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_20 = 20;

        /**
         *\brief mapped to button 21.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_21 = 21;

        /**
         *\brief mapped to button 22.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_22 = 22;

        /**
         *\brief mapped to button 23.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_23 = 23;

        /**
         *\brief mapped to button 24.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_24 = 24;

        /**
         *\brief mapped to button 25.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_25 = 25;

        /**
         *\brief mapped to button 26.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_26 = 26;

        /**
         *\brief mapped to digital LT.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_LT_DIGITAL = 27;

        /**
         *\brief mapped to digital RT.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_RT_DIGITAL = 28;

        /**
         *\brief mapped to Dpad UP.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_DPAD_UP = 29;

        /**
         *\brief mapped to Dpad DOWN.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_DPAD_DOWN = 30;

        /**
         *\brief mapped to Dpad LEFT.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_DPAD_LEFT = 31;

        /**
         *\brief mapped to Dpad RIGHT.
         */
        public const int JALRALIA_GAMEPAD_BUTTON_MAPPING_DPAD_RIGHT = 32;

        /**
         *\brief touch with one finger.
         *
         *Supported only for virtual touchpad.
         */
        public const int JALRALIA_GAMEPAD_MAPPING_TOUCH_ONE_FINGER = 33;

        /**
         *\brief touch with two fingers.
         *
         *Supported only for virtual touchpad.
         */
        public const int JALRALIA_GAMEPAD_MAPPING_TOUCH_TWO_FINGERS = 34;

        /**
         *\brief upside down stick orientation.
         */
        public const int JALRALIA_GAMEPAD_MAPPING_UPSIDE_DOWN = 35;

        /**
         *\brief empty mapping.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_NONE = 0;

        /**
         *\brief mapped to button A.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_A = 1;

        /**
         *\brief mapped to button B.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_B = 2;

        /**
         *\brief mapped to button X.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_X = 3;

        /**
         *\brief mapped to button Y.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_Y = 4;

        /**
         *\brief mapped to left stick.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_LS = 5;

        /**
         *\brief mapped to right stick.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_RS = 6;

        /**
         *\brief mapped to back button.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_BACK = 7;

        /**
         *\brief mapped to view button.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_VIEW = JALRALIA_XBOX_BUTTON_MAPPING_BACK;

        /**
         *\brief mapped to start button.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_START = 8;

        /**
         *\brief mapped to menu button.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_MENU = JALRALIA_XBOX_BUTTON_MAPPING_START;

        /**
         *\brief mapped to left middle button.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_LTMB = 9;

        /**
         *\brief mapped to right middle button.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_RTMB = 10;

        /**
         *\brief mapped to Xbox button.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_GUIDE = 11;

        /**
         *\brief mapped to sync button.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_CONNECT = 12;

        /**
         *\brief mapped to left paddle upper.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_PADDLE1 = 13;

        /**
         *\brief mapped to right paddle upper.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_PADDLE2 = 14;

        /**
         *\brief mapped to left paddle lower.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_PADDLE3 = 15;

        /**
         *\brief mapped to right paddle lower.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_PADDLE4 = 16;

        /**
         *\brief mapped to slot button.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_SLOT = 17;

        /**
         *\brief mapped to lock button.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_LOCK = 18;

        /**
         *\brief mapped to profile 0 button.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_PROFILE_0 = 19;

        /**
         *\brief mapped to profile 1 button.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_PROFILE_1 = 20;

        /**
         *\brief mapped to Dpad UP.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_DPAD_UP = 29;

        /**
         *\brief mapped to Dpad DOWN.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_DPAD_DOWN = 30;

        /**
         *\brief mapped to Dpad LEFT.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_DPAD_LEFT = 31;

        /**
         *\brief mapped to Dpad RIGHT.
         */
        public const int JALRALIA_XBOX_BUTTON_MAPPING_DPAD_RIGHT = 32;

        /**
         *\brief The number of trigger and stick deflection points.
         */
        public const int JALRALIA_GAMEPAD_NUM_DEFLECTION_POINTS = 4;

        /**
  *\brief Remap device buttons.
  */
        public const uint JALRALIA_REMAP_BUTTONS = 0x0001;

        /**
         *\brief Remap device triggers.
         */
        public const uint JALRALIA_REMAP_TRIGGERS = 0x0002;

        /**
         *\brief Remap device sticks.
         */
        public const uint JALRALIA_REMAP_STICKS = 0x0004;

        /**
         *\brief Remap device FF motors.
         */
        public const uint JALRALIA_REMAP_MOTORS = 0x0008;

        /**
         *\brief Remap device LEDs.
         */
        public const uint JALRALIA_REMAP_LEDS = 0x0010;

        /**
         *\brief Remap device IMU.
         */
        public const uint JALRALIA_REMAP_IMU = 0x0040;

        /**
         *\brief Remap device touchpad.
         */
        public const uint JALRALIA_REMAP_TOUCH = 0x0080;

        /**
         *\brief Unmap device left trigger from triggers.
         */
        public const uint JALRALIA_UNMAP_LEFT_TRIGGER = 0x0100;

        /**
         *\brief Unmap device right trigger from triggers.
         */
        public const uint JALRALIA_UNMAP_RIGHT_TRIGGER = 0x0200;

        /**
         *\brief Unmap device left stick from sticks.
         */
        public const uint JALRALIA_UNMAP_LEFT_STICK = 0x0400;

        /**
         *\brief Unmap device right stick from sticks.
         */
        public const uint JALRALIA_UNMAP_RIGHT_STICK = 0x0800;

        /**
         *\brief Maximum number of thresholds for triggers, mouses, sticks and wheels.
         */
        public const int REWASD_MAXIMUM_THRESHOLDS = 3;

        /**
         *\brief Default maximum number of commands per macro step.
         */
        public const int REWASD_MAX_COMMANDS_PER_MACRO_STEP = 256;

        /**
         *\brief Default maximum number of scan codes per macro step.
         */
        public const int REWASD_MAX_SCAN_CODES_PER_MACRO_STEP = 32;

        /**
         *\brief Default maximum number of mouse buttons per macro step.
         */
        public const int REWASD_MAX_MOUSE_BUTTONS_PER_MACRO_STEP = 5;

        /// <summary>
        /// Direction flags use one bit each in the low nibble, so directions combine by OR; up and
        /// right together give 0x01 | 0x08 = 0x09.
        /// </summary>
        public const uint REWASD_DIRECTION_FLAG_UP = 0x01;
        public const uint REWASD_DIRECTION_FLAG_DOWN = 0x02;
        public const uint REWASD_DIRECTION_FLAG_LEFT = 0x04;
        /// <summary>
        /// Right is 0x08, so all four directions together give 0x0F.
        /// </summary>
        public const uint REWASD_DIRECTION_FLAG_RIGHT = 0x08;

        /// <summary>
        /// Splits a 16-bit button word into a 15-bit value and a top flag bit. The value part
        /// reaches 0x7FFF (32767), which is exactly REWASD_MAX_VIRTUAL_BUTTONS, so any virtual
        /// button number fits beside the flag. For example, 0x8005 &amp; 0x7FFF gives button 5.
        /// </summary>
        public const uint REWASD_BUTTON_VALUE_MASK = (unchecked(0x07FFF));
        /// <summary>
        /// Top bit of the 16-bit button word: 0x8005 &amp; 0x8000 is nonzero, so the word 0x8005
        /// carries this flag along with value 5. Because the flag lies outside
        /// REWASD_BUTTON_VALUE_MASK, masking never lets it leak into the button number.
        /// </summary>
        public const uint REWASD_BUTTON_FLAG_WAIT_RELEASE = (unchecked(0x08000));

        /// <summary>
        /// Macro option flags, one bit each and combined by OR. 0x0004 has no macro flag, so the
        /// defined bits are 0x01, 0x02 and 0x08 to 0x80. STOP_IF_RUNNING together with RUN_PARALLEL
        /// gives 0x0003.
        /// </summary>
        public const uint REWASD_MACRO_STOP_IF_RUNNING = 0x0001;
        /// <summary>
        /// Bit 0x0002; it can be set together with STOP_IF_RUNNING since the bits are independent.
        /// </summary>
        public const uint REWASD_MACRO_RUN_PARALLEL = 0x0002;
        /// <summary>
        /// Bit 0x0008; it follows 0x0002 directly in the list, with bit 0x0004 left without a name.
        /// </summary>
        public const uint REWASD_MACRO_RUN_INACTIVE = 0x0008;
        /// <summary>
        /// Bit 0x0010.
        /// </summary>
        public const uint REWASD_MACRO_RUN_CHAIN = 0x0010;
        /// <summary>
        /// Bit 0x0020.
        /// </summary>
        public const uint REWASD_MACRO_DEBUG = 0x0020;
        /// <summary>
        /// Bit 0x0040.
        /// </summary>
        public const uint REWASD_MACRO_VIRTUAL_BUTTON = 0x0040;
        /// <summary>
        /// Bit 0x0080, the highest macro flag, so all defined macro flags fit within one byte (mask
        /// 0xFB).
        /// </summary>
        public const uint REWASD_MACRO_SYNCHRONOUS_PRESS = 0x0080;

        /**
 *\brief reWASD virtual flag bits.
 */
        public const uint REWASD_VIRTUAL_FLAG_BLUETOOTH = 0x00000001;

        /**
         *\brief reWASD virtual flag bits.
         */
        public const uint REWASD_VIRTUAL_FLAG_BLUETOOTH_CHECK_COD = 0x00000002;

        /**
         *\brief reWASD virtual flag bits.
         */
        public const uint REWASD_VIRTUAL_FLAG_BLUETOOTH_FORCE_COD = 0x00000004;

        /**
         *\brief reWASD virtual flag bits.
         */
        public const uint REWASD_VIRTUAL_FLAG_BLUETOOTH_AUTO_PAIR = 0x00000008;

        /**
         *\brief reWASD virtual flag bits.
         */
        public const uint REWASD_VIRTUAL_FLAG_BLUETOOTH_LOOPBACK = 0x00000010;

        /**
         *\brief reWASD virtual flag bits.
         */
        public const uint REWASD_VIRTUAL_FLAG_BRIDGE = 0x00000010;

        /**
         *\brief reWASD virtual flag bits.
         */
        public const uint REWASD_VIRTUAL_FLAG_SHOW_IN_SERVICE = 0x00000020;

        /**
         *\brief reWASD virtual flag bits.
         */
        public const uint REWASD_VIRTUAL_FLAG_GAME_CONSOLE = 0x00000040;

        /**
         *\brief reWASD virtual flag bits.
         */
        public const uint REWASD_VIRTUAL_FLAG_KEEP_ON_DISABLE = 0x00000080;

        /**
         *\brief Prevent macro timer turned off by sleep activity.
         */
        public const uint REWASD_SLEEP_FLAG_PREVENT_MACRO_TIMER = 0x00000001;

        /**
         *\brief Broadcast profile added event flag.
         */
        public const uint REWASD_BROADCAST_FLAG_PROFILE_ADDED = 0x00000001;

        /**
         *\brief Broadcast profile removed event flag.
         */
        public const uint REWASD_BROADCAST_FLAG_PROFILE_REMOVED = 0x00000002;

        /**
         *\brief Broadcast profile enabled event flag.
         */
        public const uint REWASD_BROADCAST_FLAG_PROFILE_ENABLED = 0x00000004;

        /**
         *\brief Broadcast profile disabled event flag.
         */
        public const uint REWASD_BROADCAST_FLAG_PROFILE_DISABLED = 0x00000008;

        /**
         *\brief CH340 device detected.
         */
        public const uint REWASD_GIMX_PORT_FLAG_CH340 = 0x00000001;

        /**
        *\brief Maximum number of LEDs.
        */
        public const int REWASD_MAX_LEDS = 32;

        /**
         *\brief reWASD service supports cheats.
         */
        public const uint REWASD_SERVICE_FLAG_CHEATS_ENABLED = 0x00000001;

        /**
         *\brief reWASD virtual gamepad enabled.
         */
        public const uint REWASD_SERVICE_FLAG_VIRTUAL_GAMEPAD_ENABLED = 0x00000002;

        /**
         *\brief reWASD mouse to gamepad enabled.
         */
        public const uint REWASD_SERVICE_FLAG_MOUSE_TO_GAMEPAD_ENABLED = 0x00000004;

        /**
         *\brief reWASD driver 64-bit OS flag.
         */
        public const uint REWASD_DRIVER_FLAG_OS_64_BIT = 0x00000001;

        /**
         *\brief reWASD driver wireless filter was registered.
         */
        public const uint REWASD_DRIVER_FLAG_WIRELESS_FILTER_REGISTERED = 0x00000002;

        /**
         *\brief reWASD driver process notification registered.
         */
        public const uint REWASD_DRIVER_FLAG_PROCESS_NOTIFY_REGISTERED = 0x00000040;

        /**
         *\brief reWASD driver object callbacks registered.
         */
        public const uint REWASD_DRIVER_FLAG_OBJECT_CALLBACKS_REGISTERED = 0x00000080;

        /**
         *\brief reWASD driver virtual USB hub is present on the system.
         */
        public const uint REWASD_DRIVER_FLAG_VIRTUAL_USB_HUB_PRESENT = 0x00000100;

        /**
         *\brief Delete old profiles before adding new ones.
         */
        public const uint REWASD_ADD_PROFILE_FLAG_DELETE_OLD = 0x00000001;

        /**
         *\brief Profile is compressed using ZLib.
         */
        public const uint REWASD_ADD_PROFILE_FLAG_ZLIB = 0x00000002;

        /**
         *\brief Enable profile.
         */
        public const uint REWASD_SET_PROFILE_INFO_ENABLED = 0x00000001;

        /**
         *\brief Change debug flags in mask processing.
         */
        public const uint REWASD_SET_PROFILE_INFO_CHANGE_DEBUG_MASK_PROCESSING = 0x00000002;

        /**
         *\brief Debug mask processing flag.
         */
        public const uint REWASD_SET_PROFILE_INFO_DEBUG_MASK_PROCESSING = 0x00000004;

        /**
         *\brief Change debug flibs for macro commands.
         */
        public const uint REWASD_SET_PROFILE_INFO_CHANGE_DEBUG_MACRO_COMMANDS = 0x00000008;

        /**
         *\brief Debug macro commands flag.
         */
        public const uint REWASD_SET_PROFILE_INFO_DEBUG_MACRO_COMMANDS = 0x00000010;

        /**
         *\brief Force change connection state for virtual controller.
         */
        public const uint REWASD_SET_PROFILE_INFO_CHANGE_CONNECTION_STATE = 0x00000020;

        /**
         *\brief Connection state flag for virtual controller.
         */
        public const uint REWASD_SET_PROFILE_INFO_CONNECTION_STATE_CONNECTED = 0x00000040;

        /**
         *\brief Allows to change Amiibo.
         */
        public const uint REWASD_SET_PROFILE_INFO_COPY_AMIIBO = 0x00000080;

        /**
         *\brief Amiibo image was loaded by mapper.
         */
        public const uint REWASD_SET_PROFILE_INFO_LOAD_AMIIBO = 0x00000100;

        /**
         *\brief Set profile LED.
         */
        public const uint REWASD_SET_PROFILE_INFO_SET_LED = 0x00000200;

        /**
         *\brief Change broadcast flag.
         */
        public const uint REWASD_SET_PROFILE_INFO_CHANGE_VIRTUAL_BROADCAST = 0x00000400;

        /**
         *\brief Send virtual buttons broadcast.
         */
        public const uint REWASD_SET_PROFILE_INFO_SEND_VIRTUAL_BUTTONS_BROADCAST = 0x00000800;

        /**
         *\brief Send virtual motors broadcast.
         */
        public const uint REWASD_SET_PROFILE_INFO_SEND_VIRTUAL_MOTORS_BROADCAST = 0x00001000;

        /**
 *\brief Send virtual LEDs broadcast.
 */
        public const uint REWASD_SET_PROFILE_INFO_SEND_VIRTUAL_LEDS_BROADCAST = 0x00002000;

        /// <summary>
        /// Connection types are plain codes 0 to 4, not flags. UNKNOWN is 0, so a zero-initialized
        /// field reads as unknown until something sets it.
        /// </summary>
        public const int REWASD_CONTROLLER_CONNECTION_TYPE_UNKNOWN = 0;
        public const int REWASD_CONTROLLER_CONNECTION_TYPE_WIRED = 1;
        public const int REWASD_CONTROLLER_CONNECTION_TYPE_WIRELESS = 2;
        public const int REWASD_CONTROLLER_CONNECTION_TYPE_VIRTUAL = 3;
        /// <summary>
        /// Integrated is 4, the highest connection code; values above 4 have no name here.
        /// </summary>
        public const int REWASD_CONTROLLER_CONNECTION_TYPE_INTEGRATED = 4;

        /// <summary>
        /// Battery kind codes 0 to 3. Here NONE is 0 and UNKNOWN is 3, the reverse of the
        /// connection codes, so a zeroed field reads as having no battery rather than as unknown.
        /// </summary>
        public const int REWASD_CONTROLLER_BATTERY_KIND_NONE = 0;
        public const int REWASD_CONTROLLER_BATTERY_KIND_STANDARD = 1;
        public const int REWASD_CONTROLLER_BATTERY_KIND_RECHARGEABLE = 2;
        /// <summary>
        /// Unknown battery kind is 3, the last code of this set.
        /// </summary>
        public const int REWASD_CONTROLLER_BATTERY_KIND_UNKNOWN = 3;

        /// <summary>
        /// Charging state codes 0 to 3; INACTIVE is 0, so a zeroed field reads as not charging, and
        /// UNKNOWN again takes the highest code, 3.
        /// </summary>
        public const int REWASD_CONTROLLER_BATTERY_CHARGING_STATE_INACTIVE = 0;
        public const int REWASD_CONTROLLER_BATTERY_CHARGING_STATE_ACTIVE = 1;
        public const int REWASD_CONTROLLER_BATTERY_CHARGING_STATE_ERROR = 2;
        public const int REWASD_CONTROLLER_BATTERY_CHARGING_STATE_UNKNOWN = 3;

        /// <summary>
        /// Battery level codes rise with charge, 0 (critical) to 3 (high), so levels can be
        /// compared numerically, for example level &lt;= REWASD_CONTROLLER_BATTERY_LEVEL_LOW.
        /// CRITICAL is 0, so an uninitialized level reads as critical.
        /// </summary>
        public const int REWASD_CONTROLLER_BATTERY_LEVEL_CRITICAL = 0;
        public const int REWASD_CONTROLLER_BATTERY_LEVEL_LOW = 1;
        public const int REWASD_CONTROLLER_BATTERY_LEVEL_MEDIUM = 2;
        /// <summary>
        /// High is 3, the top of the level scale.
        /// </summary>
        public const int REWASD_CONTROLLER_BATTERY_LEVEL_HIGH = 3;

        /// <summary>
        /// Fixed bound of 64 for controller description text, the same number as the model GUIDs'
        /// structure does not involve; code sizing a description buffer uses this constant.
        /// </summary>
        public const int REWASD_CONTROLLER_DESCRIPTION_LENGTH = 64;

        /// <summary>
        /// Controller property flags, one bit each from 0x00000001 up to 0x40000000 (bits 0 to 30);
        /// no property uses bit 31. Test a property with (props &amp; FLAG) != 0. For example,
        /// 0x00000301 has analog triggers (0x1), Bluetooth (0x100) and rumble (0x200).
        /// </summary>
        public const uint REWASD_CONTROLLER_PROPERTY_ANALOG_TRIGGERS = 0x00000001;
        public const uint REWASD_CONTROLLER_PROPERTY_POWER_DOWN = 0x00000002;
        public const uint REWASD_CONTROLLER_PROPERTY_POWER_MANAGEMENT = 0x00000004;
        public const uint REWASD_CONTROLLER_PROPERTY_ACCELEROMETER = 0x00000008;
        public const uint REWASD_CONTROLLER_PROPERTY_GYROSCOPE = 0x00000010;
        public const uint REWASD_CONTROLLER_PROPERTY_TOUCHPAD = 0x00000020;
        public const uint REWASD_CONTROLLER_PROPERTY_TILT_MODE_2 = 0x00000040;
        public const uint REWASD_CONTROLLER_PROPERTY_CHATPAD = 0x00000080;
        /// <summary>
        /// Bit 8 (0x100); it describes the connection as a property bit, separate from the
        /// REWASD_CONTROLLER_CONNECTION_TYPE codes.
        /// </summary>
        public const uint REWASD_CONTROLLER_PROPERTY_BLUETOOTH = 0x00000100;
        public const uint REWASD_CONTROLLER_PROPERTY_RUMBLE = 0x00000200;
        public const uint REWASD_CONTROLLER_PROPERTY_TRIGGER_RUMBLE = 0x00000400;
        public const uint REWASD_CONTROLLER_PROPERTY_RGB_LED = 0x00000800;
        public const uint REWASD_CONTROLLER_PROPERTY_MASTER_ADDRESS = 0x00001000;
        /// <summary>
        /// Lacks PROPERTY in its name but sits in the same property bit sequence at bit 13
        /// (0x2000), so it belongs to the same flag word.
        /// </summary>
        public const uint REWASD_CONTROLLER_PHYSICAL_OUTPUT_AND_DEBUG = 0x00002000;
        public const uint REWASD_CONTROLLER_PROPERTY_GYRO_HARDWARE_CALIB = 0x00004000;
        public const uint REWASD_CONTROLLER_PROPERTY_GYRO_MANUAL_CALIB = 0x00008000;
        /// <summary>
        /// Bit 16 (0x10000).
        /// </summary>
        public const uint REWASD_CONTROLLER_PROPERTY_ADAPTIVE_TRIGGERS = 0x00010000;
        public const uint REWASD_CONTROLLER_PROPERTY_STEAM_EXTENDED = 0x00020000;
        public const uint REWASD_CONTROLLER_PROPERTY_OUTPUT_HIDDEN_ONLY = 0x00040000;
        public const uint REWASD_CONTROLLER_PROPERTY_KBD_MOUSE_INPUT = 0x00080000;
        /// <summary>
        /// Two separate bits, disabled at 0x100000 and active at 0x200000. Both clear is a third
        /// state of its own, so a test for one bit does not imply the other.
        /// </summary>
        public const uint REWASD_CONTROLLER_PROPERTY_WII_MOTION_PLUS_DISABLED = 0x00100000;
        /// <summary>
        /// Bit 21 (0x200000), the second of the pair.
        /// </summary>
        public const uint REWASD_CONTROLLER_PROPERTY_WII_MOTION_PLUS_ACTIVE = 0x00200000;
        /// <summary>
        /// Bit 22 (0x400000).
        /// </summary>
        public const uint REWASD_CONTROLLER_PROPERTY_RIGHT = 0x00400000;
        /// <summary>
        /// Bit 23 (0x800000), the last bit before the ABSOLUTE group.
        /// </summary>
        public const uint REWASD_CONTROLLER_PROPERTY_TOUCH_PRESSURE = 0x00800000;

        /// <summary>
        /// The ABSOLUTE group takes five consecutive bits, 24 to 28 (0x01000000 to 0x10000000).
        /// ORing all five gives 0x1F000000.
        /// </summary>
        public const uint REWASD_CONTROLLER_PROPERTY_BASS_ABSOLUTE = 0x01000000;
        public const uint REWASD_CONTROLLER_PROPERTY_TREBLE_ABSOLUTE = 0x02000000;
        public const uint REWASD_CONTROLLER_PROPERTY_VOLUME_ABSOLUTE = 0x04000000;
        public const uint REWASD_CONTROLLER_PROPERTY_BALANCE_ABSOLUTE = 0x08000000;
        public const uint REWASD_CONTROLLER_PROPERTY_BRIGHTNESS_ABSOLUTE = 0x10000000;
        /// <summary>
        /// Bit 29 (0x20000000).
        /// </summary>
        public const uint REWASD_CONTROLLER_PROPERTY_EXCLUSIVE_SUPPORT = 0x20000000;
        /// <summary>
        /// Bit 30 (0x40000000), the highest property bit; a new property can only take bit 31,
        /// 0x80000000, which needs the uint type these constants already use.
        /// </summary>
        public const uint REWASD_CONTROLLER_PROPERTY_ADVANCED_CALIBRATION = 0x40000000;

        /**
 *\brief Maximum number of effects supported by virtual input device.
 */
        public const int VIRTUAL_DI_MAX_EFFECTS = 16;

        // types
        public const int REWASD_FFB_TYPE_CONSTANT_FORCE = 1;
        /// <summary>
        /// Force-feedback effect type codes run 1 to 12 with no code for 0, so a zeroed type field
        /// matches no effect. These are plain codes, not flags, and differ from the limit
        /// VIRTUAL_DI_MAX_EFFECTS of 16, which bounds how many effects exist at once.
        /// </summary>
        public const int REWASD_FFB_TYPE_RAMP = 2;
        /// <summary>
        /// Codes 3 to 7 are the periodic waveform types in a single run.
        /// </summary>
        public const int REWASD_FFB_TYPE_SQUARE = 3;
        public const int REWASD_FFB_TYPE_SINE = 4;
        public const int REWASD_FFB_TYPE_TRIANGLE = 5;
        public const int REWASD_FFB_TYPE_SAWTOOTHUP = 6;
        public const int REWASD_FFB_TYPE_SAWTOOTHDOWN = 7;
        /// <summary>
        /// Codes 8 to 11 are the condition types, again consecutive.
        /// </summary>
        public const int REWASD_FFB_TYPE_SPRING = 8;
        public const int REWASD_FFB_TYPE_DAMPER = 9;
        public const int REWASD_FFB_TYPE_INERTIA = 10;
        public const int REWASD_FFB_TYPE_FRICTION = 11;
        /// <summary>
        /// Custom force is 12, the highest effect code.
        /// </summary>
        public const int REWASD_FFB_TYPE_CUSTOM_FORCE = 12;

        /// <summary>
        /// Controller option flags, bits 0 to 14 (0x1 to 0x4000). Several sit as a CHANGE bit
        /// followed by a value bit. For example, 0x300 = CHANGE_MOTION_PLUS | MOTION_PLUS_DISABLED
        /// sets both bits of that pair.
        /// </summary>
        public const uint REWASD_SET_CONTROLLER_OPTIONS_POWER_DOWN = 0x00000001;
        public const uint REWASD_SET_CONTROLLER_OPTIONS_CHANGE_MASTER_ADDRESS = 0x00000002;
        public const uint REWASD_SET_CONTROLLER_OPTIONS_CHANGE_NINTENDO_FREQUENCY = 0x00000004;
        public const uint REWASD_SET_CONTROLLER_OPTIONS_SET_KBD_MOUSE_INPUT = 0x00000008;
        /// <summary>
        /// Bit 0x10, directly followed by MANUAL_GYRO_CALIB at 0x20, forming a CHANGE bit and value
        /// bit pair.
        /// </summary>
        public const uint REWASD_SET_CONTROLLER_OPTIONS_CHANGE_GYRO_CALIB = 0x00000010;
        /// <summary>
        /// Value bit 0x20 of the gyro calibration pair; leaving it clear while 0x10 is set gives a
        /// different combination than omitting 0x10.
        /// </summary>
        public const uint REWASD_SET_CONTROLLER_OPTIONS_MANUAL_GYRO_CALIB = 0x00000020;
        /// <summary>
        /// Software and hardware calibration triggers are separate bits, 0x40 and 0x80, so both can
        /// be set in one word.
        /// </summary>
        public const uint REWASD_SET_CONTROLLER_OPTIONS_TRIGGER_SOFTWARE_GYRO_CALIB = 0x00000040;
        public const uint REWASD_SET_CONTROLLER_OPTIONS_TRIGGER_HARDWARE_GYRO_CALIB = 0x00000080;
        /// <summary>
        /// Bit 0x100, paired with MOTION_PLUS_DISABLED at 0x200.
        /// </summary>
        public const uint REWASD_SET_CONTROLLER_OPTIONS_CHANGE_MOTION_PLUS = 0x00000100;
        public const uint REWASD_SET_CONTROLLER_OPTIONS_MOTION_PLUS_DISABLED = 0x00000200;
        /// <summary>
        /// Accelerometer calibration has three separate bits, start 0x400, continue 0x800 and
        /// cancel 0x1000, rather than one code field. Setting more than one gives a combined value
        /// such as 0x1C00.
        /// </summary>
        public const uint REWASD_SET_CONTROLLER_OPTIONS_START_ACCEL_CALIB = 0x00000400;
        public const uint REWASD_SET_CONTROLLER_OPTIONS_CONTINUE_ACCEL_CALIB = 0x00000800;
        public const uint REWASD_SET_CONTROLLER_OPTIONS_CANCEL_ACCEL_CALIB = 0x00001000;
        /// <summary>
        /// Bit 0x2000.
        /// </summary>
        public const uint REWASD_SET_CONTROLLER_OPTIONS_SWITCH_TO_HID_MODE = 0x00002000;
        /// <summary>
        /// Bit 0x4000, the highest option bit.
        /// </summary>
        public const uint REWASD_SET_CONTROLLER_OPTIONS_NEPTUNE_INTENSITY = 0x00004000;

        /// <summary>
        /// LED flags take bits 0 to 4 (0x01 to 0x10) and are combined by OR, for example NORMAL |
        /// FORCE = 0x11.
        /// </summary>
        public const uint REWASD_SET_LED_FLAG_NORMAL = 0x01;
        public const uint REWASD_SET_LED_FLAG_USER = 0x02;
        public const uint REWASD_SET_LED_FLAG_OPTIONS = 0x04;
        public const uint REWASD_SET_LED_FLAG_DEFAULT = 0x08;
        /// <summary>
        /// FORCE is 0x10, the highest LED flag, so all five together give 0x1F.
        /// </summary>
        public const uint REWASD_SET_LED_FLAG_FORCE = 0x10;

        /// <summary>
        /// The only LED option bit defined here, 0x1; it is a separate word from the
        /// REWASD_SET_LED_FLAG values even though both start at 0x1.
        /// </summary>
        public const uint REWASD_DUALSENSE_LED_OPTION_MIC_PULSATING = 0x00000001;

        /// <summary>
        /// One bit per trigger, so both triggers are addressed together with LEFT | RIGHT = 0x3.
        /// </summary>
        public const uint REWASD_COMMAND_SET_ADAPTIVE_TRIGGER_LEFT = 0x00000001;
        /// <summary>
        /// Right trigger, 0x2.
        /// </summary>
        public const uint REWASD_COMMAND_SET_ADAPTIVE_TRIGGER_RIGHT = 0x00000002;

        /**
         *\brief Maximum size of license data.
         */
        public const uint MAX_REWASD_LICENSE_DATA_LENGTH = (64 * 1024);

        /**
         *\brief Maximum number of radios.
         */
        public const int REWASD_MAX_RADIOS = 256;

        /// <summary>
        /// Radio flags, two independent bits, 0x1 and 0x2.
        /// </summary>
        public const uint REWASD_RADIO_FLAG_LIAC = 0x00000001;
        /// <summary>
        /// Bit 0x2 of the radio flag word.
        /// </summary>
        public const uint REWASD_RADIO_FLAG_SNIFF_MODE = 0x00000002;

        /**
 *\brief Scan timeout in ms.
 */
        public const int REWASD_BLUETOOTH_SCAN_TIMEOUT = 3000;

        /**
         *\brief Maximum number of bluetooth devices to scan.
         */
        public const int REWASD_MAX_BLUETOOTH_DEVICES = 256;

        /// <summary>
        /// Scan flags form their own word. REWASD_BLUETOOTH_SCAN_FLAG_LIAC is 0x2 here, while
        /// REWASD_RADIO_FLAG_LIAC is 0x1, so a flag from one word must not be tested against the
        /// other.
        /// </summary>
        public const uint REWASD_BLUETOOTH_SCAN_FLAG_NEW = 0x00000001;
        /// <summary>
        /// LIAC scan bit 0x2; compare with REWASD_RADIO_FLAG_LIAC at 0x1 in the radio word.
        /// </summary>
        public const uint REWASD_BLUETOOTH_SCAN_FLAG_LIAC = 0x00000002;

        /// <summary>
        /// Guid cannot be a C# const, so the GUIDs are static fields set before first access. Each
        /// is built field by field: the first argument is the first group of eight hex digits, the
        /// next two arguments are the four-digit groups, and the eight bytes give the last two
        /// groups in order. Guid is a struct, so reading a field copies the value.
        /// </summary>
        public static Guid GUID_DEVINTERFACE_HIDGAMEMAP = new Guid(0x1af13306, 0x7a51, 0x46b1, 0xad, 0xc2, 0xec, 0x18, 0xa9, 0xf8, 0x0d, 0xcc);

        /// <summary>
        /// Device model GUIDs, built the same way as the interface GUID above. Each model gets its
        /// own value.
        /// </summary>
        public static Guid GUID_DEVICE_MODEL_REWASD_360 = new Guid(0x095094b0, 0xe3d8, 0x4048, 0xb7, 0x74, 0x97, 0xeb, 0x6c, 0xfe, 0x9a, 0x14);
        public static Guid GUID_DEVICE_MODEL_REWASD_DS4_USB = new Guid(0x604e0a81, 0x3389, 0x4d3b, 0x8d, 0xbb, 0x0c, 0x69, 0x00, 0x14, 0x14, 0x71);
        /// <summary>
        /// USB and Bluetooth variants of one model get separate GUIDs, so a lookup by model GUID
        /// has to list both.
        /// </summary>
        public static Guid GUID_DEVICE_MODEL_REWASD_DS4_BTH = new Guid(0x9eef9192, 0xeec6, 0x4376, 0xae, 0x17, 0xc4, 0x5e, 0xec, 0x8e, 0xa0, 0xd9);
        public static Guid GUID_DEVICE_MODEL_REWASD_ONE_BTH = new Guid(0x3a2d10d4, 0x5624, 0x49f6, 0xb3, 0x21, 0x18, 0x71, 0x1e, 0xc7, 0x65, 0xea);

        /// <summary>
        /// Another USB and Bluetooth pair with separate GUIDs.
        /// </summary>
        public static Guid GUID_DEVICE_MODEL_SWITCH_PRO_USB = new Guid(0xf5f51719, 0xb5d9, 0x4ae2, 0xb9, 0x6d, 0x57, 0xa7, 0x6b, 0x9e, 0xbd, 0x1a);
        public static Guid GUID_DEVICE_MODEL_SWITCH_PRO_BTH = new Guid(0x2bf2f64a, 0x8b12, 0x44e3, 0xaa, 0x6e, 0x34, 0xfd, 0x32, 0x41, 0x0e, 0x69);

        /// <summary>
        /// Another USB and Bluetooth pair, again with one GUID per connection.
        /// </summary>
        public static Guid GUID_DEVICE_MODEL_REWASD_DS3_USB = new Guid(0x9c921da2, 0x97e6, 0x4596, 0x84, 0x2a, 0x22, 0x15, 0x19, 0x35, 0xe9, 0x3e);
        public static Guid GUID_DEVICE_MODEL_REWASD_DS3_BTH = new Guid(0x142678d1, 0xa6db, 0x46a4, 0xb5, 0xc6, 0x8f, 0xe7, 0x39, 0x38, 0x02, 0xbc);

        /// <summary>
        /// Joystick model GUID, the last member of the class; unlike the pairs above, it has a
        /// single USB entry.
        /// </summary>
        public static Guid GUID_DEVICE_MODEL_REWASD_JOYSTICK_USB = new Guid(0xf19c503e, 0x9f73, 0x430c, 0xb6, 0x46, 0x62, 0x13, 0x88, 0xac, 0xea, 0xff);
    }
}
