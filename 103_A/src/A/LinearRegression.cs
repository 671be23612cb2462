using System;
using System.Collections.Generic;
using System.Collections;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Resources;
using System.Printing;
using System.Runtime;

namespace A
{
	/// <summary>
	/// Represents a linear or logarithmic regression.
	/// </summary>
	internal sealed class LinearRegression
	{
		private readonly double m;
		private readonly double b;
		private readonly bool isLog;

		/// <summary>
		/// Initializes a linear regression.
		/// </summary>
		/// <param name="xs">The independent values.</param>
		/// <param name="ys">The dependent values.</param>
		public LinearRegression(IList<double> xs, IList<double> ys)
			: this(xs, ys, false, true)
		{
		}

		/// <summary>
		/// Initializes a linear regression.
		/// </summary>
		/// <param name="xs">The independent values.</param>
		/// <param name="ys">The dependent values.</param>
		/// <param name="logarithmic">Whether to initialize a logarithmic regression.</param>
		/// <param name="withIntercept">Whether to consider the constant part 'b'.</param>
		public LinearRegression(IList<double> xs, IList<double> ys, bool logarithmic, bool withIntercept)
		{
			this.isLog = logarithmic;
			// The count comes from ys, so xs must hold at least as many items. In logarithmic mode
			// y is replaced by ln y, which makes zero or negative y values give infinity or NaN.
			int n = ys.Count;

			double sumX = 0;
			double sumY = 0;
			double sumSqX = 0;
			double sumXY = 0;
			for (int i = 0; i < n; i++)
			{
				double x = xs[i];
				double y = isLog ? Math.Log(ys[i]) : ys[i];

				sumX += x;
				sumY += y;
				sumSqX += x * x;
				sumXY += x * y;
			}

			if (withIntercept)
			{
				// Ordinary least squares solved in closed form. When all x values are equal, the
				// divisor n*Σx² − (Σx)² is zero, and the slope and intercept become infinity or
				// NaN. For example, x = 1,2,3 and y = 2,4,6 give m = 2 and b = 0.
				this.b = (-sumX * sumXY + sumSqX * sumY) / (n * sumSqX - sumX * sumX);
				this.m = (-sumX * sumY + n * sumXY) / (n * sumSqX - sumX * sumX);
			}
			else
			{
				// A line through the origin gives m = Σxy / Σx². All x values being zero, or no
				// points at all, gives NaN.
				this.m = sumXY / sumSqX;
				this.b = 0;
			}
		}

		/// <summary>
		/// Estimates the value for the given point.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <returns>The estimated y.</returns>
		public double Estimate(double x)
		{
			// A logarithmic fit was made on ln y, so the estimate undoes that with exp, giving y =
			// e^(m·x + b).
			return isLog ?
				Math.Exp(m * x + b) :
				m * x + b;
		}

		/// <summary>
		/// Gets the slope of the trend line.
		/// </summary>
		public double Slope
		{
			get { return m; }
		}

		/// <summary>
		/// Gets the intercept of the trend line.
		/// </summary>
		public double Intercept
		{
			get { return b; }
		}
	}
}
