/*
 * Lays out the axes of a rectangular chart: for each axis it finds where the other axis crosses
 * it, builds evenly stepped tick values, fixes the axis length and turns ticks and grid values
 * into positions. LR drives one axis at a time, calling KR (which stores the crossing value in YC
 * through IR or XR), QR (which classifies the data against that value), RR for the tick range, UR
 * for positions and PR for extra ticks in EE. Results go to shared lists per axis (ED, FD, GD for
 * ticks; HD, ID, JD for grid lines), to the cached lengths xAxisLengthCalc and yAxisLengthCalc,
 * and to the axis start points. The Y2 pass reads values the X and Y passes set, and MR's
 * reductions (NR, OR) read the first two ticks, so LR must have run first for that axis.
 */
using System;
using System.Collections;
using IxvoTran.Drawing;
using System.Drawing;

using A;

namespace IxvoTran.Charting
{
	#region AxesChart propeties description
	/// <summary>
	/// Base class for all rectangular axes charts
	/// </summary>
	#endregion
	#region AxesChart implementation
	public abstract partial class AxesChart : Chart
	{
		// calculate intersection points between both axes
		private double IR(AxisType axisType)
		{
			// Picks the value at which the other axis crosses this one, from limits read per axis
			// (FG for Y2, HG for Y, GG for X), where NaN means a limit is unset. When both limits
			// are set and straddle zero, e.g. -5 to 10, the result is 0. When both are set
			// otherwise, both settings being negative gives the settings maximum, else a minimum
			// is used. With one limit set, only a minimum below zero or a maximum above zero gives
			// 0; otherwise that limit is used. With neither set, the result stays 0.
			double intersection = 0.0;

			switch(axisType)
			{
				#region YAxis2
				case AxisType.Y2Axis: 
					if (!double.IsNaN(FG.MinValue) && !double.IsNaN(FG.MaxValue) && 0 > FG.MinValue && 0 < FG.MaxValue )
						intersection = 0;
					else if (!double.IsNaN(FG.MinValue) && !double.IsNaN(FG.MaxValue) && Y2AxisSettings.MinValue < 0 && Y2AxisSettings.MaxValue < 0 )
						intersection = Y2AxisSettings.MaxValue;
					else if (!double.IsNaN(FG.MinValue) && !double.IsNaN(FG.MaxValue))
						intersection = Y2AxisSettings.MinValue;
					else if (!double.IsNaN(FG.MinValue) && double.IsNaN(FG.MaxValue) && FG.MinValue < 0)
						intersection = 0;
					else if (!double.IsNaN(FG.MinValue) && double.IsNaN(FG.MaxValue))
						intersection = FG.MinValue;
					else if (double.IsNaN(FG.MinValue) && !double.IsNaN(FG.MaxValue) && FG.MaxValue > 0 ) 
						intersection = 0;
					else if (double.IsNaN(FG.MinValue) && !double.IsNaN(FG.MaxValue))
						intersection = FG.MaxValue;

					break;
				#endregion

				#region YAxis1
				// Same rules as Y2, but the maximum-only branches test the negative case first; a
				// maximum of exactly 0 matches neither and leaves the default 0, the same value
				// the other order yields.
				case AxisType.YAxis:         
					if (!double.IsNaN(HG.MinValue) && !double.IsNaN(HG.MaxValue) && 0 > HG.MinValue && 0 < HG.MaxValue)
						intersection = 0;
					else if (!double.IsNaN(HG.MinValue) && !double.IsNaN(HG.MaxValue) && YAxisSettings.MinValue < 0 && YAxisSettings.MaxValue < 0)
						intersection = YAxisSettings.MaxValue;
					else if (!double.IsNaN(HG.MinValue) && !double.IsNaN(HG.MaxValue))
						intersection = YAxisSettings.MinValue;
					else if (!double.IsNaN(HG.MinValue) && double.IsNaN(HG.MaxValue) && HG.MinValue < 0)
						intersection = 0;	
					else if (!double.IsNaN(HG.MinValue) && double.IsNaN(HG.MaxValue))
						intersection = HG.MinValue;	
					else if (double.IsNaN(HG.MinValue) && !double.IsNaN(HG.MaxValue) && HG.MaxValue < 0 )
						intersection = HG.MaxValue;
					else if (double.IsNaN(HG.MinValue) && !double.IsNaN(HG.MaxValue) && HG.MaxValue > 0 )
						intersection = 0;

					break;
				#endregion

				#region XAxis
				// Unlike the two Y cases, when both limits are set and the settings are not both
				// negative, the crossing falls on GG.MinValue rather than on a settings value.
				case AxisType.XAxis:
					if (!double.IsNaN(GG.MinValue) && !double.IsNaN(GG.MaxValue) && 0 > GG.MinValue && 0 < GG.MaxValue )
						intersection = 0;
					else if (!double.IsNaN(GG.MinValue) && !double.IsNaN(GG.MaxValue) && XAxisSettings.MinValue < 0 && XAxisSettings.MaxValue < 0 )
						intersection = XAxisSettings.MaxValue;
					else if (!double.IsNaN(GG.MinValue) && !double.IsNaN(GG.MaxValue))
						intersection = GG.MinValue;
					else if (!double.IsNaN(GG.MinValue) && double.IsNaN(GG.MaxValue) && GG.MinValue < 0)
						intersection = 0;
					else if (!double.IsNaN(GG.MinValue) && double.IsNaN(GG.MaxValue))
						intersection = GG.MinValue;
					else if (double.IsNaN(GG.MinValue) && !double.IsNaN(GG.MaxValue) && GG.MaxValue > 0)
						intersection = 0;	
					else if (double.IsNaN(GG.MinValue) && !double.IsNaN(GG.MaxValue) && GG.MaxValue < 0)
						intersection = GG.MaxValue;	

					break;
				#endregion

			}
			return intersection;
		}

