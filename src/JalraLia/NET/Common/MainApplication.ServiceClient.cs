/*
 * The mapping-service client's part of the start: XBServiceCommunicator is registered with the
 * admin helper's client and the licensing service it takes, and made before the shell so that it
 * connects once the shell has rendered.
 */
using Prism.Ioc;
using XBEliteWPF.Services;
using XBEliteWPF.Services.Interfaces;

namespace JalraLia.NET.Common
{
    public partial class MainApplication
    {
        partial void RegisterServiceClient(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IXBServiceCommunicator, XBServiceCommunicator>();
        }

        partial void StartServiceClient()
        {
            Container.Resolve<IXBServiceCommunicator>();
        }
    }
}
