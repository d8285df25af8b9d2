/*
 * The third-party LED helper process. WCFBaseApp does the work: it claims the LED helper mutex (a
 * second copy exits), hosts ThirdPartyOperationsService for IThirdPartyOperations on the LED
 * helper pipe, and quits after WaitTimeout with no config active, or once ExitHelper is called and
 * none is.
 */
using System;
using BelsaZo;
using JalraLia.NET.Common.WCF;
using reWASDCommon;
using reWASDCommon.Infrastructure;

namespace AppLED
{
    public class AppLED : WCFBaseApp
    {
        protected override string PRODUCT_NAME => JalraLiaReWASDService.REWASD_SERVICE_PRODUCT_NAME;

        public override string WCF_MODE_MUTEX_NAME => Constants.REWASD_LED_WCF_MODE_MUTEX_NAME;

        protected override string PIPE_NAME => Constants.REWASD_LED_WCF_PIPE_NAME;

        protected override Type ServiceType => typeof(ThirdPartyOperationsService);

        protected override Type ServiceInterfaceType => typeof(IThirdPartyOperations);

        /// <summary>
        /// One minute with no active config ends the helper.
        /// </summary>
        protected override int WaitTimeout => 60000;

        [STAThread]
        public static void Main()
        {
            new AppLED().Run();
        }
    }
}