		// calculate all needed values before drawing an axis

		#region PreCalculate members
		private double JR(double value, AxisType axisType)
		{
			switch(axisType)
			{
				case AxisType.XAxis:
					value += XAxisSettings.I;
					value *= XAxisSettings.H;

					break;

				case AxisType.YAxis:
					value += YAxisSettings.I;
					value *= YAxisSettings.H;

					break;

				case AxisType.Y2Axis: 
					value += Y2AxisSettings.I;
					value *= Y2AxisSettings.H;

					break;
			}

			return value;
		}

		private void KR(AxisType axisType)
		{
			// Stores the crossing value in YC (index 0 for X, 1 for Y, 2 for Y2), which QR and the
			// tick placement in LR read afterwards. Decimal axes take it from IR; DateTime axes
			// convert the start date's ticks through XR, and when no start date is set (still
			// DateTime.MinValue) the YC entry keeps whatever it held.
			if (axisType == AxisType.XAxis)
			{
				switch(QE)
				{
					case DataFormat.Decimal:
						YC[0] = IR(AxisType.XAxis);

						break;

					case DataFormat.DateTime:
						if (XAxisSettings.StartDateTime > System.DateTime.MinValue)
							YC[0] = XR(XAxisSettings.StartDateTime.Ticks, AxisType.XAxis);

						break;
				}
			}
			else if (axisType == AxisType.YAxis)
			{
				switch(RE)
				{
					case DataFormat.Decimal:
						YC[1] = IR(AxisType.YAxis);

						break;

					case DataFormat.DateTime:
						if (YAxisSettings.StartDateTime > System.DateTime.MinValue)
							YC[1] = XR(YAxisSettings.StartDateTime.Ticks, AxisType.YAxis);
		
						break;
				}
			}
			if (axisType == AxisType.Y2Axis)
			{
				switch(SE)
				{
					case DataFormat.Decimal:
						YC[2] = IR(AxisType.Y2Axis);

						break;

					case DataFormat.DateTime:
						if (Y2AxisSettings.StartDateTime > System.DateTime.MinValue)
							YC[2] = XR(Y2AxisSettings.StartDateTime.Ticks, AxisType.Y2Axis);
	
						break;
				}
			}
		}

