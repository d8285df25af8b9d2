/*
 * Wraps one overlay menu circle and decides whether the whole menu departs from defaults. It
 * combines checks on the top-level sectors with the circle's own settings check.
 */
using System.Linq;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.OverlayMenu
{
    public class OverlayMenuVM
    {
        /// <summary>
        /// A null menu counts as zero sectors. Four or more sectors mark the menu non-default even
        /// when every sector is empty.
        /// </summary>
        public bool IsNonDefalut() =>
            (IsAnySectorVirtualMappingPresent() ||
            IsAnySectorDescriptionPresent() ||
            IsAnySectorColorPresent() ||
            IsAnySectorSubmenuPresent() ||
            IsAnySectorIconPresent() ||
            (Menu?.Sectors?.Count ?? 0) > 3) ||
            Menu?.IsNonDefalut() == true;

        /// <summary>
        /// Looks one level into submenus through the circle's check, which inspects only that
        /// submenu's own sectors.
        /// </summary>
        public bool IsAnySectorVirtualMappingPresent() => 
            Menu?.Sectors?.Any(x => x?.IsVirtualMappingPresent() == true || 
            (x?.IsSubmenuPresent() == true && x.Submenu?.IsAnySectorVirtualMappingPresent() == true)) == true;
        public bool IsAnySectorDescriptionPresent() 
            => Menu?.Sectors?.Any(x => x?.IsDescriptionPresent() == true) == true;
        public bool IsAnySectorColorPresent() 
            => Menu?.Sectors?.Any(x => x?.IsColorPresent() == true) == true;
        public bool IsAnySectorSubmenuPresent() 
            => Menu?.Sectors?.Any(x => x?.IsSubmenuPresent() == true) == true;
        public bool IsAnySectorIconPresent() 
            => Menu?.Sectors?.Any(x => x?.IsIconPresent() == true) == true;

        public OverlayMenuCircle Menu;
    }
}
