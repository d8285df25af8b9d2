/*
 * Extension method that names a Windows Forms screen for display. It matches the screen's device
 * name against WindowsDisplayAPI displays, then matches that display's device path against
 * display-config targets. The result is the target's friendly name followed by its target id in
 * parentheses. It returns null when either match fails or any call throws, and the exception is
 * logged.
 */
using System;
using System.Windows.Forms;
using JalraLia.NET.Base.Utils;
using WindowsDisplayAPI;
using WindowsDisplayAPI.DisplayConfig;

namespace UtilsDisplayName
{
    public static class ScreenInterrogatory
    {
        public static string DeviceFriendlyName(this Screen screen)
        {
            string displayName = null;
            try
            {
                Display yourDisplay = null;

                foreach (Display t in Display.GetDisplays())
                {
                    if (screen.DeviceName.Equals(t.DisplayName))
                    {
                        yourDisplay = t;
                        break;
                    }
                }

                if (yourDisplay != null)
                {
                    WindowsDisplayAPI.DisplayConfig.PathDisplayTarget yourTarget = null;
                    // There is no break here, so if several targets share the path, the last one
                    // found wins.
                    foreach (var t in PathDisplayTarget.GetDisplayTargets())
                    {
                        if (yourDisplay.DevicePath.Equals(t.DevicePath))
                        {
                            yourTarget = t;
                        }
                    }

                    if (yourTarget != null)
                    {
                        displayName = $"{yourTarget.FriendlyName} ({yourTarget.TargetId})";
                    }
                }
            }
            catch (Exception exc)
            {
                Tracer.TraceException(exc, nameof(DeviceFriendlyName));
            }

            return displayName;
        }
    }
}
