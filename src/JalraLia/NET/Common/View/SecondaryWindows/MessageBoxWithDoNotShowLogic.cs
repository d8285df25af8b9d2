/*
 * A message box with a "do not show again" tick box. Whether it is still shown is kept as a bool
 * (default true) under the caller's name in the confirmations key of the registry, where the
 * callers read it too. Once the user has ticked the box, later calls return resultWhenNotShown
 * without showing anything. With doNotShowForResult, the tick only counts when the answer is that
 * result. Given groupName and keyName, a ticked answer is also kept there, as whether it was
 * resultWhenNotShown. button1Message names the OK (or Yes) button and button2Message the Cancel
 * button; headerString is the title.
 */
using System.Windows;

namespace JalraLia.NET.Common.View.SecondaryWindows
{
    public static class MessageBoxWithDoNotShowLogic
    {
        public static MessageBoxResult Show(Window owner, string message, MessageBoxButton button, MessageBoxImage icon,
            string confirmationName, MessageBoxResult resultWhenNotShown, bool doNotShowForResult = false, double width = 0,
            string button1Message = null, string button2Message = null, string groupName = null, string keyName = null,
            string headerString = null, string checkBoxMessage = null)
        {
            if (!RegistryHelper.GetBool(RegistryHelper.CONFIRMATION_REG_PATH, confirmationName, true))
            {
                return resultWhenNotShown;
            }

            var result = DTMessageBox.DTMessageBox.ShowBox(owner, message, headerString, button, icon, button1Message, button2Message,
                null, checkBoxMessage ?? "Do not show this message again", width, false, out var isChecked);
            if (isChecked && (!doNotShowForResult || result == resultWhenNotShown))
            {
                RegistryHelper.SetValue(RegistryHelper.CONFIRMATION_REG_PATH, confirmationName, false);
                if (groupName != null && keyName != null)
                {
                    RegistryHelper.SetValue(groupName, keyName, result == resultWhenNotShown);
                }
            }
            return result;
        }
    }
}
