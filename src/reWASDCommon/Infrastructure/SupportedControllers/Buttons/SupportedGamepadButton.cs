/*
 * Holds one gamepad or mouse button: its UI texts and icons, whether it is virtual, and, for a
 * virtual button, the RealButton that stands in for it.
 */
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;

namespace reWASDCommon.Infrastructure.SupportedControllers.Buttons
{
	/// <summary>
	/// Defines gamepad/mouse button and its resources, bound to UI elements
	/// </summary>
	public class SupportedGamepadButton
	{
		/// <summary>
		/// Button resources, bound to UI elements
		/// </summary>
		public UIButtonRes UiRes { get; private set; }

		/// <summary>
		/// Indicates whether button is virtual:
		/// virtual button is unavailable for using in assigner dialog
		/// </summary>
		public bool IsVirtual { get; private set; }

		/// <summary>
		/// Button that will be used as target real button instead of virtual button.
		/// 
		/// RealButton.Button will be used by default
		/// RealButton.DigitalModeButton will be used instead of RealButton.Button if corresponding profile settings are enabled
		/// Any of this value can be defined as null
		/// 
		/// Not-null when: IsVirtual = true
		/// Otherwise: null
		/// </summary>
		public RealButton RealButton { get; set; }

		#region ctor
		public SupportedGamepadButton(string buttonName, string iconResourceName, string extendedIconResourceName = null, bool isVirtual = false, RealButton realButton = null)
		{
			// The icon fallback happens inside UIButtonRes, so a null extendedIconResourceName
			// yields the plain icon for both icon names.
			UiRes = new UIButtonRes(buttonName, iconResourceName, extendedIconResourceName);
			IsVirtual = isVirtual;
			// Stored as passed. Unlike the other two properties, RealButton has a public setter,
			// so it can be replaced after construction.
			RealButton = realButton;
		}
		#endregion
	}
}
