/*
 * Holds fixed string labels grouped by region: an analytics account id, install actions, process
 * names, progress actions, activation, preset saving and system info. Every member is a const, so
 * the compiler copies each value into the code that uses it, and a changed value reaches other
 * assemblies only after they are rebuilt.
 */
namespace XBEliteWPF.Utils
{
    public static class AnalyticsStrings
    {
        #region GA Account Strings
        public const string ANALYTICS_ID_GOOGLE_ANALYTICS_ACCOUNT = "UA-XXXXXXXX-X";
        #endregion
        
        #region InstallActions
        public const string GUI = "GUI";
        public const string AUTODETECT = "Autodetect";
        public const string LICENSE = "License";
        /// <summary>
        /// INSTALL, REINSTALL, UPDATE and UNINSTALL are lower case, while GUI, LICENSE and the
        /// other install labels start with a capital, so any case-sensitive comparison or report
        /// treats "install" and "Install" as different values.
        /// </summary>
        public const string INSTALL = "install";
        public const string REINSTALL = "reinstall";
        public const string UPDATE = "update";
        public const string UNINSTALL = "uninstall";
        public const string COMPOSITE = "Composite";
        public const string BLACKLIST = "Blacklist";

        #endregion

        #region Process Names
        public const string APPLY_CONFIG = "Apply";

        /// <summary>
        /// COMBOEDITOR_ERROR here and COMBO_EDITOR_ERROR in the SavePreset region hold the same
        /// text, "ComboEditorError", so the resulting strings cannot be told apart.
        /// </summary>
        public const string COMBOEDITOR_ERROR = "ComboEditorError";
        #endregion


        #region Progress Actions
        public const string MANUAL_CONFIGURATION = "ManualConfiguration";
        public const string EULA = "EULA";
        public const string STARTED = "Started";
        public const string FAILED = "Failed";
        public const string CRASHED = "Crashed";
        public const string FINISHED = "Finished";
        public const string CANCELED = "Canceled";

        #endregion

        #region Activation

        public const string ACTIVATE = "Activate";
        public const string BUY = "Buy";
        public const string OFFER = "offer";
        /// <summary>
        /// LICENSE_SMALL differs from LICENSE only in case, and OFFER is lower case as well.
        /// </summary>
        public const string LICENSE_SMALL = "license";
        public const string TRIAL = "Trial";
        public const string FULL_PACK = "fullpack";
        public const string SYSTEM_TYPE = "systemType";
        public const string SYSTEM = "system";

        #endregion

        #region SavePreset

        public const string VIRTUAL_CONTROLLER = "VirtualController";
        public const string YES = "Yes";
        public const string NO = "No";
        public const string PROFILE_REMOVED = "ProfileRemoved";
        public const string COMBO_EDITOR_ERROR = "ComboEditorError";
        public const string KEY = "Key";
        public const string RUMBLE = "Rumble";
        public const string PAUSE = "Pause";
        public const string BREAK = "Break";


        public const string GAMEPAD_NUMBER = "GamepadNumber";
        public const string APPLIED_NUMBER = "AppliedNumber";
        public const string SLOT_SIZE_ERR = "SlotSizeError";
        public const string TOTAL_SIZE_ERR = "TotalSizeError";
        public const string PROFILE_CREATED = "ProfileCreated";
        public const string PROFILE_NUMBER = "ProfileNumber";
        public const string SHORTCUT = "Shortcut";
        public const string SHORTCUT_AMOUNT = "ShortcutAmount";
        /// <summary>
        /// A C# identifier cannot start with a digit, so the value "4Slots" sits behind the name
        /// FOUR_SLOTS.
        /// </summary>
        public const string FOUR_SLOTS = "4Slots";
        public const string MACROS_AMOUNT = "MacrosAmount";
        public const string SHARE_ERROR = "ShareError";
        public const string MACROS = "Macros";
        public const string ONE_TIME = "OneTime";
        public const string HOLD_UNTIL_RELEASE = "HoldUntilRelease";
        public const string TURBO = "Turbo";
        public const string TOGGLE = "Toggle";
        public const string REPEAT = "Repeat";
        public const string TOTAL_MACRO_AMOUNT = "TotalMacroAmount";
        public const string BT = "BT";
        public const string BT_CONSOLE = "BT_console";
        public const string GIMX = "GIMX";
        public const string CONTROLLER = "Controller";
        public const string KEYBOARD = "Keyboard";
        public const string MOUSE = "Mouse";
        public const string ONLY = "only";
        public const string ERROR = "Error";
        public const string BLACKLISTED = "Blacklisted";
        public const string UNBLACKLISTED = "UnBlacklisted";


        public const string UNSUPPORTED = "Unsupported";

        /// <summary>
        /// KEYBOARD_MOUSE and VIRTUAL_XBOX carry short values, "KM" and "Xbox360", that do not
        /// match their names, so search by value rather than by identifier when tracing them in
        /// reports.
        /// </summary>
        public const string KEYBOARD_MOUSE = "KM";
        public const string VIRTUAL_XBOX = "Xbox360";
        public const string MIXED = "Mixed";

        public const string STEAM_OLD = "SteamOld";
        public const string STEAM_LIMITATIONS = "SteamLimitations";

        #endregion

        #region SystemInfo

        /// <summary>
        /// All three architecture labels are lower case.
        /// </summary>
        public const string X64 = "x64";
        public const string X86 = "x86";
        public const string ARM64 = "arm64";

        #endregion
    }
}
