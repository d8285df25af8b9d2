/*
 * Declares callback signatures for license events: one passes the check result and an
 * onlineActivation flag, the other two take no arguments.
 */
using XBEliteWPF.License;
using XBEliteWPF.License.Licensing.ComStructures;
using static XBEliteWPF.Services.Interfaces.LicenseServiceDelegates;

namespace XBEliteWPF.Services.Interfaces;

public class LicenseServiceDelegates
{
    public delegate void LicenseChangedDelegate(LicenseCheckResult result, bool onlineActivation);

    public delegate void LicenseActivatedDelegate();

    public delegate void LicenseFailedDelegate();
}
