/*
 * An image that shows a vector Drawing (the icons converted from SVG). With IsColorShift on and a
 * ColorShiftBrush set, it shows a copy of the drawing in which every fill, outline and glyph brush
 * is that brush, so one icon can follow the state colours of the view; otherwise the drawing is
 * shown as it is. The shown image is rebuilt whenever one of the three properties changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JalraLia.NET.Common.View.RecolorableImages
{
    public class RecolorableSVG : Image
    {
        public static readonly DependencyProperty DrawingProperty = DependencyProperty.Register(
            nameof(Drawing), typeof(Drawing), typeof(RecolorableSVG), new PropertyMetadata(null, OnImagePropertyChanged));

        public static readonly DependencyProperty IsColorShiftProperty = DependencyProperty.Register(
            nameof(IsColorShift), typeof(bool), typeof(RecolorableSVG), new PropertyMetadata(false, OnImagePropertyChanged));

        public static readonly DependencyProperty ColorShiftBrushProperty = DependencyProperty.Register(
            nameof(ColorShiftBrush), typeof(Brush), typeof(RecolorableSVG), new PropertyMetadata(null, OnImagePropertyChanged));

        public Drawing Drawing
        {
            get => (Drawing)GetValue(DrawingProperty);
            set => SetValue(DrawingProperty, value);
        }

        public bool IsColorShift
        {
            get => (bool)GetValue(IsColorShiftProperty);
            set => SetValue(IsColorShiftProperty, value);
        }

        public Brush ColorShiftBrush
        {
            get => (Brush)GetValue(ColorShiftBrushProperty);
            set => SetValue(ColorShiftBrushProperty, value);
        }

        private static void OnImagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var svg = (RecolorableSVG)d;
            var drawing = svg.Drawing;
            if (drawing == null)
            {
                svg.Source = null;
                return;
            }
            if (svg.IsColorShift && svg.ColorShiftBrush != null)
            {
                drawing = drawing.Clone();
                Recolor(drawing, svg.ColorShiftBrush);
            }
            svg.Source = new DrawingImage(drawing);
        }

        private static void Recolor(Drawing drawing, Brush brush)
        {
            switch (drawing)
            {
                case DrawingGroup group:
                    foreach (var child in group.Children)
                    {
                        Recolor(child, brush);
                    }
                    break;
                case GeometryDrawing geometryDrawing:
                    if (geometryDrawing.Brush != null)
                    {
                        geometryDrawing.Brush = brush;
                    }
                    if (geometryDrawing.Pen?.Brush != null)
                    {
                        geometryDrawing.Pen.Brush = brush;
                    }
                    break;
                case GlyphRunDrawing glyphRunDrawing:
                    glyphRunDrawing.ForegroundBrush = brush;
                    break;
            }
        }
    }
}
