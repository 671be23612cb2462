/*
 * Computes axis bounds and tick steps, rounds automatic bounds up to coarse values, shifts stored
 * labels and point arrays into chart coordinates, and builds summary and custom marker labels. RR
 * sets the min and max for one axis from ordered data, that axis's YC entry and the user's
 * settings, and writes the step into QC, RC or SC; SR does the rounding. TR adds axis origin
 * offsets to each stored label and point. WR fills EE from the summaries in GE and the value/text
 * pairs in FE, using VR to drop values outside fixed bounds. Labels that WR adds to EE are shifted
 * only by a later TR call.
 */
using System;
using System.Drawing;
using System.Collections;
using TextResources = A.XD;
using LabelInfo = A.GC;
using AxisScale = A.OD;
using ChartBrush = IxvoTran.Drawing.Brush;

namespace IxvoTran.Charting
{
	public abstract partial class AxesChart : Chart
	{
        /// <summary>
        /// Takes the data bounds from the first and last entries, so values is expected to be boxed
        /// doubles in ascending order. An empty list leaves the caller's min and max as passed in.
        /// Explicit settings override computed bounds. Otherwise Number axes round outward through
        /// SR, and DateTime axes use the data bounds.
        /// </summary>
        internal void RR(ArrayList values, ref double min, ref double max,
			AxisType axis)
		{
			if (values.Count > 0)
			{
				min = (double) values[0];
				max = (double) values[values.Count - 1];
			}

			if (axis == AxisType.XAxis)
			{
				// Widen the bounds so YC[0] lies inside them. For example, data 5..20 with YC[0]
				// at 0 gives min 0.
				if (min > YC[0])
				{
					min = YC[0];
				}
				if (max < YC[0])
				{
					max = YC[0];
				}
				switch (QE)
				{
					case DataFormat.Number:
						if (!double.IsNaN(XAxisSettings.MinValue))
						{
							min = XAxisSettings.MinValue;
						}
						else
						{
							// SR works on the magnitude, so the sign is restored afterwards. For
							// example, min -43 rounds to 45 and becomes -45, and min 3.2 becomes
							// 4.
							double roundedMin = SR(min, axis);
							if (min < 0)
								roundedMin *= -1;
							min = roundedMin;
						}
						
						if (!double.IsNaN(XAxisSettings.MaxValue))
						{
							max = XAxisSettings.MaxValue;
						}
						else
						{
							double roundedMax = SR(max, axis);
							if (max < 0)
							{
								roundedMax *= -1;
							}
							max = roundedMax;
						}

						if (!double.IsNaN(XAxisSettings.AxisDelta))
						{
							QC = XAxisSettings.AxisDelta;
						}
						else
						{
							// With no delta set, the step is a tenth of the rounded span. Min -45
							// and max 160 give a span of 205, which SR turns into 210, so QC is
							// 21.
							double range = Math.Abs(max - min);
							range = SR(range, axis);
							QC = range / 10;
						}
						break;
					case DataFormat.DateTime:
						// A start date replaces the bound only when it is set above
						// DateTime.MinValue, and its ticks go through XR. Otherwise the first
						// value is taken again, which replaces the YC[0] widening done above.
						if (XAxisSettings.StartDateTime > DateTime.MinValue)
							min = XR(XAxisSettings.StartDateTime.Ticks, 
								AxisType.XAxis);
						else if (values.Count > 0)
							min = (double) values[0];

						if (XAxisSettings.EndDateTime > DateTime.MinValue)
							max = XR(XAxisSettings.EndDateTime.Ticks,
								AxisType.XAxis);
						else if (values.Count > 0)
							max = (double) values[values.Count - 1];

						if (XAxisSettings.TimeSpan != TimeSpan.Zero)
						{
							// A set TimeSpan gives the step as its tick count divided by
							// XAxisSettings.H.
							QC = XAxisSettings.TimeSpan.Ticks / 
								XAxisSettings.H;
						}
						else
						{
							double range = Math.Abs(max - min);
							QC = range / 10;
						}
						break;
				}
				// Keeps the step from being zero. For example, when min equals max and no delta is
				// set, span 0 gives step 0, which is replaced here with 0.00001.
				if (QC == 0)
				{
					QC = 0.00001;
				}
			}
			else if (axis == AxisType.YAxis)
			{
				// The Y axis repeats the X logic, with YC[1] and RE, and puts its step in RC.
				if (min > YC[1])
				{
					min = YC[1];
				}
				if (max < YC[1])
				{
					max = YC[1];
				}
				if (RE == DataFormat.Number)
				{
					
					if (!double.IsNaN(YAxisSettings.MinValue))
					{
						min = YAxisSettings.MinValue;
					}
					else
					{
						double roundedMin = SR(min, axis);
						if (min < 0)
							roundedMin *= -1;
						min = roundedMin;
					}

					if (!double.IsNaN(YAxisSettings.MaxValue))
					{
						max = YAxisSettings.MaxValue;
					}
					else
					{
						double roundedMax = SR(max, axis);
						if (max < 0)
						{
							roundedMax *= -1;
						}
						max = roundedMax;
					}

					if (!double.IsNaN(YAxisSettings.AxisDelta))
					{
						RC = YAxisSettings.AxisDelta;
					}
					else
					{
						double range = Math.Abs(max - min);
						range = SR(range, axis);
						RC = range / 10;
					}
				}
				else if (RE == DataFormat.DateTime)
				{
					if (YAxisSettings.StartDateTime > DateTime.MinValue)
						min = XR(YAxisSettings.StartDateTime.Ticks, 
							AxisType.YAxis);
					else if (values.Count > 0)
						min = (double) values[0];

					if (YAxisSettings.EndDateTime > DateTime.MinValue)
						max = XR(YAxisSettings.EndDateTime.Ticks,
							AxisType.YAxis);
					else if (values.Count > 0)
						max = (double) values[values.Count - 1];

					if (YAxisSettings.TimeSpan != TimeSpan.Zero)
					{
						RC = YAxisSettings.TimeSpan.Ticks /
							YAxisSettings.H;
					}
					else
					{
						double range = Math.Abs(max - min);
						RC = range / 10;
					}
				}

				if (RC == 0)
				{
					RC = 0.00001;
				}
			}
			else if (axis == AxisType.Y2Axis)
			{
				// The Y2 axis repeats it again, with YC[2] and SE, and puts its step in SC.
				if (min > YC[2])
				{
					min = YC[2];
				}
				if (max < YC[2])
				{
					max = YC[2];
				}
				if (SE == DataFormat.Number)
				{
					if (!double.IsNaN(Y2AxisSettings.MinValue))
					{
						min = Y2AxisSettings.MinValue;
					}
					else
					{
						double roundedMin = SR(min, axis);
						if (min < 0)
							roundedMin *= -1;
						min = roundedMin;
					}

					if (!double.IsNaN(Y2AxisSettings.MaxValue))
					{
						max = Y2AxisSettings.MaxValue;
					}
					else
					{
						double roundedMax = SR(max, axis);
						if (max < 0)
						{
							roundedMax *= -1;
						}
						max = roundedMax;
					}

					if (!double.IsNaN(Y2AxisSettings.AxisDelta))
					{
						SC = Y2AxisSettings.AxisDelta;
					}
					else
					{
						double range = Math.Abs(max - min);
						range = SR(range, axis);
						SC = range / 10;
					}
				}
				else if (SE == DataFormat.DateTime)
				{
					if (Y2AxisSettings.StartDateTime > DateTime.MinValue)
						min = XR(Y2AxisSettings.StartDateTime.Ticks, 
							AxisType.Y2Axis);
					else if (values.Count > 0)
						min = (double) values[0];

					if (Y2AxisSettings.EndDateTime > DateTime.MinValue)
						max = XR(Y2AxisSettings.EndDateTime.Ticks, 
							AxisType.Y2Axis);
					else if (values.Count > 0)
						max = (double) values[values.Count - 1];

					if (Y2AxisSettings.TimeSpan != TimeSpan.Zero)
					{
						SC = Y2AxisSettings.TimeSpan.Ticks /
							Y2AxisSettings.H;
					}
					else
					{
						double range = Math.Abs(max - min);
						SC = range / 10;
					}
				}
				if (SC == 0)
				{
					SC = 0.00001;
				}
			}
		}

