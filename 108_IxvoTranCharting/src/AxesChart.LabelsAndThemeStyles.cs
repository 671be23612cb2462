using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// A diagram chart, which contains two axes - an x-axis and a y-axis.
	/// </summary>
	public abstract partial class AxesChart : Chart
	{
		internal double ScaleDateTimeValue(long ticks, AxisType axis)
		{	
			// Stays NaN only when the axis matches none of the three branches.
			double result = double.NaN;
			double value = ticks, xFactor;
			long yFactor;
			long y2Factor;
			if (axis == AxisType.XAxis)
			{
				if (XAxisSettings.H == 1)
				{
					if (XAxisSettings.I == 0)
					{
						if (XAxisSettings.StartDateTime != DateTime.MinValue)
							value = XAxisSettings.StartDateTime.Ticks;

						if (XAxisSettings.EndDateTime != DateTime.MinValue)
							value = Math.Min(value, XAxisSettings.EndDateTime.Ticks);
						
						if (value > 0)
						{
							// The loop stops at the first power of ten that leaves a remainder, so
							// the factor is at least 10: 12345 gives 10 and 1234.5, while 12300
							// gives 1000 and 12.3.
							xFactor = 1;
							if (value % 10 == 0)							
								xFactor = 10;
							while(value % xFactor == 0)								
								xFactor *= 10;
							value /= xFactor;

							XAxisSettings.H = xFactor;							
							XAxisSettings.I = value;
						}

						// 0 is where the seed itself maps, since seed / H - I = 0; the ticks
						// passed in are not scaled on this call.
						result = 0;
						return result;
					}
				}					

				value /= XAxisSettings.H;
				value -= XAxisSettings.I;
				// The scaled value is written as text and parsed back before it is returned.
				result = double.Parse(value.ToString());
			}
			else if (axis == AxisType.YAxis)
			{
				if (YAxisSettings.H == 1)
				{
					if (YAxisSettings.I == 0)
					{
						// Unlike the X branch, Y and Y2 seed from the smallest of ticks and
						// whichever of StartDateTime and EndDateTime are set.
						if (YAxisSettings.StartDateTime != DateTime.MinValue)
							value = Math.Min(YAxisSettings.StartDateTime.Ticks, value);
						
						if (YAxisSettings.EndDateTime != DateTime.MinValue)
							value = Math.Min(YAxisSettings.EndDateTime.Ticks, value);
						
						if (value > 0)
						{
							yFactor = 1;
							if (value % 10 == 0)							
								yFactor = 10;
							while(value % yFactor == 0)	
								yFactor *= 10;
							value /= yFactor;

							YAxisSettings.H = yFactor;
							YAxisSettings.I = value;
						}

						result = 0;
						return result;
					}
				}

				value /= YAxisSettings.H;
				value -= YAxisSettings.I;
				result = double.Parse(value.ToString());
			}
			else if (axis == AxisType.Y2Axis)
			{
				
				if (Y2AxisSettings.H == 1)
				{
					if (Y2AxisSettings.I == 0)
					{
						if (Y2AxisSettings.StartDateTime != DateTime.MinValue)
							value = Math.Min(Y2AxisSettings.StartDateTime.Ticks, value);
						
						if (Y2AxisSettings.EndDateTime != DateTime.MinValue)
							value = Math.Min(Y2AxisSettings.EndDateTime.Ticks, value);
						
						if (value > 0)
						{
							y2Factor = 1;

							if (value % 10 == 0)	
								y2Factor = 10;
							while(value % y2Factor == 0)
								y2Factor *= 10;
							value /= y2Factor;

							Y2AxisSettings.H = y2Factor;
							Y2AxisSettings.I = value;
						}

						result = 0;
						return result;
					}
				}

				value /= Y2AxisSettings.H;
				value -= Y2AxisSettings.I;
				result = double.Parse(value.ToString());
			}

			return result;
		}
		
		/// <summary>
		/// Converts each series' DateTime entries to scaled doubles for one axis. It returns an
		/// ArrayList of ArrayLists in the same order and shape as the series that QO returns. When
		/// the axis is unseeded, it first sorts all entries of all series and passes the earliest
		/// to ScaleDateTimeValue. Unless the axis start or end time overrides that seed, the
		/// earliest date then maps to 0 and every other entry to ticks / H - I.
		/// </summary>
		internal ArrayList ScaleDateTimeValues(IList values, AxisType axis)
		{	
			double scale = 1;
			double offset = 0;
			DateTime first = new DateTime();

			ArrayList series = QO(values);
			if (axis == AxisType.XAxis)
			{
				if (XAxisSettings.H == 1)
				{
					if (XAxisSettings.I == 0)
					{
						ArrayList allValues = new ArrayList(10);
						foreach(IList list in series)
						{						
							allValues.AddRange(list);
						}
					
						// Sort relies on all entries being comparable with each other; only the
						// first, smallest entry is used afterwards.
						allValues.Sort();

						if(allValues.Count > 0)
						{
							first = (DateTime)allValues[0];
							ScaleDateTimeValue(first.Ticks, AxisType.XAxis);
						}
					}
				}

				scale = XAxisSettings.H;
				offset = XAxisSettings.I;
			}
			else if (axis == AxisType.YAxis)
			{
				if (YAxisSettings.H == 1)
				{
					if (YAxisSettings.I == 0)
					{
						ArrayList allValues = new ArrayList(10);
						foreach(IList list in series)
						{														
							allValues.AddRange(list);
						}
					
						allValues.Sort();

						if(allValues.Count > 0)
						{
							if(allValues[0] is DateTime)
							{
								first = (DateTime)allValues[0];
								ScaleDateTimeValue(first.Ticks, AxisType.YAxis);
							}
						}
					}
				}

				scale = YAxisSettings.H;
				offset = YAxisSettings.I;
			}
			else
			{				
				// Every axis value other than XAxis and YAxis is handled here as Y2.
				if (Y2AxisSettings.H == 1 && Y2AxisSettings.I == 0)
				{
					ArrayList allValues = new ArrayList(10);
					foreach(IList list in series)
					{														
						allValues.AddRange(list);
					}
					
					allValues.Sort();
					if(allValues.Count > 0)
					{
						first = (DateTime)allValues[0];
						ScaleDateTimeValue(first.Ticks, AxisType.Y2Axis);
					}
				}
				scale = Y2AxisSettings.H;
				offset = Y2AxisSettings.I;
			}

			ArrayList result = new ArrayList(values.Count);

			foreach(IList list in series)
			{
				ArrayList scaled = new ArrayList(list.Count);

				// The foreach casts each element to DateTime, so every entry of every series must
				// be a DateTime.
				foreach (DateTime date in list)
				{
					double scaledTicks = date.Ticks;
					scaledTicks /= scale;
					scaledTicks -= offset;

					int index = scaled.Add(scaledTicks);
				}
				result.Add(scaled);
			}

			return result;
		}
		
		/// <summary>
		/// Builds label text from a tick count. Preset formats are found by reverse lookup in
		/// dateTimeFormats, whose keys are format strings and whose values are DateTimeFormat
		/// members; CustomDateTime and None use customFormat as given. A non-empty prefix is joined
		/// in front with a comma, and a non-empty suffix behind with a comma. So prefix "From",
		/// text "03/05" and suffix "UTC" give "From,03/05,UTC". Prefix and suffix must not be null.
		/// </summary>
		internal string FormatDateTimeLabel(double ticks, DateTimeFormat dateTimeFormat, string customFormat, string prefix, string suffix)
		{	
			string result = "";
			string format = customFormat;

			// The double is truncated to whole ticks and must lie in the DateTime tick range, or
			// the constructor throws.
			DateTime dateTime = new DateTime((long)ticks);

			if (dateTimeFormat != DateTimeFormat.CustomDateTime && dateTimeFormat != DateTimeFormat.None)
			{
				int index = dateTimeFormats.IndexOfValue(dateTimeFormat);
				format = dateTimeFormats.GetKey(index).ToString();
			}
			
			result = dateTime.ToString(format);
			if(prefix.Length > 0)
			{
				result = result.Insert(0, ",");
				result = result.Insert(0, prefix);
			}

			// Length is taken after the prefix is inserted, so the suffix goes at the end of the
			// whole string.
			int Length = result.Length;
			if(suffix.Length > 0)
			{
				result = result.Insert(Length, ",");
				result = result.Insert(Length + 1, suffix);
			}
			
			return result;
		}
		
		/// <summary>
		/// Produces the text for one tick value on the given axis. For DateTime axes it undoes
		/// ScaleDateTimeValue: with H = 1000 and I = 12.3, the value 2.7 becomes (2.7 + 12.3) *
		/// 1000 = 15000 ticks. A custom format passes the axis's CustomDateTimeFormat; any other
		/// format passes an empty one. Other axes divide by the absolute DivisionCoef when it is
		/// neither NaN nor 0. They then hand the value to VO with the axis number formats, prefix
		/// and suffix.
		/// </summary>
		internal string FormatAxisLabel(double value, AxisType axis)
		{	
			string result = "";

			switch(axis)
			{
				case AxisType.XAxis:
					if(XAxisSettings.DataFormat == DataFormat.DateTime)
					{
						// The offset is added back before multiplying, the inverse of the
						// divide-then-subtract order used when scaling.
						value += XAxisSettings.I;
						value *= XAxisSettings.H;

						if(XAxisSettings.DateTimeFormat == DateTimeFormat.CustomDateTime)
							result = FormatDateTimeLabel(value, DateTimeFormat.CustomDateTime, XAxisSettings.CustomDateTimeFormat,
								XAxisSettings.LabelPrefix, XAxisSettings.LabelSuffix);
						else
							result = FormatDateTimeLabel(value, XAxisSettings.DateTimeFormat, "", XAxisSettings.LabelPrefix,
								XAxisSettings.LabelSuffix);
					}
					else
					{
						if(!double.IsNaN(XAxisSettings.DivisionCoef) && XAxisSettings.DivisionCoef != 0)
							value = value / Math.Abs(XAxisSettings.DivisionCoef);
						
						result = VO(value, XAxisSettings.NumberFormat, XAxisSettings.NumberCustomFormat,
							XAxisSettings.LabelPrefix, XAxisSettings.LabelSuffix);
					}
					break;
				case AxisType.YAxis:
					if(YAxisSettings.DataFormat == DataFormat.DateTime)
					{						
						value += YAxisSettings.I;
						value *= YAxisSettings.H;

						if(YAxisSettings.DateTimeFormat == DateTimeFormat.CustomDateTime)
							result = FormatDateTimeLabel(value, DateTimeFormat.CustomDateTime, YAxisSettings.CustomDateTimeFormat,
								YAxisSettings.LabelPrefix, YAxisSettings.LabelSuffix);
						else
							result = FormatDateTimeLabel(value, YAxisSettings.DateTimeFormat, "", YAxisSettings.LabelPrefix,
								YAxisSettings.LabelSuffix);
					}					
					else
					{
						if(!double.IsNaN(YAxisSettings.DivisionCoef) && YAxisSettings.DivisionCoef != 0)
							value = value / Math.Abs(YAxisSettings.DivisionCoef);
						
						result = VO(value, YAxisSettings.NumberFormat, YAxisSettings.NumberCustomFormat,
							YAxisSettings.LabelPrefix, YAxisSettings.LabelSuffix);
					}
					break;
				// Any axis other than XAxis and YAxis is formatted with the Y2 settings.
				default:
					if(Y2AxisSettings.DataFormat == DataFormat.DateTime)
					{
						value += Y2AxisSettings.I;
						value *= Y2AxisSettings.H;

						if(Y2AxisSettings.DateTimeFormat == DateTimeFormat.CustomDateTime)
							result = FormatDateTimeLabel(value, DateTimeFormat.CustomDateTime, Y2AxisSettings.CustomDateTimeFormat,
								Y2AxisSettings.LabelPrefix, Y2AxisSettings.LabelSuffix);
						else
							result = FormatDateTimeLabel(value, Y2AxisSettings.DateTimeFormat, "", Y2AxisSettings.LabelPrefix,
								Y2AxisSettings.LabelSuffix);
					}					
					else
					{
						if(!double.IsNaN(Y2AxisSettings.DivisionCoef) && Y2AxisSettings.DivisionCoef != 0)
							value = value / Math.Abs(Y2AxisSettings.DivisionCoef);

						result = VO(value, Y2AxisSettings.NumberFormat, Y2AxisSettings.NumberCustomFormat, 
							Y2AxisSettings.LabelPrefix, Y2AxisSettings.LabelSuffix);
					}
					break;
			}

			return result;
		}
		/// <summary>
		/// Label brush precedence is the axis VB unless BrushIsEmpty reports it empty, then KB's
		/// XLabelBrush unless it equals EmptyBrush. Failing both, a new black SolidBrush is created
		/// on every call. The Y and Y2 getters below follow the same order.
		/// </summary>
		private IxvoTran.Drawing.Brush GetXLabelBrush()
		{			
			if (!BrushIsEmpty(XAxisSettings.VB))
				return XAxisSettings.VB;

			if (KB != null)
			{
				if (KB.XLabelBrush != EmptyBrush)	
					return KB.XLabelBrush;
			}

			return new IxvoTran.Drawing.SolidBrush(Color.Black);
		}

		private IxvoTran.Drawing.Brush GetYLabelBrush()
		{			
			if (!BrushIsEmpty(YAxisSettings.VB))
				return YAxisSettings.VB;

			if (KB != null)
			{
				if (KB.YLabelBrush != EmptyBrush)	
					return KB.YLabelBrush;
			}

			return new IxvoTran.Drawing.SolidBrush(Color.Black);
		}

		private IxvoTran.Drawing.Brush GetY2LabelBrush()
		{			
			if (!BrushIsEmpty(Y2AxisSettings.VB))
				return Y2AxisSettings.VB;

			if (KB != null)
			{
				if (KB.Y2LabelBrush != EmptyBrush)	
					return KB.Y2LabelBrush;
			}

			return new IxvoTran.Drawing.SolidBrush(Color.Black);
		}
	
		/// <summary>
		/// Tick label font precedence is the axis WB if set, then a 10-point font named by XO when
		/// WO returns true. Next comes KB's XLabelFont, returned without a further check, and last
		/// a 10-point font in FontName. The Y and Y2 versions repeat this order.
		/// </summary>
		private Font GetXLabelFont()
		{			
			if (XAxisSettings.WB != null)
				return XAxisSettings.WB;
			
			if (WO())
			{
				string  fontName = XO();
				return new Font(fontName , 10);
			}

			if (KB != null)
				return KB.XLabelFont;

			return new Font(this.FontName, 10);
		}

		private Font GetYLabelFont()
		{			
			if (YAxisSettings.WB != null)
				return YAxisSettings.WB;
			
			if (WO())
			{
				string  fontName = XO();
				return new Font(fontName , 10);
			}

			if (KB != null)
				return KB.YLabelFont;

			return new Font(this.FontName, 10);
		}

		private Font GetY2LabelFont()
		{			
			if (Y2AxisSettings.WB != null)
				return Y2AxisSettings.WB;
			
			if (WO())
			{
				string  fontName = XO();
				return new Font(fontName , 10);
			}

			if (KB != null)
				return KB.Y2LabelFont;

			return new Font(this.FontName, 10);
		}	

		/// <summary>
		/// Axis title fonts follow the tick label font order, but read XB instead of WB and use 12
		/// points in both created fonts.
		/// </summary>
		private Font GetXAxisLabelFont()
		{			
			if (XAxisSettings.XB != null)
				return XAxisSettings.XB;

			if (WO())
			{
				string fontName = XO();
				return new Font(fontName , 12);
			}

			if (KB != null)
				return KB.XAxisLabelFont;

			return new Font(this.FontName, 12);
		}	
	
		private Font GetYAxisLabelFont()
		{			
			if (YAxisSettings.XB != null)
				return YAxisSettings.XB;
			if (WO())
			{
				string  fontName = XO();
				return new Font(fontName , 12);
			}

			if (KB != null)
				return KB.YAxisLabelFont;

			return new Font(this.FontName, 12);
		}	
		private Font GetY2AxisLabelFont()
		{			
			if (Y2AxisSettings.XB != null)
				return Y2AxisSettings.XB;

			if (WO())
			{
				string fontName = XO();
				return new Font(fontName , 12);
			}

			if (KB != null)
				return KB.Y2AxisLabelFont;

			return new Font(this.FontName, 12);
		}
		
		/// <summary>
		/// Major tick pens resolve like label brushes, reading the axis JB and then KB's major tick
		/// pen, with a new black pen as the last resort. The minor tick getters below do the same
		/// with LB.
		/// </summary>
		private IxvoTran.Drawing.Pen GetXMajorTickPen()
		{			
			if (!PenIsEmpty(XAxisSettings.JB))
				return XAxisSettings.JB;

			if (KB != null)
			{
				if (KB.XMajorTickPen != EmptyPen)
					return KB.XMajorTickPen;	
			}

			return new IxvoTran.Drawing.Pen(Color.Black);
		}
		
		private IxvoTran.Drawing.Pen GetYMajorTickPen()
		{			
			if (!PenIsEmpty(YAxisSettings.JB))
				return YAxisSettings.JB;

			if (KB != null)
			{
				if (KB.YMajorTickPen != EmptyPen)	
					return KB.YMajorTickPen;
			}
			return new IxvoTran.Drawing.Pen(Color.Black);
		}

		private IxvoTran.Drawing.Pen GetY2MajorTickPen()
		{			
			if (!PenIsEmpty(Y2AxisSettings.JB))
				return Y2AxisSettings.JB;

			if (KB != null)
			{
				if (KB.Y2MajorTickPen != EmptyPen)
					return KB.Y2MajorTickPen;
			}
			return new IxvoTran.Drawing.Pen(Color.Black);
		}
		
		private IxvoTran.Drawing.Pen GetXMinorTickPen()
		{			
			if (!PenIsEmpty(XAxisSettings.LB))
				return XAxisSettings.LB;

			if (KB != null)
			{
				if (KB.XMinorTickPen != EmptyPen)
					return KB.XMinorTickPen;	
			}

			return new IxvoTran.Drawing.Pen(Color.Black);
		}
		
		private IxvoTran.Drawing.Pen GetYMinorTickPen()
		{			
			if (!PenIsEmpty(YAxisSettings.LB))
				return YAxisSettings.LB;

			if (KB != null)
			{
				if (KB.YMinorTickPen != EmptyPen)	
					return KB.YMinorTickPen;
			}
			return new IxvoTran.Drawing.Pen(Color.Black);
		}

		private IxvoTran.Drawing.Pen GetY2MinorTickPen()
		{			
			if (!PenIsEmpty(Y2AxisSettings.LB))
				return Y2AxisSettings.LB;

			if (KB != null)
			{
				if (KB.Y2MinorTickPen != EmptyPen)
					return KB.Y2MinorTickPen;
			}
			return new IxvoTran.Drawing.Pen(Color.Black);
		}
		
		/// <summary>
		/// Title brushes use the axis QB and then KB's title brush in the same precedence, ending
		/// with a new black SolidBrush.
		/// </summary>
		private IxvoTran.Drawing.Brush GetXTitleBrush()
		{			
			if (!BrushIsEmpty(XAxisSettings.QB))
				return XAxisSettings.QB;

			if (KB != null)
			{
				if (KB.XTitleBrush != EmptyBrush)	
					return KB.XTitleBrush;
			}

			return new IxvoTran.Drawing.SolidBrush(Color.Black);
		}
		
		private IxvoTran.Drawing.Brush GetYTitleBrush()
		{			
			if (!BrushIsEmpty(YAxisSettings.QB))
				return YAxisSettings.QB;

			if (KB != null)
			{
				if (KB.YTitleBrush != EmptyBrush)	
					return KB.YTitleBrush;
			}
			return new IxvoTran.Drawing.SolidBrush(Color.Black);
		}

		private IxvoTran.Drawing.Brush GetY2TitleBrush()
		{			
			if (!BrushIsEmpty(Y2AxisSettings.QB))
				return Y2AxisSettings.QB;

			if (KB != null)
			{
				if (KB.Y2TitleBrush != EmptyBrush)
					return KB.Y2TitleBrush;
			}
			return new IxvoTran.Drawing.SolidBrush(Color.Black);
		}

		/// <summary>
		/// After the base reset, sets the pens and brushes below to the EmptyPen and EmptyBrush
		/// instances. This includes OC and PC, the backing fields of GridBrush and AltGridBrush, so
		/// any grid brush set earlier is discarded. It then clears each of the eight lists whose
		/// paired flag is false and keeps those whose flag is true.
		/// </summary>
		internal override void HN()
		{			
			base.HN();

			GC = EmptyPen;
			GG.VB = EmptyBrush;
			HG.VB = EmptyBrush;
			FG.VB = EmptyBrush;

			GG.QB = EmptyBrush;
			HG.QB = EmptyBrush;
			FG.QB = EmptyBrush;

			XE = EmptyBrush;
			KF = EmptyPen;
			YE = EmptyBrush;

			PC = EmptyBrush;
			OC = EmptyBrush;
			MC = EmptyPen;

			// Each flag guards one list: GF with FF, EF with DF, QF with PF, OF with NF, JE with
			// IE, PE with OE, NE with ME, and LE with KE.
			if (!GF)
				FF.Clear();

			if (!EF)
				DF.Clear();

			if (!QF)	
				PF.Clear();

			if (!OF)
				NF.Clear();

			if (!JE)
				IE.Clear();

			if (!PE)
				OE.Clear();

			if (!NE)
				ME.Clear();

			if (!LE)
				KE.Clear();
		}

		/// <summary> 
		/// Overridden from <see cref="Chart.ResetThemeProperties"/> to 
		/// disable the effect of a theme on the axes of the chart.
		/// The method is called internally by the control and
		/// should not be called by the user.
		/// </summary>
		public override void ResetThemeProperties()
		{
			base.ResetThemeProperties();

			// The flags are cleared before HN runs because HN empties a list only when its flag is
			// false; in this order all eight lists end up empty.
			this.GF = false;
			this.EF = false;
			this.QF = false;
			this.OF = false;
			
			this.JE = false;
			this.PE = false;
			this.NE = false;
			this.LE = false;

			this.HN();
		}

		/// <summary>
		/// Maps a data point to plot-area coordinates. It uses the A values of the first and last
		/// entries of ED as the X range and of FD as the Y range. Y is flipped so that larger
		/// values sit higher. Example: ED from 0 to 100 with length 400 puts X = 25 at 100, and FD
		/// from 0 to 50 with length 200 puts Y = 10 at 200 - 40 = 160. Both are then offset by
		/// XAxis_StartCoord.X and YAxis_StartCoord.Y.
		/// </summary>
		internal PointF ToPlotPoint(PointF point)
		{			
			PointF	result = new PointF();

			if (ED.Count > 0)
			{
				float	first = (float)((global::A.GC)ED[0]).A;
				float  last = (float)((global::A.GC)ED[ED.Count - 1]).A;

				// Equal ends would divide by zero, so the component stays 0 and the point lands on
				// the start coordinate; an empty list has the same effect.
				if(last != first)
				{				
					result.X = (point.X - first) * xAxisLengthCalc / (last - first);
				}
			}

			if (FD.Count > 0)
			{
				float	first = (float)((global::A.GC) (FD[0]) ).A;
				float	last = (float)((global::A.GC) (FD[FD.Count - 1]) ).A;

				if(last != first)
				{				
					result.Y = yAxisLengthCalc - (point.Y - first) * yAxisLengthCalc / (last - first);
				}
			}

			result.X += XAxis_StartCoord.X;
			result.Y += YAxis_StartCoord.Y;

			return result;
		}
		
		/// <summary>
		/// Same mapping as ToPlotPoint, except that the Y range comes from GD instead of FD.
		/// </summary>
		internal PointF ToPlotPointY2(PointF point)
		{			
			PointF result = new PointF();

			if (ED.Count > 0)
			{
				float	first = (float)((global::A.GC)ED[0]).A;
				float	last = (float)((global::A.GC)ED[ED.Count - 1]).A;

				if(last != first)
				{				
					result.X = (point.X - first) * xAxisLengthCalc / (last - first);
				}
			}

			if (GD.Count > 0)
			{
				float	first	= (float)((global::A.GC)GD[0]).A;
				float	last	= (float)((global::A.GC)GD[GD.Count - 1]).A;

				if(last != first)
				{				
					result.Y = yAxisLengthCalc - (point.Y - first) * yAxisLengthCalc / (last - first);
				}
			}

			result.X += XAxis_StartCoord.X;
			result.Y += YAxis_StartCoord.Y;

			return result;
		}	

		/// <summary>
		/// Adds a new summary value with the specified properties.		
		/// </summary>
		/// <param name="summaryValue">The value of the custom dataSummary.</param>
		/// <param name="summaryText">The text tag for the custom dataSummary.</param>
		public void AddCustomSummary(int summaryValue, string summaryText)
		{	
			// FE receives the value as a double, followed by the text when the text is not null,
			// so a null text adds only the value. The value makes a round trip through its string
			// form, and any exception raised on the way is swallowed.
			try
			{
				double value = double.Parse(summaryValue.ToString());
				int valueIndex = FE.Add(value);

				if(summaryText != null)
				{
					int textIndex = FE.Add(summaryText);
				}
			}
			catch (Exception er){}
		}

		/// <summary>
		/// Adds a new summary value with the specified properties.
		/// </summary>
		/// <param name="summaryValue">The value of the custom dataSummary.</param>
		/// <param name="summaryText">The text tag for the custom dataSummary.</param>
		public void AddCustomSummary(double summaryValue, string summaryText)
		{	
			// This overload adds the value with no NaN or infinity check and no exception
			// handling.
			int valueIndex = FE.Add(summaryValue);

			if(summaryText != null)
				FE.Add(summaryText);
		}

		/// <summary>
		/// Adds a new summary value with the specified properties.
		/// </summary>
		/// <param name="summaryValue">The value of the custom dataSummary.</param>
		/// <param name="summaryText">The text tag for the custom dataSummary.</param>
		public void AddCustomSummary(long summaryValue, string summaryText)
		{	
			try
			{
				double value = double.Parse(summaryValue.ToString());
				// A NaN or infinite value is skipped, but a non-null text is still appended to FE.
				if(!double.IsInfinity(value) && !double.IsNaN(value))
				{
					int valueIndex = FE.Add(value);
				}

				if(summaryText != null)
				{
					int textIndex = FE.Add( summaryText);
				}
			}
			catch (Exception er){}
		}

		/// <summary>
		/// Adds a new summary value with the specified properties.
		/// </summary>
		/// <param name="summaryValue">The value of the custom dataSummary.</param>
		/// <param name="summaryText">The text tag for the custom dataSummary.</param>
		public void AddCustomSummary(float summaryValue, string summaryText)
		{
			 try
			 {
				// The float goes through its string form, so the stored double carries the float's
				// printed digits rather than its exact binary value.
				double value = double.Parse(summaryValue.ToString());
				if(!double.IsInfinity(value) && !double.IsNaN(value))
				{
					int valueIndex = FE.Add(value);
				}

				if(summaryText != null)
				{
					int textIndex = FE.Add(summaryText);
				}
			}
			catch (Exception er){}
		}

		/// <summary> 
		/// Left, Top, Right and Bottom margins of the plot area.
		/// </summary>
		public Margins PlotAreaMargins
		{
			get
			{
				return VF;
			}
			set
			{
				VF = value;
			}
		}
		
		/// <summary> 
		/// Gets or sets the width of the plot area's axes ticks, grid lines
		/// and chart values plot lines.
		/// </summary>		
		public float GridWidth
		{
			get
			{
				return NC;
			}
			set
			{
				NC = value;
			}
		}
		
		/// <summary> 
		/// Gets or sets the type of the plot area's axes ticks, grid lines
		/// and chart values plot lines.
		/// </summary>
		public GridType GridType
		{
			get
			{
				return KC;
			}
			set
			{
				KC = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether label for each tick on the x-axis of the chart 
		/// should be automatically moved between ticks.
		/// </summary>
		public float GridLabelPointer
		{
			get
			{
				return LC;
			}
			set
			{
				LC = value;
			}
		}		

		/// <summary>
		/// Gets or sets the brush used to draw the grid rectangles in the background of the plot area.
		/// </summary>
		public IxvoTran.Drawing.Brush GridBrush
		{			
			// GridBrush forwards to gridBrush, so reads resolve through OC and KB, and writes go
			// straight to OC.
			get { return gridBrush; }
			set { gridBrush = value; }
		}

		/// <summary>
		/// Resolves the grid fill from OC unless BrushIsEmpty reports it empty, then from KB's
		/// GridBrush unless it equals EmptyBrush. Otherwise it returns null: there is no black
		/// default here, so readers must handle null.
		/// </summary>
		internal IxvoTran.Drawing.Brush gridBrush
		{			
			get
			{
				if (!BrushIsEmpty(OC))				
					return OC;

				if(KB != null)
				{
					if (KB.GridBrush != EmptyBrush)				
						return KB.GridBrush;
				}

				return null;
			}
			set
			{
				OC = value;
			}
		}

		/// <summary>
		/// Follows the designer's ShouldSerialize and Reset naming pattern for GridBrush: only a
		/// brush held in OC is written out, not one taken from KB.
		/// </summary>
		[ 
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			EditorBrowsable(EditorBrowsableState.Never)
		]		
		public bool ShouldSerializeGridBrush()
		{	
			if (BrushIsEmpty(OC))
				return false;

			return true;
		}
		
		[ 
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			EditorBrowsable(EditorBrowsableState.Never)
		]
		public void ResetGridBrush()
		{
			// Restoring EmptyBrush makes the getter fall back to KB's GridBrush or null again.
			OC = EmptyBrush;		
		}

		/// <summary>
		/// Gets or sets the brush used to draw the alternating grid rectangles in the background of the plot area.
		/// </summary>
		public IxvoTran.Drawing.Brush AltGridBrush
		{			
			get { return altGridBrush; }
			set { altGridBrush = value; }
		}

		/// <summary>
		/// Same resolution as gridBrush, reading PC and then KB's AltGridBrush, and returning null
		/// when neither applies.
		/// </summary>
		internal IxvoTran.Drawing.Brush altGridBrush
		{			
			get
			{
				if (!BrushIsEmpty(PC))				
					return PC;

				if(KB != null)
				{
					if (KB.AltGridBrush != EmptyBrush)				
						return KB.AltGridBrush;
				}

				return null;
			}
			set
			{
				PC = value;
			}
		}

		/// <summary>
		/// AltGridBrush is serialized only when PC holds a brush that BrushIsEmpty does not report
		/// empty; ResetAltGridBrush returns PC to EmptyBrush.
		/// </summary>
		[ 
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			EditorBrowsable(EditorBrowsableState.Never)
		]		
		public bool ShouldSerializeAltGridBrush()
		{	
			if (BrushIsEmpty(PC))
				return false;

			return true;
		}
		
		[ 
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			EditorBrowsable(EditorBrowsableState.Never)
		]
		public void ResetAltGridBrush()
		{
			PC = EmptyBrush;		
		}
	}
}
