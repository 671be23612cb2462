using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Shapes;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Displays cell values of a <see cref="Worksheet"/>.
    /// </summary>
    [TemplatePart(Name = "PART_RootContainer", Type = typeof(Grid))]
    internal class WorksheetView : Control
    {
        bool drawPartialCells, forceFit;
        int columnCount, rowCount;
        int originColumn, originRow;
        bool isMainView;

        // Dependency properties
        /// <summary>
        /// Identifies the <see cref="ShowRowHeaders"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowRowHeadersProperty =
            DependencyProperty.Register("ShowRowHeaders", typeof(bool), typeof(WorksheetView), new PropertyMetadata(true));
        
        /// <summary>
        /// Identifies the <see cref="ShowColumnHeaders"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowColumnHeadersProperty =
            DependencyProperty.Register("ShowColumnHeaders", typeof(bool), typeof(WorksheetView), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="ShowGridLines"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowGridLinesProperty =
            DependencyProperty.Register("ShowGridLines", typeof(bool), typeof(WorksheetView), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="ShowHeaders"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowHeadersProperty =
            DependencyProperty.Register("ShowHeaders", typeof(bool), typeof(WorksheetView), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="FirstRow "/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstRowProperty =
            DependencyProperty.Register("FirstRow", typeof(int), typeof(WorksheetView));

        /// <summary>
        /// Identifies the <see cref="FirstColumn"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstColumnProperty =
            DependencyProperty.Register("FirstColumn", typeof(int), typeof(WorksheetView));

        /// <summary>
        /// Identifies the <see cref="LastRow"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LastRowProperty =
            DependencyProperty.Register("LastRow", typeof(int?), typeof(WorksheetView));

        /// <summary>
        /// Identifies the <see cref="LastColumn"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LastColumnProperty =
            DependencyProperty.Register("LastColumn", typeof(int?), typeof(WorksheetView));

        WorkbookView workbook;
        Worksheet ws;

        Grid rootContainer;
        SelectionLayer selectionLayer;
        CellLayer cellLayer;
        BorderLayer borderLayer;
        GridLineLayer gridLineLayer;
        BorderAdjustmentLayer borderAdjustmentLayer;
        HeaderLayer headerLayer;
        HiddenIndicationLayer hiddenIndicationLayer;
        ArrowLayer arrowLayer;

        Canvas movingCellCanvas, validationCanvas;

        StateButton dropdownValidationButton;
        List<AutoFilterButton> autoFilterButtons;

        TextBlock watermark;
        Rectangle movingIndicatorRectangle, autoFillIndicatorRectangle;

        bool suspendRendering = false;

        static WorksheetView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WorksheetView), new FrameworkPropertyMetadata(typeof(WorksheetView)));
        }

        // ---- initialization ----

        /// <summary>
        /// Initializes a new instance of the <see cref="WorksheetView"/> class with a specified reference to a workbook.
        /// </summary>
        public WorksheetView(WorkbookView workbook)
        {
            this.workbook = workbook;
            this.drawPartialCells = true;
        }

        /// <summary>
        /// Called when <see cref="Control.ApplyTemplate"/> is invoked.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Reapplying the template discards the layers of the previous template part before new
            // ones are created.
            if (rootContainer != null)
                rootContainer.Children.Clear();

            // The control cannot render without this part, so a template lacking it fails
            // immediately.
            rootContainer = (GetTemplateChild("PART_RootContainer") as Grid);
            if (rootContainer == null)
                throw new NullReferenceException("Missing PART_RootContainer from WorksheetView control template");

            gridLineLayer = new GridLineLayer();
            selectionLayer = new SelectionLayer();
            cellLayer = new CellLayer();
            borderLayer = new BorderLayer();
            hiddenIndicationLayer = new HiddenIndicationLayer();
            headerLayer = new HeaderLayer();
            arrowLayer = new ArrowLayer();
            borderAdjustmentLayer = new BorderAdjustmentLayer();
            borderAdjustmentLayer.ClipToBounds = true;
            movingCellCanvas = new Canvas();
            movingCellCanvas.ClipToBounds = true;
            validationCanvas = new Canvas();
            validationCanvas.ClipToBounds = true;

            autoFilterButtons = new List<AutoFilterButton>();
            dropdownValidationButton = new StateButton();
            dropdownValidationButton.Visibility = Visibility.Collapsed;
            // The button's selected state is two-way bound to the workbook. Opening the list
            // elsewhere selects the button, and toggling the button raises StateChanged.
            dropdownValidationButton.SetBinding(StateButton.IsSelectedProperty, new Binding("WorksheetIsDropDownSelected") { Source = this.workbook, Mode = BindingMode.TwoWay });
            dropdownValidationButton.StateChanged += DropdownValidationButton_Clicked;

            watermark = new TextBlock()
            {
                Name = "WATERMARK",
                Text = "Spreadsheet for Desktop Demo",
                Foreground = Brushes.Red,
                Opacity = 0.5,
                FontFamily = new FontFamily("Tahoma"),
                FontSize = 20.0,
                FontWeight = FontWeights.Bold,
                IsHitTestVisible = false,
                Visibility = Visibility.Collapsed,
                Margin = new Thickness(10),
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Bottom
            };
            // The maximum z-index keeps the watermark above every layer in the container.
            Panel.SetZIndex(watermark, Int32.MaxValue);

            if (this.workbook != null)
            {
                // The watermark appears only for an unlicensed component outside the designer, and
                // only in the main view.
                if (!this.workbook.IsLicensed)
                {
                    if (!this.workbook.IsDesignMode && IsMainView)
                    {
                        watermark.Visibility = Visibility.Visible;
                    }
                }
            }

            // Note that the order of the layers is important!
            rootContainer.Children.Add(gridLineLayer);
            rootContainer.Children.Add(selectionLayer);
            rootContainer.Children.Add(cellLayer);
            // The validation canvas, which also holds the autofilter buttons, sits above cell
            // content but below borders and headers.
            rootContainer.Children.Add(validationCanvas);
            rootContainer.Children.Add(borderLayer);
            rootContainer.Children.Add(headerLayer);
            rootContainer.Children.Add(arrowLayer);
            rootContainer.Children.Add(borderAdjustmentLayer);
            rootContainer.Children.Add(movingCellCanvas);
            rootContainer.Children.Add(hiddenIndicationLayer);
            // The drop-down button is added after all layers and has no render transform. Its
            // margin is therefore computed in viewport coordinates, header offsets included.
            rootContainer.Children.Add(dropdownValidationButton);
            rootContainer.Children.Add(watermark);

            Binding binding = new Binding("ShowHeaders")
            {
                Source = this,
                Converter = new BooleanToVisibilityConverter()
            };
            headerLayer.SetBinding(Control.VisibilityProperty, binding);

            // Adjust layers through their render transform
            TranslateTransform relativeTransform = new TranslateTransform();
            BindingOperations.SetBinding(
                relativeTransform, TranslateTransform.XProperty,
                new Binding("RelativeX") { Source = headerLayer });
            BindingOperations.SetBinding(
                relativeTransform, TranslateTransform.YProperty,
                new Binding("RelativeY") { Source = headerLayer });

            cellLayer.RenderTransform = relativeTransform;
            borderLayer.RenderTransform = relativeTransform;
            selectionLayer.RenderTransform = relativeTransform;
            borderAdjustmentLayer.RenderTransform = relativeTransform;
            hiddenIndicationLayer.RenderTransform = relativeTransform;
            arrowLayer.RenderTransform = relativeTransform;
            gridLineLayer.RenderTransform = relativeTransform;
            movingCellCanvas.RenderTransform = relativeTransform;
            validationCanvas.RenderTransform = relativeTransform;
        }

        // ---- visual updates ----

        /// <summary>
        /// Updates the layout of the view.
        /// </summary>
        /// <param name="availableWidth">The available width in pixels.</param>
        /// <param name="availableHeight">The available height in pixels.</param>
        /// <param name="fitVisibleCells">Whether to display the complete view of the current first row and first column.</param>
        public void PerformFit(double availableWidth, double availableHeight, bool fitVisibleCells)
        {
            if (ws == null)
                return;
            if (suspendRendering)
                return;
            if (cellLayer != null)
            {
                if (headerLayer != null)
                    headerLayer.UpdatePosition(this, availableWidth, availableHeight);

                // headerLayer is dereferenced here without the null check used just above, so this
                // path assumes it exists whenever cellLayer does.
                availableWidth -= headerLayer.RowHeaderWidth;
                availableHeight -= headerLayer.ColumnHeaderHeight;

                // The cell layer fits first because its PaintInfo, the painted column and row
                // range, is shared by every layer updated below.
                cellLayer.PerformFit(this, availableWidth, availableHeight, fitVisibleCells);

                PaintInfo info = cellLayer.PaintInfo;
                // Counts are inclusive ranges. For example, first column 3 and last column 7 give
                // 5 columns.
                ColumnCount = info.LastColumn - info.FirstColumn + 1;
                RowCount = info.LastRow - info.FirstRow + 1;

                if (gridLineLayer != null)
                    gridLineLayer.PerformFit(this, availableWidth, availableHeight, info);

                if (selectionLayer != null)
                    selectionLayer.PerformFit(this, availableWidth, availableHeight, info);

                if (borderLayer != null)
                    borderLayer.PerformFit(this, info);

                if (hiddenIndicationLayer != null)
                    hiddenIndicationLayer.PerformFit(this);

                if (arrowLayer != null)
                    arrowLayer.PerformFit(this, info);

                if (borderAdjustmentLayer != null)
                    borderAdjustmentLayer.UpdateVisuals(this, availableWidth, availableHeight, info);
            }

            // A refit invalidates the move and autofill indicator rectangles, so they are dropped.
            // The Show methods recreate them on the next call.
            if (movingCellCanvas != null)
            {
                movingCellCanvas.Children.Clear();
            }
            movingIndicatorRectangle = null;
            autoFillIndicatorRectangle = null;

            // With a fixed last row or column the control sizes itself to the full grid along that
            // axis instead of filling the space it is given.
            if (LastColumn != null || LastRow != null)
            {
                Size size = ActualGridSize();

                if (LastColumn != null)
                    this.Width = size.Width;

                if (LastRow != null)
                    this.Height = size.Height;
            }
        }

        /// <summary>
        /// Updates the layout of the control's overlay layer.
        /// </summary>
        public void PerformFitOverlay()
        {
            if (ws == null)
                return;
            if (suspendRendering)
                return;

            if (headerLayer != null)
                headerLayer.PerformFitOverlay(this);
        }

        /// <summary>
        /// Updates control elements that display column and row indices.
        /// </summary>
        public void UpdateIndexIndicators()
        {
            if (ws == null)
                return;
            if (suspendRendering)
                return;

            if (selectionLayer == null || headerLayer == null || cellLayer == null || cellLayer.PaintInfo == null)
                return;

            // Available space excludes the headers, matching what PerformFit passes to the layers.
            double availableWidth = this.ActualWidth - headerLayer.RowHeaderWidth;
            double availableHeight = this.ActualHeight - headerLayer.ColumnHeaderHeight;

            selectionLayer.PerformFit(this, availableWidth, availableHeight, cellLayer.PaintInfo);
        }

        /// <summary>
        /// Updates control elements that display arrows to referred cells.
        /// </summary>
        public void UpdateArrowIndicators()
        {
            if (ws == null)
                return;
            if (suspendRendering)
                return;

            if (this.cellLayer != null && this.cellLayer.PaintInfo != null)
            {
                if (this.borderLayer != null)
                    this.borderLayer.PerformFit(this, this.cellLayer.PaintInfo);

                if (this.arrowLayer != null)
                    this.arrowLayer.PerformFit(this, this.cellLayer.PaintInfo);
            }
        }

        /// <summary>
        /// Updates buttons displayed for validation dropdown lists.
        /// </summary>
        public void UpdateValidationDropdowns()
        {
            if (ws == null)
                return;
            if (suspendRendering)
                return;

            if (this.hiddenIndicationLayer != null)
            {
                this.hiddenIndicationLayer.PerformFit(this);
            }
        }

        /// <summary>
        /// Updates the dropdown validation control, when the active cell changes.
        /// </summary>
        /// <param name="selection">Whether the drop-down button should be visible.</param>
        public void UpdateDropDownSelection(bool selection)
        {
            if (ws == null)
                return;
            if (this.WorkbookView == null) return;

            Cell active = this.WorkbookView.EffectiveActiveCell;
            IValidation validation = null;
            if (active != null)
                validation = active.GetValidation();

            if (validation != null && validation.Type == ValidationType.List && validation.ShowDropdownList)
            {
                Rect activeRect = GetActiveCellRect();
                // The button sits just right of the active cell in viewport coordinates,
                // top-aligned with it, so the cell-area rectangle is shifted by the header sizes.
                double left = activeRect.Right + RowHeaderWidth;
                double bottom = activeRect.Top + ColumnHeaderHeight;

                const int preffered = 18;
                // The height is capped at 18 px and kept 1 px below the cell height. A 15 px row
                // gives a 14 px button.
                double height = Math.Min(preffered, activeRect.Height - 1);

                dropdownValidationButton.HorizontalAlignment = HorizontalAlignment.Left;
                dropdownValidationButton.VerticalAlignment = VerticalAlignment.Top;
                dropdownValidationButton.Margin = new Thickness(left, bottom, 0, 0);
                dropdownValidationButton.Width = preffered;
                dropdownValidationButton.Height = height;
                dropdownValidationButton.Visibility = Visibility.Visible;
            }
            else
            {
                dropdownValidationButton.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Updates the autofilter buttons.
        /// </summary>
        public void UpdateAutoFilterButtons()
        {
            UpdateAutoFilterButtons(false);
        }

        /// <summary>
        /// Updates the autofilter buttons.
        /// </summary>
        /// <param name="alwaysRecreate">Indicates whether the buttons should always be recreated.</param>
        public void UpdateAutoFilterButtons(bool alwaysRecreate)
        {
            // When there is no worksheet or autofilter is off, all buttons are removed so none
            // remain over the cells.
            if (ws == null || !ws.AutoFilterMode)
            {
                foreach (AutoFilterButton button in autoFilterButtons)
                {
                    validationCanvas.Children.Remove(button);
                }
                autoFilterButtons.Clear();

                return;
            }

            // Buttons are rebuilt only when the filter count changes or recreation is forced;
            // otherwise the existing ones are just repositioned.
            if (alwaysRecreate || autoFilterButtons.Count != ws.AutoFilter.Filters.Count)
            {
                foreach (AutoFilterButton button in autoFilterButtons)
                {
                    validationCanvas.Children.Remove(button);
                }
                autoFilterButtons.Clear();

                for (int i = 0; i < ws.AutoFilter.Filters.Count; ++i)
                {
                    AutoFilterButton afb = new AutoFilterButton(ws, i);
                    afb.HorizontalAlignment = HorizontalAlignment.Left;
                    afb.VerticalAlignment = VerticalAlignment.Top;
                    autoFilterButtons.Add(afb);
                    validationCanvas.Children.Add(afb);
                }
            }

            for (int i = 0; i < ws.AutoFilter.Filters.Count; ++i)
            {
                Filter filter = ws.AutoFilter.Filters[i];
                int anchorR = ws.AutoFilter.Range.Top;
                // Filter i belongs to the i-th column of the autofilter range, and its button goes
                // in that range's top row.
                int anchorC = ws.AutoFilter.Range.Left + i;
                AutoFilterButton afb = autoFilterButtons[i];

                Rect headerR = this.GetCellRect(anchorC, anchorR);
                // The cell rect is inset 2 px at the top-left and 1 px at the bottom-right. The
                // square button is then anchored to the bottom-right corner, at most 18 px and no
                // larger than the inset cell. A 64x20 cell gives a 17 px button.
                headerR.X += 2;
                headerR.Y += 2;
                headerR.Width = Math.Max(0, headerR.Width - 3);
                headerR.Height = Math.Max(0, headerR.Height - 3);
                double size = Math.Min(Math.Min(headerR.Width, 18), Math.Min(headerR.Height, 18));
                Canvas.SetLeft(afb, headerR.Right - size);
                Canvas.SetTop(afb, headerR.Bottom - size);
                afb.Width = size;
                afb.Height = size;
                afb.Visibility = Visibility.Visible;
                // Buttons in columns or rows scrolled above or left of the first visible one are
                // hidden, unless they fall in the frozen area, which stays on screen.
                if (anchorC >= ws.FrozenColumnCount && anchorC < FirstColumn)
                    afb.Visibility = Visibility.Hidden;
                if (anchorR >= ws.FrozenRowCount && anchorR < FirstRow)
                    afb.Visibility = Visibility.Hidden;
                if (!filter.ShowButton)
                    afb.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Updates the control visuals that display hidden rows/columns.
        /// </summary>
        public void UpdateHiddenIndicationLayer()
        {
            if (ws == null)
                return;
            if (suspendRendering)
                return;

            if (this.borderAdjustmentLayer != null)
            {
                this.borderAdjustmentLayer.UpdateVisuals(this);
            }
        }

        /// <summary>
        /// Updates one cell border to mark it as currently being adjusted (resized).
        /// </summary>
        /// <param name="x">The x coordinate of a point belonging to the border.</param>
        /// <param name="y">The y coordinate of a point belonging to the border.</param>
        public void UpdateAdjustmentLayer(double x, double y)
        {
            if (ws == null)
                return;
            if (suspendRendering)
                return;

            if (cellLayer != null && cellLayer.PaintInfo != null && this.borderAdjustmentLayer != null)
            {
                this.borderAdjustmentLayer.UpdateVisuals(this, x, y, cellLayer.PaintInfo);
            }
        }

        /// <summary>
        /// Updates one cell border to mark it as currently being adjusted (resized).
        /// </summary>
        /// <param name="io">The <see cref="InteractiveObject"/> being resized whose anchor coordinates will help position the cell border.</param>
        /// <param name="x">The x coordinate of a point belonging to the border.</param>
        /// <param name="y">The y coordinate of a point belonging to the border.</param>
        public void UpdateAdjustmentLayer(InteractiveObject io, double x, double y)
        {
            if (ws == null)
                return;
            if (suspendRendering)
                return;

            if (cellLayer != null && cellLayer.PaintInfo != null)
            {
                if (cellLayer.PaintInfo != null && this.borderAdjustmentLayer != null)
                {
                    borderAdjustmentLayer.UpdateVisuals(io, this, x, y, cellLayer.PaintInfo);
                }
            }
        }

        /// <summary>
        /// Updates the control's representation of a moving cell range.
        /// </summary>
        /// <param name="movingCell">A cell reference that will be used to paint a move rectangle.</param>
        public void ShowMovingIndicator(CellRef movingCell)
        {
            if (ws == null)
                return;
            if (movingCellCanvas == null)
                return;

            if (movingIndicatorRectangle == null)
            {
                movingIndicatorRectangle = new Rectangle();
                movingIndicatorRectangle.Stroke = workbook.CellMoveIndicatorBrush;
                movingIndicatorRectangle.StrokeThickness = 3;

                Panel.SetZIndex(movingIndicatorRectangle, 10);
                movingCellCanvas.Children.Add(movingIndicatorRectangle);
            }

            Rect cellR = GetExtentRect(movingCell);
            // The rectangle grows outward by 1 px at the top-left so the thick stroke surrounds
            // the range instead of covering its first pixels.
            cellR = AdjustForThickness(cellR);

            movingIndicatorRectangle.Width = cellR.Width;
            movingIndicatorRectangle.Height = cellR.Height;
            Canvas.SetLeft(movingIndicatorRectangle, cellR.X);
            Canvas.SetTop(movingIndicatorRectangle, cellR.Y);
        }

        /// <summary>
        /// Updates the control's representation of an autofill range.
        /// </summary>
        /// <param name="autofillCell">A cell reference that will be used to paint an autofill rectangle.</param>
        public void ShowAutoFillIndicator(CellRef autofillCell)
        {
            if (ws == null)
                return;
            if (movingCellCanvas == null)
                return;

            if (autoFillIndicatorRectangle == null)
            {
                autoFillIndicatorRectangle = new Rectangle();
                autoFillIndicatorRectangle.Stroke = workbook.AutoFillIndicatorBrush;
                autoFillIndicatorRectangle.StrokeThickness = 2;

                Panel.SetZIndex(autoFillIndicatorRectangle, 10);
                movingCellCanvas.Children.Add(autoFillIndicatorRectangle);
            }

            Rect cellR = GetExtentRect(autofillCell);
            cellR = AdjustForThickness(cellR);
            // The autofill rectangle is grown by a further pixel on each side, drawing it just
            // outside the move indicator.
            cellR.Inflate(1, 1);
            autoFillIndicatorRectangle.Width = cellR.Width;
            autoFillIndicatorRectangle.Height = cellR.Height;
            Canvas.SetLeft(autoFillIndicatorRectangle, cellR.X);
            Canvas.SetTop(autoFillIndicatorRectangle, cellR.Y);
        }

        /// <summary>
        /// Hides the control representation of an autofill range.
        /// </summary>
        public void HideAutoFillIndicator()
        {
            if (autoFillIndicatorRectangle == null)
                return;
            if (movingCellCanvas == null)
                return;

            movingCellCanvas.Children.Remove(autoFillIndicatorRectangle);
            autoFillIndicatorRectangle = null;
        }

        /// <summary>
        /// Hides the control representation of a moving cell range.
        /// </summary>
        public void HideMovingIndicator()
        {
            if (movingIndicatorRectangle == null)
                return;
            if (movingCellCanvas == null)
                return;

            movingCellCanvas.Children.Remove(movingIndicatorRectangle);
            movingIndicatorRectangle = null;
        }

        /// <summary>
        /// The rectangle moves up-left by 1 px and grows by 1 px, so the right and bottom edges
        /// stay in place.
        /// </summary>
        private Rect AdjustForThickness(Rect r)
        {
            r.X -= 1;
            r.Y -= 1;
            r.Width += 1;
            r.Height += 1;
            return r;
        }

        /// <summary>
        /// Stops the control from updating/rendering.
        /// </summary>
        /// <remarks>Typically used to prevent major updates while some transformation is carried on.</remarks>
        public void SuspendRendering()
        {
            suspendRendering = true;
        }

        /// <summary>
        /// Resumes the control's rendering.
        /// </summary>
        /// <remarks>The control's rendering has likely been suspended by calling the <see cref="SuspendRendering"/> method, this method undoes the lock.</remarks>
        public void ResumeRendering()
        {
            suspendRendering = false;
        }

        /// <summary>
        /// Returns the size of the area that displays the viewed worksheet.
        /// </summary>
        /// <returns>The size of the area that displays the viewed worksheet.</returns>
        public Size ActualGridSize()
        {
            Size empty = new Size();
            if (ws == null)
                return empty;
            if (cellLayer == null ||
                gridLineLayer == null ||
                selectionLayer == null ||
                headerLayer == null)
                return empty;

            // The full size adds the header sizes to the layer's total cell extent, which
            // PerformFit applies as Width/Height for a fixed last column or row.
            double width = headerLayer.RowHeaderWidth + cellLayer.TotalWidth;
            double height = headerLayer.ColumnHeaderHeight + cellLayer.TotalHeight;

            return new Size(width, height);
        }

        // ---- hit testing ----

        /// <summary>
        /// Returns the column header that the specified point lies in.
        /// </summary>
        /// <param name="p">The point on the viewport.</param>
        /// <returns>The column header that the specified point lies in.</returns>
        public int ColumnHeaderHitTest(Point p)
        {
            Rect tmp;
            return ColumnHeaderHitTest(p, out tmp);
        }

        private int ColumnHeaderHitTest(Point p, out Rect headerRect)
        {
            int index;
            HeaderHitTestResult hitResult = ColumnHeaderHitTestRegion(p, out headerRect, out index);
            // Only an edge hit yields an index; a click in the middle of a header returns -1.
            if (hitResult != HeaderHitTestResult.BoundaryInside)
                return -1;

            return index;
        }

        /// <summary>
        /// Returns the column header region that the specified point lies in.
        /// </summary>
        /// <param name="p">The point on the viewport.</param>
        /// <returns>The column header region that the specified point lies in.</returns>
        public HeaderHitTestResult ColumnHeaderHitTestRegion(Point p)
        {
            Rect r;
            int i;
            return ColumnHeaderHitTestRegion(p, out r, out i);
        }

        /// <summary>
        /// Returns the column header region that the specified point lies in.
        /// </summary>
        /// <param name="p">The point on the viewport.</param>
        /// <param name="headerRect">The rectangle of the header that was hit.</param>
        /// <param name="headerIndex">The index of the column that was hit.</param>
        /// <returns>The column header region that the specified point lies in.</returns>
        public HeaderHitTestResult ColumnHeaderHitTestRegion(Point p, out Rect headerRect, out int headerIndex)
        {
            headerRect = Rect.Empty;
            headerIndex = -1;

            if (!ShowHeaders || !ShowColumnHeaders)
                return HeaderHitTestResult.None;

            headerIndex = ColumnAtPixel(p.X, out headerRect);
            if (headerIndex == -1)
                return HeaderHitTestResult.None;

            // Only points inside the header band count. Points below it, in the cells, return None
            // even though a column was found.
            if (headerRect.Top <= p.Y && p.Y <= headerRect.Bottom)
            {
                // A 2-pixel zone at either edge of a header marks a resize boundary.
                bool left = (p.X <= (headerRect.Left + 2));
                bool right = (p.X >= (headerRect.Right - 2));

                if (left | right)
                {
                    // Near the left edge, the boundary belongs to the previous visible column, so
                    // the index and rectangle are moved to that column. If there is no previous
                    // visible column, the first column's left edge cannot be resized, so
                    // BoundaryOutside is reported.
                    if (left)
                    {
                        headerIndex = ws.Columns.GetPreviousVisible(headerIndex, false);
                        if (headerIndex != -1)
                        {
                            int width = (int)Utilities.GetColumnWidth(ws, headerIndex);
                            headerRect.X -= width;
                            headerRect.Width = width;
                        }
                        else return HeaderHitTestResult.BoundaryOutside;
                    }
                    // BoundaryInside means a resize boundary; the index then names the column
                    // whose right edge is being dragged.
                    return HeaderHitTestResult.BoundaryInside;
                }

                // Points inside a header but away from its edges are reported as BoundaryOutside.
                // ColumnHeaderHitTest therefore returns -1 for them and an index only at an edge.
                return HeaderHitTestResult.BoundaryOutside;
            }

            return HeaderHitTestResult.None;
        }

        /// <summary>
        /// Returns the row header that the specified point lies in.
        /// </summary>
        /// <param name="p">The point on the viewport.</param>
        /// <returns>The row header that the specified point lies in.</returns>
        public int RowHeaderHitTest(Point p)
        {
            Rect tmp;
            return RowHeaderHitTest(p, out tmp);
        }

        private int RowHeaderHitTest(Point p, out Rect headerRect)
        {
            int index;
            HeaderHitTestResult hitResult = RowHeaderHitTestRegion(p, out headerRect, out index);
            if (hitResult != HeaderHitTestResult.BoundaryInside)
                return -1;

            return index;
        }

        /// <summary>
        /// Returns the row header region that the specified point lies in.
        /// </summary>
        /// <param name="p">The point on the viewport.</param>
        /// <returns>The row header region that the specified point lies in.</returns>
        public HeaderHitTestResult RowHeaderHitTestRegion(Point p)
        {
            Rect r;
            int i;
            return RowHeaderHitTestRegion(p, out r, out i);
        }

        /// <summary>
        /// Returns the row header region that the specified point lies in.
        /// </summary>
        /// <param name="p">The point on the viewport.</param>
        /// <param name="headerRect">The rectangle of the header that was hit.</param>
        /// <param name="headerIndex">The index of the row that was hit.</param>
        /// <returns>The row header region that the specified point lies in.</returns>
        public HeaderHitTestResult RowHeaderHitTestRegion(Point p, out Rect headerRect, out int headerIndex)
        {
            headerRect = Rect.Empty;
            headerIndex = -1;

            if (!ShowHeaders || !ShowRowHeaders)
                return HeaderHitTestResult.None;

            headerIndex = RowAtPixel(p.Y, out headerRect);
            if (headerIndex == -1)
                return HeaderHitTestResult.None;

            if (headerRect.Left <= p.X && p.X <= headerRect.Right)
            {
                // Rows follow the same edge rule as columns: within 2 pixels of the top, the
                // boundary belongs to the previous visible row.
                bool up = (p.Y <= (headerRect.Top + 2));
                bool down = (p.Y >= (headerRect.Bottom - 2));

                if (up | down)
                {
                    if (up)
                    {
                        headerIndex = ws.Rows.GetPreviousVisible(headerIndex, false);
                        if (headerIndex != -1)
                        {
                            int height = (int)Utilities.GetRowHeight(ws, headerIndex);
                            headerRect.Y -= height;
                            headerRect.Height = height;
                        }
                        else return HeaderHitTestResult.BoundaryOutside;
                    }
                    return HeaderHitTestResult.BoundaryInside;
                }

                return HeaderHitTestResult.BoundaryOutside;
            }

            return HeaderHitTestResult.None;
        }

        /// <summary>
        /// Returns the column at the specified pixel.
        /// </summary>
        /// <param name="pixel">The x coordinate of the viewport point.</param>
        /// <returns>The column at the specified pixel.</returns>
        public int ColumnAtPixel(double pixel)
        {
            Rect tmp;
            return ColumnAtPixel(pixel, out tmp);
        }

        private int ColumnAtPixel(double pixel, out Rect headerRect)
        {
            headerRect = Rect.Empty;
            if (ws == null)
                return -1;

            if (cellLayer == null || cellLayer.PaintInfo == null)
                return -1;

            // The search is limited to the columns laid out in the last fit (PaintInfo). Pixels
            // beyond the last painted column, or over a column with no recorded width, return -1.
            double accum = RowHeaderWidth;
            pixel -= accum;
            if (pixel < 0)
                return -1;

            PaintInfo info = cellLayer.PaintInfo;
            double total = 0;
            for (int i = 0; i < info.Columns.Count; ++i)
            {
                int colIndex = info.Columns[i];

                int width;
                if (!info.ColumnWidths.TryGetValue(colIndex, out width)) return -1;

                // The comparison is strict, so a pixel exactly on a boundary belongs to the next
                // column. With widths 64 and 64, pixel 64 maps to the second column.
                if (total + width > pixel)
                {
                    // headerRect stays Rect.Empty when column headers are hidden. The caller's
                    // Top/Bottom test then fails and reports None.
                    if (ShowColumnHeaders)
                        headerRect = new Rect(accum + total, 0,
                            width, ColumnHeaderHeight);

                    return colIndex;
                }

                total += width;
            }
            return -1;
        }

        /// <summary>
        /// Returns the column at the specified pixel.
        /// </summary>
        /// <param name="pixel">The x coordinate of the viewport point.</param>
        /// <returns>The column at the specified pixel.</returns>
        public int ColumnAtPixelOriginal(double pixel)
        {
            if (ws == null)
                return -1;

            double accum = RowHeaderWidth;
            if (pixel > accum)
            {
                // This walk starts at FirstColumn and moves right over visible columns. It reads
                // the worksheet widths directly instead of PaintInfo and stops when GetNextVisible
                // returns Columns.Count.
                for (int i = FirstColumn; i != ws.Columns.Count; i = ws.Columns.GetNextVisible(i, false))
                {
                    int width = (int)Utilities.GetColumnWidth(ws, i);
                    if (accum <= pixel && pixel <= accum + width)
                        return i;

                    accum += width;
                }
            }
            else
            {
                // Pixels at or left of the header edge are searched backwards from the column
                // before FirstColumn, reaching into columns scrolled out of view.
                for (int i = ws.Columns.GetPreviousVisible(FirstColumn, false); i >= 0; i = ws.Columns.GetPreviousVisible(i, false))
                {
                    int width = (int)Utilities.GetColumnWidth(ws, i);
                    if (accum - width <= pixel && pixel <= accum)
                        return i;

                    accum -= width;
                }
            }
            return -1;
        }

        /// <summary>
        /// Collects column widths by the columns headers the user has resized.
        /// </summary>
        /// <param name="widths">A dictionary containing column widths.</param>
        public void QueryColumnWidths(Dictionary<int, double> widths)
        {
            foreach (object child in this.headerLayer.Children)
            {
                ColumnHeader header = child as ColumnHeader;
                if (header != null)
                {
                    if (!double.IsNaN(header.Width))
                    {
                        // Only headers with an explicit Width, meaning the user resized them, are
                        // reported. The key is the column index held in Tag.
                        widths[(int)header.Tag] = header.Width;
                    }
                }
            }
        }

        /// <summary>
        /// Collects row heights by the row headers the user has resized.
        /// </summary>
        /// <param name="heights">A dictionary containing row heights.</param>
        public void QueryRowHeights(Dictionary<int, double> heights)
        {
            foreach (object child in this.headerLayer.Children)
            {
                RowHeader header = child as RowHeader;
                if (header != null)
                {
                    if (!double.IsNaN(header.Height))
                    {
                        heights[(int)header.Tag] = header.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the row at the specified pixel.
        /// </summary>
        /// <param name="pixel">The y coordinate of the viewport point.</param>
        /// <returns>The row at the specified pixel.</returns>
        public int RowAtPixel(double pixel)
        {
            Rect tmp;
            return RowAtPixel(pixel, out tmp);
        }

        private int RowAtPixel(double pixel, out Rect headerRect)
        {
            headerRect = Rect.Empty;
            if (ws == null)
                return -1;

            if (cellLayer == null || cellLayer.PaintInfo == null)
                return -1;

            // Row lookup mirrors the column lookup, with the column header height as the offset
            // and the rows from the last fit.
            double accum = ColumnHeaderHeight;
            pixel -= accum;
            if (pixel < 0)
                return -1;

            PaintInfo info = cellLayer.PaintInfo;
            double total = 0;
            for (int i = 0; i < info.Rows.Count; ++i)
            {
                int rowIndex = info.Rows[i];

                int height;
                if (!info.RowHeights.TryGetValue(rowIndex, out height)) return -1;

                // A pixel on a row boundary belongs to the lower row, because the test is strict.
                if (total + height > pixel)
                {
                    if (ShowRowHeaders)
                        headerRect = new Rect(0, accum + total,
                            RowHeaderWidth, height);

                    return rowIndex;
                }

                total += height;
            }
            return -1;
        }

        /// <summary>
        /// Returns the row at the specified pixel.
        /// </summary>
        /// <param name="pixel">The y coordinate of the viewport point.</param>
        /// <returns>The row at the specified pixel.</returns>
        public int RowAtPixelOriginal(double pixel)
        {
            if (ws == null)
                return -1;

            double accum = ColumnHeaderHeight;
            if (pixel > accum)
            {
                for (int i = FirstRow; i != ws.Rows.Count; i = ws.Rows.GetNextVisible(i, false))
                {
                    int height = (int)Utilities.GetRowHeight(ws, i);
                    if (accum <= pixel && pixel <= accum + height)
                        return i;

                    accum += height;
                }
            }
            else
            {
                for (int i = ws.Rows.GetPreviousVisible(FirstRow, false); i >= 0; i = ws.Rows.GetPreviousVisible(i, false))
                {
                    int height = (int)Utilities.GetRowHeight(ws, i);
                    if (accum - height <= pixel && pixel <= accum)
                        return i;

                    accum -= height;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns a cell that lies in the specified point.
        /// </summary>
        /// <param name="p">The point on the viewport.</param>
        /// <returns>The cell that lies in the specified point.</returns>
        public Cell CellAtPixel(Point p)
        {
            return CellAtPixel(p.X, p.Y);
        }

        /// <summary>
        /// Returns a cell that lies in the specified point.
        /// </summary>
        /// <param name="x">The X that lies in the point.</param>
        /// <param name="y">The Y that lies in the point.</param>
        /// <returns>The cell that lies in the specified point.</returns>
        public Cell CellAtPixel(double x, double y)
        {
            if (ws == null)
                return null;

            int column = ColumnAtPixel(x);
            int row = RowAtPixel(y);
            if (column == -1 || row == -1)
                return null;

            return ws.Cells[column, row];
        }

        /// <summary>
        /// Returns a cell that lies in the specified point.
        /// </summary>
        /// <param name="p">The point on the viewport.</param>
        /// <returns>The cell that lies in the specified point.</returns>
        public Cell CellAtPixelOriginal(Point p)
        {
            // A direct hit is returned unchanged; clamping applies only to points outside the
            // painted cells.
            Cell result = CellAtPixel(p);
            if (result != null)
                return result;

            int column = ColumnAtPixel(p.X);
            int row = RowAtPixel(p.Y);
            if (column == -1)
            {
                // When the point is off the painted columns, it is clamped: left of the cell area
                // snaps to the first visible column from FirstColumn, and right of it snaps to the
                // last visible column.
                if (p.X <= RowHeaderWidth)
                    column = ws.Columns.GetNextVisible(FirstColumn - 1);
                else column = ws.Columns.GetPreviousVisible(Constants.MaxColumn);
            }

            if (row == -1)
            {
                // Rows clamp the same way: above the cell area snaps to the first visible row from
                // FirstRow, and below it to the last row.
                if (p.Y <= ColumnHeaderHeight)
                    row = ws.Rows.GetNextVisible(FirstRow - 1);
                else row = ws.Rows.GetLast();
            }

            if (column != -1 && row != -1)
                return ws.Cells[column, row];

            return null;
        }

        /// <summary>
        /// Returns the rectangle that displays the specified cell.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <returns>The rectangle that displays the specified cell.</returns>
        public Rect GetCellRect(Cell cell)
        {
            return GetCellRect(cell.Column, cell.Row);
        }

        /// <summary>
        /// Returns the rectangle that displays the specified cell.
        /// </summary>
        /// <param name="colIndex">The column.</param>
        /// <param name="rowIndex">The row.</param>
        /// <returns>The rectangle that displays the specified cell.</returns>
        public Rect GetCellRect(int colIndex, int rowIndex)
        {
            if (ws == null)
                return Rect.Empty;

            return GetCellRect(colIndex, rowIndex, FirstColumn, FirstRow);
        }

        /// <summary>
        /// Returns the rectangle that displays the specified cell.
        /// </summary>
        /// <param name="colIndex">The column.</param>
        /// <param name="rowIndex">The row.</param>
        /// <param name="firstColumn">The first column of the viewport.</param>
        /// <param name="firstRow">The first row of the viewport.</param>
        /// <returns>The rectangle that displays the specified cell.</returns>
        public Rect GetCellRect(int colIndex, int rowIndex, int firstColumn, int firstRow)
        {
            if (ws == null)
                return Rect.Empty;

            double left = 0;
            double top = 0;
            // adjust for frozen panes
            int from = 0;
            int to = 0;
            int sign = 0;

            if (colIndex >= firstColumn)
            {
                from = firstColumn;
                to = colIndex;
                sign = 1;
            }
            else
            {
                from = colIndex;
                to = firstColumn;
                sign = -1;
            }

            // GetColumnData takes an inclusive end, so passing to - 1 covers columns from up to
            // but not including to. For example, with firstColumn 2 and colIndex 5 it measures
            // columns 2, 3 and 4, the offset of column 5's left edge.
            IEnumerable<RangedState> colData = ws.Styles.GetColumnData(from, to - 1);

            int hidden = 0;
            foreach (RangedState sp in colData)
            {
                // Each ranged state can span past the requested interval, so GetLength clips its
                // length to the from..to window before it is counted.
                int len = sp.GetLength(from, to); 
                ColumnFormat format = (ColumnFormat)sp.Data;
                if (format.IsHidden == true)
                {
                    // Hidden columns add no width. They are counted in hidden only so they are
                    // left out of the default-width term below.
                    hidden += len;
                    continue;
                }
                Measure width = format.Width;
                if (width != null)
                {
                    // Columns with an explicit width are also added to hidden. This keeps them out
                    // of the default-width term, which must cover only columns that have no format
                    // entry.
                    hidden += len;
                    left += len * Utilities.GetPixels(width);
                }
            }

            // this also accounts for frozen cells
            left += ws.DefaultColumnWidthInPixels * ((to - from) - hidden);
            // When the target column lies before the first visible column, the same distance is
            // measured from colIndex up to firstColumn and then negated. The rectangle then lands
            // to the left of the viewport origin, which frozen panes rely on.
            left *= sign; // accounts for cells that are to the left of firstCol.

            from = 0;
            to = 0;
            sign = 0;

            if (rowIndex >= firstRow)
            {
                from = firstRow;
                to = rowIndex;
                sign = 1;
            }
            else
            {
                from = rowIndex;
                to = firstRow;
                sign = -1;
            }

            // Rows use the same half-open interval as columns: heights of rows from up to to - 1
            // give the top edge of row to.
            IEnumerable<RangedState> rowData = ws.Styles.GetRowData(from, to - 1);

            hidden = 0;
            foreach (RangedState sp in rowData)
            {
                int len = sp.GetLength(from, to);
                RowFormat format = (RowFormat)sp.Data;
                if (format.IsHidden == true)
                {
                    hidden += len;
                    continue;
                }
                Measure width = format.Height;
                if (width != null)
                {
                    hidden += len;
                    top += len * Utilities.GetPixels(width);
                }
            }

            // Rows that were neither hidden nor explicitly sized each contribute the default row
            // height.
            top += ws.DefaultRowHeightInPixels * ((to - from) - hidden);
            top *= sign; // accounts for cells that are above firstRow.

            // The rectangle is relative to the cell area; the header offsets are not included.
            // Callers that need viewport coordinates add RowHeaderWidth and ColumnHeaderHeight
            // themselves.
            return new Rect(
                left, top,
                Utilities.GetColumnWidth(ws, colIndex),
                Utilities.GetRowHeight(ws, rowIndex));
        }

        /// <summary>
        /// Returns the extent rectangle of the specified cells.
        /// </summary>
        /// <param name="cr">The cell range.</param>
        /// <returns>The extent rectangle of the specified cells.</returns>
        public Rect GetExtentRect(CellRange cr)
        {
            return GetExtentRect(cr.Left, cr.Top, cr.Right, cr.Bottom);
        }

        /// <summary>
        /// Returns the extent rectangle of the specified cells.
        /// </summary>
        /// <param name="r">The cell reference.</param>
        /// <returns>The extent rectangle of the specified cells.</returns>
        public Rect GetExtentRect(CellRef r)
        {
            return GetExtentRect(r.Left, r.Top, r.Right, r.Bottom);
        }

        /// <summary>
        /// Returns the extent rectangle of the specified cells.
        /// </summary>
        /// <param name="x1">The first cell's column index.</param>
        /// <param name="y1">The first cell's row index.</param>
        /// <param name="x2">The second cell's column index.</param>
        /// <param name="y2">The second cell's row index.</param>
        /// <returns>The extent rectangle of the specified cells.</returns>
        public Rect GetExtentRect(int x1, int y1, int x2, int y2)
        {
            if (ws == null)
                return Rect.Empty;

            // Both corners are measured from the current FirstColumn and FirstRow, so the extent
            // is in the same cell-area coordinates as GetCellRect.
            Rect this0 = GetCellRect(x1, y1);
            Rect r = GetCellRect(x2, y2);

            // Fix order of rects if others have visually negative width/height
            if (r.Left < this0.Left)
            {
                r.Width -= this0.Left - r.Left;
                r.X = this0.Left;
            }
            if (r.Top < this0.Top)
            {
                r.Height -= this0.Top - r.Top;
                r.Y = this0.Top;
            }

            double left = this0.Left, top = this0.Top;
            double right = this0.Right, bottom = this0.Bottom;

            // A negative width here means the second corner lay wholly before the first, so only
            // the first cell's horizontal span is kept.
            if (r.Width >= 0)
            {
                left = Math.Min(left, r.Left);
                right = Math.Max(right, r.Right);
            }

            if (r.Height >= 0)
            {
                top = Math.Min(top, r.Top);
                bottom = Math.Max(bottom, r.Bottom);
            }

            return new Rect(
                left,
                top,
                right - left,
                bottom - top);
        }

        /// <summary>
        /// Returns the rectangle of the active cell.
        /// </summary>
        /// <returns>The rectangle occupied by the active cell.</returns>
        public Rect GetActiveCellRect()
        {
            if (ws == null)
                return Rect.Empty;

            // A merged active cell is reported as the full merged extent so overlays cover the
            // whole merge.
            CellRange mergedCell = ws.GetMergedCell(ActiveCell);
            if (mergedCell != null)
                return GetExtentRect(mergedCell);
            else return GetCellRect(ActiveCell);
        }

        /// <summary>
        /// Returns the rectangle of the current selection.
        /// </summary>
        /// <returns>The rectangle occupied by the current selection.</returns>
        public Rect GetSelectionRect()
        {
            if (ws == null || Selection == null || Selection.Ranges.Count == 0)
                return Rect.Empty;

            CellRef extent = Selection.Ranges[0];

            Point topLeft = GetCellRect(extent.Left, extent.Top).Location;
            int columnIndex = extent.Right;
            int rowIndex = extent.Bottom;

            // A hidden bottom or right edge is moved back to the previous visible row or column,
            // so the selection ends at a painted cell.
            if (ws.Rows.IsHidden(rowIndex))
                rowIndex = ws.Rows.GetPreviousVisible(rowIndex);
            if (ws.Columns.IsHidden(columnIndex))
                columnIndex = ws.Columns.GetPreviousVisible(columnIndex);


            Rect bottomRightRect = GetCellRect(columnIndex, rowIndex);
            Point bottomRight = new Point(
                bottomRightRect.Right,
                bottomRightRect.Bottom);

            // A selection that collapses to nothing on screen, for example one that is entirely
            // hidden, yields Rect.Empty.
            if (bottomRight.X <= topLeft.X || bottomRight.Y <= topLeft.Y)
            {
                return Rect.Empty;
            }

            return new Rect(
                topLeft.X,
                topLeft.Y,
                bottomRight.X - topLeft.X,
                bottomRight.Y - topLeft.Y);
        }

        /// <summary>
        /// Returns the rectangle of the specified interactive object.
        /// </summary>
        /// <param name="io">The interactive object.</param>
        /// <returns>The rectangle of the specified interactive object.</returns>
        public Rect GetInteractiveObjectRect(InteractiveObject io)
        {
            int col = io.FromColumn;
            int row = io.FromRow;
            // Absolute anchoring measures offsets from cell (0,0) instead of the object's anchor
            // cell.
            if (io.Anchor == ObjectAnchor.Absolute)
            {
                col = 0;
                row = 0;
            }

            Rect cellRect = GetCellRect(col, row);
            if (io.Anchor == ObjectAnchor.ToCell)
            {
                CellRange mergedRange = ws.GetMergedCell(col, row);
                if (mergedRange != null && io.RegardsMergedCells)
                    cellRect = GetExtentRect(mergedRange.Left, mergedRange.Top, mergedRange.Right, mergedRange.Bottom);
            }

            double hOffset = Utilities.GetPixels(io.HorizontalOffset);
            double vOffset = Utilities.GetPixels(io.VerticalOffset);

            double width = Utilities.GetPixels(io.GetWidth());
            double height = Utilities.GetPixels(io.GetHeight());

            // Offsets are measured from the chosen corner of the anchor cell. A TopRight anchor on
            // a 64 px wide cell with offset 5 gives left = cell left + 69.
            switch (io.AnchorPosition)
            {
                case ObjectAnchorPosition.TopRight:
                    hOffset = hOffset + cellRect.Width;
                    break;

                case ObjectAnchorPosition.BottomLeft:
                    vOffset = vOffset + cellRect.Height;
                    break;

                case ObjectAnchorPosition.BottomRight:
                    hOffset = hOffset + cellRect.Width;
                    vOffset = vOffset + cellRect.Height;
                    break;

                default: break;
            }

            // A negative width or height yields Rect.Empty instead of an inverted rectangle.
            if (width >= 0 && height >= 0)
            {
                return new Rect(
                    cellRect.Left + hOffset,
                    cellRect.Top + vOffset,
                    width,
                    height);
            }

            return Rect.Empty;
        }

        // ---- properties ----
        /// <summary>
        /// Gets or sets a reference to the <see cref="Worksheet"/> that is being viewed.
        /// </summary>
        public Worksheet Worksheet
        {
            get { return ws; }
            set { ws = value; }
        }

        /// <summary>
        /// Gets or sets the width of the area where the row indices are displayed.
        /// </summary>
        public double RowHeaderWidth
        {
            get { return (headerLayer != null ? headerLayer.RowHeaderWidth : 0); }
            set { if (headerLayer != null) headerLayer.RowHeaderWidth = value; }
        }

        /// <summary>
        /// Gets or sets the height of the area where the column indices are displayed.
        /// </summary>
        public double ColumnHeaderHeight
        {
            get { return (headerLayer != null ? headerLayer.ColumnHeaderHeight: 0); }
            set { if (headerLayer != null) headerLayer.ColumnHeaderHeight = value; }
        }

        /// <summary>
        /// Gets the selection objects that is related to the viewed worksheet.
        /// </summary>
        public Selection Selection
        {
            get { return this.workbook == null ? null : this.workbook.Selection; }
        }

        /// <summary>
        /// Gets the currently active cell of the viewed worksheet.
        /// </summary>
        public Cell ActiveCell
        {
            get { return this.workbook == null ? null : this.workbook.ActiveCell; }
        }

        /// <summary>
        /// Gets the reference related to the range computed by the inplace editor.
        /// </summary>
        public CellRef InplaceRangeCurrent
        {
            get { return this.workbook == null ? null : workbook.InplaceRangeCurrent; }
        }

        /// <summary>
        /// Gets the dictionary containing mapping between cell references and indices, useful for inplace editing.
        /// </summary>
        public Dictionary<CellRef, int> InplaceFormulaCellRefs
        {
            get { return this.workbook == null ? null : workbook.InplaceFormulaCellRefs; }
        }

        /// <summary>
        /// Gets the <see cref="WorkbookView"/> class that is related to the viewed worksheet.
        /// </summary>
        public WorkbookView WorkbookView
        {
            get { return workbook; }
        }

        /// <summary>
        /// Gets the brush that is used to paint the selection. This property is related to the viewed worksheet.
        /// </summary>
        public Brush SelectionBrush
        {
            get { return this.workbook == null ? null : this.workbook.SelectionBrush; }
        }

        /// <summary>
        /// Gets whether users can fill table cells by dragging a mark that appears in the active cell. This property is related to the viewed worksheet.
        /// </summary>
        public bool AllowAutoFill
        {
            get { return this.workbook == null ? false : this.workbook.AllowAutoFill; }
        }

        /// <summary>
        /// Gets the size in pixels of the cell border adjustment handle.
        /// </summary>
        public double AdjustmentHandleSize
        {
            get { return this.workbook == null ? 0.0 : this.workbook.AdjustmentHandleSize; }
        }

        /// <summary>
        /// Gets the brush that is used to paint the adjustment handle.
        /// </summary>
        public Brush AdjustmentHandleBackground
        {
            get { return this.workbook == null ? null : this.workbook.AdjustmentHandleBackground; }
        }

        /// <summary>
        /// Gets the <see cref="Brush"/> that is used to paint the border around the adjustment handle.
        /// </summary>
        public Brush AdjustmentHandleBorderBrush
        {
            get { return this.workbook == null ? null : this.workbook.AdjustmentHandleBorderBrush; }
        }

        /// <summary>
        /// Gets whether to extract formatting information from empty cells too. This property is related to the viewed worksheet.
        /// </summary>
        public bool DrawFilledCellBorders
        {
            get { return this.workbook == null ? false : this.workbook.DrawFilledCellBorders; }
        }

        /// <summary>
        /// Gets whether to visually distinguish hidden rows and columns.
        /// </summary>
        public bool ShowHiddenHeaderIndicators
        {
            get { return this.workbook == null ? true : this.workbook.ShowHiddenHeaderIndicators; }
        }

        /// <summary>
        /// Gets or sets whether a row or column that is partially displayed should be considered as actually displayed, when performing fit.
        /// </summary>
        public bool DrawPartialCells
        {
            get { return drawPartialCells; }
            set { drawPartialCells = value; }
        }

        /// <summary>
        /// Gets or sets whether to always display the exact content of the current first row and column. Other cells may be partially visible.
        /// </summary>
        public bool ForceFit
        {
            get { return forceFit; }
            set { forceFit = value; }
        }


        /// <summary>
        /// Gets or sets the number of displayed columns.
        /// </summary>
        public int ColumnCount
        {
            get { return columnCount; }
            private set { columnCount = value; }
        }

        /// <summary>
        /// Gets or sets the number of displayed rows.
        /// </summary>
        public int RowCount
        {
            get { return rowCount; }
            private set { rowCount = value; }
        }

        /// <summary>
        /// Gets or sets the origin column of the view.
        /// </summary>
        public int OriginColumn
        {
            get { return originColumn; }
            set { originColumn = value; }
        }

        /// <summary>
        /// Gets or sets the origin row of the view.
        /// </summary>
        public int OriginRow
        {
            get { return originRow; }
            set { originRow = value; }
        }

        /// <summary>
        /// Gets or sets whether to display the control as a main view.
        /// </summary>
        public bool IsMainView
        {
            get { return isMainView; }
            set { isMainView = value; }
        }


        #region Dependency properties

        /// <summary>
        /// Gets or sets whether the row headers are visible.
        /// </summary>
        public bool ShowRowHeaders
        {
            get { return (bool)this.GetValue(ShowRowHeadersProperty); }
            set { SetValue(ShowRowHeadersProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the column headers are visible.
        /// </summary>
        public bool ShowColumnHeaders
        {
            get { return (bool)this.GetValue(ShowColumnHeadersProperty); }
            set { SetValue(ShowColumnHeadersProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the grid lines are visible
        /// </summary>
        public bool ShowGridLines
        {
            get { return (bool)this.GetValue(ShowGridLinesProperty); }
            set { SetValue(ShowGridLinesProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the headers are visible.
        /// </summary>
        public bool ShowHeaders
        {
            get { return (bool)this.GetValue(ShowHeadersProperty); }
            set { SetValue(ShowHeadersProperty, value); }
        }

        /// <summary>
        /// Gets or sets the index of the topmost displayed row of the viewed worksheet.
        /// </summary>
        public int FirstRow
        {
            get { return (int)this.GetValue(FirstRowProperty); }
            set { SetValue(FirstRowProperty, value); }
        }

        /// <summary>
        /// Gets or sets the index of the leftmost displayed column of the viewed worksheet.
        /// </summary>
        public int FirstColumn
        {
            get { return (int)this.GetValue(FirstColumnProperty); }
            set { SetValue(FirstColumnProperty,value); }
        }

        /// <summary>
        /// Gets or sets the index of the bottommost displayed row of the viewed worksheet.
        /// </summary>
        public int? LastRow
        {
            get { return (int?)this.GetValue(LastRowProperty); }
            set { SetValue(LastRowProperty, value); }
        }

        /// <summary>
        /// Gets or sets the index of the rightmost displayed columnof the viewed worksheet.
        /// </summary>
        public int? LastColumn
        {
            get { return (int?)this.GetValue(LastColumnProperty); }
            set { SetValue(LastColumnProperty, value); }
        }
         #endregion

        //Handle selection change from the drop-down valdiation dropdown select button
        private void DropdownValidationButton_Clicked(object sender, EventArgs e)
        {
            // The button's new state decides whether the list opens or closes, since the state is
            // already toggled when this runs.
            if (dropdownValidationButton.IsSelected)
                this.workbook.ShowValidationList(this);
            else
                this.workbook.CloseValidationList(false);
        }
    }
}
