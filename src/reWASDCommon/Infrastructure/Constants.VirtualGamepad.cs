namespace reWASDCommon.Infrastructure
{
    public static partial class Constants
    {
        /// <summary>
        /// When set, the virtual DualShock 3 is left out of the virtual gamepad choices
        /// (VirtualGamepadTypeEnumHelper). Writable like DynamicShifts; off by default, so every
        /// virtual gamepad is offered.
        /// </summary>
        public static bool HideVirtualDS3 = false;
    }
}