		private void LR(AxisType axisType)
		{
			global::A.GC tick;
			ArrayList values = new ArrayList();

			double minValue = double.NaN;
			double maxValue = double.NaN;

			// Raw values for the axis come from MN; sorting puts the smallest first and the
			// largest last, which QR relies on when it reads only the two ends.
			values = MN(axisType);
			values.Sort();

			if (values.Count > 0)
			{
				minValue = (double)values[0];
				
				if (minValue > 0.0)
					minValue = 0.0;

				maxValue = (double)values[values.Count - 1];

				if (maxValue < 0.0)
					maxValue = 0.0;
			}

			if (axisType == AxisType.XAxis)
			{
				if (!double.IsNaN(XAxisSettings.MinValue))
				{
					minValue = XAxisSettings.MinValue;
				}
			}
			else if (axisType == AxisType.YAxis)
			{
				if (!double.IsNaN(YAxisSettings.MinValue))
				{
					minValue = YAxisSettings.MinValue;
				}
			}
			else if (axisType == AxisType.Y2Axis)
			{
				if (!double.IsNaN(Y2AxisSettings.MinValue))
				{
					minValue = Y2AxisSettings.MinValue;
				}
			}

			// KR must run before QR below, since QR compares the data range against the YC entry
			// that KR writes.
			KR(axisType);

			if (axisType == AxisType.XAxis && XAxisSettings.StartDateTime > System.DateTime.MinValue)
			{ 
				minValue = XR(XAxisSettings.StartDateTime.Ticks, AxisType.XAxis);
			}

			else if (axisType == AxisType.YAxis && YAxisSettings.StartDateTime > System.DateTime.MinValue)
			{
				minValue = XR(YAxisSettings.StartDateTime.Ticks, AxisType.YAxis);
			}
			else if (axisType == AxisType.Y2Axis)
			{
				if (Y2AxisSettings.StartDateTime > System.DateTime.MinValue)
				{
					minValue = XR(Y2AxisSettings.StartDateTime.Ticks, AxisType.Y2Axis);
				}
			}
			if (axisType == AxisType.XAxis)
			{
				if (!double.IsNaN(XAxisSettings.MaxValue))
				{
					maxValue = XAxisSettings.MaxValue;
				}
			}
			else if (axisType == AxisType.YAxis)
			{
				if (!double.IsNaN(YAxisSettings.MaxValue))
				{
					maxValue = YAxisSettings.MaxValue;
				}
			}
			else if (axisType == AxisType.Y2Axis)
			{
				if (!double.IsNaN(Y2AxisSettings.MaxValue))
				{
					maxValue = Y2AxisSettings.MaxValue;
				}
			}
			if (axisType == AxisType.XAxis && XAxisSettings.EndDateTime > System.DateTime.MinValue)
			{
				maxValue = XR(XAxisSettings.EndDateTime.Ticks, AxisType.XAxis);
			}
			else if (axisType == AxisType.YAxis && YAxisSettings.EndDateTime > System.DateTime.MinValue)
			{
				maxValue = XR(YAxisSettings.EndDateTime.Ticks, AxisType.YAxis);
			}
			else if (axisType == AxisType.Y2Axis && Y2AxisSettings.EndDateTime > System.DateTime.MinValue)
			{
				maxValue = XR(Y2AxisSettings.EndDateTime.Ticks, AxisType.Y2Axis);
			}

			QR(axisType, values);

			double start = 0;
			double end = 0;

			ArrayList ticks = new ArrayList(10);
			// RR fills start and end by reference; every tick below is laid out from these two
			// bounds.
			RR(values, ref start, ref end, axisType);
			
			int intervals = 0;

			// Counts the steps of size QC, RC or SC (per axis) needed to reach end, stopping once
			// the remainder is within a thousandth of a step, so rounding error adds no extra
			// interval. Example: start 0, end 10, step 2.5 gives remainders 10, 7.5, 5, 2.5, 0 and
			// 4 intervals; end 9 also gives 4, so the last tick (10) can pass end.
			if (axisType == AxisType.XAxis)
			{
				double tolerance = QC * 0.001;

				while (end - start - QC * intervals > tolerance)
					intervals++;
			}
			else if (axisType == AxisType.YAxis)
			{
				double tolerance = RC * 0.001;

				while (end - start - RC * intervals > tolerance)
					intervals++;
			}
			else
			{
				double tolerance = SC * 0.001;

				while (end - start - SC * intervals > tolerance)
					intervals++;
			}

			// A zero-width range would give no intervals; forcing one guarantees at least two
			// ticks, which the reads of ticks[0] and ticks[Count - 1] here and the reads of the
			// first two ticks in NR and OR depend on.
			if (intervals == 0)
				intervals++;

			// Each tick is start + step * i, computed from start rather than by repeated addition,
			// so error does not accumulate: 0, 2.5, 5, 7.5, 10 in the example above.
			ticks = new ArrayList(intervals + 1);
			ticks.Add(start);

			if (axisType == AxisType.XAxis)
			{
				for (int i = 1; i <= intervals; i++)
				{
					ticks.Add(start + QC * i);
				}
			}
			else if (axisType == AxisType.YAxis)
			{
				for (int j = 1; j <= intervals; j++)
				{
					ticks.Add(start + RC * j);
				}
			}
			else
			{
				for (int k = 1; k <= intervals; k++)
				{
					ticks.Add(start + SC * k);
				}
			}
			
			AxesChartMeasurer.E(axisType, ticks);

			// An explicit AxisLength wins; otherwise the length is measured only while the cached
			// xAxisLengthCalc or yAxisLengthCalc is still 0, so later calls reuse the first
			// measurement.
			if (axisType == AxisType.XAxis)
			{
				if (XAxisSettings.AxisLength > 0)
				{
					xAxisLengthCalc = XAxisSettings.AxisLength;
				}
				else if (xAxisLengthCalc == 0.0f)
				{
					xAxisLengthCalc = AxesChartMeasurer.X(axisType, ticks, values);
				}
			}
			else if (axisType == AxisType.YAxis)
			{
				if (YAxisSettings.AxisLength > 0)
				{
					yAxisLengthCalc = YAxisSettings.AxisLength;
				}
				else if (IG)
				{
					if (Y2AxisSettings.AxisLength > 0)
					{
						yAxisLengthCalc = Y2AxisSettings.AxisLength;
					}
					else if (yAxisLengthCalc == 0.0f)
					{
						yAxisLengthCalc = AxesChartMeasurer.X(axisType, ticks, values);
					}
				}
				else if (yAxisLengthCalc == 0.0f)
				{
					yAxisLengthCalc = AxesChartMeasurer.X(axisType, ticks, values);
				}
			}
			else if (yAxisLengthCalc == 0.0f)
			{
				yAxisLengthCalc = AxesChartMeasurer.X(axisType, ticks, values);
			}

			double gridValue = 0;

			float coord = 0;
			tick = new global::A.GC();

			// A hatch brush is replaced by a solid brush of its foreground color; the loop below
			// applies the same rule to every later tick.
			if (LabelBrush is IxvoTran.Drawing.HatchBrush)
				tick.D = new IxvoTran.Drawing.SolidBrush((LabelBrush as IxvoTran.Drawing.HatchBrush).ForegroundColor);
			else
				tick.D = LabelBrush;

			// The first tick sits at the axis origin: its X stays as on a new tick, and on
			// vertical axes its Y is the full axis length, because Y positions are stored as
			// length minus distance.
			if (axisType == AxisType.XAxis)
			{
				if (ticks.Count > 0)
				{
					tick.A = (double)ticks[0];
					tick.C = VO(tick.A, axisType);
					ED.Add(tick);
				}
			}
			else if (axisType == AxisType.YAxis)
			{
				if (ticks.Count > 0)
				{
					tick.A = (double)ticks[0];
					tick.C = VO(tick.A, axisType);
					tick.B.Y = yAxisLengthCalc;
					FD.Add(tick);
				}
			}
			else
			{
				// The Y2 branch has no count check; ticks holds at least two values by this point.
				tick.A = (double)ticks[0];
				tick.C = VO(tick.A, axisType);
				tick.B.Y = yAxisLengthCalc;
				GD.Add(tick);
			}

			// UR maps a value between the first and last tick to a distance along the axis;
			// horizontal axes store it as X, vertical ones store length minus it so larger values
			// sit higher. After each tick, coord is reset to the position of the YC crossing
			// value, so after the loop it holds where the other axis meets this one.
			for (int l = 1; l < ticks.Count; l++)
			{
				tick = new global::A.GC();
				tick.A = (double)ticks[l];
				if (LabelBrush is IxvoTran.Drawing.HatchBrush)
					tick.D = new IxvoTran.Drawing.SolidBrush((LabelBrush as IxvoTran.Drawing.HatchBrush).ForegroundColor);
				else
					tick.D = LabelBrush;

				coord = UR(tick.A, (double)ticks[0], (double)ticks[ticks.Count - 1], axisType);
				tick.C = VO(tick.A, axisType);

				if (axisType == AxisType.XAxis)
				{
					tick.B.X = coord;

					ED.Add(tick);
					coord = UR(YC[0], (double)ticks[0], (double)ticks[ticks.Count - 1], axisType );
				}
				else if (axisType == AxisType.YAxis)
				{
					tick.B.Y = yAxisLengthCalc - coord;

					FD.Add(tick);
					coord = UR(YC[1], (double)ticks[0], (double)ticks[ticks.Count - 1], axisType );
				}
				else
				{
					tick.B.Y = yAxisLengthCalc - coord;

					GD.Add(tick);
					coord = UR(YC[2], (double)ticks[0], (double)ticks[ticks.Count - 1], axisType );
				}
			}

			// The crossing position places the perpendicular axis: an X pass sets the X of the Y
			// axis start, a Y pass sets the Y of the X axis start. Y2 instead sits at the far end
			// of the X axis, so XAxis_StartCoord, xAxisLengthCalc and YAxis_StartCoord must
			// already hold values from earlier passes.
			if (axisType == AxisType.XAxis)
			{
				XC.X = coord;
				YAxis_StartCoord.X = coord;
			}
			else if (axisType == AxisType.YAxis)
			{
				XC.Y = yAxisLengthCalc - coord;
				XAxis_StartCoord.Y = yAxisLengthCalc - coord;
			}
			else
			{
				WC.X = XAxis_StartCoord.X + xAxisLengthCalc;
				WC.Y = YAxis_StartCoord.Y;
			}

			// Extra ticks in EE are repositioned against the final first and last tick values.
			PR((double)ticks[0], (double)ticks[ticks.Count - 1], axisType);

			// Grid values from HR are added only when the tick span exceeds 0.001, and carry empty
			// labels so they give lines without text.
			if ((double)ticks[ticks.Count - 1] - (double)ticks[0] > 0.001)
			{
				values = HR(axisType);
				for (int m = 0; m < values.Count; m++)
				{
					gridValue = (double)values[m];
					tick = new global::A.GC();
					coord = UR(gridValue, (double)ticks[0], (double)ticks[ticks.Count - 1], axisType);
					if (axisType == AxisType.XAxis)
					{
						tick.A = gridValue;
						tick.B.X = coord;
						tick.C = "";
						HD.Add(tick);
					}
					else if (axisType == AxisType.YAxis)
					{
						tick.A = gridValue;
						tick.B.Y = yAxisLengthCalc - coord;
						tick.C = "";
						ID.Add(tick);
					}
					else
					{
						tick.A = gridValue;
						tick.B.Y = yAxisLengthCalc - coord;
						tick.C = "";
						JD.Add(tick);
					}
				}
			}

			AxesChartSpaceCalculator.D(axisType);
			AxesChartMeasurer.V(axisType);
		}

