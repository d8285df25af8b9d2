/*
 * Holds the overlay's default settings and layout limits as compile-time constants, plus the five
 * anchors used for alignment. On/off defaults are stored as the ints 0 or 1 rather than as bools.
 * C# inlines const values into the code that uses them, so changing a value only takes effect once
 * the dependent code is rebuilt.
 */
using System.Runtime.InteropServices;

namespace DTOverlay
{
  /// <summary>
  /// Members are numbered 0 to 4 in declared order, so inserting a member shifts the numbers of
  /// those after it.
  /// </summary>
  public enum AlignType
  {
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight,
    Center,
  }

  public static class OverlayConstants
  {
    public const int SHOW_OVERLAY_SETTINGS_DEFAULT = 1;

    public const int SHOW_GAMEPAD_SETTINGS_DEFAULT = 1;

    public const int SHOW_CONTROLLER_ONLY_SETTINGS_DEFAULT = 0;

    public const int SHOW_MESSAGES_SETTINGS_DEFAULT = 1;

    public const int SHOW_SHORT_MESSAGES_SETTINGS_DEFAULT = 0;

    public const int SHOW_MAPPINGS_SETTINGS_DEFAULT = 1;

    public const int ENABLE_GAMEPAD_HOTKEY_SETTINGS_DEFAULT = 1;

    public const int ENABLE_MAPPING_HOTKEY_SETTINGS_DEFAULT = 1;

    public const int ShowBatteryIsLow_SETTINGS_DEFAULT = 0;

    public const int ShowBatteryIsCritical_SETTINGS_DEFAULT = 1;

    public const int ShowRemapIsONOFF_SETTINGS_DEFAULT = 1;

    public const int ShowSlotIsChanged_SETTINGS_DEFAULT = 1;

    public const int ShowShiftIsChanged_SETTINGS_DEFAULT = 1;

    public const int ShowShiftIsChangedToggle_SETTINGS_DEFAULT = 1;

    public const int ShowDisconnected_SETTINGS_DEFAULT = 1;

    public const int AUTOHIDE_GAMEPAD_SETTINGS_DEFAULT = 0;

    public const int NotHideShift_DEFAULT = 0;

    public const int ShowDirectXOverlay_DEFAULT = 0;

    public const int ShowMenuOverlay_DEFAULT = 1;

    public const string DirectX_Apps_DEFAULT = "";

    public const int ShowOverlayMappings_SETTINGS_DEFAULT = 1;

    public const int ShowOverlayDescriptions_SETTINGS_DEFAULT = 1;

    /// <summary>
    /// Notifications and the gamepad window share the BottomRight default, the overlay is centered,
    /// and the mappings window sits at BottomLeft.
    /// </summary>
    public const AlignType ALIGN_NOTIFICATION_DEFAULT = AlignType.BottomRight;

    public const AlignType ALIGN_OVERLAY_DEFAULT = AlignType.Center;

    public const AlignType ALIGN_GAMEPAD_DEFAULT = AlignType.BottomRight;

    public const AlignType ALIGN_MAPPINGS_DEFAULT = AlignType.BottomLeft;

    /// <summary>
    /// A value of 1.0 leaves the window at its unscaled size; the three windows have separate
    /// defaults.
    /// </summary>
    public const double MessagesWidowScale_DEFAULT = 1.0;

    public const double GamepadWidowScale_DEFAULT = 1.0;

    public const double RemapWidowScale_DEFAULT = 1.0;

    public const int OverlayCircleScale_DEFAULT = 200;

    /// <summary>
    /// The messages, gamepads and remapping windows share the same default of 80.
    /// </summary>
    public const int TRANSPARENT_MESSAGES_SETTINGS_DEFAULT = 80;

    public const int TRANSPARENT_GAMEPADS_SETTINGS_DEFAULT = 80;

    public const int TRANSPARENT_REMAPING_SETTINGS_DEFAULT = 80;

    public const string MONITOR_SETTINGS_DEFAULT = "";

    /// <summary>In MS</summary>
    public const int TRANSPARENT_REMAPING_POLLING_RATE = 50;

    /// <summary>
    /// Unlike the millisecond polling rate above, this value carries no unit in the code.
    /// </summary>
    public const int TIME_MESSAGES_SETTINGS_DEFAULT = 5;

