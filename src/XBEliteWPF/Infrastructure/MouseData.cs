/*
 * Carries mouse sensitivity, deflection, acceleration and wheel deflection values with defaults 4,
 * 8, 8 and 13; a bare new MouseData() leaves all four at zero.
 */
namespace XBEliteWPF.Infrastructure
{
    public struct MouseData
    {
        public ushort MouseSensitivity;
        public ushort MouseDeflection;
        public ushort MouseAcceleration;
        public ushort WheelDeflection;

        public MouseData(ushort mouseSensitivityValue = 4, ushort mouseDeflectionValue = 8, ushort mouseAccelerationValue = 8, ushort wheelDeflectionValue = 13)
        {
            MouseSensitivity = mouseSensitivityValue;
            MouseDeflection = mouseDeflectionValue;
            MouseAcceleration = mouseAccelerationValue;
            WheelDeflection = wheelDeflectionValue;
        }
    }
}