	    /// <summary>
	    /// Rounds a magnitude up to a coarse bound and returns a non-negative value. For bar
	    /// charts, on the axis chosen by YF, it returns the magnitude unrounded.
	    /// </summary>
	    private double SR(double value,
			AxisType axis)
		{
			if (ChartType == ChartTypes.Bar)
			{
				if (axis == AxisType.XAxis && YF == false)
				{
					return Math.Abs(value);
				}
				if (axis == AxisType.YAxis && YF == true)
				{
					return Math.Abs(value);
				}
			}

			double result = 0;

			value = Math.Abs(value);
			// Up to 10, it rounds up to the next whole number: 3.2 gives 4, and 7 stays 7.
			if (value <= 10)
			{
				result = Math.Round(value);
				if (value > result)
				{
					++result;
				}
			}
			else if (value <= 100)
			{
				// Above 10 and up to 100, it rounds up to the next step of 5: 43 gives 45, 47
				// gives 50, and 40 stays 40.
				if (value % 10 != 0)
				{
					result = (int) (value / 10);
					if (value % 10 <= 5)
					{
						result *= 10;
						result += 5;
					}
					else
					{
						++result;
						result *= 10;
					}
				}
				else if (value % 10 == 0)
				{
					result = value;
				}
			}
			else if (value > 100 && value % 100 != 0)
			{
				// Above 100, for a value that is not a multiple of 100, it divides by ten until
				// the value is at most 100, drops the fraction, adds one and scales back. So 1234
				// becomes 12 with factor 100 and ends as 1300, and 150 gives 160.
				int factor = 1;
				result = value;
				while (result > 100)
				{
					result /= 10;
					factor *= 10;
				}
				result = (int) result;
				++result;
				result *= factor;
			}
			else if (value > 100 && value % 100 == 0)
			{
				// Multiples of 100 are kept as they are.
				result = value;
			}
			return result;
		}

