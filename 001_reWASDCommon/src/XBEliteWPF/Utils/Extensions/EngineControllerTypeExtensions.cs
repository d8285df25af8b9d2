/*
 * Classifies engine controller types. Keyboard and mouse kinds are matched explicitly, and gamepad
 * means everything else.
 */
using reWASDCommon.Infrastructure.Enums;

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
	}
}
