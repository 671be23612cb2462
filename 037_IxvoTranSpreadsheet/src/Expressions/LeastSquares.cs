using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Fits y = m·x + c by ordinary least squares. In exponential mode it fits ln y, so the model
    /// is y = e^(m·x + c).
    /// </summary>
    internal sealed class LeastSquares
    {
        double m, c;
        bool exponential;

        /// <summary>
        /// Computes the least squares line for the given points.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public LeastSquares(IList<double> x, IList<double> y)
            :this(x, y, false, true)
        { }

        /// <summary>
        /// Computes the least squares line for the given points.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public LeastSquares(IList<double> x, IList<double> y, bool exp, bool useConst)
        {
            this.exponential = exp;
            // The point count comes from y, and x must have at least that many entries.
            double ssp = y.Count;
            double sx = 0, sy = 0, sxx = 0, sxy = 0;

            for (int i = 0; i < ssp; i++)
            {
                double xx = x[i];
                // Exponential fits need positive y values. Zero or a negative value gives
                // -infinity or NaN.
                double yy = exp ? Math.Log(y[i]) : y[i];
                sx += xx; sy += yy; sxx += xx * xx; sxy += xx * yy;
            }

            if (useConst)
            {
                // Closed-form normal equations. Example: points (0,1), (1,3) give m = 2, c = 1. If
                // all x are equal, the denominator is 0.
                c = (-sx * sxy + sxx * sy) / (ssp * sxx - sx * sx);
                m = (-sx * sy + ssp * sxy) / (ssp * sxx - sx * sx);
            }
            else
            {
                // Without an intercept the line is forced through the origin. If every x is 0, m
                // is NaN.
                m = sxy / sxx;
                c = 0;
            }
        }

        /// <summary>
        /// Solves the linear system for specific x.
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public double Solve(double x)
        {
            if (exponential)
                return Math.Exp(m * x + c);
            return m * x + c;
        }

        public double M
        {
            get { return m; }
        }

        public double C
        {
            get { return c; }
        }
    }
}
