using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Documents;
using System.Globalization;
using System.Collections.Generic;
using System.IO;

using IxvoTran.Charting.Wpf.Bindings;
using Shapes = System.Windows.Shapes;

namespace IxvoTran.Charting.Wpf
{
	#region ChartPropertyMetadata
	internal class ChartPropertyMetadata : System.Windows.PropertyMetadata
	{
		#region Constructors
		public ChartPropertyMetadata(object defaultValue, System.Windows.PropertyChangedCallback propertyChangedCallback, bool rebuild, string propertyName)
			: base(defaultValue, propertyChangedCallback)
		{
			Rebuild = rebuild;
            PropertyName = propertyName;
		}
		#endregion

		#region Properties
		private bool rebuild;
		public bool Rebuild
		{
			get { return this.rebuild; }
			set { this.rebuild = value; }
		}
        private string propertyName;
        public string PropertyName
        {
            get { return this.propertyName; }
            set { this.propertyName = value; }
        }
		#endregion
	}
	#endregion

	#region MultiPoint3D
	internal class MultiPoint3D
	{
		#region Properties
		private int index;
		public int Index
		{
			get { return this.index; }
			set { this.index = value; }
		}

		private Point3D center;
		public Point3D Center
		{
			get { return this.center; }
			set { this.center = value; }
		}

		private Point3D point1;
		public Point3D Point1
		{
			get { return this.point1; }
			set { this.point1 = value; }
		}

		private Point3D point2;
		public Point3D Point2
		{
			get { return this.point2; }
			set { this.point2 = value; }
		}

		private Point3D point3;
		public Point3D Point3
		{
			get { return this.point3; }
			set { this.point3 = value; }
		}

		private Point3D point4;
		public Point3D Point4
		{
			get { return this.point4; }
			set { this.point4 = value; }
		}

		private string tag;
		public string Tag
		{
			get { return this.tag; }
			set { this.tag = value; }
		}
		#endregion

		#region Constructors
		public MultiPoint3D()
		{
		}
		#endregion
	}
	#endregion

	#region HitTest
	internal class ChartHitTestResult
	{
		#region Private fields

		private List<UIElement> elements = new List<UIElement>();
		public List<UIElement> Elements
		{
			get { return this.elements; }
			set { this.elements = value; }
		}
		#endregion
	#region Constructors
		public ChartHitTestResult()
		{
		}

		#endregion
	}
	#endregion
	
	#region Dash Style converter
	class DashStyleConverter
	{
		/// <summary>
		/// The System.Windows.Media.DashStyle does not have type converter and
		/// does not allow XAML serialization
		/// </summary>
		/// <param name="dashStyle">The style to convert to string</param>
		/// <returns>String representation of dashStyle.</returns>
		public static string ConvertToString(DashStyle dashStyle)
		{
			// Matching is by reference against the shared DashStyles instances, so a style with
			// equal dashes that is a different object falls through to the numeric form below.
			if (dashStyle == DashStyles.Solid)
				return "Solid";
			else if (dashStyle == DashStyles.Dash)
				return "Dash";
			else if (dashStyle == DashStyles.Dot)
				return "Dot";
			else if (dashStyle == DashStyles.DashDot)
				return "DashDot";
			else if (dashStyle == DashStyles.DashDotDot)
				return "DashDotDot";

			// Custom styles are written as "offset;dashes" in invariant culture, for example
			// offset 0.5 with dashes 2,1 gives "0.5;2,1", which ConvertFromString reads back.
			return dashStyle.Offset.ToString(CultureInfo.InvariantCulture) + ";" +
				new DoubleCollectionConverter().ConvertToInvariantString(dashStyle.Dashes);
		}

