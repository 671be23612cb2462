using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using IxvoTran.Spreadsheet.Wpf;

namespace A {
    /// <summary>
    /// A figure used in border style editor controls.
    /// </summary>
    class BorderFigure : Control {
        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.Selected "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty SelectedProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.LeftBorderBrush "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty LeftBorderBrushProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.TopBorderBrush "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty TopBorderBrushProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.RightBorderBrush "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty RightBorderBrushProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.BottomBorderBrush "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty BottomBorderBrushProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.PrimaryDiagonalBorderBrush "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty PrimaryDiagonalBorderBrushProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.SecondaryDiagonalBorderBrush "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty SecondaryDiagonalBorderBrushProperty;


        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.LeftBorderDashStyle "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty LeftBorderDashStyleProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.TopBorderDashStyle "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty TopBorderDashStyleProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.RightBorderDashStyle "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty RightBorderDashStyleProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.BottomBorderDashStyle "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty BottomBorderDashStyleProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.PrimaryDiagonalBorderDashStyle "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty PrimaryDiagonalBorderDashStyleProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.SecondaryDiagonalBorderDashStyle "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty SecondaryDiagonalBorderDashStyleProperty;


        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.LeftBorderThickness "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty LeftBorderThicknessProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.TopBorderThickness "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty TopBorderThicknessProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.RightBorderThickness "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty RightBorderThicknessProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.BottomBorderThickness "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty BottomBorderThicknessProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.PrimaryDiagonalBorderThickness "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty PrimaryDiagonalBorderThicknessProperty;

        ///<summary>
        /// Identifies the <see cref="A.BorderFigure.SecondaryDiagonalBorderThickness "/> dependency property.
        ///</summary>
        public static readonly DependencyProperty SecondaryDiagonalBorderThicknessProperty;

        /// <summary>
        /// Identifies the <see cref="A.BorderFigure.Border"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderProperty;

