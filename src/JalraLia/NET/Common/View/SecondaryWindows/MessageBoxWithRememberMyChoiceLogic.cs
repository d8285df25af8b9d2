/*
 * A Yes/No(/Cancel) question with a "remember my choice" tick box. Whether it is still asked is
 * kept as a bool (default true) under confirmationName in the confirmations key of the registry;
 * the remembered answer is kept under groupName/keyName as true for Yes and false for No, where
 * the callers read it as well. A ticked Yes or No is remembered and stops the question; Cancel is
 * never remembered. With doNotShowForResult, only a remembered Yes stops it. Once stopped, later
 * calls return the remembered answer without showing anything (Yes if none was kept).
 * button1Message names the Yes button, button2Message the Cancel button and button3Message the No
 * button; headerString is the title.
 */
using System.Windows;

namespace JalraLia.NET.Common.View.SecondaryWindows
{
    public static class MessageBoxWithRememberMyChoiceLogic
    {
        public static MessageBoxResult Show(Window owner, string message, MessageBoxButton button, MessageBoxImage icon,
            string confirmationName, string groupName, string keyName, bool doNotShowForResult = false, double width = 0,
            string checkBoxMessage = null, string button2Message = null, string button1Message = null, string button3Message = null,
            string headerString = null)
        {
            if (!RegistryHelper.GetBool(RegistryHelper.CONFIRMATION_REG_PATH, confirmationName, true))
            {
                return RegistryHelper.GetBool(groupName, keyName, true) ? MessageBoxResult.Yes : MessageBoxResult.No;
            }

            var result = DTMessageBox.DTMessageBox.ShowBox(owner, message, headerString, button, icon, button1Message, button2Message,
                button3Message, checkBoxMessage ?? "Remember my choice", width, false, out var isChecked);
            if (isChecked && (result == MessageBoxResult.Yes || (result == MessageBoxResult.No && !doNotShowForResult)))
            {
                RegistryHelper.SetValue(groupName, keyName, result == MessageBoxResult.Yes);
                RegistryHelper.SetValue(RegistryHelper.CONFIRMATION_REG_PATH, confirmationName, false);
            }
            return result;
        }
    }
}
