/*
 * Routes a contract operation either to a local instance of the implementation type or through the
 * pipe proxy to a separate helper process, as IsExecuteInternally decides. Each DecideAndExecute
 * variant finds the interface method by the caller's own name via CallerMemberName, so a derived
 * class wraps each contract method in a same-named member that calls one of them. The remote path
 * probes the helper's named mutex and launches the helper if the mutex is absent. It then pings
 * until the helper answers and invokes the method by reflection. Failures become -1, false or 740.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using JalraLia.NET.Base.Utils;
using JalraLia.NET.Common.Interfaces;

namespace JalraLia.NET.Common.WCF
{
    public abstract class BaseWCFOperationDecider<TInterface, TImplementation> : BaseWCFClient<TInterface> where TInterface : IInterProcessCommunicationServiceWCF
    {
        protected abstract string HelperApplicationName { get; }
        protected abstract string HelperApplicationMutex { get; }
        protected abstract string RunVerb { get; }
        protected abstract bool IsExecuteInternally { get; }

        /// <summary>
        /// Built lazily through the parameterless constructor and used only on the internal path.
        /// </summary>
        protected TImplementation operationsService;

        /// <summary>
        /// Starts equal to IsExecuteInternally. On the remote path, StartWCFService sets it from
        /// Process.Start, or to false if launching throws.
        /// </summary>
        public bool IsServiceLaunched
        {
            get;
            set;
        }
        /// <summary>
        /// Every read builds a new, unstarted Process pointing at the helper executable in the
        /// application folder. UseShellExecute must be true for Verb to take effect.
        /// </summary>
        protected Process process => new Process
        {
            StartInfo = new ProcessStartInfo
            {
                FileName = Path.Combine(AppContext.BaseDirectory, HelperApplicationName),
                UseShellExecute = true,
                Verb = RunVerb
            }
        };

        public BaseWCFOperationDecider()
        {
            // IsExecuteInternally is read inside the base constructor, so a derived override must
            // give its answer before the derived constructor has run.
            IsServiceLaunched = IsExecuteInternally;
            if (IsExecuteInternally) CreateOperationsService();
        }
        protected void CreateOperationsService()
        {
            if (operationsService == null) operationsService = (TImplementation)Activator.CreateInstance(typeof(TImplementation));
        }

        /// <summary>
        /// Returns true when the helper's mutex already exists, or when it did not and the helper
        /// was launched and a new proxy built. Returns false if the launch throws or the probe
        /// fails for another reason. True only means the helper was started, not that its pipe
        /// already listens, which is why callers follow it with Ping.
        /// </summary>
        protected bool StartWCFService()
        {
            Tracer.TraceWrite($"{nameof(StartWCFService)} Here we check that WCF service is running or we should run it");
            Tracer.TraceWrite($"HelperMutex: {HelperApplicationMutex}");
            try
            {
                // The returned handle is released at once; only whether the named mutex can be
                // opened matters.
                Mutex.OpenExisting(HelperApplicationMutex).Dispose();
                Tracer.TraceWrite($"Mutex is opened so we consider our Helper is running");
                return true;
            }
            catch (WaitHandleCannotBeOpenedException exc)
            {
                try
                {
                    Tracer.TraceWrite("WaitHandleCannotBeOpenedException is expected and considered that our application is not running");
                    if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(exc, nameof(StartWCFService));
                    using (Process helperProcess = process) IsServiceLaunched = helperProcess.Start();
                    // The proxy is rebuilt so that a channel left from an earlier helper instance
                    // is not reused.
                    CreatePipeProxy();
                    return true;
                }
                catch (Exception exc2)
                {
                    if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(exc2, nameof(StartWCFService));
                    IsServiceLaunched = false;
                    return false;
                }
            }
            catch (Exception exc)
            {
                if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(exc, nameof(StartWCFService));
                return false;
            }
        }

        /// <summary>
        /// Same mutex probe as StartWCFService, without launching anything.
        /// </summary>
        protected bool IsWCFServiceRuning()
        {
            Tracer.TraceWrite($"{nameof(IsWCFServiceRuning)} Here we check that WCF service is running");
            Tracer.TraceWrite($"HelperMutex: {HelperApplicationMutex}");
            try
            {
                Mutex.OpenExisting(HelperApplicationMutex).Dispose();
                Tracer.TraceWrite($"Mutex is opened so we consider our Helper is running");
                return true;
            }
            catch (WaitHandleCannotBeOpenedException exc)
            {
                Tracer.TraceWrite("WaitHandleCannotBeOpenedException is expected and considered that our application is not running");
                if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(exc, nameof(IsWCFServiceRuning));
            }
            catch (Exception exc)
            {
                if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(exc, nameof(IsWCFServiceRuning));
            }
            return false;
        }
        /// <summary>
        /// For parameterless contract methods that return Task&lt;int&gt;. For example, a derived
        /// member Foo calling this with no argument invokes TInterface.Foo. Result codes: -1 when
        /// the method is not found, the call fails, or the helper starts but Ping fails (retVal
        /// keeps its initial -1). 740 means the helper could not be started.
        /// </summary>
        protected async Task<int> DecideAndExecuteIntServiceOperationAsync([CallerMemberName] string methodNameToExecute = "NotDefined")
        {
            MethodInfo methodInfo = typeof(TInterface).GetMethod(methodNameToExecute);
            if (methodInfo == null)
            {
                Tracer.TraceWrite($"{methodNameToExecute} not found in {nameof(TInterface)}");
                return -1;
            }
            int retVal = -1;

            if (IsExecuteInternally)
            {
                if (operationsService == null) CreateOperationsService();
                try
                {
                    // Sync exceptions arrive from Invoke wrapped in TargetInvocationException,
                    // while faults inside the task surface at await. The catch turns both into -1.
                    retVal = await (Task<int>)methodInfo.Invoke(operationsService, null);
                }
                catch (Exception exc)
                {
                    if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(exc, nameof(DecideAndExecuteIntServiceOperationAsync));
                    retVal = -1;
                }
                
            }
            else
            {
                // The remote path blocks the calling thread, since StartWCFService and Ping run
                // synchronously and Ping may sleep for up to five seconds.
                if (StartWCFService())
                {
                    if (Ping())
                    {
                        try
                        {
                            // Invoking the interface MethodInfo on the proxy sends the call
                            // through the channel to the helper.
                            retVal = await (Task<int>)methodInfo.Invoke(PipeProxy, null);
                        }
                        catch (Exception exc)
                        {
                            if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(exc, nameof(DecideAndExecuteIntServiceOperationAsync));
                            retVal = -1;
                        }
                    }
                    else
                    {
                        Tracer.TraceWrite($"WCF Service started but Ping failed");
                    }
                }
                else
                {
                    retVal = 740; // ERROR_ELEVATION_REQUIRED
                }
            }
            return retVal;
        }

        /// <summary>
        /// Synchronous twin of the method above for contract methods that return int, with the same
        /// result codes.
        /// </summary>
        protected int DecideAndExecuteIntServiceOperation([CallerMemberName] string methodNameToExecute = "NotDefined")
        {
            MethodInfo methodInfo = typeof(TInterface).GetMethod(methodNameToExecute);
            if (methodInfo == null)
            {
                Tracer.TraceWrite($"{methodNameToExecute} not found in {nameof(TInterface)}");
                return -1;
            }
            int retVal = -1;
            if (IsExecuteInternally)
            {
                if (operationsService == null) CreateOperationsService();
                try
                {
                    retVal = (int)methodInfo.Invoke(operationsService, null);
                }
                catch (Exception exc)
                {
                    if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(exc, nameof(DecideAndExecuteIntServiceOperation));
                    retVal = -1;
                }
            }
            else
            {
                if (StartWCFService())
                {
                    if (Ping())
                    {
                        try
                        {
                            retVal = (int)methodInfo.Invoke(PipeProxy, null);
                        }
                        catch (Exception exc)
                        {
                            if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(exc, nameof(DecideAndExecuteIntServiceOperation));
                            retVal = -1;
                        }
                    }
                    else
                    {
                        Tracer.TraceWrite($"WCF Service started but Ping failed");
                    }
                }
                else
                {
                    retVal = 740; // ERROR_ELEVATION_REQUIRED
                }
            }
            return retVal;
        }

        /// <summary>
        /// Bool variant. Unlike the int variants it has no separate code for a helper that could
        /// not be started, so that case also returns false.
        /// </summary>
        protected bool DecideAndExecuteBoolServiceOperation([CallerMemberName] string methodNameToExecute = "NotDefined")
        {
            MethodInfo methodInfo = typeof(TInterface).GetMethod(methodNameToExecute);
            if (methodInfo == null)
            {
                Tracer.TraceWrite($"{methodNameToExecute} not found in {nameof(TInterface)}");
                return false;
            }
            bool retVal = false;
            if (IsExecuteInternally)
            {
                if (operationsService == null) CreateOperationsService();
                try
                {
                    retVal = (bool)methodInfo.Invoke(operationsService, null);
                }
                catch (Exception exc)
                {
                    if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(exc, nameof(DecideAndExecuteBoolServiceOperation));
                    retVal = false;
                }
            }
            else
            {
                if (StartWCFService())
                {
                    if (Ping())
                    {
                        try
                        {
                            retVal = (bool)methodInfo.Invoke(PipeProxy, null);
                        }
                        catch (Exception exc)
                        {
                            if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(exc, nameof(DecideAndExecuteBoolServiceOperation));
                            retVal = false;
                        }
                    }
                    else
                    {
                        Tracer.TraceWrite($"WCF Service started but Ping failed");
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Starts the helper if needed and confirms it answers, without running any operation.
        /// StartWCFService runs on its own thread, which is joined at once, so the caller still
        /// blocks. Join also makes the thread's write to isRun visible here.
        /// </summary>
        public bool RunWCFIfNeeded()
        {
            if (IsExecuteInternally)
            {
                if (operationsService == null) CreateOperationsService();
                return true;
            }

            bool isRun = false;
            Thread thr = new Thread(() =>
            {
                isRun = StartWCFService();
            });
            thr.Start();
            thr.Join();

            if (isRun)
            {
                if (Ping()) return true;
            }
            return false;
        }

        /// <summary>
        /// Async bool variant with arguments. The array is passed only when the contract method
        /// declares parameters; otherwise null is passed and the array is ignored. For a
        /// two-parameter method, parametersArray must hold two values in order. Otherwise Invoke
        /// throws inside the try and the result is false.
        /// </summary>
        protected async Task<bool> DecideAndExecuteBoolServiceOperationAsync(object[] parametersArray, [CallerMemberName] string methodNameToExecute = "NotDefined")
        {
            MethodInfo methodInfo = typeof(TInterface).GetMethod(methodNameToExecute);
            if (methodInfo == null)
            {
                Tracer.TraceWrite($"{methodNameToExecute} not found in {nameof(TInterface)}");
                return false;
            }
            var parameterArray = methodInfo.GetParameters();

            bool retVal = false;

            if (IsExecuteInternally)
            {
                if (operationsService == null) CreateOperationsService();
                try
                {
                    retVal = await (Task<bool>)methodInfo.Invoke(operationsService, parameterArray.Length == 0 ? null : parametersArray);
                }
                catch (Exception exc)
                {
                    if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(exc, nameof(DecideAndExecuteBoolServiceOperationAsync));
                    retVal = false;
                }
            }
            else
            {
                bool isRun = false;
                // As in RunWCFIfNeeded, the launch runs on a separate thread that is joined
                // immediately, so this method blocks before its first await.
                Thread thr = new Thread(() =>
                {
                    isRun = StartWCFService();
                });
                thr.Start();
                thr.Join();

                if (isRun)
                {
                    if (Ping())
                    {
                        try
                        {
                            retVal = await (Task<bool>)methodInfo.Invoke(PipeProxy, parameterArray.Length == 0 ? null : parametersArray);
                        }
                        catch (Exception exc)
                        {
                            if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(exc, nameof(DecideAndExecuteBoolServiceOperationAsync));
                            retVal = false;
                        }
                    }
                    else
                    {
                        Tracer.TraceWrite($"WCF Service started but Ping failed");
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Synchronous counterpart of the method above, with the same argument handling and false
        /// on any failure.
        /// </summary>
        protected bool DecideAndExecuteBoolServiceOperationWithParams(object[] parametersArray, [CallerMemberName] string methodNameToExecute = "NotDefined")
        {
            MethodInfo methodInfo = typeof(TInterface).GetMethod(methodNameToExecute);
            if (methodInfo == null)
            {
                Tracer.TraceWrite($"{methodNameToExecute} not found in {nameof(TInterface)}");
                return false;
            }
            var parameterArray = methodInfo.GetParameters();

            bool retVal = false;
            if (IsExecuteInternally)
            {
                if (operationsService == null) CreateOperationsService();
                try
                {
                    retVal = (bool)methodInfo.Invoke(operationsService, parameterArray.Length == 0 ? null : parametersArray);
                }
                catch (Exception exc)
                {
                    if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(exc, nameof(DecideAndExecuteBoolServiceOperationWithParams));
                    retVal = false;
                }
            }
            else
            {
                if (StartWCFService())
                {
                    if (Ping())
                    {
                        try
                        {
                            retVal = (bool)methodInfo.Invoke(PipeProxy, parameterArray.Length == 0 ? null : parametersArray);
                        }
                        catch (Exception exc)
                        {
                            if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(exc, nameof(DecideAndExecuteBoolServiceOperationWithParams));
                            retVal = false;
                        }
                    }
                    else
                    {
                        Tracer.TraceWrite($"WCF Service started but Ping failed");
                    }
                }
            }
            return retVal;
        }
    }
}
