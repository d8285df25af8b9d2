using System.Threading;
using System.Threading.Tasks;
using JalraLia.NET.Common.WCF;
using reWASDCommon;
using reWASDCommon.Infrastructure;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Utils;
using Xunit;

namespace Tests.Admin
{
    // The communicators take an IAdminOperations, cast it to AdminOperationsDecider and run the
    // service set-up through their container (XBServiceCommunicator's constructor and
    // CheckServicesAreStarted). The decider chooses its path by elevation; these two pin it.
    public class AdminOperationsDeciderTests
    {
        private class InProcessDecider : AdminOperationsDecider
        {
            protected override bool IsExecuteInternally => true;
        }

        private class RemoteDecider : AdminOperationsDecider
        {
            protected override bool IsExecuteInternally => false;
        }

        private class Container : IAdminOperationsDeciderContainer
        {
            public AdminOperationsDecider AdminOperationsDecider { get; set; }

            public Container(IAdminOperations ao)
            {
                AdminOperationsDecider = (AdminOperationsDecider)ao;
            }
        }

        [Fact]
        public async Task InProcessCallsReachTheServiceAndItsAnswersComeBack()
        {
            var container = new Container(new InProcessDecider());
            AdminOperationsDecider decider = container.AdminOperationsDecider;

            // No service can be listed on this machine: InstallServices traces the error and
            // answers -1, not the 0 of a success.
            Assert.Equal(-1, decider.InstallServices());
            // StopSystemServices lets the same error out; the decider turns it into -1.
            Assert.Equal(-1, decider.StopSystemServices());
            Assert.False(container.StartServices());
            // The driver's registry key can't be opened here: false, and the operation no longer
            // counts as running (a raised counter keeps the helper from ever quitting).
            Assert.False(await decider.SwitchVirtualAdapter(true));
            Assert.Equal(0, BaseInterProcessCommunicationServiceWCF.RunningTasksCounter);
        }

        [Fact]
        public async Task WithNoHelperTheRemotePathReportsFailure()
        {
            var container = new Container(new RemoteDecider());
            AdminOperationsDecider decider = container.AdminOperationsDecider;

            // The helper's mutex is absent and the helper can't be launched here: int operations
            // answer 740 (elevation required), bool ones false.
            Assert.Equal(740, decider.InstallServices());
            Assert.Equal(740, await decider.InitBluetoothSettingsForRewasd());
            Assert.False(await decider.ReserveHttpUrl(true, 35474));
            Assert.False(decider.SetDisableOnCadValue(true));
            Assert.False(decider.RunWCFIfNeeded());
            Assert.False(decider.IsServiceLaunched);
            Assert.False(container.StartServices());
        }

        // While the helper's mutex exists the helper counts as running (no pipe answers here: -1);
        // once it is gone the next call tries to launch it again (740), the probe holding nothing.
        [Fact]
        public void AHelperThatHasQuitIsLaunchedAgain()
        {
            var decider = new RemoteDecider();

            using (new Mutex(false, Constants.REWASD_UAC_WCF_MODE_MUTEX_NAME))
                Assert.Equal(-1, decider.InstallServices());
            Assert.Equal(740, decider.InstallServices());
        }
    }
}
