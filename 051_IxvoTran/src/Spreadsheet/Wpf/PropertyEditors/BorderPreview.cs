/*
 * Draws a square editing preview split into six clickable regions, four sides and two diagonals,
 * whose geometries are rebuilt from the control's Width and Height. Each render fills every region
 * in light gray and outlines in dashed dark red the regions whose bit is set in the Selected mask.
 * A mouse click toggles the Selected bit of each region under the pointer. A second mask, Border,
 * chooses which regions also get a line drawn corner to corner or along an edge with that region's
 * own brush, dash style and Measure thickness, clipped to the region. All properties are
 * registered with AffectsRender, so setting any of them triggers a redraw.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace IxvoTran.Spreadsheet.Wpf.PropertyEditors
{
    /// <summary>
    /// The six Path objects are never added as children; only their Data geometry is used, and all
    /// drawing happens in OnRender.
    /// </summary>
    class BorderPreview : Control
    {
        /// <summary>
        /// Filled by BuildPaths. Each geometry serves three roles: the shape filled in OnRender,
        /// the clip for that region's border line, and the hit-test area in OnMouseDown. Changing
        /// one geometry changes all three roles together.
        /// </summary>
        private Path secondaryDiagonalPath;
        private Path rightPath;
        private Path primaryDiagonalPath;
        private Path leftPath;
        private Path topPath;
        private Path bottomPath;
        /// <summary>
        /// Bit mask of the regions picked by the user: 1 left, 2 top, 4 right, 8 bottom, 16 primary
        /// diagonal, 32 secondary diagonal. Border uses the same bit layout.
        /// </summary>
        public static readonly DependencyProperty SelectedProperty;
        /// <summary>
        /// Per-region line colours. A null brush is replaced by black when the line is drawn.
        /// </summary>
        public static readonly DependencyProperty LeftBorderBrushProperty;
        public static readonly DependencyProperty TopBorderBrushProperty;
        public static readonly DependencyProperty RightBorderBrushProperty;
        public static readonly DependencyProperty BottomBorderBrushProperty;
        public static readonly DependencyProperty PrimaryDiagonalBorderBrushProperty;
        public static readonly DependencyProperty SecondaryDiagonalBorderBrushProperty;
        /// <summary>
        /// Per-region dash styles, assigned straight to the border pen in OnRender.
        /// </summary>
        public static readonly DependencyProperty LeftBorderDashStyleProperty;
        public static readonly DependencyProperty TopBorderDashStyleProperty;
        public static readonly DependencyProperty RightBorderDashStyleProperty;
        public static readonly DependencyProperty BottomBorderDashStyleProperty;
        public static readonly DependencyProperty PrimaryDiagonalBorderDashStyleProperty;
        public static readonly DependencyProperty SecondaryDiagonalBorderDashStyleProperty;
        /// <summary>
        /// Per-region thickness. A null value makes OnRender skip that region's line even when its
        /// Border bit is set.
        /// </summary>
        public static readonly DependencyProperty LeftBorderThicknessProperty;
        public static readonly DependencyProperty TopBorderThicknessProperty;
        public static readonly DependencyProperty RightBorderThicknessProperty;
        public static readonly DependencyProperty BottomBorderThicknessProperty;
        public static readonly DependencyProperty PrimaryDiagonalBorderThicknessProperty;
        public static readonly DependencyProperty SecondaryDiagonalBorderThicknessProperty;
        /// <summary>
        /// Bit mask of the regions that get a border line, using the same bits as Selected.
        /// </summary>
        public static readonly DependencyProperty BorderProperty;

        /// <summary>
        /// Every property is registered with AffectsRender, so setting a brush, dash style,
        /// thickness or either mask schedules a new OnRender with no change handler needed.
        /// </summary>
        static BorderPreview()
        {
            SelectedProperty = DependencyProperty.Register(
                "Selected", typeof(int), typeof(BorderPreview),
                new FrameworkPropertyMetadata(0,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            LeftBorderBrushProperty = DependencyProperty.Register(
                "LeftBorderBrush", typeof(Brush), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            TopBorderBrushProperty = DependencyProperty.Register(
                "TopBorderBrush", typeof(Brush), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            RightBorderBrushProperty = DependencyProperty.Register(
                "RightBorderBrush", typeof(Brush), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            // This is the only brush with a non-null default. Because OnRender falls back to black
            // for null brushes, every side still draws black until a brush is set.
            BottomBorderBrushProperty = DependencyProperty.Register(
                "BottomBorderBrush", typeof(Brush), typeof(BorderPreview),
                new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Black),
                    FrameworkPropertyMetadataOptions.AffectsRender));

            PrimaryDiagonalBorderBrushProperty = DependencyProperty.Register(
                "PrimaryDiagonalBorderBrush", typeof(Brush), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            SecondaryDiagonalBorderBrushProperty = DependencyProperty.Register(
                "SecondaryDiagonalBorderBrush", typeof(Brush), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            LeftBorderDashStyleProperty = DependencyProperty.Register(
                "LeftBorderDashStyle", typeof(DashStyle), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            TopBorderDashStyleProperty = DependencyProperty.Register(
                "TopBorderDashStyle", typeof(DashStyle), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            RightBorderDashStyleProperty = DependencyProperty.Register(
                "RightBorderDashStyle", typeof(DashStyle), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            BottomBorderDashStyleProperty = DependencyProperty.Register(
                "BottomBorderDashStyle", typeof(DashStyle), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            PrimaryDiagonalBorderDashStyleProperty = DependencyProperty.Register(
                "PrimaryDiagonalBorderDashStyle", typeof(DashStyle), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            SecondaryDiagonalBorderDashStyleProperty = DependencyProperty.Register(
                "SecondaryDiagonalBorderDashStyle", typeof(DashStyle), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            // Thicknesses are typed as Measure and default to null, so no region draws a line
            // until a thickness is assigned.
            LeftBorderThicknessProperty = DependencyProperty.Register(
                "LeftBorderThickness", typeof(Measure), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            TopBorderThicknessProperty = DependencyProperty.Register(
                "TopBorderThickness", typeof(Measure), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            RightBorderThicknessProperty = DependencyProperty.Register(
                "RightBorderThickness", typeof(Measure), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            BottomBorderThicknessProperty = DependencyProperty.Register(
                "BottomBorderThickness", typeof(Measure), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            PrimaryDiagonalBorderThicknessProperty = DependencyProperty.Register(
                "PrimaryDiagonalBorderThickness", typeof(Measure), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            SecondaryDiagonalBorderThicknessProperty = DependencyProperty.Register(
                "SecondaryDiagonalBorderThickness", typeof(Measure), typeof(BorderPreview),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

            BorderProperty = DependencyProperty.Register(
                "Border", typeof(int), typeof(BorderPreview),
                new FrameworkPropertyMetadata(0,
                    FrameworkPropertyMetadataOptions.AffectsRender));
        }

        /// <summary>
        /// Uses a 200 by 200 size, which the inset arithmetic in BuildPaths and OnRender is built
        /// around.
        /// </summary>
        public BorderPreview()
            : this(200, 200)
        {
        }

        /// <summary>
        /// Setting Width first fires OnPropertyChanged while Height is still NaN, so that rebuild
        /// returns early. Setting Height then builds the paths, and the explicit call afterwards
        /// builds them again from the same size, so the fields are filled by the end of the
        /// constructor.
        /// </summary>
        public BorderPreview(int width, int height)
        {
            Width = width;
            Height = height;
            Selected = 0;
            BuildPaths();
        }

        /// <summary>
        /// Builds path markup strings whose coordinates are computed from Width and Height. Each
        /// number is formatted with the invariant culture because path markup uses the comma
        /// between coordinates; a culture that writes 7,071 would split one number into two.
        /// </summary>
        private void BuildPaths()
        {
            // On a NaN size the fields are left untouched. They keep their previous geometry, or
            // stay null if no full build has run yet.
            if (double.IsNaN(Width) || double.IsNaN(Height))
                return;
            // With Width 200 the terms used here evaluate to Width - 5 = 195 and Width - 20 = 180.
            topPath = new Path();
            topPath.Data =
                Geometry.Parse("M 1," + (Width - 5.0).ToString(CultureInfo.InvariantCulture) + ",28 L " + (Width - 20.0).ToString(CultureInfo.InvariantCulture) + ",45");
            leftPath = new Path();
            leftPath.Data =
                Geometry.Parse("M 88," + (Height - 20.0).ToString(CultureInfo.InvariantCulture) + ",153 L " + (Height - 5.0).ToString(CultureInfo.InvariantCulture) + ",170");
            // The right and bottom strings combine both Width and Height offsets. With 200 by 200
            // they use 195 and 180 for both dimensions.
            rightPath = new Path();
            rightPath.Data =
                Geometry.Parse("M 175," + (Width - 5.0).ToString(CultureInfo.InvariantCulture) + ",28 L " + (Width - 5.0).ToString(CultureInfo.InvariantCulture) + ",180 " + (Height - 5.0).ToString(CultureInfo.InvariantCulture) + ",185 " + (Width - 20.0).ToString(CultureInfo.InvariantCulture) + ",180 " + (Height - 20.0).ToString(CultureInfo.InvariantCulture) + ",185 " + (Width - 20.0).ToString(CultureInfo.InvariantCulture) + ",192");
            bottomPath = new Path();
            bottomPath.Data =
                Geometry.Parse("M 175," + (Width - 5.0).ToString(CultureInfo.InvariantCulture) + ",180 " + (Height - 5.0).ToString(CultureInfo.InvariantCulture) + ",153 L " + (Height - 5.0).ToString(CultureInfo.InvariantCulture) + ",205 " + (Height - 20.0).ToString(CultureInfo.InvariantCulture) + ",185 " + (Width - 20.0).ToString(CultureInfo.InvariantCulture) + ",180 " + (Height - 20.0).ToString(CultureInfo.InvariantCulture) + ",170");
            // diagonalOffset is 5 times the square root of 2, about 7.0711. With a 200 by 200
            // size, Width - 20 - diagonalOffset is about 172.93 and 20 + diagonalOffset is about
            // 27.07. These are written at full double precision into the string.
            double diagonalOffset = 5.0 * Math.Sqrt(2.0);
            primaryDiagonalPath = new Path();
            primaryDiagonalPath.Data =
                Geometry.Parse("M 175," + (20.0 + diagonalOffset).ToString(CultureInfo.InvariantCulture) + ",224 L " + (Width - 20.0).ToString(CultureInfo.InvariantCulture) + ",180 " + (Height - 20.0 - diagonalOffset).ToString(CultureInfo.InvariantCulture) + ",185 " + (Width - 20.0).ToString(CultureInfo.InvariantCulture) + ",180 " + (Height - 20.0).ToString(CultureInfo.InvariantCulture) + ",185 " + (Width - 20.0 - diagonalOffset).ToString(CultureInfo.InvariantCulture) + ",180 " + (Height - 20.0).ToString(CultureInfo.InvariantCulture) + ",205 " + (20.0 + diagonalOffset).ToString(CultureInfo.InvariantCulture) + ",243");
            secondaryDiagonalPath = new Path();
            secondaryDiagonalPath.Data =
                Geometry.Parse("M 175," + (Width - 20.0 - diagonalOffset).ToString(CultureInfo.InvariantCulture) + ",224 L " + (Width - 20.0).ToString(CultureInfo.InvariantCulture) + ",274" + (Width - 20.0).ToString(CultureInfo.InvariantCulture) + ",180 " + (20.0 + diagonalOffset).ToString(CultureInfo.InvariantCulture) + ",285 " + (20.0 + diagonalOffset).ToString(CultureInfo.InvariantCulture) + ",180 " + (Height - 20.0).ToString(CultureInfo.InvariantCulture) + ",288 " + (Height - 20.0).ToString(CultureInfo.InvariantCulture) + ",288 " + (Height - 20.0 - diagonalOffset).ToString(CultureInfo.InvariantCulture) + ",170");
        }

        /// <summary>
        /// Calls the base first so normal dependency property handling runs. The property is
        /// matched by name, so only changes to Width or Height rebuild the geometries.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property.Name == "Width" || e.Property.Name == "Height")
            {
                BuildPaths();
                // Requests a fresh OnRender so the rebuilt geometry is drawn, not the geometry
                // cached in the last render.
                InvalidateVisual();
            }
        }

        /// <summary>
        /// Works in two passes. First every region is filled, with a selection outline where
        /// chosen. Then the border lines selected by Border are drawn on top, so lines are never
        /// covered by a fill.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // The fill brush and the 1.5-wide dashed selection pen are created anew on each
            // render, and are shared by all six regions.
            SolidColorBrush brush = new SolidColorBrush(Color.FromRgb(240, 240, 240));
            Pen pen1 = new Pen((Brush)new SolidColorBrush(Colors.DarkRed), 1.5);
            pen1.DashStyle = DashStyles.Dash;
            // Each region is always filled. The dashed outline appears only when its Selected bit
            // is set; otherwise a new Pen() with no brush leaves the fill unoutlined. For example,
            // Selected = 5 outlines the left and right regions only.
            if ((Selected & 1) == 1)
                drawingContext.DrawGeometry(brush, pen1, leftPath.Data);
            else
                drawingContext.DrawGeometry((Brush)brush, new Pen(), leftPath.Data);
            if ((Selected & 2) == 2)
                drawingContext.DrawGeometry((Brush)brush, pen1, topPath.Data);
            else
                drawingContext.DrawGeometry((Brush)brush, new Pen(), topPath.Data);
            if ((Selected & 4) == 4)
                drawingContext.DrawGeometry((Brush)brush, pen1, rightPath.Data);
            else
                drawingContext.DrawGeometry((Brush)brush, new Pen(), rightPath.Data);
            if ((Selected & 8) == 8)
                drawingContext.DrawGeometry((Brush)brush, pen1, bottomPath.Data);
            else
                drawingContext.DrawGeometry((Brush)brush, new Pen(), bottomPath.Data);
            if ((Selected & 16) == 16)
                drawingContext.DrawGeometry((Brush)brush, pen1, primaryDiagonalPath.Data);
            else
                drawingContext.DrawGeometry((Brush)brush, new Pen(), primaryDiagonalPath.Data);
            if ((Selected & 32) == 32)
                drawingContext.DrawGeometry((Brush)brush, pen1, secondaryDiagonalPath.Data);
            else
                drawingContext.DrawGeometry((Brush)brush, new Pen(), secondaryDiagonalPath.Data);
            // Fallback colour for any region whose brush property is null.
            SolidColorBrush solidColorBrush = new SolidColorBrush(Colors.Black);
            // With no Border bits set there is nothing to draw, so the per-region checks below are
            // skipped.
            if (Border == 0)
                return;
            Pen borderPen;
            // A region's line is drawn only when its Border bit is set and its thickness is
            // non-null. Measure.ToPx supplies the pen width.
            if ((Border & 1) == 1 && LeftBorderThickness != null)
            {
                borderPen = new Pen(LeftBorderBrush ?? solidColorBrush, LeftBorderThickness.ToPx());
                borderPen.DashStyle = LeftBorderDashStyle;
                // The clip confines the line to the region's geometry, so each line shows only
                // inside its own area. Pop must follow each PushClip, or the next region's line
                // would also be clipped by this one.
                drawingContext.PushClip(leftPath.Data);
                // Lines sit 12.5 units in from the edges. On a 200 by 200 control this left line
                // runs from (12.5, 12.5) to (12.5, 187.5).
                drawingContext.DrawLine(borderPen, new Point(12.5, 12.5), new Point(12.5, Height - 12.5));
                drawingContext.Pop();
            }
            if ((Border & 2) == 2 && TopBorderThickness != null)
            {
                borderPen = new Pen(TopBorderBrush ?? solidColorBrush, TopBorderThickness.ToPx());
                borderPen.DashStyle = TopBorderDashStyle;
                drawingContext.PushClip(topPath.Data);
                // On a 200 by 200 control the top line runs from (12.5, 12.5) to (187.5, 12.5).
                drawingContext.DrawLine(borderPen, new Point(12.5, 12.5), new Point(Width - 12.5, 12.5));
                drawingContext.Pop();
            }
            if ((Border & 4) == 4 && RightBorderThickness != null)
            {
                borderPen = new Pen(RightBorderBrush ?? solidColorBrush, RightBorderThickness.ToPx());
                borderPen.DashStyle = RightBorderDashStyle;
                drawingContext.PushClip(rightPath.Data);
                // The right line mirrors the left one at Width - 12.5, which is 187.5 for a
                // 200-wide control.
                drawingContext.DrawLine(borderPen, new Point(Width - 12.5, 12.5), new Point(Width - 12.5, Height - 12.5));
                drawingContext.Pop();
            }
            if ((Border & 8) == 8 && BottomBorderThickness != null)
            {
                borderPen = new Pen(BottomBorderBrush ?? solidColorBrush, BottomBorderThickness.ToPx());
                borderPen.DashStyle = BottomBorderDashStyle;
                drawingContext.PushClip(bottomPath.Data);
                // The bottom line runs along Height - 12.5, from the left inset to the right
                // inset.
                drawingContext.DrawLine(borderPen, new Point(12.5, Height - 12.5), new Point(Width - 12.5, Height - 12.5));
                drawingContext.Pop();
            }
            if ((Border & 16) == 16 && PrimaryDiagonalBorderThickness != null)
            {
                borderPen = new Pen(PrimaryDiagonalBorderBrush ?? solidColorBrush, PrimaryDiagonalBorderThickness.ToPx());
                borderPen.DashStyle = PrimaryDiagonalBorderDashStyle;
                drawingContext.PushClip(primaryDiagonalPath.Data);
                // The primary diagonal goes from the top-left inset corner to the bottom-right
                // inset corner, for example (12.5, 12.5) to (187.5, 187.5).
                drawingContext.DrawLine(borderPen, new Point(12.5, 12.5), new Point(Width - 12.5, Height - 12.5));
                drawingContext.Pop();
            }
            if ((Border & 32) == 32 && SecondaryDiagonalBorderThickness != null)
            {
                borderPen = new Pen(SecondaryDiagonalBorderBrush ?? solidColorBrush, SecondaryDiagonalBorderThickness.ToPx());
                borderPen.DashStyle = SecondaryDiagonalBorderDashStyle;
                drawingContext.PushClip(secondaryDiagonalPath.Data);
                // The secondary diagonal goes from the top-right inset corner to the bottom-left
                // inset corner, crossing the primary one at the centre.
                drawingContext.DrawLine(borderPen, new Point(Width - 12.5, 12.5), new Point(12.5, Height - 12.5));
                drawingContext.Pop();
            }
        }

        /// <summary>
        /// Toggles the Selected bit of every region whose flattened geometry contains the clicked
        /// point. The point is taken relative to this control, matching the coordinates used in
        /// BuildPaths.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            Point point = e.GetPosition(this);
            // -2 is the two's-complement inverse of 1, so the AND clears only bit 1. Likewise -3,
            // -5, -9, -17 and -33 clear bits 2, 4, 8, 16 and 32. For example, Selected = 3 with a
            // click in the left region becomes 3 & -2 = 2.
            if (leftPath.Data.GetFlattenedPathGeometry().FillContains(point) && !IsSelected(1))
                Selected |= 1;
            else if (leftPath.Data.GetFlattenedPathGeometry().FillContains(point) && IsSelected(1))
                Selected &= -2;
            // Each region is tested in its own if chain. A point inside several regions toggles
            // all of them, and a point in none leaves Selected unchanged. Every assignment to
            // Selected causes a redraw through AffectsRender.
            if (topPath.Data.GetFlattenedPathGeometry().FillContains(point) && !IsSelected(2))
                Selected |= 2;
            else if (topPath.Data.GetFlattenedPathGeometry().FillContains(point) && IsSelected(2))
                Selected &= -3;
            if (rightPath.Data.GetFlattenedPathGeometry().FillContains(point) && !IsSelected(4))
                Selected |= 4;
            else if (rightPath.Data.GetFlattenedPathGeometry().FillContains(point) && IsSelected(4))
                Selected &= -5;
            if (bottomPath.Data.GetFlattenedPathGeometry().FillContains(point) && !IsSelected(8))
                Selected |= 8;
            else if (bottomPath.Data.GetFlattenedPathGeometry().FillContains(point) && IsSelected(8))
                Selected &= -9;
            // The diagonal regions are tested the same way. Their bits, 16 and 32, never overlap
            // the side bits, so earlier toggles in this method do not affect these tests.
            if (primaryDiagonalPath.Data.GetFlattenedPathGeometry().FillContains(point) && !IsSelected(16))
                Selected |= 16;
            else if (primaryDiagonalPath.Data.GetFlattenedPathGeometry().FillContains(point) && IsSelected(16))
                Selected &= -17;
            if (secondaryDiagonalPath.Data.GetFlattenedPathGeometry().FillContains(point) && !IsSelected(32))
                Selected |= 32;
            else if (secondaryDiagonalPath.Data.GetFlattenedPathGeometry().FillContains(point) && IsSelected(32))
                Selected &= -33;
        }

        /// <summary>
        /// Returns true only when every bit of part is set. A mask of 3 needs both the left and top
        /// bits, and part 0 always returns true.
        /// </summary>
        public bool IsSelected(int part)
        {
            return (Selected & part) == part;
        }

        /// <summary>
        /// Values are not range-checked. Bits above 32 are stored but are never drawn or toggled by
        /// this control.
        /// </summary>
        public int Selected
        {
            get
            {
                return (int)GetValue(SelectedProperty);
            }
            set
            {
                SetValue(SelectedProperty, value);
            }
        }

        /// <summary>
        /// Set to null to draw the left line in the black fallback colour.
        /// </summary>
        public Brush LeftBorderBrush
        {
            get
            {
                return (Brush)GetValue(LeftBorderBrushProperty);
            }
            set
            {
                SetValue(LeftBorderBrushProperty, value);
            }
        }

        public Brush TopBorderBrush
        {
            get
            {
                return (Brush)GetValue(TopBorderBrushProperty);
            }
            set
            {
                SetValue(TopBorderBrushProperty, value);
            }
        }

        public Brush RightBorderBrush
        {
            get
            {
                return (Brush)GetValue(RightBorderBrushProperty);
            }
            set
            {
                SetValue(RightBorderBrushProperty, value);
            }
        }

        /// <summary>
        /// Defaults to a black brush rather than null, as registered in the static constructor.
        /// </summary>
        public Brush BottomBorderBrush
        {
            get
            {
                return (Brush)GetValue(BottomBorderBrushProperty);
            }
            set
            {
                SetValue(BottomBorderBrushProperty, value);
            }
        }

        public Brush PrimaryDiagonalBorderBrush
        {
            get
            {
                return (Brush)GetValue(PrimaryDiagonalBorderBrushProperty);
            }
            set
            {
                SetValue(PrimaryDiagonalBorderBrushProperty, value);
            }
        }

        public Brush SecondaryDiagonalBorderBrush
        {
            get
            {
                return (Brush)GetValue(SecondaryDiagonalBorderBrushProperty);
            }
            set
            {
                SetValue(SecondaryDiagonalBorderBrushProperty, value);
            }
        }

        /// <summary>
        /// Passed unchanged to the left line's pen whenever that line is drawn.
        /// </summary>
        public DashStyle LeftBorderDashStyle
        {
            get
            {
                return (DashStyle)GetValue(LeftBorderDashStyleProperty);
            }
            set
            {
                SetValue(LeftBorderDashStyleProperty, value);
            }
        }

        public DashStyle TopBorderDashStyle
        {
            get
            {
                return (DashStyle)GetValue(TopBorderDashStyleProperty);
            }
            set
            {
                SetValue(TopBorderDashStyleProperty, value);
            }
        }

        public DashStyle RightBorderDashStyle
        {
            get
            {
                return (DashStyle)GetValue(RightBorderDashStyleProperty);
            }
            set
            {
                SetValue(RightBorderDashStyleProperty, value);
            }
        }

        public DashStyle BottomBorderDashStyle
        {
            get
            {
                return (DashStyle)GetValue(BottomBorderDashStyleProperty);
            }
            set
            {
                SetValue(BottomBorderDashStyleProperty, value);
            }
        }

        public DashStyle PrimaryDiagonalBorderDashStyle
        {
            get
            {
                return (DashStyle)GetValue(PrimaryDiagonalBorderDashStyleProperty);
            }
            set
            {
                SetValue(PrimaryDiagonalBorderDashStyleProperty, value);
            }
        }

        public DashStyle SecondaryDiagonalBorderDashStyle
        {
            get
            {
                return (DashStyle)GetValue(SecondaryDiagonalBorderDashStyleProperty);
            }
            set
            {
                SetValue(SecondaryDiagonalBorderDashStyleProperty, value);
            }
        }

        /// <summary>
        /// Converted with ToPx on each render. Setting it to null hides the left line regardless of
        /// Border.
        /// </summary>
        public Measure LeftBorderThickness
        {
            get
            {
                return (Measure)GetValue(LeftBorderThicknessProperty);
            }
            set
            {
                SetValue(LeftBorderThicknessProperty, value);
            }
        }

        public Measure TopBorderThickness
        {
            get
            {
                return (Measure)GetValue(TopBorderThicknessProperty);
            }
            set
            {
                SetValue(TopBorderThicknessProperty, value);
            }
        }

        public Measure RightBorderThickness
        {
            get
            {
                return (Measure)GetValue(RightBorderThicknessProperty);
            }
            set
            {
                SetValue(RightBorderThicknessProperty, value);
            }
        }

        public Measure BottomBorderThickness
        {
            get
            {
                return (Measure)GetValue(BottomBorderThicknessProperty);
            }
            set
            {
                SetValue(BottomBorderThicknessProperty, value);
            }
        }

        /// <summary>
        /// Thickness for the primary diagonal line. It is drawn only when Border has bit 16 set and
        /// this value is non-null.
        /// </summary>
        public Measure PrimaryDiagonalBorderThickness
        {
            get
            {
                return (Measure)GetValue(PrimaryDiagonalBorderThicknessProperty);
            }
            set
            {
                SetValue(PrimaryDiagonalBorderThicknessProperty, value);
            }
        }

        public Measure SecondaryDiagonalBorderThickness
        {
            get
            {
                return (Measure)GetValue(SecondaryDiagonalBorderThicknessProperty);
            }
            set
            {
                SetValue(SecondaryDiagonalBorderThicknessProperty, value);
            }
        }

        /// <summary>
        /// A region's line appears only when its bit is set here and its thickness is non-null. A
        /// value of 0 ends OnRender after the fills.
        /// </summary>
        public int Border
        {
            get
            {
                return (int)GetValue(BorderProperty);
            }
            set
            {
                SetValue(BorderProperty, value);
            }
        }
    }
}
