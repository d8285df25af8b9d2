/*
 * Names the real button that replaces a virtual one, an optional alternative for digital mode, and
 * the NullIfUnmapped flag. All values are fixed at construction, and every shorter constructor
 * forwards to the three-argument one.
 */
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal
{
	/// <summary>
	/// Defines real button that will be used instead of virtual button,
	/// and defines null-if-unnmapped policy
	/// </summary>
	public class RealButton
	{
		/// <summary>
		/// Real button
		/// </summary>
		public GamepadButton? Button { get; private set; }

		/// <summary>
		/// Alternative real button - used instead of
		/// </summary>
		public GamepadButton? DigitalModeButton { get; private set; }

		/// <summary>
		/// If set, this virtual button will be visible inside assigner dialog
		/// only when corresponding button was mapped to something by user
		/// </summary>
		public bool NullIfUnmapped { get; private set; }

		#region ctor
		/// <summary>
		/// One button serves both modes: new RealButton(X) gives Button X, DigitalModeButton X and
		/// NullIfUnmapped false. Null is accepted for either button, and new RealButton() names no
		/// real button for either mode.
		/// </summary>
		public RealButton() : this(null, null, false)
		{ }
		public RealButton(GamepadButton? button) : this(button, button, false)
		{ }
		public RealButton(GamepadButton? button, bool nullIfUnmapped) : this(button, button, nullIfUnmapped)
		{ }
		public RealButton(GamepadButton? button, GamepadButton? digitalModeButton) : this(button, digitalModeButton, false)
		{ }
		public RealButton(GamepadButton? button, GamepadButton? digitalModeButton, bool nullIfUnmapped)
		{
			Button = button;
			DigitalModeButton = digitalModeButton;
			NullIfUnmapped = nullIfUnmapped;
		}
		#endregion
	}
}
