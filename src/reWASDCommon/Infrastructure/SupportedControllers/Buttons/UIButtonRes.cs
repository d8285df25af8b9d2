/*
 * Holds the name and icon resource names a button shows in the UI; all values are fixed by the
 * constructor.
 */
namespace reWASDCommon.Infrastructure.SupportedControllers.Buttons
{
	/// <summary>
	/// Defines button UI elements resources
	/// </summary>
	public class UIButtonRes
	{
		/// <summary>
		/// Button name
		/// </summary>
		public string FriendlyName { get; private set; }

		/// <summary>
		/// Background-based icon resouce name
		/// </summary>
		public string IconResourceName { get; private set; }

		/// <summary>
		/// Extended foreground icon resouce name
		/// </summary>
		public string ExtendedIconResourceName { get; private set; }

		#region ctor
		public UIButtonRes(string buttonName, string iconResourceName, string extendedIconResourceName = null)
		{
			FriendlyName = buttonName;
			IconResourceName = iconResourceName;
			// A null or empty extended icon falls back to the plain icon, e.g. ("A", "BtnA", null)
			// gives BtnA for both. So ExtendedIconResourceName is null only when iconResourceName
			// is null and no extended icon is given.
			ExtendedIconResourceName = !string.IsNullOrEmpty(extendedIconResourceName)
							   ? extendedIconResourceName
							   : iconResourceName;
		}
		#endregion
	}
}