		/// <summary>
		/// Moves each stored label and point array from axis-relative positions into chart
		/// coordinates by adding axis start coordinates, axis lengths or WC. Offsets are added
		/// rather than assigned, so every call shifts everything again.
		/// </summary>
		internal void TR()
		{
			int i = 0;

			for (i = 0; i < HD.Count; i++)
			{
				LabelInfo label = (LabelInfo) HD[i];
				// X labels sit at the x axis start when LabelAtTheAxis is set. Otherwise they sit
				// at YAxis_StartCoord.Y plus yAxisLengthCalc.
				label.B.X += XAxis_StartCoord.X;
				if (XAxisSettings.LabelAtTheAxis)
					label.B.Y += XAxis_StartCoord.Y;
				else
					label.B.Y += YAxis_StartCoord.Y + yAxisLengthCalc;
            }

			for (i = 0; i < ID.Count; i++)
			{
				LabelInfo label = (LabelInfo) ID[i];
				if (YAxisSettings.LabelAtTheAxis)
					label.B.X += YAxis_StartCoord.X;
				else
					label.B.X += XAxis_StartCoord.X;
				label.B.Y += YAxis_StartCoord.Y;
            }

			for (i = 0; i < JD.Count; i++)
			{
				LabelInfo label = (LabelInfo) JD[i];
                // JD labels go past the end of the x axis, at height WC.Y.
                label.B.X += XAxis_StartCoord.X;
				label.B.X += xAxisLengthCalc;
				label.B.Y += WC.Y;
			}

			for (i = 0; i < ZC.Count; i++)
			{
				// PointF is a value type, so each element is changed in place through the array
				// index. Storing the array back keeps the same reference.
				PointF[] points = (PointF[]) ZC[i];
				for (int j = 0; j < points.Length; j++)
				{
					points[j].X += XAxis_StartCoord.X;
					points[j].Y += YAxis_StartCoord.Y;
				}
				ZC[i] = points;
			}

			for (i = 0; i < AD.Count; i ++)
			{
				PointF[] points = (PointF[]) AD[i];
				for (int j = 0; j < points.Length; j++)
				{
					points[j].X += XAxis_StartCoord.X;
					points[j].Y += WC.Y;
				}
				AD[i] = points;
			}

			for (i = 0; i < EE.Count; i++)
			{
				LabelInfo label = (LabelInfo) EE[i];
				// With HE set, EE labels follow the x axis and move down by KD's height plus the
				// label span, less ND's height. Otherwise they move left of the y axis by LD's
				// width plus the span, less ND's width.
				if (HE)
				{
					label.B.X += XAxis_StartCoord.X;
					if (XAxisSettings.LabelAtTheAxis)
						label.B.Y += XAxis_StartCoord.Y;
					else
						label.B.Y += YAxis_StartCoord.Y + yAxisLengthCalc;

					label.B.Y += KD.Height;
					label.B.Y += XAxisSettings.LabelSpan;
					label.B.Y -= ND.Height;
				}
				else
				{
					if (YAxisSettings.LabelAtTheAxis)
						label.B.X += YAxis_StartCoord.X;
					else
						label.B.X += XAxis_StartCoord.X;
					label.B.Y += YAxis_StartCoord.Y;
					label.B.X -= LD.Width;
					label.B.X -= YAxisSettings.LabelSpan;
					label.B.X += ND.Width;
				}
            }

			for (i = 0; i < ED.Count; i++)
			{
				LabelInfo label = (LabelInfo) ED[i];
				label.B.X += XAxis_StartCoord.X;
				if (XAxisSettings.LabelAtTheAxis)
					label.B.Y += XAxis_StartCoord.Y;
				else
					label.B.Y += YAxis_StartCoord.Y + yAxisLengthCalc;
            }

			for (i = 0; i < FD.Count; i++)
			{
				LabelInfo label = (LabelInfo) FD[i];
				if (YAxisSettings.LabelAtTheAxis)
					label.B.X += YAxis_StartCoord.X;
				else
					label.B.X += XAxis_StartCoord.X;
				label.B.Y += YAxis_StartCoord.Y;
            }

			for (i = 0; i < GD.Count; i++)
			{
				LabelInfo label = (LabelInfo) GD[i];
				// GD labels are offset by WC alone.
				label.B.X += WC.X;
				label.B.Y += WC.Y;
            }
		}

