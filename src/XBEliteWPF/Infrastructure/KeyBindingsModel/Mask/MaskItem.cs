using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.Mask
{
    /// <summary>
    /// A button combination of one layer: the inputs that must be held together (MaskConditions)
    /// and the binding they trigger (XBBinding). The combination is valid when it has at least
    /// two different inputs and no earlier combination of the layer has the same ones.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class MaskItem
    {
        private bool _isInternalConditionsValid;

        [JsonProperty("XBBinding")]
        public XBBinding XBBinding { get; set; }

        public MaskItemConditionCollection MaskConditions { get; private set; }

        /// <summary>
        /// The conditions as saved; reading them back fills the slots in order.
        /// </summary>
        [JsonProperty("MaskConditions")]
        private List<MaskItemCondition> JsonMaskConditions
        {
            get => MaskConditions.ToList();
            set
            {
                for (int i = 0; i < MaskConditions.Count; i++)
                {
                    MaskConditions[i] = value != null && i < value.Count ? value[i] : new MaskItemCondition();
                }
            }
        }

        public MaskItemCollection HostCollection { get; set; }

        /// <summary>
        /// Set by MaskItemCollection.ValidateIsDuplicateToAnotherForChildren when an earlier
        /// combination of the layer has the same inputs.
        /// </summary>
        internal bool IsDuplicateToAnother { get; set; }

        public bool IsMaskConditionsValid => _isInternalConditionsValid && !IsDuplicateToAnother;

        /// <summary>
        /// A new combination with empty conditions and an empty binding on the layer of
        /// hostCollection. Without a host (when read from JSON) the binding comes from the file.
        /// </summary>
        public MaskItem(MaskItemCollection hostCollection)
        {
            HostCollection = hostCollection;
            MaskConditions = new MaskItemConditionCollection(this);
            if (hostCollection != null)
            {
                XBBinding = new XBBinding(hostCollection.LayerBindingCollection, GamepadButton.BTN_EMPTY);
            }
        }

        /// <summary>
        /// Attaches an item read from a file to its collection, optionally with another binding,
        /// and checks its conditions.
        /// </summary>
        public void Init(MaskItemCollection hostCollection, XBBinding xbBinding = null)
        {
            HostCollection = hostCollection;
            if (xbBinding != null)
            {
                XBBinding = xbBinding;
            }

            ValidateInternalConditions();
        }

        /// <summary>
        /// The conditions alone are valid when at least two are filled and no two name the same
        /// input on the same device.
        /// </summary>
        public void ValidateInternalConditions()
        {
            List<MaskItemCondition> relevantItems = MaskConditions.GetRelevantItemsCollection().ToList();
            bool hasRepeatedInput = false;
            for (int i = 0; i < relevantItems.Count && !hasRepeatedInput; i++)
            {
                for (int j = i + 1; j < relevantItems.Count; j++)
                {
                    if (relevantItems[i].IsSameInput(relevantItems[j]))
                    {
                        hasRepeatedInput = true;
                        break;
                    }
                }
            }

            _isInternalConditionsValid = relevantItems.Count > 1 && !hasRepeatedInput;
        }
    }
}
