/*
 * The virtual gamepad a config asks the service to present. Xbox360 is 0, the value read when the
 * registry holds no choice; the compiler turns each choice into the service's virtual type code
 * (REWASD_CONTROLLER_PROFILE.VirtualType). The other values are those service codes
 * (REWASD_CONTROLLER_TYPE_*), since some files compare a (uint) cast of a member with VirtualType.
 * The spellings of the different file generations (XInput / Xbox360, SonyDualshock4 / DualShock4 /
 * DS4 ...) are aliases of one value. Written to JSON by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDProtocol.Infrastructure.Enums;

[JsonConverter(typeof(StringEnumConverter))]
public enum VirtualGamepadType
{
    VirtualGamepad_Unknown = -1,
    Xbox360 = 0,
    XInput = Xbox360,
    XboxOneBT = 2,
    XboxOne = XboxOneBT,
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
