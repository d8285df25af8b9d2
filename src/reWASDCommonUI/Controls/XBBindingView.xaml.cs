/*
 * Builds a row of icons and text that describes one controller button's binding and makes that row
 * the control's content once the control has loaded. CreateBindingView drives the work. When a
 * binding is set, it first calls CreateGamepadFakeGlobalVirtualAnnotation. It then calls
 * CreateGamepadBindingAnnotation, which draws each activator through CreateActivatorXBBinding and
 * draws it again for any shift layer the activator jumps to. Remap and adaptive-trigger icons are
 * appended last. IsLabelMode switches from the icon view to a text-only view built from
 * descriptions. Every element passes through an IsInheritedBinding overload, which greys it and
 * tags its automation help text when the binding is inherited.
 */
using JalraLia.NET.Common.View.RecolorableImages;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using ActivatorType = reWASDCommon.Enums.ActivatorType;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;
using XBUtilsUI = XBEliteWPF.Utils.XBUtilModel.XBUtils;

namespace reWASDCommonUI.Controls
{
    /// <summary>
    /// Interaction logic for XBBindingView.xaml
    /// </summary>
    public partial class XBBindingView : UserControl
    {
        /// <summary>
        /// The binding being displayed. None of these properties registers a change callback, so
        /// the content reflects their values at the moment Loaded fires; setting them afterwards
        /// does not rebuild the row.
        /// </summary>
        public static readonly DependencyProperty XBBindingProperty = DependencyProperty.Register("XBBinding", typeof(XBBinding), typeof(XBBindingView), new PropertyMetadata(null));
        public XBBinding XBBinding
        {
            get { return (XBBinding)GetValue(XBBindingProperty); }
            set { SetValue(XBBindingProperty, value); }
        }
        /// <summary>
        /// When this is neither NONE nor NO_RESISTANCE, an adaptive-trigger icon is drawn, even if
        /// XBBinding is null.
        /// </summary>
        public static readonly DependencyProperty TriggerPresetProperty = DependencyProperty.Register("TriggerPreset", typeof(AdaptiveTriggerPreset), typeof(XBBindingView), new PropertyMetadata(AdaptiveTriggerPreset.NONE));
        public AdaptiveTriggerPreset TriggerPreset
        {
            get { return (AdaptiveTriggerPreset)GetValue(TriggerPresetProperty); }
            set { SetValue(TriggerPresetProperty, value); }
        }
        /// <summary>
        /// Passed to the mapping-visibility checks and used to choose gamepad button drawings in
        /// the remap annotation.
        /// </summary>
        public static readonly DependencyProperty ControllerTypeProperty = DependencyProperty.Register("ControllerType", typeof(ControllerType), typeof(XBBindingView), new PropertyMetadata(ControllerType.Unknown));
        public ControllerType ControllerType
        {
            get { return (ControllerType)GetValue(ControllerTypeProperty); }
            set { SetValue(ControllerTypeProperty, value); }
        }

