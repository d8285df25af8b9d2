/*
 * Provides a Prism application base that prepares tracing, localization and DPI-scaled image
 * resources before Prism's own startup runs. It also exposes reboot-pending flags kept in the
 * registry. OnStartup runs a fixed sequence: the debug hook, the unhandled-exception handler, the
 * command-line tracing switches, localization (which exits the process on failure), the logger
 * preference check, scaled resources, QuickConverter namespaces and finally base.OnStartup. The
 * dictionary chosen for the current DPI is tracked in addedLangDict, so a later DPI change can
 * swap it out. Subclasses supply the per-scale URIs and other hooks by overriding virtual members,
 * which here do nothing or return null.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation;
using JalraLia.NET.Base.Interfaces;
using JalraLia.NET.Base.Localization;
using JalraLia.NET.Base.Utils;
using JalraLia.NET.Base.Utils.Tracing.LogmanTracing;
using JalraLia.NET.Common.View.SecondaryWindows.DTMessageBox;
using Microsoft.Win32;
using Prism.Ioc;
using Prism.Unity;
using QuickConverter;

namespace reWASDCommonUI.DSBaseApp
{
    public class DSBaseApplication : PrismApplication
    {
        public event EventHandler OnMainWindowContentRendered;

        /// <summary>
        /// Lets the main window forward its ContentRendered event to subscribers; nothing is
        /// invoked when there are none.
        /// </summary>
        public void RaiseOnMainWindowContentRendered(object s, EventArgs e)
        {
            OnMainWindowContentRendered?.Invoke(s, e);
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }

        /// <summary>
        /// The scaled resource dictionary currently merged by CheckDPIAwareResources, or null when
        /// none is tracked. It is removed before a replacement is added.
        /// </summary>
        private ResourceDictionary addedLangDict;
        /// <summary>
        /// Argument passed to the relaunched process; its presence prevents a second
        /// delete-and-restart.
        /// </summary>
        private const string PARSE_CONFIG_ERROR_RESTART = "PARSE_CONFIG_ERROR_RESTART";

        
        [DllImport("kernel32", EntryPoint = "GetTickCount64")]
        private static extern ulong GetTickCount64();

        public static bool IsRebootRequired
        {
            get
            {
                try
                {
                    // True when any of three flags is set: the per-user RebootRequired value is
                    // non-zero, or an r value exists under either machine-wide RebootFlag key. A
                    // missing key or value reads as null and counts as not set. A registry error
                    // is traced and reported as false.
                    return
                        RegistryHelper.GetValue("Config\\RebootRequired", "RebootRequired", 0) != 0
                        ||
                        Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\JalraLia\\reWASD\\RebootFlag", "r", null) != null
                        ||
                        Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\JalraLia\\reWASD\\RebootFlag", "r", null) != null;
                }
                catch(Exception e)
                {
                    Tracer.TraceException(e, nameof(IsRebootRequired));
                }

                return false;
            }
            set
            {
                // Writes into a volatile subkey, which Windows doesn't keep across a restart, so
                // the per-user flag clears itself after a reboot. If the Config key is missing,
                // nothing is written and no error is raised.
                RegistryKey regRkt = Registry.CurrentUser;
                regRkt = regRkt.OpenSubKey(RegistryHelper.strProgramKey + "Config", true);
                if (regRkt != null)
                {
                    using (RegistryKey configKey = regRkt)
                    using (RegistryKey rebootKey = configKey.CreateSubKey("RebootRequired", RegistryKeyPermissionCheck.Default, RegistryOptions.Volatile))
                    {
                        if (rebootKey != null)
                        {
                            rebootKey.SetValue("RebootRequired", value, RegistryValueKind.DWord);
                        }
                    }
                }
            }
        }

        public static void DeleteRebootRequired()
        {
            // All deletions share one try block, so an exception in an earlier one skips the rest;
            // the exception is only traced.
            try
            {
                RegistryHelper.DeleteValue("Config\\RebootRequired", "RebootRequired");
                RegistryHelper.DeleteKey("Config\\RebootRequired");
                RegistryHelper.DeleteGlobalRebootFlag("SOFTWARE\\WOW6432Node\\JalraLia\\reWASD\\RebootFlag");
                RegistryHelper.DeleteGlobalRebootFlag("SOFTWARE\\JalraLia\\reWASD\\RebootFlag");
            }
            catch(Exception ex)
            {
                Tracer.TraceException(ex, nameof(DeleteRebootRequired));
            }
            
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Runs first, so a derived application's debug setup happens before any tracing or
            // registry access below.
            InitDebugTestStuff();

            AppDomain.CurrentDomain.UnhandledException += 
                new UnhandledExceptionEventHandler(JalraLia.NET.Common.Utils.Tracer.CurrentDomainOnUnhandledException);

            if (e.Args.Contains("-trace"))
            {
                JalraLia.NET.Common.Utils.Tracer.IsNonLogmanTraceEnabled = true;
            }

            if (e.Args.Contains("-turnontracetext"))
            {
                // Persists the logger preference. The check further down reads this same value, so
                // text tracing is also turned on for this launch.
                RegistryHelper.SetValue("Preferences\\General\\Logger", "IsGUILogger", (int) 1);
            }

            // Must come before the later steps. If translations fail to load, the user sees a
            // message and the process exits with code 0.
            InitLocalization();
            
            CheckInitUpgradeLocalUserSettings(e.Args);

            if (e.Args.Contains("-tracetext") || Convert.ToBoolean(RegistryHelper.GetValue("Preferences\\General\\Logger", "IsGUILogger", 0)))
            {
                JalraLia.NET.Common.Utils.Tracer.IsTextFileTraceEnabled = true;
            }

            CheckDPIAwareResources();

            SetupQuickConverter();
            
            base.OnStartup(e);
        }
        
        protected virtual void SetupQuickConverter()
        {
            // typeof(object) registers the System namespace and Visibility registers
            // System.Windows, so QuickConverter expressions can name types from both.
            EquationTokenizer.AddNamespace(typeof(object));
            EquationTokenizer.AddNamespace(typeof(System.Windows.Visibility));
        }

        protected virtual void InitLocalization()
        {
            TranslationManager.InitLocalization(LocalizationManager.Instance);

            if (!TranslationManager.Instance.IsFullyInitialized)
            {
                DTMessageBox.Show(null, "Localization loading error. Please reinstall application.",
                    "Initialization Error", MessageBoxButton.OK, MessageBoxImage.Error, "OK");
                Environment.Exit(0);
            }
        }

        private void CheckDPIAwareResources()
        {
            // DpiX is read through reflection from a non-public static property of
            // SystemParameters; 96 means 100% scaling.
            int dpiX =
                (int) typeof(SystemParameters).GetProperty("DpiX", BindingFlags.NonPublic | BindingFlags.Static)
                    .GetValue(null, null);

            // Only the 300 slot is filled here, so every DPI above 96 falls through to it and
            // merges the 4k image dictionary.
            CheckDPIAwareResources(dpiX, null, null, null, new Uri("/JalraLia.NET.Common;component/Images/_Images4k.xaml", UriKind.Relative));

            // Clearing the field detaches the 4k dictionary from tracking. The next call then adds
            // its dictionary alongside it rather than replacing it, and later DPI changes never
            // remove it.
            addedLangDict = null;

            CheckDPIAwareResources(dpiX, GetX150ResourcesUri(), GetX200ResourcesUri(), GetX250ResourcesUri(),
                GetX300ResourcesUri());
        }

        public void OnDPIChanged(double pixelsPerDip)
        {
            // WPF reports scale as pixels per DIP. For example, 1.25 becomes 120 DPI, which
            // selects the 150 resources.
            CheckDPIAwareResources((int) (96.0 * pixelsPerDip), GetX150ResourcesUri(), GetX200ResourcesUri(),
                GetX250ResourcesUri(), GetX300ResourcesUri());
        }

        private void CheckDPIAwareResources(int dpiX, Uri x150uri, Uri x200uri, Uri x250uri, Uri x300uri)
        {
            Uri uri = null;

            // 96 is 100%
            if (dpiX <= 96)
            {
                // At 100% or below, any tracked scaled dictionary is removed and nothing is added.
                if (addedLangDict != null)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(addedLangDict);
                    addedLangDict = null;
                }

                return;
            }
            else if (x150uri != null && dpiX > 96 && dpiX <= (96.0 * 1.50))
            {
                // Chosen for 97 to 144 DPI, e.g. 120 DPI at 125% scaling.
                uri = x150uri;
            }
            else if (x200uri != null && ((dpiX > (96.0 * 1.50) && dpiX <= (96.0 * 2.0)) || (x150uri == null)))
            {
                // Chosen above 144 and up to 192 DPI, or for any DPI above 96 when no 150
                // URI exists. For example, 120 DPI with a null 150 URI loads the 200 resources.
                uri = x200uri;
            }
            else if (x250uri != null && ((dpiX > (96.0 * 2.0) && dpiX <= (96.0 * 2.50)) || (x200uri == null)))
            {
                uri = x250uri;
            }
            else if (x300uri != null && ((dpiX > (96.0 * 2.50)) || (x250uri == null)))
            {
                // Chosen above 240 DPI, or for whatever reaches this branch when the 250 URI is
                // null.
                uri = x300uri;
            }

            // When no branch matched, uri stays null and the current dictionary is left in place.
            if (uri != null)
            {
                if (addedLangDict != null)
                {
                    // The previous dictionary is removed first, so this field tracks only one
                    // merged scaled dictionary at a time.
                    Application.Current.Resources.MergedDictionaries.Remove(addedLangDict);
                }

                try
                {
                    // A load failure is swallowed, leaving no tracked scaled dictionary merged.
                    addedLangDict = Application.LoadComponent(uri) as ResourceDictionary;
                    Application.Current.Resources.MergedDictionaries.Add(addedLangDict);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Null by default; with all four URIs null, the second call in CheckDPIAwareResources adds
        /// nothing.
        /// </summary>
        protected virtual Uri GetX150ResourcesUri()
        {
            return null;
        }

        protected virtual Uri GetX200ResourcesUri()
        {
            return null;
        }

        protected virtual Uri GetX250ResourcesUri()
        {
            return null;
        }

        protected virtual Uri GetX300ResourcesUri()
        {
            return null;
        }

        public virtual ILogmanTracer GetETWTracerForCurrentApplication()
        {
            return new DSETWTracerWrapper();
        }

        private void CheckInitUpgradeLocalUserSettings(string[] args)
        {
        }

        private void ProcessConfigurationErrorsException(ConfigurationErrorsException e, string[] args)
        {
            try
            {
                // The top exception may lack a file name. The loop walks the inner chain while it
                // holds ConfigurationErrorsException instances and stops at the first non-null
                // Filename.
                string filename = e.Filename;
                for (Exception inner = e.InnerException;
                    filename == null && inner is ConfigurationErrorsException;
                    inner = inner?.InnerException)
                {
                    filename = ((ConfigurationErrorsException) inner).Filename;
                }

                if (!string.IsNullOrWhiteSpace(filename) && File.Exists(filename))
                {
                    // The config file that failed to parse is deleted and the application
                    // relaunched once with PARSE_CONFIG_ERROR_RESTART. If that argument is already
                    // present, the process carries on without restarting.
                    File.Delete(filename);
                    if (!args.Contains(PARSE_CONFIG_ERROR_RESTART))
                    {
                        Process.Start(ResourceAssembly.Location, PARSE_CONFIG_ERROR_RESTART);
                        Environment.Exit(0);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        protected virtual void InitDebugTestStuff()
        {
        }

        protected void OnNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Copies the new property value into the element's UI Automation name.
            AutomationProperties.SetName(d as FrameworkElement, e.NewValue.ToString());
        }

        protected override Window CreateShell()
        {
            // Returning null gives Prism no shell window to set up.
            return null;
        }
    }
}
