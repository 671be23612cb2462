/*
 * Holds the interactive side of the Rating control: its dependency properties, default brushes,
 * mouse handling and the clip geometry it recomputes after each change. Mouse handlers are
 * attached once a template is applied. They turn pointer positions inside the shape strip into
 * values on a 0–5 scale: moving sets PointedValue and the hover state, while a press followed by a
 * release commits Value. The Value and PointedValue callbacks clamp and round through RoundValue,
 * then call Redraw, which turns both values into four rectangles published as EmptyGeometry,
 * DefaultGeometry, ValueGeometry and OverGeometry. The private UpdateType state chooses whether
 * the filled part goes to DefaultGeometry or OverGeometry, and it shows or hides a tooltip built
 * in OnApplyTemplate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Xml.Serialization;

namespace IxvoTran.UI.Wpf
{
    public partial class Rating
    {
        /// <summary>
        /// Identifies the ShapeDefaultBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeDefaultBackgroundProperty =
            DependencyProperty.Register(
            "ShapeDefaultBackground",
            typeof(RatingBrushCollection),
            typeof(Rating),
            new PropertyMetadata(null, OnPointedValuePropertyChanged));
        /// <summary>
        /// Identifies the ShapeOverBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeOverBackgroundProperty =
            DependencyProperty.Register(
            "ShapeOverBackground",
            typeof(RatingBrushCollection),
            typeof(Rating),
            new PropertyMetadata(null, OnPointedValuePropertyChanged));

        /// <summary>
        /// Identifies the ShapeValueBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeValueBackgroundProperty =
            DependencyProperty.Register(
            "ShapeValueBackground",
            typeof(Brush),
            typeof(Rating),
            new PropertyMetadata(null));
        /// <summary>
        /// Identifies the ShapeEmptyBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeEmptyBackgroundProperty =
            DependencyProperty.Register(
            "ShapeEmptyBackground",
            typeof(Brush),
            typeof(Rating),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the ShapeBorderBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeBorderBrushProperty =
            DependencyProperty.Register(
            "ShapeBorderBrush",
            typeof(RatingBrushCollection),
            typeof(Rating),
            new PropertyMetadata(null, OnPointedValuePropertyChanged));
        /// <summary>
        /// Identifies the ShapeEmptyBorderBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeEmptyBorderBrushProperty =
            DependencyProperty.Register(
            "ShapeEmptyBorderBrush",
            typeof(Brush),
            typeof(Rating),
            new PropertyMetadata(null));
        /// <summary>
        /// Identifies the ShapeValueBorderBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeValueBorderBrushProperty =
            DependencyProperty.Register(
            "ShapeValueBorderBrush",
            typeof(Brush),
            typeof(Rating),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the ShapeBorderThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeBorderThicknessProperty =
            DependencyProperty.Register(
            "ShapeBorderThickness",
            typeof(double),
            typeof(Rating),
            new PropertyMetadata(1.0));
        /// <summary>
        /// Identifies the ShapeEmptyBorderThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeEmptyBorderThicknessProperty =
            DependencyProperty.Register(
            "ShapeEmptyBorderThickness",
            typeof(double),
            typeof(Rating),
            new PropertyMetadata(0.0));

        /// <summary>
        /// Identifies the ShapeValueBorderThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeValueBorderThicknessProperty =
            DependencyProperty.Register(
            "ShapeValueBorderThickness",
            typeof(double),
            typeof(Rating),
            new PropertyMetadata(0.0));

        /// <summary>
        /// Identifies the ShapeMargin dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeMarginProperty =
            DependencyProperty.Register(
            "ShapeMargin",
            typeof(Thickness),
            typeof(Rating),
            new PropertyMetadata(new Thickness(2)));

        /// <summary>
        /// Identifies the ShapeEffect dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeEffectProperty =
            DependencyProperty.Register(
            "ShapeEffect",
            typeof(Effect),
            typeof(Rating),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the ShapeData dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeDataProperty =
            DependencyProperty.Register(
            "ShapeData",
            typeof(string),
            typeof(Rating),
            new PropertyMetadata(""));

        /// <summary>
        /// Identifies the Shape dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeProperty =
            DependencyProperty.Register(
            "Shape",
            typeof(RatingShape),
            typeof(Rating),
            new PropertyMetadata(RatingShape.Star, new PropertyChangedCallback(OnShapePropertyChanged)));

        /// <summary>
        /// Identifies the ShapeStretch dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeStretchProperty =
            DependencyProperty.Register(
            "ShapeStretch",
            typeof(RatingStretch),
            typeof(Rating),
            new PropertyMetadata(RatingStretch.Uniform));

        /// <summary>
        /// Identifies the RatingMode dependency property.
        /// </summary>
        public static readonly DependencyProperty RatingModeProperty =
            DependencyProperty.Register(
            "RatingMode",
            typeof(RatingMode),
            typeof(Rating),
            new PropertyMetadata(RatingMode.Exact, new PropertyChangedCallback(OnRatingModePropertyChanged)));

        /// <summary>
        /// Identifies the Orientation dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(
            "Orientation",
            typeof(Orientation),
            typeof(Rating),
            new PropertyMetadata(Orientation.Horizontal, new PropertyChangedCallback(OnOrientationPropertyChanged)));

        /// <summary>
        /// Identifies the IsToolTipVisible dependency property.
        /// </summary>
        public static readonly DependencyProperty IsToolTipVisibleProperty =
            DependencyProperty.Register(
            "IsToolTipVisible",
            typeof(bool),
            typeof(Rating),
            new PropertyMetadata(true));

        /// <summary>
        /// Identifies the ToolTipFormat dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolTipFormatProperty =
            DependencyProperty.Register(
            "ToolTipFormat",
            typeof(string),
            typeof(Rating),
            new PropertyMetadata("0.00"));

        /// <summary>
        /// Identifies the HeaderText dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTextProperty =
            DependencyProperty.Register(
            "HeaderText",
            typeof(string),
            typeof(Rating),
            new PropertyMetadata(""));

        /// <summary>
        /// Identifies the HeaderHeight dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderHeightProperty =
            DependencyProperty.Register(
            "HeaderHeight",
            typeof(double),
            typeof(Rating),
            new PropertyMetadata(28.0));

        /// <summary>
        /// Identifies the HeaderEffect dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderEffectProperty =
            DependencyProperty.Register(
            "HeaderEffect",
            typeof(Effect),
            typeof(Rating),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the HeaderForeground dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyProperty.Register(
            "HeaderForeground",
            typeof(Brush),
            typeof(Rating),
            new PropertyMetadata(new SolidColorBrush(Colors.White)));

        /// <summary>
        /// Identifies the HeaderBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register(
            "HeaderBackground",
            typeof(Brush),
            typeof(Rating),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the ContentTextVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentTextVisibilityProperty =
            DependencyProperty.Register(
            "ContentTextVisibility",
            typeof(Visibility),
            typeof(Rating),
            new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the ContentForeground dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentForegroundProperty =
            DependencyProperty.Register(
            "ContentForeground",
            typeof(Brush),
            typeof(Rating),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the ContentBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentBackgroundProperty =
            DependencyProperty.Register(
            "ContentBackground",
            typeof(Brush),
            typeof(Rating),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the ContentFontSize dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentFontSizeProperty =
            DependencyProperty.Register(
            "ContentFontSize",
            typeof(double),
            typeof(Rating),
            new PropertyMetadata(11.0));

        /// <summary>
        /// Identifies the ContentFontWeight dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentFontWeightProperty =
            DependencyProperty.Register(
            "ContentFontWeight",
            typeof(FontWeight),
            typeof(Rating),
            new PropertyMetadata(FontWeights.Normal));

        /// <summary>
        /// Identifies the EmptyGeometry dependency property.
        /// </summary>
        public static readonly DependencyProperty EmptyGeometryProperty =
            DependencyProperty.Register(
            "EmptyGeometry",
            typeof(Geometry),
            typeof(Rating),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the DefaultGeometry dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultGeometryProperty =
            DependencyProperty.Register(
            "DefaultGeometry",
            typeof(Geometry),
            typeof(Rating),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the ValueGeometry dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueGeometryProperty =
            DependencyProperty.Register(
            "ValueGeometry",
            typeof(Geometry),
            typeof(Rating),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the OverGeometry dependency property.
        /// </summary>
        public static readonly DependencyProperty OverGeometryProperty =
            DependencyProperty.Register(
            "OverGeometry",
            typeof(Geometry),
            typeof(Rating),
            new PropertyMetadata(null));

        static Rating()
        {
            // Points DefaultStyleKey at the Rating type so WPF applies the style keyed by Rating
            // from the theme resources instead of the plain Control style; that template must
            // supply the rootPanel grid OnApplyTemplate looks up.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Rating), new FrameworkPropertyMetadata(typeof(Rating)));
        }

        /// <summary>
        /// Initializes a new instance of the Rating control.
        /// </summary>
        public Rating()
        {
            // Snaps rendering to device pixels so the straight edges of the clip rectangles stay
            // sharp.
            this.SnapsToDevicePixels = true;
            // The three brush collections have null defaults in their metadata, so each instance
            // creates its own here; assigning them raises OnPointedValuePropertyChanged, which
            // calls Redraw while ActualWidth and ActualHeight are still 0, and
            // ShapeContainerBounds then yields zero-size bounds.
            this.ShapeDefaultBackground = new RatingBrushCollection();
            this.ShapeOverBackground = new RatingBrushCollection();
            this.ShapeBorderBrush = new RatingBrushCollection();
            // Adds one brush per shape to each collection, five in all, matching the five slots
            // the layout math assumes (RatingSize divides by 5 and values run from 0 to 5).
            for (int i = 0; i < 5; i++) // up to five shapes need to be customized
            {
                // Default fill: a four-stop gradient at offsets 0, 0.4, 0.6 and 1.
                GradientStopCollection gradientStops = new GradientStopCollection();
                GradientStop gradientStop = new GradientStop();
                gradientStop.Offset = 0.0;
                gradientStop.Color = Color.FromArgb(255, 143, 196, 132);
                gradientStops.Add(gradientStop);
                gradientStop = new GradientStop();
                gradientStop.Offset = 0.4;
                gradientStop.Color = Color.FromArgb(255, 84, 181, 100); ;
                gradientStops.Add(gradientStop);
                gradientStop = new GradientStop();
                gradientStop.Offset = 0.6;
                gradientStop.Color = Color.FromArgb(255, 14, 116, 0);
                gradientStops.Add(gradientStop);
                gradientStop = new GradientStop();
                gradientStop.Offset = 1.0;
                gradientStop.Color = Color.FromArgb(255, 57, 213, 18);
                gradientStops.Add(gradientStop);

                LinearGradientBrush linearGradientBrush = new LinearGradientBrush();
                linearGradientBrush.GradientStops = gradientStops;
                // Relative start and end points at the top centre and bottom centre make the
                // gradient run vertically across each shape's bounding box.
                linearGradientBrush.StartPoint = new Point(0.5, 0.0);
                linearGradientBrush.EndPoint = new Point(0.5, 1.0);

                ShapeDefaultBackground.Add(linearGradientBrush);

                // Hover fill for ShapeOverBackground: the same four offsets, with each channel of
                // the first three stops 25 higher than in the default brush.
                gradientStops = new GradientStopCollection();
                gradientStop = new GradientStop();
                gradientStop.Offset = 0.0;
                gradientStop.Color = Color.FromArgb(255, 168, 221, 157);
                gradientStops.Add(gradientStop);
                gradientStop = new GradientStop();
                gradientStop.Offset = 0.4;
                gradientStop.Color = Color.FromArgb(255, 109, 206, 125); ;
                gradientStops.Add(gradientStop);
                gradientStop = new GradientStop();
                gradientStop.Offset = 0.6;
                gradientStop.Color = Color.FromArgb(255, 39, 141, 25);
                gradientStops.Add(gradientStop);
                gradientStop = new GradientStop();
                gradientStop.Offset = 1.0;
                gradientStop.Color = Color.FromArgb(255, 82, 238, 103);
                gradientStops.Add(gradientStop);

                linearGradientBrush = new LinearGradientBrush();
                linearGradientBrush.GradientStops = gradientStops;
                linearGradientBrush.StartPoint = new Point(0.5, 0.0);
                linearGradientBrush.EndPoint = new Point(0.5, 1.0);

                ShapeOverBackground.Add(linearGradientBrush);

                // Border brush for each shape, with the same color as the 0.6 stop of the default
                // gradient.
                SolidColorBrush solidColorBrush = new SolidColorBrush(Color.FromArgb(255, 14, 116, 0));

                ShapeBorderBrush.Add(solidColorBrush);
            }
        }

        /// <summary>
        /// Builds the visual tree for the Rating when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Handlers are attached here because they, and the UpdateType setter they call, use
            // toolTipContainer, which exists only once this method has run.
            this.SizeChanged += OnRatingResized;
            this.MouseMove += OnMouseMoveBehavior;
            this.MouseLeftButtonDown += OnMouseDownBehavior;
            this.MouseLeftButtonUp += OnMouseUpBehavior;
            this.MouseLeave += OnMouseLeaveBehavior;

            // Text of the hover tooltip; OnMouseMoveBehavior writes the formatted PointedValue
            // into it.
            this.toolTip = new TextBlock()
            {
                TextAlignment = TextAlignment.Center,
                FontSize = 11.0,
                FontWeight = FontWeights.Normal,
                Padding = new Thickness(3.0),
            };

            // Tooltip frame: a dark one-pixel border around a white rounded inner border holding
            // the text. It starts collapsed and is aligned top-left, so its Margin alone places it
            // at the pointer; the UpdateType setter toggles its Visibility.
            this.toolTipContainer = new Border()
            {
                Child = new Border()
                {
                    Child = toolTip,
                    Background = new SolidColorBrush(Colors.White),
                    CornerRadius = new CornerRadius(3.0)
                },
                Visibility = Visibility.Collapsed,
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Left,
                Background = new SolidColorBrush(Color.FromArgb(255, 40, 40, 40)),
                BorderBrush = new SolidColorBrush(Color.FromArgb(255, 40, 40, 40)),
                BorderThickness = new Thickness(1.0)
            };
            // Spans five rows of the root grid so the tooltip is not confined to the first row
            // when placed over the shapes.
            Grid.SetRowSpan(this.toolTipContainer, 5);

            // The template must provide a Grid named rootPanel; if it is missing or of another
            // type, the cast yields null and the next line throws a NullReferenceException.
            rootPanel = GetTemplateChild("rootPanel") as Grid;
            rootPanel.Children.Add(this.toolTipContainer);
        }

        /// <summary>
        /// Leaving the control ends the hover state: the UpdateType setter redraws, copies Value
        /// back into PointedValue and hides the tooltip.
        /// </summary>
        private void OnMouseLeaveBehavior(object sender, MouseEventArgs e)
        {
            this.UpdateType = RatingUpdateKind.Value;
        }

        /// <summary>
        /// Commits a rating only when the press began inside the shape strip. Because the mouse is
        /// captured, the release point can lie outside the strip, giving a value below 0 or above 5
        /// that the Value callback clamps.
        /// </summary>
        private void OnMouseUpBehavior(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(this);

            if (this.isMouseDown)
            {
                double value = 0.0;
                if (this.Orientation == Orientation.Horizontal)
                {
                    // Percent of the strip width right of its left edge; e.g. RatingPoint.X 10,
                    // width 200 and p.X 130 give 60.
                    value = (p.X - this.RatingPoint.X) * 100.0 / this.RatingSize.Width;
                }
                else
                {
                    // Reduces to the distance from the bottom of the shape container up to the
                    // pointer, as a percent of the strip height, so vertical ratings fill from the
                    // bottom up; e.g. container top 30, height 100 and p.Y 80 give 130 - 80 = 50.
                    value = (this.ActualHeight - p.Y - (this.ActualHeight - (this.RatingPoint.Y + this.ShapeContainerBounds.Height))) * 100.0 / this.RatingSize.Height;
                }
                // Converts the percent to the 0–5 scale (60 becomes 3.0); the Value callback then
                // clamps, rounds by RatingMode, copies the result into PointedValue and redraws.
                this.Value = value * 5.0 / 100.0;

                this.isMouseDown = false;
                // Capture is released only after a commit, pairing with CaptureMouse in
                // OnMouseDownBehavior.
                this.ReleaseMouseCapture();
            }
        }
        /// <summary>
        /// Starts a rating only for presses inside the strip rectangle given by RatingPoint and
        /// RatingSize, edges included. Capturing the mouse routes the matching button release here
        /// even if it happens outside the control.
        /// </summary>
        private void OnMouseDownBehavior(object sender, MouseButtonEventArgs e)
        {
            var mousePosition = e.GetPosition(this);

            if (mousePosition.X >= this.RatingPoint.X && mousePosition.X <= this.RatingPoint.X + this.RatingSize.Width &&
                mousePosition.Y >= this.RatingPoint.Y && mousePosition.Y <= this.RatingPoint.Y + this.RatingSize.Height)
            {
                this.isMouseDown = true;
                this.CaptureMouse();
            }
        }

        /// <summary>
        /// Inside the strip, turns the pointer position into a hover value with the same formulas
        /// as OnMouseUpBehavior, moves the tooltip next to the pointer and enters the hover state;
        /// anywhere else it falls back to the value state.
        /// </summary>
        private void OnMouseMoveBehavior(object sender, MouseEventArgs e)
        {
            Point mousePosition = e.GetPosition(this);

            if (mousePosition.X >= this.RatingPoint.X && mousePosition.X <= this.RatingPoint.X + this.RatingSize.Width &&
                mousePosition.Y >= this.RatingPoint.Y && mousePosition.Y <= this.RatingPoint.Y + this.RatingSize.Height)
            {
                double value = 0.0;
                if (this.Orientation == Orientation.Horizontal)
                {
                    value = (mousePosition.X - this.RatingPoint.X) * 100.0 / this.RatingSize.Width;
                    // Horizontal strips place the tooltip half a strip height plus 4 below the
                    // pointer, shifted by the control's border; the negative right and bottom
                    // margins of the control's full size keep the room left for the tooltip from
                    // shrinking as the left and top margins grow.
                    this.toolTipContainer.Margin = new Thickness(
                        mousePosition.X - BorderThickness.Left,
                        mousePosition.Y + this.RatingSize.Height / 2 + 4 - BorderThickness.Top,
                        -this.ActualWidth,
                        -this.ActualHeight);
                }
                else
                {
                    value = (this.ActualHeight - mousePosition.Y - (this.ActualHeight - (this.RatingPoint.Y + this.ShapeContainerBounds.Height))) * 100.0 / this.RatingSize.Height;
                    // Vertical strips place the tooltip half a strip width plus 4 to the right of
                    // the pointer instead.
                    this.toolTipContainer.Margin = new Thickness(
                        mousePosition.X + this.RatingSize.Width / 2 + 4 - BorderThickness.Left,
                        mousePosition.Y - BorderThickness.Top,
                        -this.ActualWidth,
                        -this.ActualHeight);
                }
                // The PointedValue callback clamps and rounds before the next line reads the
                // property back, so the tooltip shows the rounded figure; in Half mode a pointer
                // at 2.3 shows 2.50 with the default 0.00 format.
                this.PointedValue = value * 5.0 / 100.0;
                this.toolTip.Text = PointedValue.ToString(this.ToolTipFormat);
                // Entering the hover state redraws only on a state change; the tooltip appears
                // only if IsToolTipVisible is true.
                this.UpdateType = RatingUpdateKind.Pointed;
            }
            else
            {
                this.UpdateType = RatingUpdateKind.Value;
            }
        }

        /// <summary>
        /// All geometry depends on ActualWidth and ActualHeight, so every size change recomputes
        /// it.
        /// </summary>
        private void OnRatingResized(object sender, SizeChangedEventArgs args)
        {
            Redraw();
        }

        /// <summary>
        /// Size of the strip the shapes occupy. With Uniform stretch the cross size is one fifth of
        /// the main size, the size of one of five square slots, plus ContentFontSize for the text
        /// line unless ContentTextVisibility is Collapsed; e.g. width 200 and font size 11 give 200
        /// by 51. Any other stretch uses the whole container.
        /// </summary>
        private Size RatingSize
        {
            get
            {
                double textHeight = this.ContentFontSize;
                if (this.ContentTextVisibility == Visibility.Collapsed)
                    textHeight = 0.0;

                if (this.ShapeStretch == RatingStretch.Uniform)
                {
                    if (this.Orientation == Orientation.Horizontal)
                        return new Size(this.ShapeContainerBounds.Width, this.ShapeContainerBounds.Width / 5 + textHeight);
                    else
                        return new Size(this.ShapeContainerBounds.Height / 5 + textHeight, this.ShapeContainerBounds.Height);
                }
                else
                {
                    return new Size(this.ShapeContainerBounds.Width, this.ShapeContainerBounds.Height);
                }
            }
        }
        /// <summary>
        /// Top-left corner of the strip, centred across the container's cross axis and starting at
        /// the container edge along the main axis; e.g. container top 30 and height 100 with a
        /// strip height of 51 give Y = 30 + 50 - 25.5 = 54.5.
        /// </summary>
        private Point RatingPoint
        {
            get
            {
                var innerBounds = ShapeContainerBounds;
                if (this.Orientation == Orientation.Horizontal)
                    return new Point(innerBounds.X, innerBounds.Y + innerBounds.Height / 2 - this.RatingSize.Height / 2);
                else
                    return new Point(innerBounds.X + innerBounds.Width / 2 - this.RatingSize.Width / 2, innerBounds.Y);
            }
        }
        /// <summary>
        /// Area left for shapes after removing BorderThickness, Padding and, at the top,
        /// HeaderHeight; e.g. ActualWidth 220, borders of 1 and paddings of 9 leave a width of 200.
        /// </summary>
        private Rect ShapeContainerBounds
        {
            get
            {
                double x = BorderThickness.Left + Padding.Left;
                double y = BorderThickness.Top + Padding.Top + HeaderHeight;
                double w = this.ActualWidth - (BorderThickness.Left + BorderThickness.Right) - (Padding.Left + Padding.Right);
                double h = this.ActualHeight - (BorderThickness.Top + BorderThickness.Bottom) - (Padding.Top + Padding.Bottom) - HeaderHeight;
                
                // Width and height are floored at 0 because Rect rejects negative sizes, which
                // arise before layout, when ActualHeight is still below HeaderHeight.
                return new Rect(x, y, Math.Max(w, 0.0), Math.Max(h, 0.0));
            }
        }

        /// <summary>
        /// Recomputes the four clip rectangles, in coordinates local to the shape container, from
        /// Value, PointedValue and UpdateType. Each unit of value covers 20 percent of the strip,
        /// so 5 fills it.
        /// </summary>
        private void Redraw()
        {
            var innerBounds = this.ShapeContainerBounds;

            double valueSize;
            double pointedSize;
            double topSize;

            if (Orientation == Orientation.Horizontal)
            {
                // Horizontal fills grow from the left; e.g. Value 3, PointedValue 2 and strip
                // width 200 give 120 and 80.
                valueSize = (Value * 20) * RatingSize.Width / 100.0;
                pointedSize = (PointedValue * 20) * RatingSize.Width / 100.0;
                topSize = Math.Max(valueSize, pointedSize);

                // ValueGeometry covers the committed value beyond the hovered one (x 80, width 40
                // in the example) and is empty when hovering past the value; EmptyGeometry takes
                // the rest, starting from the larger of the two.
                ValueGeometry = new RectangleGeometry() { Rect = new Rect(pointedSize, 0.0, Math.Max(valueSize - pointedSize, 0.0), innerBounds.Height) };
                EmptyGeometry = new RectangleGeometry() { Rect = new Rect(topSize, 0.0, innerBounds.Width - topSize, innerBounds.Height) };
                // In the value state the committed fill is drawn as DefaultGeometry; in the hover
                // state the fill up to the pointer is drawn as OverGeometry, and the unused one
                // becomes a zero-size rectangle.
                if (UpdateType == RatingUpdateKind.Value)
                {
                    DefaultGeometry = new RectangleGeometry() { Rect = new Rect(0.0, 0.0, valueSize, innerBounds.Height) };
                    OverGeometry = new RectangleGeometry() { Rect = new Rect(0.0, 0.0, 0.0, 0.0) };
                }
                else
                {
                    DefaultGeometry = new RectangleGeometry() { Rect = new Rect(0.0, 0.0, 0.0, 0.0) };
                    OverGeometry = new RectangleGeometry() { Rect = new Rect(0.0, 0.0, pointedSize, innerBounds.Height) };
                }
            }
            else
            {
                // Vertical fills grow from the bottom, so the rectangles start at the container
                // height minus the fill, and topSize becomes the height of the unfilled part
                // above.
                valueSize = (Value * 20) * RatingSize.Height / 100.0;
                pointedSize = (PointedValue * 20) * RatingSize.Height / 100.0;
                topSize = innerBounds.Height - Math.Max(valueSize, pointedSize);

                // With height 100, Value 3 and PointedValue 2 this spans y 40 to 60, the committed
                // part above the hovered fill; EmptyGeometry then covers y 0 to 40.
                ValueGeometry = new RectangleGeometry() { Rect = new Rect(0.0, innerBounds.Height - valueSize, innerBounds.Width, Math.Max(valueSize - pointedSize, 0.0)) };
                EmptyGeometry = new RectangleGeometry() { Rect = new Rect(0.0, 0.0, innerBounds.Width, topSize) };

                // Same choice as in the horizontal case, measured up from the bottom edge.
                if (UpdateType == RatingUpdateKind.Value)
                {
                    DefaultGeometry = new RectangleGeometry() { Rect = new Rect(0.0, innerBounds.Height - valueSize, innerBounds.Width, valueSize) };
                    OverGeometry = new RectangleGeometry() { Rect = new Rect(0.0, 0.0, 0.0, 0.0) };
                }
                else
                {
                    DefaultGeometry = new RectangleGeometry() { Rect = new Rect(0.0, 0.0, 0.0, 0.0) };
                    OverGeometry = new RectangleGeometry() { Rect = new Rect(0.0, innerBounds.Height - pointedSize, innerBounds.Width, pointedSize) };
                }
            }
        }

        /// <summary>
        /// Leaves the value unchanged in Exact mode; Half and Full round any remainder up to the
        /// next multiple of 0.5 or 1. E.g. in Half mode 2.3 gives 2.3 - 0.3 + 0.5 = 2.5, while 2.0
        /// stays 2.0; in Full mode any value above 0, such as 0.1, becomes at least 1.
        /// </summary>
        private double RoundValue(double value)
        {
            if (this.RatingMode == RatingMode.Exact)
            {
                return value;
            }
            else
            {
                double rate = 0.0;
                if (this.RatingMode == RatingMode.Half)
                {
                    rate = 0.5;
                }
                else if (this.RatingMode == RatingMode.Full)
                {
                    rate = 1.0;
                }

                var s = value % rate;
                if (s > 0.0)
                    s = rate;

                return value - value % rate + s;
            }
        }

        /// <summary>
        /// Selects between the value state and the hover state that Redraw reads. The setter reads
        /// toolTipContainer, so it relies on OnApplyTemplate having run; the mouse handlers
        /// attached there are what set it.
        /// </summary>
        private RatingUpdateKind UpdateType
        {
            get
            {
                return pointerState;
            }
            set
            {
                var prev = pointerState;
                pointerState = value;
                // Redraws only on a real change, so repeated mouse moves in the same state do not
                // redraw here.
                if (prev != pointerState)
                    Redraw();

                // When hovering ends, PointedValue snaps back to Value; if they differ, its
                // callback redraws a second time with the reset value.
                if (prev == RatingUpdateKind.Pointed)
                {
                    if (pointerState == RatingUpdateKind.Value)
                        PointedValue = Value;
                }
                // The tooltip is visible only while hovering with IsToolTipVisible set; every
                // other case collapses it.
                if (pointerState == RatingUpdateKind.Pointed && IsToolTipVisible)
                {
                    toolTipContainer.Visibility = Visibility.Visible;
                }
                else
                {
                    toolTipContainer.Visibility = Visibility.Collapsed;
                }
            }
        }
        
        /// <summary>
        /// Backing field for UpdateType; Redraw reads it through that property.
        /// </summary>
        private RatingUpdateKind pointerState;
        /// <summary>
        /// Set when a press starts inside the strip and cleared on release, so a release without
        /// such a press commits nothing.
        /// </summary>
        private bool isMouseDown;
        /// <summary>
        /// These three are set in OnApplyTemplate and are null before it runs.
        /// </summary>
        Border toolTipContainer;
        TextBlock toolTip;
        Grid rootPanel;

        /// <summary>
        /// Gets or sets the value of the rating. Default value is 0.0. Valid range is from 0.0 to 5.0.
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Identifies the Value dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
            "Value",
            typeof(double),
            typeof(Rating),
            new PropertyMetadata(0.0, OnValuePropertyChanged));

        /// <summary>
        /// Clamps Value to 0–5 and rounds it by RatingMode, writing it back; the write re-enters
        /// this callback once, and the second pass yields the same number, so no further change is
        /// raised. E.g. 7 becomes 5 and, in Half mode, 3.2 becomes 3.5. PointedValue then follows
        /// Value and the control redraws.
        /// </summary>
        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Rating).Value = (d as Rating).RoundValue(Math.Min(Math.Max((d as Rating).Value, 0.0), 5.0));
            (d as Rating).PointedValue = (d as Rating).Value;
            (d as Rating).Redraw();
        }

        /// <summary>
        /// Gets or sets the value of the rating that the user is hovering over. Default value is 0.0. Valid range is from 0.0 to 5.0.
        /// </summary>
        public double PointedValue
        {
            get { return (double)GetValue(PointedValueProperty); }
            set { SetValue(PointedValueProperty, value); }
        }

        /// <summary>
        /// Identifies the PointedValue dependency property.
        /// </summary>
        public static readonly DependencyProperty PointedValueProperty =
            DependencyProperty.Register(
            "PointedValue",
            typeof(double),
            typeof(Rating),
            new PropertyMetadata(0.0, OnPointedValuePropertyChanged));

        /// <summary>
        /// Same clamp and rounding as for Value, without touching Value. It is also the callback of
        /// ShapeDefaultBackground, ShapeOverBackground and ShapeBorderBrush, so assigning a new
        /// collection to any of them redraws the control.
        /// </summary>
        private static void OnPointedValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Rating).PointedValue = (d as Rating).RoundValue(Math.Min(Math.Max((d as Rating).PointedValue, 0.0), 5.0));
            (d as Rating).Redraw();
        }

        /// <summary>
        /// Gets or sets the corner radius of the top border of the rating.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Identifies the CornerRadius dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(
            "CornerRadius",
            typeof(CornerRadius),
            typeof(Rating),
            new PropertyMetadata(new CornerRadius(0.0)));
    }
}
