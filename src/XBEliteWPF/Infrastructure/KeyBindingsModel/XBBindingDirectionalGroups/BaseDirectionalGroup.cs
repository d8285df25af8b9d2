using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups
{
    /// <summary>
    /// The four directions of one physical control (stick, DPAD, touchpad, gyro, mouse) seen
    /// together. Each direction is a binding of the host layer; the group's state (remaps,
    /// virtual stick, flick stick...) is read from those bindings. Only members marked
    /// JsonProperty are saved.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class BaseDirectionalGroup : IDisposable
    {
        /// <summary>
        /// The layer whose bindings the group reads; the layer sets it on its own groups.
        /// </summary>
        public BaseXBBindingCollection HostCollection { get; set; }

        public abstract GamepadButton LeftDirection { get; }
        public abstract GamepadButton UpDirection { get; }
        public abstract GamepadButton RightDirection { get; }
        public abstract GamepadButton DownDirection { get; }

        /// <summary>
        /// The direction bindings of the host layer. Reading one adds an empty binding to the
        /// layer when it has none for that direction yet.
        /// </summary>
        public XBBinding LeftDirectionValue => HostCollection[LeftDirection];
        public XBBinding UpDirectionValue => HostCollection[UpDirection];
        public XBBinding RightDirectionValue => HostCollection[RightDirection];
        public XBBinding DownDirectionValue => HostCollection[DownDirection];

        protected BaseDirectionalGroup(BaseXBBindingCollection baseHostCollection)
        {
            HostCollection = baseHostCollection;
        }

        /// <summary>
        /// The binding the layer already has for a button, or null; unlike the DirectionValue
        /// properties this adds nothing to the layer.
        /// </summary>
        protected XBBinding FindBinding(GamepadButton gamepadButton)
        {
            return HostCollection?.FirstOrDefault(binding => binding.GamepadButton == gamepadButton);
        }

        protected IEnumerable<GamepadButton> Directions => new[] { LeftDirection, UpDirection, RightDirection, DownDirection };

        /// <summary>
        /// The single-press key a direction is mapped to, or null when nothing is mapped.
        /// </summary>
        protected BaseRewasdMapping GetMappedKey(GamepadButton direction)
        {
            return FindBinding(direction)?.SingleActivator?.MappedKey;
        }

        /// <summary>
        /// True when left and right are mapped to the two given keys, in either order, and so are
        /// up and down; swapped pairs are an inverted axis.
        /// </summary>
        protected bool IsBoundToAxes(KeyScanCodeV2 xMinus, KeyScanCodeV2 xPlus, KeyScanCodeV2 yMinus, KeyScanCodeV2 yPlus)
        {
            return IsBoundToAxis(LeftDirection, RightDirection, xMinus, xPlus) && IsBoundToAxis(UpDirection, DownDirection, yMinus, yPlus);
        }

        protected bool IsBoundToAxis(GamepadButton first, GamepadButton second, KeyScanCodeV2 minus, KeyScanCodeV2 plus)
        {
            BaseRewasdMapping firstKey = GetMappedKey(first);
            BaseRewasdMapping secondKey = GetMappedKey(second);
            return (firstKey == minus && secondKey == plus) || (firstKey == plus && secondKey == minus);
        }

        /// <summary>
        /// All four directions hardware-unmapped.
        /// </summary>
        public bool IsUnmapped => Directions.All(direction => FindBinding(direction)?.IsUnmapped == true);

        public bool IsBoundToVirtualLeftStick => IsBoundToAxes(KeyScanCodeV2.GamepadButtonLeftStickLeft, KeyScanCodeV2.GamepadButtonLeftStickRight, KeyScanCodeV2.GamepadButtonLeftStickUp, KeyScanCodeV2.GamepadButtonLeftStickDown);

        public bool IsBoundToVirtualRightStick => IsBoundToAxes(KeyScanCodeV2.GamepadButtonRightStickLeft, KeyScanCodeV2.GamepadButtonRightStickRight, KeyScanCodeV2.GamepadButtonRightStickUp, KeyScanCodeV2.GamepadButtonRightStickDown);

        /// <summary>
        /// Flick stick works on the X axis only: left and right mapped to the two flick keys.
        /// </summary>
        public bool IsBoundToFlickStick => IsBoundToAxis(LeftDirection, RightDirection, KeyScanCodeV2.MouseFlickLeft, KeyScanCodeV2.MouseFlickRight);

        public bool IsXDirectionVirtualMappingPresent => IsDirectionVirtualMappingPresent(LeftDirection) || IsDirectionVirtualMappingPresent(RightDirection);

        public bool IsAnyDirectionVirtualMappingPresent => Directions.Any(IsDirectionVirtualMappingPresent);

        protected bool IsDirectionVirtualMappingPresent(GamepadButton direction)
        {
            return FindBinding(direction)?.IsAnyActivatorVirtualMappingPresent == true;
        }

        /// <summary>
        /// Left and right remapped onto each other, or up and down.
        /// </summary>
        public bool IsXInvert => IsRemapedTo(LeftDirection, RightDirection) && IsRemapedTo(RightDirection, LeftDirection);

        public bool IsYInvert => IsRemapedTo(UpDirection, DownDirection) && IsRemapedTo(DownDirection, UpDirection);

        protected bool IsRemapedTo(GamepadButton direction, GamepadButton target)
        {
            return FindBinding(direction)?.RemapedTo?.Button == target;
        }

        /// <summary>
        /// Marks the four directions hardware-unmapped.
        /// </summary>
        public void Unmap()
        {
            foreach (GamepadButton direction in Directions)
            {
                HostCollection[direction].RemapedTo = GamepadButtonDescription.Unmapped;
            }
        }

        /// <summary>
        /// Drops the link to the layer; the bindings stay in the layer.
        /// </summary>
        public virtual void Dispose()
        {
            HostCollection = null;
        }
    }
}
