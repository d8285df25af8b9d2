/*
 * Editable copies of a stick response curve for the binding model and the config readers and
 * writers: the points are objects, so a curve can be changed point by point and handed around,
 * and two points compare equal when both their travel distance and their value are equal.
 * XBUtils.CopyStickDeflectionFromBinding writes such a curve back into the driver struct.
 */
using System.Linq;
using BelsaZo;

namespace XBEliteWPF.Utils.Wrappers
{
    public class JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT_Wrapper
    {
        public ushort TravelDistance { get; set; }

        public ushort NewValue { get; set; }

        /// <summary>
        /// True when the point leaves the straight line, that is it maps its travel distance to
        /// another value.
        /// </summary>
        public bool Changed => TravelDistance != NewValue;

        public JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT_Wrapper(JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT point)
        {
            TravelDistance = point.TravelDistance;
            NewValue = point.NewValue;
        }

        public override bool Equals(object obj)
        {
            return obj is JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT_Wrapper other
                && other.TravelDistance == TravelDistance
                && other.NewValue == NewValue;
        }

        public override int GetHashCode()
        {
            return (TravelDistance << 16) | NewValue;
        }
    }

    public class JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE
    {
        public JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT_Wrapper[] HorizontalPoint { get; }

        public JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT_Wrapper[] VerticalPoint { get; }

        /// <summary>Copies the points of the curve; a missing axis gives four zero points.</summary>
        public JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(JALRALIA_GAMEPAD_STICK_DEFLECTION deflection)
        {
            HorizontalPoint = Wrap(deflection.HorizontalPoint);
            VerticalPoint = Wrap(deflection.VerticalPoint);
        }

        /// <summary>A copy with its own point objects.</summary>
        public JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE Clone()
        {
            var deflection = new JALRALIA_GAMEPAD_STICK_DEFLECTION
            {
                HorizontalPoint = HorizontalPoint.Select(Unwrap).ToArray(),
                VerticalPoint = VerticalPoint.Select(Unwrap).ToArray()
            };
            return new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(deflection);
        }

        private static JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT_Wrapper[] Wrap(JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[] points)
        {
            points ??= new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[JalraLiaReWASDService.JALRALIA_GAMEPAD_NUM_DEFLECTION_POINTS];
            return points.Select(point => new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT_Wrapper(point)).ToArray();
        }

        private static JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT Unwrap(JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT_Wrapper point)
        {
            return new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT { TravelDistance = point.TravelDistance, NewValue = point.NewValue };
        }
    }
}
