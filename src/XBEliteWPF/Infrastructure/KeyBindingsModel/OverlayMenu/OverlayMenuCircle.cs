/*
 * Holds one radial overlay menu's settings as public fields and reports whether they differ from
 * stock values. Its sectors are SectorItem objects, and each sector may nest another circle as a
 * submenu.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.OverlayMenu
{
    public class OverlayMenuCircle
    {

        /// <summary>
        /// True when any sector carries a virtual mapping or any field leaves its default. The
        /// defaults are tinting on, scale 60, no monitor, tint 40, opening delay off at 500,
        /// controls delay 300, centred, offsets 50 and animation off. For example, Scale 80 alone
        /// gives true.
        /// </summary>
        public bool IsNonDefalut() =>
            IsAnySectorVirtualMappingPresent() ||
            IsTintedBackground != true ||
            Scale != 60 ||
            string.IsNullOrEmpty(Monitor) != true ||
            TintBackground != 40 ||
            IsDelayBeforeOpening != false ||
            DelayBeforeOpening != 500 ||
            DelayControls != 300 ||
            HorizontalAlignment != HorizontalAlignment.Center ||
            VerticalAlignment != VerticalAlignment.Center ||
            HorizontalOffset != 50 ||
            VerticalOffset != 50 ||
            IsAnimationAllowed != false;

        /// <summary>
        /// A null list or a null entry counts as no mapping.
        /// </summary>
        public bool IsAnySectorVirtualMappingPresent() => Sectors?.Any(x => x?.IsVirtualMappingPresent() == true) == true;

        #region "XML-serializable properties"
        public List<SectorItem> Sectors;

        public bool IsTintedBackground;
        public string Monitor;
        public int Scale;
        public int TintBackground;
        public int DelayControls;
        public bool IsDelayBeforeOpening;
        public int DelayBeforeOpening;

        public HorizontalAlignment HorizontalAlignment;
        public VerticalAlignment VerticalAlignment;
        public int HorizontalOffset;
        public int VerticalOffset;
        public bool IsAnimationAllowed;

        #endregion
    }
}
