/*
 * Values are implicit: error 0, warning 1, info 2. A zeroed field therefore reads as error.
 */
namespace XBEliteWPF.License.Licensing.Enums
{
	public enum ServerMessageType
	{ 
		smtError,
	    smtWarning,
	    smtInfo,
    }
}
