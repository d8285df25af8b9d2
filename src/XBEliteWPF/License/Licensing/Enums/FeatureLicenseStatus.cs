/*
 * Numbering starts at 1, so zero-filled memory matches no named status.
 */
namespace XBEliteWPF.License.Licensing.Enums
{
	public enum FeatureLicenseStatus 
	{
		flsNotActivated = 1,
		flsTrial		,
		flsPaid			
	}
}
