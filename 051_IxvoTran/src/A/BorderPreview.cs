/*
 * A WPF control that previews a cell's borders as six regions which the user can click to toggle.
 * CreatePath builds one Path geometry per region from the current Width and Height. OnRender fills
 * each region, outlines the ones whose bit is set in Selected, and then draws each border whose
 * bit is set in Border, clipped to its region. OnMouseDown hit-tests a click against the same
 * geometries and flips bits in Selected. Both Selected and Border use 1, 2, 4, 8, 16 and 32 for
 * the left, top, right, bottom, primary diagonal and secondary diagonal borders, and the
 * geometries must be built before rendering or hit-testing.
 */
using IxvoTran.Spreadsheet.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System;
using System.Globalization;
using Path = System.Windows.Shapes.Path;

namespace A
{
    /// <summary>
    /// Draws with OnRender instead of a template, so its whole look comes from the geometries and
    /// the dependency properties declared below.
    /// </summary>
    class BorderPreview : Control
    {
        /// <summary>
        /// The six region geometries, filled in by CreatePath and read by OnRender (fill, outline
        /// and clip) and OnMouseDown (hit-test); they stay null until CreatePath runs with both
        /// Width and Height set.
        /// </summary>
        Path borderRectPath, containedRectPath, rightLinePath,
            bottomLinePath, descendingLinePath, ascendingLinePath;

