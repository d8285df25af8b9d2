/*
 * Runs as the helper process. At startup it claims a named mutex, and only the first instance goes
 * on. That instance hosts ServiceType over a named pipe with CoreWCF on a background thread and
 * shows an invisible window on an STA thread. The host loop polls the shared static flags once a
 * second. It stops after WaitTimeout ms with no running task, or earlier if ClosePending is set.
 * Then it closes the mutex and shuts down the dispatcher. The mutex name must match the client's
 * HelperApplicationMutex, which clients probe before launching.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using CoreWCF;
using CoreWCF.Channels;
using CoreWCF.Configuration;
using CoreWCF.Description;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using JalraLia.NET.Base.Utils;
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Threading;

namespace JalraLia.NET.Common.WCF
{
    public abstract class WCFBaseApp : Application
    {
        protected abstract string PRODUCT_NAME { get; }
        public abstract string WCF_MODE_MUTEX_NAME { get; }
        protected abstract string PIPE_NAME { get; }
        

        protected abstract Type ServiceType { get; }
        protected abstract Type ServiceInterfaceType { get; }
        protected abstract int WaitTimeout { get; }
        
        private Mutex mutex;
        private volatile Dispatcher windowDispatcher;

        public WCFBaseApp()
        {
            SessionEnding += Application_SessionEnding;
        }

        ~WCFBaseApp()
        {
            mutex.Dispose();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            AppDomain.CurrentDomain.UnhandledException += Tracer.CurrentDomainOnUnhandledException;

            Tracer.TraceWrite($"{PRODUCT_NAME} launched");
            Tracer.TraceWrite($"Application argument: {e.Args.FirstOrDefault()}");
            Tracer.TraceWrite($"Checking mutex...");
            Tracer.TraceWrite($"Mutex name: {WCF_MODE_MUTEX_NAME}");
            // initiallyOwned is true, so the first instance creates and owns the mutex and sees
            // isMutexFree true. A later instance sees false and exits immediately.
            mutex = new Mutex(true, WCF_MODE_MUTEX_NAME, out var isMutexFree);
            Tracer.TraceWrite($"Mutex is free: {isMutexFree}");
            if (isMutexFree)
            {
                Thread thrWcf = new Thread(StartWCFThread);
                thrWcf.Start();

                Tracer.TraceWrite("Starting WCFService Host Wrapper");

                // WPF windows need an STA thread, so one is created explicitly for the hidden
                // window. It pumps until shutdown, so it is not joined (the main dispatcher must
                // stay free for SessionEnding) and does not keep the process alive.
                Thread thrUi = new Thread(CreateWindow);
                thrUi.SetApartmentState(ApartmentState.STA);
                thrUi.IsBackground = true;
                thrUi.Start();
            }
            else
            {
                Environment.Exit(0);
            }
        }

        private void CreateWindow()
        {
            windowDispatcher = Dispatcher.CurrentDispatcher;
            new WCFServiceHostingWindow {Title = PRODUCT_NAME, Width = 0, Height = 0, Top = 999999}.Show();
            Dispatcher.Run();
        }

        /// <summary>
        /// Refuses logoff or shutdown while RunningTasksCounter is above zero, so a running
        /// operation is not cut off.
        /// </summary>
        private void Application_SessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            if (BaseInterProcessCommunicationServiceWCF.RunningTasksCounter > 0)
            {
                e.Cancel = true;
            }
        }

        private async void StartWCFThread()
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.WebHost.UseNetNamedPipe(options => { options.Listen(new Uri($"net.pipe://localhost/{PIPE_NAME}")); });
            builder.WebHost.ConfigureKestrel((context, options) => { options.AllowSynchronousIO = true; });

            builder.Services.AddServiceModelServices();
            builder.Services.AddServiceModelMetadata();
            builder.Services.AddSingleton<IServiceBehavior, UseRequestHeadersForMetadataAddressBehavior>();
            var app = builder.Build();

            app.UseServiceModel(builder =>
            {
                NetNamedPipeBinding binding = new NetNamedPipeBinding();
                binding.SendTimeout = TimeSpan.FromMinutes(10);
                binding.CloseTimeout = TimeSpan.FromMinutes(10);
                binding.OpenTimeout = TimeSpan.FromMinutes(10);
                binding.ReceiveTimeout = TimeSpan.FromMinutes(10);

                builder.AddService(ServiceType);
                builder.AddServiceEndpoint(ServiceType, ServiceInterfaceType, binding, new Uri(PIPE_NAME, UriKind.RelativeOrAbsolute));
            });

            try
            {
                CancellationTokenSource cancellationSource = new CancellationTokenSource();
                await app.StartAsync(cancellationSource.Token);

                int timeWaitedMs = 0;
                int timeStepMs = 1000;

                // The condition is (!ClosePending && waited < WaitTimeout) || running > 0, so the
                // loop never ends while a task runs, even with ClosePending set. With WaitTimeout
                // 5000 and no calls, the counter reaches 5000 after five one-second passes and the
                // loop exits. A task starting at 3000 raises the reset flag, so counting restarts
                // from zero.
                while (!BaseInterProcessCommunicationServiceWCF.ClosePending && timeWaitedMs < WaitTimeout || BaseInterProcessCommunicationServiceWCF.RunningTasksCounter > 0)
                {
                    if (BaseInterProcessCommunicationServiceWCF.RunningTasksCounter > 0 || BaseInterProcessCommunicationServiceWCF.ResetHostWrapperWaitTimer)
                    {
                        timeWaitedMs = 0;
                        // Clearing the flag consumes one reset request. The counter test above
                        // keeps resetting the timer on every pass while tasks remain.
                        BaseInterProcessCommunicationServiceWCF.ResetHostWrapperWaitTimer = false;
                        Tracer.TraceWrite("Reseting current waiting time");
                    }
                    timeWaitedMs += timeStepMs;
                    Tracer.TraceWrite($"Current waiting time: {timeWaitedMs}");
                    Tracer.TraceWrite($"Current running tasks count: {BaseInterProcessCommunicationServiceWCF.RunningTasksCounter}");
                    Thread.Sleep(timeStepMs);
                }
                Tracer.TraceWrite("Aborting service");
                await app.StopAsync(cancellationSource.Token);
            }
            catch (Exception exc)
            {
                Tracer.TraceWrite($"WCF thread was failed with exception: {exc.Message}");
            }
            // Closing the mutex lets later clients see the helper as gone and launch a new one.
            mutex.Close();
            // Ends the window and UI dispatchers so the process can exit.
            windowDispatcher?.InvokeShutdown();
            Application.Current.Dispatcher.InvokeShutdown();
            Tracer.TraceWrite("Releasing autoResetEvent");
        }
    }
}
