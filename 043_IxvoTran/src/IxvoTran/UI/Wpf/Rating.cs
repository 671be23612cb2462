using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// An interactive WPF control for rating items, which looks easily stylized and customized.
    /// </summary>
    public partial class Rating : Control
    {
        /// <summary>
        /// Gets and sets the shape collection used for drawing the default state of the rating.
        /// </summary>
        public RatingBrushCollection ShapeDefaultBackground
        {
            // Each collection holds one brush per shape; the constructor fills five entries, one
            // for each star.
            get { return (RatingBrushCollection)GetValue(ShapeDefaultBackgroundProperty); }
            set { SetValue(ShapeDefaultBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets and sets the shape collection used for drawing the mouse over state of the rating.
        /// </summary>
        public RatingBrushCollection ShapeOverBackground
        {
            // Setting this property runs the PointedValue change handler, which re-clamps
            // PointedValue and redraws.
            get { return (RatingBrushCollection)GetValue(ShapeOverBackgroundProperty); }
            set { SetValue(ShapeOverBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets and sets the brush for drawing the value shapes of the rating.
        /// </summary>
        public Brush ShapeValueBackground
        {
            get { return (Brush)GetValue(ShapeValueBackgroundProperty); }
            set { SetValue(ShapeValueBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets and sets the brush for drawing the empty shapes of the rating.
        /// </summary>
        public Brush ShapeEmptyBackground
        {
            get { return (Brush)GetValue(ShapeEmptyBackgroundProperty); }
            set { SetValue(ShapeEmptyBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets and sets the border brush of the shapes of the rating.
        /// </summary>
        public RatingBrushCollection ShapeBorderBrush
        {
            // Like the background collections, this holds one brush per shape, and a new
            // collection triggers a redraw through the PointedValue handler.
            get { return (RatingBrushCollection)GetValue(ShapeBorderBrushProperty); }
            set { SetValue(ShapeBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets and sets the border brush of the empty shapes of the rating.
        /// </summary>
        public Brush ShapeEmptyBorderBrush
        {
            get { return (Brush)GetValue(ShapeEmptyBorderBrushProperty); }
            set { SetValue(ShapeEmptyBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets and sets the border brush of the value shapes of the rating.
        /// </summary>
        public Brush ShapeValueBorderBrush
        {
            get { return (Brush)GetValue(ShapeValueBorderBrushProperty); }
            set { SetValue(ShapeValueBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets and sets the border thickness of the shapes of the rating.
        /// </summary>
        public double ShapeBorderThickness
        {
            get { return (double)GetValue(ShapeBorderThicknessProperty); }
            set { SetValue(ShapeBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets and sets the border thickness of the empty shapes of the rating.
        /// </summary>
        public double ShapeEmptyBorderThickness
        {
            get { return (double)GetValue(ShapeEmptyBorderThicknessProperty); }
            set { SetValue(ShapeEmptyBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets and sets the border thickness of the value shapes of the rating.
        /// </summary>
        public double ShapeValueBorderThickness
        {
            get { return (double)GetValue(ShapeValueBorderThicknessProperty); }
            set { SetValue(ShapeValueBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets and sets the margin of the shapes of the rating.
        /// </summary>
        public Thickness ShapeMargin
        {
            get { return (Thickness)GetValue(ShapeMarginProperty); }
            set { SetValue(ShapeMarginProperty, value); }
        }

        /// <summary>
        /// Gets and sets the effect of the shapes of the rating.
        /// </summary>
        public Effect ShapeEffect
        {
            get { return (Effect)GetValue(ShapeEffectProperty); }
            set { SetValue(ShapeEffectProperty, value); }
        }

        /// <summary>
        /// Gets and sets the data for drawing the shapes of the rating.
        /// </summary>
        public string ShapeData
        {
            // Path markup in unit coordinates. Setting Shape overwrites it, so a custom path needs
            // Shape left alone afterwards.
            get { return (string)GetValue(ShapeDataProperty); }
            set { SetValue(ShapeDataProperty, value); }
        }

        /// <summary>
        /// Gets and sets shape of the rating.
        /// </summary>
        public RatingShape Shape
        {
            get { return (RatingShape)GetValue(ShapeProperty); }
            set { SetValue(ShapeProperty, value); }
        }

        /// <summary>
        /// Recomputes ShapeData for the chosen shape and redraws. The path data is in unit
        /// coordinates (0 to 1), so a single outline scales to any shape size through stretching.
        /// Any other RatingShape value leaves ShapeData unchanged, so a custom path set by the user
        /// survives.
        /// </summary>
        private static void OnShapePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var rating = (d as Rating);
            // The cast above gives null for a non-Rating sender, but this callback is registered
            // only on Rating, so d is always a Rating here.
            if (rating.Shape == RatingShape.Star)
            {
                // Five-pointed star outline; the first and last points coincide so the figure
                // closes on itself before Z.
                rating.ShapeData = "F1 M 0.5,0.0387573L 0.643333,0.352329L 0.981308,0.395492L 0.730994,0.629732L 0.793405,0.965261L 0.5,0.793969L 0.206595,0.965261L 0.269006,0.629732L 0.0186916,0.395492L 0.356667,0.352329L 0.5,0.0387573 Z ";
            }
            else if (rating.Shape == RatingShape.Rectangle)
            {
                // Unit square traced clockwise from the top-left corner.
                rating.ShapeData = "F1 M 0.0,0.0L 1.0,0.0L 1.0,1.0L 0.0,1.0L 0.0,0.0 Z ";
            }
            // Redraw rebuilds the clip geometries from the current bounds; ShapeData is applied by
            // the template, not here.
            rating.Redraw();
        }

        /// <summary>
        /// Gets and sets the shape stretch of the rating.
        /// </summary>
        public RatingStretch ShapeStretch
        {
            get { return (RatingStretch)GetValue(ShapeStretchProperty); }
            set { SetValue(ShapeStretchProperty, value); }
        }

        /// <summary>
        /// Gets and sets the rating mode of the control. This value defines whether the user can rate with full, half or exact amount.
        /// </summary>
        public RatingMode RatingMode
        {
            get { return (RatingMode)GetValue(RatingModeProperty); }
            set { SetValue(RatingModeProperty, value); }
        }

        /// <summary>
        /// Re-rounds both values when the mode changes, so switching from Exact to Full turns 2.3
        /// into 3.0 right away instead of waiting for the next click. Each value is clamped to 0..5
        /// before rounding, because RoundValue does no range check of its own.
        /// </summary>
        private static void OnRatingModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Rating).Value = (d as Rating).RoundValue(Math.Min(Math.Max((d as Rating).Value, 0), 5));
            (d as Rating).PointedValue = (d as Rating).RoundValue(Math.Min(Math.Max((d as Rating).PointedValue, 0), 5));
        }

        /// <summary>
        /// Gets and sets the orientation of the rating.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// A different orientation swaps which axis the value fills along, so the clip geometries
        /// have to be rebuilt.
        /// </summary>
        private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Rating).Redraw();
        }

        /// <summary>
        /// Gets and sets whether the tooltip for exact value is visible when hovering the mouse over the rating items.
        /// </summary>
        public bool IsToolTipVisible
        {
            get { return (bool)GetValue(IsToolTipVisibleProperty); }
            set { SetValue(IsToolTipVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets tooltip content format for exact value.
        /// </summary>
        public string ToolTipFormat
        {
            // A numeric format string passed to double.ToString for the hovered value; the default
            // "0.00" shows 2.5 as "2.50".
            get { return (string)GetValue(ToolTipFormatProperty); }
            set { SetValue(ToolTipFormatProperty, value); }
        }

        /// <summary>
        /// Gets and sets the text of the header of the control.
        /// </summary>
        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height of the header area of the control.
        /// </summary>
        public double HeaderHeight
        {
            // The shape area starts below this height, and pointer hit testing subtracts it as
            // well, so it must match the header row in the template.
            get { return (double)GetValue(HeaderHeightProperty); }
            set { SetValue(HeaderHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the effect that is used for drawing the header area of the control.
        /// </summary>
        public Effect HeaderEffect
        {
            get { return (Effect)GetValue(HeaderEffectProperty); }
            set { SetValue(HeaderEffectProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush that is used for drawing the header text of the control.
        /// </summary>
        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush that is used for drawing the header area of the control.
        /// </summary>
        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets and sets the visibility of the content text area of the control.
        /// </summary>
        public Visibility ContentTextVisibility
        {
            // When collapsed, the text height is no longer added to the rating size under uniform
            // stretch.
            get { return (Visibility)GetValue(ContentTextVisibilityProperty); }
            set { SetValue(ContentTextVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush that is used for drawing the text of the content area of the control.
        /// </summary>
        public Brush ContentForeground
        {
            get { return (Brush)GetValue(ContentForegroundProperty); }
            set { SetValue(ContentForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush that is used for drawing the content area of the control.
        /// </summary>
        public Brush ContentBackground
        {
            get { return (Brush)GetValue(ContentBackgroundProperty); }
            set { SetValue(ContentBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size of the content of the control.
        /// </summary>
        public double ContentFontSize
        {
            get { return (double)GetValue(ContentFontSizeProperty); }
            set { SetValue(ContentFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font weight of the content of the control.
        /// </summary>
        public FontWeight ContentFontWeight
        {
            get { return (FontWeight)GetValue(ContentFontWeightProperty); }
            set { SetValue(ContentFontWeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the clipping geometry for drawing the empty shape area.
        /// </summary>
        public Geometry EmptyGeometry
        {
            // The four clip geometries are recomputed by Redraw and are not meant to be set by
            // callers.
            get { return (Geometry)GetValue(EmptyGeometryProperty); }
            set { SetValue(EmptyGeometryProperty, value); }
        }

        /// <summary>
        /// Gets or sets the clipping geometry for drawing the default shape area.
        /// </summary>
        public Geometry DefaultGeometry
        {
            get { return (Geometry)GetValue(DefaultGeometryProperty); }
            set { SetValue(DefaultGeometryProperty, value); }
        }

        /// <summary>
        /// Gets or sets the clipping geometry for drawing the value shape area.
        /// </summary>
        public Geometry ValueGeometry
        {
            get { return (Geometry)GetValue(ValueGeometryProperty); }
            set { SetValue(ValueGeometryProperty, value); }
        }

        /// <summary>
        /// Gets or sets the clipping geometry for drawing the mouse over shape area.
        /// </summary>
        public Geometry OverGeometry
        {
            get { return (Geometry)GetValue(OverGeometryProperty); }
            set { SetValue(OverGeometryProperty, value); }
        }
    }
}
