namespace reWASDCommon.Infrastructure
{
    public static class Constants
    {
        // For AppUAC
        public const string REWASD_UAC_WCF_MODE_MUTEX_NAME = "reWASDUACWCFMutexName";
        /// <summary>
        /// Mutex and pipe names for the elevated helper. A matching pair for the LED channel
        /// follows.
        /// </summary>
        public const string REWASD_UAC_WCF_PIPE_NAME = "reWASDUACWCFPipeName";

        // For LED
        public const string REWASD_LED_WCF_MODE_MUTEX_NAME = "reWASDThirdPartyWCFMutexName";
        public const string REWASD_LED_WCF_PIPE_NAME = "reWASDThirdPartyWCFPipeName";

        /// <summary>
        /// Value names for calibration data: an auto-calibration flag and one delta for each gyro
        /// axis.
        /// </summary>
        public const string CALIBRATION = "Calibration";
        public const string ISAUTOCALIBRATION = "IsAutoCalibration";
        public const string CALIBRATION_GYRO_X_DELTA = "GyroXDelta";
        public const string CALIBRATION_GYRO_Y_DELTA = "GyroYDelta";
        public const string CALIBRATION_GYRO_Z_DELTA = "GyroZDelta";
    }
}
