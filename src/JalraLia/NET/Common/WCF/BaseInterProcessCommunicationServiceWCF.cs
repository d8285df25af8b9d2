/*
 * Keeps process-wide static flags that WCFBaseApp's host loop polls to decide when the helper may
 * shut down, plus trivial ping operations that tell a client the pipe answers. Setting
 * RunningTasksCounter to a positive value raises ResetHostWrapperWaitTimer. The host loop clears
 * that flag after restarting its idle countdown. ClosePending lets the loop end early, but only
 * once no task is counted as running.
 */
using System.Threading;
using System.Threading.Tasks;

namespace JalraLia.NET.Common.WCF
{
    public abstract class BaseInterProcessCommunicationServiceWCF : Interfaces.IInterProcessCommunicationServiceWCF
    {
        private static bool _closePending;
        
        public static SynchronizationContext SynchronizationContext { get; set; }
         public static bool ClosePending
        {
            get
            {
                return _closePending;
            }
            set
            {
                if (_closePending == value) return;
                _closePending = value;

            }
        }

        private static int _runningTasksCounter = 0;
        public static int RunningTasksCounter
        {
            get
            {
                return _runningTasksCounter;
            }
            set
            {
                if (_runningTasksCounter == value) return;
                _runningTasksCounter = value;
                
                // Only a change to a positive count requests a reset. Dropping back to zero leaves
                // the idle countdown running from its last reset.
                if (_runningTasksCounter > 0)
                {
                    ResetHostWrapperWaitTimer = true;
                }
            }
        }

        private static bool _resetHostWrapperWaitTimer;
        public static bool ResetHostWrapperWaitTimer
        {
            get
            {
                return _resetHostWrapperWaitTimer;
            }
            set
            {
                if (_resetHostWrapperWaitTimer == value) return;
                _resetHostWrapperWaitTimer = value;
            }
        }

        #region Interface implementation
        public bool Ping() => true;
        public async Task<bool> PingAsyncZ() => true;
        #endregion
    }
}
