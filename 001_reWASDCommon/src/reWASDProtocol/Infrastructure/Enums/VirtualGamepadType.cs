/*
 * The virtual gamepad a config asks the service to present. The values are the service's
 * controller type codes (REWASD_CONTROLLER_TYPE_*) of the emulated pad, the same numbers the
 * compiler writes to REWASD_CONTROLLER_PROFILE.VirtualType; the spellings of the different file
 * generations (XInput / Xbox360, SonyDualshock4 / DualShock4 / DS4 ...) are aliases of one value.
 */
namespace reWASDProtocol.Infrastructure.Enums;

public enum VirtualGamepadType
{
    VirtualGamepad_Unknown = 0,
    Xbox360 = 1,
    XInput = Xbox360,
    XboxOne = 2,
    XboxOneBT = XboxOne,
    XboxElite = 3,
    XboxElite2BT = 4,
    SonyDualshock3 = 20,
    DualShock3 = SonyDualshock3,
    SonyDualshock4 = 23,
    DualShock4 = SonyDualshock4,
    Dualshock = SonyDualshock4,
    DS4 = SonyDualshock4,
    SonyDS4 = SonyDualshock4,
    DualSense = 25,
    SonyDS5 = DualSense,
    NintendoSwitchPro = 48,
    SwitchPro = NintendoSwitchPro
}
