/*
 * The binding view's first annotation step, which CreateBindingView calls before the activators are
 * drawn. Neither the view nor the binding model in the project says what it draws (the model has no
 * fake or global-virtual binding), so it is a partial method without a body: the call is compiled
 * away and the row starts with the activators.
 */
using System.Windows.Controls;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;

namespace reWASDCommonUI.Controls
{
    public partial class XBBindingView
    {
        partial void CreateGamepadFakeGlobalVirtualAnnotation(XBBinding xbBinding, ref WrapPanel wrapPanel);
    }
}
