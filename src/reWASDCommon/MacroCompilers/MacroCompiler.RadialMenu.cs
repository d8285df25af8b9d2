using System.Collections.Generic;
using XBEliteWPF.Infrastructure.KeyBindingsModel.OverlayMenu;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// The virtual global buttons of the stick directions that open the radial menu, gathered
        /// while the analog groups are compiled and handed on to the layer manager.
        /// </summary>
        public class RadialMenuVirtualGlobalButtons : List<VirtualGlobalAnalogButton>
        {
        }

        /// <summary>
        /// One compiled radial menu sector: its place in the menu (main index, and sub index or -1
        /// for a top-level sector) and the virtual global button its mapping was compiled on.
        /// </summary>
        public class RadialMenuSectorInfo
        {
            public RadialMenuSectorInfo(int mainMenuSectorIndex, int subMenuSectorIndex, SectorItem sectorItem, VirtualGlobalAnalogButton virtualGlobalButton)
            {
                MainMenuSectorIndex = mainMenuSectorIndex;
                SubMenuSectorIndex = subMenuSectorIndex;
                SectorItem = sectorItem;
                VirtualGlobalButton = virtualGlobalButton;
            }

            public int MainMenuSectorIndex { get; }

            public int SubMenuSectorIndex { get; }

            public SectorItem SectorItem { get; }

            public VirtualGlobalAnalogButton VirtualGlobalButton { get; }
        }
    }
}