    public const int SHIFTS_COUNT = 4;

    public const int TIME_SHOW_GAMEPAD = 5;

    public const string TMP_MESSAGE_WINDOW_PREFIX = "MessagesWindow";

    public const string TMP_REMAP_WINDOW_PREFIX = "RemapWindow";

    public const string TMP_GAMEPAD_WINDOW_PREFIX = "GamepadWindow";

    public const string TMP_MENU_WINDOW_PREFIX = "MenuWindow";

    public const string TMP_BLACK_LIST_FILE_NAME = "BlackListDirectXAPP";

    public const string LAST_TIME_DOWNLOAD_BLACK_LIST = "LastTimeDownloadBlackList";

    /// <summary>Sectors count</summary>
    public const int C_MIN_SECTORS_SUBMENU = 2;

    /// <summary>Sectors count</summary>
    public const int C_MAX_SECTORS_NUMBER = 16;

    /// <summary>Sectors count</summary>
    public const int C_MIN_SECTORS_NUMBER = 3;

    public const int C_MAX_SECTORS_SUBMENU = 8;

    public const bool C_HALF_SHIFTED_ITEM = true;

    /// <summary>
    /// Equal to C_MIN_SECTORS_NUMBER but declared separately, so changing one leaves the other as
    /// it is; MaxSectorsCount likewise repeats C_MAX_SECTORS_NUMBER.
    /// </summary>
    public const int MinSectorsCount = 3;

    public const int MaxSectorsCount = 16;

    /// <summary>Degree</summary>
    public const int MinAngle = 0;

    /// <summary>Degree</summary>
    public const int MaxAngle = 360;

    public const int MinRadius = 0;

    /// <summary>
    /// Six width coefficients rising by 10 from 30 to 80, paired by stage number with the counts
    /// below.
    /// </summary>
    public const int WidthCoefStage1 = 30;

    public const int WidthCoefStage2 = 40;

    public const int WidthCoefStage3 = 50;

    public const int WidthCoefStage4 = 60;

    public const int WidthCoefStage5 = 70;

    public const int WidthCoefStage6 = 80;

    /// <summary>
    /// The stage limits rise 4, 8, 10, 12, 14 and 16, and the last equals the 16-sector maximum.
    /// </summary>
    public const int MaxCountForWidthCoefStage1 = 4;

    public const int MaxCountForWidthCoefStage2 = 8;

    public const int MaxCountForWidthCoefStage3 = 10;

    public const int MaxCountForWidthCoefStage4 = 12;

    public const int MaxCountForWidthCoefStage5 = 14;

    public const int MaxCountForWidthCoefStage6 = 16;

    /// <summary>
    /// Three height stages, with limits 7, 11 and 16 below that also end at the sector maximum.
    /// </summary>
    public const int HeightCoefStage1 = 30;

    public const int HeightCoefStage2 = 40;

    public const int HeightCoefStage3 = 50;

    public const int MaxCountForHeightCoefStage1 = 7;

    public const int MaxCountForHeightCoefStage2 = 11;

    public const int MaxCountForHeightCoefStage3 = 16;

    /// <summary>Degrees</summary>
    public const int OverlaySubMenuAngleConst1 = 240;

    /// <summary>Degrees</summary>
    public const int OverlaySubMenuAngleConst2 = 180;

    /// <summary>Degrees</summary>
    public const int OverlaySubMenuAngleConst3 = 135;

    /// <summary>Degrees</summary>
    public const int OverlaySubMenuAngleConst4 = 90;

    public const float MaxOuterRadius = 220f;

    public const int C_MAX_VISUAL_SECTORS_SUBMENU = 12;

    public const double NAVIGATOR_ANGLE = 30.0;

    public const int C_MAX_DIRECTX_FILE_INDEX = 25000;

    public const double C_GAMEPAD_SCALE_SMALL = 0.5;

    /// <summary>
    /// The f suffix makes this a float that is widened to double, so it holds about 0.69999998
    /// rather than exactly 0.7; the same applies to C_GAMEPAD_SCALE_BIG.
    /// </summary>
    public const double C_GAMEPAD_SCALE_MEDIUM = 0.7f;

    public const double C_GAMEPAD_SCALE_BIG = 0.9f;
  }
}
