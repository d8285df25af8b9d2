/*
 * Free is 0, which is also the zeroed default, and paid is 1.
 */
namespace XBEliteWPF.License.Licensing.Enums
{
	public enum SubscriptionType
	{
		ltsFree = 0,
		ltsPaid,
	}
}
