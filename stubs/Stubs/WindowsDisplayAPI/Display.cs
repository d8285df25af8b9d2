// Stand-in for the WindowsDisplayAPI package (display and display-config enumeration), which no
// registry here serves. It describes the screens Windows Forms reports: each display and its
// target carry the screen's device name, and the target's friendly name is that name too.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WindowsDisplayAPI
{
    public class Display
    {
        public string DisplayName { get; private set; }

        public string DevicePath { get; private set; }

        public static IEnumerable<Display> GetDisplays()
        {
            return Screen.AllScreens.Select(s => new Display { DisplayName = s.DeviceName, DevicePath = s.DeviceName });
        }
    }
}

namespace WindowsDisplayAPI.DisplayConfig
{
    public class PathDisplayTarget
    {
        public string DevicePath { get; private set; }

        public string FriendlyName { get; private set; }

        public uint TargetId { get; private set; }

        public static PathDisplayTarget[] GetDisplayTargets()
        {
            return Screen.AllScreens.Select((s, i) => new PathDisplayTarget { DevicePath = s.DeviceName, FriendlyName = s.DeviceName, TargetId = (uint)i }).ToArray();
        }
    }
}
