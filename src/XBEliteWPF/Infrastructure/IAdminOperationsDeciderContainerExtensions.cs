/*
 * Service set-up steps the pipe communicators run through their AdminOperationsDecider when the
 * mapping service is missing or stopped: installing it, and starting it. Both go through the admin
 * helper (or this process when it runs elevated) and trace the code the operation returns.
 */
using JalraLia.NET.Common.View.SecondaryWindows.DTMessageBox;

namespace XBEliteWPF.Infrastructure
{
    public static class IAdminOperationsDeciderContainerExtensions
    {
        /// <summary>
        /// Installs the services. A failure is shown to the user unless isSilent; 740 means the
        /// helper could not be started elevated (UAC refused). With exitOnFailure the program ends
        /// after a failure, as it cannot work without the services.
        /// </summary>
        public static bool TryInstallService(this IAdminOperationsDeciderContainer container, bool isSilent, bool exitOnFailure = false)
        {
            int result = container.AdminOperationsDecider.InstallServices();
            Tracer.TraceWrite($"{nameof(TryInstallService)}: InstallServices returned {result}");
            if (result == 0)
            {
                return true;
            }

            if (!isSilent)
            {
                DTMessageBox.Show(result == 740
                    ? "Administrator rights are required to install the services"
                    : $"Failed to install the services (error {result})");
            }

            if (exitOnFailure)
            {
                Environment.Exit(0);
            }

            return false;
        }

        /// <summary>
        /// Starts the stopped or paused services; true when all of them started.
        /// </summary>
        public static bool StartServices(this IAdminOperationsDeciderContainer container)
        {
            int result = container.AdminOperationsDecider.StartSystemServices();
            Tracer.TraceWrite($"{nameof(StartServices)}: StartSystemServices returned {result}");
            return result == 0;
        }
    }
}
