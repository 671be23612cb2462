using System;
using System.Globalization;

using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    /// <summary>
    /// Clickable preview of a cell's six borders: the left, top, right and bottom edges and the two
    /// diagonals. Each one owns a bit in Selected and in Border, in the order 1 left, 2 top, 4
    /// right, 8 bottom, 16 primary diagonal, 32 secondary diagonal.
    /// </summary>
    class BorderSelector : Control
    {
        /// <summary>
        /// Hit regions for the borders. They are built for the current size and are null until
        /// Width and Height are both set.
        /// </summary>
        Path topPath;
        Path leftPath;
        Path rightPath;
        Path bottomPath;
        Path primaryDiagonalPath;
        Path secondaryDiagonalPath;

        /// <summary>
        /// Bit mask of the regions the user has clicked on. OnRender and OnMouseDown read it with
        /// the same bit order as Border.
        /// </summary>
        public static readonly DependencyProperty
            SelectedProperty = DependencyProperty.Register("Selected", typeof(int), typeof(BorderSelector),
                new FrameworkPropertyMetadata((int)0, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty
            LeftBorderBrushProperty = DependencyProperty.Register("LeftBorderBrush", typeof(Brush), typeof(BorderSelector),
                new FrameworkPropertyMetadata((Brush)null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty
            TopBorderBrushProperty = DependencyProperty.Register("TopBorderBrush", typeof(Brush), typeof(BorderSelector),
                new FrameworkPropertyMetadata((Brush)null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty
            RightBorderBrushProperty = DependencyProperty.Register("RightBorderBrush", typeof(Brush), typeof(BorderSelector),
                new FrameworkPropertyMetadata((Brush)null, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// This is the only brush with a non-null default. The others fall back to black at draw
        /// time.
        /// </summary>
        public static readonly DependencyProperty
            BottomBorderBrushProperty = DependencyProperty.Register("BottomBorderBrush", typeof(Brush), typeof(BorderSelector),
                new FrameworkPropertyMetadata((Brush)new SolidColorBrush(Colors.Black), FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty
            PrimaryDiagonalBorderBrushProperty = DependencyProperty.Register("PrimaryDiagonalBorderBrush", typeof(Brush), typeof(BorderSelector),
                new FrameworkPropertyMetadata((Brush)null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty
            SecondaryDiagonalBorderBrushProperty = DependencyProperty.Register("SecondaryDiagonalBorderBrush", typeof(Brush), typeof(BorderSelector),
                new FrameworkPropertyMetadata((Brush)null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty
            LeftBorderDashStyleProperty = DependencyProperty.Register("LeftBorderDashStyle", typeof(DashStyle), typeof(BorderSelector),
                new FrameworkPropertyMetadata((DashStyle)null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty
            TopBorderDashStyleProperty = DependencyProperty.Register("TopBorderDashStyle", typeof(DashStyle), typeof(BorderSelector),
                new FrameworkPropertyMetadata((DashStyle)null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty
            RightBorderDashStyleProperty = DependencyProperty.Register("RightBorderDashStyle", typeof(DashStyle), typeof(BorderSelector),
                new FrameworkPropertyMetadata((DashStyle)null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty
            BottomBorderDashStyleProperty = DependencyProperty.Register("BottomBorderDashStyle", typeof(DashStyle), typeof(BorderSelector),
                new FrameworkPropertyMetadata((DashStyle)null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty
            PrimaryDiagonalBorderDashStyleProperty = DependencyProperty.Register("PrimaryDiagonalBorderDashStyle", typeof(DashStyle), typeof(BorderSelector),
                new FrameworkPropertyMetadata((DashStyle)null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty
            SecondaryDiagonalBorderDashStyleProperty = DependencyProperty.Register("SecondaryDiagonalBorderDashStyle", typeof(DashStyle), typeof(BorderSelector),
                new FrameworkPropertyMetadata((DashStyle)null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// A null thickness leaves that border undrawn even when its bit is set in Border.
        /// </summary>
        public static readonly DependencyProperty
            LeftBorderThicknessProperty = DependencyProperty.Register("LeftBorderThickness", typeof(Measure), typeof(BorderSelector),
                new FrameworkPropertyMetadata((Measure)null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty
            TopBorderThicknessProperty = DependencyProperty.Register("TopBorderThickness", typeof(Measure), typeof(BorderSelector),
                new FrameworkPropertyMetadata((Measure)null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty
            RightBorderThicknessProperty = DependencyProperty.Register("RightBorderThickness", typeof(Measure), typeof(BorderSelector),
                new FrameworkPropertyMetadata((Measure)null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty
            BottomBorderThicknessProperty = DependencyProperty.Register("BottomBorderThickness", typeof(Measure), typeof(BorderSelector),
                new FrameworkPropertyMetadata((Measure)null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty
            PrimaryDiagonalBorderThicknessProperty = DependencyProperty.Register("PrimaryDiagonalBorderThickness", typeof(Measure), typeof(BorderSelector),
                new FrameworkPropertyMetadata((Measure)null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty
            SecondaryDiagonalBorderThicknessProperty = DependencyProperty.Register("SecondaryDiagonalBorderThickness", typeof(Measure), typeof(BorderSelector),
                new FrameworkPropertyMetadata((Measure)null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Bit mask of the borders to draw with their own brush, dash style and thickness. Zero
        /// skips all border drawing.
        /// </summary>
        public static readonly DependencyProperty
            BorderProperty = DependencyProperty.Register("Border", typeof(int), typeof(BorderSelector),
                new FrameworkPropertyMetadata((int)0, FrameworkPropertyMetadataOptions.AffectsRender));

        public BorderSelector()
            : this(200, 200)
        {
        }

        /// <summary>
        /// A fixed size is set first so that CreatePaths has real numbers to build the geometry
        /// from.
        /// </summary>
        public BorderSelector(int width, int height)
        {
            Width = width;
            Height = height;
            Selected = 0;

            CreatePaths();
        }

        /// <summary>
        /// Rebuilds all six hit regions from the current Width and Height. It uses a 5 px outer
        /// margin and a 20 px inner edge. For the default 200x200 size, the left strip covers x
        /// 5..20 and y 20..180.
        /// </summary>
        void CreatePaths()
        {
            // With Width or Height still NaN (auto), no geometry can be built, so the old paths
            // are kept.
            if (double.IsNaN(Width) || double.IsNaN(Height))
                return;

            topPath = new Path();
            // Sizes in the path markup use the current culture's ToString. Whole-number sizes give no
            // decimal separator.
            topPath.Data = Geometry.Parse("M 20,5 H " + (Width - 20).ToString() + " V 20 H 20 Z");
            leftPath = new Path();
            leftPath.Data = Geometry.Parse("M 5,20 H 20 V " + (Height - 20).ToString() + " H 5 V " + (Height - 5).ToString() + " Z");
            rightPath = new Path();
            rightPath.Data = Geometry.Parse("M " + (Width - 5).ToString() + ",5 H " + (Width - 5).ToString() +
                " V " + (Height - 5).ToString() + " H " + (Width - 20).ToString() +
                " V " + (Height - 20).ToString() + " H " + (Width - 20).ToString() + " Z");
            bottomPath = new Path();
            bottomPath.Data = Geometry.Parse("M " + (Width - 5).ToString() + "," + (Height - 5).ToString() + " H 5 V " + (Height - 5).ToString() +
                " H " + (Height - 20).ToString() + " V " + (Width - 20).ToString() + " H " + (Height - 20).ToString() + " Z");
            // Offset is 5*sqrt(2), about 7.07, the width of the gap kept on each side of a
            // diagonal band.
            double offset = 5 * Math.Sqrt(2);
            primaryDiagonalPath = new Path();
            primaryDiagonalPath.Data = Geometry.Parse("M " + (20 + offset).ToString(CultureInfo.InvariantCulture) + ",20 H " + (Width - 20).ToString() +
                " V " + (Height - 20 - offset).ToString(CultureInfo.InvariantCulture) + " H " + (Width - 20).ToString() + " V " + (Height - 20).ToString() +
                " H " + (Width - 20 - offset).ToString(CultureInfo.InvariantCulture) + " V " + (Height - 20).ToString() + " H " + (20 + offset).ToString(CultureInfo.InvariantCulture) + " Z");
            secondaryDiagonalPath = new Path();
            secondaryDiagonalPath.Data = Geometry.Parse("M " + (Width - 20 - offset).ToString(CultureInfo.InvariantCulture) + ",20 H " + (Width - 20).ToString() +
                " V " + (Width - 20).ToString() + " V " + (20 + offset).ToString(CultureInfo.InvariantCulture) +
                " H " + (20 + offset).ToString(CultureInfo.InvariantCulture) + " V " + (Height - 20).ToString() +
                " H " + (Height - 20).ToString() + " H " + (Height - 20 - offset).ToString(CultureInfo.InvariantCulture) + " Z");
        }

        /// <summary>
        /// Any change to the size must rebuild the hit regions. Otherwise clicks and clipping would
        /// follow the old size.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property.Name == "Width" || e.Property.Name == "Height")
            {
                CreatePaths();
                InvalidateVisual();
            }
        }

        /// <summary>
        /// First pass: fill every region and outline the selected ones in a dashed dark red. Second
        /// pass: draw the chosen borders, each clipped to its own region.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            SolidColorBrush br = new SolidColorBrush(Color.FromRgb(240, 240, 240));
            Pen p = new Pen(new SolidColorBrush(Colors.DarkRed), 1.5);
            p.DashStyle = DashStyles.Dash;

            // A default Pen with no brush draws no outline, so regions that are not selected show
            // only their fill.
            if ((Selected & 1) == 1)
                drawingContext.DrawGeometry(br, p, leftPath.Data);
            else
                drawingContext.DrawGeometry(br, new Pen(), leftPath.Data);
            if ((Selected & 2) == 2)
                drawingContext.DrawGeometry(br, p, topPath.Data);
            else
                drawingContext.DrawGeometry(br, new Pen(), topPath.Data);
            if ((Selected & 4) == 4)
                drawingContext.DrawGeometry(br, p, rightPath.Data);
            else
                drawingContext.DrawGeometry(br, new Pen(), rightPath.Data);
            if ((Selected & 8) == 8)
                drawingContext.DrawGeometry(br, p, bottomPath.Data);
            else
                drawingContext.DrawGeometry(br, new Pen(), bottomPath.Data);
            if ((Selected & 16) == 16)
                drawingContext.DrawGeometry(br, p, primaryDiagonalPath.Data);
            else
                drawingContext.DrawGeometry(br, new Pen(), primaryDiagonalPath.Data);
            if ((Selected & 32) == 32)
                drawingContext.DrawGeometry(br, p, secondaryDiagonalPath.Data);
            else
                drawingContext.DrawGeometry(br, new Pen(), secondaryDiagonalPath.Data);

            SolidColorBrush black = new SolidColorBrush(Colors.Black);
            Pen pn;
            // Borders.
            if (Border == 0)
                return;
            // Each line runs along the middle of its 5..20 strip, at 12.5. PushClip keeps the
            // stroke inside that strip, whatever the thickness. Pop must pair with each PushClip,
            // or the clip would apply to everything drawn later.
            if ((Border & 1) == 1)
            {
                if (LeftBorderThickness != null)
                {
                    pn = new Pen(
                        LeftBorderBrush == null ? black : LeftBorderBrush,
                        Utilities.GetPixels(LeftBorderThickness));
                    pn.DashStyle = LeftBorderDashStyle;
                    drawingContext.PushClip(leftPath.Data);
                    drawingContext.DrawLine(pn, new Point(12.5, 12.5), new Point(12.5, Height - 12.5));
                    drawingContext.Pop();
                }
            }
            if ((Border & 2) == 2)
            {
                if (TopBorderThickness != null)
                {
                    pn = new Pen(
                        TopBorderBrush == null ? black : TopBorderBrush,
                        Utilities.GetPixels(TopBorderThickness));
                    pn.DashStyle = TopBorderDashStyle;
                    drawingContext.PushClip(topPath.Data);
                    drawingContext.DrawLine(pn, new Point(12.5, 12.5), new Point(Width - 12.5, 12.5));
                    drawingContext.Pop();
                }
            }
            if ((Border & 4) == 4)
            {
                if (RightBorderThickness != null)
                {
                    pn = new Pen(
                        RightBorderBrush == null ? black : RightBorderBrush,
                        Utilities.GetPixels(RightBorderThickness));
                    pn.DashStyle = RightBorderDashStyle;
                    drawingContext.PushClip(rightPath.Data);
                    drawingContext.DrawLine(pn, new Point(Width - 12.5, 12.5), new Point(Width - 12.5, Height - 12.5));
                    drawingContext.Pop();
                }
            }
            if ((Border & 8) == 8)
            {
                if (BottomBorderThickness != null)
                {
                    pn = new Pen(
                        BottomBorderBrush == null ? black : BottomBorderBrush,
                        Utilities.GetPixels(BottomBorderThickness));
                    pn.DashStyle = BottomBorderDashStyle;
                    drawingContext.PushClip(bottomPath.Data);
                    drawingContext.DrawLine(pn, new Point(12.5, Height - 12.5), new Point(Width - 12.5, Height - 12.5));
                    drawingContext.Pop();
                }
            }
            if ((Border & 16) == 16)
            {
                if (PrimaryDiagonalBorderThickness != null)
                {
                    pn = new Pen(
                        PrimaryDiagonalBorderBrush == null ? black : PrimaryDiagonalBorderBrush,
                        Utilities.GetPixels(PrimaryDiagonalBorderThickness));
                    pn.DashStyle = PrimaryDiagonalBorderDashStyle;
                    drawingContext.PushClip(primaryDiagonalPath.Data);
                    // The diagonal runs corner to corner, and its own region clips it away from
                    // the edges.
                    drawingContext.DrawLine(pn,
                        new Point(12.5, 12.5),
                        new Point(Width - 12.5, Height - 12.5));
                    drawingContext.Pop();
                }
            }
            if ((Border & 32) == 32)
            {
                if (SecondaryDiagonalBorderThickness != null)
                {
                    pn = new Pen(
                        SecondaryDiagonalBorderBrush == null ? black : SecondaryDiagonalBorderBrush,
                        Utilities.GetPixels(SecondaryDiagonalBorderThickness));
                    pn.DashStyle = SecondaryDiagonalBorderDashStyle;
                    drawingContext.PushClip(secondaryDiagonalPath.Data);
                    drawingContext.DrawLine(pn,
                        new Point(Width - 12.5, 12.5),
                        new Point(12.5, Height - 12.5));
                    drawingContext.Pop();
                }
            }
        }

        /// <summary>
        /// Each click toggles the bit of every region that contains the point. A point inside two
        /// overlapping regions toggles both.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            // The position is taken relative to this control, which is the space the paths are
            // built in.
            Point pt = e.GetPosition(this);

            // Region selection.
            if (leftPath.Data.GetFlattenedPathGeometry().FillContains(pt))
                if (IsSelected(1) == false)
                    Selected |= 1;
                else if (leftPath.Data.GetFlattenedPathGeometry().FillContains(pt))
                    if (IsSelected(1) == true)
                        Selected = Selected & ~1;
            if (topPath.Data.GetFlattenedPathGeometry().FillContains(pt))
                if (IsSelected(2) == false)
                    Selected |= 2;
                else if (topPath.Data.GetFlattenedPathGeometry().FillContains(pt) && IsSelected(2) == true)
                    Selected = Selected & ~2;
            if (rightPath.Data.GetFlattenedPathGeometry().FillContains(pt))
                if (IsSelected(4) == false)
                    Selected |= 4;
                else if (rightPath.Data.GetFlattenedPathGeometry().FillContains(pt))
                    if (IsSelected(4) == true)
                        Selected = Selected & ~4;
            // Here the test sits in the outer condition, so a hit on a selected bottom region
            // falls into the else branch and clears bit 8. This gives the same toggle as the other
            // regions.
            if (bottomPath.Data.GetFlattenedPathGeometry().FillContains(pt) && IsSelected(8) == false)
                Selected |= 8;
            else if (bottomPath.Data.GetFlattenedPathGeometry().FillContains(pt))
                if (IsSelected(8) == true)
                    Selected = Selected & ~8;
            if (primaryDiagonalPath.Data.GetFlattenedPathGeometry().FillContains(pt))
                if (IsSelected(16) == false)
                    Selected |= 16;
                else if (primaryDiagonalPath.Data.GetFlattenedPathGeometry().FillContains(pt))
                    if (IsSelected(16) == true)
                        Selected = Selected & ~16;
            if (secondaryDiagonalPath.Data.GetFlattenedPathGeometry().FillContains(pt))
                if (IsSelected(32) == false)
                    Selected |= 32;
                else if (secondaryDiagonalPath.Data.GetFlattenedPathGeometry().FillContains(pt) && IsSelected(32) == true)
                    Selected = Selected & ~32;
        }

        /// <summary>
        /// True only when every bit in num is set. Passing 0 always returns true.
        /// </summary>
        public bool IsSelected(int num)
        {
            return ((Selected & num) == num);
        }

        public int Selected
        {
            get { return (int)GetValue(SelectedProperty); }
            set { SetValue(SelectedProperty, value); }
        }
        public Brush LeftBorderBrush
        {
            get { return (Brush)GetValue(LeftBorderBrushProperty); }
            set { SetValue(LeftBorderBrushProperty, value); }
        }
        public Brush TopBorderBrush
        {
            get { return (Brush)GetValue(TopBorderBrushProperty); }
            set { SetValue(TopBorderBrushProperty, value); }
        }
        public Brush RightBorderBrush
        {
            get { return (Brush)GetValue(RightBorderBrushProperty); }
            set { SetValue(RightBorderBrushProperty, value); }
        }
        public Brush BottomBorderBrush
        {
            get { return (Brush)GetValue(BottomBorderBrushProperty); }
            set { SetValue(BottomBorderBrushProperty, value); }
        }
        public Brush PrimaryDiagonalBorderBrush
        {
            get { return (Brush)GetValue(PrimaryDiagonalBorderBrushProperty); }
            set { SetValue(PrimaryDiagonalBorderBrushProperty, value); }
        }
        public Brush SecondaryDiagonalBorderBrush
        {
            get { return (Brush)GetValue(SecondaryDiagonalBorderBrushProperty); }
            set { SetValue(SecondaryDiagonalBorderBrushProperty, value); }
        }

        public DashStyle LeftBorderDashStyle
        {
            get { return (DashStyle)GetValue(LeftBorderDashStyleProperty); }
            set { SetValue(LeftBorderDashStyleProperty, value); }
        }
        public DashStyle TopBorderDashStyle
        {
            get { return (DashStyle)GetValue(TopBorderDashStyleProperty); }
            set { SetValue(TopBorderDashStyleProperty, value); }
        }
        public DashStyle RightBorderDashStyle
        {
            get { return (DashStyle)GetValue(RightBorderDashStyleProperty); }
            set { SetValue(RightBorderDashStyleProperty, value); }
        }
        public DashStyle BottomBorderDashStyle
        {
            get { return (DashStyle)GetValue(BottomBorderDashStyleProperty); }
            set { SetValue(BottomBorderDashStyleProperty, value); }
        }
        public DashStyle PrimaryDiagonalBorderDashStyle
        {
            get { return (DashStyle)GetValue(PrimaryDiagonalBorderDashStyleProperty); }
            set { SetValue(PrimaryDiagonalBorderDashStyleProperty, value); }
        }
        public DashStyle SecondaryDiagonalBorderDashStyle
        {
            get { return (DashStyle)GetValue(SecondaryDiagonalBorderDashStyleProperty); }
            set { SetValue(SecondaryDiagonalBorderDashStyleProperty, value); }
        }

        public Measure LeftBorderThickness
        {
            get { return (Measure)GetValue(LeftBorderThicknessProperty); }
            set { SetValue(LeftBorderThicknessProperty, value); }
        }
        public Measure TopBorderThickness
        {
            get { return (Measure)GetValue(TopBorderThicknessProperty); }
            set { SetValue(TopBorderThicknessProperty, value); }
        }
        public Measure RightBorderThickness
        {
            get { return (Measure)GetValue(RightBorderThicknessProperty); }
            set { SetValue(RightBorderThicknessProperty, value); }
        }
        public Measure BottomBorderThickness
        {
            get { return (Measure)GetValue(BottomBorderThicknessProperty); }
            set { SetValue(BottomBorderThicknessProperty, value); }
        }
        public Measure PrimaryDiagonalBorderThickness
        {
            get { return (Measure)GetValue(PrimaryDiagonalBorderThicknessProperty); }
            set { SetValue(PrimaryDiagonalBorderThicknessProperty, value); }
        }
        public Measure SecondaryDiagonalBorderThickness
        {
            get { return (Measure)GetValue(SecondaryDiagonalBorderThicknessProperty); }
            set { SetValue(SecondaryDiagonalBorderThicknessProperty, value); }
        }

        public int Border
        {
            get { return (int)GetValue(BorderProperty); }
            set { SetValue(BorderProperty, value); }
        }
    }
}
