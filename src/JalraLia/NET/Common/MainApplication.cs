/*
 * The desktop program's application. It registers the program's services in the container
 * (RegisterTypes) and makes the shell, the main window, whose ContentRendered is forwarded through
 * RaiseOnMainWindowContentRendered: that is the moment the mapping-service client waits for before
 * it connects. DSBaseApplication's start-up (tracing switches, translations, DPI image dictionaries)
 * runs before both. The program's base resources (images at 100% and the brushes and styles the
 * views look up) are merged when the application is made.
 */
using System;
using System.Windows;
using BelsaZo;
using Prism.Ioc;
using reWASDCommon;
using reWASDCommon.Infrastructure;
using reWASDCommonUI.DSBaseApp;
using XBEliteWPF.Services;
using XBEliteWPF.Services.Interfaces;
using XBEliteWPF.Utils;

namespace JalraLia.NET.Common
{
    public partial class MainApplication : DSBaseApplication
    {
        public const string PRODUCT_NAME = JalraLiaReWASDService.REWASD_SERVICE_PRODUCT_NAME;

        public MainApplication()
        {
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/JalraLia.NET.Common;component/Images/_Images.xaml", UriKind.Relative) });
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/JalraLia.NET.Common;component/Images/_Brushes.xaml", UriKind.Relative) });
        }

        /// <summary>
        /// The services the program's classes take in their constructors or are handed, one
        /// instance each: the admin helper's client, the licensing service, the licence channel to
        /// the service, the mapping-service client and the profile-file service.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IAdminOperations, AdminOperationsDecider>();
            containerRegistry.RegisterSingleton<ILicensingService, LicensingService>();
            containerRegistry.RegisterSingleton<ILicensingCommunicator, LicensingCommunicator>();
            RegisterServiceClient(containerRegistry);
            RegisterConfigFileService(containerRegistry);
        }

        /// <summary>
        /// The mapping-service client is made before the shell, so that it is listening for the
        /// shell's first render.
        /// </summary>
        protected override Window CreateShell()
        {
            StartServiceClient();
            var shell = new Window
            {
                Title = PRODUCT_NAME,
                Width = Constants.MAIN_WINDOW_DEFAULT_WIDTH,
                Height = Constants.MAIN_WINDOW_DEFAULT_HEIGHT
            };
            shell.ContentRendered += RaiseOnMainWindowContentRendered;
            return shell;
        }

        /// <summary>
        /// Registers XBServiceCommunicator (MainApplication.ServiceClient.cs); until that file is
        /// built the program starts without the mapping-service client.
        /// </summary>
        partial void RegisterServiceClient(IContainerRegistry containerRegistry);

        partial void StartServiceClient();

        /// <summary>
        /// Registers ConfigFileService (MainApplication.ConfigFiles.cs), once that is built.
        /// </summary>
        partial void RegisterConfigFileService(IContainerRegistry containerRegistry);
    }
}
