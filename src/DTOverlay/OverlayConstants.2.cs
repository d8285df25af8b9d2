/*
 * Default values and fixed names for the overlay settings, gathered in one static class so the
 * code that reads settings has a single source for fallbacks. The switch-style defaults are ints
 * that hold 0 or 1, the alignment defaults use AlignType corners, and the scales start at 1.0.
 */
namespace DTOverlay
{
    public static class OverlayConstants
    {
        /// <summary>
        /// Switches set to 1 start enabled; the controller-only and short-message switches start at
        /// 0.
        /// </summary>
        public const int SHOW_OVERLAY_SETTINGS_DEFAULT = 1;
        public const int SHOW_GAMEPAD_SETTINGS_DEFAULT = 1;
        public const int SHOW_CONTROLLER_ONLY_SETTINGS_DEFAULT = 0;
        public const int SHOW_MESSAGES_SETTINGS_DEFAULT = 1;
        public const int SHOW_SHORT_MESSAGES_SETTINGS_DEFAULT = 0;
        public const int SHOW_MAPPINGS_SETTINGS_DEFAULT = 1;

        public const int ENABLE_GAMEPAD_HOTKEY_SETTINGS_DEFAULT = 1;
        public const int ENABLE_MAPPING_HOTKEY_SETTINGS_DEFAULT = 1;

        public const int ShowBatteryIsLow_SETTINGS_DEFAULT = 1;
        public const int ShowBatteryIsCritical_SETTINGS_DEFAULT = 1;
        public const int ShowRemapIsONOFF_SETTINGS_DEFAULT = 1;
        public const int ShowSlotIsChanged_SETTINGS_DEFAULT = 1;
        public const int ShowShiftIsChanged_SETTINGS_DEFAULT = 1;
        public const int ShowShiftIsChangedToggle_SETTINGS_DEFAULT = 1;
        public const int ShowDisconnected_SETTINGS_DEFAULT = 1;

        /// <summary>
        /// These three start disabled, and the application list starts empty.
        /// </summary>
        public const int AUTOHIDE_GAMEPAD_SETTINGS_DEFAULT = 0;
        public const int NotHideShift_DEFAULT = 0;
        public const int ShowDirectXOverlay_DEFAULT = 0;
        public const string DirectX_Apps_DEFAULT = "";


        /// <summary>
        /// Notifications and the gamepad window share the bottom-right corner, while mappings
        /// default to bottom-left.
        /// </summary>
        public const AlignType ALIGN_NOTIFICATION_DEFAULT = AlignType.BottomRight;
        public const AlignType ALIGN_GAMEPAD_DEFAULT = AlignType.BottomRight;
        public const AlignType ALIGN_MAPPINGS_DEFAULT = AlignType.BottomLeft;

        public const double MessagesWidowScale_DEFAULT = 1.0;
        public const double GamepadWidowScale_DEFAULT = 1.0;
        public const double RemapWidowScale_DEFAULT = 1.0;


        /// <summary>
        /// All three windows share the same transparency default of 80.
        /// </summary>
        public const int TRANSPARENT_MESSAGES_SETTINGS_DEFAULT = 80;
        public const int TRANSPARENT_GAMEPADS_SETTINGS_DEFAULT = 80;
        public const int TRANSPARENT_REMAPING_SETTINGS_DEFAULT = 80;

        public const string MONITOR_SETTINGS_DEFAULT = "";
        public const int TRANSPARENT_REMAPING_POLLING_RATE = 50;
        public const int TIME_MESSAGES_SETTINGS_DEFAULT = 5;

        //shifs
        public const int SHIFTS_COUNT = 4;


        //gamepad
        public const int TIME_SHOW_GAMEPAD = 5;

        //temp files
        public const string TMP_MESSAGE_WINDOW_PREFIX = "MessagesWindow";
        /// <summary>
        /// These prefixes are kept separate so that each window kind gets its own name.
        /// </summary>
        public const string TMP_REMAP_WINDOW_PREFIX = "RemapWindow";
        public const string TMP_GAMEPAD_WINDOW_PREFIX = "GamepadWindow";

        /// <summary>
        /// Plain names, without paths or extensions, for the block-list data and for the time of
        /// its last download.
        /// </summary>
        public const string TMP_BLACK_LIST_FILE_NAME = "BlackListDirectXAPP";
         
        public const string LAST_TIME_DOWNLOAD_BLACK_LIST = "LastTimeDownloadBlackList";
    }
}
