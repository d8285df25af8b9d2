/*
 * Describes one sector of an overlay menu: its binding, colour, nested submenu, icon and whether
 * applying it closes the menu. Each check reports whether one of these is set.
 */
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using zColor = JalraLia.NET.Base.ColorStuff.zColor;
using reWASDCommon.Infrastructure;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.OverlayMenu
{
    public class SectorItem
    {
        /// <summary>
        /// Turning IsCloseOnApply off is enough on its own to make a sector non-default.
        /// </summary>
        public bool IsNonDefalut() =>
            IsVirtualMappingPresent() ||
            IsDescriptionPresent() ||
            IsColorPresent() ||
            IsSubmenuPresent() ||
            IsIconPresent() ||
            IsCloseOnApply != true;

        public bool IsVirtualMappingPresent() => XBBinding?.IsSingleActivatorVirtualMappingPresent == true;
        public bool IsDescriptionPresent() => XBBinding?.IsAnyActivatorDescriptionPresent == true;
        /// <summary>
        /// A colour equal to the built-in sector colour counts as unset.
        /// </summary>
        public bool IsColorPresent() => 
            SectorColor != null && 
            !SectorColor.Equals(new zColor(reWASDCommon.Infrastructure.Constants.RadialMenuSectorItemSectorColor));
        /// <summary>
        /// A null submenu or one with no sectors gives false, because a null count never compares
        /// greater than zero.
        /// </summary>
        public bool IsSubmenuPresent() => Submenu?.Sectors?.Count > 0;
        public bool IsIconPresent() => string.IsNullOrEmpty(SelectedIcon?.Resource) != true;

        #region "XML-serializable properties"
        public XBBinding XBBinding;
        public zColor SectorColor;
        public OverlayMenuCircle Submenu;
        public RadialMenuIcon SelectedIcon;
        public bool IsCloseOnApply;
        #endregion
    }
}