		/// <summary>
		/// Helper conversion function from string your custom dash style.
		/// User to deserialize DashStyle value from XAML.
		/// </summary>
		/// <param name="stringVal">String to convert from. This should be the same
		/// value as produced by ConvertToString.</param>
		/// <returns>DashStyle with specified properties</returns>
		public static DashStyle ConvertFromString(string stringVal)
		{
			// Named values are checked first so the five predefined styles come back as the shared
			// DashStyles instances.
			if (stringVal == "Solid")
				return DashStyles.Solid;
			else if (stringVal == "Dash")
				return DashStyles.Dash;
			else if (stringVal == "Dot")
				return DashStyles.Dot;
			else if (stringVal == "DashDot")
				return DashStyles.DashDot;
			else if (stringVal == "DashDotDot")
				return DashStyles.DashDotDot;

			// Anything without a ';' separator, including an unknown name, falls back to Solid
			// rather than throwing.
			string[] parts = stringVal.Split(new char[] {';'});
			if (parts.Length > 1)
			{
				// The part before ';' is the offset and the part after it is the dash list,
				// mirroring the order ConvertToString writes them in.
				DashStyle res = new DashStyle(
					(DoubleCollection)new DoubleCollectionConverter().ConvertFromInvariantString(parts[1]),
					double.Parse(parts[0], CultureInfo.InvariantCulture));
				return res;
			}
			else
				return DashStyles.Solid;
		}
	}
	#endregion
	
	#region XComparer
	///<summary>
	/// Class that implements the X coordinate comparer.
	///</summary>
	class XComparer : IComparer<Vertex>
	{
		///<summary>
		/// Implements the ability to compare two objects by their X coordinate property.
		///</summary>
		public int Compare(Vertex x, Vertex y)
		{
			return x.X.CompareTo(y.X);
		}

	}
	#endregion

	#region IndexComparer
	///<summary>
	/// Class that implements index comparer
	///</summary>
	class IndexComparer : IComparer<Vertex>
	{
		public int Compare(Vertex x, Vertex y)
		{
			return x.Index.CompareTo(y.Index);
		}

	}
	#endregion
	
	#region Behavior Classes

	internal class BehaviorBase
	{
		AxesChart _chart = null;
		protected MouseButton interactionStartButton;
		protected Nullable<Point> interactionStartPoint = null;

		public BehaviorBase(AxesChart chart)
		{
			_chart = chart;
		}

		protected internal virtual void OnMouseDown(Point mousePosition, MouseButton mouseButton)
		{
			// Only the first press of an interaction is recorded, so a second button pressed
			// mid-drag does not move the start point or change the start button.
			if (interactionStartPoint == null)
			{
				interactionStartPoint = mousePosition;
				interactionStartButton = mouseButton;
			}
		}

		protected internal virtual void OnMouseMove(Point mousePosition)
		{
		}

		protected internal virtual void OnMouseUp(Point mousePosition, MouseButton mouseButton)
		{
			// Clearing the start point ends the interaction, and the next press starts a new one.
			interactionStartPoint = null;
		}

		protected internal virtual void OnMouseEnter(MouseEventArgs e)
		{
		}

		protected internal virtual void OnMouseLeave(MouseEventArgs e)
		{
		}
		/// <summary>
		/// Clears the start point so later moves and the mouse-up are ignored until a new press.
		/// </summary>
		internal void CancelDrag()
		{
			interactionStartPoint = null;
		}


		public AxesChart Chart
		{
			get { return _chart; }
		}
	}

	internal class DragBehavior : BehaviorBase
	{
		string dragType = null;
		public string DragType
		{
			get { return dragType; }
			set { dragType = value; }
		}

		private Shapes.Polyline _poly = null;

		public DragBehavior(AxesChart chart)
			: base(chart)
		{
		}

		/// <summary>
		/// Only a left press inside the chart starts a drag; any other button cancels a drag in
		/// progress.
		/// </summary>
		protected internal override void OnMouseDown(Point mousePosition, MouseButton mouseButton)
		{
			if (mouseButton != MouseButton.Left)
			{
				CancelDrag();
				return;
			}

			if (!this.Chart.IsInPlotAreaRect(mousePosition)) return;

			// The start point is set directly, so every left press inside the chart restarts the
			// drag from the new position.
			interactionStartPoint = mousePosition;
			base.OnMouseDown(mousePosition, mouseButton);

			// The preview polyline is created lazily with a semi-transparent red stroke and added
			// to the plot canvas once.
			if (_poly == null)
			{
				_poly = new Shapes.Polyline();
				_poly.Stroke = new SolidColorBrush(Color.FromArgb(100, 255, 0, 0));
			}

			if(!this.Chart._plotAreaCanvas.Children.Contains(_poly))
				this.Chart._plotAreaCanvas.Children.Add(_poly);

			ChangeCursor();
		}