        static BorderFigure() {
            // Selected and Border share one bit layout: 0x01 left, 0x02 top, 0x04 right, 0x08
            // bottom, 0x10 primary diagonal and 0x20 secondary diagonal. AffectsRender makes every
            // set redraw the control.
            SelectedProperty = DependencyProperty.Register(MHK.P(358), typeof(int),
                typeof(BorderFigure), new FrameworkPropertyMetadata(0,
                FrameworkPropertyMetadataOptions.AffectsRender));

            LeftBorderBrushProperty = DependencyProperty.Register(MHK.P(375), typeof(Brush),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

            TopBorderBrushProperty = DependencyProperty.Register(MHK.P(406), typeof(Brush),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

            RightBorderBrushProperty = DependencyProperty.Register(MHK.P(435), typeof(Brush),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

            // Only the bottom brush has a non-null default. OnRender also falls back to black
            // whenever a brush is null, so the other sides still draw in black.
            BottomBorderBrushProperty = DependencyProperty.Register(MHK.P(468), typeof(Brush),
                typeof(BorderFigure), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Black),
                FrameworkPropertyMetadataOptions.AffectsRender));

            PrimaryDiagonalBorderBrushProperty = DependencyProperty.Register(MHK.P(503), typeof(Brush),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

            SecondaryDiagonalBorderBrushProperty = DependencyProperty.Register(MHK.P(556), typeof(Brush),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));


            LeftBorderDashStyleProperty = DependencyProperty.Register(MHK.P(613), typeof(DashStyle),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

            TopBorderDashStyleProperty = DependencyProperty.Register(MHK.P(652), typeof(DashStyle),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

            RightBorderDashStyleProperty = DependencyProperty.Register(MHK.P(689), typeof(DashStyle),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

            BottomBorderDashStyleProperty = DependencyProperty.Register(MHK.P(730), typeof(DashStyle),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

            PrimaryDiagonalBorderDashStyleProperty = DependencyProperty.Register(MHK.P(773), typeof(DashStyle),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

            SecondaryDiagonalBorderDashStyleProperty = DependencyProperty.Register(MHK.P(834), typeof(DashStyle),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));


            // A thickness of null, the default, means the side is never drawn, even when its bit
            // in Border is set.
            LeftBorderThicknessProperty = DependencyProperty.Register(MHK.P(899), typeof(Measure),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

            TopBorderThicknessProperty = DependencyProperty.Register(MHK.P(938), typeof(Measure),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

            RightBorderThicknessProperty = DependencyProperty.Register(MHK.P(975), typeof(Measure),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

            BottomBorderThicknessProperty = DependencyProperty.Register(MHK.P(1016), typeof(Measure),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

            PrimaryDiagonalBorderThicknessProperty = DependencyProperty.Register(MHK.P(1059), typeof(Measure),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

            SecondaryDiagonalBorderThicknessProperty = DependencyProperty.Register(MHK.P(1120), typeof(Measure),
                typeof(BorderFigure), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

            // This is a bit mask of which borders OnRender strokes, using the same bit layout as
            // Selected.
            BorderProperty = DependencyProperty.Register(MHK.P(1185), typeof(int),
                typeof(BorderFigure), new FrameworkPropertyMetadata(0,
                FrameworkPropertyMetadataOptions.AffectsRender));
        }

        Path primaryDiagonalPath;
        Path topPath;
        Path rightPath;
        Path leftPath;
        Path bottomPath;
        Path secondaryDiagonalPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="BorderFigure"/> class with the default size.
        /// </summary>
        public BorderFigure()
            : this(200, 200) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BorderFigure"/> class with a specified size.
        /// </summary>
        /// <param name="width">The width of the figure.</param>
        /// <param name="height">The height of the figure.</param>
        public BorderFigure(int width, int height) {
            // UpdateGeometry runs explicitly at the end of this constructor, because OnRender and
            // OnMouseDown dereference the path fields without checks. They need geometry before
            // the first render or click.
            Width = width;
            Height = height;
            Selected = 0;
            UpdateGeometry();
        }

        /// <summary>
        /// Width or Height is NaN when the size is left to layout. In that case the path fields
        /// stay null, or keep their last geometry, until a numeric size arrives.
        /// </summary>
        void UpdateGeometry() {
            if (double.IsNaN(Width) || double.IsNaN(Height))
                return;

            // top
            topPath = new Path();
            // The Replace calls matter because ToString uses the current culture, while
            // Geometry.Parse needs '.' as the decimal mark. For example, 182.5 becomes "182,5" in
            // some cultures and is turned back into "182.5". At the default 200x200 size, this
            // area spans from x 5 to 195, with an inner edge at 180.
            topPath.Data = Geometry.Parse(MHK.P(32) + (Width - 5).ToString().Replace(',', '.') + MHK.P(59) +
                (Width - 20).ToString().Replace(',', '.') + MHK.P(76));

            // left
            leftPath = new Path();
            leftPath.Data = Geometry.Parse(MHK.P(119) + (Height - 20).ToString().Replace(',', '.') + MHK.P(184) +
                (Height - 5).ToString().Replace(',', '.') + MHK.P(201));

            // right
            rightPath = new Path();
            rightPath.Data = Geometry.Parse(MHK.P(206) + (Width - 5).ToString().Replace(',', '.') + MHK.P(59) +
                (Width - 5).ToString().Replace(',', '.') + MHK.P(211) +
                (Height - 5).ToString().Replace(',', '.') + MHK.P(216) +
                (Width - 20).ToString().Replace(',', '.') + MHK.P(211) +
                (Height - 20).ToString().Replace(',', '.') + MHK.P(216) +
                (Width - 20).ToString().Replace(',', '.') + MHK.P(223));

            // bottom
            bottomPath = new Path();
            bottomPath.Data = Geometry.Parse(MHK.P(206) +
                (Width - 5).ToString().Replace(',', '.') + MHK.P(211) +
                (Height - 5).ToString().Replace(',', '.') + MHK.P(184) +
                (Height - 5).ToString().Replace(',', '.') + MHK.P(236) +
                (Height - 20).ToString().Replace(',', '.') + MHK.P(216) +
                (Width - 20).ToString().Replace(',', '.') + MHK.P(211) +
                (Height - 20).ToString().Replace(',', '.') + MHK.P(201));

            // diagonal
            double offset = 5 * Math.Sqrt(2);
            primaryDiagonalPath = new Path();
            primaryDiagonalPath.Data = Geometry.Parse(MHK.P(206) + (20 + offset).ToString().Replace(',', '.') + MHK.P(255) +
                (Width - 20).ToString().Replace(',', '.') + MHK.P(211) +
                (Height - 20 - offset).ToString().Replace(',', '.') + MHK.P(216) +
                (Width - 20).ToString().Replace(',', '.') + MHK.P(211) +
                (Height - 20).ToString().Replace(',', '.') + MHK.P(216) +
                (Width - 20 - offset).ToString().Replace(',', '.') + MHK.P(211) +
                (Height - 20).ToString().Replace(',', '.') + MHK.P(236) +
                (20 + offset).ToString().Replace(',', '.') + MHK.P(274));

            // secondary diagonal
            secondaryDiagonalPath = new Path();
            secondaryDiagonalPath.Data = Geometry.Parse(MHK.P(206) + (Width - 20 - offset).ToString().Replace(',', '.') + MHK.P(255) +
                (Width - 20).ToString().Replace(',', '.') + MHK.P(305) +
                (Width - 20).ToString().Replace(',', '.') + MHK.P(211) +
                (20 + offset).ToString().Replace(',', '.') + MHK.P(316) +
                (20 + offset).ToString().Replace(',', '.') + MHK.P(211) +
                (Height - 20).ToString().Replace(',', '.') + MHK.P(319) +
                (Height - 20).ToString().Replace(',', '.') + MHK.P(319) +
                (Height - 20 - offset).ToString().Replace(',', '.') + MHK.P(201));
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            // A change to a property with either of these two names rebuilds the geometry.
            // InvalidateVisual is needed because the path fields are plain fields and do not
            // trigger a redraw by themselves.
            if (e.Property.Name == MHK.P(334) || e.Property.Name == MHK.P(345)) {
                UpdateGeometry();
                InvalidateVisual();
            }
        }

        protected override void OnRender(DrawingContext drawingContext) {
            base.OnRender(drawingContext);

            // A new brush and pen are created on every render. The selection pen is a 1.5-wide
            // dark red dashed outline.
            SolidColorBrush backgr = new SolidColorBrush(Color.FromRgb(240, 240, 240));
            Pen pen = new Pen(new SolidColorBrush(Colors.DarkRed), 1.5);
            pen.DashStyle = DashStyles.Dash;

            if ((Selected & 0x01) == 0x01) {
                drawingContext.DrawGeometry(backgr, pen, leftPath.Data);
            } else {
                // A default Pen has no brush, so an unselected area gets only the grey fill and no
                // outline. That fill still shows the clickable band.
                drawingContext.DrawGeometry(backgr, new Pen(), leftPath.Data);
            }
            if ((Selected & 0x02) == 0x02) {
                drawingContext.DrawGeometry(backgr, pen, topPath.Data);
            } else {
                drawingContext.DrawGeometry(backgr, new Pen(), topPath.Data);
            }
            if ((Selected & 0x04) == 0x04) {
                drawingContext.DrawGeometry(backgr, pen, rightPath.Data);
            } else {
                drawingContext.DrawGeometry(backgr, new Pen(), rightPath.Data);
            }
            if ((Selected & 0x08) == 0x08) {
                drawingContext.DrawGeometry(backgr, pen, bottomPath.Data);
            } else {
                drawingContext.DrawGeometry(backgr, new Pen(), bottomPath.Data);
            }
            if ((Selected & 0x10) == 0x10) {
                drawingContext.DrawGeometry(backgr, pen, primaryDiagonalPath.Data);
            } else {
                drawingContext.DrawGeometry(backgr, new Pen(), primaryDiagonalPath.Data);
            }
            if ((Selected & 0x20) == 0x20) {
                drawingContext.DrawGeometry(backgr, pen, secondaryDiagonalPath.Data);
            } else {
                drawingContext.DrawGeometry(backgr, new Pen(), secondaryDiagonalPath.Data);
            }

            Pen border;
            SolidColorBrush sccb = new SolidColorBrush(Colors.Black);

            // With Border at 0, only the selectable areas are drawn and no border lines appear.
            if (Border != 0) {
                if ((Border & 0x01) == 0x01) {
                    //left
                    if (LeftBorderThickness != null) {
                        // A null brush falls back to black. MVK.DK turns the Measure into the pen
                        // width.
                        border = new Pen(LeftBorderBrush ?? sccb, MVK.DK(LeftBorderThickness));
                        border.DashStyle = LeftBorderDashStyle;
                        // The clip keeps a thick or dashed pen inside this area's band so it does
                        // not spread into the neighbouring areas. Every PushClip must be matched
                        // by the Pop below it.
                        drawingContext.PushClip(leftPath.Data);
                        // 12.5 sits halfway between the 5 and 20 insets the geometry uses, so each
                        // border line runs down the middle of its band.
                        drawingContext.DrawLine(border, new Point(12.5, 12.5), new Point(12.5, Height - 12.5));
                        drawingContext.Pop();
                    }
                }
                if ((Border & 0x02) == 0x02) {
                    // top
                    if (TopBorderThickness != null) {
                        border = new Pen(TopBorderBrush ?? sccb, MVK.DK(TopBorderThickness));
                        border.DashStyle = TopBorderDashStyle;
                        drawingContext.PushClip(topPath.Data);
                        drawingContext.DrawLine(border, new Point(12.5, 12.5), new Point(Width - 12.5, 12.5));
                        drawingContext.Pop();
                    }
                }
                if ((Border & 0x04) == 0x04) {
                    // right
                    if (RightBorderThickness != null) {
                        border = new Pen(RightBorderBrush ?? sccb, MVK.DK(RightBorderThickness));
                        border.DashStyle = RightBorderDashStyle;
                        drawingContext.PushClip(rightPath.Data);
                        drawingContext.DrawLine(border, new Point(Width - 12.5, 12.5), new Point(Width - 12.5, Height - 12.5));
                        drawingContext.Pop();
                    }
                }
                if ((Border & 0x08) == 0x08) {
                    // bottom
                    if (BottomBorderThickness != null) {
                        border = new Pen(BottomBorderBrush ?? sccb, MVK.DK(BottomBorderThickness));
                        border.DashStyle = BottomBorderDashStyle;
                        drawingContext.PushClip(bottomPath.Data);
                        drawingContext.DrawLine(border, new Point(12.5, Height - 12.5), new Point(Width - 12.5, Height - 12.5));
                        drawingContext.Pop();
                    }
                }
                if ((Border & 0x10) == 0x10) {
                    // primary diag
                    if (PrimaryDiagonalBorderThickness != null) {
                        border = new Pen(PrimaryDiagonalBorderBrush ?? sccb, MVK.DK(PrimaryDiagonalBorderThickness));
                        border.DashStyle = PrimaryDiagonalBorderDashStyle;
                        drawingContext.PushClip(primaryDiagonalPath.Data);
                        drawingContext.DrawLine(border, new Point(12.5, 12.5), new Point(Width - 12.5, Height - 12.5));
                        drawingContext.Pop();
                    }
                }
                if ((Border & 0x20) == 0x20) {
                    // secondary diag
                    if (SecondaryDiagonalBorderThickness != null) {
                        border = new Pen(SecondaryDiagonalBorderBrush ?? sccb, MVK.DK(SecondaryDiagonalBorderThickness));
                        border.DashStyle = SecondaryDiagonalBorderDashStyle;
                        drawingContext.PushClip(secondaryDiagonalPath.Data);
                        drawingContext.DrawLine(border, new Point(Width - 12.5, 12.5), new Point(12.5, Height - 12.5));
                        drawingContext.Pop();
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e) {
            base.OnMouseDown(e);
            Point p = e.GetPosition(this);
            // Each area is hit-tested on its own, so a point inside two areas, such as where the
            // diagonals cross, toggles both bits in one click.
            if (leftPath.Data.GetFlattenedPathGeometry().FillContains(p)) {
                // This toggles the bit. The else-if test is always true when reached, so it works
                // as a plain else.
                if (!IsSelected(0x01)) {
                    Selected |= 0x01;
                } else if (IsSelected(0x01)) {
                    Selected &= ~0x01;
                }
            }
            if (topPath.Data.GetFlattenedPathGeometry().FillContains(p)) {
                if (!IsSelected(0x02)) {
                    Selected |= 0x02;
                } else if (IsSelected(0x02)) {
                    Selected &= ~0x02;
                }
            }
            if (rightPath.Data.GetFlattenedPathGeometry().FillContains(p)) {
                if (!IsSelected(0x04)) {
                    Selected |= 0x04;
                } else if (IsSelected(0x04)) {
                    Selected &= ~0x04;
                }
            }
            if (bottomPath.Data.GetFlattenedPathGeometry().FillContains(p)) {
                if (!IsSelected(0x08)) {
                    Selected |= 0x08;
                } else if (IsSelected(0x08)) {
                    Selected &= ~0x08;
                }
            }
            if (primaryDiagonalPath.Data.GetFlattenedPathGeometry().FillContains(p)) {
                if (!IsSelected(0x10)) {
                    Selected |= 0x10;
                } else if (IsSelected(0x10)) {
                    Selected &= ~0x10;
                }
            }
            if (secondaryDiagonalPath.Data.GetFlattenedPathGeometry().FillContains(p)) {
                if (!IsSelected(0x20)) {
                    Selected |= 0x20;
                } else if (IsSelected(0x20)) {
                    Selected &= ~0x20;
                }
            }
        }

        /// <summary>
        /// Tests a specific border for selection.
        /// </summary>
        /// <param name="i">Border to be tested.</param>
        /// <returns>True if the specified border is selected.</returns>
        public bool IsSelected(int i) {
            // When i holds several bits, this returns true only if all of them are set. An i of 0
            // always returns true.
            return (Selected & i) == i;
        }

        /// <summary>
        /// Gets or sets a bit mask of the selected borders.
        /// </summary>
        public int Selected {
            get { return (int)GetValue(SelectedProperty); }
            set { SetValue(SelectedProperty, value); }
        }

        ///<summary>
        /// Gets or sets the brush of the left border.
        ///</summary>
        public Brush LeftBorderBrush {
            get { return (Brush)GetValue(LeftBorderBrushProperty); }
            set { SetValue(LeftBorderBrushProperty, value); }
        }

        ///<summary>
        /// Gets or sets the brush of the top border.
        ///</summary>
        public Brush TopBorderBrush {
            get { return (Brush)GetValue(TopBorderBrushProperty); }
            set { SetValue(TopBorderBrushProperty, value); }
        }

        ///<summary>
        /// Gets or sets the brush of the right border.
        ///</summary>
        public Brush RightBorderBrush {
            get { return (Brush)GetValue(RightBorderBrushProperty); }
            set { SetValue(RightBorderBrushProperty, value); }
        }

        ///<summary>
        /// Gets or sets the brush of the bottom border.
        ///</summary>
        public Brush BottomBorderBrush {
            get { return (Brush)GetValue(BottomBorderBrushProperty); }
            set { SetValue(BottomBorderBrushProperty, value); }
        }

        ///<summary>
        /// Gets or sets the brush of the primary diagonal border.
        ///</summary>
        public Brush PrimaryDiagonalBorderBrush {
            get { return (Brush)GetValue(PrimaryDiagonalBorderBrushProperty); }
            set { SetValue(PrimaryDiagonalBorderBrushProperty, value); }
        }

        ///<summary>
        /// Gets or sets the brush of the secondary diagonal border.
        ///</summary>
        public Brush SecondaryDiagonalBorderBrush {
            get { return (Brush)GetValue(SecondaryDiagonalBorderBrushProperty); }
            set { SetValue(SecondaryDiagonalBorderBrushProperty, value); }
        }


        ///<summary>
        /// Gets or sets the dash style of the left border.
        ///</summary>
        public DashStyle LeftBorderDashStyle {
            get { return (DashStyle)GetValue(LeftBorderDashStyleProperty); }
            set { SetValue(LeftBorderDashStyleProperty, value); }
        }

        ///<summary>
        /// Gets or sets the dash style of the top border.
        ///</summary>
        public DashStyle TopBorderDashStyle {
            get { return (DashStyle)GetValue(TopBorderDashStyleProperty); }
            set { SetValue(TopBorderDashStyleProperty, value); }
        }

        ///<summary>
        /// Gets or sets the dash style of the right border.
        ///</summary>
        public DashStyle RightBorderDashStyle {
            get { return (DashStyle)GetValue(RightBorderDashStyleProperty); }
            set { SetValue(RightBorderDashStyleProperty, value); }
        }

        ///<summary>
        /// Gets or sets the dash style of the bottom border.
        ///</summary>
        public DashStyle BottomBorderDashStyle {
            get { return (DashStyle)GetValue(BottomBorderDashStyleProperty); }
            set { SetValue(BottomBorderDashStyleProperty, value); }
        }

        ///<summary>
        /// Gets or sets the dash style of the primary diagonal border.
        ///</summary>
        public DashStyle PrimaryDiagonalBorderDashStyle {
            get { return (DashStyle)GetValue(PrimaryDiagonalBorderDashStyleProperty); }
            set { SetValue(PrimaryDiagonalBorderDashStyleProperty, value); }
        }

        ///<summary>
        /// Gets or sets the dash style of the secondary diagonal border.
        ///</summary>
        public DashStyle SecondaryDiagonalBorderDashStyle {
            get { return (DashStyle)GetValue(SecondaryDiagonalBorderDashStyleProperty); }
            set { SetValue(SecondaryDiagonalBorderDashStyleProperty, value); }
        }


        ///<summary>
        /// Gets or sets the thickness of the left border.
        ///</summary>
        public Measure LeftBorderThickness {
            get { return (Measure)GetValue(LeftBorderThicknessProperty); }
            set { SetValue(LeftBorderThicknessProperty, value); }
        }

        ///<summary>
        /// Gets or sets the thickness of the top border.
        ///</summary>
        public Measure TopBorderThickness {
            get { return (Measure)GetValue(TopBorderThicknessProperty); }
            set { SetValue(TopBorderThicknessProperty, value); }
        }

        ///<summary>
        /// Gets or sets the thickness of the right border.
        ///</summary>
        public Measure RightBorderThickness {
            get { return (Measure)GetValue(RightBorderThicknessProperty); }
            set { SetValue(RightBorderThicknessProperty, value); }
        }

        ///<summary>
        /// Gets or sets the thickness of the bottom border.
        ///</summary>
        public Measure BottomBorderThickness {
            get { return (Measure)GetValue(BottomBorderThicknessProperty); }
            set { SetValue(BottomBorderThicknessProperty, value); }
        }

        ///<summary>
        /// Gets or sets the thickness of the primary diagonal border.
        ///</summary>
        public Measure PrimaryDiagonalBorderThickness {
            get { return (Measure)GetValue(PrimaryDiagonalBorderThicknessProperty); }
            set { SetValue(PrimaryDiagonalBorderThicknessProperty, value); }
        }

        ///<summary>
        /// Gets or sets the thickness of the secondary diagonal border.
        ///</summary>
        public Measure SecondaryDiagonalBorderThickness {
            get { return (Measure)GetValue(SecondaryDiagonalBorderThicknessProperty); }
            set { SetValue(SecondaryDiagonalBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets which borders should be rendered.
        /// </summary>
        public int Border {
            get { return (int)GetValue(BorderProperty); }
            set { SetValue(BorderProperty, value); }
        }
    }
}
