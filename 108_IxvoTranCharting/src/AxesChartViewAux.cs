/*
 * Supporting pieces for axis-based charts: a legend layout holder, a calculator that grows the
 * chart's plot-area-with-labels rectangle to cover every grid label, static helpers for list
 * copying, value-to-coordinate mapping and XML lookup, a zoom range holder, and a bar-chart label
 * painter. GridSpaceCalculator reads the chart's grid label lists, grid coordinates, axis start
 * points and measured explanation and data sizes, and writes only plotAreaWLabelsRect, so those
 * values must be filled before calculateGridLabelsSpace runs. BarLabelsPainter draws axis labels,
 * cluster labels, inner and top labels and summary values on chart.g, using coordinates already
 * stored on each Bar and AxisData. It creates a GDI brush for each label or group and disposes it
 * after drawing.
 */
namespace IxvoTran.Charting
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	/// <summary>
	/// Holds legend settings and the computed legend layout: the labels with their top-left points,
	/// per-column widths, per-row heights and grid coordinates. Defaults are a 10-unit colour
	/// square, 5-unit spacing everywhere, placement on the right and no word wrap.
	/// </summary>
	internal sealed class Legend
	{
		/// <summary>
		/// The three spacing values are set only in the constructor and exposed through read-only
		/// properties.
		/// </summary>
		private float distBtwLabelCols;
		private float distBtwLabelRows;
		private float distBtwLabelAndSquare;

		public ArrayList Labels;
		public ArrayList LabelsTopLeftPoints;		

		/// <summary>
		/// Both arrays start empty and are not sized here.
		/// </summary>
		internal float[]   labelColumnWidths;
		internal float[]   labelRowHeights;
		/// <summary>
		/// Starts as RectangleF.Empty; setWidth and setHeight change only its size, never its
		/// location.
		/// </summary>
		internal RectangleF legendLayoutRect;
		public   float     SquareHeight;
		public   int       Rows;
		public   int       Columns;
		public   Position  Position;
		public   Alignment Alignment;
		public   bool      WordWrap;
		public   ArrayList XGridCoords;
		public   ArrayList YGridCoords;

		public Legend()
		{
			this.Labels = new ArrayList(1);
			this.LabelsTopLeftPoints = new ArrayList(1);
			this.SquareHeight = 10f;
			this.Rows = 0;
			this.Columns = 0;
			this.Position = Position.Right;
			this.Alignment = Alignment.Begin;
			this.WordWrap = false;
			this.XGridCoords = new ArrayList();
			this.YGridCoords = new ArrayList();
			this.legendLayoutRect = RectangleF.Empty;
			this.labelColumnWidths = new float[0];
			this.labelRowHeights = new float[0];
			this.distBtwLabelCols = 5;
			this.distBtwLabelRows = 5;
			this.distBtwLabelAndSquare = 5;
		}


		internal RectangleF LegendLayoutRect
		{
			get
			{
				return legendLayoutRect;
			}
		}

		/// <summary>
		/// RectangleF is a struct, so Width is assigned on the field itself; assigning through the
		/// LegendLayoutRect getter would change only a returned copy.
		/// </summary>
		public void setWidth(float width)
		{
			this.legendLayoutRect.Width = width;
		}

		public void setHeight(float height)
		{
			this.legendLayoutRect.Height = height;
		}

		internal float DistBtwLabelCols
		{
			get
			{
				return distBtwLabelCols;
			}
		}

		internal float DistBtwLabelRows
		{
			get
			{
				return distBtwLabelRows;
			}
		}

		internal float DistBtwLabelAndSquare
		{
			get
			{
				return distBtwLabelAndSquare;
			}
		}
	}


	/// <summary>
	/// Widens chart.plotAreaWLabelsRect so it takes in the rectangle of every X, Y and Y2 grid
	/// label at its computed position.
	/// </summary>
	internal class GridSpaceCalculator
	{
		private AxesChart chart;

		public GridSpaceCalculator(AxesChart theChart)
		{
			this.chart = theChart;
		}

		/// <summary>
		/// Each axis is handled only when it has labels, and each handler only unions into the same
		/// rectangle, so the three calls can run in any order.
		/// </summary>
		internal void calculateGridLabelsSpace()
		{
			if(this.chart.XGridLabels.Count > 0)
			{
				this.calculateXAxisGridLabelsSpace();
			}

			if(this.chart.YGridLabels.Count > 0)
			{
				this.calculateYAxisGridLabelsSpace();
			}

			if(this.chart.Y2GridLabels.Count > 0)
			{
				this.calculateY2AxisGridLabelsSpace();
			}
		}

		private void calculateYAxisGridLabelsSpace()
		{
			for(int i = 0; i < this.chart.YGridLabels.Count; i++)
			{
				string theLabel = chart.YGridLabels[i].ToString();
				RectangleF theSize = RectangleF.Empty;
				// Orientation picks the measuring call: both vertical orientations pass true as
				// the fourth argument, InColumn passes true as the fifth, and InRow sets only the
				// size, leaving location at 0,0. Any other orientation leaves a zero-size
				// rectangle, which still stretches the union to reach its corner point.
				switch(this.chart.YGridLabelsOrientation)
				{
					case LabelOrientation.BottomToTop:
					case LabelOrientation.TopToBottom:										
						theSize = this.chart.ChartMeasurer.MeasureString(theLabel, this.chart.YAxisSettings.LabelFont, 0, true, false);
						break;
					case LabelOrientation.InColumn:	
						theSize = this.chart.ChartMeasurer.MeasureString(theLabel, this.chart.YAxisSettings.LabelFont, 0, false, true);
						break;
					case LabelOrientation.InRow:
						theSize.Size = this.chart.ChartMeasurer.CalculateTextSize(theLabel, this.chart.YAxisSettings.LabelFont);										
						break;
				}
				
				float y = 0;

				// With labels at the lines, label i sits on grid coordinate i. Otherwise it is
				// centred between coordinates i and i+1; for Y values 200 and 150, dif is 25 and y
				// becomes 175. When there are too few coordinates, y stays 0.
				if(this.chart.GridLabelsAtLines && this.chart.yGridCoords.Count > i)
				{
					y = ((PointF)this.chart.yGridCoords[i]).Y;
				}				
				else if(this.chart.yGridCoords.Count > i + 1)
				{
					PointF firstPoint = (PointF)chart.yGridCoords[i];
					PointF secondPoint = (PointF)chart.yGridCoords[i + 1];
					y = firstPoint.Y;
					float dif = (firstPoint.Y - secondPoint.Y) / 2;
					y -= dif;
				}

				// Starts from the Y axis origin, or from the X axis origin when the label is not
				// drawn at the axis.
				float x = this.chart.YAxis_StartCoord.X;
			
				if(!this.chart.YAxisSettings.LabelAtTheAxis)
				{
					x = chart.XAxis_StartCoord.X;
				}

				// Moves left past the label's own width, the explanation labels, the data area and
				// the offset, so the rectangle's left edge is where the label text begins.
				x -= theSize.Width;
				x -= this.chart.yExplLabelsSize.Width;
				x -= this.chart.YDataSize.Width;
				x -= this.chart.GridLabelOffset;

				// A pointer is only drawn between grid lines, so only then are its length and a
				// further 13 units of fixed spacing reserved.
				if(this.chart.GridLabelPointer > 0 && !this.chart.GridLabelsAtLines)
				{
					x -= this.chart.GridLabelPointer;
					x -= 3;
					x -= 10;
				}

				theSize.X = x;
				theSize.Y = y;

				// Union only ever grows plotAreaWLabelsRect and never shrinks it; the label
				// rectangle's top-left corner is placed at (x, y).
				this.chart.plotAreaWLabelsRect = RectangleF.Union(this.chart.plotAreaWLabelsRect, theSize);
			}
		}

		/// <summary>
		/// Mirrors the Y-axis calculation on the right side: it reads the same yGridCoords, but x
		/// starts at the Y2 axis origin and moves right past the explanation labels, data area,
		/// offset and optional pointer.
		/// </summary>
		private void calculateY2AxisGridLabelsSpace()
		{
			RectangleF theSize = RectangleF.Empty;
			for(int i = 0; i < this.chart.Y2GridLabels.Count; i++)
			{
				string theLabel = this.chart.Y2GridLabels[i].ToString();
				theSize = RectangleF.Empty;
				switch(this.chart.Y2GridLabelsOrientation)
				{
					case LabelOrientation.BottomToTop:
					case LabelOrientation.TopToBottom:										
						theSize = this.chart.ChartMeasurer.MeasureString(theLabel, this.chart.Y2AxisSettings.LabelFont, 0, true, false);
						break;
					case LabelOrientation.InColumn:	
						theSize = this.chart.ChartMeasurer.MeasureString(theLabel, this.chart.Y2AxisSettings.LabelFont, 0, false, true);
						break;
					case LabelOrientation.InRow:
						theSize.Size = this.chart.ChartMeasurer.CalculateTextSize(theLabel, this.chart.Y2AxisSettings.LabelFont);										
						break;
				}
				
				float y = 0;

				if(this.chart.GridLabelsAtLines && this.chart.yGridCoords.Count > i)
				{
					y = ((PointF)this.chart.yGridCoords[i]).Y;
				}				
				else if(this.chart.yGridCoords.Count > i + 1)
				{
					PointF firstPoint = (PointF)chart.yGridCoords[i];
					PointF secondPoint = (PointF)chart.yGridCoords[i + 1];
					y = firstPoint.Y;
					float dif = (firstPoint.Y - secondPoint.Y) / 2;
					y -= dif;
				}

				float x = this.chart.Y2Axis_StartCoord.X;			
				x += this.chart.y2ExplLabelsSize.Width;
				x += this.chart.Y2DataSize.Width;
				x += this.chart.GridLabelOffset;

				if(this.chart.GridLabelPointer > 0 && !this.chart.GridLabelsAtLines)
				{
					x += this.chart.GridLabelPointer;
					x += 3;
					x += 10;
				}

				theSize.X = x;
				theSize.Y = y;

				this.chart.plotAreaWLabelsRect = RectangleF.Union(this.chart.plotAreaWLabelsRect, theSize);
			}
		}

		/// <summary>
		/// Places each X label under the axis. Between-line labels are centred as first plus half
		/// the gap; coordinates at 100 and 160 give x = 130.
		/// </summary>
		private void calculateXAxisGridLabelsSpace()
		{
			RectangleF theSize = RectangleF.Empty;

			for(int i = 0; i < this.chart.XGridLabels.Count; i++)
			{
				string theLabel = this.chart.XGridLabels[i].ToString();
				theSize = RectangleF.Empty;
				switch(this.chart.XGridLabelsOrientation)
				{
					case LabelOrientation.BottomToTop:
					case LabelOrientation.TopToBottom:										
						theSize = this.chart.ChartMeasurer.MeasureString(theLabel, this.chart.XAxisSettings.LabelFont, 0, true, false);
						break;
					case LabelOrientation.InColumn:	
						theSize = this.chart.ChartMeasurer.MeasureString(theLabel, this.chart.XAxisSettings.LabelFont, 0, false, true);
						break;
					case LabelOrientation.InRow:
						theSize.Size = this.chart.ChartMeasurer.CalculateTextSize(theLabel, this.chart.XAxisSettings.LabelFont);										
						break;
				}

				float x = 0;

				if(this.chart.GridLabelsAtLines && this.chart.xGridCoords.Count > i)
				{
					x = ((PointF)this.chart.xGridCoords[i]).X;
				}				
				else if(this.chart.xGridCoords.Count > i + 1)
				{
					PointF firstPoint = (PointF)chart.xGridCoords[i];
					PointF secondPoint = (PointF)chart.xGridCoords[i + 1];
					x = firstPoint.X;
					float dif = (secondPoint.X - firstPoint.X) / 2;
					x += dif;
				}

				float y = this.chart.XAxis_StartCoord.Y;				

				if(!this.chart.XAxisSettings.LabelAtTheAxis)
				{
					// When labels are not at the axis, they are placed below the bottom end of the
					// Y axis, found as its start Y plus the calculated axis length.
					y = this.chart.YAxis_StartCoord.Y + this.chart.yAxisLengthCalc;
				}

				y += this.chart.xExplLabelsSize.Height;
				y += this.chart.XDataSize.Height;
				y += this.chart.GridLabelOffset;

				if(this.chart.GridLabelPointer > 0 && !this.chart.GridLabelsAtLines)
				{
					y += this.chart.GridLabelPointer;
					y += 3;
					y += 10;
				}
			
				theSize.X = x;
				theSize.Y = y;

				this.chart.plotAreaWLabelsRect = RectangleF.Union(this.chart.plotAreaWLabelsRect, theSize);
			}
		}		
	}

	internal class Utilities
	{
		/// <summary>
		/// Always returns a list of shallow-copied lists, and returns an empty list for null. If
		/// any element is itself an IList, each list element gets its own copy and non-list
		/// elements are dropped: [[1],[2,3],5] gives [[1],[2,3]]. Otherwise the whole input is
		/// wrapped as one copy: [1,2,3] gives [[1,2,3]].
		/// </summary>
		public static ArrayList CopyToArrayList(IList list)
		{
			ArrayList retVal = new ArrayList();

			if(list == null)
				return retVal;
			
			if(Utilities.ContainsLists(list))
			{
				foreach(object obj in list)
				{
					IList theList = obj as IList;
					if(theList != null)
						retVal.Add(new ArrayList(theList));
				}
			}
			else
				retVal.Add(new ArrayList(list));

			return retVal;
		}

		/// <summary>
		/// Flat shallow copy of the elements; null gives an empty list.
		/// </summary>
		public static ArrayList CopyToValueList(IList list)
		{
			ArrayList retVal = new ArrayList();

			if(list != null)
				retVal.AddRange(list);

			return retVal;
		}

		/// <summary>
		/// Stops at the first IList element found; an empty list gives false. Enumerating null
		/// throws, which is why CopyToArrayList checks for null first.
		/// </summary>
		public static bool ContainsLists(IList list)
		{
			foreach(object obj in list)
			{
				if(obj is IList)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Maps a value to a distance along an axis of axisLength, proportional to its position in
		/// the span. With start 0, end 100 and length 400: a value of 25 gives 100, -10 gives -40
		/// (before the axis), and 150 gives 50/100*400 + 400 = 600. With a zero span the fraction
		/// stays 0, so values at or below the start give 0 and values above give axisLength.
		/// </summary>
		public static float calcValuePosition(double value, double axisStart, double axisEnd, float axisLength)
		{		
			double span = 1;
			double diff = 0;
			double currentValuePartOfSpan = 0;
			float  coord = 0;		
		
			span = System.Math.Abs(axisEnd - axisStart);			

			// The branches compare against axisStart and axisEnd directly, so they assume
			// axisStart <= axisEnd; when the bounds are reversed, any value at or above axisStart
			// other than an equal one falls to the last branch.
			if(value < axisStart)
			{
				diff = axisStart - value;
				if(span > 0)
				{
					currentValuePartOfSpan = diff / span;
				}

				coord = axisLength * (float) currentValuePartOfSpan;
				coord *= -1;
			}
			else if(value >= axisStart && value <= axisEnd)
			{
				diff = value - axisStart;
				if(span > 0)
				{
					currentValuePartOfSpan = diff / span;
				}

				coord = axisLength * (float) currentValuePartOfSpan;								
			}
			else
			{
				diff = value - axisEnd;
				if(span > 0)
				{
					currentValuePartOfSpan = diff / span;
				}

				coord = axisLength * (float) currentValuePartOfSpan;
				coord += axisLength;
			}
			
			return coord;
		}
		#region Helperes

		/// <summary>
		/// The as-cast returns null both when nothing matches and when the match is not an element.
		/// </summary>
		public static System.Xml.XmlElement SelectSingleNode(System.Xml.XmlNode parent, string name)
		{
			return parent.SelectSingleNode(name) as System.Xml.XmlElement;
		}

		/// <summary>
		/// Copies the XmlNodeList into an ArrayList in document order.
		/// </summary>
		public static ArrayList SelectNodes(System.Xml.XmlNode parent, string name)
		{
			System.Xml.XmlNodeList nodeList = parent.SelectNodes(name);
			ArrayList retVal = new ArrayList();
			foreach(System.Xml.XmlNode node in nodeList)
			{
				retVal.Add(node);
			}
			return retVal;
		}


		#endregion
	}

	/// <summary>
	/// Plain storage for a zoom range. Start and End expose the integer index fields, StartNum and
	/// EndNum expose the double start and end fields, and Interval exposes its own field. No value
	/// is validated.
	/// </summary>
	internal class ZoomArgs
	{
		private double end;
		private double start;
		private double interval;
		private int startDataIndex;
		private int endDataIndex;

		public ZoomArgs()
		{
		}

		public int Start
		{
			get
			{
				return this.startDataIndex;
			}
			set
			{
				this.startDataIndex = value;
			}
		}

		public int End
		{
			get
			{
				return this.endDataIndex;
			}
			set
			{
				this.endDataIndex = value;
			}
		}

		public double StartNum
		{
			get
			{
				return this.start;
			}
			set
			{
				this.start = value;
			}
		}

		public double EndNum
		{
			get
			{
				return this.end;
			}
			set
			{
				this.end = value;
			}
		}

		public double Interval
		{
			get
			{
				return this.interval;
			}
			set
			{
				this.interval = value;
			}
		}
	}

	internal class BarLabelsPainter : AxesLabelsPainter
	{
		private BarChart chart;

		public BarLabelsPainter(BarChart theChart) : base(theChart)
		{
			this.chart = theChart;
		}
		
		/// <summary>
		/// Draws the category and value axis labels for a bar chart. Per-bar labels come from each
		/// Bar's stored label coordinates, and Y2 labels come from Y2AxisData. Cluster labels
		/// replace the per-bar labels on the category axis when that axis qualifies.
		/// </summary>
		internal override void DrawAxisTextData()
		{
			StringFormat xLabelFormat = new StringFormat();
			xLabelFormat.Alignment = StringAlignment.Far;
			xLabelFormat.LineAlignment = StringAlignment.Center;

			StringFormat xClusterLabelFormat = new StringFormat();
			xClusterLabelFormat.Alignment = StringAlignment.Center;

			Brush labelColor;
			PointF labelCoord = PointF.Empty;

			bool shouldDrawXClusterLabels = false;
			bool shouldDrawYClusterLabels = false;

			// The category axis is Y when horizontal and X otherwise. Cluster labels are used only
			// when that axis has CustomText labels, the bar type is not Single2D or Single3D, and
			// at least one cluster label exists.
			if(this.chart.Horizontal && this.chart.YAxisSettings.LabelType == AxisLabelType.CustomText)
			{
				bool draw = true;
				if(this.chart.BarType == BarType.Single2D || this.chart.BarType == BarType.Single3D)
					draw = false;

				if(this.chart.ClusterLabels.Count > 0)
				{
					if(draw)
						shouldDrawYClusterLabels = true;
				}
			}

			else if(!this.chart.Horizontal && this.chart.XAxisSettings.LabelType == AxisLabelType.CustomText)
			{
				bool draw = true;
				if(this.chart.BarType == BarType.Single2D || this.chart.BarType == BarType.Single3D)
					draw = false;

				if(this.chart.ClusterLabels.Count > 0)
				{
					if(draw)
						shouldDrawXClusterLabels = true;
				}
			}

			if(shouldDrawXClusterLabels)
			{
				this.drawClusterLabels();
			}
			else if(this.chart.XAxisSettings.LabelType == AxisLabelType.CustomText || this.chart.XAxisSettings.LabelType == AxisLabelType.ChartData)
			{
				xClusterLabelFormat.Alignment = StringAlignment.Center;
				xClusterLabelFormat.LineAlignment = StringAlignment.Center;
				for(int i =0; i < this.chart.bars.Count; i++)
				{
					Bar b = this.chart.bars[i] as Bar;

					// A label takes the bar's own fill brush when MultiColoredLabels is set and
					// the axis label brush otherwise. Either brush is disposed right after
					// drawing.
					if(this.chart.MultiColoredLabels)
						labelColor = b.brush.CreateGdiBrush(this.chart.ChartRect);
					else labelColor = this.chart.XAxisSettings.LabelBrush.CreateGdiBrush(this.chart.ChartRect);

					labelCoord = b.XLabelCoord;
					SizeF size = this.chart.ChartMeasurer.CalculateTextSize(b.XLabel, this.chart.XAxisSettings.LabelFont);
					// The extra clearance for a rotated label is half its width times sin(angle);
					// a 40-unit label at 30 degrees gets 20 * 0.5 = 10.
					float heightOfLabel = size.Width / 2;
					heightOfLabel *= (float) System.Math.Sin((float) this.chart.XAxisSettings.RotationAngle * Math.PI/180);
				
					// Near alignment reflects the stored coordinate across the axis line. With the
					// axis at y 300 and the stored y at 320, the distance is 20 and the label
					// moves to 280, then up by half the font height and the rotation clearance.
					if(this.chart.XAxisSettings.LabelAlignment == StringAlignment.Near)
					{
						float distFromAxis = 0;
						if(this.chart.XAxisSettings.LabelAtTheAxis)
						{
							distFromAxis = (b.XLabelCoord.Y - this.chart.XAxis_StartCoord.Y);
							labelCoord.Y = this.chart.XAxis_StartCoord.Y - distFromAxis;
						}
						else
						{
							distFromAxis = b.XLabelCoord.Y - this.chart.YAxis_StartCoord.Y - this.chart.yAxisLengthCalc;
							labelCoord.Y = this.chart.YAxis_StartCoord.Y + this.chart.yAxisLengthCalc - distFromAxis;			
						}

						labelCoord.Y -= this.chart.XAxisSettings.LabelFont.GetHeight() / 2;
						labelCoord.Y -= heightOfLabel;
					}
					else
					{
						// Far alignment keeps the stored coordinate and pushes it down by half the
						// chart LabelFont height plus the rotation clearance.
						labelCoord.Y += this.chart.LabelFont.GetHeight() / 2;
						labelCoord.Y += heightOfLabel;
					}			
						this.drawLabel(b.XLabel, labelCoord, xClusterLabelFormat, labelColor, this.chart.XAxisSettings.RotationAngle, this.chart.XAxisSettings.LabelFont);
					
					labelColor.Dispose();
				}
			}

			if(shouldDrawYClusterLabels)
			{
				this.drawClusterLabels();
			}
			else if(this.chart.YAxisSettings.LabelType == AxisLabelType.CustomText || this.chart.YAxisSettings.LabelType == AxisLabelType.ChartData)
			{
				// Y labels use xLabelFormat, which is Far-aligned and vertically centred, so the
				// text ends at the coordinate, left of the axis.
				for(int i = 0; i < this.chart.bars.Count; i++)
				{
					Bar b = this.chart.bars[i] as Bar;

					if(this.chart.MultiColoredLabels)
						labelColor = b.brush.CreateGdiBrush(this.chart.ChartRect);
					else labelColor = this.chart.YAxisSettings.LabelBrush.CreateGdiBrush(this.chart.ChartRect);

					labelCoord = b.YLabelCoord;

					// Near alignment reflects the stored X across the Y axis, or across the X-axis
					// origin when labels are not at the axis, and switches to Near alignment so
					// the text starts there.
					if(this.chart.YAxisSettings.LabelAlignment == StringAlignment.Near)
					{
						float distFromAxis = 0;
						xLabelFormat.Alignment = StringAlignment.Near;
						if(this.chart.YAxisSettings.LabelAtTheAxis)
						{
							distFromAxis = this.chart.YAxis_StartCoord.X - b.YLabelCoord.X;
							labelCoord.X = this.chart.YAxis_StartCoord.X + distFromAxis;
						}
						else
						{
							distFromAxis = this.chart.XAxis_StartCoord.X - b.YLabelCoord.X;
							labelCoord.X = this.chart.XAxis_StartCoord.X + distFromAxis;			
						}
					}

					this.drawLabel(b.YLabel, labelCoord, xLabelFormat, labelColor, 0, this.chart.YAxisSettings.LabelFont);


					labelColor.Dispose();
				}
			}
			// Resets the shared format after the Y pass so Y2 labels start from Near alignment.
			xLabelFormat.Alignment = StringAlignment.Near;
			if(this.chart.Y2AxisSettings.LabelType == AxisLabelType.CustomText || this.chart.Y2AxisSettings.LabelType == AxisLabelType.ChartData)
			{
				foreach(AxisData ad in this.chart.Y2AxisData)
				{
					if(this.chart.MultiColoredLabels)
						labelColor = ad.AxisDataBrush.CreateGdiBrush(this.chart.ChartRect);
					else labelColor = this.chart.Y2AxisSettings.LabelBrush.CreateGdiBrush(this.chart.ChartRect);

					labelCoord = ad.Coordinate;

					// Near on Y2 reflects the coordinate to the left of the Y2 axis and
					// right-aligns the text. An axis at x 500 with the label at 520 moves it to
					// 480.
					if(this.chart.Y2AxisSettings.LabelAlignment == StringAlignment.Near)
					{
						float distFromAxis = 0;
						xLabelFormat.Alignment = StringAlignment.Far;
						{
							distFromAxis = ad.Coordinate.X - this.chart.Y2Axis_StartCoord.X;
							labelCoord.X = this.chart.Y2Axis_StartCoord.X - distFromAxis;
						}						
					}

					this.drawLabel(ad.Text, labelCoord, xLabelFormat, labelColor, 0, this.chart.Y2AxisSettings.LabelFont);
					
					labelColor.Dispose();
				}
			}
		}

		/// <summary>
		/// Draws one cluster label per stored cluster coordinate. Horizontal charts put them beside
		/// the axis: font from the Y axis settings, brush from the X axis settings, no rotation.
		/// Vertical charts put them above or below the X axis at the X axis rotation angle.
		/// </summary>
		private void drawClusterLabels()
		{
			StringFormat clusterLabelFormat = new StringFormat();
			PointF pos = PointF.Empty;
			clusterLabelFormat.LineAlignment = StringAlignment.Center;
			Font f = this.chart.XAxisSettings.LabelFont;
			float rotAngle = 0;

			// The loop follows the coordinate count and skips indices with no label, so labels
			// beyond the coordinate count are never drawn.
			for(int i = 0; i < this.chart.clusterLabelsCoords.Count; i++)
			{
				if(i < this.chart.ClusterLabels.Count)
				{
					Brush labelColor = null;
					pos = (PointF)this.chart.clusterLabelsCoords[i];

					if(this.chart.Horizontal)
					{
						labelColor = this.chart.XAxisSettings.LabelBrush.CreateGdiBrush(new RectangleF(0f, 0f, 1, 1));
						f = this.chart.YAxisSettings.LabelFont;
					
						// Only X is replaced; Y keeps the stored cluster coordinate.
						if(this.chart.YAxisSettings.LabelAtTheAxis)
						{
							pos.X = this.chart.YAxis_StartCoord.X;
						}
						else
						{
							pos.X = this.chart.XAxis_StartCoord.X;
						}

						if(this.chart.YAxisSettings.LabelAlignment == StringAlignment.Far)
						{
							pos.X -= this.chart.YAxisSettings.LabelOffset;
							clusterLabelFormat.Alignment = StringAlignment.Far;
						}
						else
						{
							pos.X += this.chart.YAxisSettings.LabelOffset;
							clusterLabelFormat.Alignment = StringAlignment.Near;
						}				
					}
					else if(!this.chart.Horizontal)
					{
						labelColor = this.chart.YAxisSettings.LabelBrush.CreateGdiBrush(new RectangleF(0f, 0f, 1, 1));
						clusterLabelFormat.Alignment = StringAlignment.Center;
						
						if(this.chart.XAxisSettings.LabelAtTheAxis)
						{
							pos.Y = this.chart.XAxis_StartCoord.Y;
						}
						else
						{
							pos.Y = this.chart.YAxis_StartCoord.Y + this.chart.yAxisLengthCalc;
						}

						// Measured with the chart LabelFont, and half the width times sin(angle)
						// gives the extra clearance needed by a rotated label.
						RectangleF tempSize = this.chart.ChartMeasurer.MeasureString(this.chart.ClusterLabels[i].ToString(), this.chart.LabelFont, 0, false, false);
						rotAngle = this.chart.XAxisSettings.RotationAngle;
						float heightOfLabel = tempSize.Width / 2;
						heightOfLabel *= (float) System.Math.Sin((float) rotAngle * Math.PI/180);
						
						// Far places the label below the axis line by the offset, the rotation
						// clearance and half a font height; Near places it the same distance
						// above.
						if(this.chart.XAxisSettings.LabelAlignment == StringAlignment.Far)
						{
							pos.Y += this.chart.XAxisSettings.LabelOffset;
							pos.Y += heightOfLabel;
							pos.Y += this.chart.LabelFont.GetHeight() / 2;
						}
						else
						{
							pos.Y -= this.chart.XAxisSettings.LabelOffset;
							pos.Y -= heightOfLabel;
							pos.Y -= this.chart.XAxisSettings.LabelFont.GetHeight() / 2;
						}

						clusterLabelFormat.Alignment = StringAlignment.Center;
					}						
					this.drawLabel(this.chart.ClusterLabels[i].ToString(), pos, clusterLabelFormat, labelColor, rotAngle, f);
					labelColor.Dispose();					
				}
			}
		}

		/// <summary>
		/// Draws each bar's inner and top labels with one brush from chart.LabelBrush, created once
		/// and disposed at the end.
		/// </summary>
		internal void DrawInnerAndTopLabel()
		{
			Brush labelColor = this.chart.LabelBrush.CreateGdiBrush(this.chart.ChartRect);

			if(this.chart.Horizontal)
			{
				for(int i = 0; i < this.chart.bars.Count; i++)
				{
					Bar b = this.chart.bars[i] as Bar;
					StringFormat labelFormat = new StringFormat();
					labelFormat.Alignment = b.InnerLabelAlignment;
					labelFormat.LineAlignment = StringAlignment.Center;

					// With a border, the border rectangle is placed using the bar's alignment, and
					// the text is then centred inside it. Without a border, the text is drawn at
					// the inner coordinate using the bar's alignment.
					if(this.chart.InnerLabelBorder != Border.None)
					{
						RectangleF borderRect = this.chart.GetLabelBorderRect(b.innerLabelSize,
							b.InnerLabelCoord,
							this.chart.InnerLabelMargin, labelFormat.Alignment);

						this.chart.DrawLabelBorder(this.chart.InnerLabelBorder, borderRect, this.chart.InnerLabelOutline,
							this.chart.InnerLabelBackground);
						labelFormat.Alignment = StringAlignment.Center;
						this.chart.g.DrawString(b.InnerLabel, this.chart.LabelFont, labelColor, borderRect, labelFormat);
					}
					else
						this.chart.g.DrawString(b.InnerLabel, this.chart.LabelFont, labelColor, b.InnerLabelCoord, labelFormat);

					// The same format object is reused with the top label alignment.
					labelFormat.Alignment = b.topLabelAlignment;
					if(this.chart.TopLabelBorder != Border.None)
					{
						RectangleF borderRect = this.chart.GetLabelBorderRect(b.topLabelSize,
							b.TopLabelCoord,
							this.chart.TopLabelMargin, labelFormat.Alignment);

						this.chart.DrawLabelBorder(this.chart.TopLabelBorder, borderRect, this.chart.TopLabelOutline,
							this.chart.TopLabelBackground);
						labelFormat.Alignment = StringAlignment.Center;
						this.chart.g.DrawString(b.TopLabel, this.chart.LabelFont, labelColor, borderRect, labelFormat);
					}
					else					
						this.chart.g.DrawString(b.TopLabel, this.chart.LabelFont, labelColor, b.TopLabelCoord, labelFormat);
				}
			}
			else
			{
				// Vertical bars draw the inner label rotated 270 degrees about its coordinate. Its
				// border comes from GetVertInnerLabelBorder rather than the chart's
				// GetLabelBorderRect.
				for(int i = 0; i <this.chart.bars.Count; i++)
				{
					Bar b = this.chart.bars[i] as Bar;
					StringFormat labelFormat = new StringFormat();
					labelFormat.LineAlignment = StringAlignment.Center;					
					labelFormat.Alignment = b.innerLabelAlignment;
					
					if(this.chart.InnerLabelBorder != Border.None)
					{
						RectangleF borderRect = this.GetVertInnerLabelBorder(b.innerLabelSize, b.InnerLabelCoord,
							this.chart.InnerLabelMargin, labelFormat.Alignment);
						
						this.chart.DrawLabelBorder(this.chart.InnerLabelBorder, borderRect, this.chart.InnerLabelOutline,
							this.chart.InnerLabelBackground);
					}

					// Save and Restore bracket the translate and rotate, so later drawing is not
					// rotated.
					GraphicsState gs = null;
					gs = this.chart.g.Save();
					this.chart.g.TranslateTransform(b.InnerLabelCoord.X, b.InnerLabelCoord.Y);
					this.chart.g.RotateTransform(270);

					this.chart.g.DrawString(b.InnerLabel, this.chart.LabelFont, labelColor, new PointF(0f, 0f), labelFormat);
					this.chart.g.Restore(gs);
					
					labelFormat.Alignment = StringAlignment.Center;
					//draw top label with rotation
					RectangleF totalBorderRect = RectangleF.Empty;
					SizeF topLabelSize = this.chart.ChartMeasurer.CalculateTextSize(b.TopLabel, this.chart.LabelFont);
					// The top label is centred over the bar's width and sits its own height plus
					// TopLabelOffset above the bar top. For negative values it moves to
					// TopLabelOffset below the bar bottom.
					PointF topLabelCoord = new PointF(b.layoutRect.X + this.chart.barWidthCalc / 2
						- topLabelSize.Width / 2, b.layoutRect.Y - topLabelSize.Height - this.chart.TopLabelOffset);
					if(b.Value < 0)
					{
						topLabelCoord.Y = b.layoutRect.Y + b.layoutRect.Height + this.chart.TopLabelOffset;
					}
					if(this.chart.TopLabelBorder != Border.None)
					{
						totalBorderRect = this.chart.GetLabelBorderRect(topLabelSize,
							topLabelCoord, this.chart.TopLabelMargin, StringAlignment.Near);
					}

					// For a rotated top label, half the rotated box's vertical extent is (sin·w +
					// cos·h) / 2. A 40 by 10 label at 90 degrees gives 20. The origin is then set
					// that far above the box's bottom edge, or below its top edge for negative
					// values.
					if(this.chart.TopLabelRotAngle != 0)
					{
						gs = this.chart.g.Save();
						double radiansInAngle = (this.chart.TopLabelRotAngle * Math.PI) / 180;
						if(this.chart.TopLabelBorder != Border.None)
						{
							float heightOfLabel = (float)System.Math.Sin(radiansInAngle) *
								(topLabelSize.Width + 2 * this.chart.TopLabelMargin) +
								(float)System.Math.Cos(radiansInAngle) * (topLabelSize.Height + 2 * this.chart.TopLabelMargin);
							heightOfLabel /= 2f;

							if(b.Value >= 0)
							{
								this.chart.g.TranslateTransform(totalBorderRect.X + totalBorderRect.Width / 2,
									totalBorderRect.Bottom - heightOfLabel);
							}
							else
							{
								this.chart.g.TranslateTransform(totalBorderRect.X + totalBorderRect.Width / 2,
								totalBorderRect.Top + heightOfLabel);
							}
							// GDI+ rotates clockwise for positive angles, so 360 - angle turns the
							// text counter-clockwise by TopLabelRotAngle.
							this.chart.g.RotateTransform(360 - this.chart.TopLabelRotAngle);
							
							// Re-centring the rectangle on the origin makes the border and text
							// rotate about their centre.
							totalBorderRect.Location = new PointF(-totalBorderRect.Width / 2, -totalBorderRect.Height / 2);
							this.chart.DrawLabelBorder(this.chart.TopLabelBorder, totalBorderRect, this.chart.TopLabelOutline,
								this.chart.TopLabelBackground);
							labelFormat.Alignment = StringAlignment.Center;
							this.chart.g.DrawString(b.TopLabel, this.chart.LabelFont, labelColor, totalBorderRect, labelFormat);
						}
						else
						{
							float heightOfLabel = (float) System.Math.Sin(radiansInAngle) * topLabelSize.Width +
								(float) System.Math.Cos(radiansInAngle) * topLabelSize.Height ;
							heightOfLabel /= 2;
							RectangleF labelRect = new RectangleF(topLabelCoord, topLabelSize);
							if(b.Value >= 0)
							{
								this.chart.g.TranslateTransform(labelRect.X + labelRect.Width / 2, 
									labelRect.Bottom - heightOfLabel);
							}
							else
							{
								this.chart.g.TranslateTransform(labelRect.X + labelRect.Width / 2, 
									labelRect.Top + heightOfLabel);
							}
							this.chart.g.RotateTransform(360 - this.chart.TopLabelRotAngle);
							labelRect.Location = new PointF(-labelRect.Width / 2, -labelRect.Height / 2);
							labelFormat.Alignment = StringAlignment.Center;
							this.chart.g.DrawString(b.TopLabel, this.chart.LabelFont, labelColor, labelRect, labelFormat);
						}
	
						this.chart.g.Restore(gs);
					}
					else
					{
						// Unrotated top labels are drawn centred inside the border rectangle, or
						// inside a rectangle the size of the text.
						if(this.chart.TopLabelBorder != Border.None)
						{
							this.chart.DrawLabelBorder(this.chart.TopLabelBorder, totalBorderRect,
								this.chart.TopLabelOutline, this.chart.TopLabelBackground);
							this.chart.g.DrawString(b.TopLabel, this.chart.LabelFont, labelColor, totalBorderRect, labelFormat);
						}
						else
						{
							RectangleF layoutRect = new RectangleF(topLabelCoord, topLabelSize);
							this.chart.g.DrawString(b.TopLabel, this.chart.LabelFont, labelColor, layoutRect, labelFormat);
						}
					}
				}
			}
			labelColor.Dispose();
		}

		/// <summary>
		/// Builds the border for a vertical inner label: the label size plus the margin on each
		/// side, centred horizontally on the coordinate. Center centres it vertically, Far starts
		/// it at the coordinate, and Near ends it there. Size 30 by 12, margin 2 and coordinate
		/// (100, 200) with Near give a 34 by 16 rectangle at (83, 184).
		/// </summary>
		private RectangleF GetVertInnerLabelBorder(SizeF innerLabelSize, 
			PointF innerLabelCoord, float innerLabelMargin,
			StringAlignment alignment)
		{
			RectangleF rect = RectangleF.Empty;

			rect.Size = new SizeF(innerLabelSize.Width + 2 * innerLabelMargin, innerLabelSize.Height + 2 * innerLabelMargin);
			rect.X = innerLabelCoord.X - innerLabelSize.Width / 2 - innerLabelMargin;

			switch(alignment)
			{
				case StringAlignment.Center:
					rect.Y = innerLabelCoord.Y - innerLabelSize.Height / 2 - innerLabelMargin;
					break;
				case StringAlignment.Far:
					rect.Y = innerLabelCoord.Y;
					break;
				case StringAlignment.Near:
					rect.Y = innerLabelCoord.Y - innerLabelSize.Height - 2 * innerLabelMargin;;
					break;				
			}
			return rect;
		}
		

		/// <summary>
		/// Draws the summary values. Horizontal charts use the X axis font, rotated about each
		/// coordinate when RotationAngle is positive. Otherwise the Y axis font is used,
		/// Far-aligned and vertically centred, so the text ends at the coordinate.
		/// </summary>
		internal override void DrawSummary()
		{
			StringFormat xSummaryFormat = new StringFormat();
			xSummaryFormat.Alignment = StringAlignment.Far;
			xSummaryFormat.LineAlignment = StringAlignment.Center;

			StringFormat clusterLabelRotationFormat = new StringFormat();
			// A positive rotation uses Near alignment, so rotated text starts at the pivot;
			// unrotated text is centred on it.
			if(this.chart.XAxisSettings.RotationAngle > 0)
			{
				clusterLabelRotationFormat.Alignment = StringAlignment.Near;
				clusterLabelRotationFormat.LineAlignment = StringAlignment.Center;
			}
			else
			{
				clusterLabelRotationFormat.Alignment = StringAlignment.Center;
			}

			if(this.chart.Horizontal && this.chart.summaryValuesHolder.Count > 0)
			{				
				foreach(AxisData ad in this.chart.summaryValuesHolder)
				{
					Brush summaryColor;
					if(this.chart.MultiColoredLabels)
						summaryColor = ad.AxisDataBrush.CreateGdiBrush(this.chart.ChartRect);
					else summaryColor= this.chart.LabelBrush.CreateGdiBrush(this.chart.ChartRect);

					if(this.chart.XAxisSettings.RotationAngle > 0)
					{
						GraphicsState gs = null;
						gs = this.chart.g.Save();
						this.chart.g.TranslateTransform(ad.Coordinate.X, ad.Coordinate.Y);
						this.chart.g.RotateTransform(this.chart.XAxisSettings.RotationAngle);

						// The half-font-height drop is applied after rotation, so it moves the
						// text along the rotated vertical axis.
						this.chart.g.DrawString(ad.Text, this.chart.XAxisSettings.LabelFont, summaryColor,  
							new PointF(0, this.chart.XAxisSettings.LabelFont.GetHeight() / 2), clusterLabelRotationFormat);

						this.chart.g.Restore(gs);
					}
					else
					{
						this.chart.g.DrawString(ad.Text, this.chart.XAxisSettings.LabelFont, summaryColor, ad.Coordinate, clusterLabelRotationFormat);
					}

					summaryColor.Dispose();
				}
			}
			else
			{					
				foreach(AxisData ad in this.chart.summaryValuesHolder)
				{
					Brush summaryColor;
					if(this.chart.MultiColoredLabels)
						summaryColor = ad.AxisDataBrush.CreateGdiBrush(this.chart.ChartRect);
					else summaryColor = this.chart.LabelBrush.CreateGdiBrush(this.chart.ChartRect);
					this.chart.g.DrawString(ad.Text, this.chart.YAxisSettings.LabelFont, summaryColor, ad.Coordinate, xSummaryFormat);
					summaryColor.Dispose();
				}
			}
		}

		
	}
}