		private void MR(AxisType axisType)
		{
			// Only X and Y have a reduction step; a Y2 call does nothing.
			if (axisType == AxisType.XAxis)
				NR();
			else if (axisType == AxisType.YAxis)
				OR();
		}

		private void NR()
		{
			// The first two X tick values are the window ends, so ED must hold at least two ticks,
			// as LR guarantees. Each YD series is reduced to the line through its two values
			// nearest y1.
			double y1 = ((global::A.GC)ED[0]).A;
			double y2 = ((global::A.GC)ED[1]).A;

			for (int k = 0; k < YD.Count; k++)
			{
				ArrayList values = (ArrayList)YD[k];
				int lowerIndex = -1;
				int upperIndex = -1;
				double lowerValue = double.MinValue;
				double upperValue = double.MaxValue;
				double first = 0;
				double second = 0;

				// Finds the largest value below y1 (ties keep the later index, because of >=) and
				// the smallest above it (ties keep the earlier). Values equal to y1 are skipped.
				// Example: values 1, 4, 6 with y1 = 5 give lowerIndex 1 and upperIndex 2.
				for (int l = 0; l < values.Count; l++)
				{
					double value = (double)values[l];

					if (value < y1)
					{
						if (value >= lowerValue)
						{
							lowerValue = value;
							lowerIndex = l;
						}
					}
					else if (value > y1)
					{
						if (value < upperValue)
						{
							upperValue = value;
							upperIndex = l;
						}
					}
				}

				if (lowerIndex > -1 && upperIndex > -1)
				{
					ArrayList others = new ArrayList();

					// When XD has fewer series than YD, the series pairs with XD[0]; if either
					// index is out of range there, first and second stay 0.
					if (XD.Count > k)
						others = (ArrayList)XD[k];
					else if (XD.Count > 0)
						others = (ArrayList)XD[0];

					if (others.Count > upperIndex && others.Count > lowerIndex)
					{
						first = (double)others[lowerIndex];
						second = (double)others[upperIndex];
					}

					// The two numbers returned by OD.O are applied as parameters[0] * x +
					// parameters[1], evaluated at y1 and y2 to get the paired values at both
					// window ends.
					double[] parameters = global::A.OD.O(lowerValue, upperValue, first, second);

					first = parameters[0] * y1 + parameters[1];
					second = parameters[0] * y2 + parameters[1];

					// The series is replaced by exactly two points; when XD[0] is shared, each
					// later series overwrites it.
					ArrayList pair = new ArrayList();

					pair.Add(y1);
					pair.Add(y2);
					YD[k] = pair;

					if (XD.Count > k)
					{
						pair = new ArrayList();
						pair.Add(first);
						pair.Add(second);
						XD[k] = pair;
					}
					else
					{
						pair = new ArrayList();
						pair.Add(first);
						pair.Add(second);
						XD[0] = pair;
					}

					// Grid ticks at both window ends go to HD, and ZC gets a two-slot array
					// matching the two points.
					float coord = UR(y1, y1, y2, AxisType.XAxis);

					global::A.GC startTick = new global::A.GC();
					startTick.A = y1;
					startTick.B.X = coord;
					startTick.C = "";

					HD.Add(startTick);
					coord = UR(y2, y1, y2, AxisType.XAxis);

					global::A.GC endTick = new global::A.GC();
					endTick.A = y2;
					endTick.B.X = coord;
					endTick.C = "";

					HD.Add(endTick);
					
					ZC[k] = new PointF[2];
				}
				else
				{
					// Without a value on each side of y1, the series is emptied and its ZC entry
					// holds no points.
					YD[k] = new ArrayList();
					
					if (XD.Count > k)
						XD[k] = new ArrayList();
					else
						XD[0] = new ArrayList();
					
					ZC[k] = new PointF[0];
				}
			}
		}

