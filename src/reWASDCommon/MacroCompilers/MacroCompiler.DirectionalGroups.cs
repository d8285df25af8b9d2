using System.Collections.Generic;
using BelsaZo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Utils.XBUtilModel;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// The X and Y mouse sensitivity of a group that does not use the global one (the callers
        /// check IsUseGlobalMouseSensitivity and start both values from the global sensitivity).
        /// Values are cut to a byte as the callers' own settings are.
        /// </summary>
        private static void GetDirectionalGroupMouseSensitivity(byte globalMouseSensitivity,
            XBBindingDirectionalGroups.BaseDirectionalAnalogGroup directionalGroup, ref byte mouseSensitivityX, ref byte mouseSensitivityY)
        {
            mouseSensitivityX = (byte)directionalGroup.MouseSensitivity;
            mouseSensitivityY = (byte)directionalGroup.MouseSensitivityY;
        }

        /// <summary>
        /// The curve of a stick, gyro or trackpad group as compiler points: the group's curve when
        /// the controller and licence allow it (IsSensitivityAllowedForController), otherwise the
        /// group kind's default curve with the advanced-mapping feature flagged as needed. With
        /// useMinMaxDefMods the group's low zone (YLow for an elliptic Y axis, else XLow) becomes a
        /// dead zone in front of the curve.
        /// </summary>
        private static List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> PrepareDirectionalGroupDeflection(ControllerTypeEnum controllerType,
            XBBindingDirectionalGroups.BaseDirectionalAnalogGroup directionalGroup, ref JALRALIA_GAMEPAD_STICK_DEFLECTION deflection,
            LicenseData licenseData, ref bool needAdvancedMappingFeature, bool useMinMaxDefMods, bool isEllipticZoningY = false)
        {
            SetDirectionalGroupCurve(controllerType, directionalGroup, ref deflection, licenseData, ref needAdvancedMappingFeature);
            return PrepareDeflectionPointsForCompiler(ref deflection, useMinMaxDefMods,
                isEllipticZoningY ? directionalGroup.YLow : directionalGroup.XLow);
        }

        /// <summary>
        /// The shift layer's form of PrepareDirectionalGroupDeflection. With inheritFromMain the
        /// shift group's own curve is used only when it is set and not the default (else the main
        /// group's), and the dead zone is the main group's, as the inline shift compile in
        /// MacroCompiler.ReCompileGamepadShift.cs does; without it the shift group alone is read.
        /// </summary>
        private static List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> PrepareDirectionalGroupDeflectionShift(ControllerTypeEnum controllerType,
            XBBindingDirectionalGroups.BaseDirectionalAnalogGroup shiftDirectionalGroup, XBBindingDirectionalGroups.BaseDirectionalAnalogGroup mainDirectionalGroup,
            ref JALRALIA_GAMEPAD_STICK_DEFLECTION deflection, LicenseData licenseData, ref bool needAdvancedMappingFeature,
            bool useMinMaxDefMods, bool isEllipticZoningY, bool inheritFromMain)
        {
            var curveGroup = shiftDirectionalGroup;
            var zoneGroup = shiftDirectionalGroup;
            if (inheritFromMain)
            {
                zoneGroup = mainDirectionalGroup;
                if (shiftDirectionalGroup.Sensitivity == null || shiftDirectionalGroup.IsSensitivityDefault())
                {
                    curveGroup = mainDirectionalGroup;
                }
            }

            SetDirectionalGroupCurve(controllerType, curveGroup, ref deflection, licenseData, ref needAdvancedMappingFeature);
            return PrepareDeflectionPointsForCompiler(ref deflection, useMinMaxDefMods,
                isEllipticZoningY ? zoneGroup.YLow : zoneGroup.XLow);
        }

        private static void SetDirectionalGroupCurve(ControllerTypeEnum controllerType, XBBindingDirectionalGroups.BaseDirectionalAnalogGroup directionalGroup,
            ref JALRALIA_GAMEPAD_STICK_DEFLECTION deflection, LicenseData licenseData, ref bool needAdvancedMappingFeature)
        {
            // A disallowed curve leaves the kind's default curve, not the blank instance.
            if (directionalGroup is XBBindingDirectionalGroups.GyroTiltDirectionalGroup)
            {
                XBUtils.SetGyroCurveDeflectionDefault(ref deflection);
            }
            else if (directionalGroup is XBBindingDirectionalGroups.BaseTouchpadDirectionalGroup)
            {
                XBUtils.SetPhysicalTrackPadCurveDeflectionDefault(ref deflection);
            }
            else
            {
                XBUtils.SetStickCurveDeflectionDefault(ref deflection);
            }

            if (directionalGroup.IsSensitivityAllowedForController(controllerType, licenseData.IsAdvancedMappingFeatureUnlocked))
            {
                if (directionalGroup.Sensitivity != null)
                {
                    XBUtils.CopyStickDeflectionFromBinding(directionalGroup.Sensitivity, ref deflection);
                }
            }
            else
            {
                needAdvancedMappingFeature = true;
            }
        }
    }
}
