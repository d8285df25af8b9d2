/*
 * ltNotSelected is 0, so a zeroed struct reads as no licence chosen. The others follow from 1 to
 * 4.
 */
namespace XBEliteWPF.License.Licensing.Enums
{
	public enum LicenseType
	{
		ltNotSelected = 0,
		ltFree			,
		ltTrial			,
		ltPaid			,
        ltSubscription			
	}
}
