/*
 * Describes a gyro-only input device as a SupportedGamepad with eight generic buttons, and its map
 * is merged with the Gyro group's buttons.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;

namespace reWASDCommon.Infrastructure.SupportedControllers;

internal class Sensor : SupportedGamepad
{
    public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Sensor;
    public override uint ServiceControllerType => 0x60000000;

    public override string Icon => nameof(GamepadButtonNamesEnum.MiniGamepadSensorOnlyGyro);
    /// <summary>
    /// This device has no Bluetooth icon variant, so callers get null.
    /// </summary>
    public override string? IconBT => null;
    public override string Image => nameof(GamepadButtonNamesEnum.GamepadSensorOnlyGyro);
    /// <summary>
    /// The back view is hidden here, matching SegaGenesis.
    /// </summary>
    public override bool IsBackVisible => false;

    /// <summary>
    /// Unlike the other controllers, these labels are fixed English text rather than localized
    /// strings, and every entry passes null, false and a new RealButton as extra arguments. The map
    /// is rebuilt on each read, and Union adds the Gyro pairs. If Gyro reuses a BUTTON_1 to
    /// BUTTON_8 key with an unequal value, ToDictionary throws ArgumentException.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
        new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BUTTON_1 ,  new SupportedGamepadButton("Button 1", "IcoABtnButton1", null, false, new RealButton()) },
                { GamepadButton.BUTTON_2 ,  new SupportedGamepadButton("Button 2", "IcoABtnButton2", null, false, new RealButton()) },
                { GamepadButton.BUTTON_3 ,  new SupportedGamepadButton("Button 3", "IcoABtnButton3", null, false, new RealButton()) },
                { GamepadButton.BUTTON_4 ,  new SupportedGamepadButton("Button 4", "IcoABtnButton4", null, false, new RealButton()) },
                { GamepadButton.BUTTON_5 ,  new SupportedGamepadButton("Button 5", "IcoABtnButton5", null, false, new RealButton()) },
                { GamepadButton.BUTTON_6 ,  new SupportedGamepadButton("Button 6", "IcoABtnButton6", null, false, new RealButton()) },
                { GamepadButton.BUTTON_7 ,  new SupportedGamepadButton("Button 7", "IcoABtnButton7", null, false, new RealButton()) },
                { GamepadButton.BUTTON_8 ,  new SupportedGamepadButton("Button 8", "IcoABtnButton8", null, false, new RealButton()) }
            }
            .Union(new Gyro().Buttons)
            .ToDictionary
                (
                    k => k.Key,
                    v => v.Value
                );
}
