/*
 * The profile-file service's part of the registrations: ConfigFileService for IConfigFileService.
 */
using Prism.Ioc;
using reWASDCommon;
using reWASDCommon.Interfaces;

namespace JalraLia.NET.Common
{
    public partial class MainApplication
    {
        partial void RegisterConfigFileService(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IConfigFileService, ConfigFileService>();
        }
    }
}
