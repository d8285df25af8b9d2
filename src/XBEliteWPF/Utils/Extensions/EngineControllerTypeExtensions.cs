/*
 * Classifies engine controller types. Keyboard and mouse kinds are matched explicitly, and gamepad
 * means everything else. ToControllerTypeEnum names the catalog's ControllerType for each kind.
 */
using System;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;

namespace XBEliteWPF.Utils.Extensions
{
	public static class EngineControllerTypeExtensions
	{
		public static bool IsGamepad(this EngineControllerType ct)
		{
			// Any value other than Keyboard, Mouse or MouseTouchpad counts as a gamepad.
			return !ct.IsKeyboardOrMouse();
		}

		public static bool IsKeyboardOrMouse(this EngineControllerType ct)
		{
			return ct.IsKeyboard() || ct.IsAnyMouse();
		}

		public static bool IsKeyboard(this EngineControllerType ct)
		{
			return ct == EngineControllerType.Keyboard;
		}

		public static bool IsAnyMouse(this EngineControllerType ct)
		{
			// MouseTouchpad counts here, while IsMouse below matches plain Mouse only.
			return ct == EngineControllerType.Mouse || ct == EngineControllerType.MouseTouchpad;
		}

		public static bool IsMouse(this EngineControllerType ct)
		{
			return ct == EngineControllerType.Mouse;
		}

		public static bool IsMouseTouchpad(this EngineControllerType ct)
		{
			return ct == EngineControllerType.MouseTouchpad;
		}

		/// <summary>
		/// A value outside the enum throws; ControllerTypeConverter reads the kind from the
		/// registry and falls back to the engine service code's own type when this throws.
		/// </summary>
		public static ControllerType ToControllerTypeEnum(this EngineControllerType ct)
		{
			switch (ct)
			{
				case EngineControllerType.Gamepad:
					return ControllerType.EngineController;
				case EngineControllerType.Touchpad:
					return ControllerType.EngineController_Touchpad;
				case EngineControllerType.ControlPad:
					return ControllerType.EngineController_ControlPad;
				case EngineControllerType.Keyboard:
					return ControllerType.EngineController_Keyboard;
				case EngineControllerType.Mouse:
					return ControllerType.EngineController_Mouse;
				case EngineControllerType.MouseTouchpad:
					return ControllerType.EngineController_MouseTouchpad;
				case EngineControllerType.HIDController:
					return ControllerType.EngineHIDController;
				case EngineControllerType.CombinedController:
					return ControllerType.EngineCombinedController;
				default:
					throw new ArgumentOutOfRangeException(nameof(ct), ct, null);
			}
		}
	}
}
