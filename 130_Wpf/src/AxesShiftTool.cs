/*
 * Pans the chart by dragging with the left mouse button inside the plot area. For each panned axis
 * it keeps a running shift in that axis's data units. BeginDrag records the data value under the
 * pointer for each axis. OnPointerMove adds the change in that value to the shift and then redraws
 * the chart. A vertical chart pans its X and X2 axes, and a horizontal chart pans its Y and Y2
 * axes. Two plain data holders with no behaviour are also declared here.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using IxvoTran.Charting.Wpf;

/// <summary>
/// Plain holder for an index, a center, four more 3D points and a text tag, with no logic of its
/// own.
/// </summary>
internal class ChartPointInfo
{
	private int index;
	private Point3D center;
	private Point3D point1;
	private Point3D point2;
	private Point3D point3;
	private Point3D point4;
	private string tag;

	public ChartPointInfo()
	{
	}

	public int Index
	{
		get { return index; }
		set { index = value; }
	}
	public Point3D Center
	{
		get { return center; }
		set { center = value; }
	}
	public Point3D Point1
	{
		get { return point1; }
		set { point1 = value; }
	}
	public Point3D Point2
	{
		get { return point2; }
		set { point2 = value; }
	}
	public Point3D Point3
	{
		get { return point3; }
		set { point3 = value; }
	}
	public Point3D Point4
	{
		get { return point4; }
		set { point4 = value; }
	}
	public string Tag
	{
		get { return tag; }
		set { tag = value; }
	}
}

internal class AxesShiftTool : AxesChartMouseHandler
{
	/// <summary>
	/// Running offset per axis, in that axis's data units. The keys are fixed in the constructor,
	/// and Shift returns this same dictionary, so readers see each update as it happens.
	/// </summary>
	private Dictionary<Axis, double> shift;
	/// <summary>
	/// Data value that was under the pointer at the last processed position, per axis. It is set in
	/// BeginDrag and overwritten on every move, so each move adds only its own change.
	/// </summary>
	private Dictionary<Axis, double> previousMousePosition;

	public AxesShiftTool(AxesChart chart) :
		base(chart)
	{
		shift = new Dictionary<Axis, double>();
		previousMousePosition = new Dictionary<Axis, double>();

		// Only the axes that pan get an entry. Axes added to the chart later have none and are
		// skipped by OnPointerMove. Dictionary.Add throws if the same axis object appears in both
		// lists.
		if (!Chart.Horizontal)
		{
			for (int index = 0; index < Chart.XAxes.Count; ++index)
			{
				shift.Add(Chart.XAxes[index], 0);
			}
			for (int index = 0; index < Chart.X2Axes.Count; ++index)
			{
				shift.Add(Chart.X2Axes[index], 0);
			}
		}
		else
		{
			for (int index = 0; index < Chart.YAxes.Count; ++index)
			{
				shift.Add(Chart.YAxes[index], 0);
			}
			for (int index = 0; index < Chart.Y2Axes.Count; ++index)
			{
				shift.Add(Chart.Y2Axes[index], 0);
			}
		}
	}

	protected internal override void BeginDrag(Point eventData, MouseButton buttonPressed)
	{
		// A press outside the plot rectangle is ignored, and no drag state is reset.
		Rect plotArea = Chart._plotAreaRect;

		// boundaries.
		if (!plotArea.Contains(eventData.X, eventData.Y))
		{
			return;
		}

		// Any button other than left cancels the drag through ResetDrag instead of starting a pan.
		if (buttonPressed != MouseButton.Left)
		{
			ResetDrag();
			return;
		}

		// The base call must come first because the loops below read DragStartPoint.Value.
		base.BeginDrag(eventData, buttonPressed);

		// The start pixel is converted separately for each axis because axes can have different
		// ranges. The same pixel might map to 10 on one axis and 1000 on another. Existing keys
		// are overwritten, so every drag starts from the new press point.
		if (!Chart.Horizontal)
		{
			for (int index = 0; index < Chart.XAxes.Count; ++index)
			{
				double xValue = Chart.GetXValueForOffset(DragStartPoint.Value.X, Chart.XAxes[index]);
				// update previousMousePostion value.
				if (!previousMousePosition.ContainsKey(Chart.XAxes[index]))
				{
					previousMousePosition.Add(Chart.XAxes[index], xValue);
				}
				else
				{
					previousMousePosition[Chart.XAxes[index]] = xValue;
				}
			}
			for (int index = 0; index < Chart.X2Axes.Count; ++index)
			{
				double xValue = Chart.GetXValueForOffset(DragStartPoint.Value.X, Chart.X2Axes[index]);
				// update previousMousePostion value.
				if (!previousMousePosition.ContainsKey(Chart.X2Axes[index]))
				{
					previousMousePosition.Add(Chart.X2Axes[index], xValue);
				}
				else
				{
					previousMousePosition[Chart.X2Axes[index]] = xValue;
				}
			}
		}
		else
		{
			for (int index = 0; index < Chart.YAxes.Count; ++index)
			{
				double yValue = Chart.GetYValueForOffset(DragStartPoint.Value.Y, Chart.YAxes[index]);
				// update previousMousePostion value.
				if (!previousMousePosition.ContainsKey(Chart.YAxes[index]))
				{
					previousMousePosition.Add(Chart.YAxes[index], yValue);
				}
				else
				{
					previousMousePosition[Chart.YAxes[index]] = yValue;
				}
			}

			for (int index = 0; index < Chart.Y2Axes.Count; ++index)
			{
				double yValue = Chart.GetYValueForOffset(DragStartPoint.Value.Y, Chart.Y2Axes[index]);
				// update previousMousePostion value.
				if (!previousMousePosition.ContainsKey(Chart.Y2Axes[index]))
				{
					previousMousePosition.Add(Chart.Y2Axes[index], yValue);
				}
				else
				{
					previousMousePosition[Chart.Y2Axes[index]] = yValue;
				}
			}
		}
	}

	protected internal override void OnPointerMove(Point eventData)
	{
		base.OnPointerMove(eventData);

		// Pointer moves with no drag in progress change nothing and do not redraw.
		if (!DragStartPoint.HasValue)
			return;

		if (!Chart.Horizontal)
		{
			for (int index = 0; index < Chart.XAxes.Count; ++index)
			{
				double value = 0;
				double previousValue = 0;

				if (shift.TryGetValue(Chart.XAxes[index], out value) &&
					previousMousePosition.TryGetValue(Chart.XAxes[index], out previousValue))
				{
					// The shift grows by the start value minus the current value; moving right by
					// a span worth 5 units adds -5, so content follows the pointer. The start
					// value is then replaced by the current value, so each move adds only its own
					// change.
					double currentValue = Chart.GetXValueForOffset(eventData.X, Chart.XAxes[index]);
					value += previousValue - currentValue;
					shift[Chart.XAxes[index]] = value;
					previousMousePosition[Chart.XAxes[index]] = currentValue;
				}
			}
			// Secondary X axes follow the same per-axis change rule as the primary ones.
			for (int index = 0; index < Chart.X2Axes.Count; ++index)
			{
				double value = 0;
				double previousValue = 0;

				if (shift.TryGetValue(Chart.X2Axes[index], out value) &&
					previousMousePosition.TryGetValue(Chart.X2Axes[index], out previousValue))
				{
					double currentValue = Chart.GetXValueForOffset(eventData.X, Chart.X2Axes[index]);
					value += previousValue - currentValue;
					shift[Chart.X2Axes[index]] = value;
					previousMousePosition[Chart.X2Axes[index]] = currentValue;
				}
			}
		}
		else
		{
			// On a horizontal chart the pan runs along Y and uses vertical pixel offsets.
			for (int index = 0; index < Chart.YAxes.Count; ++index)
			{
				double value = 0;
				double previousValue = 0;
				if (shift.TryGetValue(Chart.YAxes[index], out value) &&
					previousMousePosition.TryGetValue(Chart.YAxes[index], out previousValue))
				{
					double currentValue = Chart.GetYValueForOffset(eventData.Y, Chart.YAxes[index]);
					value += previousValue - currentValue;
					shift[Chart.YAxes[index]] = value;
					previousMousePosition[Chart.YAxes[index]] = currentValue;
				}
			}
			for (int index = 0; index < Chart.Y2Axes.Count; ++index)
			{
				double value = 0;
				double previousValue = 0;
				if (shift.TryGetValue(Chart.Y2Axes[index], out value) &&
					previousMousePosition.TryGetValue(Chart.Y2Axes[index], out previousValue))
				{
					double currentValue = Chart.GetYValueForOffset(eventData.Y, Chart.Y2Axes[index]);
					value += previousValue - currentValue;
					shift[Chart.Y2Axes[index]] = value;
					previousMousePosition[Chart.Y2Axes[index]] = currentValue;
				}
			}
		}

		Console.WriteLine(shift);
		Console.WriteLine(Chart.GetXValueForOffset(DragStartPoint.Value.X, Chart.XAxes[0]) - Chart.GetXValueForOffset(eventData.X, Chart.XAxes[0]));

		// The chart is redrawn after every move so the new shift shows while dragging.
		Chart.UpdateChart();
	}

	/// <summary>
	/// Returns the field itself, not a copy. Entries are never set back to zero here, so a new drag
	/// continues from the previous total.
	/// </summary>
	public Dictionary<Axis, double> Shift
	{
		get { return shift; }
	}

	/// <summary>
	/// Ends the drag in the base handler and then redraws once more. The accumulated shift is kept.
	/// </summary>
	protected internal override void EndDrag(Point eventData, MouseButton buttonPressed)
	{
		base.EndDrag(eventData, buttonPressed);

		Chart.UpdateChart();
	}

	protected internal override void HandleMouseMove(MouseEventArgs mouseArgs)
	{
		base.HandleMouseMove(mouseArgs);
	}
}

/// <summary>
/// Mutable 3D coordinate with an extra flag. The parameterless constructor leaves all three values
/// at zero and Check false.
/// </summary>
internal class Coordinate3D
{
	private double x;
	private double y;
	private double z;
	private bool check;

	public Coordinate3D()
	{
	}

	public Coordinate3D(double x, double y, double z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public double X
	{
		get { return x; }
		set { x = value; }
	}
	public double Y
	{
		get { return y; }
		set { y = value; }
	}
	public double Z
	{
		get { return z; }
		set { z = value; }
	}
	public bool Check
	{
		get { return check; }
		set { check = value; }
	}
}
