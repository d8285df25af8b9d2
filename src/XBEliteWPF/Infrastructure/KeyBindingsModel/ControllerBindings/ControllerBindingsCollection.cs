using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings
{
    /// <summary>
    /// The keyboard and mouse key bindings of one layer, found by key scan code. Reading a key
    /// that has no binding gives null, unless CreateOnDemand is set: then an empty binding for the
    /// key is added and returned.
    /// </summary>
    public class ControllerBindingsCollection : List<ControllerBinding>
    {
        public BaseXBBindingCollection HostCollection { get; set; }

        public bool CreateOnDemand { get; set; }

        public ControllerBindingsCollection(BaseXBBindingCollection hostCollection, bool createOnDemand = false)
        {
            HostCollection = hostCollection;
            CreateOnDemand = createOnDemand;
        }

        public bool Contains(KeyScanCodeV2 keyScanCode)
        {
            return Find(keyScanCode) != null;
        }

        /// <summary>
        /// The setter replaces the binding stored for the key in place or appends one, and puts the
        /// assigned binding on that key.
        /// </summary>
        public XBBinding this[KeyScanCodeV2 keyScanCode]
        {
            get
            {
                var controllerBinding = Find(keyScanCode);
                if (controllerBinding == null && CreateOnDemand)
                {
                    controllerBinding = new ControllerBinding(new XBBinding(HostCollection, keyScanCode), this);
                    Add(controllerBinding);
                }

                return controllerBinding?.XBBinding;
            }
            set
            {
                value.KeyScanCode = keyScanCode;
                var controllerBinding = Find(keyScanCode);
                if (controllerBinding == null)
                {
                    Add(new ControllerBinding(value, this));
                }
                else
                {
                    controllerBinding.XBBinding = value;
                }
            }
        }

        private ControllerBinding Find(KeyScanCodeV2 keyScanCode)
        {
            return this.FirstOrDefault(cb => cb.XBBinding != null && Equals(cb.XBBinding.KeyScanCode, keyScanCode));
        }
    }
}