        /// <summary>
        /// Passes the value and range to AxisScale.N. The X axis uses xAxisLengthCalc, and Y and Y2
        /// both use yAxisLengthCalc.
        /// </summary>
        private float UR(double value, double min, double max, AxisType axis)
		{
			float result = 0;
			switch (axis)
			{
				case AxisType.XAxis:
					result = AxisScale.N(value, min, max, xAxisLengthCalc);
					break;
				default:
					result = AxisScale.N(value, min, max, yAxisLengthCalc);
					break;
			}
			return result;
		}

		/// <summary>
		/// Checks a value against the fixed bounds: the X settings when HE is set, the Y settings
		/// otherwise. NaN bounds are skipped, so with none set every value passes. With MaxValue
		/// 100, a value of 120 is rejected.
		/// </summary>
		private bool VR(double value)
		{
			bool visible = true;
			if (!double.IsNaN(XAxisSettings.MinValue) && HE == true)
				if (value < XAxisSettings.MinValue)
					visible = false;

			if (!double.IsNaN(XAxisSettings.MaxValue) && HE == true)
				if (value > XAxisSettings.MaxValue)
					visible = false;


			if (!double.IsNaN(YAxisSettings.MinValue) && HE == false)
				if (value < YAxisSettings.MinValue)
					visible = false;

			if (!double.IsNaN(YAxisSettings.MaxValue) && HE == false)
				if (value > YAxisSettings.MaxValue)
					visible = false;

			return visible;
		}

