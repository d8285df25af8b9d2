/*
 * Fallback description for an unrecognized controller, with type code zero, a generic mini icon,
 * an existing gamepad picture and no buttons.
 */
using System.Collections.Generic;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

using reWASDProtocol.Infrastructure.Enums;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class Unknown : SupportedGamepad
    {
        public override ControllerType ControllerType => ControllerType.Unknown;
        public override uint ServiceControllerType => SupportedControllerList.SERVICE_CONTROLLER_TYPE_UNKNOWN;

        public override string Icon => "MiniGamepadUnknown";
        public override string? IconBT => null;
        /// <summary>
        /// Reuses the GamepadXBElite picture instead of a dedicated one.
        /// </summary>
        public override string Image => "GamepadXBElite";
        /// <summary>
        /// Returns a new empty dictionary on each read, so lookups find nothing and callers can add
        /// to it without affecting later reads.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>();
    }
}
