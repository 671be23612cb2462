/*
 * Lets a left-button drag select a vertical band of the plot area and zooms the chart to it when
 * the button is released. BeginDrag shows the chart's rect, OnPointerMove stretches it between the
 * drag start and the pointer, and EndDrag hides it and calls Chart.Zoom. The rect's Visibility
 * tells the later handlers whether a selection is in progress.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using IxvoTran.Charting.Wpf;

internal class ZoomSelectionTool : AxesChartMouseHandler
{
    public ZoomSelectionTool(AxesChart chart) : base(chart) { }

    protected internal override void BeginDrag(Point location, MouseButton button)
    {
        base.BeginDrag(location, button);
        System.Windows.Rect area = Chart._plotAreaRect;

        // A press outside the plot area returns before the rect is shown, so no selection starts.
        if (area.Contains(location.X, location.Y) == false)
            return;

        base.BeginDrag(location, button);
        // Any other button cancels the drag and hides the rect.
        if (button != MouseButton.Left)
        {
            ResetDrag();
            Chart.rect.Visibility = Visibility.Collapsed;
            return;
        }

        if (Chart.rect != null)
            Chart.rect.Visibility = Visibility.Visible;
    }

    protected internal override void OnPointerMove(Point location)
    {
        base.OnPointerMove(location);

        if (Chart.rect == null || Chart.rect.Visibility == Visibility.Collapsed)
            return;

        System.Windows.Rect r = Chart._plotAreaRect;
        System.Windows.Rect re = System.Windows.Rect.Empty;

        if (r.Contains(location))
            draw();

        if (DragStartPoint.HasValue)
        {
            double rectLeft = 0, rectWidth = 0;
            // For example, a start X of 100, a pointer at 250 and a plot Right of 200 give left
            // 100 and width 100. A start of 100, a pointer at 20 and a plot X of 50 give left 50
            // and width 50.
            if (DragStartPoint.Value.X < location.X)
            {
                rectLeft = DragStartPoint.Value.X;
                rectWidth = System.Math.Abs(System.Math.Min(location.X, r.Right) - rectLeft);
            }
            else
            {
                rectLeft = System.Math.Max(location.X, r.X);
                rectWidth = System.Math.Abs(DragStartPoint.Value.X - rectLeft);
            }

            // The band always covers the full plot height, and only its horizontal extent follows
            // the pointer.
            re = new System.Windows.Rect(rectLeft, r.Y, rectWidth, r.Height);
        }

        if (Chart.rect != null && Chart.rect.Visibility == Visibility.Visible)
        {
            // The rect is positioned through the left and top of its Margin.
            Thickness tmp = new Thickness();
            tmp.Left = re.X;
            tmp.Top = re.Y;

            Chart.rect.Margin = tmp;
            Chart.rect.Width = re.Width;
            Chart.rect.Height = re.Height;
        }
    }

    protected internal override void EndDrag(Point location, MouseButton button)
    {
        if (DragStartPoint.HasValue == false)
            return;

        if (Chart.rect == null || Chart.rect.Visibility == Visibility.Collapsed)
            return;

        Chart.rect.Visibility = Visibility.Collapsed;
        System.Windows.Rect r = Chart._plotAreaRect;

        // The end point is clamped to the plot's vertical range in horizontal mode and to its
        // horizontal range otherwise. The int casts also truncate it to a whole value.
        if (Chart.Horizontal)
        {
            location.Y = (int)System.Math.Max(r.Y, location.Y);
            location.Y = (int)System.Math.Min(r.Bottom, location.Y);
        }
        else
        {
            location.X = (int)System.Math.Max(r.X, location.X);
            location.X = (int)System.Math.Min(r.Right, location.X);
        }

        Chart.Zoom((Point)DragStartPoint, location);
        // Clearing the start point makes a later EndDrag with no new BeginDrag return early.
        DragStartPoint = null;

        base.EndDrag(location, button);
    }

    protected internal override void HandleMouseMove(MouseEventArgs e)
    {
        base.HandleMouseMove(e);
    }
    protected internal override void HandleMouseLeave(MouseEventArgs e)
    {
        base.HandleMouseLeave(e);
    }

    void draw() { }
}
