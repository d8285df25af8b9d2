/*
 * Two numeric code sets: the kinds of input device reported in statistics, and the mapping
 * features that can be flagged.
 */
using System.ComponentModel.DataAnnotations;

namespace TelmeNex
{
    /// <summary>
    /// Every member has an explicit value from 0 to 23, so reordering members leaves the stored
    /// numbers unchanged.
    /// </summary>
    public enum REWASD_STATS_DEVICE_TYPE
    {
        Mouse = 0,
        Keyboard = 1,

        XboxElite = 2,
        XboxOne = 3,
        Xbox360 = 4,

        DS4 = 5,
        DS3 = 6,

        Nav = 7,

        JoyCon = 8,
        SwitchPro = 9,

        Stadia = 10,

        Logitech = 11,
        Steam = 12,

        GameCube = 13,

        Azeron = 14,

        DualSense = 15,

        NvidiaShield = 16,

        Android = 17,

        SNES = 18,

        Generic = 19,

        DualAnalog = 20,
        Wii = 21,
        Flydigi = 22,

        NSO = 23,
    };

    /// <summary>
    /// Values 0 to 6 are plain sequential codes, not bit masks, since the enum has no Flags
    /// attribute.
    /// </summary>
    public enum REWASD_STATS_FEATURE_FLAG
    {
        VirtualGamepadOnly = 0,
        VirtualBTGamepadOnly = 1,
        AdvancedMapping = 2,
        Combo = 3,
        RapidFire = 4,
        BasicRemap = 5,
        Slot = 6
    };

}