		private void OR()
		{
			// Mirrors NR for the Y axis: the window comes from the first two Y ticks in FD, and
			// the search runs over the XD series.
			double y1 = ((global::A.GC)FD[0]).A;
			double y2 = ((global::A.GC)FD[1]).A;

			for (int k = 0; k < XD.Count; k++)
			{
				ArrayList values = (ArrayList)XD[k];
				int lowerIndex = -1;
				int upperIndex = -1;
				double lowerValue = double.MinValue;
				double upperValue = double.MaxValue;
				double first = 0;
				double second = 0;

				for (int l = 0; l < values.Count; l++)
				{
					double value = (double)values[l];

					if (value < y1)
					{
						if (value >= lowerValue)
						{
							lowerValue = value;
							lowerIndex = l;
						}
					}
					else if (value > y1 && value < upperValue)
					{
						upperValue = value;
						upperIndex = l;
					}
				}

				if (lowerIndex > -1 && upperIndex > -1)
				{
					ArrayList others = new ArrayList();

					if (YD.Count > k)
						others = (ArrayList)YD[k];
					else if (YD.Count > 0)
						others = (ArrayList)YD[0];

					if (others.Count > upperIndex && others.Count > lowerIndex)
					{
						first = (double)others[lowerIndex];
						second = (double)others[upperIndex];
					}

					// OD.O gets its arguments in the reverse pairing to NR, and the line is then
					// solved for x: x = (y - parameters[1]) / parameters[0] at y1 and y2.
					double[] parameters = global::A.OD.O(second, first, upperValue, lowerValue);
				
					first = (y1 - parameters[1]) / parameters[0];
					second = (y2 - parameters[1]) / parameters[0];

					// As in NR, the searched list receives the window ends and the other list the
					// solved values.
					ArrayList pair = new ArrayList();

					pair.Add(y1);
					pair.Add(y2);
					XD[k] = pair;

					if (YD.Count > k)
					{
						pair = new ArrayList();
						pair.Add(first);
						pair.Add(second);
						YD[k] = pair;
					}
					else
					{
						pair = new ArrayList();
						pair.Add(first);
						pair.Add(second);
						YD[0] = pair;
					}

					float coord = UR(y1, y1, y2, AxisType.YAxis);

					global::A.GC startTick = new global::A.GC();

					startTick.A = y1;
					startTick.B.Y = yAxisLengthCalc - coord;
					startTick.C = "";

					ID.Add(startTick);
					coord = UR(y2, y1, y2, AxisType.YAxis);

					global::A.GC endTick = new global::A.GC();

					endTick.A = y2;
					endTick.B.Y = yAxisLengthCalc - coord;
					endTick.C = "";

					ID.Add(endTick);
					// HD is cleared and rebuilt with the two solved values placed along the full X
					// tick range (first to last ED tick), then the two X-axis follow-up calls LR
					// makes at its end are repeated. This runs per matched series, so HD ends with
					// the last matched series' values.
					HD.Clear();

					global::A.GC firstX = (global::A.GC)ED[0];
					global::A.GC lastX = (global::A.GC)ED[ED.Count - 1];

					coord = UR(first, firstX.A, lastX.A, AxisType.XAxis);

					global::A.GC firstGrid = new global::A.GC();

					firstGrid.A = first;
					firstGrid.B.X = coord;
					firstGrid.C = "";

					HD.Add(firstGrid);
					coord = UR(second, firstX.A, lastX.A, AxisType.XAxis);

					global::A.GC secondGrid = new global::A.GC();

					secondGrid.A = second;
					secondGrid.B.X = coord;
					secondGrid.C = "";

					HD.Add(secondGrid);
					ZC[k] = new PointF[2];
					AxesChartSpaceCalculator.D(AxisType.XAxis);
					AxesChartMeasurer.V(AxisType.XAxis);
				}
				else
				{
					XD[k] = new ArrayList();

					if (YD.Count > k)
						YD[k] = new ArrayList();
					else
						YD[0] = new ArrayList();

					ZC[k] = new PointF[0];
				}
			}
		}

