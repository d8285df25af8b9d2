using System.Collections.Generic;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// A button the compiler can place: either a virtual global analog input (stick, trigger,
        /// gyro or trackpad zones and directions) or a physical button with an index on this
        /// controller type. Tried in that order, as the trace description is.
        /// </summary>
        public static bool IsGamepadButtonValid(GamepadButton button, ControllerTypeEnum controllerType, bool isTiltMode)
        {
            return IsVirtualGlobalAnalogEnumValid(button, isTiltMode) || IsGamepadButtonIndexValid(button, controllerType, isTiltMode, false);
        }

        /// <summary>
        /// One bit per controller position (position i gives 1 &lt;&lt; i) for each Xbox One or
        /// Xbox Elite pad in the list, the pads whose trigger motors can rumble.
        /// </summary>
        private static ushort GetAllXboxEliteOrOneGamepadsBitmask(ControllerTypeEnum[] controllerTypes)
        {
            ushort bitmask = 0;
            for (var i = 0; i < controllerTypes.Length && i < 16; i++)
            {
                if (controllerTypes[i].IsXboxEliteOrOne())
                {
                    bitmask |= (ushort)(1 << i);
                }
            }
            return bitmask;
        }

        /// <summary>
        /// Per-layer limits of the virtual gamepad: for each of the layerTotal layers the maximum
        /// deflection of both virtual sticks and the virtual gyro's maximum, initial deflection and
        /// multiplier, read from that layer's virtual device settings. Layers past the config's
        /// own keep the defaults.
        /// </summary>
        private static MaxDeflectionData VirtualGamepadGenerateMaxDeflections(int layerTotal, MainXBBindingCollection bindingCollection)
        {
            var maxDeflectionData = new MaxDeflectionData();
            maxDeflectionData.InitMaxDeflectionData(layerTotal);

            var configData = bindingCollection?.SubConfigData?.ConfigData;
            if (configData == null)
            {
                return maxDeflectionData;
            }

            for (var layer = 0; layer < layerTotal && layer < configData.LayersCount; layer++)
            {
                VirtualDeviceSettings settings = configData.GetShiftVirtualSticks(layer);
                maxDeflectionData.VirtualLeftStickMaxDeflection[layer] = (ushort)settings.VirtualLeftStick.MaxDeflection;
                maxDeflectionData.VirtualRightStickMaxDeflection[layer] = (ushort)settings.VirtualRightStick.MaxDeflection;
                maxDeflectionData.VirtualGyroMaxDeflection[layer] = (ushort)settings.VirtualGyro.MaxDeflection;
                maxDeflectionData.VirtualGyroInitialDeflection[layer] = (ushort)settings.VirtualGyro.InitialDeflection;
                maxDeflectionData.VirtualGyroMultiplierX[layer] = (ushort)settings.VirtualGyro.MultiplierX;
            }

            return maxDeflectionData;
        }

        /// <summary>
        /// Limits for the macros of one gamepad button compiled for layer modeIndex (0 is the main
        /// layer). Every layer starts with the defaults (sticks 32768, gyro 50/1/300) and layer
        /// modeIndex gets its own virtual sticks and gyro settings. A main-layer button's macros
        /// are also copied into the shift layers that inherit the button (no binding there, or an
        /// inherited one), so those layers get the main layer's settings too. A layer outside the
        /// config keeps the defaults.
        /// </summary>
        private static MaxDeflectionData GamepadGenerateMaxDeflections(int layerTotal, MainXBBindingCollection bindingCollection, GamepadButton gamepadButton, byte modeIndex)
        {
            var maxDeflectionData = new MaxDeflectionData();
            maxDeflectionData.InitMaxDeflectionData(layerTotal);

            var configData = bindingCollection?.SubConfigData?.ConfigData;
            if (configData == null || modeIndex >= configData.LayersCount)
            {
                return maxDeflectionData;
            }

            VirtualDeviceSettings settings = configData.GetShiftVirtualSticks(modeIndex);
            for (var layer = 0; layer < layerTotal && layer < configData.LayersCount; layer++)
            {
                if (layer != modeIndex)
                {
                    if (modeIndex != 0)
                    {
                        continue;
                    }
                    BaseXBBindingCollection shiftCollection = bindingCollection.GetCollectionByLayer(layer);
                    if (shiftCollection != null && shiftCollection.Contains(gamepadButton) && !shiftCollection[gamepadButton].IsInheritedBinding)
                    {
                        continue;
                    }
                }
                maxDeflectionData.VirtualLeftStickMaxDeflection[layer] = (ushort)settings.VirtualLeftStick.MaxDeflection;
                maxDeflectionData.VirtualRightStickMaxDeflection[layer] = (ushort)settings.VirtualRightStick.MaxDeflection;
                maxDeflectionData.VirtualGyroMaxDeflection[layer] = (ushort)settings.VirtualGyro.MaxDeflection;
                maxDeflectionData.VirtualGyroInitialDeflection[layer] = (ushort)settings.VirtualGyro.InitialDeflection;
                maxDeflectionData.VirtualGyroMultiplierX[layer] = (ushort)settings.VirtualGyro.MultiplierX;
            }

            return maxDeflectionData;
        }
    }
}
