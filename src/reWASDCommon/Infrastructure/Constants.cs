/*
 * Holds the defaults and limits that the rest of the program shares. These cover folder paths
 * built once when the type initializes, registry subkey and value names, link templates with
 * format placeholders, and message and mutex names. They also give the numeric ranges for sticks,
 * triggers, gyro, touchpads, rumble, macros and press timing. Almost every member is a
 * compile-time const, so assemblies that reference one get its value copied in at build time and
 * must be rebuilt after a change. The only shared mutable state is a few public static fields.
 * Five of them are press times, which start at their defaults and are overwritten when
 * InitAppSettingsFromRegistry runs, so code that reads them before that call sees the defaults.
 */
using JalraLia.NET.Base.ColorStuff;
using JalraLia.NET.Base.Utils;
using System;
using System.IO;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure
{
    /// <summary>
    /// Static class, so it cannot be instantiated and every member is reached through the type
    /// name. Its static readonly fields are computed by the type initializer the first time the
    /// class is used.
    /// </summary>
    public static partial class Constants
    {
        /// <summary>
        /// Declared static readonly rather than const because the folder is only known at run time,
        /// from the machine-wide application data location plus a vendor folder and a product
        /// folder.
        /// </summary>
        public static readonly string PROGRAMM_DATA_DIRECTORY_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "JalraLia", "reWASD");

        /// <summary>
        /// Checks whether the public documents folder exists when the type initializes. If it does,
        /// the product folder goes under it; if not, it goes under the vendor folder in common
        /// application data. The check runs only once, so a folder created later does not change
        /// the value for the rest of the process.
        /// </summary>
        public static readonly string COMMON_DOCUMENTS_DIRECTORY_PATH = Path.Combine(
                                                                            !Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments)) ?
                                                                                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "JalraLia") :
                                                                                Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "reWASD");
        public static readonly string WEB_PRODUCT_USER_AGENT = "reWASD 7.2.9014";

        public static readonly string GAMEPAD_HARDWARE_CONFIGURATION_FILE_NAME = "_Config.bin";
        public static readonly string LOG_ROOT_PATH = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "reWASD"), "Logs");
        public const string DEBUG_REG_PATH = "Debug";
        /// <summary>
        /// Upper bound on layers. It is a byte, so any replacement value must stay within 0..255 or
        /// the const will not compile.
        /// </summary>
        public const byte MaxLayersCount = 12;
        /// <summary>
        /// Public static and writable, unlike the consts around it, so any code can switch this for
        /// the whole process and every later reader sees the new value.
        /// </summary>
        public static bool DynamicShifts = true;
        public static bool CreateRadialMenuShift = true;
        /// <summary>
        /// The Local\ prefix puts the mutex in the current session's namespace, so instances in
        /// different user sessions do not see each other's mutex.
        /// </summary>
        public const string sEngineMutexName = @"Local\{87C5FA79-B4CB-429F-836B-1515F4C93438}";

        public const double MAIN_WINDOW_DEFAULT_WIDTH = 1280;
        public const double MAIN_WINDOW_DEFAULT_HEIGHT = 800;
        /// <summary>
        /// Subkey path that InitAppSettingsFromRegistry hands to RegistryHelper, together with the
        /// five value names that follow. Renaming either one makes previously saved timings
        /// unreachable, and the defaults are used instead.
        /// </summary>
        public const string ACTIVATORS_REG_PATH = "Config\\Activators";

        public const string REG_ACTIVATOR_SINGLE = "ActivatorsSingle";
        public const string REG_ACTIVATOR_DOUBLE = "ActivatorsDouble";
        public const string REG_ACTIVATOR_LONG = "ActivatorsLong";
        public const string REG_SHORTCUT_PRESS_TIME = "ShortcutPressTime";
        public const string REG_SLOT_HOTKEY_PRESS_TIME = "SlotHotkeyPressTime";

        /// <summary>
        /// Live press timings that the rest of the program reads. The start values 150, 300, 300,
        /// 50 and 500 equal SingleWaitTimeDefaultInMs, DoubleWaitTimeDefaultInMs,
        /// LongWaitTimeDefaultInMs, ShortcutPressTimeDefaultInMs and
        /// SlotHotkeyPressTimeDefaultInMs. Behaviour is therefore the same before
        /// InitAppSettingsFromRegistry runs and after it runs on a registry holding none of the
        /// values.
        /// </summary>
        public static ushort SingleWaitTimeInMs = 150;
        public static ushort DoubleWaitTimeInMs = 300;
        public static ushort LongWaitTimeInMs = 300;
        public static ushort ShortcutPressTimeInMs = 50;
        public static ushort SlotHotkeyPressTimeInMs = 500;

        /// <summary>
        /// Identifier strings for individually sold features. FULL_PACK_GUID names the bundle of
        /// all of them instead of a single feature.
        /// </summary>
        public const string ADVANCED_MAPPING_FEATURE_GUID = "advanced-mapping";
        public const string MACROS_FEATURE_GUID = "macros";
        public const string FOUR_SLOTS_FEATURE_GUID = "four-slots";
        public const string RADIAL_MENU_FEATURE_GUID = "radial-menu";
        public const string RAPID_FIRE_FEATURE_GUID = "rapid-fire";
        public const string MOBILE_CONTROLLER_FEATURE_GUID = "mobile-controller";
        public const string FULL_PACK_GUID = "bundle";
        /// <summary>
        /// Two separate threshold sets. The engine-controller pair (10, 20) and the general triple
        /// (20, 40, 80) are each in ascending order, and the critical, low and medium limits should
        /// stay ordered that way.
        /// </summary>
        public const uint BatteryEngineControllerCriticalLimit = 10;
        public const uint BatteryEngineControllerLowLimit = 20;
        public const uint BatteryCriticalLimit = 20;
        public const uint BatteryLowLimit = 40;
        public const uint BatteryMediumLimit = 80;

        public const string MainWindowRestoreMessage = "XBOXEliteWPFWPFRestoreWindow";
        /// <summary>
        /// Built once from equal red, green and blue channels of 85, so it is a neutral gray.
        /// Declared static readonly because a Color value cannot be a const.
        /// </summary>
        public static readonly Color RadialMenuSectorItemSectorColor = Color.FromRgb(85, 85, 85);
        /// <summary>
        /// Negative, so it can never match a real position in an icon list.
        /// </summary>
        public const int RadialMenuSectorItemIconIndex = -1;

        /// <summary>
        /// Static readonly and not const, so it cannot appear in constant expressions, attribute
        /// arguments or switch case labels.
        /// </summary>
        public static readonly long CompositeSubDevicesCount = 4;

        // Links
        public const string BuyUrl = "https://www.shop-site.example/cart/buy_check?abbr=rewasd&utm_campaign=rewasd2&utm_source=app&utm_medium=license";
        public const string SupportUrl = "https://www.shop-site.example/contacts/producttechnicalsupport";
        public const string CommunityUrl = "https://www.app-site.example/community/";
        public const string PrivacyUrl = "https://www.app-site.example/privacy";
        public const string TermsOfUseUrl = "https://www.app-site.example/terms-of-use";
        public const string EULAUrl = "https://www.app-site.example/eula";
        public const string ChangeLicenseUrl = "https://www.shop-site.example/cart/buy_check?abbr=rewasd";
        /// <summary>
        /// {0} is a composite-format placeholder for a single feature identifier, filled in before
        /// the link is opened.
        /// </summary>
        public const string BuyFeatureFromFreeLicenseUrl = "https://www.shop-site.example/cart/buy_check?abbr=rewasd&features[]={0}&utm_campaign=rewasd2&utm_source=app&utm_medium=feature";
        /// <summary>
        /// Takes two arguments: {0} is the license serial and {1} is one feature identifier.
        /// </summary>
        public const string BuyFeatureFromPaidLicenseUrl = "https://www.shop-site.example/cart/set_upgrade?config[type]=features&config[serial]={0}&config[features][]={1}&utm_campaign=rewasd2&utm_source=app&utm_medium=feature";

        /// <summary>
        /// {0} sits directly in front of the fixed query text with no separator, so whatever is
        /// inserted must end with '&amp;' itself. Otherwise it fuses with the next parameter name.
        /// </summary>
        public const string BuyFeaturesFromFreeLicenseUrl = "https://www.shop-site.example/cart/buy_check?abbr=rewasd&{0}utm_campaign=rewasd2&utm_source=app&utm_medium=feature";
        /// <summary>
        /// {0} is the serial and {1} is the inserted feature query. As in
        /// BuyFeaturesFromFreeLicenseUrl, {1} must end with '&amp;' because the fixed parameters
        /// follow it with no separator.
        /// </summary>
        public const string BuyFeaturesFromPaidLicenseUrl = "https://www.shop-site.example/cart/set_upgrade?config[type]=features&config[serial]={0}&{1}utm_campaign=rewasd2&utm_source=app&utm_medium=feature";

        /// <summary>
        /// {0} receives the serial of the expired trial license.
        /// </summary>
        public const string BuyTryTrialExpiredLicenseUrl = "https://www.shop-site.example/cart/set_upgrade?config[type]=update&config[serial]={0}";

        public const string BuyFullPackUrl = "https://www.shop-site.example/cart/buy_check?abbr=rewasd&features_bundle=true&utm_campaign=rewasd2&utm_source=app&utm_medium=fullpack";
        /// <summary>
        /// The paid variant of the bundle link needs the serial in {0}; BuyFullPackUrl takes no
        /// arguments.
        /// </summary>
        public const string BuyFullPackPaidUrl = "https://www.shop-site.example/cart/set_upgrade?config[type]=features_bundle&config[serial]={0}&utm_campaign=rewasd2&utm_source=app&utm_medium=fullpack";
        /// <summary>
        /// Expects three arguments joined by dots. For example, 7, 2 and 0 produce a path ending in
        /// release-7.2.0.
        /// </summary>
        public const string ReleaseNotesUrl = "https://www.app-site.example/releases/release-{0}.{1}.{2}";
        public const string LastVersionUrl = "https://www.app-site.example/download";
        /// <summary>
        /// {0} is a locale code and {1} is the paid flag, both inserted as query text.
        /// </summary>
        public const string FeaturesPricesUrl = "https://secure.vendor-site.example/license/features/software_abbr/reWASD/locale/{0}?paid={1}";
        /// <summary>
        /// {0} lands after '#', so it selects a fragment on the page rather than changing the
        /// request.
        /// </summary>
        public const string LearnMoreUrl = "https://www.app-site.example/advanced-controller-mapping?utm_campaign=rewasd2&utm_source=app&utm_medium=learn#{0}";
        public const string ContactUsUri = "https://www.app-site.example/#contacts";
        public const string OnlineHelpUrl = "http://help.app-site.example/";
        public const string HelpSupportUrl = "https://www.app-site.example/help?utm_campaign=rewasd&utm_source=app&utm_medium=help";
        public const string Esp32HelpSupportUrl = "https://help.app-site.example/external-devices/esp32-bluetooth-adapter.html";
        public const string DiscordUrl = "https://discord.gg/vT3udBf";
        public const string FacebookUrl = "https://www.facebook.com/reWASDapp/";
        public const string ForumUrl = "https://forum.app-site.example/";

        public const string MacroHelpUrl = "https://www.app-site.example/macro-controller/#howto";

        public const string AccountPageUrl = "https://www.shop-site.example/account/serials";
        /// <summary>
        /// {0} fills the product abbreviation parameter and {1} the system key, while the coupon
        /// code stays fixed.
        /// </summary>
        public const string BuyTrialWarningLicensePageUrl = "https://www.shop-site.example/cart/buy_check?abbr={0}&coupon_code=30offultra&system_key={1}";

        public const string BlackListOverlayDirectXUrl = "https://services.app-site.example/rewasd/games/processNames";

        // ESP32
        public const int ESP32MaxLatencySpeed = 8;
        /// <summary>
        /// Applied latency setting. It lies within the ceiling given by ESP32MaxLatencySpeed (8).
        /// </summary>
        public const int ESP32SetLatencySpeed = 2;


        // Registry
        public const string MACHINE_TYPE_REG_PATH = "MachineType";
        /// <summary>
        /// Value names stored under the MachineType subkey; the subkey and the first value share
        /// the same string.
        /// </summary>
        public const string REG_MACHINE_TYPE = "MachineType";
        public const string REG_MACHINE_SERVICE_TYPE = "MachineServiceType";
        public const string REG_MACHINE_TYPE_DESCRIPTION = "MachineTypeDescription";
        /// <summary>
        /// Subkey whose values (the names below it) supply test overrides, such as a forced battery
        /// level or vendor and product ids.
        /// </summary>
        public const string AUTOTESTS_REG_PATH = "Autotests";
        public const string AutoTestVirtualFlagShowInService = "VirtualFlagShowInService";
        public const string Esp32WrongBootMode = "Esp32WrongBootMode";
        public const string AutoTestDriverFlagVirtualUsbHubPresent = "DriverFlagVirtualUsbHubPresent";
        public const string AutoTestBatteryLevel = "BatteryLevel";
        public const string AutoTestVendorId = "VendorId";
        public const string AutoTestProductId = "ProductId";

        // Radial menu
        public const bool RadialMenu_IsTintedBackground = true;
        /// <summary>
        /// Radial menu defaults: scale 60, background tint 40, control delay 300 with a ceiling of
        /// 5000, and an opening delay of 500 that is off by default.
        /// </summary>
        public const int RadialMenu_Scale = 60;
        public const string RadialMenu_Monitor = "";
        public const int RadialMenu_TintBackground = 40;
        public const int RadialMenu_DelayControls = 300;
        public const double RadialMenu_DelayControlsMax = 5000;
        public const bool RadialMenu_IsDelayBeforeOpening = false;
        public const int RadialMenu_DelayBeforeOpening = 500;
        public const bool RadialMenu_IsCloseOnApply = true;
        public const string RadialMenuPresetPath = "OverlayRadialMenu"; // Radial menu presets folder uses to save presets if default preset was changed.
        public const string RadialMenuPresetFile = "DefaultRadialMenu.rewasd"; // Default radial menu preset file name.
        /// <summary>
        /// Centered on both axes by default. The two offsets below still hold 50 each.
        /// </summary>
        public const HorizontalAlignment RadialMenu_HorizontalAlignment = HorizontalAlignment.Center;
        public const VerticalAlignment RadialMenu_VerticalAlignment = VerticalAlignment.Center;
        public const int RadialMenu_HorizontalOffset = 50;
        public const int RadialMenu_VerticalOffset = 50;
        public const bool RadialMenu_IsAnimationAllowed = true;

        /// <summary>
        /// Absolute path under the machine hive's service configuration area, unlike
        /// ACTIVATORS_REG_PATH, which is relative. REG_NAME_VID_ENABLED is a value name inside this
        /// key.
        /// </summary>
        public const string REG_PATH_HIDGAMEMAP_PARAM = @"SYSTEM\CurrentControlSet\Services\hidgamemap\Parameters";
        public const string REG_NAME_VID_ENABLED = "VirtualInputDeviceEnabled";

        // Profiles
        public const string ManifestCommonResourceDefaultProfile = "reWASDCommon.Profiles.Default.rewasd";
        /// <summary>
        /// The file parts of these resource names are the same strings as LizardProfileName,
        /// SteamDeckLizardProfileName and DefaultProfileName further down.
        /// </summary>
        public const string ManifestCommonResourceLizardProfile = "reWASDCommon.Profiles.LizardMode.rewasd";
        public const string ManifestCommonResourceDefaultRadialMenuProfile = "reWASDCommon.Profiles.DefaultRadialMenu.rewasd";
        public const string ManifestCommonResourceSteamDeckLizardProfile = "reWASDCommon.Profiles.SteamDeckLizardMode.rewasd";
        public const string ManifestEngineResourceDefaultProfile = "reWASDEngine.Profiles.Default.rewasd";
        // Config JSON schema
        public const string ManifestUIResourceJSONSchema = "reWASDUI.Infrastructure.JSON.configjsonschema.ConfigJSONSchema_3.0.json";

        // Device's constants
        public const uint DefaultBaudRate = 500000;
        /// <summary>
        /// Number of reconnect attempts before giving up, as opposed to a delay value.
        /// </summary>
        public const int ReconnectRetryCount = 5;
        /// <summary>
        /// Deadzone default of 150 against a ceiling of 1500; the multiplier of 16 is kept as a
        /// separate constant.
        /// </summary>
        public const ushort ExternalNintendoSwitchProStickFlashDeadzone = 150;
        public const ushort ExternalNintendoSwitchProStickFlashDeadzoneMaxValue = 1500;
        public const ushort ExternalNintendoSwitchProStickFlashMultiplier = 16;
        /// <summary>
        /// The three accepted sizes in bytes: 0x214 = 532, 0x21C = 540 and 0x23C = 572.
        /// </summary>
        public const uint AmiiboValidSize01 = 0x214;
        public const uint AmiiboValidSize02 = 0x21C;
        public const uint AmiiboValidSize03 = 0x23C;

        /// <summary>
        /// Friction runs from 0 for mouse output or 1 for stick output up to 100, with 50 as the
        /// default. The time and step ceilings relate as 5200 / 1300 = 4 ms per step.
        /// </summary>
        public const ushort TrackballFrictionDefault = 50;
        public const ushort TrackballFrictionMouseMin = 0;
        public const ushort TrackballFrictionStickMin = 1;
        public const ushort TrackballFrictionMax = 100;
        public const ushort TrackballFrictionMaxTimeInMs = 5200;
        public const ushort TrackballFrictionMaxUnitSteps = 1300;

        public const string NeedAdvancedFeatureMouseStick = "NeedAdvancedFeatureMouseStick";

        public const string LizardProfileName = "LizardMode.rewasd";
        public const string SteamDeckLizardProfileName = "SteamDeckLizardMode.rewasd";
        public const string DefaultProfileName = "Default.rewasd";

        /// <summary>
        /// Opacity factor from 0 to 1, so 0.1 keeps a tenth of the brush's opacity.
        /// </summary>
        public const double SEMI_TRANSPARENT_OPACITY_FOR_COLLECTION_BRUSHES = 0.1;

        // Message constants.
        public const string REWASD_MESSAGE_CONTROLLER_CHANGED = "JalraLiaReWASD_msg_1";
        /// <summary>
        /// Message name strings. Sender and receiver must use exactly the same text, so editing one
        /// side alone breaks delivery.
        /// </summary>
        public const string REWASD_MESSAGE_SERVICE_PROFILES_CHANGED = "JalraLiaReWASD_msg_3";
        public const string REWASD_MESSAGE_REMAP_ON = "JalraLiaReWASD_msg_9";
        public const string REWASD_MESSAGE_INITIALIZED_PERIPHERAL_CHANGED = "JalraLiaReWASD_msg_15";
        public const string REWASD_MESSAGE_REMAP_OFF = "JalraLiaReWASD_msg_16";
        public const string REWASD_MESSAGE_PROFILE_STATE_CHANGED = "JalraLiaReWASD_msg_17";
        public const string REWASD_MESSAGE_GYRO_CALIBRATION_FINISHED = "JalraLiaReWASD_msg_18";

        // messages to test shifts. Based on this message service should make physical controller slot 1 active, etc.
        public const string REWASD_MESSAGE_PHYS_SLOT_1_SELECTED = "JalraLiaReWASD_msg_phys_slot_1";
        /// <summary>
        /// One message per physical slot, numbered 1..4, matching MaxSlots.
        /// </summary>
        public const string REWASD_MESSAGE_PHYS_SLOT_2_SELECTED = "JalraLiaReWASD_msg_phys_slot_2";
        public const string REWASD_MESSAGE_PHYS_SLOT_3_SELECTED = "Disc SoftReWASD_msg_phys_slot_3";
        public const string REWASD_MESSAGE_PHYS_SLOT_4_SELECTED = "JalraLiaReWASD_msg_phys_slot_4";
        public const string REWASD_MESSAGE_MACRO_COMMAND = "JalraLiaReWASD_msg_macro_command";
        public const string REWASD_MESSAGE_EXIT_UNINSTALL = "JalraLiaReWASD_msg_uninstall";
        public const string REWASD_MESSAGE_AMIIBO_UNLOAD_BY_UID = "JalraLiaReWASD_msg_amiibo_unload_uid";
        public const string REWASD_MESSAGE_HONEYPOT_PAIRING_REJECTED = "JalraLiaReWASD_msg_honeypot_pairing_rejected";

        /// <summary>
        /// Also created in the session-local namespace, like sEngineMutexName, but under a
        /// different name, so the two locks are independent.
        /// </summary>
        public const string GUI_MUTEX = @"Local\{DBCA738F-A4CB-4da8-59D2-7BC90CB671EA}";

        public const int REWASD_SERVICE_CHECK_TIME = 50;
        /// <summary>
        /// Four slots, each with at most four sub-configs per layer; both are bytes.
        /// </summary>
        public const byte MaxSlots = 4;
        public const byte MaxSubConfigsForLayer = 4;
        public const string DefaultAppName = "Game";
        public const bool DefaultDiagonalDirections = false;

        /// <summary>
        /// Sub-device indices: the virtual gamepad is 0, keyboard 1, media keyboard 2 and mouse 3.
        /// That makes four indices, the same count as CompositeSubDevicesCount.
        /// </summary>
        public const byte PeripheralKeyboardStandartOrSytemDeviceIndex = 1;
        public const byte PeripheralKeyboardMediaDeviceIndex = 2;
        public const byte PeripheralMouseDeviceIndex = 3;
        public const byte VirtualGamepadDefaultIndex = 0;

        /// <summary>
        /// Native is the default repeat type. The ms values cover the other choices: fast 10, slow
        /// 50, random 30 and disabled 0.
        /// </summary>
        public const KeyboardRepeatType VirtualKeyboardRepeatRate = KeyboardRepeatType.Native;
        public const ushort VirtualKeyboardRepeatFastValueInMs = 10;
        public const ushort VirtualKeyboardRepeatDisabledValueInMs = 0;
        public const ushort VirtualKeyboardRepeatSlowValueInMs = 50;
        public const ushort VirtualKeyboardRepeatRandomValueInMs = 30;
        public const double VirtualKeyboardRepeatRandomRange = 0.2;

        public const ushort VirtualKeyboardAnalogFastValueInMs = 30;
        public const bool IsVirtualKeyboardAnalogEnabled = false;

        /// <summary>
        /// Timer periods in a shared unit. Each High variant is shorter than its plain counterpart
        /// (2 against 4).
        /// </summary>
        public const byte RemapTimerPeriod = 2;
        public const byte VirtualTimerPeriod = 4;
        public const byte VirtualTimerPeriodHigh = 2;
        public const byte VirtualTimerRelativePeriod = 2;

        public const byte GyroTiltVirtualTimerPeriod = 4;
        public const byte GyroTiltVirtualTimerPeriodHigh = 2;
        public const byte GyroTiltVirtualTimerRelativePeriod = 1;
        public const byte TouchpadVirtualTimerPeriod = 4;

        /// <summary>
        /// Smoothing runs from 1 to 32. The touchpad-without-smoothing value sits at the minimum of
        /// 1 and the Steam trackpad value at the maximum of 32.
        /// </summary>
        public const byte VirtualMouseSmoothingMin = 1;
        public const byte VirtualMouseSmoothingMax = 32;
        public const byte TouchpadVirtualMouseWithoutSmoothing = 1;
        public const byte SteamTrackpadVirtualMouseSmoothing = 32;
        public const byte GyroVirtualMouseSmoothing = 10;
        public const byte DS4TouchpadVirtualMouseMultiplier = 35;
        public const byte DarkWalkerTouchpadVirtualMouseMultiplier = 45;
        public const byte MouseFlickSmoothingOnStick = 10;
        public const byte MouseFlickSmoothingOnTrackpad = 24;

        public const byte RumblePriority = 1;

        /// <summary>
        /// 255 is the largest value a byte can hold, although these fields are ushort.
        /// </summary>
        public const ushort VirtualStickRelativeDeadzoneValue = 255;
        public const ushort VirtualTriggerRelativeDeadzoneValue = 255;
        public const ushort GyroRelativeDeadzoneValue = 255;

        /// <summary>
        /// 0xee is 238. MaxKeyBytes caps how many bytes one key entry can use.
        /// </summary>
        public const byte MaxKeyboardScanCodes = 0xee;
        public const byte MaxKeyBytes = 4;

        public const byte DoNotInherit = 0x55; // 'U'

        /// <summary>
        /// 32768 does not fit a signed short (its maximum is 32767), which is why this and the
        /// other 32768 limits are ushort.
        /// </summary>
        public const ushort TriggerMaxValue = 32768;

        public const byte RumbleDurationUnit = 10;
        private const byte RumbleDurationInUnits = 15;
        /// <summary>
        /// Duration in units times the 10 ms unit: 15 * 10 = 150 ms. The multiplication is done by
        /// the compiler, so a product outside the uint range would be a build error, not a wrap.
        /// </summary>
        public const uint RumbleDefaultDurationInMS = RumbleDurationInUnits * RumbleDurationUnit;
        public const byte RumbleDurationMaxValueInUnits = 255;
        /// <summary>
        /// 255 units * 10 = 2550 ms, the longest rumble that a byte unit count can express.
        /// </summary>
        public const ushort RumbleDurationMaxValueInMS = RumbleDurationMaxValueInUnits * RumbleDurationUnit;
        /// <summary>
        /// 100 ms equals 10 duration units.
        /// </summary>
        public const ushort RumbleDurationMinValueInMS = 100;
        public const ushort FindGamepadRumbleDurationInMS = 300;
        public const byte FindGamepadRumbleAmplitude = 50;

        /// <summary>
        /// Motor speeds on a 0..100 scale with a default of 80. Trigger rumble defaults to 60 and
        /// is limited to 10..100.
        /// </summary>
        public const byte RumbleLeftMotorSpeed = 80;
        public const byte RumbleRightMotorSpeed = 80;
        public const byte RumbleMotorSpeedMaxValue = 100;

        public const byte RumbleLeftTriggerSpeed = 60;
        public const byte RumbleRightTriggerSpeed = 60;
        public const byte RumbleTriggerSpeedMinValue = 10;
        public const byte RumbleTriggerSpeedMaxValue = 100;

        /// <summary>
        /// Rotation is limited to -90..90, which is why the type is a signed short.
        /// </summary>
        public const short StickRotationMinimum = -90;
        public const short StickRotationMaximum = 90;
        public const ushort DefaultStickSensitivity = 13573;
        public const ushort StickSensitivityMaxValue = 32768;
        public const ushort GyroZonesMaxValue = 32768;
        public const ushort StickZonesMaxValue = 32768;
        public const ushort BumperZonesMaxValue = 255;
        /// <summary>
        /// 0x8000 is 32768, the same ceiling as the stick and gyro zones. TriggerZonesMaxValueOld
        /// (1023) is the ceiling of the older scale, which TriggerZoneMultiplier converts.
        /// </summary>
        public const ushort TriggerZonesMaxValue = 0x8000;
        public const ushort TriggerZonesMaxValueOld = 1023;
        public const ushort MouseZonesMaxValue = 0x8000;
        public const ushort VibrationMaxValue = 100;
        public const ushort DS3AnalogZonesMaxValue = 255;

        public const ushort StickDeadzoneMinimum = 0;

        /// <summary>
        /// Zones step evenly: the left stick by 8306 (7849, 16155, 24461) and the right stick by
        /// 8026 (8689, 16715, 24741). The Y values copy the X values.
        /// </summary>
        public const ushort LeftStickLowZone = 7849;
        public const ushort LeftStickMedZone = 16155;
        public const ushort LeftStickHighZone = 24461;
        public const ushort LeftStickLowZoneY = 7849;
        public const ushort LeftStickMedZoneY = 16155;
        public const ushort LeftStickHighZoneY = 24461;
        public const ushort RightStickLowZone = 8689;
        public const ushort RightStickMedZone = 16715;
        public const ushort RightStickHighZone = 24741;
        public const ushort RightStickLowZoneY = 8689;
        public const ushort RightStickMedZoneY = 16715;
        public const ushort RightStickHighZoneY = 24741;

        /// <summary>
        /// The trackpad low zone starts at its own minimum deadzone, 100.
        /// </summary>
        public const ushort TrackpadDeadzoneMinimum = 100;
        public const ushort TrackpadLowZone = 100;

        public const ushort GyroDeadzoneMinimum = 0;
        /// <summary>
        /// Gyro zones are 50, 4000 and 9000, with identical Y values. The tilt medium and high
        /// zones reuse the left stick's 16155 and 24461.
        /// </summary>
        public const ushort GyroLowZone = 50;
        public const ushort GyroMedZone = 4000;
        public const ushort GyroHighZone = 9000;
        public const ushort GyroLowZoneY = 50;
        public const ushort GyroMedZoneY = 4000;
        public const ushort GyroHighZoneY = 9000;
        public const ushort TiltLowZone = 500;
        public const ushort TiltMedZone = 16155;
        public const ushort TiltHighZone = 24461;
        public const ushort TiltLowZoneY = 500;
        public const ushort TiltMedZoneY = 16155;
        public const ushort TiltHighZoneY = 24461;

        public const ushort AccelLowZone = 4096;
        public const ushort AccelMedZone = 12000;
        public const ushort AccelHighZone = 24000;

        /// <summary>
        /// The low and medium mouse zones are both 100, so only the high zone (16000) gives a
        /// separate step.
        /// </summary>
        public const ushort MouseDeadzoneMinimum = 100;
        public const ushort MouseLowZone = 100;
        public const ushort MouseMedZone = 100;
        public const ushort MouseHighZone = 16000;
        public const ushort MouseLowZoneY = 100;
        public const ushort MouseMedZoneY = 100;
        public const ushort MouseHighZoneY = 16000;

        public const ushort TriggerLowZoneOld = 30;
        public const ushort TriggerMedZoneOld = 361;
        public const ushort TriggerHighZoneOld = 692;
        public const ushort TriggerZoneMultiplier = 32;
        /// <summary>
        /// Converts the old 0..1023 trigger scale to the 0x8000 scale by multiplying by 32: 30 * 32
        /// = 960, 361 * 32 = 11552 and 692 * 32 = 22144. Since 1024 * 32 = 32768, the old ceiling
        /// of 1023 maps to 32736, just below TriggerZonesMaxValue.
        /// </summary>
        public const ushort TriggerLowZone = TriggerLowZoneOld * TriggerZoneMultiplier;
        public const ushort TriggerMedZone = TriggerMedZoneOld * TriggerZoneMultiplier;
        public const ushort TriggerHighZone = TriggerHighZoneOld * TriggerZoneMultiplier;

        public const ushort MinLowZone = 10;

        /// <summary>
        /// Defaults with their ceilings: sensitivity 4 of 100, deflection 8 of 16 and acceleration
        /// 8 of 16.
        /// </summary>
        public const ushort MouseSensitivity = 4;
        public const ushort MouseSensitivityMaxValue = 100;
        public const ushort MouseDeflection = 8;
        public const ushort MouseDeflectionMaxValue = 16;
        public const ushort MouseAcceleration = 8;
        public const ushort MouseAccelerationMaxValue = 16;

        public const ushort WheelDeflection = 13;
        public const ushort WheelDeflectionMaxValue = 16;

        /// <summary>
        /// Flick stick ranges: sensitivity defaults to 500 (maximum 2000), threshold to 20000
        /// (1000..32768) and duration to 100 (0..1500).
        /// </summary>
        public const ushort FlickStickSensitivity = 500;
        public const ushort FlickStickSensitivityMaxValue = 2000;
        public const ushort FlickStickThreshold = 20000;
        public const ushort FlickStickThresholdMinValue = 1000;
        public const ushort FlickStickThresholdMaxValue = 32768;
        public const uint FlickStickDuration = 100;
        public const uint FlickStickDurationMinValue = 0;
        public const uint FlickStickDurationMaxValue = 1500;

        /// <summary>
        /// Each curve preset is two points, each pairing a travel distance with a new value. Values
        /// share the 0..0x8000 scale; for example, 0x1FFE is 8190 and 0x2003 is 8195.
        /// </summary>
        public const ushort StickDeflectionDefaultPoint1TravelDistance = 0x1FFE;
        public const ushort StickDeflectionDefaultPoint1NewValue = 0x2003;
        public const ushort StickDeflectionDefaultPoint2TravelDistance = 0x5FFF;
        public const ushort StickDeflectionDefaultPoint2NewValue = 0x5FFF;

        public const ushort StickDeflectionDelayPoint1TravelDistance = 0x1FFF;
        public const ushort StickDeflectionDelayPoint1NewValue = 0x2003;
        public const ushort StickDeflectionDelayPoint2TravelDistance = 0x6D60;
        public const ushort StickDeflectionDelayPoint2NewValue = 0x4A38;

        public const ushort StickDeflectionAggressivePoint1TravelDistance = 0x2000;
        public const ushort StickDeflectionAggressivePoint1NewValue = 0x2003;
        public const ushort StickDeflectionAggressivePoint2TravelDistance = 0x4650;
        public const ushort StickDeflectionAggressivePoint2NewValue = 0x6590;

        public const ushort StickDeflectionInstantPoint1TravelDistance = 0x2001;
        public const ushort StickDeflectionInstantPoint1NewValue = 0x2003;
        public const ushort StickDeflectionInstantPoint2TravelDistance = 0x2008;
        public const ushort StickDeflectionInstantPoint2NewValue = 0x346B;

        public const ushort StickDeflectionSmoothPoint1TravelDistance = 0x457E;
        public const ushort StickDeflectionSmoothPoint1NewValue = 0x457F;
        public const ushort StickDeflectionSmoothPoint2TravelDistance = 0x6CCC;
        public const ushort StickDeflectionSmoothPoint2NewValue = 0x4E20;

        /// <summary>
        /// The default gyro curve's second point is 0x4000 = 16384 paired with 0x8000 = 32768, the
        /// top of the scale.
        /// </summary>
        public const ushort GyroDeflectionDefaultPoint1TravelDistance = 0x1F40;
        public const ushort GyroDeflectionDefaultPoint1NewValue = 0x3E80;
        public const ushort GyroDeflectionDefaultPoint2TravelDistance = 0x4000;
        public const ushort GyroDeflectionDefaultPoint2NewValue = 0x8000;

        public const ushort GyroDeflectionAggressivePoint1TravelDistance = 0xAAA;
        public const ushort GyroDeflectionAggressivePoint1NewValue = 0x2003;
        public const ushort GyroDeflectionAggressivePoint2TravelDistance = 0x1770;
        public const ushort GyroDeflectionAggressivePoint2NewValue = 0x6590;

        /// <summary>
        /// Both points of this preset have the same new value, 0x426A.
        /// </summary>
        public const ushort GyroDeflectionMinimizedAccelerationPoint1TravelDistance = 0x1F40;
        public const ushort GyroDeflectionMinimizedAccelerationPoint1NewValue = 0x426A;
        public const ushort GyroDeflectionMinimizedAccelerationPoint2TravelDistance = 0x8000;
        public const ushort GyroDeflectionMinimizedAccelerationPoint2NewValue = 0x426A;

        public const ushort TouchpadDeflectionDefaultPoint1TravelDistance = 0x1FFE;
        public const ushort TouchpadDeflectionDefaultPoint1NewValue = 0x2570;
        public const ushort TouchpadDeflectionDefaultPoint2TravelDistance = 0x6D60;
        public const ushort TouchpadDeflectionDefaultPoint2NewValue = 0x8000;

        /// <summary>
        /// Replaces only the second travel distance of the default touchpad curve: 0x4E20 = 20000
        /// instead of 0x6D60 = 28000.
        /// </summary>
        public const ushort DarkWalkerTouchpadDeflectionDefaultPoint2TravelDistance = 0x4E20;

        /// <summary>
        /// Value names for the engine controller's type, per-device guids, presence flags and ids.
        /// </summary>
        public const string EngineControllerType = "EngineControllerType";
        public const string EngineGamepadGuid = "EngineGamepadGuid";
        public const string EngineKeyboardGuid = "EngineKeyboardGuid";
        public const string EngineMouseGuid = "EngineMouseGuid";
        public const string EngineGamepadPresent = "EngineGamepadPresent";
        public const string EngineKeyboardPresent = "EngineKeyboardPresent";
        public const string EngineMousePresent = "EngineMousePresent";
        public const string EngineKeyboardId = "EngineKeyboardId";
        public const string EngineMouseId = "EngineMouseId";

        /// <summary>
        /// Key names for identifying an input device and its virtual substitute.
        /// </summary>
        public const string InputDeviceIDKey = "InputDeviceID";
        public const string InputDeviceNameKey = "InputDeviceName";
        public const string InputDeviceSwitchToVirtualDeviceKey = "SwitchToVirtualDevice";
        public const string InputDeviceMouseKey = "Mouse";
        public const string InputDeviceKeyboardKey = "Keyboard";
        public const string InputDeviceVirtualID = "VirtualID";

        public const ushort DS4TouchpadWidth = 1920;
        public const ushort DS4TouchpadHeight = 942;

        public const ushort DualSenseTouchpadWidth = 1920;
        public const ushort DualSenseTouchpadHeight = 1080;

        /// <summary>
        /// The width and height here are the full ushort range of 65535, while the Steam Deck
        /// values are half of that, 32767.
        /// </summary>
        public const ushort SteamTouchpadWidth = 65535;
        public const ushort SteamTouchpadHeight = 65535;

        public const ushort SteamDeckTouchpadWidth = 32767;
        public const ushort SteamDeckTouchpadHeight = 32767;

        public const ushort NVidiaTouchpadWidth = 300;
        public const ushort NVidiaTouchpadHeight = 200;

        public const ushort DarkWalkerShotPadTouchpadWidth = 1600;
        public const ushort DarkWalkerShotPadTouchpadHeight = 1300;

        /// <summary>
        /// Swipe endpoints sit at one fifth and four fifths of the DS4 touchpad: 1920 / 5 = 384 and
        /// 1920 * 4 / 5 = 1536. Vertically, 942 / 5 = 188.4 and 942 * 4 / 5 = 753.6, which round to
        /// 188 and 754.
        /// </summary>
        public const ushort SwipeStartX = 384;
        public const ushort SwipeEndX = 1536;
        public const ushort SwipeStartY = 188;
        public const ushort SwipeEndY = 754;

        /// <summary>
        /// Zoom fingers move symmetrically about the center x of 960. The left finger goes from 192
        /// to 768 and the right from 1728 to 1152; each start pair and each end pair sums to 1920.
        /// </summary>
        public const ushort ZoomLeftFingerStartX = 192;
        public const ushort ZoomLeftFingerEndX = 768;
        public const ushort ZoomRightFingerStartX = 1728;
        public const ushort ZoomRightFingerEndX = 1152;

        public const byte SwipeTimerPeriod = 4;

        /// <summary>
        /// The 250 ms swipe default is 25 units of 10 ms and lies within 10..10000. The one-finger
        /// and two-finger durations both equal the default.
        /// </summary>
        public const byte SwipeDurationUnit = 10;
        public const ushort SwipeDefaultDurationInMS = 250;
        public const ushort SwipeDurationMinInMs = 10;
        public const ushort SwipeDurationMaxInMs = 10000;
        public const ushort SwipeOneFingerDurationInMs = 250;
        public const ushort SwipeTwoFingersDurationInMs = 250;

        public const byte TotalThresholds = 6;

        /// <summary>
        /// Threshold slots are grouped in threes: left stick 0..2, right stick 3..5, left trigger
        /// 6..8, right trigger 9..11, left stick Y 12..14 and right stick Y 15..17.
        /// </summary>
        public const byte LeftStickLowZoneThresholdIndex = 0;
        public const byte LeftStickMedZoneThresholdIndex = 1;
        public const byte LeftStickHighZoneThresholdIndex = 2;
        public const byte RightStickLowZoneThresholdIndex = 3;
        public const byte RightStickMedZoneThresholdIndex = 4;
        public const byte RightStickHighZoneThresholdIndex = 5;
        public const byte LeftTriggerLowZoneThresholdIndex = 6;
        public const byte LeftTriggerMedZoneThresholdIndex = 7;
        public const byte LeftTriggerHighZoneThresholdIndex = 8;
        public const byte RightTriggerLowZoneThresholdIndex = 9;
        public const byte RightTriggerMedZoneThresholdIndex = 10;
        public const byte RightTriggerHighZoneThresholdIndex = 11;
        public const byte LeftStickLowZoneYThresholdIndex = 12;
        public const byte LeftStickMedZoneYThresholdIndex = 13;
        public const byte LeftStickHighZoneYThresholdIndex = 14;
        public const byte RightStickLowZoneYThresholdIndex = 15;
        public const byte RightStickMedZoneYThresholdIndex = 16;
        public const byte RightStickHighZoneYThresholdIndex = 17;

        /// <summary>
        /// Virtual stick defaults with their ceilings: initial deflection 7000 of 32768, maximum
        /// deflection 32768 (at its ceiling), speed 8 of 16, acceleration 1 of 4 and multiplier 1
        /// of 5.
        /// </summary>
        public const ushort VirtualStickInitialDeflectionMaxValue = 32768;
        public const ushort VirtualStickInitialDeflection = 7000;
        public const ushort VirtualStickMaxDeflectionMaxValue = 32768;
        public const ushort VirtualStickMaxDeflection = 32768;
        public const ushort VirtualStickInitialSpeedMaxValue = 16;
        public const ushort VirtualStickInitialSpeed = 8;
        public const ushort VirtualStickAccelerationMaxValue = 4;
        public const ushort VirtualStickAcceleration = 1;
        public const ushort VirtualStickMultiplierMaxValue = 5;
        public const ushort VirtualStickMultiplier = 1;

        /// <summary>
        /// Virtual gyro defaults with their ceilings: initial deflection 1 and maximum deflection
        /// 50 (both of 300), acceleration 0 of 256 and multiplier 300 of 2000.
        /// </summary>
        public const ushort VirtualGyroInitialDeflection = 1;
        public const ushort VirtualGyroInitialDeflectionMaxValue = 300;
        public const ushort VirtualGyroMaxDeflection = 50;
        public const ushort VirtualGyroMaxDeflectionMaxValue = 300;
        public const ushort VirtualGyroAcceleration = 0;
        public const ushort VirtualGyroAccelerationMaxValue = 256;
        public const ushort VirtualGyroMultiplier = 300;
        public const ushort VirtualGyroMultiplierMaxValue = 2000;

        public const bool MouseStickDefaultSpringMode = true;

        private const byte MouseStickReturnTimeInUnit = 3;
        /// <summary>
        /// 10 * 3 = 30 ms, computed at compile time. The ceiling of 255 is the largest value a byte
        /// can hold.
        /// </summary>
        public const byte MouseStickReturnTimeInMs = 10 * MouseStickReturnTimeInUnit;
        public const byte MouseStickReturnTimeInMsMaxValue = 255;
        /// <summary>
        /// Mouse stick ranges: smoothing 3 of 9, noise filter 3 of 20, scale factor 1500 within
        /// 5..5000 and scroll delta 2 within 1..10.
        /// </summary>
        public const ushort MouseStickDeadZoneMaxValue = 32768;
        public const ushort MouseStickSmoothingMaxValue = 9;
        public const ushort MouseStickSmoothing = 3;
        public const ushort MouseStickZoneSmoothing = 10;
        public const ushort MouseStickNoiseFilter = 3;
        public const ushort MouseStickNoiseFilterMaxValue = 20;
        public const ushort MouseStickScaleFactor = 1500;
        public const ushort MouseStickScaleFactorMaxValue = 5000;
        public const ushort MouseStickScaleFactorMinValue = 5;
        public const int MouseScrollDefaultDelta = 2;
        public const int MouseScrollDefaultDeltaMinValue = 1;
        public const int MouseScrollDefaultDeltaMaxValue = 10;

        /// <summary>
        /// Touchpads default to non-spring, analog behaviour with a scale factor of 100 within
        /// 0..200.
        /// </summary>
        public const bool TouchpadDefaultSpringMode = false;
        public const bool TouchpadDefaultAnalogMode = true;
        public const ushort TouchpadDeadZoneMaxValue = 32768;
        public const ushort TouchpadScaleFactor = 100;
        public const ushort TouchpadScaleFactorMaxValue = 200;
        public const ushort TouchpadScaleFactorMinValue = 0;

        /// <summary>
        /// RGB triples, one for the main layer and one for each of four shift layers. Each channel
        /// is a byte from 0 to 255.
        /// </summary>
        public const byte LedRedMain = 230;
        public const byte LedGreenMain = 200;
        public const byte LedBlueMain = 30;
        public const byte LedRedShift1 = 240;
        public const byte LedGreenShift1 = 100;
        public const byte LedBlueShift1 = 20;
        public const byte LedRedShift2 = 110;
        public const byte LedGreenShift2 = 255;
        public const byte LedBlueShift2 = 40;
        public const byte LedRedShift3 = 40;
        public const byte LedGreenShift3 = 160;
        public const byte LedBlueShift3 = 250;
        public const byte LedRedShift4 = 170;
        public const byte LedGreenShift4 = 130;
        public const byte LedBlueShift4 = 210;
        public const ushort GyroStickScaleFactor = 100;
        public const ushort GyroStickSmoothing = 3;
        public const ushort GyroStickNoiseFilter = 3;
        public const ushort GyroStickNoiseFilterMaxValue = 20;
        public const ushort GyroMouseScaleFactor = 100;
        public const ushort GyroMouseInitialPixel = 1;
        public const ushort GyroMouseInitialPixelDeadzone = 1;
        public const ushort GyroStickDeadzone = 100;
        public const ushort TiltStickDeadzone = 25;

        /// <summary>
        /// Ceiling of 5000 ms.
        /// </summary>
        public const uint DelayBeforeJumpMaxValueInMS = 5000;

        public const byte MacroDelayUnit = 10;
        private const byte MacroDelayInUnits = 5;
        /// <summary>
        /// 10 * 5 = 50 ms.
        /// </summary>
        private const byte MacroDelayInMs = MacroDelayUnit * MacroDelayInUnits;
        public const byte MacroPauseRecorderThreshold = 1;

        /// <summary>
        /// Expressed in units, not milliseconds: the first key-down delay is 50 units and the
        /// second is 1.
        /// </summary>
        public const byte MacroKeyDownFirstDelayInUnits = 50;
        public const byte MacroKeyDownSecondDelayInUnits = 1;

        /// <summary>
        /// The repeat interval ceiling of 0xff units times 10 gives 2550 ms.
        /// </summary>
        public const int MacroRepeatCountMaxValue = 9999;
        public const byte MacroRepeatIntervalUnit = 10;
        public const byte MacroRepeatIntervalMaxValue = 0xff;
        public const ushort MacroRepeatIntervalMaxValueMS = 0xff * MacroRepeatIntervalUnit;

        public const byte MacroPauseMinValueInMS = 1;
        public const byte MacroPauseDurationUnit = 10;
        private const byte MacroPauseDefault = 50;
        /// <summary>
        /// 50 units * 10 = 500 ms.
        /// </summary>
        public const ushort MacroPauseDefaultInMs = MacroPauseDefault * MacroPauseDurationUnit;
        private const int MacroPauseMaxValueInUnits = 214748300;
        /// <summary>
        /// 214748300 * 10 = 2147483000, just under the int maximum of 2147483647. A slightly larger
        /// unit count would make this const fail to compile.
        /// </summary>
        public const int MacroPauseMaxValueInMS = 214748300 * MacroPauseDurationUnit;

        public const byte MacroTurboDelayUnit = 10;
        private const byte MacroTurboDelayDefaultInUnits = 20;
        /// <summary>
        /// 20 units * 10 = 200 ms by default; the ceiling is 6000 units * 10 = 60000 ms, held in
        /// uint.
        /// </summary>
        public const uint MacroTurboDelayDefaultInMs = MacroTurboDelayDefaultInUnits * MacroTurboDelayUnit;
        private const ushort MacroTurboDelayMaxValueInUnits = 6000;
        public const uint MacroTurboDelayMaxValueInMS = MacroTurboDelayMaxValueInUnits * MacroTurboDelayUnit;

        public const byte MacroKeyDelayUnit = 10;
        private const byte MacroKeyDelayDefault = 1;
        /// <summary>
        /// 1 unit * 10 = 10 ms by default, within 0 to 50 units * 10 = 500 ms.
        /// </summary>
        public const ushort MacroKeyDelayDefaultInMs = MacroKeyDelayDefault * MacroKeyDelayUnit;
        public const byte MacroKeyDelayMaxValueInUnits = 50;
        public const ushort MacroKeyDelayMinValueInMS = 0;
        public const ushort MacroKeyDelayMaxValueInMS = MacroKeyDelayMaxValueInUnits * MacroKeyDelayUnit;

        public const byte SteamDeckIntensityDefault = 7;

        public const byte WaitTimeUnit = 10;
        /// <summary>
        /// The defaults keep this gap: the double-press default of 300 ms is 150 ms above the
        /// single-press default of 150 ms.
        /// </summary>
        public const byte SingleDoubleWaitMinDifferenceInMs = 100;

        public const byte SingleWaitTimeInUnits = 15;
        private const ushort SingleWaitTimeInMsPriv = SingleWaitTimeInUnits * WaitTimeUnit;
        public const ushort SingleWaitTimeMinInMs = 50;
        public const ushort SingleWaitTimeMaxInMs = 900;
        /// <summary>
        /// 15 units * 10 = 150 ms, within 50..900.
        /// </summary>
        public const ushort SingleWaitTimeDefaultInMs = SingleWaitTimeInMsPriv;

        public const byte DoubleWaitTimeInUnits = 15;
        private const ushort DoubleWaitTimeInMsPriv = DoubleWaitTimeInUnits * WaitTimeUnit;
        public const ushort DoubleWaitTimeMaxInMs = 1000;
        /// <summary>
        /// 15 units * 10 = 150 ms, doubled to 300 ms, which is below the ceiling of 1000.
        /// </summary>
        public const ushort DoubleWaitTimeDefaultInMs = DoubleWaitTimeInMsPriv * 2;

        public const byte LongWaitTimeInUnits = 30;
        public const ushort LongWaitTimeMinInMs = 100;
        public const ushort LongWaitTimeMaxInMs = 2500;
        /// <summary>
        /// Default 300 ms, within 100..2500.
        /// </summary>
        public const ushort LongWaitTimeDefaultInMs = 300;

        private const byte ShortcutPressTimeMinInUnits = 2;
        /// <summary>
        /// 2 units * 10 = 20 ms minimum, with a maximum of 1500 and a default of 50.
        /// </summary>
        public const ushort ShortcutPressTimeMinInMs = ShortcutPressTimeMinInUnits * WaitTimeUnit;
        public const ushort ShortcutPressTimeMaxInMs = 1500;
        public const ushort ShortcutPressTimeDefaultInMs = 50;

        private const byte SlotHotkeyPressTimeInUnits = 5;
        /// <summary>
        /// Default 500 ms, within 50..2500.
        /// </summary>
        public const ushort SlotHotkeyPressTimeMinInMs = 50;
        public const ushort SlotHotkeyPressTimeMaxInMs = 2500;
        public const ushort SlotHotkeyPressTimeDefaultInMs = 500;

        public const byte ReleaseWaitTimeInUnits = 25;

        // Shift hotkeys
        public const string Slot1HotkeyDefaultString = "4;5;2";
        /// <summary>
        /// Semicolon-separated default hotkey lists. The slots share their first two entries and
        /// differ only in the last, and slot 4 has the same string as both overlay defaults.
        /// </summary>
        public const string Slot2HotkeyDefaultString = "4;5;3";
        public const string Slot3HotkeyDefaultString = "4;5;1";
        public const string Slot4HotkeyDefaultString = "4;5;0";

        public const string GamepadOverlayHotkeyDefaultString = "4;5;0";
        public const string MapingOverlayHotkeyDefaultString = "4;5;0";

        #region "Confirms"
        /// <summary>
        /// Registry value names, one per confirmation or reminder dialog.
        /// </summary>
        public const string REG_LEAVEWOSAVING = "LeaveWOSaving";
        public const string REG_TRYAPPLYLOCKEDTRIAL = "TryApplyLockedTrial";
        public const string REG_TRYAPPLYLOCKEDNOTRIAL = "TryApplyLockedToNoTrial";
        public const string REG_DUPLICATEMAPPING = "DuplicateMappings";
        public const string REG_REMOVEGAMEORCONFIG = "RemoveGameOrConfig";
        public const string REG_FORCE_SAVE_CONFIGS = "ConfirmForceSaveConfigs";
        public const string REG_EXITTRAYAGENT = "ExitTrayAgentModified";
        public const string REG_RESET_STICKS_TO_DEFAULT = "ConfirmResetSticksDefault";
        public const string REG_WORK_WITH_MACRO_EDITOR = "WorkWithMacroEditor";
        public const string REG_CHEATWARNING = "CheatWarning";
        public const string REG_CONFIRM_CLEAR_COMBO = "ConfirmClearCombo";
        public const string REG_ZERO_DELAY_BETWEEN_KEYS = "ConfirmZeroDelayBetweenKeys";
        public const string REG_CONFIRM_UNMAP_KEYBOARD_BUTTON = "ConfirmUnmapForKeyboardMapping";
        public const string REG_USE_TURBO_FOR_CONTROLLER_BUTTON = "ConfirmUseTurboForControllerButton";
        public const string REG_AUTO_CORRECT_STICK_DEFLECTIONS = "ConfirmAutoCorrectStickDeflections";
        public const string REG_MERGE_KEYBOARD_AND_MOUSE = "ConfirmMergeKeyboardAndMouse";
        public const string REG_REMIND_ABOUT_UNMAPPED_MOUSE = "RemindAboutUnmappedMouse";
        public const string REG_CONFIRM_ASK_TO_FIX_UNMAPPED_MOUSE = "ConfirmAskwhetherToFixConfigWithUnmappedMouse";
        public const string REG_ASK_TO_FIX_UNMAPPED_MOUSE = "AskwhetherToFixConfigWithUnmappedMouse";
        public const string REG_DETECT_ACTIVE_DEVICE = "ConfirmDetectActiveDevice";
        public const string REG_UNPLUG_PHYS_CONTROLLER = "ConfirmUnplugPhysicalControler";
        public const string REG_CONFIRM_ENGINE_CONTROLLER = "ConfirmEngineController";
        public const string REG_INFORM_ABOUT_RADIAL_MENU = "InformAboutRadialMenu";
        public const string REG_INFORM_ABOUT_HIDE_XBOX = "InformAboutHideXbox";
        public const string REG_CONFIRM_STEAM_EXCLUSIVE_MODE = "ConfirmSteamExclusiveMode";
        public const string REG_CONFIRM_AZERON_EXCLUSIVE_MODE = "ConfirmAzeronExclusiveMode";
        public const string REG_CONFIRM_FLYDIGI_EXCLUSIVE_MODE = "ConfirmFlydigiExclusiveMode";
        public const string REG_CONFIRM_DARKWALKER_EXCLUSIVE_MODE = "ConfirmDarkWalkerExclusiveMode";
        public const string REG_CONFIRM_GAMESIR_G7_MODE = "ConfirmGameSirG7Mode";
        public const string REG_CHANGE_GAMESIR_G7_MODE = "ChangeGameSirG7Mode";
        public const string REG_VIRTUAL_USB_HUB = "ConfirmVirtualUsbHub";
        public const string REG_REMIND_ABOUT_POSSIBLE_LAGS_WITH_EXTERNAL = "RemindAboutPossibleLagsWithExternalController";
        public const string REG_UDP_SERVER_STARTING_PORT_ERROR_APPLY = "UdpServerStartingPortErrorApply";
        public const string REG_REMIND_STEAM_IGNORE_REWASD = "RemindSteamIgnoreRewasd";
        public const string REG_CONFIRM_UNMAP_TOUCHPAD = "ConfirmUnmapTouchpad";
        public const string REG_CONFIRM_CLEAR_SHIFT_CONFIG = "ConfirmClearShiftConfig";
        public const string REG_CONFIRM_CLEAR_CONFIG = "ConfirmClearConfig";
        public const string REG_CONFIRM_ADD_OR_DELETE_SHIFT = "ConfirmAddOrDeleteShift";
        public const string REG_CONFIRM_ADD_OR_DELETE_PRESET = "ConfirmAddOrDeletePresetShift";
        public const string REG_CONFIRM_SWITCH_TO_XBOXONE = "ConfirmSwitchToXBOXOne";
        public const string REG_CONFIRM_SYNC_MAPPINGS = "ConfirmSyncMappings";
        public const string REG_CONFIRM_HIDE_INPUT_DEVICE = "ConfirmHideInputDevice";
        public const string REG_REMIND_ABOUT_NDIS_FILTER_DRIVER = "RemindAboutNDISFilterDriver";
        #endregion "Confirms"

        // Config files constants
        public const string SCREENSHOTS_FOLDER_NAME = @"C:\Users\Public\Documents\reWASD\Screenshots";
        /// <summary>
        /// Folder names relative to the data root. Backup files append .bak to the full profile
        /// extension.
        /// </summary>
        public const string ROOT_CONFIG_FOLDER_NAME = "Profiles";
        public const string ROOT_PRESETS_FOLDER_NAME = "Presets";
        public const string ROOT_SCREENSHOTS_FOLDER_NAME = "Screenshots";
        public const string ROOT_CONTROLLER_FOLDER_NAME = "Controllers";
        public const string XB_CONTROLLER_CONFIG_FOLDER_NAME = "Controller";
        public const string CONFIG_FILE_NAME = "Config";
        public const string GAME_NAME = "Game";
        public const string CONFIG_FILE_NAME_EXT = ".rewasd";
        public const string CONFIG_FILE_NAME_EXT_BAK = ".rewasd.bak";
        public const string GAME_ICO_FILE_NAME = "IcoGame.png";

        /// <summary>
        /// Each tag starts with " - " so it can be appended straight onto a trace message.
        /// </summary>
        public const string TraceWriteTagComposite = " - Composite";
        public const string TraceWriteTagControllers = " - Controllers";
        public const string TraceWriteTagLEDService = " - LEDService";
        public const string TraceWriteTagApply = " - Apply";
        public const string TraceWriteTagMacroCompiler = " - MacroCompiler";
        public const string TraceWriteTagApplySlotManager = " - ApplySlotManager";
        public const string TraceWriteFeatureFlags = " - FeatureFlags";
        public const string TraceWriteGoogleAnalytics = " - Google Analytics";


        /// <summary>
        /// Overwrites the five shared press-time fields from the Activators subkey. Each read
        /// supplies the matching *DefaultInMs constant as the fallback. The stored numbers are not
        /// checked against the Min and Max constants here, and the explicit ushort cast means
        /// anything the registry holds is used as read.
        /// </summary>
        public static void InitAppSettingsFromRegistry()
        {
            // The single and double waits are read independently, so nothing here keeps
            // SingleDoubleWaitMinDifferenceInMs between them.
            SingleWaitTimeInMs = (ushort)RegistryHelper.GetValue(ACTIVATORS_REG_PATH, REG_ACTIVATOR_SINGLE, (int)SingleWaitTimeDefaultInMs, false);
            DoubleWaitTimeInMs = (ushort)RegistryHelper.GetValue(ACTIVATORS_REG_PATH, REG_ACTIVATOR_DOUBLE, (int)DoubleWaitTimeDefaultInMs, false);
            LongWaitTimeInMs = (ushort)RegistryHelper.GetValue(ACTIVATORS_REG_PATH, REG_ACTIVATOR_LONG, (int)LongWaitTimeDefaultInMs, false);
            ShortcutPressTimeInMs = (ushort)RegistryHelper.GetValue(ACTIVATORS_REG_PATH, REG_SHORTCUT_PRESS_TIME, (int)ShortcutPressTimeDefaultInMs, false);
            SlotHotkeyPressTimeInMs = (ushort)RegistryHelper.GetValue(ACTIVATORS_REG_PATH, REG_SLOT_HOTKEY_PRESS_TIME, (int)SlotHotkeyPressTimeDefaultInMs, false);
        }

        /// <summary>
        /// Layers of the virtual global buttons that record which activator of a mask entered a
        /// layer; they are LayerType's JumpToLayerExecuted block (110 to 113).
        /// </summary>
        public enum GlobalActivatorsIndexEnum : byte
        {
            JumpToLayer = Enums.LayerType.JumpToLayerExecuted,
            JumpToLayerDoubleActivator = Enums.LayerType.JumpToLayerExecutedDoubleActivator,
            JumpToLayerTripleActivator = Enums.LayerType.JumpToLayerExecutedTripleActivator,
            SingleToggleActivator = Enums.LayerType.JumpToLayerExecutedSingleToggleActivator
        }

    }
}