		private void PR(double tickStart, double tickEnd, AxisType axisType)
		{
			global::A.GC tick;
			float coord = 0;

			// When HE is true the ticks are updated only on X calls, when false only on Y calls;
			// Y2 calls change nothing. Auto and Custom label types get a fresh label from VO,
			// Empty gets an empty label, and other types keep their text.
			for (int k = 0; k < EE.Count; k++)
			{
				tick = EE[k] as global::A.GC;

				if (axisType == AxisType.XAxis && HE) 
				{
					coord = UR(tick.A, tickStart, tickEnd, axisType);
					tick.B.X = coord;

					if (XAxisSettings.LabelType == AxisLabelType.Auto ||
						XAxisSettings.LabelType == AxisLabelType.Custom)
						tick.C = VO(tick.A, AxisType.XAxis);
					else
					{
						if (XAxisSettings.LabelType == AxisLabelType.Empty)
							tick.C = "";
					}
				}
				else
				{
					if (axisType == AxisType.YAxis && !HE)
					{
						coord = UR(tick.A, tickStart, tickEnd, axisType);
						tick.B.Y = yAxisLengthCalc - coord;
						
						if (YAxisSettings.LabelType == AxisLabelType.Auto ||
							YAxisSettings.LabelType == AxisLabelType.Custom)
							tick.C = VO(tick.A, AxisType.YAxis);
						else
						{
							if (YAxisSettings.LabelType == AxisLabelType.Empty)
								tick.C = "";
						}
					}
				}
			}
		}