        /// <summary>
        /// When true, activators are shown as description text instead of mapped-key icons, and
        /// remap and trigger icons are left out.
        /// </summary>
        public static readonly DependencyProperty IsLabelModeProperty = DependencyProperty.Register("IsLabelMode", typeof(bool), typeof(XBBindingView), new PropertyMetadata(false));
        public bool IsLabelMode
        {
            get { return (bool)GetValue(IsLabelModeProperty); }
            set { SetValue(IsLabelModeProperty, value); }
        }
        /// <summary>
        /// When the binding is inherited, the icon takes the DisabledControlForegroundColor
        /// resource and its help text becomes "IsInheritedBinding"; otherwise it takes the
        /// control's Foreground. TryFindResource yields null if the resource is missing, and that
        /// null is assigned as is.
        /// </summary>
        private void IsInheritedBinding(XBBinding xbBinding, ref RecolorableSVG svg)
        {
            if (xbBinding.IsInheritedBinding)
            {
                svg.ColorShiftBrush = TryFindResource("DisabledControlForegroundColor") as Brush;
                svg.SetValue(AutomationProperties.HelpTextProperty, "IsInheritedBinding");
            }
            else
            {
                svg.ColorShiftBrush = Foreground;
            }
        }
        /// <summary>
        /// Same as the overload above, except that a non-inherited icon receives the supplied brush
        /// instead of Foreground. An inherited icon is always greyed, whatever brush is passed.
        /// </summary>
        private void IsInheritedBinding(XBBinding xbBinding, ref RecolorableSVG svg, Brush brush)
        {
            if (xbBinding.IsInheritedBinding)
            {
                svg.ColorShiftBrush = TryFindResource("DisabledControlForegroundColor") as Brush;
                svg.SetValue(AutomationProperties.HelpTextProperty, "IsInheritedBinding");
            }
            else
            {
                svg.ColorShiftBrush = brush;
            }
        }
        /// <summary>
        /// For borders, the grey or Foreground brush is applied to Background, because the border
        /// is a filled badge rather than an outlined glyph.
        /// </summary>
        private void IsInheritedBinding(XBBinding xbBinding, ref Border border)
        {
            if (xbBinding.IsInheritedBinding)
            {
                border.Background = TryFindResource("DisabledControlForegroundColor") as Brush;
                border.SetValue(AutomationProperties.HelpTextProperty, "IsInheritedBinding");
            }
            else
            {
                border.Background = Foreground;
            }
        }
        /// <summary>
        /// For text, a null brush falls back to the control's Foreground, so callers in label mode
        /// can omit it.
        /// </summary>
        private void IsInheritedBinding(XBBinding xbBinding, ref TextBlock tb, Brush brush = null)
        {
            if (xbBinding.IsInheritedBinding)
            {
                tb.Foreground = TryFindResource("DisabledControlForegroundColor") as Brush;
                tb.SetValue(AutomationProperties.HelpTextProperty, "IsInheritedBinding");
            }
            else
            {
                tb.Foreground = brush != null ? brush : Foreground;
            }
        }
        /// <summary>
        /// Returns true only if every non-null item in the host collection is unmapped; null
        /// entries are skipped. An empty collection returns false. For example, three items where
        /// one is null and two are unmapped give true, and a single mapped item gives false.
        /// </summary>
        private bool IsUnmapAll(XBBinding xbBinding)
        {
            var hc = xbBinding.HostCollection;

            if (hc.Count == 0)
                return false;

            foreach (var item in hc)
            {
                if (item != null && !item.IsUnmapped)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Appends one activator's elements in a fixed order: toggle, turbo, the mapped key icon or
        /// text, the macro steps, and rumble. A null activatorXbBinding adds nothing, because every
        /// branch tests it first. colorShiftBrush is the colour for non-inherited items: Foreground
        /// for the activator itself, or the shift colour when drawing a shift target.
        /// </summary>
        private void CreateActivatorXBBinding(XBBinding xbBinding, ActivatorXBBinding activatorXbBinding, ref WrapPanel WrapPanel, bool showShift, SolidColorBrush colorShiftBrush)
        {
            if (activatorXbBinding?.IsToggle == true)
            { // toggle
                var imgToggle = new RecolorableSVG()
                {
                    Drawing = FindResource("Toggle") as Drawing,
                    Margin = new Thickness(0, 0, 2, 0),
                    IsColorShift = true,
                };
                imgToggle.SetValue(AutomationProperties.AutomationIdProperty, "Toggle");
                IsInheritedBinding(xbBinding, ref imgToggle, colorShiftBrush);
                WrapPanel.Children.Add(imgToggle);
            }
            // The turbo icon is independent of toggle, so a binding with both modes shows both
            // icons side by side.
            if (activatorXbBinding?.IsTurbo == true)
            {
                var imgToggle = new RecolorableSVG()
                {
                    Drawing = FindResource("Turbo") as Drawing,
                    Margin = new Thickness(0, 0, 2, 0),
                    IsColorShift = true
                };
                imgToggle.SetValue(AutomationProperties.AutomationIdProperty, "Turbo");
                IsInheritedBinding(xbBinding, ref imgToggle, colorShiftBrush);
                WrapPanel.Children.Add(imgToggle);
            }
            // Comparing with false is true only when the activator is non-null and not a macro, so
            // the dereferences below need no further null checks.
            if (activatorXbBinding?.IsMacroMapping == false)
            { // not a marco binding
                // This branch expects the mapped key to be a KeyScanCodeV2 that carries a virtual
                // gamepad button. The cast and .Value throw if it does not.
                if (activatorXbBinding.MappedKey.IsGamepad)
                {
                    var vgb = (activatorXbBinding.MappedKey as KeyScanCodeV2).VirtualGamepadButton.Value;
                    // The controller type comes from the host config's virtual gamepad type
                    // through null-propagation, so any missing link passes null instead of a type.
                    var drawing = XBUtilsUI.GetAnnotationDrawingForGamepadButton(vgb, xbBinding?.HostCollection?.SubConfigData?.ConfigData?.VirtualGamepadType.GetControllerType(), false);
                    if (drawing != null)
                    {
                        var img = new RecolorableSVG()
                        {
                            Drawing = drawing,
                            Margin = new Thickness(0, 0, 2, 0),
                            IsColorShift = true
                        };
                        // binding.MapKey.VirtualGamepadButton.ToString() will be used for select drawing resources
                        // but for physical touchpad its Action type binding. So we need use VirtualGamepadButton directly, instead of MapKey
                        if ((activatorXbBinding.MappedKey is KeyScanCodeV2 vgbMap) && vgbMap.VirtualGamepadButton.HasValue && vgbMap.VirtualGamepadButton.Value.IsAnyPhysicalTrackPad())
                            img.SetValue(AutomationProperties.AutomationIdProperty, vgbMap.VirtualGamepadButton.Value.ToString());
                        else
                            img.SetValue(AutomationProperties.AutomationIdProperty, activatorXbBinding.MappedKey.AltDescription);
                        IsInheritedBinding(xbBinding, ref img, colorShiftBrush);
                        WrapPanel.Children.Add(img);
                    }
                }
                else
                {
                    // keys
                    var drawing = XBUtilsUI.GetAnnotationDrawingForBaseRewasdMapping(activatorXbBinding.MappedKey, true);
                    if (drawing != null)
                    {
                        var img = new RecolorableSVG()
                        {
                            Drawing = drawing,
                            Margin = new Thickness(0, 0, 2, 0),
                            IsColorShift = true
                        };
                        img.SetValue(AutomationProperties.AutomationIdProperty, activatorXbBinding.MappedKey.Description);
                        IsInheritedBinding(xbBinding, ref img, colorShiftBrush);
                        WrapPanel.Children.Add(img);
                    }
                }
                // The short name is added after any icon, so a key can show both a picture and its
                // text. Unmapped keys and keys that hide their virtual-key text get no label.
                if (!activatorXbBinding.MappedKey.IsNotMapped && activatorXbBinding.MappedKey.IsVirtualKeyBindVisible)
                {
                    var tb = new TextBlock()
                    {
                        Text = activatorXbBinding.MappedKey.ShortFriendlyName,
                        Margin = new Thickness(0, 0, 2, 0),
                        MinHeight = 15,
                        VerticalAlignment = VerticalAlignment.Center,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        Style = FindResource("DTTextBlockStyle") as Style,
                    };
                    tb.SetValue(AutomationProperties.AutomationIdProperty, activatorXbBinding.MappedKey.Description);
                    IsInheritedBinding(xbBinding, ref tb, colorShiftBrush);
                    WrapPanel.Children.Add(tb);
                }
            }
            if (activatorXbBinding != null && activatorXbBinding.MacroSequenceAnnotation.Any())
            {// layer marco
                // Each macro step gives an optional icon followed by optional text. A step with no
                // icon resource but with a description, for example a pause, adds only the text
                // block.
                foreach (var annotation in activatorXbBinding.MacroSequenceAnnotation)
                {
                    Drawing drawing = null;
                    // The icon is looked up by resource name in the application's resources. A
                    // gamepad step with a button replaces it below with a controller-specific
                    // drawing.
                    var dr = annotation.IconResource;
                    if (!string.IsNullOrEmpty(dr))
                    {
                        drawing = Application.Current.TryFindResource(dr) as Drawing;
                    }
                    var automatePropertyAnnotation = "";
                    // Only a gamepad step with a virtual button changes the drawing or the ID
                    // here. Without a button, it keeps the resource icon and the ID stays empty
                    // until the fallback below.
                    if (annotation is MacroGamepadAnnotation macroGamepadAnnotation) // control type other to xbox
                    {
                        if (macroGamepadAnnotation.Key.VirtualGamepadButton.HasValue)
                        {
                            var vgb = macroGamepadAnnotation.Key.VirtualGamepadButton.Value;
                            drawing = XBUtilsUI.GetAnnotationDrawingForGamepadButton(vgb, xbBinding?.HostCollection?.SubConfigData?.ConfigData?.VirtualGamepadType.GetControllerType(), false);
                            // binding.MapKey.VirtualGamepadButton.ToString() will be used for select drawing resources
                            // but for physical touchpad its Action type binding. So we need use VirtualGamepadButton directly, instead of MapKey
                            if (macroGamepadAnnotation.Key.VirtualGamepadButton.HasValue && macroGamepadAnnotation.Key.VirtualGamepadButton.Value.IsAnyPhysicalTrackPad())
                                automatePropertyAnnotation = macroGamepadAnnotation.Key.VirtualGamepadButton.Value.ToString();
                            else
                                automatePropertyAnnotation = string.IsNullOrEmpty(macroGamepadAnnotation.Key.AltDescription) ? macroGamepadAnnotation.Key.Description : macroGamepadAnnotation.Key.AltDescription;
                        }
                    }
                    // The ID checks run in sequence, and each match overwrites the one before it.
                    // A Long-type (long macro) step therefore always ends up as "LongMacro", and
                    // any step still without an ID falls back to its annotation type's name.
                    if (annotation is MacroKeyAnnotation macroKeyAnnotation && macroKeyAnnotation._key.Description != null)
                    {
                        automatePropertyAnnotation = macroKeyAnnotation._key.Description;
                    }
                    if (annotation is MacroGamepadSwipeOrZoomAnnotation macroGamepadSwipeOrZoom)
                    {
                        automatePropertyAnnotation = macroGamepadSwipeOrZoom.Key.Description;
                    }
                    if (annotation is MacroGamepadStickAnnotation macroGamepadStick)
                    {
                        automatePropertyAnnotation = macroGamepadStick.Key.Description;
                    }
                    if (annotation.MacroAnnotationType == MacroAnnotationType.Long)
                    {
                        automatePropertyAnnotation = "LongMacro";
                    }
                    if (string.IsNullOrEmpty(automatePropertyAnnotation))
                    {
                        automatePropertyAnnotation = annotation.MacroAnnotationType.ToString();
                    }
                    var img = new RecolorableSVG()
                    {
                        Drawing = drawing,
                        Margin = new Thickness(0, 0, 2, 0),
                        IsColorShift = true,
                    };
                    img.SetValue(AutomationProperties.AutomationIdProperty, automatePropertyAnnotation);
                    // The icon is coloured before the null check, but it is added to the panel
                    // only when a drawing was found.
                    IsInheritedBinding(xbBinding, ref img, colorShiftBrush);
                    if (drawing != null)
                    {
                        WrapPanel.Children.Add(img);
                    }

                    if (!string.IsNullOrEmpty(annotation.Description))
                    {
                        var tb = new TextBlock()
                        {
                            Text = annotation.Description,
                            MinHeight = 18,
                            Margin = new Thickness(0, 0, 4, 0),
                            VerticalAlignment = VerticalAlignment.Center,
                            Style = FindResource("DTTextBlockStyle") as Style
                        };
                        tb.SetValue(AutomationProperties.AutomationIdProperty, automatePropertyAnnotation);
                        IsInheritedBinding(xbBinding, ref tb, colorShiftBrush);
                        WrapPanel.Children.Add(tb);
                    }
                }
            }
            // Rumble ignores colorShiftBrush and uses OverlayForeground, so it keeps the same
            // colour even inside a shift-layer group.
            if (activatorXbBinding?.IsRumble == true)
            {// Rumble
                var imgToggle = new RecolorableSVG()
                {
                    Drawing = FindResource("UriRumble") as Drawing,
                    Margin = new Thickness(0, 0, 2, 0),
                    IsColorShift = true
                };
                imgToggle.SetValue(AutomationProperties.AutomationIdProperty, "Rumble");
                IsInheritedBinding(xbBinding, ref imgToggle, FindResource("OverlayForeground") as Brush);
                WrapPanel.Children.Add(imgToggle);
            }
        }
        /// <summary>
        /// In icon mode, the binding's mapping check for ControllerType decides whether anything is
        /// drawn; in label mode, its description check decides. Because &amp;&amp; binds tighter
        /// than ||, exactly one of the two tests applies.
        /// </summary>
        private void CreateGamepadBindingAnnotation(XBBinding xbBinding, ref WrapPanel WrapPanel)
        {
            if (!IsLabelMode && xbBinding.IsAnnotationShouldBeShownForMapping(ControllerType) || IsLabelMode && xbBinding.IsAnnotationShouldBeShownForDescription)
            { // layer annotation
                // Activator types are visited in enum declaration order, which fixes the
                // left-to-right order of their groups. Types whose lookup returns null are
                // skipped.
                foreach (ActivatorType activatorType in Enum.GetValues(typeof(ActivatorType)))
                {
                    var activatorXbBinding = xbBinding.ActivatorXBBindingDictionary.TryGetValue(activatorType);
                    if (activatorXbBinding != null)
                    {
                        if (!IsLabelMode)
                        {
                            // The activator badge appears only when this activator has content and
                            // some non-single activator in the same dictionary has a mapping. A
                            // binding that uses the single activator alone therefore shows no
                            // badge.
                            if (activatorXbBinding.IsNotEmpty && activatorXbBinding.HostDictionary.IsAnyNonSingleActivatorHasMapping)
                            {// activator layer annotation border
                                var borderActivatorLayer = new Border()
                                {
                                    Margin = new Thickness(0, 0, 2, 0),
                                    Style = FindResource("ActivatorAnnotionBorderStyle") as Style
                                };
                                // The border carries the inherited grey or Foreground as its fill,
                                // while the icon inside always uses SingleActivatorBrush.
                                IsInheritedBinding(xbBinding, ref borderActivatorLayer);
                                var img = new RecolorableSVG()
                                {
                                    Stretch = Stretch.None,
                                    Drawing = XBUtilsUI.GetDrawingForActivatorType(activatorType),
                                    ColorShiftBrush = FindResource("SingleActivatorBrush") as Brush,
                                    IsColorShift = true
                                };
                                borderActivatorLayer.Child = img;
                                img.SetValue(AutomationProperties.AutomationIdProperty, activatorType.ToString());
                                WrapPanel.Children.Add(borderActivatorLayer);
                            }
                            // If Foreground is not a SolidColorBrush, the cast gives null, and
                            // non-inherited items then receive a null colour.
                            CreateActivatorXBBinding(xbBinding, activatorXbBinding, ref WrapPanel, false, (Foreground as SolidColorBrush));
                            // A JumpToShift of -1 means no jump. Shift 0 uses CreamBrush; any
                            // other shift n uses "Shift{n}Brush" and the "Shift{n}White" drawing.
                            // For example, 2 gives Shift2Brush, Shift2White and the automation ID
                            // "ShiftLayer_2".
                            if (activatorXbBinding.JumpToShift != -1)
                            {// create shift annotation
                                var colorShiftBrush = FindResource(activatorXbBinding.JumpToShift == 0 ? "CreamBrush" : $"Shift{activatorXbBinding.JumpToShift}Brush") as SolidColorBrush;
                                // The shift-type and shift-number icons are drawn only for
                                // non-inherited bindings. The shift target itself is still drawn
                                // below and greyed by IsInheritedBinding.
                                if (activatorXbBinding.JumpToShift != -1 && !xbBinding.IsInheritedBinding)
                                {
                                    var currentShiftType = activatorXbBinding.GetCurrentShiftType();
                                    // Hold is the default shift type and gets no icon. Toggle uses
                                    // the "Toggle" drawing, and any other type uses "Hold". The
                                    // automation ID is the type's name.
                                    if (currentShiftType != ActivatorShiftType.Hold) // add src shift type annotation
                                    {
                                        var imgToggle = new RecolorableSVG()
                                        {
                                            Drawing = Application.Current.TryFindResource(currentShiftType == ActivatorShiftType.Toggle ? "Toggle" : "Hold") as Drawing,
                                            Margin = new Thickness(0, 0, 2f, 0),
                                            ColorShiftBrush = colorShiftBrush,
                                            IsColorShift = true
                                        };
                                        imgToggle.SetValue(AutomationProperties.AutomationIdProperty, currentShiftType.ToString());
                                        WrapPanel.Children.Add(imgToggle);
                                    }
                                    var imgShift = new RecolorableSVG() // jump to shift type
                                    {
                                        Drawing = Application.Current.TryFindResource($"Shift{activatorXbBinding.JumpToShift}White") as Drawing,
                                        Margin = new Thickness(0, 0, 2, 0),
                                        ColorShiftBrush = colorShiftBrush,
                                        IsColorShift = true
                                    };
                                    imgShift.SetValue(AutomationProperties.AutomationIdProperty, "ShiftLayer_" + activatorXbBinding.JumpToShift);
                                    WrapPanel.Children.Add(imgShift);
                                }

                                var shiftActivatorXBBinding = activatorXbBinding.ShiftActivatorXBBinding; // find binding to shift type
                                // The binding that the jump leads to is drawn in the shift colour,
                                // so its modes, key and macro steps appear tinted after the shift
                                // icons.
                                CreateActivatorXBBinding(xbBinding, shiftActivatorXBBinding, ref WrapPanel, true, colorShiftBrush);
                            }
                        }
                        else if (xbBinding.HasDescription) // text only mode
                        {
                            // In label mode, the badge also needs a non-empty description, so an
                            // activator with no text gets neither a badge nor a label.
                            if (activatorXbBinding.HostDictionary.IsAnyNonSingleActivatorHasMapping && !string.IsNullOrEmpty(activatorXbBinding.Description))
                            { // activator annotation border
                                var borderActivatorLayer = new Border()
                                {
                                    Margin = new Thickness(0, 0, 2, 0),
                                    Style = FindResource("ActivatorAnnotionBorderStyle") as Style
                                };
                                IsInheritedBinding(xbBinding, ref borderActivatorLayer);
                                var img = new RecolorableSVG()
                                {
                                    Stretch = Stretch.None,
                                    Drawing = XBUtilsUI.GetDrawingForActivatorType(activatorType),
                                    ColorShiftBrush = FindResource("SingleActivatorBrush") as Brush,
                                    IsColorShift = true
                                };
                                img.SetValue(AutomationProperties.AutomationIdProperty, activatorType.ToString());
                                borderActivatorLayer.Child = img;
                                WrapPanel.Children.Add(borderActivatorLayer);
                            }
                            // The description text doubles as the automation ID. A null
                            // description adds nothing, while an empty string still adds an empty
                            // text block.
                            if (activatorXbBinding.Description != null) // activator annotation content
                            {
                                var imgToggle = new TextBlock()
                                {
                                    Text = activatorXbBinding.Description,
                                    MinHeight = 18,
                                    Margin = new Thickness(0, 0, 4, 0),
                                    VerticalAlignment = VerticalAlignment.Center,
                                    Style = FindResource("DTTextBlockStyle") as Style
                                };
                                imgToggle.SetValue(AutomationProperties.AutomationIdProperty, activatorXbBinding.Description);
                                IsInheritedBinding(xbBinding, ref imgToggle);
                                WrapPanel.Children.Add(imgToggle);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Draws the icon of whatever the button is remapped to, followed by the adaptive-trigger
        /// icon, and only in icon mode. Unlike the other builders, it may run with a null binding:
        /// the trigger part does not depend on it.
        /// </summary>
        private void CreateRemapAnnotation(XBBinding xbBinding, ref WrapPanel WrapPanel)
        {
            if (!IsLabelMode)
            {
                if (xbBinding != null && XBBinding.GetIsRemapedOrUnmappedShouldBeShown(ControllerType))
                {
                    GamepadButton? gamepadButton = null;
                    KeyScanCodeV2 remapKeyScanCode = null;
                    // The four extraction calls fill gamepadButton and remapKeyScanCode through
                    // ref, starting from null. Whatever they leave set decides which branch below
                    // supplies the drawing.
                    XBUtils.ExtractGamepadButton(xbBinding.RemapedTo, ref gamepadButton);
                    XBUtils.ExtractGamepadButtonAndKeyScanCode(xbBinding.RemapedTo, ref gamepadButton, ref remapKeyScanCode);
                    XBUtils.ExtractGamepadButton(ControllerType, ref gamepadButton);
                    XBUtils.ExtractGamepadButtonAndKeyScanCode(ControllerType, ref gamepadButton, ref remapKeyScanCode);

                    var img = new RecolorableSVG()
                    {
                        Margin = new Thickness(0, 0, 4, 0),
                        IsColorShift = true
                    };
                    // Both branches share one image. The key-scan-code branch runs second, so its
                    // drawing and ID win when both values are set.
                    if (gamepadButton.HasValue)
                    {
                        img.Drawing = XBUtilsUI.GetAnnotationDrawingForGamepadButton(gamepadButton.Value, ControllerType, false);
                        IsInheritedBinding(xbBinding, ref img, FindResource("OverlayForeground") as Brush);
                        img.SetValue(AutomationProperties.AutomationIdProperty, gamepadButton.ToString());
                        // Help text is prefixed rather than replaced, so an inherited remap reads
                        // "IsNative_IsInheritedBinding" and a normal remap reads "IsNative".
                        string helpText = img.GetValue(AutomationProperties.HelpTextProperty) as string;
                        img.SetValue(AutomationProperties.HelpTextProperty, string.IsNullOrEmpty(helpText) ? "IsNative" : "IsNative" + "_" + helpText);
                    }
                    if (remapKeyScanCode != null)
                    {
                        img.Drawing = XBUtilsUI.GetAnnotationDrawingForBaseRewasdMapping(remapKeyScanCode, true);
                        IsInheritedBinding(xbBinding, ref img, FindResource("OverlayForeground") as Brush);
                        img.SetValue(AutomationProperties.AutomationIdProperty, remapKeyScanCode.Description);
                        string helpText = img.GetValue(AutomationProperties.HelpTextProperty) as string;
                        img.SetValue(AutomationProperties.HelpTextProperty, string.IsNullOrEmpty(helpText) || helpText == "IsNative" ? "IsNative" : "IsNative" + "_" + helpText);
                    }
                    // The image is added even if neither value was extracted, in which case it has
                    // no drawing.
                    WrapPanel.Children.Add(img);
                }
                // NONE and NO_RESISTANCE draw nothing. TOGGLE_OFF draws a greyed icon, and every
                // other preset uses Foreground. The preset's name becomes the automation ID.
                if (TriggerPreset != AdaptiveTriggerPreset.NONE && TriggerPreset != AdaptiveTriggerPreset.NO_RESISTANCE)
                {
                    var imgToggle = new RecolorableSVG()
                    {
                        Drawing = FindResource("AdaptiveTriggersMapping") as Drawing,
                        Margin = new Thickness(0, 0, 2, 0),
                        ColorShiftBrush = TriggerPreset != AdaptiveTriggerPreset.TOGGLE_OFF ? Foreground : TryFindResource("DisabledControlForegroundColor") as Brush,
                        IsColorShift = true
                    };
                    imgToggle.SetValue(AutomationProperties.AutomationIdProperty, TriggerPreset.ToString());
                    WrapPanel.Children.Add(imgToggle);
                }
            }
        }
        /// <summary>
        /// Returns without touching Content only when there is neither a binding nor a trigger
        /// preset. Otherwise it builds a fresh panel, so repeated calls replace the row rather than
        /// append to it.
        /// </summary>
        private void CreateBindingView()
        {
            if (XBBinding == null && TriggerPreset == AdaptiveTriggerPreset.NONE)
                return;
            WrapPanel MainWrapPanel = new WrapPanel();
            if (XBBinding != null)
            {
                var xbBinding = XBBinding;
                // The builders append to the panel in call order, so whatever these calls add
                // appears before the remap and trigger icons.
                CreateGamepadFakeGlobalVirtualAnnotation(xbBinding, ref MainWrapPanel);
                CreateGamepadBindingAnnotation(xbBinding, ref MainWrapPanel);
            }
            CreateRemapAnnotation(XBBinding, ref MainWrapPanel);
            Content = MainWrapPanel;
        }
        /// <summary>
        /// The row is built from the Loaded handler rather than the constructor, so the bound
        /// property values and the theme resources looked up by FindResource are available. The
        /// handler runs each time the control is loaded again, and each run rebuilds the row.
        /// </summary>
        public XBBindingView()
        {
            InitializeComponent();
            Loaded += (object o, RoutedEventArgs e) =>
            {
                CreateBindingView();
            };
        }
    }
}