        /// <summary>
        /// Bitmask of regions the user has toggled, using the same bit values as Border;
        /// AffectsRender makes every click that changes it repaint the control without an explicit
        /// InvalidateVisual.
        /// </summary>
        public static readonly DependencyProperty SelectedProperty =
            DependencyProperty.Register("Selected", typeof(int),
            typeof(BorderPreview), new FrameworkPropertyMetadata((int)0,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Brush for the left border line; a null value falls back to a black brush when OnRender
        /// builds the pen.
        /// </summary>
        public static readonly DependencyProperty LeftBorderBrushProperty =
            DependencyProperty.Register("LeftBorderBrush", typeof(Brush),
            typeof(BorderPreview), new FrameworkPropertyMetadata((Brush)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty TopBorderBrushProperty =
            DependencyProperty.Register("TopBorderBrush", typeof(Brush),
            typeof(BorderPreview), new FrameworkPropertyMetadata((Brush)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty RightBorderBrushProperty =
            DependencyProperty.Register("RightBorderBrush", typeof(Brush),
            typeof(BorderPreview), new FrameworkPropertyMetadata((Brush)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Unlike the other five brushes this one defaults to black; that default brush instance is
        /// shared by every BorderPreview that does not set its own value.
        /// </summary>
        public static readonly DependencyProperty BottomBorderBrushProperty =
            DependencyProperty.Register("BottomBorderBrush", typeof(Brush),
            typeof(BorderPreview), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Black),
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty PrimaryDiagonalBorderBrushProperty =
            DependencyProperty.Register("PrimaryDiagonalBorderBrush", typeof(Brush),
            typeof(BorderPreview), new FrameworkPropertyMetadata((Brush)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty SecondaryDiagonalBorderBrushProperty =
            DependencyProperty.Register("SecondaryDiagonalBorderBrush", typeof(Brush),
            typeof(BorderPreview), new FrameworkPropertyMetadata((Brush)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Dash style copied onto the left border pen as is; each side and diagonal has its own
        /// dash style property below.
        /// </summary>
        public static readonly DependencyProperty LeftBorderDashStyleProperty =
            DependencyProperty.Register("LeftBorderDashStyle", typeof(DashStyle),
            typeof(BorderPreview), new FrameworkPropertyMetadata((DashStyle)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty TopBorderDashStyleProperty =
            DependencyProperty.Register("TopBorderDashStyle", typeof(DashStyle),
            typeof(BorderPreview), new FrameworkPropertyMetadata((DashStyle)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty RightBorderDashStyleProperty =
            DependencyProperty.Register("RightBorderDashStyle", typeof(DashStyle),
            typeof(BorderPreview), new FrameworkPropertyMetadata((DashStyle)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty BottomBorderDashStyleProperty =
            DependencyProperty.Register("BottomBorderDashStyle", typeof(DashStyle),
            typeof(BorderPreview), new FrameworkPropertyMetadata((DashStyle)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty PrimaryDiagonalBorderDashStyleProperty =
            DependencyProperty.Register("PrimaryDiagonalBorderDashStyle", typeof(DashStyle),
            typeof(BorderPreview), new FrameworkPropertyMetadata((DashStyle)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty SecondaryDiagonalBorderDashStyleProperty =
            DependencyProperty.Register("SecondaryDiagonalBorderDashStyle", typeof(DashStyle),
            typeof(BorderPreview), new FrameworkPropertyMetadata((DashStyle)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Thickness of the left border; while it is null OnRender skips the left line even if bit
        /// 1 of Border is set.
        /// </summary>
        public static readonly DependencyProperty LeftBorderThicknessProperty =
            DependencyProperty.Register("LeftBorderThickness", typeof(Measure),
            typeof(BorderPreview), new FrameworkPropertyMetadata((Measure)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty TopBorderThicknessProperty =
            DependencyProperty.Register("TopBorderThickness", typeof(Measure),
            typeof(BorderPreview), new FrameworkPropertyMetadata((Measure)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty RightBorderThicknessProperty =
            DependencyProperty.Register("RightBorderThickness", typeof(Measure),
            typeof(BorderPreview), new FrameworkPropertyMetadata((Measure)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty BottomBorderThicknessProperty =
            DependencyProperty.Register("BottomBorderThickness", typeof(Measure),
            typeof(BorderPreview), new FrameworkPropertyMetadata((Measure)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty PrimaryDiagonalBorderThicknessProperty =
            DependencyProperty.Register("PrimaryDiagonalBorderThickness", typeof(Measure),
            typeof(BorderPreview), new FrameworkPropertyMetadata((Measure)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty SecondaryDiagonalBorderThicknessProperty =
            DependencyProperty.Register("SecondaryDiagonalBorderThickness", typeof(Measure),
            typeof(BorderPreview), new FrameworkPropertyMetadata((Measure)null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Bitmask of the borders that exist and are drawn; 0 means OnRender stops after painting
        /// the regions.
        /// </summary>
        public static readonly DependencyProperty BorderProperty =
            DependencyProperty.Register("Border", typeof(int),
            typeof(BorderPreview), new FrameworkPropertyMetadata((int)0,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public BorderPreview()
            : this(200, 200)
        {

        }

        /// <summary>
        /// Setting Width fires OnPropertyChanged while Height is still NaN, so that CreatePath call
        /// returns early; setting Height then builds the paths, and the explicit CreatePath below
        /// builds them again with the same size.
        /// </summary>
        public BorderPreview(int width, int height)
        {
            this.Width = width;
            this.Height = height;
            // Writes the default value again so the control starts with no region outlined.
            Selected = 0;
            CreatePath();
        }

        /// <summary>
        /// Rebuilds all six geometries from Width and Height, and is called from the constructor
        /// and after every size change.
        /// </summary>
        void CreatePath()
        {
            // With either size unset there are no coordinates to work with, so the previous
            // geometries, or null at first, are kept.
            if (Double.IsNaN(this.Width) || Double.IsNaN(this.Height))
            {
                return;
            }

            // Region whose outline shows bit 2 and whose geometry clips the top border line.
            borderRectPath = new Path();
            borderRectPath.Data = Geometry.Parse(
                "M 15,5 "
                + (this.Width - 5).ToString() + ",5 "
                + (this.Width - 20).ToString() + @" Z");
            // Region for bit 1, also used to clip the left border line.
            containedRectPath = new Path();
            containedRectPath.Data = Geometry.Parse(
                "M 20,20 "
                + (this.Height - 20).ToString() + " 20 "
                + (this.Height - 5).ToString() + @" Z");
            // Region for bit 4, also used to clip the right border line at x = Width - 12.5.
            rightLinePath = new Path();
            rightLinePath.Data = Geometry.Parse(
                "M 15,5 "
                + (this.Width - 5).ToString() + ",5 "
                + (this.Width - 5).ToString() + " " + (this.Height - 5).ToString() + " 15 "
                + (this.Width - 20).ToString() + " " + (this.Height - 20).ToString() + " 15 "
                + (this.Width - 20).ToString() + ",20" + @" Z");
            // Region for bit 8, also used to clip the bottom border line at y = Height - 12.5.
            bottomLinePath = new Path();
            bottomLinePath.Data = Geometry.Parse(
                "M 15,5 "
                + (this.Width - 5).ToString() + " " + (this.Height - 5).ToString() + " 20 "
                + (this.Height - 5).ToString() + " 10 "
                + (this.Height - 20).ToString() + " 15 "
                + (this.Width - 20).ToString() + " " + (this.Height - 20).ToString() + @" Z");
            // About 7.07; for a 45-degree line, shifting it by this amount horizontally or
            // vertically moves it 5 units at right angles, which sets the width of the diagonal
            // bands.
            double diagonal = 5 * Math.Sqrt(2);
            // Band around the top-left to bottom-right diagonal, used for bit 16 and to clip the
            // primary diagonal line.
            descendingLinePath = new Path();
            // The diagonal offsets are not whole numbers, so they are formatted with
            // InvariantCulture to keep a period as the decimal separator that the path markup
            // syntax needs.
            descendingLinePath.Data = Geometry.Parse(
                "M 15,5 "
                + (20 + diagonal).ToString(CultureInfo.InvariantCulture) + " 25 "
                + (this.Width - 20).ToString(CultureInfo.InvariantCulture) + " " + (this.Height - 20 - diagonal).ToString(CultureInfo.InvariantCulture) + " 15 "
                + (this.Width - 20).ToString(CultureInfo.InvariantCulture) + " " + (this.Height - 20).ToString(CultureInfo.InvariantCulture) + " 15 "
                + (this.Width - 20 - diagonal).ToString(CultureInfo.InvariantCulture) + " " + (this.Height - 20).ToString(CultureInfo.InvariantCulture) + " 10 "
                + (20 + diagonal).ToString(CultureInfo.InvariantCulture) + @" Z");
            // Band around the top-right to bottom-left diagonal, used for bit 32 and to clip the
            // secondary diagonal line.
            ascendingLinePath = new Path();
            ascendingLinePath.Data = Geometry.Parse(
                "M 15,5 "
                + (this.Width - 20 - diagonal).ToString(CultureInfo.InvariantCulture) + " 25 "
                + (this.Width - 20).ToString() + " 20 "
                + (this.Width - 20).ToString() + " " + (20 + diagonal).ToString(CultureInfo.InvariantCulture) + " 15 "
                + (20 + diagonal).ToString(CultureInfo.InvariantCulture) + " " + (this.Height - 20).ToString() + " 20 "
                + (this.Height - 20).ToString() + " 20 "
                + (this.Height - 20 - diagonal).ToString(CultureInfo.InvariantCulture) + @" Z");
        }
        /// <summary>
        /// Width and Height affect measure, not render, so the geometries are rebuilt here and a
        /// repaint is requested explicitly; without this the old regions would be drawn and
        /// hit-tested at the old size.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property.Name == "Height" || e.Property.Name == "Width")
            {
                CreatePath();
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// Paints the regions in a fixed order, so where they overlap a later fill covers an
        /// earlier one, and then draws the borders on top.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // Background and dashed dark-red outline pen are created on each render and reused for
            // all six regions.
            SolidColorBrush background = new SolidColorBrush(Color.FromRgb(240, 240, 240));
            Pen pen = new Pen(new SolidColorBrush(Colors.DarkRed), 1.5);
            pen.DashStyle = DashStyles.Dash;

            // A region with its bit set in Selected gets the dashed outline; the others get a
            // default Pen, which has no brush and so draws no outline.
            if (IsSelected(1))
            {
                drawingContext.DrawGeometry(background, pen, containedRectPath.Data);
            }
            else
            {
                drawingContext.DrawGeometry(background, new Pen(), containedRectPath.Data);
            }
            if (IsSelected(2))
            {
                drawingContext.DrawGeometry(background, pen, borderRectPath.Data);
            }
            else
            {
                drawingContext.DrawGeometry(background, new Pen(), borderRectPath.Data);
            }
            if (IsSelected(4))
            {
                drawingContext.DrawGeometry(background, pen, rightLinePath.Data);
            }
            else
            {
                drawingContext.DrawGeometry(background, new Pen(), rightLinePath.Data);
            }
            if (IsSelected(8))
            {
                drawingContext.DrawGeometry(background, pen, bottomLinePath.Data);
            }
            else
            {
                drawingContext.DrawGeometry(background, new Pen(), bottomLinePath.Data);
            }
            if (IsSelected(16))
            {
                drawingContext.DrawGeometry(background, pen, descendingLinePath.Data);
            }
            else
            {
                drawingContext.DrawGeometry(background, new Pen(), descendingLinePath.Data);
            }
            if (IsSelected(32))
            {
                drawingContext.DrawGeometry(background, pen, ascendingLinePath.Data);
            }
            else
            {
                drawingContext.DrawGeometry(background, new Pen(), ascendingLinePath.Data);
            }

            SolidColorBrush defaultColor = new SolidColorBrush(Colors.Black);

            // With no borders set the preview shows only the regions and any selection outlines.
            if (Border == 0)
            {
                return;
            }

            // Bit 1 is the left border, drawn as a vertical line at x = 12.5; with the default 200
            // by 200 size it runs from y 12.5 to 187.5.
            if ((Border & 1) == 1)
            {
                Pen penBorder = null;
                // A null thickness means there is nothing to draw for this side, even though its
                // Border bit is set.
                if (this.LeftBorderThickness != null)
                {
                    // Missing brush falls back to black; the pen width is whatever AGT.ET returns
                    // for the thickness Measure.
                    penBorder = new Pen(this.LeftBorderBrush ?? defaultColor, AGT.ET(this.LeftBorderThickness));
                    penBorder.DashStyle = this.LeftBorderDashStyle;
                    // Clipping to the left region keeps the line, however thick, inside that
                    // region; each PushClip is matched by the Pop after the line so later draws
                    // are not clipped.
                    drawingContext.PushClip(containedRectPath.Data);
                    drawingContext.DrawLine(penBorder, new Point(12.5, 12.5), new Point(12.5, this.Height - 12.5));
                    drawingContext.Pop();
                }
            }
            // Bit 2 is the top border, a horizontal line at y = 12.5 clipped to borderRectPath.
            if ((Border & 2) == 2)
            {
                Pen penBorder = null;
                if (this.TopBorderThickness != null)
                {
                    penBorder = new Pen(this.TopBorderBrush ?? defaultColor, AGT.ET(this.TopBorderThickness));
                    penBorder.DashStyle = this.TopBorderDashStyle;
                    drawingContext.PushClip(borderRectPath.Data);
                    drawingContext.DrawLine(penBorder, new Point(12.5, 12.5), new Point(this.Width - 12.5, 12.5));
                    drawingContext.Pop();
                }
            }
            // Bit 4 is the right border, a vertical line at x = Width - 12.5 clipped to the right
            // region.
            if ((Border & 4) == 4)
            {
                Pen penBorder = null;
                if (this.RightBorderThickness != null)
                {
                    penBorder = new Pen(this.RightBorderBrush ?? defaultColor, AGT.ET(this.RightBorderThickness));
                    penBorder.DashStyle = this.RightBorderDashStyle;
                    drawingContext.PushClip(rightLinePath.Data);
                    drawingContext.DrawLine(penBorder, new Point(this.Width - 12.5, 12.5), new Point(this.Width - 12.5, this.Height - 12.5));
                    drawingContext.Pop();
                }
            }
            // Bit 8 is the bottom border, a horizontal line at y = Height - 12.5 clipped to the
            // bottom region.
            if ((Border & 8) == 8)
            {
                Pen penBorder = null;
                if (this.BottomBorderThickness != null)
                {
                    penBorder = new Pen(this.BottomBorderBrush ?? defaultColor, AGT.ET(this.BottomBorderThickness));
                    penBorder.DashStyle = this.BottomBorderDashStyle;
                    drawingContext.PushClip(bottomLinePath.Data);
                    drawingContext.DrawLine(penBorder, new Point(12.5, this.Height - 12.5), new Point(this.Width - 12.5, this.Height - 12.5));
                    drawingContext.Pop();
                }
            }
            // Bit 16 is the primary diagonal, drawn from the top-left point (12.5, 12.5) to the
            // bottom-right point.
            if ((Border & 16) == 16)
            {
                Pen penBorder = null;
                if (this.PrimaryDiagonalBorderThickness != null)
                {
                    penBorder = new Pen(this.PrimaryDiagonalBorderBrush ?? defaultColor, AGT.ET(this.PrimaryDiagonalBorderThickness));
                    penBorder.DashStyle = this.PrimaryDiagonalBorderDashStyle;
                    drawingContext.PushClip(descendingLinePath.Data);
                    drawingContext.DrawLine(penBorder, new Point(12.5, 12.5), new Point(this.Width - 12.5, this.Height - 12.5));
                    drawingContext.Pop();
                }
            }

            // Bit 32 is the secondary diagonal, drawn from the top-right point to the bottom-left
            // point.
            if ((Border & 32) == 32)
            {
                Pen penBorder = null;
                if (this.SecondaryDiagonalBorderThickness != null)
                {
                    penBorder = new Pen(this.SecondaryDiagonalBorderBrush ?? defaultColor, AGT.ET(this.SecondaryDiagonalBorderThickness));
                    penBorder.DashStyle = this.SecondaryDiagonalBorderDashStyle;
                    drawingContext.PushClip(ascendingLinePath.Data);
                    drawingContext.DrawLine(penBorder, new Point(this.Width - 12.5, 12.5), new Point(12.5, this.Height - 12.5));
                    drawingContext.Pop();
                }
            }
        }

        /// <summary>
        /// Toggles the bit of each region that contains the click; the regions are tested one after
        /// another, so a click where two regions overlap flips both bits.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            // Position is taken relative to this control, the same space in which CreatePath
            // placed the geometries.
            Point mousePosition = e.GetPosition(this);
            // Each region is flattened to line segments before the fill test, once per click and
            // per region.
            if (containedRectPath.Data.GetFlattenedPathGeometry().FillContains(mousePosition))
            {
                // Toggle rule: a clear bit is set and a set bit is cleared; for example Selected =
                // 5 (left and right) and a click in the left region gives Selected = 4.
                if (!IsSelected(1))
                {
                    Selected |= 1;
                }
                else
                {
                    if (containedRectPath.Data.GetFlattenedPathGeometry().FillContains(mousePosition))
                    {
                        if (IsSelected(1))
                        {
                            Selected &= ~1;
                        }
                    }
                }
            }
            // This if has no braces, so it governs only the if/else directly below it.
            if (borderRectPath.Data.GetFlattenedPathGeometry().FillContains(mousePosition))
                if (!IsSelected(2))
                {
                    Selected |= 2;
                }
                else
                {
                    if (borderRectPath.Data.GetFlattenedPathGeometry().FillContains(mousePosition))
                    {
                        Selected &= ~2;
                    }
                }
            // Same toggle for the right region; with Selected = 5 a click here gives Selected = 1.
            if (rightLinePath.Data.GetFlattenedPathGeometry().FillContains(mousePosition))
            {
                if (!IsSelected(4))
                {
                    Selected |= 4;
                }
                else
                {
                    if (rightLinePath.Data.GetFlattenedPathGeometry().FillContains(mousePosition))
                    {
                        if (IsSelected(4))
                        {
                            Selected &= ~4;
                        }
                    }
                }
            }
            // Same toggle for the bottom region, bit 8.
            if (bottomLinePath.Data.GetFlattenedPathGeometry().FillContains(mousePosition))
            {
                if (!IsSelected(8))
                {
                    Selected |= 8;
                }
                else
                {
                    if (bottomLinePath.Data.GetFlattenedPathGeometry().FillContains(mousePosition))
                    {
                        Selected &= ~8;
                    }
                }
            }
            // Same toggle for the primary diagonal band, bit 16.
            if (descendingLinePath.Data.GetFlattenedPathGeometry().FillContains(mousePosition))
            {
                if (!IsSelected(16))
                {
                    Selected |= 16;
                }
                else
                {
                    if (descendingLinePath.Data.GetFlattenedPathGeometry().FillContains(mousePosition))
                    {
                        Selected &= ~16;
                    }
                }
            }
            // Same toggle for the secondary diagonal band, bit 32.
            if (ascendingLinePath.Data.GetFlattenedPathGeometry().FillContains(mousePosition))
            {
                if (!IsSelected(32))
                {
                    Selected |= 32;
                }
                else
                {
                    if (ascendingLinePath.Data.GetFlattenedPathGeometry().FillContains(mousePosition))
                    {
                        Selected &= ~32;
                    }
                }
            }
        }

        /// <summary>
        /// True only when every bit of the mask is set in Selected; with Selected = 6,
        /// IsSelected(2) is true and IsSelected(3) is false, and a mask of 0 is always true.
        /// </summary>
        public bool IsSelected(int border) {
            return (this.Selected & border) == border;
        }

        /// <summary>
        /// Wrapper over SelectedProperty; setting it from code repaints just as a click does.
        /// </summary>
        public int Selected {
            get { return (int)GetValue(SelectedProperty); }
            set { SetValue(SelectedProperty, value); }
        }

        /// <summary>
        /// The brush, dash style and thickness wrappers below only read and write their dependency
        /// properties; OnRender reads them for each border whose Border bit is set.
        /// </summary>
        public Brush LeftBorderBrush {
            get { return (Brush)GetValue(LeftBorderBrushProperty); }
            set { SetValue(LeftBorderBrushProperty, value); }
        }
        public Brush TopBorderBrush {
            get { return (Brush)GetValue(TopBorderBrushProperty); }
            set { SetValue(TopBorderBrushProperty, value); }
        }
        public Brush RightBorderBrush {
            get { return (Brush)GetValue(RightBorderBrushProperty); }
            set { SetValue(RightBorderBrushProperty, value); }
        }
        public Brush BottomBorderBrush {
            get { return (Brush)GetValue(BottomBorderBrushProperty); }
            set { SetValue(BottomBorderBrushProperty, value); }
        }
        public Brush PrimaryDiagonalBorderBrush {
            get { return (Brush)GetValue(PrimaryDiagonalBorderBrushProperty); }
            set { SetValue(PrimaryDiagonalBorderBrushProperty, value); }
        }
        public Brush SecondaryDiagonalBorderBrush {
            get { return (Brush)GetValue(SecondaryDiagonalBorderBrushProperty); }
            set { SetValue(SecondaryDiagonalBorderBrushProperty, value); }
        }
        public DashStyle LeftBorderDashStyle {
            get { return (DashStyle)GetValue(LeftBorderDashStyleProperty); }
            set { SetValue(LeftBorderDashStyleProperty, value); }
        }
        public DashStyle TopBorderDashStyle {
            get { return (DashStyle)GetValue(TopBorderDashStyleProperty); }
            set { SetValue(TopBorderDashStyleProperty, value); }
        }
        public DashStyle RightBorderDashStyle {
            get { return (DashStyle)GetValue(RightBorderDashStyleProperty); }
            set { SetValue(RightBorderDashStyleProperty, value); }
        }
        public DashStyle BottomBorderDashStyle {
            get { return (DashStyle)GetValue(BottomBorderDashStyleProperty); }
            set { SetValue(BottomBorderDashStyleProperty, value); }
        }
        public DashStyle PrimaryDiagonalBorderDashStyle {
            get { return (DashStyle)GetValue(PrimaryDiagonalBorderDashStyleProperty); }
            set { SetValue(PrimaryDiagonalBorderDashStyleProperty, value); }
        }
        public DashStyle SecondaryDiagonalBorderDashStyle {
            get { return (DashStyle)GetValue(SecondaryDiagonalBorderDashStyleProperty); }
            set { SetValue(SecondaryDiagonalBorderDashStyleProperty, value); }
        }
        /// <summary>
        /// Thickness wrappers; a null value for a side or diagonal disables its line in OnRender.
        /// </summary>
        public Measure LeftBorderThickness {
            get { return (Measure)GetValue(LeftBorderThicknessProperty); }
            set { SetValue(LeftBorderThicknessProperty, value); }
        }
        public Measure TopBorderThickness {
            get { return (Measure)GetValue(TopBorderThicknessProperty); }
            set { SetValue(TopBorderThicknessProperty, value); }
        }
        public Measure RightBorderThickness {
            get { return (Measure)GetValue(RightBorderThicknessProperty); }
            set { SetValue(RightBorderThicknessProperty, value); }
        }
        public Measure BottomBorderThickness {
            get { return (Measure)GetValue(BottomBorderThicknessProperty); }
            set { SetValue(BottomBorderThicknessProperty, value); }
        }
        public Measure PrimaryDiagonalBorderThickness {
            get { return (Measure)GetValue(PrimaryDiagonalBorderThicknessProperty); }
            set { SetValue(PrimaryDiagonalBorderThicknessProperty, value); }
        }
        public Measure SecondaryDiagonalBorderThickness {
            get { return (Measure)GetValue(SecondaryDiagonalBorderThicknessProperty); }
            set { SetValue(SecondaryDiagonalBorderThicknessProperty, value); }
        }
        /// <summary>
        /// Wrapper over BorderProperty; any change repaints the control because the property
        /// affects render.
        /// </summary>
        public int Border {
            get { return (int)GetValue(BorderProperty); }
            set { SetValue(BorderProperty, value); }
        }
    }
}
