/*
 * Holds the display texts of one keyboard scan code plus the icon resource chosen for it, all
 * copied once at construction.
 */
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.SupportedControllers
{
    public class SupportedKey
    {
        public string Description { get; private set; }
        public string AltDescription { get; private set; }
        public string FriendlyName { get; private set; }
        public string IconResourceName { get; private set; }

        /// <summary>
        /// A null ksc throws NullReferenceException at the first read. Later changes to ksc are not
        /// reflected, because the strings are copied here.
        /// </summary>
        public SupportedKey(KeyScanCodeV2 ksc, string iconResourceName)
        {
            Description = ksc.Description;
            AltDescription = ksc.AltDescription;
            FriendlyName = ksc.FriendlyName;
            IconResourceName = iconResourceName;
        }
    }
}
