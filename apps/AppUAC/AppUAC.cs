/*
 * The elevated admin helper process. WCFBaseApp does the work: it claims the helper mutex (a
 * second copy exits), hosts AdminOperationsService for IAdminOperations on the helper pipe, and
 * quits after WaitTimeout with no operation running. The names are the ones the client's
 * AdminOperationsDecider probes and calls.
 */
using System;
using BelsaZo;
using JalraLia.NET.Common.WCF;
using reWASDCommon;
using reWASDCommon.Infrastructure;

namespace AppUAC
{
    public class AppUAC : WCFBaseApp
    {
        protected override string PRODUCT_NAME => JalraLiaReWASDService.REWASD_SERVICE_PRODUCT_NAME;

        public override string WCF_MODE_MUTEX_NAME => Constants.REWASD_UAC_WCF_MODE_MUTEX_NAME;

        protected override string PIPE_NAME => Constants.REWASD_UAC_WCF_PIPE_NAME;

        protected override Type ServiceType => typeof(AdminOperationsService);

        protected override Type ServiceInterfaceType => typeof(IAdminOperations);

        /// <summary>
        /// One minute without a running operation ends the helper; the next call starts it again.
        /// </summary>
        protected override int WaitTimeout => 60000;

        [STAThread]
        public static void Main()
        {
            new AppUAC().Run();
        }
    }
}