		protected internal override void OnMouseMove(Point mousePosition)
		{
			// With no drag in progress, moving only updates the cursor: it shows a resize cursor
			// over the chart and is reset when outside.
			if ( _poly == null || interactionStartPoint == null)
            {
                if (this.Chart.IsInPlotAreaRect(mousePosition))
                    ChangeCursor();
                else if (interactionStartPoint == null)
                {
                    this.Chart.Cursor = null;
                }
                return;
            }

			

			base.OnMouseMove(mousePosition);

			// The neighbours are looked up from the original press position, not the current mouse
			// position, so the preview stays anchored to the dragged point's neighbours.
			Nullable<Point> prevPoint = this.Chart.GetDataPoint(interactionStartPoint.Value);
			Nullable<Point> nextPoint = this.Chart.GetOppositeScreenPoint(interactionStartPoint.Value);

			_poly.Points = preparePoints(prevPoint, mousePosition, nextPoint);
			_poly.UpdateLayout();
		}

		protected internal override void OnMouseUp(Point mousePosition, MouseButton mouseButton)
		{
			// A mouse-up without a started drag does nothing, so no data is changed.
			if (interactionStartPoint == null || _poly == null) return;
			if (this.Chart._plotAreaCanvas.Children.Contains(_poly))
			{
				// The polyline is dropped after removal, so the next drag builds a fresh one.
				this.Chart._plotAreaCanvas.Children.Remove(_poly);
				_poly = null;
			}

			// Data is updated from the start point to the release point before the chart is
			// redrawn.
			this.Chart.OnSetNewLineCoordinates(interactionStartPoint.Value, mousePosition);
            this.Chart.UpdateChart();

			interactionStartPoint = null;

			base.OnMouseUp(mousePosition, mouseButton);
		}

		protected internal override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
		}

