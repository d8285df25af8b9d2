/*
 * A WPF user control that holds a controller type, a brush, a shift modificator model and a
 * drawing as dependency properties, so callers and its markup can set them by binding, style or
 * code. Each property wrapper only reads or writes the WPF property system, and the constructor
 * loads the control's markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using XBEliteWPF.Infrastructure.KeyBindingsModel;

namespace reWASDEngine.Services.OverlayAPI
{
    /// <summary>
    /// Interaction logic for ShiftModificatorView.xaml
    /// </summary>
    public partial class ShiftModificatorView : UserControl
    {

        /// <summary>
        /// Until a value is set, the controller type reads as ControllerTypeEnum.Unknown.
        /// </summary>
        public static readonly DependencyProperty ControllerTypeProperty = DependencyProperty.Register("ControllerType", typeof(ControllerTypeEnum), typeof(ShiftModificatorView), new PropertyMetadata(ControllerTypeEnum.Unknown));

        public static readonly DependencyProperty ShiftBrushProperty = DependencyProperty.Register("ShiftBrush", typeof(Brush), typeof(ShiftModificatorView), new PropertyMetadata(null));

        /// <summary>
        /// The type is written with its full namespace because the property named ShiftModificator,
        /// declared below, would otherwise hide the type name inside this class.
        /// </summary>
        public static readonly DependencyProperty ShiftModificatorProperty = DependencyProperty.Register("ShiftModificator", typeof(XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificator), typeof(ShiftModificatorView), new PropertyMetadata(null));

        /// <summary>
        /// The default is null, so the getter returns null until a drawing is assigned.
        /// </summary>
        public static readonly DependencyProperty ShiftDrawingProperty = DependencyProperty.Register("ShiftDrawing", typeof(Drawing), typeof(ShiftModificatorView), new PropertyMetadata(null));

        public ControllerTypeEnum ControllerType
        {
            get => (ControllerTypeEnum)this.GetValue(ControllerTypeProperty);
            set => this.SetValue(ControllerTypeProperty, value);
        }

        public Brush ShiftBrush
        {
            get => (Brush)this.GetValue(ShiftBrushProperty);
            set => this.SetValue(ShiftBrushProperty, value);
        }

        public XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificator ShiftModificator
        {
            get => (XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificator)this.GetValue(ShiftModificatorProperty);
            set => this.SetValue(ShiftModificatorProperty, value);
        }

        public Drawing ShiftDrawing
        {
            get => (Drawing)this.GetValue(ShiftDrawingProperty);
            set => this.SetValue(ShiftDrawingProperty, value);
        }

        public ShiftModificatorView()
        {
            // This has to run first so the elements declared in the markup exist before anything
            // uses them.
            InitializeComponent();
        }

    }
}