		private void QR(AxisType axisType, ArrayList list)
		{            
			// Classifies where the data lies relative to the axis's YC crossing value, storing it
			// in BD, CD or DD for X, Y and Y2. The range is the first and last entries (sorted by
			// LR), widened by any set settings limits; an empty list starts as 0 to 0.
			double minValue = 0.0;
			double maxValue = 0.0;
			if (list.Count > 0)
			{
				minValue = (double)list[0];
				maxValue = (double)list[list.Count - 1];
			}
			if (axisType == AxisType.XAxis)
			{
				if (!double.IsNaN(XAxisSettings.MinValue))
				{
					minValue = Math.Min(minValue, XAxisSettings.MinValue);
				}
				if (!double.IsNaN(XAxisSettings.MaxValue))
				{
					maxValue = Math.Max(maxValue, XAxisSettings.MaxValue);
				}
				// Both ends at or above the crossing give ND.C, both at or below give ND.B, and a
				// range spanning it gives ND.A; e.g. -2 to 8 with crossing 0 gives A. Checked in
				// that order, so 3 to 3 with crossing 3 gives C.
				if (minValue >= YC[0] && maxValue >= YC[0])
				{
					BD = global::A.ND.C;
					return;
				}
				if (minValue <= YC[0] && maxValue <= YC[0])
				{
					BD = global::A.ND.B;
					return;
				}
				BD = global::A.ND.A;
				return;
			}
			else
			{
				if (axisType == AxisType.YAxis)
				{
					if (!double.IsNaN(YAxisSettings.MinValue))
					{
						minValue = Math.Min(minValue, YAxisSettings.MinValue);
					}
					if (!double.IsNaN(YAxisSettings.MaxValue))
					{
						maxValue = Math.Max(maxValue, YAxisSettings.MaxValue);
					}
					if (minValue >= YC[1] && maxValue >= YC[1])
					{
						CD = global::A.ND.C;
						return;
					}
					if (minValue <= YC[1] && maxValue <= YC[1])
					{
						CD = global::A.ND.B;
						return;
					}
					CD = global::A.ND.A;
					return;
				}
				else
				{
					if (!double.IsNaN(Y2AxisSettings.MinValue))
					{
						minValue = Math.Min(minValue, Y2AxisSettings.MinValue);
					}
					if (!double.IsNaN(Y2AxisSettings.MaxValue))
					{
						maxValue = Math.Max(maxValue, Y2AxisSettings.MaxValue);
					}
					if (minValue >= YC[2] && maxValue >= YC[2])
					{
						DD = global::A.ND.C;
						return;
					}
					if (minValue <= YC[2] && maxValue <= YC[2])
					{
						DD = global::A.ND.B;
						return;
					}
					DD = global::A.ND.A;
					return;
				}
			}
		}
		#endregion
	}
	#endregion
}