		protected internal override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			// Leaving the control resets the cursor and redraws the chart.
			this.Chart.Cursor = null;
            this.Chart.UpdateChart();
		}

		/// <summary>
		/// Builds the preview shape for the drag. For lines it is the dragged point joined to its
		/// neighbours; for bars it is the bar outline moved to the mouse. A disabled axis keeps the
		/// start coordinate on that axis.
		/// </summary>
		private PointCollection preparePoints(Nullable<Point> prevPoint, Point position, Nullable<Point> nextPoint)
		{
			PointCollection points = new PointCollection(4);


			if (dragType == "LineChart")
			{
				// When the previous and next points are the same, the preview is drawn as a
				// flattened circle instead of a polyline.
				if (nextPoint != null && prevPoint != null && nextPoint.Value == prevPoint.Value)
                {
                    Shapes.Path path = new Shapes.Path();

                    EllipseGeometry myEllipseGeometry = new EllipseGeometry();
					// With X drag off, X stays at the press position; with Y drag off, Y stays at
					// the press position. The -5 shifts the circle's centre up and left of the
					// point.
					if ((this.Chart.Behavior & IxvoTran.Charting.Wpf.Behavior.AllowXDrag) == 0)
						myEllipseGeometry.Center = new Point(interactionStartPoint.Value.X - 5, position.Y - 5);
					else if ((this.Chart.Behavior & IxvoTran.Charting.Wpf.Behavior.AllowYDrag) == 0)
						myEllipseGeometry.Center = new Point(position.X - 5, interactionStartPoint.Value.Y - 5);
					else
                        myEllipseGeometry.Center = new Point(position.X - 5, position.Y - 5);

                    myEllipseGeometry.RadiusX = 10;
                    myEllipseGeometry.RadiusY = 10;

                    // Flattening with tolerance 1 turns the ellipse into a polyline whose points
                    // are copied into the preview.
                    PolyLineSegment seg = myEllipseGeometry.GetFlattenedPathGeometry(1, ToleranceType.Absolute).Figures[0].Segments[0] as PolyLineSegment;
				    foreach (Point p in seg.Points)
                        points.Add(p);

                }
				else
				{
					// A missing neighbour, as at the first or last point, is left out, so the
					// preview has two points instead of three.
					if (prevPoint != null)
						points.Add(prevPoint.Value);

					if ((this.Chart.Behavior & IxvoTran.Charting.Wpf.Behavior.AllowXDrag) == 0)
						points.Add(new Point(interactionStartPoint.Value.X, position.Y));
					else if ((this.Chart.Behavior & IxvoTran.Charting.Wpf.Behavior.AllowYDrag) == 0)
						points.Add(new Point(position.X, interactionStartPoint.Value.Y));
					else
						points.Add(position);

					if (nextPoint != null)
						points.Add(nextPoint.Value);
				}
			}
			else if (dragType == "BarChart")
			{
				// Bars only move along the value axis: vertically for vertical bars, horizontally
				// for horizontal ones. If drag on that axis is off, no preview is drawn.
				if ((this.Chart.Behavior & IxvoTran.Charting.Wpf.Behavior.AllowYDrag) == 0 && !this.Chart.Horizontal)
					return points;
				else if ((this.Chart.Behavior & IxvoTran.Charting.Wpf.Behavior.AllowXDrag) == 0 && this.Chart.Horizontal)
					return points;


				// A bar preview is drawn only when both neighbours exist. The four points trace
				// prev, the two corners at the mouse's value, then next.
				if (prevPoint != null && nextPoint != null)
				{
					points.Add(prevPoint.Value);
					if (this.Chart.Horizontal)
					{
						points.Add(new Point(position.X, prevPoint.Value.Y));
						points.Add(new Point(position.X, nextPoint.Value.Y));
					}
					else
					{
						points.Add(new Point(prevPoint.Value.X, position.Y));
						points.Add(new Point(nextPoint.Value.X, position.Y));
					}
					points.Add(nextPoint.Value);
				}
			}

			return points;
		}

		private void ChangeCursor()
		{
			// Both axes allowed gives SizeAll and Y only gives SizeNS. Every other case, including
			// neither axis, gives SizeWE.
			if ((this.Chart.Behavior & IxvoTran.Charting.Wpf.Behavior.AllowYDrag) > 0 &&
				(this.Chart.Behavior & IxvoTran.Charting.Wpf.Behavior.AllowXDrag) > 0)
				this.Chart.Cursor = System.Windows.Input.Cursors.SizeAll;
			else if ((this.Chart.Behavior & IxvoTran.Charting.Wpf.Behavior.AllowYDrag) > 0)
				this.Chart.Cursor = System.Windows.Input.Cursors.SizeNS;
			else
				this.Chart.Cursor = System.Windows.Input.Cursors.SizeWE;
		}
	}

	internal class ZoomBehavior : BehaviorBase
	{
		public ZoomBehavior(AxesChart chart)
			: base(chart)
		{
		}

		/// <summary>
		/// A press outside the plot rectangle is still passed to the base, so the start point may
		/// be recorded even though no preview is shown.
		/// </summary>
		protected internal override void OnMouseDown(Point mousePosition, MouseButton mouseButton)
		{
			base.OnMouseDown(mousePosition, mouseButton);

			Rect plotArea = this.Chart._plotAreaRect;
			if (!plotArea.Contains(mousePosition.X, mousePosition.Y)) return;
			base.OnMouseDown(mousePosition, mouseButton);

			// Non-left presses cancel the selection and hide the preview.
			if (mouseButton != MouseButton.Left)
			{
				CancelDrag();
				this.Chart.rect.Visibility = Visibility.Collapsed;
				return;
			}

			if (this.Chart.rect != null)
				this.Chart.rect.Visibility = Visibility.Visible;
		}

		protected internal override void OnMouseMove(Point mousePosition)
		{
			base.OnMouseMove(mousePosition);

			// Nothing is drawn unless a selection preview is visible.
			if (this.Chart.rect == null || this.Chart.rect.Visibility == Visibility.Collapsed) return;

			Rect plotArea = this.Chart._plotAreaRect;
			Rect rect = Rect.Empty;

			if (plotArea.Contains(mousePosition))
				ChangeCursor();

			if (interactionStartPoint != null)
			{
				double x = 0;
				double width = 0;

				// The selection is clamped to the plot area horizontally and always spans its full
				// height. For example, start 100, mouse 50 and plot left 60 give x 60 and width
				// 40.
				if (interactionStartPoint.Value.X < mousePosition.X)
				{
					x = interactionStartPoint.Value.X;
					width = Math.Abs(Math.Min(mousePosition.X, plotArea.Right) - x);
				}
				else
				{
					x = Math.Max(mousePosition.X, plotArea.X);
					width = Math.Abs(interactionStartPoint.Value.X - x);
				}

				rect = new Rect(x, plotArea.Y, width, plotArea.Height);
			}

			// The preview is positioned through its margin, so its placement is relative to the
			// container's top-left.
			if (this.Chart.rect != null && this.Chart.rect.Visibility == Visibility.Visible)
			{
				Thickness margin = new Thickness();
				margin.Left = rect.X;
				margin.Top = rect.Y;

				this.Chart.rect.Margin = margin;
				this.Chart.rect.Width = rect.Width;
				this.Chart.rect.Height = rect.Height;
			}
		}

		protected internal override void OnMouseUp(Point mousePosition, MouseButton mouseButton)
		{
			if (interactionStartPoint == null) return;

			// A release without a visible preview does not zoom.
			if (this.Chart.rect == null || this.Chart.rect.Visibility == Visibility.Collapsed) return;

			this.Chart.rect.Visibility = Visibility.Collapsed;


			Rect plotArea = this.Chart._plotAreaRect;
			// The release point is clamped into the plot area along the axis the zoom uses, then
			// truncated to whole pixels before zooming.
			if (this.Chart.Horizontal)
			{
				mousePosition.Y = (int)Math.Max(plotArea.Y, mousePosition.Y);
				mousePosition.Y = (int)Math.Min(plotArea.Bottom, mousePosition.Y);
			}
			else
			{
				mousePosition.X = (int)Math.Max(plotArea.X, mousePosition.X);
				mousePosition.X = (int)Math.Min(plotArea.Right, mousePosition.X);
			}

			this.Chart.Zoom(interactionStartPoint.Value, mousePosition);

			// The start point is cleared before the base call so the next press starts a new
			// selection.
			interactionStartPoint = null;
			base.OnMouseUp(mousePosition, mouseButton);
		}

		protected internal override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
		}

		protected internal override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
		}

		private void ChangeCursor()
		{
		}
	}
	#endregion

	class LabelProperty
	{
		internal LabelProperty() { }

	}

	/// <summary>
	/// A leader line for a pie label, from a begin point to an end point, with an angle and a
	/// length.
	/// </summary>
	class Pointer
	{
		private Point _bgnPnt, _endPnt;
		private List<Point> _linePts;
		private double _angle;
		private float _length;

		public Pointer()
		{ }

		public Pointer(double a, EllipseInfo ei, float lngth)
		{
			_bgnPnt = CommonMethod.CalcPntEnd(a, ei);
			_endPnt = CommonMethod.CalcPntEnd(a, ei, lngth);
			_linePts = new List<Point>();
			_linePts.Add(_bgnPnt);
			_linePts.Add(_endPnt);
			_angle = a;
			// The length is the straight distance from begin to end, for example begin (0,0) and
			// end (3,4) give 5. It ignores any intermediate points.
			_length = (float)Math.Sqrt(((_bgnPnt.X - _endPnt.X) * (_bgnPnt.X - _endPnt.X)) +
					   ((_bgnPnt.Y - _endPnt.Y) * (_bgnPnt.Y - _endPnt.Y)));
		}

		public Pointer(Point b, Point e)
		{
			_bgnPnt = b;
			_endPnt = e;
			_linePts = new List<Point>();
			_linePts.Add(b);
			_linePts.Add(e);
			_angle = 0;
			_length = (float)Math.Sqrt(((_bgnPnt.X - _endPnt.X) * (_bgnPnt.X - _endPnt.X)) +
					   ((_bgnPnt.Y - _endPnt.Y) * (_bgnPnt.Y - _endPnt.Y)));
		}

		/// <summary>
		/// Begin and end are taken from the first and last entries, so the list must not be empty.
		/// The list is stored as given, not copied.
		/// </summary>
		public Pointer(List<Point> pts, double a)
		{
			_bgnPnt = pts[0];
			_endPnt = pts[pts.Count - 1];
			_linePts = pts;
			_angle = a;
			_length = (float)Math.Sqrt(((_bgnPnt.X - _endPnt.X) * (_bgnPnt.X - _endPnt.X)) +
					   ((_bgnPnt.Y - _endPnt.Y) * (_bgnPnt.Y - _endPnt.Y)));
		}

		public Pointer(Point b, float a, EllipseInfo ei)
		{
			_bgnPnt = b;
			_angle = a;
			_endPnt = CommonMethod.CalcPntEnd(a, ei);
			List<Point> pts = new List<Point>();
			pts.Add(_bgnPnt);
			pts.Add(_endPnt);
			_linePts = pts;
			_length = (float)Math.Sqrt(((_bgnPnt.X - _endPnt.X) * (_bgnPnt.X - _endPnt.X)) +
					   ((_bgnPnt.Y - _endPnt.Y) * (_bgnPnt.Y - _endPnt.Y)));
		}

		public Pointer(Point b, float a, EllipseInfo ei, float l)
		{
			_bgnPnt = b;
			_angle = a;
			_endPnt = CommonMethod.CalcPntEnd(a, ei, l);
			List<Point> pts = new List<Point>();
			pts.Add(_bgnPnt);
			pts.Add(_endPnt);
			_linePts = pts;
			_length = (float)Math.Sqrt(((_bgnPnt.X - _endPnt.X) * (_bgnPnt.X - _endPnt.X)) +
					   ((_bgnPnt.Y - _endPnt.Y) * (_bgnPnt.Y - _endPnt.Y)));
		}
		public float length
		{
			get { return _length; }
			set { _length = value; }
		}
		public List<Point> SetPoints
		{
			set { _linePts = value; }
		}
		public List<Point> GetPoints
		{
			get { return _linePts; }

		}
		public double angle
		{
			get { return _angle; }
			set { _angle = value; }
		}

		public Point beginPnt
		{
			get { return _bgnPnt; }
			set { _bgnPnt = value; }
		}

		public Point endPnt
		{
			get { return _endPnt; }
			set { _endPnt = value; }
		}
	}

	class Label
	{
		private double _surface;
		private Rect _rctngl;
		private Pointer _line;
		private Pointer _lineB;
		private Pointer _lineE;
		private double _angleSgmnt;
		private Cursor _c;
		private LblPos _xlp, _ylp;
		private MoveDrctn _md;
		private EllipseInfo _ei;
		private bool detached;

		public Label(Rect rf, Pointer l)
		{
			// The surface is the rectangle area, for example 20 by 10 gives 200.
			_surface = rf.Height * rf.Width;
			_rctngl = rf;
			_line = l;
			_angleSgmnt = 0;
			DefineLblPos(l);
			_c = new Cursor();
			detached = false;
		}

		public Label(Rect rf, Pointer l, float aSgmnt)
		{
			_surface = rf.Height * rf.Width;
			_rctngl = rf;
			_line = l;
			_angleSgmnt = aSgmnt;
			DefineLblPos(l);
			_c = new Cursor();
			detached = false;
		}

		public Label(Rect rf, Pointer l, double aSgmnt, EllipseInfo ei)
		{
			_ei = ei;
			_surface = rf.Height * rf.Width;
			_rctngl = rf;
			_line = l;
			_angleSgmnt = aSgmnt;
			DefineLblPos(l);
			_c = new Cursor();
			detached = false;
		}

		/// <summary>
		/// Picks the label's side from the slice's rotated angle. At 180 or below it goes right,
		/// otherwise left. Below 90 or above 270 it goes up, otherwise down. Near 45 to 145 or 215
		/// to 315 it moves along X, otherwise along Y.
		/// </summary>
		private void DefineLblPos(Pointer l)
		{
			double a = CommonMethod.RealAngle(l.angle, _ei == null ? 0 : _ei.Rotation);
			if (a <= 180)
				_xlp = LblPos.Right;
			else _xlp = LblPos.Left;
			if (a < 90 || a > 270)
				_ylp = LblPos.Up;
			else _ylp = LblPos.Down;

			if (((a >= 45 && a <= 145) || (a >= 215 && a <= 315)))
				_md = MoveDrctn.X;
			else _md = MoveDrctn.Y;
		}

		/// <summary>
		/// A detached label is tested against this label's slice edges and the lines to the moved
		/// label, not only rectangle overlap.
		/// </summary>
		public bool IntersectWithLable(Label l)
		{
			bool res_xor = false;
			PieView p;
			if (!l.Detached)
				res_xor = Bounds.IntersectsWith(l.Bounds);
			else
			{
				p = new PieView();
				res_xor = LblCrssdMvdPie(l);
			}


			return res_xor;
		}

		/// <summary>
		/// Same test as the overload without a list, but on a hit the crossing points of all four
		/// lines with this label are appended to crssdPts.
		/// </summary>
		public bool LblCrssdMvdPie(Label mvdLbl, List<Point> crssdPts)
		{
			double a = Link.angle - SegmentAngle / 2;
			double b = Link.angle + SegmentAngle / 2;

			// pB and pE are the slice's two edge points, at half the segment angle on either side
			// of the link angle.
			Point pB = CommonMethod.CalcPntEnd(Link.angle - SegmentAngle / 2, eInfo);
			Point pE = CommonMethod.CalcPntEnd(Link.angle + SegmentAngle / 2, eInfo, 1);
			Pointer pntrB = new Pointer(eInfo.Center, pB);
			Pointer pntrMiddle;

			Pointer pntrMvdB = new Pointer(pB, mvdLbl.Link.endPnt);
			Pointer pntrMvdE = new Pointer(mvdLbl.Link.endPnt, pE);
			pntrMiddle = new Pointer(eInfo.Center, pE);

			// The first test only decides whether there is a hit; the points are collected
			// afterwards so nothing is added on a miss.
			if (LabelCrssdline(pntrB) || LabelCrssdline(pntrMvdB) ||
				LabelCrssdline(pntrMiddle) || LabelCrssdline(pntrMvdE) ||
				Bounds.IntersectsWith(mvdLbl.Bounds))
			{
				LabelCrssdline(pntrB, crssdPts);
				LabelCrssdline(pntrMvdB, crssdPts);
				LabelCrssdline(pntrMiddle, crssdPts);
				LabelCrssdline(pntrMvdE, crssdPts);

				return true;
			}
			else return false;
		}

		public bool LblCrssdMvdPie(Label mvdLbl)
		{
			double a = Link.angle - SegmentAngle / 2;
			double b = Link.angle + SegmentAngle / 2;

			Point pB = CommonMethod.CalcPntEnd(Link.angle - SegmentAngle / 2, eInfo);
			Point pE = CommonMethod.CalcPntEnd(Link.angle + SegmentAngle / 2, eInfo, 1);
			Pointer pntrB = new Pointer(eInfo.Center, pB);
			Pointer pntrMiddle;

			Pointer pntrMvdB = new Pointer(pB, mvdLbl.Link.endPnt);
			Pointer pntrMvdE = new Pointer(mvdLbl.Link.endPnt, pE);
			pntrMiddle = new Pointer(eInfo.Center, pE);

			if (LabelCrssdline(pntrB) || LabelCrssdline(pntrMvdB) ||
				LabelCrssdline(pntrMiddle) || LabelCrssdline(pntrMvdE) ||
				Bounds.IntersectsWith(mvdLbl.Bounds))
			{

				return true;
			}
			else return false;
		}

		/// <summary>
		/// Tests the line against the four edges of the label rectangle and appends every crossing
		/// found. The list is left unchanged when there is no crossing.
		/// </summary>
		public bool LabelCrssdline(Pointer l, List<Point> crossingPoint_ls)
		{
			Point a = new Point(Bounds.X, Bounds.Bottom);
			Point b = new Point(Bounds.X, Bounds.Y);
			Point c = new Point(Bounds.Right, Bounds.Y);
			Point d = new Point(Bounds.Right, Bounds.Bottom);
			List<Point> ap = new List<Point>();
			ap.Add(a);
			ap.Add(b);
			List<Point> bp = new List<Point>();
			bp.Add(b);
			bp.Add(c);
			List<Point> cp = new List<Point>();
			cp.Add(c);
			cp.Add(d);
			List<Point> dp = new List<Point>();
			dp.Add(d);
			dp.Add(a);

			Pointer first;
			Pointer second;
			Pointer third;
			Pointer fourth;

			// The edges run left, top, right and bottom, with angle 0 for vertical edges and 90
			// for horizontal ones.
			first = new Pointer(ap, 0);
			second = new Pointer(bp, 90);
			third = new Pointer(cp, 0);
			fourth = new Pointer(dp, 90);



			Point res_xor;


			if (CommonMethod.LinesCrossing(first, l) ||
				CommonMethod.LinesCrossing(second, l) ||
				CommonMethod.LinesCrossing(third, l) ||
				CommonMethod.LinesCrossing(fourth, l))
			{
				res_xor = new Point(0, 0);
				if (CommonMethod.LinesCrossing(first, l, out res_xor))
					crossingPoint_ls.Add(res_xor);
				if (CommonMethod.LinesCrossing(second, l, out res_xor))
					crossingPoint_ls.Add(res_xor);
				if (CommonMethod.LinesCrossing(third, l, out res_xor))
					crossingPoint_ls.Add(res_xor);
				if (CommonMethod.LinesCrossing(fourth, l, out res_xor))
					crossingPoint_ls.Add(res_xor);

				return true;
			}
			else return false;
		}

		public bool LabelCrssdline(Pointer l)
		{
			Point a = new Point(Bounds.X, Bounds.Bottom);
			Point b = new Point(Bounds.X, Bounds.Y);
			Point c = new Point(Bounds.Right, Bounds.Y);
			Point d = new Point(Bounds.Right, Bounds.Bottom);
			List<Point> ap = new List<Point>();
			ap.Add(a);
			ap.Add(b);
			List<Point> bp = new List<Point>();
			bp.Add(b);
			bp.Add(c);
			List<Point> cp = new List<Point>();
			cp.Add(c);
			cp.Add(d);
			List<Point> dp = new List<Point>();
			dp.Add(d);
			dp.Add(a);

			Pointer first;
			Pointer second;
			Pointer third;
			Pointer fourth;

			first = new Pointer(ap, 0);
			second = new Pointer(bp, 90);
			third = new Pointer(cp, 0);
			fourth = new Pointer(dp, 90);


			if (CommonMethod.LinesCrossing(first, l) ||
				CommonMethod.LinesCrossing(second, l) ||
				CommonMethod.LinesCrossing(third, l) ||
				CommonMethod.LinesCrossing(fourth, l))
				return true;
			else
				return false;
		}

		public Pointer BeginSegmentLine
		{
			get { return _lineB; }
			set { _lineB = value; }
		}

		public Pointer EndSegmentLine
		{
			get { return _lineE; }
			set { _lineE = value; }
		}

		public double SegmentAngle
		{
			get { return _angleSgmnt; }
			set { _angleSgmnt = value; }
		}

		public EllipseInfo eInfo
		{
			get { return _ei; }
			set { _ei = value; }
		}

		public MoveDrctn Md
		{
			get { return _md; }
			set { _md = value; }
		}

		public LblPos xLp
		{
			get { return _xlp; }
			set { _xlp = value; }
		}

		public LblPos yLp
		{
			get { return _ylp; }
			set { _ylp = value; }
		}

		public double Surface
		{
			get { return _surface; }
			set { _surface = value; }
		}

		public Rect Bounds
		{
			get { return _rctngl; }
			set { _rctngl = value; }
		}

		public Cursor CrossInfo
		{
			get { return _c; }
			set { _c = value; }
		}

		public Pointer Link
		{
			get { return _line; }
			set { _line = value; }
		}

		public bool Detached
		{
			get { return this.detached; }
			set { this.detached = value; }
		}
	}
}
