/*
 * Least-squares straight-line fit of y on x, computed once in the constructor from running sums
 * and then read through Evaluate, Slope and Intercept. In exponential mode the fit is made on ln
 * y, and Evaluate takes the exponent back.
 */
using System;
using System.Collections.Generic;
namespace A
{
    internal sealed class LinearRegression
    {
        private double slope;

        private double intercept;

        private bool exponential;

        public LinearRegression(IList<double> xValues, IList<double> yValues) : this(xValues, yValues, false, true)
        {
        }

        /// <summary>
        /// The loop runs over the count of yValues, so xValues needs at least that many items. For
        /// x = 1, 2, 3 and y = 2, 4, 6 the denominator is 42 - 36 = 6, the intercept (-168 + 168) /
        /// 6 = 0 and the slope (-72 + 84) / 6 = 2.
        /// </summary>
        public LinearRegression(IList<double> xValues, IList<double> yValues, bool exponential, bool fitIntercept)
        {
            this.exponential = exponential;
            double count = (double)yValues.Count;
            double sumX = 0d;
            double sumY = 0d;
            double sumXX = 0d;
            double sumXY = 0d;
            for (int i = 0; i < count; i++)
            {
                double x = xValues[i];
                double y = exponential ? Math.Log(yValues[i]) : yValues[i];
                sumX += x;
                sumY += y;
                sumXX += x * x;
                sumXY += x * y;
            }
            if (fitIntercept)
            {
                this.intercept = (-sumX * sumXY + sumXX * sumY) / (count * sumXX - sumX * sumX);
                this.slope = (-sumX * sumY + count * sumXY) / (count * sumXX - sumX * sumX);
                return;
            }
            // Without an intercept the line goes through the origin, with slope sum(xy) /
            // sum(x^2).
            this.slope = sumXY / sumXX;
            this.intercept = 0d;
        }

        public double Evaluate(double x)
        {
            if (this.exponential)
            {
                return Math.Exp(this.slope * x + this.intercept);
            }
            return this.slope * x + this.intercept;
        }

        public double Slope
        {
            get
            {
                return this.slope;
            }
        }

        public double Intercept
        {
            get
            {
                return this.intercept;
            }
        }
    }
}
