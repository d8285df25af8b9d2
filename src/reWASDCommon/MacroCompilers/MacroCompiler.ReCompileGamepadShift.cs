/*
 * Recompiles one gamepad binding from the main layer into a shift layer, numbered shiftIndex + 1,
 * and picks one of four outputs by how the main binding is mapped and how the shift layer's
 * settings differ from the main layer's. It first resolves per-stick mouse sensitivities and
 * diagonal flags. It then builds a deflection curve from the shift layer's sensitivity, or failing
 * that the main layer's, for main bindings mapped either to mouse analog output or to a virtual
 * gamepad stick direction. Differences in virtual stick or gyro deflection, or an analog-capable
 * main binding that produced no curve, mark the binding for a full recompile. The outputs are
 * tried in priority order: copy the main layer's compiled macros with a retrigger, emit a
 * virtual-mouse curve macro, emit a virtual-direction macro, or recompile a clone of the main
 * binding hosted in the shift collection. Counters, macro lists, feature flags and the virtual
 * global button index are shared by reference with the caller.
 */
using System.Collections.Generic;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Returns false only on a total macro size error, when macroCounter has already reached
        /// 2048, or when the nested CompileGamepadBinding call fails; every other path returns
        /// true, including ones that add nothing. shiftIndex is zero-based into
        /// ShiftXBBindingCollections, while every layer number passed on is shiftIndex + 1, so
        /// shift index 0 compiles into layer 1. recompileInheritedVirtualMapping is only ever set
        /// to true here, so a true value from the caller stays true and selects the recompile
        /// branch unless one of the curve branches wins first.
        /// </summary>
        private static bool ReCompileGamepadShift(ref XBBinding curShiftButton, ref XBBinding curMainButton,
            ref bool recompileInheritedVirtualMapping,
            byte controllerIndex,
            ulong id, ControllerTypeEnum controllerType,
            ref REWASD_CONTROLLER_PROFILE controllerProfile, MainXBBindingCollection bindingCollection,
            ConfigDataAnalyzer configDataAnalyzer,
            ref uint currentVirtualGlobalButtonIndex,
            ref VirtualGlobalButtons virtualGlobalButtons,
            ref uint macroCounter,
            int shiftIndex,
            ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref bool needRadialMenuFeature,
            ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex,
            ref bool isCheatsExist,
            LicenseData licenseData,
            bool controllerAnalogTriggersPresent,
            bool controllerTriggerRumbleMotorPresent,
            bool joyconPair,
            string traceWriteTag)
        {
            // The tilt-mode flag is handed to every analog-enum lookup, validity check and byte
            // compiler below. It also gates the gyro YZ deflection bit, which is set only when
            // tilt mode is off.
            bool isGyroDirectional = bindingCollection.GyroTiltDirectionalGroup.IsTiltMode;
            // True only for a controller type passing IsFlydigiApex2 whose additional stick group
            // is in native mode; it is forwarded unchanged to both press-byte compilers.
            bool xbEliteNativeMode = controllerType.IsFlydigiApex2() && bindingCollection.AdditionalStickDirectionalGroup.IsNativeMode;
            // These flags, together with recompileInheritedVirtualMapping, choose the output
            // branch at the end: customCurveUsed is set by the mouse-analog block and
            // customCurveUsedWithVirtual by the virtual-stick block.
            bool customCurveUsed = false;
            bool customCurveUsedWithVirtual = false;
            bool directionPointsUsed = false;
            // One bit per controller slot: index 0 gives 0x0001 and index 3 gives 0x0008. The
            // shift is done on int and then truncated to ushort, so only indexes 0 to 15 leave a
            // bit set.
            ushort controllerMask = (ushort) (0x0001 << controllerIndex);
            // Each per-stick sensitivity starts as the global MouseSensitivity truncated to a
            // byte. Only groups that opt out of the global value replace it below. The left
            // stick's X value lives in mainMouseSensitivity.
            byte mainMouseSensitivity = (byte) bindingCollection.MouseSensitivity;
            byte mainMouseSensitivityLeftStickDirectionY = (byte) bindingCollection.MouseSensitivity;
            byte mainMouseSensitivityRightStick = (byte) bindingCollection.MouseSensitivity;
            byte mainMouseSensitivityRightStickDirectionY = (byte) bindingCollection.MouseSensitivity;
            byte mainMouseSensitivityAdditionalStick = (byte) bindingCollection.MouseSensitivity;
            byte mainMouseSensitivityAdditionalStickDirectionY = (byte) bindingCollection.MouseSensitivity;
            byte mainMouseSensitivityGyro = (byte) bindingCollection.MouseSensitivity;
            byte mainMouseSensitivityGyroDirectionY = (byte) bindingCollection.MouseSensitivity;
            if (!bindingCollection.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                // GetDirectionalGroupMouseSensitivity gets the global value and the group, and
                // writes the X and Y sensitivities through its two ref arguments.
                GetDirectionalGroupMouseSensitivity((byte) bindingCollection.MouseSensitivity,
                    bindingCollection.LeftStickDirectionalGroup, ref mainMouseSensitivity,
                    ref mainMouseSensitivityLeftStickDirectionY);
            }
            // Same override for the right stick's X and Y values.
            if (!bindingCollection.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                GetDirectionalGroupMouseSensitivity((byte) bindingCollection.MouseSensitivity,
                    bindingCollection.RightStickDirectionalGroup, ref mainMouseSensitivityRightStick,
                    ref mainMouseSensitivityRightStickDirectionY);
            }
            // Same override for the additional stick.
            if (!bindingCollection.AdditionalStickDirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                GetDirectionalGroupMouseSensitivity((byte) bindingCollection.MouseSensitivity,
                    bindingCollection.AdditionalStickDirectionalGroup, ref mainMouseSensitivityAdditionalStick,
                    ref mainMouseSensitivityAdditionalStickDirectionY);
            }
            // Same override for the gyro, whose pair is read only by the gyro branch of the
            // mouse-analog block.
            if (!bindingCollection.GyroTiltDirectionalGroup.IsUseGlobalMouseSensitivity)
            {
                GetDirectionalGroupMouseSensitivity((byte) bindingCollection.MouseSensitivity,
                    bindingCollection.GyroTiltDirectionalGroup, ref mainMouseSensitivityGyro,
                    ref mainMouseSensitivityGyroDirectionY);
            }

            // Starts empty. Each curve block below reassigns it from
            // PrepareDeflectionPointsForCompiler, and whichever assignment runs last is the value
            // the press-byte compilers receive by reference.
            List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints =
                new List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();

            // Diagonal flags are read from both the main layer and the selected shift layer
            // because the checks below need both layers together. Diagonal clauses require both
            // layers to enable diagonals, and the virtual-stick block requires both to disable
            // them.
            bool mainXBindDiagonal = bindingCollection.LeftStickDirectionalGroup.IsDiagonalDirections;
            // Indexing ShiftXBBindingCollections with shiftIndex assumes the index is in range;
            // every shift-layer read below uses the same element.
            bool shiftXBindDiagonal = bindingCollection.ShiftXBBindingCollections[shiftIndex]
                .LeftStickDirectionalGroup.IsDiagonalDirections;

            bool mainRightStickDiagonal = bindingCollection.RightStickDirectionalGroup.IsDiagonalDirections;
            bool shiftRightStickDiagonal = bindingCollection.ShiftXBBindingCollections[shiftIndex]
                .RightStickDirectionalGroup.IsDiagonalDirections;

            // The additional stick gets the same pair of flags, and the SNES override below leaves
            // it untouched.
            bool mainAdditionalStickDiagonal = bindingCollection.AdditionalStickDirectionalGroup.IsDiagonalDirections;
            bool shiftAdditionalStickDiagonal = bindingCollection.ShiftXBBindingCollections[shiftIndex]
                .AdditionalStickDirectionalGroup.IsDiagonalDirections;

            // For SNES controllers the left and right stick diagonal flags are cleared on both
            // layers. This turns off the diagonal clauses of recompileWithMainMapping for those
            // sticks and makes the non-diagonal condition of the virtual-stick block hold for
            // them.
            if (controllerType.IsSNES())
            {
                mainXBindDiagonal = false;
                shiftXBindDiagonal = false;
                mainRightStickDiagonal = false;
                shiftRightStickDiagonal = false;
            }

            // True when the main button maps to a valid virtual global analog, the shift-layer
            // binding is mapped, and the main button belongs to one of the listed analog-like
            // groups. A diagonal stick direction qualifies only when the main and shift layers
            // both enable diagonals for that stick. On its own it decides nothing: after both
            // curve blocks it forces an inherited recompile when no curve was built.
            bool recompileWithMainMapping = IsVirtualGlobalAnalogEnumValid(curMainButton.GamepadButton, isGyroDirectional) &&
                                            !curShiftButton.IsUnmapped &&
                                            (curMainButton.GamepadButton.IsLeftStick() ||
                                             (curMainButton.GamepadButton.IsLeftStickDiagonalDirection() &&
                                              mainXBindDiagonal && shiftXBindDiagonal) ||
                                             curMainButton.GamepadButton.IsRightStick() ||
                                             (curMainButton.GamepadButton.IsRightStickDiagonalDirection() &&
                                              mainRightStickDiagonal && shiftRightStickDiagonal) ||
                                             curMainButton.GamepadButton.IsAdditionalStick() ||
                                             (curMainButton.GamepadButton.IsAdditionalStickDiagonalDirection() &&
                                              mainAdditionalStickDiagonal && shiftAdditionalStickDiagonal) ||
                                             curMainButton.GamepadButton.IsMouseScroll() ||
                                             curMainButton.GamepadButton.IsGyroTilt() ||
                                             curMainButton.GamepadButton.IsAnyTriggerZone() ||
                                             curMainButton.GamepadButton.IsDS3AnalogZone() ||
                                             curMainButton.GamepadButton.IsAnyPhysicalTrackPadDigitalDirection() ||
                                             curMainButton.GamepadButton.IsAnyPhysicalTrackPadTap());

            // Blank curve parameters. Unless the mouse-analog block below matches a stick or gyro
            // direction, they stay blank and nothing reads them.
            JALRALIA_GAMEPAD_STICK_DEFLECTION stickDeflectionTuningParms
                = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();

            // Defaults used when no group matches: the global sensitivity and zero rotation. The
            // gyro branch never changes rotation, so gyro curves always compile with rotation 0.
            byte customCurveMouseSensitivity = (byte) bindingCollection.MouseSensitivity;
            short rotation = 0;
            // Mouse-analog curve block. It runs only when the main button is a stick or gyro tilt
            // direction whose activator maps to a mouse analog axis. The shift button's group then
            // picks the rotation, the X or Y sensitivity and the curve source.
            if (curMainButton.IsStickDirection || curMainButton.IsAnyGyroTiltDirection)
            {
                if (KeyScanCodeV2.IsMappedKeyByteMouseAnalog(curMainButton.SingleActivator.MappedKeyBytes))
                {
                    if (curShiftButton.GamepadButton.IsLeftStickDirection())
                    {
                        // Rotation comes from the main layer's left stick group, and the Y
                        // sensitivity replaces the X one when the mapped bytes are a mouse Y axis.
                        rotation = bindingCollection.LeftStickDirectionalGroup.Rotation;
                        customCurveMouseSensitivity = mainMouseSensitivity;
                        if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(curMainButton.SingleActivator.MappedKeyBytes))
                            customCurveMouseSensitivity = mainMouseSensitivityLeftStickDirectionY;

                        // The curve is reset to the stick default first. If the license check
                        // below refuses both copies, this default curve is what gets compiled.
                        XBUtils.SetStickCurveDeflectionDefault(ref stickDeflectionTuningParms);
                        // The shift-layer sensitivity wins when it exists and is not the default.
                        // Otherwise the main layer's left stick sensitivity is used.
                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup
                            .Sensitivity != null &&
                            !bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup
                                .IsSensitivityDefault())
                        {
                            // A copy happens only if IsSensitivityAllowedForController passes for
                            // this controller type and the license's advanced-mapping unlock. A
                            // refusal sets needAdvancedMappingFeature instead of copying.
                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup
                                .IsSensitivityAllowedForController(controllerType,
                                    licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup
                                        .Sensitivity, ref stickDeflectionTuningParms);
                            else
                                needAdvancedMappingFeature = true;
                        }
                        else
                        {
                            // Fallback to the main layer's sensitivity, guarded by the same
                            // license check.
                            if (bindingCollection.LeftStickDirectionalGroup.IsSensitivityAllowedForController(
                                controllerType, licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.LeftStickDirectionalGroup.Sensitivity,
                                    ref stickDeflectionTuningParms);
                            else
                                needAdvancedMappingFeature = true;
                        }

                        // Set even when the copy was refused, so the mouse-analog output branch
                        // still runs, using the default curve.
                        customCurveUsed = true;
                        // For a Y-axis direction on a stick with elliptic zoning, the Y low bound
                        // is passed instead of the X low bound; every other case passes XLow.
                        bool isElliptic = curShiftButton.GamepadButton.IsLeftStickDirectionYAxis() &&
                                          bindingCollection.LeftStickDirectionalGroup.IsEllipticZoning;
                        deflectionPoints = PrepareDeflectionPointsForCompiler(ref stickDeflectionTuningParms, true,
                            isElliptic
                                ? bindingCollection.LeftStickDirectionalGroup.YLow
                                : bindingCollection.LeftStickDirectionalGroup.XLow);
                    }

                    // Right stick: same resolution of rotation, X or Y sensitivity, default curve,
                    // shift-over-main sensitivity with the license check, and YLow only for an
                    // elliptic Y axis.
                    if (curShiftButton.GamepadButton.IsRightStickDirection())
                    {
                        rotation = bindingCollection.RightStickDirectionalGroup.Rotation;
                        customCurveMouseSensitivity = mainMouseSensitivityRightStick;
                        if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(curMainButton.SingleActivator.MappedKeyBytes))
                            customCurveMouseSensitivity = mainMouseSensitivityRightStickDirectionY;

                        // Reset before the copy so that a refused copy leaves the stick default
                        // rather than blank parameters.
                        XBUtils.SetStickCurveDeflectionDefault(ref stickDeflectionTuningParms);
                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup
                            .Sensitivity != null &&
                            !bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup
                                .IsSensitivityDefault())
                        {
                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup
                                .IsSensitivityAllowedForController(controllerType,
                                    licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup
                                        .Sensitivity, ref stickDeflectionTuningParms);
                            else
                                needAdvancedMappingFeature = true;
                        }
                        else
                        {
                            if (bindingCollection.RightStickDirectionalGroup.IsSensitivityAllowedForController(
                                controllerType, licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.RightStickDirectionalGroup.Sensitivity,
                                    ref stickDeflectionTuningParms);
                            else
                                needAdvancedMappingFeature = true;
                        }

                        customCurveUsed = true;
                        // Elliptic choice for the right stick, read from the main layer's right
                        // stick group.
                        bool isElliptic = curShiftButton.GamepadButton.IsRightStickDirectionYAxis() &&
                                          bindingCollection.RightStickDirectionalGroup.IsEllipticZoning;
                        deflectionPoints = PrepareDeflectionPointsForCompiler(ref stickDeflectionTuningParms, true,
                            isElliptic
                                ? bindingCollection.RightStickDirectionalGroup.YLow
                                : bindingCollection.RightStickDirectionalGroup.XLow);
                    }

                    // Additional stick: same resolution, using the additional stick group's
                    // rotation, sensitivities and bounds.
                    if (curShiftButton.GamepadButton.IsAdditionalStickDirection())
                    {
                        rotation = bindingCollection.AdditionalStickDirectionalGroup.Rotation;
                        customCurveMouseSensitivity = mainMouseSensitivityAdditionalStick;
                        if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(curMainButton.SingleActivator.MappedKeyBytes))
                            customCurveMouseSensitivity = mainMouseSensitivityAdditionalStickDirectionY;

                        // Default reset for the additional stick, under the same refusal rule.
                        XBUtils.SetStickCurveDeflectionDefault(ref stickDeflectionTuningParms);
                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup
                            .Sensitivity != null &&
                            !bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup
                                .IsSensitivityDefault())
                        {
                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex]
                                .AdditionalStickDirectionalGroup.IsSensitivityAllowedForController(controllerType,
                                    licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.ShiftXBBindingCollections[shiftIndex]
                                        .AdditionalStickDirectionalGroup.Sensitivity,
                                    ref stickDeflectionTuningParms);
                            else
                                needAdvancedMappingFeature = true;
                        }
                        else
                        {
                            if (bindingCollection.AdditionalStickDirectionalGroup.IsSensitivityAllowedForController(
                                controllerType, licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.AdditionalStickDirectionalGroup.Sensitivity,
                                    ref stickDeflectionTuningParms);
                            else
                                needAdvancedMappingFeature = true;
                        }

                        customCurveUsed = true;
                        bool isElliptic = curShiftButton.GamepadButton.IsAdditionalStickDirectionYAxis() &&
                                          bindingCollection.AdditionalStickDirectionalGroup.IsEllipticZoning;
                        deflectionPoints = PrepareDeflectionPointsForCompiler(ref stickDeflectionTuningParms, true,
                            isElliptic
                                ? bindingCollection.AdditionalStickDirectionalGroup.YLow
                                : bindingCollection.AdditionalStickDirectionalGroup.XLow);
                    }

                    // Gyro differs from the sticks: rotation is not set, the curve resets to the
                    // gyro default rather than the stick default, and the gyro group's XLow is
                    // passed with no elliptic variant.
                    if (curShiftButton.GamepadButton.IsGyroTiltDirection())
                    {
                        // Uses the gyro sensitivity pair resolved at the top, with the Y value for
                        // a mouse Y axis.
                        customCurveMouseSensitivity = mainMouseSensitivityGyro;
                        if (KeyScanCodeV2.IsMappedKeyByteMouseAnalogY(curMainButton.SingleActivator.MappedKeyBytes))
                            customCurveMouseSensitivity = mainMouseSensitivityGyroDirectionY;

                        XBUtils.SetGyroCurveDeflectionDefault(ref stickDeflectionTuningParms);
                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup
                            .Sensitivity != null &&
                            !bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup
                                .IsSensitivityDefault())
                        {
                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup
                                .IsSensitivityAllowedForController(controllerType,
                                    licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup
                                        .Sensitivity, ref stickDeflectionTuningParms);
                            else
                                needAdvancedMappingFeature = true;
                        }
                        else
                        {
                            if (bindingCollection.GyroTiltDirectionalGroup.IsSensitivityAllowedForController(
                                controllerType, licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.GyroTiltDirectionalGroup.Sensitivity,
                                    ref stickDeflectionTuningParms);
                            else
                                needAdvancedMappingFeature = true;
                        }

                        customCurveUsed = true;
                        // Passes true like the stick branches, with the main layer gyro group's
                        // XLow as the bound.
                        deflectionPoints =
                            PrepareDeflectionPointsForCompiler(ref stickDeflectionTuningParms, true,
                                bindingCollection.GyroTiltDirectionalGroup.XLow);
                    }
                }
            }

            // Separate curve for main bindings mapped to a virtual gamepad stick direction. It
            // lives in its own struct; only deflectionPoints is shared with the block above.
            JALRALIA_GAMEPAD_STICK_DEFLECTION stickDeflectionTuningParmsWithMainMapping
                = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            // A stick direction qualifies only when neither layer enables diagonals for that
            // stick, the reverse of the diagonal clauses in recompileWithMainMapping. Any gyro
            // tilt direction qualifies regardless of diagonals.
            if ((curMainButton.GamepadButton.IsLeftStickDirection() &&
                 (!mainXBindDiagonal && !shiftXBindDiagonal)) ||
                (curMainButton.GamepadButton.IsRightStickDirection() &&
                 (!mainRightStickDiagonal && !shiftRightStickDiagonal)) ||
                (curMainButton.GamepadButton.IsAdditionalStickDirection() &&
                 (!mainAdditionalStickDiagonal && !shiftAdditionalStickDiagonal)) ||
                curMainButton.IsAnyGyroTiltDirection)
            {
                // Here the shift button's group again chooses the curve, with the same
                // shift-over-main order and license check as the mouse-analog block. No rotation
                // or mouse sensitivity is resolved.
                if (KeyScanCodeV2.IsMappedVirtualGamepadStickDirection(curMainButton.SingleActivator.MappedKeyBytes))
                {
                    if (curShiftButton.GamepadButton.IsLeftStickDirection())
                    {
                        // Stick default first, so a refused copy still leaves a usable curve.
                        XBUtils.SetStickCurveDeflectionDefault(ref stickDeflectionTuningParmsWithMainMapping);
                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup
                            .Sensitivity != null &&
                            !bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup
                                .IsSensitivityDefault())
                        {
                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup
                                .IsSensitivityAllowedForController(controllerType,
                                    licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.ShiftXBBindingCollections[shiftIndex].LeftStickDirectionalGroup
                                        .Sensitivity, ref stickDeflectionTuningParmsWithMainMapping);
                            else
                                needAdvancedMappingFeature = true;
                        }
                        else
                        {
                            if (bindingCollection.LeftStickDirectionalGroup.IsSensitivityAllowedForController(
                                controllerType, licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.LeftStickDirectionalGroup.Sensitivity,
                                    ref stickDeflectionTuningParmsWithMainMapping);
                            else
                                needAdvancedMappingFeature = true;
                        }

                        // Marks the virtual-direction branch. Like customCurveUsed, it is set
                        // whether or not the sensitivity copy was allowed.
                        customCurveUsedWithVirtual = true;
                        bool isElliptic = curShiftButton.GamepadButton.IsLeftStickDirectionYAxis() &&
                                          bindingCollection.LeftStickDirectionalGroup.IsEllipticZoning;
                        // Overwrites any points assigned by the mouse-analog block.
                        deflectionPoints = PrepareDeflectionPointsForCompiler(
                            ref stickDeflectionTuningParmsWithMainMapping,
                            true, isElliptic
                                ? bindingCollection.LeftStickDirectionalGroup.YLow
                                : bindingCollection.LeftStickDirectionalGroup.XLow);
                    }

                    // Right stick version of the virtual-direction curve.
                    if (curShiftButton.GamepadButton.IsRightStickDirection())
                    {
                        XBUtils.SetStickCurveDeflectionDefault(ref stickDeflectionTuningParmsWithMainMapping);
                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup
                            .Sensitivity != null &&
                            !bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup
                                .IsSensitivityDefault())
                        {
                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup
                                .IsSensitivityAllowedForController(controllerType,
                                    licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.ShiftXBBindingCollections[shiftIndex].RightStickDirectionalGroup
                                        .Sensitivity, ref stickDeflectionTuningParmsWithMainMapping);
                            else
                                needAdvancedMappingFeature = true;
                        }
                        else
                        {
                            if (bindingCollection.RightStickDirectionalGroup.IsSensitivityAllowedForController(
                                controllerType, licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.RightStickDirectionalGroup.Sensitivity,
                                    ref stickDeflectionTuningParmsWithMainMapping);
                            else
                                needAdvancedMappingFeature = true;
                        }

                        customCurveUsedWithVirtual = true;
                        bool isElliptic = curShiftButton.GamepadButton.IsRightStickDirectionYAxis() &&
                                          bindingCollection.RightStickDirectionalGroup.IsEllipticZoning;
                        deflectionPoints = PrepareDeflectionPointsForCompiler(
                            ref stickDeflectionTuningParmsWithMainMapping,
                            true, isElliptic
                                ? bindingCollection.RightStickDirectionalGroup.YLow
                                : bindingCollection.RightStickDirectionalGroup.XLow);
                    }

                    // Additional stick version, with the elliptic choice from the main layer's
                    // additional stick group.
                    if (curShiftButton.GamepadButton.IsAdditionalStickDirection())
                    {
                        XBUtils.SetStickCurveDeflectionDefault(ref stickDeflectionTuningParmsWithMainMapping);
                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup
                            .Sensitivity != null &&
                            !bindingCollection.ShiftXBBindingCollections[shiftIndex].AdditionalStickDirectionalGroup
                                .IsSensitivityDefault())
                        {
                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex]
                                .AdditionalStickDirectionalGroup.IsSensitivityAllowedForController(controllerType,
                                    licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.ShiftXBBindingCollections[shiftIndex]
                                        .AdditionalStickDirectionalGroup.Sensitivity,
                                    ref stickDeflectionTuningParmsWithMainMapping);
                            else
                                needAdvancedMappingFeature = true;
                        }
                        else
                        {
                            if (bindingCollection.AdditionalStickDirectionalGroup.IsSensitivityAllowedForController(
                                controllerType, licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.AdditionalStickDirectionalGroup.Sensitivity,
                                    ref stickDeflectionTuningParmsWithMainMapping);
                            else
                                needAdvancedMappingFeature = true;
                        }

                        customCurveUsedWithVirtual = true;
                        bool isElliptic = curShiftButton.GamepadButton.IsAdditionalStickDirectionYAxis() &&
                                          bindingCollection.AdditionalStickDirectionalGroup.IsEllipticZoning;
                        deflectionPoints = PrepareDeflectionPointsForCompiler(
                            ref stickDeflectionTuningParmsWithMainMapping,
                            true,
                            isElliptic
                                ? bindingCollection.AdditionalStickDirectionalGroup.YLow
                                : bindingCollection.AdditionalStickDirectionalGroup.XLow);
                    }

                    // The gyro match here uses IsAnyGyroTiltDirection, resets to the gyro default
                    // and always passes the gyro group's XLow.
                    if (curShiftButton.GamepadButton.IsAnyGyroTiltDirection())
                    {
                        XBUtils.SetGyroCurveDeflectionDefault(ref stickDeflectionTuningParmsWithMainMapping);
                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup
                            .Sensitivity != null &&
                            !bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup
                                .IsSensitivityDefault())
                        {
                            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup
                                .IsSensitivityAllowedForController(controllerType,
                                    licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.ShiftXBBindingCollections[shiftIndex].GyroTiltDirectionalGroup
                                        .Sensitivity, ref stickDeflectionTuningParmsWithMainMapping);
                            else
                                needAdvancedMappingFeature = true;
                        }
                        else
                        {
                            if (bindingCollection.GyroTiltDirectionalGroup.IsSensitivityAllowedForController(
                                controllerType, licenseData.IsAdvancedMappingFeatureUnlocked))
                                XBUtils.CopyStickDeflectionFromBinding(
                                    bindingCollection.GyroTiltDirectionalGroup.Sensitivity,
                                    ref stickDeflectionTuningParmsWithMainMapping);
                            else
                                needAdvancedMappingFeature = true;
                        }

                        customCurveUsedWithVirtual = true;
                        deflectionPoints = PrepareDeflectionPointsForCompiler(
                            ref stickDeflectionTuningParmsWithMainMapping,
                            true, bindingCollection.GyroTiltDirectionalGroup.XLow);
                    }
                }
            }

            // Virtual stick deflection check. If the shift layer's maximum deflection differs from
            // the main layer's and is not 32768, an inherited recompile is forced. Equal values,
            // or a shift value of exactly 32768, leave the flag as it was.
            if (KeyScanCodeV2.IsMappedVirtualGamepadStickDirection(curMainButton.SingleActivator.MappedKeyBytes))
            {
                if (KeyScanCodeV2.IsMappedVirtualGamepadLeftStickDirection(curMainButton
                    .SingleActivator.MappedKeyBytes))
                {
                    // Both sides use null-conditional access, so a null VirtualDeviceSettings
                    // reads as null. Two nulls compare equal and skip the check, while a null
                    // against a number counts as different.
                    if (bindingCollection.VirtualDeviceSettings?.VirtualLeftStick.MaxDeflection !=
                        bindingCollection.ShiftXBBindingCollections[shiftIndex].VirtualDeviceSettings
                            ?.VirtualLeftStick.MaxDeflection)
                    {
                        // A null shift value also differs from 32768, so it sets the flag.
                        if (bindingCollection.ShiftXBBindingCollections[shiftIndex].VirtualDeviceSettings
                            ?.VirtualLeftStick.MaxDeflection != 32768)
                            recompileInheritedVirtualMapping = true;
                    }
                }

                // The right stick check reads both settings objects directly and combines the
                // difference test with the 32768 test in one condition.
                if (KeyScanCodeV2.IsMappedVirtualGamepadRightStickDirection(curMainButton.SingleActivator
                        .MappedKeyBytes) &&
                    bindingCollection.VirtualDeviceSettings.VirtualRightStick.MaxDeflection !=
                    bindingCollection.ShiftXBBindingCollections[shiftIndex].VirtualDeviceSettings
                        .VirtualRightStick.MaxDeflection)
                {
                    if (bindingCollection.ShiftXBBindingCollections[shiftIndex].VirtualDeviceSettings
                            .VirtualRightStick.MaxDeflection != 32768)
                        recompileInheritedVirtualMapping = true;
                }
            }

            // Virtual gyro check. The flag is set when initial deflection differs between the
            // layers with a shift value other than 1, or when max deflection differs with a shift
            // value other than 50. For example, main max 40 and shift max 60 set it, while main 40
            // and shift 50 do not unless the initial deflections trigger it.
            if (KeyScanCodeV2.IsMappedVirtualGamepadGyro(curMainButton.SingleActivator.MappedKeyBytes))
            {
                if ((bindingCollection.VirtualDeviceSettings.VirtualGyro.InitialDeflection !=
                        bindingCollection.ShiftXBBindingCollections[shiftIndex].VirtualDeviceSettings.VirtualGyro
                            .InitialDeflection &&
                        bindingCollection.ShiftXBBindingCollections[shiftIndex].VirtualDeviceSettings.VirtualGyro
                            .InitialDeflection != 1u) ||
                    (bindingCollection.VirtualDeviceSettings.VirtualGyro.MaxDeflection !=
                        bindingCollection.ShiftXBBindingCollections[shiftIndex].VirtualDeviceSettings.VirtualGyro
                            .MaxDeflection &&
                        bindingCollection.ShiftXBBindingCollections[shiftIndex].VirtualDeviceSettings.VirtualGyro
                            .MaxDeflection != 50u)) {
                    recompileInheritedVirtualMapping = true;
                }
            }

            // An analog-capable main binding that produced no curve and no other recompile reason
            // is still recompiled in the shift layer rather than having its main macros copied.
            if (recompileWithMainMapping && !customCurveUsed && !directionPointsUsed
                                         && !customCurveUsedWithVirtual && !recompileInheritedVirtualMapping)
            {
                recompileInheritedVirtualMapping = true;
            }

            // Copy branch: with no curve and no recompile reason, the macros already compiled for
            // the main binding are duplicated into the shift layer. Each copy carries a retrigger
            // that points at the shift-layer virtual global button.
            if (!customCurveUsed && !directionPointsUsed && !customCurveUsedWithVirtual && !recompileInheritedVirtualMapping)
            {
                // The retrigger is the virtual global button index plus one with bit 15 set.
                // Because + binds tighter than |, index 5 gives 6 | 0x8000 = 0x8006.
                // Analog-capable buttons get an analog virtual button keyed by layer shiftIndex +
                // 1; other buttons get one keyed by the button and by GetMappingsLayer of that
                // layer. Both calls take currentVirtualGlobalButtonIndex by reference.
                ushort macroRetrigger =
                    (ushort) ((IsVirtualGlobalAnalogEnumValid(curMainButton.GamepadButton, isGyroDirectional)
                                  ? new VirtualGlobalButton(
                                       virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                                           controllerMask,
                                           GetVirtualGlobalAnalogEnum(curMainButton.GamepadButton,
                                               isGyroDirectional),
                                           (byte) (shiftIndex + 1), true))
                                  : new VirtualGlobalButton(
                                       virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
                                           controllerMask,
                                           new AssociatedControllerButtonCompiler(curMainButton.GamepadButton),
                                           GetMappingsLayer((byte) (shiftIndex + 1)), true))).
                               GetVirtualGlobalButtonIndex() +
                              1 | 0x8000);

                // Only the first of the four retrigger slots is filled; the other three stay zero.
                ushort[] macroRetriggers = new ushort[]
                {
                    macroRetrigger,
                    0,
                    0,
                    0
                };

                // Four zeros, passed as the stop retriggers for every copy below.
                ushort[] emptyForStopRetriggers = new ushort[4];

                // A counter of -1 was never assigned during main compilation. At least one of the
                // three macro counters must be set before any of them is copied.
                if (curMainButton.MacroCompilerButtonBinding.MacroCounter != -1 ||
                    curMainButton.MacroCompilerButtonBinding.MacroCounterStartActivator != -1 ||
                    curMainButton.MacroCompilerButtonBinding.MacroCounterReleaseActivator != -1)
                {
                    // Copies happen only for bindings with a virtual mapping other than a jump to
                    // layer, an auto-map flag, or rumble. The lock-mapping and virtual-gamepad
                    // counters further require the virtual mapping or rumble, so an auto-map-only
                    // binding copies just its macro, start and release counters.
                    if (curMainButton.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer ||
                        curMainButton.SingleActivator.AutoMapFlagForCompiler || curMainButton.SingleActivator.IsRumble)
                    {
                        if (curMainButton.MacroCompilerButtonBinding.LockMappingCounter != -1)
                        {
                            if (curMainButton.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer ||
                                curMainButton.SingleActivator.IsRumble)
                            {
                                // Each copy takes macroCounter by reference, so the copies below
                                // run in this fixed order against the same counter.
                                CopyMainMacrosToShift(ref controllerProfile, ref macroCounter,
                                    curMainButton.MacroCompilerButtonBinding.LockMappingCounter, macroRetriggers,
                                    emptyForStopRetriggers);
                            }
                        }

                        // The virtual-gamepad macro is copied under the same extra
                        // virtual-mapping-or-rumble condition as the lock-mapping macro.
                        if (curMainButton.MacroCompilerButtonBinding.CompileGamepadButtonToVirtualGamepadCounter != -1)
                        {
                            if (curMainButton.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer ||
                                curMainButton.SingleActivator.IsRumble)
                            {
                                CopyMainMacrosToShift(ref controllerProfile, ref macroCounter,
                                    curMainButton.MacroCompilerButtonBinding
                                        .CompileGamepadButtonToVirtualGamepadCounter, macroRetriggers,
                                    emptyForStopRetriggers);
                            }
                        }

                        if (curMainButton.MacroCompilerButtonBinding.MacroCounter != -1)
                        {
                            CopyMainMacrosToShift(ref controllerProfile, ref macroCounter,
                                curMainButton.MacroCompilerButtonBinding.MacroCounter, macroRetriggers,
                                emptyForStopRetriggers);
                        }

                        // Start and release activator macros are copied whenever their counters
                        // are set and the outer condition held.
                        if (curMainButton.MacroCompilerButtonBinding.MacroCounterStartActivator != -1)
                        {
                            CopyMainMacrosToShift(ref controllerProfile, ref macroCounter,
                                curMainButton.MacroCompilerButtonBinding.MacroCounterStartActivator,
                                macroRetriggers,
                                emptyForStopRetriggers);
                        }

                        if (curMainButton.MacroCompilerButtonBinding.MacroCounterReleaseActivator != -1)
                        {
                            CopyMainMacrosToShift(ref controllerProfile, ref macroCounter,
                                curMainButton.MacroCompilerButtonBinding.MacroCounterReleaseActivator,
                                macroRetriggers,
                                emptyForStopRetriggers);
                        }
                    }
                }

                // The zero-rumble macro is checked outside the macro-counter condition. It is
                // copied even when all three macro counters are -1, as long as the binding has a
                // virtual mapping or rumble.
                if (curMainButton.MacroCompilerButtonBinding.ZeroRumbleCounter != -1 &&
                    (curMainButton.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer ||
                     curMainButton.SingleActivator.IsRumble))
                {
                    CopyMainMacrosToShift(ref controllerProfile, ref macroCounter,
                        curMainButton.MacroCompilerButtonBinding.ZeroRumbleCounter, macroRetriggers,
                        emptyForStopRetriggers);
                }
            }
            else if (customCurveUsed)
            {
                // Mouse-analog output branch. Press bytes are compiled from the shift button's
                // direction, the curve points, the performance settings, the resolved mouse
                // sensitivity, the wheel deflection, a linear curve type, layer shiftIndex + 1 and
                // the resolved rotation. Only the low byte of MappedKeyBytes is passed.
                byte[] pressBytes = MacroCompilerVirtualMouse.CompileVirtualMouseAnalogBytes(controllerMask,
                    isGyroDirectional,
                    (byte) curMainButton.SingleActivator.MappedKeyBytes,
                    curShiftButton.GamepadButton, ref deflectionPoints, xbEliteNativeMode,
                    configDataAnalyzer.Performance, customCurveMouseSensitivity,
                    (byte) bindingCollection.WheelDeflection, REWASD_CURVE_TYPE.XBEliteCurveLinear,
                    (byte) (shiftIndex + 1), rotation);
                // The release is a fixed one-byte sequence.
                byte[] releaseBytes = new byte[]
                {
                    4
                };
                // A null result from the compiler skips the binding without an error, and the
                // method still returns true.
                if (pressBytes != null)
                {
                    // The limit is checked before adding: at 2047 one more macro may be added, and
                    // at 2048 the method traces and fails.
                    if (macroCounter < 2048u)
                    {
                        // Shift buttons that fail IsGamepadButtonValid for this controller type
                        // are skipped silently.
                        if (IsGamepadButtonValid(curShiftButton.GamepadButton, controllerType, isGyroDirectional))
                        {
                            // Bit value 2 is set only for a gyro YZ direction outside tilt mode;
                            // in every other case the direction byte stays 0.
                            byte lsudDeflectionDirection = 0;
                            if (curShiftButton.GamepadButton.IsGyroYZDirection() && !isGyroDirectional)
                                lsudDeflectionDirection |= 2;

                            // Same retrigger scheme as the copy branch, but built from the shift
                            // button. For index 9 the value is 10 | 0x8000 = 0x800A.
                            ushort retrigger = (ushort) ((IsVirtualGlobalAnalogEnumValid(curShiftButton.GamepadButton, isGyroDirectional) ?
                                                             new VirtualGlobalButton(
                                                             virtualGlobalButtons.GetVirtualGlobalButton(
                                                                 ref currentVirtualGlobalButtonIndex, controllerMask,
                                                                 GetVirtualGlobalAnalogEnum(
                                                                     curShiftButton.GamepadButton, isGyroDirectional),
                                                                 (byte) (shiftIndex + 1), true)) :
                                                             new VirtualGlobalButton(
                                                             virtualGlobalButtons.GetVirtualGlobalButton(
                                                                 ref currentVirtualGlobalButtonIndex, controllerMask,
                                                                 new AssociatedControllerButtonCompiler(curShiftButton
                                                                     .GamepadButton), GetMappingsLayer((byte) (shiftIndex + 1)),
                                                                 true))).GetVirtualGlobalButtonIndex() + 1 |
                                          0x8000);

                            // Adds the press and release sequences as a macro in layer shiftIndex
                            // + 1. The slot after the retrigger is 0 here, unlike the
                            // virtual-direction branch. A false return is treated as hitting the
                            // total macro size limit.
                            if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, shiftIndex + 1,
                                ref pressBytes,
                                ref releaseBytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
                                retrigger, 0, 0, 0, 0, 0, 0, 0, 202, 0, lsudDeflectionDirection, 0u, false, "skip"))
                            {
                                Tracer.TraceWrite($"ReCompileGamepadShift: TotalMacroSizeError!", false);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // Fails when macroCounter is already 2048 or more, without compiling
                        // anything for this binding.
                        Tracer.TraceWrite($"ReCompileGamepadShift: macro counter >= REWASD_MAX_MACROS", false);
                        return false;
                    }
                }
            }
            else if (customCurveUsedWithVirtual)
            {
                // Virtual-direction branch. Press and release bytes come from separate compilers,
                // and the full 16-bit MappedKeyBytes value is passed to both.
                byte[] pressBytes = CompileDirectionToVirtualDirectionPressBytes(configDataAnalyzer,
                    controllerMask, isGyroDirectional,
                    (ushort) curMainButton.SingleActivator.MappedKeyBytes, curShiftButton.GamepadButton, ref deflectionPoints,
                    xbEliteNativeMode, (byte) (shiftIndex + 1));
                byte[] releaseBytes = CompileDirectionToVirtualDirectionReleaseBytes(configDataAnalyzer,
                    isGyroDirectional,
                    (ushort) curMainButton.SingleActivator.MappedKeyBytes, curShiftButton.GamepadButton);

                // Both sequences must be non-null; if either is null the binding is skipped and
                // true is returned.
                if (pressBytes != null && releaseBytes != null)
                {
                    if (macroCounter < 2048u)
                    {
                        if (IsGamepadButtonValid(curShiftButton.GamepadButton, controllerType, isGyroDirectional))
                        {
                            byte lsudDeflectionDirection = 0;
                            if (curShiftButton.GamepadButton.IsGyroYZDirection() && !isGyroDirectional)
                                lsudDeflectionDirection |= 2;
                            // The analog virtual button is fetched only when the shift button maps
                            // to a valid analog enum. Otherwise it stays null and is never
                            // dereferenced, because the same flag guards its use.
                            bool isVirtualGlobalAnalogEnumValid = IsVirtualGlobalAnalogEnumValid(curShiftButton.GamepadButton, isGyroDirectional);
                            VirtualGlobalAnalogButton curVirtualGlobalAnalogButton =
                                isVirtualGlobalAnalogEnumValid
                                    ? virtualGlobalButtons.GetVirtualGlobalButton(
                                        ref currentVirtualGlobalButtonIndex,
                                        controllerMask,
                                        GetVirtualGlobalAnalogEnum(curShiftButton.GamepadButton, isGyroDirectional),
                                        (byte) (shiftIndex + 1),
                                        true)
                                    : null;
                            // Unlike the other two retriggers, bit 15 is not set here. An analog
                            // shift button gives its virtual global index plus one with controller
                            // 0, so index 7 gives 8. Any other button gives its gamepad button
                            // index plus one with the controller mask, so index 12 gives 13 on
                            // mask 0x0008.
                            ushort retrigger = isVirtualGlobalAnalogEnumValid
                                ? (ushort) (curVirtualGlobalAnalogButton.VirtualGlobalButtonIndex + 1)
                                : (ushort) (GetGamepadButtonIndex(curShiftButton.GamepadButton,
                                    controllerType, isGyroDirectional, false, false) + 1);
                            ushort controller = isVirtualGlobalAnalogEnumValid ? (ushort)0 : controllerMask;

                            // The controller value goes in the slot after the retrigger. A false
                            // return is reported as a total macro size error.
                            if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, shiftIndex + 1,
                                ref pressBytes, ref releaseBytes,
                                ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, retrigger,
                                controller, 0, 0, 0, 0, 0, 0, 202, 0, lsudDeflectionDirection, 0u, false, "skip"))
                            {
                                Tracer.TraceWrite($"ReCompileGamepadShift: TotalMacroSizeError!", false);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        Tracer.TraceWrite($"ReCompileGamepadShift: macro counter >= REWASD_MAX_MACROS", false);
                        return false;
                    }
                }
            }
            else if (recompileInheritedVirtualMapping)
            {
                // Inherited recompile branch. The main binding is cloned and the clone's
                // HostCollection is pointed at the shift collection, so the full compiler sees the
                // shift layer as the binding's host while the reassignment stays on the clone.
                XBBinding curMainButtonCloned = curMainButton.Clone();
                curMainButtonCloned.HostCollection = bindingCollection.ShiftXBBindingCollections[shiftIndex];
                // CompileGamepadBinding runs with layer shiftIndex + 1 and shares every counter,
                // list and feature flag by reference. Any macros, virtual buttons or feature needs
                // it records go straight into the caller's state.
                if (!CompileGamepadBinding(curMainButtonCloned,
                    controllerIndex, id, controllerType,
                    ref controllerProfile, bindingCollection,
                    configDataAnalyzer,
                    ref currentVirtualGlobalButtonIndex,
                    ref virtualGlobalButtons,
                    ref macroCounter, shiftIndex + 1,
                    ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature,
                    ref needRadialMenuFeature,
                    ref totalMacroSizeError,
                    ref slotMacroList,
                    ref currentMacroIndex,
                    ref isCheatsExist,
                    licenseData,
                    controllerAnalogTriggersPresent,
                    controllerTriggerRumbleMotorPresent,
                    joyconPair, traceWriteTag))
                {
                    // Any failure inside the nested compile is passed up as false after tracing.
                    Tracer.TraceWrite($"ReCompileGamepadShift: error! CompileGamepadBinding return false", false);
                    return false;
                }
            }

            // Reached after any branch that added macros, skipped an invalid or uncompiled button,
            // or found nothing to do.
            return true;
        }
    }
}