	    /// <summary>
	    /// Appends one label to EE for each summary in GE and each value/text pair in FE. Values
	    /// that VR rejects are skipped.
	    /// </summary>
	    internal void WR()
		{
			// For bar charts, HE follows YF. HE picks whether summaries read YD or XD, and which
			// settings VR checks.
			if (ChartType == ChartTypes.Bar)
			{
				if (YF == true)
					HE = true;
				else
					HE = false;
			}

			ChartBrush brush = SO();
			// -1 means there are no summary brushes, so each label keeps the brush from SO.
			// Otherwise the index walks through summaryBrushes and wraps back to 0.
			int brushIndex = -1;

			if (summaryBrushes.Count > 0)
				brushIndex = 0;
			
			double result = 0;

			for (int index = 0; index < GE.Count; index ++)
			{
				LabelInfo label = new LabelInfo();
				Summary summary = (Summary) GE[index];

				if (brushIndex >= summaryBrushes.Count)
				{
					brushIndex = 0;
				}

				switch (summary)
				{
					case Summary.Average:
						result = 0;
						// The average is taken over every value of every series, not over series
						// averages: series 1, 2 and 6 give 9/3 = 3. With no values, count is
						// raised to 1, so the result is 0 rather than NaN.
						int count = 0;
						double seriesSum = 0;
						if (HE)
						{
							label = new LabelInfo();
							foreach(ArrayList series in YD)
							{
								seriesSum = 0;
								count += series.Count;
								foreach (double value in series)
								{
									seriesSum += value;
								}
								result += seriesSum;
							}
						}
						else
						{
							count = 0;
							foreach(ArrayList series in XD)
							{
								seriesSum = 0;
								count += series.Count;
								foreach (double value in series)
								{
									seriesSum += value;
								}
								result += seriesSum;
							}
						}
						if (count == 0)
							count++;
						result /= count;
						label.A = result;
						label.C = TextResources.B(3031);
						break;
					case Summary.Max:
						label = new LabelInfo();
						if (HE)
						{
							if (YD.Count > 0)
							{
								// Max starts from the first value of the first series, so negative
								// data is not compared against 0.
								ArrayList first = YD[0] as ArrayList;
								if (first != null && first.Count > 0)
								{
									result = (double) first[0];
								}
							}

							foreach(ArrayList series in YD)
							{
								foreach (double value in series)
								{
									if (result < value)
									{
										result = value;
									}
								}
							}
						}
						else
						{
							if (XD.Count > 0)
							{
								ArrayList first = XD[0] as ArrayList;
								if (first != null)
								{
									if (first.Count > 0)
									{
										result = (double) first[0];
									}
								}
							}

							foreach(ArrayList series in XD)
							{
								foreach (double value in series)
								{
									if (result < value)
									{
										result = value;
									}
								}
							}
						}
						label.A = result;
						label.C = TextResources.B(3046);
						break;
					case Summary.Min:
						label = new LabelInfo();
						if (HE)
						{
							if (YD.Count > 0)
							{
								// Min also starts from the first value, so positive data is not
								// compared against 0.
								ArrayList first = YD[0] as ArrayList;
								if (first != null && first.Count > 0)
								{
									result = (double) first[0];
								}
							}

							foreach(ArrayList series in YD)
							{
								foreach (double value in series)
								{
									if (result > value)
									{
										result = value;
									}
								}
							}
						}
						else
						{
							if (XD.Count > 0)
							{
								ArrayList first = XD[0] as ArrayList;
								if (first != null)
								{
									if (first.Count > 0)
									{
										result = (double) first[0];
									}
								}
							}

							foreach(ArrayList series in XD)
							{
								foreach (double value in series)
								{
									if (result > value)
									{
										result = value;
									}
								}
							}
						}

						label.A = result;
						label.C = TextResources.B(3053);
						break;

					case Summary.Sum:
						label = new LabelInfo();
						result = 0.0;
						if (HE)
						{
							foreach(ArrayList series in YD)
							{
								foreach (double value in series)
								{
									result += value;
								}
							}
						}
						else
						{
							foreach(ArrayList series in XD)
							{
								foreach (double value in series)
								{
									result += value;
								}
							}
						}

						label.A = result;
						label.C = TextResources.B(3060);
						break;
				}

				if (brushIndex != -1)
				{
					brush = summaryBrushes[brushIndex];
				}

				// The brush is assigned and the index still advances even when VR rejects the
				// value, so a hidden label uses up a brush. With two brushes and three summaries,
				// they get brushes 0, 1 and 0.
				label.D = brush;
				if (VR(result))
				{
					EE.Add(label);
				}

				if (brushIndex != -1)
					++brushIndex;
            }
 
			// FE alternates a boxed double and an object whose ToString gives the label text, so
			// its count is expected to be even. Brush cycling continues from where the summaries
			// stopped.
			for (int index = 0; index < FE.Count; index += 2)
			{
				LabelInfo label = new LabelInfo();
				label.A = (double) FE[index];
				label.C = FE[index + 1].ToString();

				if (brushIndex >= summaryBrushes.Count)
				{
					brushIndex = 0;
				}

				if (brushIndex != -1)
				{
					brush = summaryBrushes[brushIndex];
				}

				label.D = brush;
				if (VR((double) FE[index]))
				{
					EE.Add(label);
				}

				if (brushIndex != -1)
					++brushIndex;

				// Wrapping here as well as at the top of the loop keeps the index in range after
				// the last pair.
				if (brushIndex == summaryBrushes.Count)
				{
					brushIndex = 0;
				}
			}
		}
	}
}
