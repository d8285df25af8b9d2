/*
 * Describes one keyboard or mouse key for the UI, taking its three description texts from a scan
 * code entry once at construction and pairing them with an icon resource name.
 */
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.Infrastructure.SupportedControllers.Buttons
{
	public class SupportedKey
	{
		public string Description { get; private set; }
		public string AltDescription { get; private set; }
		public string FriendlyName { get; private set; }
		public string IconResourceName { get; private set; }
		public SupportedKey(KeyScanCodeV2 ksc, string iconResourceName)
		{
			Description = ksc.Description;
			AltDescription = ksc.AltDescription;
			FriendlyName = ksc.FriendlyName;
			IconResourceName = iconResourceName;
		}
	}
}
