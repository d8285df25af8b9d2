/*
 * A stick's response curve as the driver reads it: four points per axis, each a travel distance
 * of the stick and the output value it maps to (both 0..32768). 4 and 32 bytes
 * (ServiceStructSizes.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT_SIZE / _SIZE).
 */
using System.Runtime.InteropServices;

namespace BelsaZo
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT
    {
        public ushort TravelDistance;
        public ushort NewValue;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct JALRALIA_GAMEPAD_STICK_DEFLECTION
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = JalraLiaReWASDService.JALRALIA_GAMEPAD_NUM_DEFLECTION_POINTS)]
        public JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[] HorizontalPoint;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = JalraLiaReWASDService.JALRALIA_GAMEPAD_NUM_DEFLECTION_POINTS)]
        public JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[] VerticalPoint;

        /// <summary>All eight points zero.</summary>
        public static JALRALIA_GAMEPAD_STICK_DEFLECTION CreateBlankInstance()
        {
            return new JALRALIA_GAMEPAD_STICK_DEFLECTION
            {
                HorizontalPoint = new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[JalraLiaReWASDService.JALRALIA_GAMEPAD_NUM_DEFLECTION_POINTS],
                VerticalPoint = new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[JalraLiaReWASDService.JALRALIA_GAMEPAD_NUM_DEFLECTION_POINTS]
            };
        }
    }
}
