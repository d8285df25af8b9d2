/*
 * Holds one ActivatorXBBinding per ActivatorType for a single controller button or key, and keeps
 * each stored binding's HostDictionary pointed back here. Construction seeds a Single entry, and
 * FillEmpty adds further activators built from the same AssociatedControllerButton. The Has* and
 * IsAny* properties report which activators exist or carry mappings, and the IsAny* and
 * HasMappings ones scan values through AnyValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    public class ActivatorXBBindingDictionary : Dictionary<ActivatorType, ActivatorXBBinding>, IDisposable
    {
        /// <summary>
        /// Returns at the first value the predicate accepts; an empty dictionary gives false.
        /// </summary>
        public bool AnyValue(Func<ActivatorXBBinding, bool> predicate)
        {
            foreach (var item in this)
            {
                if (predicate(item.Value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks IsNotEmpty as well as the key, because the button-based constructor always seeds
        /// a Single entry, so the key alone would say little.
        /// </summary>
        public bool HasSingle
        {
            get
            {
                ActivatorXBBinding axb;
                return TryGetValue(ActivatorType.Single, out axb) && axb.IsNotEmpty;
            }
        }
        /// <summary>
        /// This and the other Has* checks below test only that the key exists, so an empty entry
        /// left by FillEmpty counts.
        /// </summary>
        public bool HasLong
        {
            get
            {
                ActivatorXBBinding axb;
                return TryGetValue(ActivatorType.Long, out axb);
            }
        }
        public bool HasDouble
        {
            get
            {
                ActivatorXBBinding axb;
                return TryGetValue(ActivatorType.Double, out axb);
            }
        }

        public bool HasTriple
        {
            get
            {
                ActivatorXBBinding axb;
                return TryGetValue(ActivatorType.Triple, out axb);
            }
        }

        public bool HasStart
        {
            get
            {
                ActivatorXBBinding axb;
                return TryGetValue(ActivatorType.Start, out axb);
            }
        }

        public bool HasRelease
        {
            get
            {
                ActivatorXBBinding axb;
                return TryGetValue(ActivatorType.Release, out axb);
            }
        }
        
        /// <summary>
        /// Already true after construction because of the seeded Single entry; HasMappings asks
        /// whether any entry is non-empty.
        /// </summary>
        public bool HasItems
        {
            get { return Count > 0; }
        }

        public bool HasMappings
        {
            get { return AnyValue((item) => item.IsNotEmpty); }
        }

        public XBBinding HostXBBinding { get; set; }

        /// <summary>
        /// A description alone is enough: a non-single activator with a label but no virtual
        /// mapping makes this true.
        /// </summary>
        public bool IsAnyNonSingleActivatorHasMapping
        {
            get
            {
                return AnyValue((axb) => !axb.IsSingleActivator && (axb.IsVirtualMappingPresent || axb.IsDescriptionPresent));
            }
        }

        public bool IsAnyNonSingleActivatorHasLabel
        {
            get
            {
                return AnyValue((axb) => !axb.IsSingleActivator && (axb.IsDescriptionPresent));
            }
        }

        /// <summary>
        /// Each of these three wraps its argument in an AssociatedControllerButton with just that
        /// property set and delegates to the constructor taking one.
        /// </summary>
        public ActivatorXBBindingDictionary(GamepadButton gb)
            : this(new AssociatedControllerButton {GamepadButton = gb})
        {
        }

        public ActivatorXBBindingDictionary(GamepadButtonDescription gbd)
            : this(new AssociatedControllerButton { GamepadButtonDescription = gbd })
        {
        }

        public ActivatorXBBindingDictionary(KeyScanCodeV2 ksc)
            : this(new AssociatedControllerButton {KeyScanCode = ksc})
        {
        }

        public ActivatorXBBindingDictionary(AssociatedControllerButton cb)
        {
            _controllerButton = cb;
            FillEmpty(ActivatorType.Single);
        }

        /// <summary>
        /// Clears only the host reference; stored bindings stay in place and are not disposed.
        /// </summary>
        public void Dispose()
        {
            HostXBBinding = null;
        }

        /// <summary>
        /// Copies each entry and points the clone back to this dictionary. When given,
        /// controllerButton goes into every clone and into activators FillEmpty adds later (else
        /// the source's button does). HostXBBinding stays null.
        /// </summary>
        public ActivatorXBBindingDictionary(ActivatorXBBindingDictionary dictionary, AssociatedControllerButton controllerButton = null)
        {
            _controllerButton = controllerButton ?? dictionary._controllerButton;
            foreach (var kvp in dictionary)
            {
                ActivatorXBBinding clone = controllerButton != null ? kvp.Value.Clone(controllerButton) : kvp.Value.Clone();
                // Add skips the hiding indexer, so the back-reference is set by hand.
                clone.HostDictionary = this;
                Add(kvp.Key, clone);
            }
        }

        private AssociatedControllerButton _controllerButton;

        public void FillEmpty(ActivatorType activatorType)
        {
            if (!ContainsKey(activatorType))
            {
                this[activatorType] = new ActivatorXBBinding(_controllerButton, activatorType);
            }
        }

        /// <summary>
        /// Hides the base indexer: a missing key reads as null instead of throwing, and each write
        /// points the value's HostDictionary here. Code holding the object as a plain Dictionary
        /// gets the base indexer and neither behavior.
        /// </summary>
        public new ActivatorXBBinding this[ActivatorType type]
        {
            get { return TryGetValue(type); }
            set
            {
                base[type] = value;
                value.HostDictionary = this;
            }
        }

        public ActivatorXBBinding TryGetValue(ActivatorType type)
        {
            ActivatorXBBinding result;
            return TryGetValue(type, out result) ? result : null;
        }
    }
}
