/*
 * Checks the byte and curve helpers of XBUtils against the stick-deflection struct: packing it to
 * bytes and back, summing array lengths in a list, telling the default, preset and hand-drawn
 * curves apart, and rescaling old trigger thresholds. DefaultStickCurve gives each curve check a
 * fresh default curve, so an edit made in one check never reaches another.
 */
using System.Collections.Generic;
using System.Linq;
using BelsaZo;
using reWASDCommon.Infrastructure;
using XBEliteWPF.Utils.XBUtilModel;
using Xunit;

namespace Tests.Model
{
    public class XBUtilsTests
    {
        /// <summary>
        /// SetStickCurveDeflectionDefault takes the struct by ref, so the default points land in
        /// this local, which is then returned.
        /// </summary>
        private static JALRALIA_GAMEPAD_STICK_DEFLECTION DefaultStickCurve()
        {
            var deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            XBUtils.SetStickCurveDeflectionDefault(ref deflection);
            return deflection;
        }

        [Fact]
        public void AServiceStructGoesToItsBytesAndBack()
        {
            var curve = DefaultStickCurve();
            curve.VerticalPoint[3].NewValue = 1234;

            byte[] bytes = XBUtils.ObjectToByteArray(curve);
            var copy = XBUtils.ByteArrayToStructure<JALRALIA_GAMEPAD_STICK_DEFLECTION>(bytes);

            // 32 bytes hold both axes; the 16-byte read below keeps every horizontal point and no
            // vertical one, so the horizontal points fill the first half.
            Assert.Equal(32, bytes.Length);
            Assert.Equal(curve.HorizontalPoint.Select(p => (p.TravelDistance, p.NewValue)), copy.HorizontalPoint.Select(p => (p.TravelDistance, p.NewValue)));
            // The edited vertical point survives the round trip, so both axes are carried through
            // the bytes.
            Assert.Equal(1234, copy.VerticalPoint[3].NewValue);

            // A given length pads with zeros or cuts; a short reply reads as zeros past its end.
            Assert.Equal(bytes.Concat(new byte[8]), XBUtils.ObjectToByteArray(curve, 40));
            // A length of 16 keeps only the first half, the horizontal points.
            Assert.Equal(bytes.Take(16), XBUtils.ObjectToByteArray(curve, 16));
            var half = XBUtils.ByteArrayToStructure<JALRALIA_GAMEPAD_STICK_DEFLECTION>(bytes.Take(16).ToArray());
            Assert.Equal(curve.HorizontalPoint[3].NewValue, half.HorizontalPoint[3].NewValue);
            // Every vertical point lies past the 16 given bytes and reads as (0, 0) rather than
            // failing.
            Assert.All(half.VerticalPoint, p => Assert.Equal((0, 0), (p.TravelDistance, p.NewValue)));
        }

        [Fact]
        public void ListRangeSizesAddUpTheLengthsOfTheChosenArrays()
        {
            var list = new List<byte[]> { new byte[3], new byte[9], new byte[1], new byte[4] };

            // From index 1, two arrays are counted, the 9-byte and 1-byte ones: 9 + 1 = 10.
            Assert.Equal(10, XBUtils.GetListRangeElementsTotalSize(ref list, 1, 2));
            // With no range given, every array counts: 3 + 9 + 1 + 4 = 17.
            Assert.Equal(17, XBUtils.GetListRangeElementsTotalSize(ref list));
        }

        [Fact]
        public void CurvesAreTheDefaultAPresetOrDrawnByHand()
        {
            var stickDefault = DefaultStickCurve();
            Assert.True(XBUtils.IsStickCurveDeflectionDefault(ref stickDefault));
            Assert.False(XBUtils.IsStickCurveDeflectionCustom(ref stickDefault));

            // The delay preset: not the default, but not drawn by hand either.
            var delay = DefaultStickCurve();
            // The preset is written onto both axes: points 0 and 1 at the first delay point,
            // points 2 and 3 at the second.
            foreach (var points in new[] { delay.HorizontalPoint, delay.VerticalPoint })
            {
                points[0] = points[1] = new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT { TravelDistance = Constants.StickDeflectionDelayPoint1TravelDistance, NewValue = Constants.StickDeflectionDelayPoint1NewValue };
                points[2] = points[3] = new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT { TravelDistance = Constants.StickDeflectionDelayPoint2TravelDistance, NewValue = Constants.StickDeflectionDelayPoint2NewValue };
            }
            Assert.False(XBUtils.IsStickCurveDeflectionDefault(ref delay));
            Assert.False(XBUtils.IsStickCurveDeflectionCustom(ref delay));

            // One point moved on one axis makes a hand-drawn curve.
            var custom = DefaultStickCurve();
            custom.VerticalPoint[2].NewValue += 100;
            Assert.True(XBUtils.IsStickCurveDeflectionCustom(ref custom));

            // The gyro default is not the stick default.
            var gyro = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            XBUtils.SetGyroCurveDeflectionDefault(ref gyro);
            // The gyro default writes different points from the stick default, so when it is
            // measured against the stick default, the gyro curve reads as hand-drawn.
            Assert.True(XBUtils.IsStickCurveDeflectionCustom(ref gyro));

            // A copy does not share its points with the original.
            var copy = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            XBUtils.CopyStickDeflection(ref custom, ref copy);
            custom.VerticalPoint[2].NewValue = 0;
            // Zeroing the source after the copy leaves the copy at its moved value, so
            // CopyStickDeflection filled point arrays of the copy's own.
            Assert.NotEqual(0, copy.VerticalPoint[2].NewValue);
        }

        [Fact]
        public void OldTriggerThresholdsAreScaledUp()
        {
            ushort[] thresholds = { 30, 361, 692, 1023, 1100 };

            XBUtils.ConvertTriggerThresholdsToNewRange(ref thresholds);
            // Each old value is multiplied by 32 and capped at 32768: 30 gives 960, 1023 gives
            // 32736, and 1100, which would give 35200, stops at 32768.
            Assert.Equal(new ushort[] { 960, 11552, 22144, 32736, 32768 }, thresholds);
        }
    }
}
