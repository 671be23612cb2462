/*
 * Immutable event data carrying a series and the X and Y values for the crosshair, set once
 * through the constructor.
 */
using System;

namespace IxvoTran.Charting.Wpf
{
	public class CrossHairPositionChangedArgs : EventArgs
	{
		private AxesSeries series;
		private double xValue;
		private double yValue;

		public CrossHairPositionChangedArgs(AxesSeries s, double x, double y)
		{
			series = s;
			xValue = x;
			yValue = y;
		}

		public AxesSeries Series
		{
			get { return series; }
		}

		public double XValue
		{
			get { return xValue; }
		}

		public double YValue
		{
			get { return yValue; }
		}
	}
}
