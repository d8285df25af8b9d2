/*
 * Describes a device that reports gyro motion plus eight generic buttons. Those buttons are joined
 * with the Gyro group's entries into the map that callers read.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
	internal class Sensor : SupportedGamepad
	{
		public override ControllerType ControllerType => ControllerType.Sensor;

		public override uint ServiceControllerType => 1610612736u;

		public override string Icon => "MiniGamepadSensorOnlyGyro";

		/// <summary>
		/// Returns null where the other two controllers return a string, so any code reading IconBT
		/// for this device gets null.
		/// </summary>
		public override string IconBT => null;

		public override string Image => "GamepadSensorOnlyGyro";

		public override bool IsBackVisible => false;

		/// <summary>
		/// Labels are plain English strings, not virtual buttons (isVirtual: false), while the other controllers
		/// fetch their labels through DTLocalization. The third argument, which holds a second icon
		/// name in the trigger entries of RazerWolverine2, is null here, and each entry gets its
		/// own RealButton. Union removes only identical pairs, so ToDictionary throws if Gyro
		/// supplies any key from BUTTON_1 to BUTTON_8.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
		{
			{
				GamepadButton.BUTTON_1,
				new SupportedGamepadButton("Button 1", "IcoABtnButton1", null, isVirtual: false, new RealButton())
			},
			{
				GamepadButton.BUTTON_2,
				new SupportedGamepadButton("Button 2", "IcoABtnButton2", null, isVirtual: false, new RealButton())
			},
			{
				GamepadButton.BUTTON_3,
				new SupportedGamepadButton("Button 3", "IcoABtnButton3", null, isVirtual: false, new RealButton())
			},
			{
				GamepadButton.BUTTON_4,
				new SupportedGamepadButton("Button 4", "IcoABtnButton4", null, isVirtual: false, new RealButton())
			},
			{
				GamepadButton.BUTTON_5,
				new SupportedGamepadButton("Button 5", "IcoABtnButton5", null, isVirtual: false, new RealButton())
			},
			{
				GamepadButton.BUTTON_6,
				new SupportedGamepadButton("Button 6", "IcoABtnButton6", null, isVirtual: false, new RealButton())
			},
			{
				GamepadButton.BUTTON_7,
				new SupportedGamepadButton("Button 7", "IcoABtnButton7", null, isVirtual: false, new RealButton())
			},
			{
				GamepadButton.BUTTON_8,
				new SupportedGamepadButton("Button 8", "IcoABtnButton8", null, isVirtual: false, new RealButton())
			}
		}.Union(new Gyro().Buttons).ToDictionary((KeyValuePair<GamepadButton, SupportedGamepadButton> k) => k.Key, (KeyValuePair<GamepadButton, SupportedGamepadButton> v) => v.Value);
	}
}
