using System;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using System.Collections.Generic;
using IxvoTran.Charting.Wpf;


/// <summary>
/// Mouse handler that lets the user drag points and ranges of an axes chart.
/// </summary>
internal class ChartDragBehavior : AxesChartMouseHandler
{
	/// <summary>
	/// Initializes a new instance of the ChartDragBehavior class.
	/// </summary>
	/// <param name="chart">The chart.</param>
	public ChartDragBehavior(AxesChart chart)
		: base(chart)
	{ }

	/// <summary>
	/// Called when user presses a mouse button over the control.
	/// </summary>
	/// <param name="dataPoint">Mouse position.</param>
	/// <param name="button">The button pressed.</param>
	protected internal override void BeginDrag(Point dataPoint, MouseButton button)
	{
		// Any button other than the left one cancels a pending drag and does not start a new one.
		if (button != MouseButton.Left)
		{
			if (selectedLine != null && Chart._plotAreaCanvas.Children.Contains(selectedLine))
				Chart._plotAreaCanvas.Children.Remove(selectedLine);
			selectedLine = null;
			ResetDrag();
			return;
		}

		// Presses outside the plot area are ignored, so DragStartPoint stays unset and later moves
		// only update the cursor.
		if (!Chart.IsInPlotAreaRect(dataPoint))
			return;

		DragStartPoint = dataPoint;

		base.BeginDrag(dataPoint, button);

		// The preview line is reused across drags; EndDrag sets it to null after removing it, so a
		// new one is created on the next press.
		if (selectedLine == null)
		{
			selectedLine = new Polyline();
			selectedLine.Stroke = new SolidColorBrush(Color.FromArgb(100, 255, 0, 0));
		}

		// This guards against adding the same element twice, which WPF would reject because an
		// element can have only one parent.
		if (!Chart._plotAreaCanvas.Children.Contains(selectedLine))
		{
			Chart._plotAreaCanvas.Children.Add(selectedLine);
		}

		UpdateCursorToMove();
	}

	/// <summary>
	/// Called when user moves the mouse over the control.
	/// </summary>
	/// <param name="dataPoint">Mouse position.</param>
	protected internal override void OnPointerMove(Point dataPoint)
	{
		// No drag is in progress here, so the cursor shows whether a drag can start at this point.
		if (selectedLine == null || DragStartPoint == null)
		{
			if (Chart.IsInPlotAreaRect(dataPoint))
			{
				UpdateCursorToMove();
				return;
			}
			else if (DragStartPoint == null)
			{
				Chart.Cursor = null;
				return;
			}
		}
		else
		{
			base.OnPointerMove(dataPoint);

			Point? startPoint = Chart.GetDataPoint(DragStartPoint.Value);
			Point? oppositePoint = Chart.GetOppositeScreenPoint(DragStartPoint.Value);
			selectedLine.Points = GetDragLinePoints(startPoint, dataPoint, oppositePoint);
			selectedLine.UpdateLayout();
		}
	}

	/// <summary>
	/// Called when user releases a mouse button over the control.
	/// </summary>
	/// <param name="dataPoint">Mouse position.</param>
	/// <param name="button">The button released.</param>
	protected internal override void EndDrag(Point dataPoint, MouseButton button)
	{
		// A release without a matching left-button press in the plot area applies no coordinates.
		if (DragStartPoint == null || selectedLine == null)
			return;

		if (Chart._plotAreaCanvas.Children.Contains(selectedLine))
		{
			Chart._plotAreaCanvas.Children.Remove(selectedLine);
			selectedLine = null;
		}

		// New coordinates are applied only after the preview is removed, so the redrawn chart does
		// not contain it.
		Chart.OnSetNewLineCoordinates(DragStartPoint.Value, dataPoint);
		Chart.UpdateChart();
		DragStartPoint = null;

		base.EndDrag(dataPoint, button);
	}

	/// <summary>
	/// Handles a mouse event over the control.
	/// </summary>
	/// <param name="args">The mouse event arguments.</param>
	protected internal override void HandleMouseMove(MouseEventArgs args)
	{
		base.HandleMouseMove(args);
	}

	/// <summary>
	/// Called when user double-clicks the control.
	/// </summary>
	/// <param name="args">The mouse event arguments.</param>
	protected internal override void OnMouseDoubleClick(MouseEventArgs args)
	{
		base.OnMouseDoubleClick(args);
		Chart.Cursor = null;
		Chart.UpdateChart();
	}

	/// <summary>
	/// Calculates the drag line points.
	/// </summary>
	/// <param name="pFrom">p from.</param>
	/// <param name="pTo">p to.</param>
	/// <returns>A PointCollection.</returns>
	PointCollection GetDragLinePoints(Point? pFrom, Point pTo, Point? pOpositeTo)
	{
		PointCollection pColl = new PointCollection(4);
		// The first drag type draws a point preview; when the data point and its opposite point
		// coincide, a circle marker is drawn instead of a line.
		if (dragType == StringResources.GetResource(11712))
		{
			if (pOpositeTo != null)
			{
				if (pFrom != null)
				{
					if(pOpositeTo.Value == pFrom.Value)
					{
						EllipseGeometry myEllipseGeometry = new EllipseGeometry();
						// Set the center and radius of the ellipse.
						if ((Chart.Behavior & Behavior.AllowXDrag) == 0)
						{
							// Y-only drag keeps the marker on the start X, so it follows the
							// pointer vertically only. The center is offset by 5 from the pointer.
							myEllipseGeometry.Center = new Point(DragStartPoint.Value.X - 5, pTo.Y - 5);
						}
						else if ((Chart.Behavior & Behavior.AllowYDrag) == 0)
						{
							myEllipseGeometry.Center = new Point(pTo.X - 5, DragStartPoint.Value.Y - 5);
						}
						else
						{
							myEllipseGeometry.Center = new Point(pTo.X - 5, pTo.Y - 5);
						}
						myEllipseGeometry.RadiusX = 10;
						myEllipseGeometry.RadiusY = 10;

						// Flattening the ellipse with a tolerance of 1 turns it into polyline
						// points, so the same Polyline can show a circle.
						PathFigureCollection efpf = myEllipseGeometry.GetFlattenedPathGeometry(1, ToleranceType.Absolute).Figures;
						PolyLineSegment segment = efpf[0].Segments[0] as PolyLineSegment;

						foreach (Point p in segment.Points)
							pColl.Add(p);
						return pColl;
					}
				}
			}

			if (pFrom != null)
				pColl.Add(pFrom.Value);
			// When one axis is locked, the middle vertex keeps the start coordinate on that axis.
			// For example, with X drag disabled, a start of (40, 80) and a pointer at (90, 30)
			// give (40, 30).
			if ((Chart.Behavior & Behavior.AllowXDrag) == 0)
			{
				pColl.Add(new Point(DragStartPoint.Value.X, pTo.Y));
			}
			else if ((Chart.Behavior & Behavior.AllowYDrag) == 0)
			{
				pColl.Add(new Point(pTo.X, DragStartPoint.Value.Y));
			}
			else
			{
				pColl.Add(pTo);
			}
			if (pOpositeTo != null)
				pColl.Add(pOpositeTo.Value);
		}
		else if (dragType == StringResources.GetResource(11756))
		{
			// Range drag moves along Y in a vertical chart and along X in a horizontal one; if
			// that axis is locked, an empty collection means no preview is drawn.
			if ((Chart.Behavior & Behavior.AllowYDrag) == 0 && !Chart.Horizontal)
				return pColl;

			if ((Chart.Behavior & Behavior.AllowXDrag) == 0 && Chart.Horizontal)
				return pColl;

			// Both end points are needed to draw the range outline; if either is missing, the
			// collection stays empty.
			if (pFrom != null && pOpositeTo != null)
			{
				pColl.Add(pFrom.Value);
				if (Chart.Horizontal == true)
				{
					pColl.Add(new Point(pTo.X, pFrom.Value.Y));
					pColl.Add(new Point(pTo.X, pOpositeTo.Value.Y));
				}
				else
				{
					pColl.Add(new Point(pFrom.Value.X, pTo.Y));
					pColl.Add(new Point(pOpositeTo.Value.X, pTo.Y));
				}
				pColl.Add(pOpositeTo.Value);
			}
		}
		return pColl;
	}

	/// <summary>
	/// Sets the cursor according to the allowed drag directions.
	/// </summary>
	private void UpdateCursorToMove()
	{
		if ((Chart.Behavior & Behavior.AllowYDrag) > 0 &&
						(Chart.Behavior & Behavior.AllowXDrag) > 0)
		{
			Chart.Cursor = Cursors.SizeAll;
		}
		else if ((Chart.Behavior & Behavior.AllowYDrag) > 0)
		{
			Chart.Cursor = Cursors.SizeNS;
		}
		else
		{
			Chart.Cursor = Cursors.SizeWE;
		}
	}

	/// <summary>
	/// Gets or sets the drag type.
	/// </summary>
	public string DragType
	{
		get { return dragType; }
		set { dragType = value; }
	}
	private string dragType;
	private Polyline selectedLine;
}
