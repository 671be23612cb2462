using System;
using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
	/// <summary>
	/// The LinkOperations class provides the set of static inherited classes, working 
	/// with system links structures
	/// </summary>
	internal class LinkOperations
	{
		/// <summary>
		/// Lagrange interpolation method for specified segment of the line
		/// </summary>
		/// <param name="xFlag">if true, function interpolates the abscissa value of the target pointF,
		/// otherwise function interpolates the ordinate value.</param>
		/// <param name="sp">First segment point</param>
		/// <param name="ep">Second segment point</param>
		/// <param name="xy">target point</param>	
		public static bool LagrangeInterpolation(bool xFlag, System.Windows.Point sp, System.Windows.Point ep, System.Windows.Point xy, out double res)
		{
			double _res = (double)Math.Pow(Math.E, -12);
			res = 0;
			double Dx = ep.X - sp.X, Dy = ep.Y - sp.Y;
			if(xFlag)
			{
				// Vertical segment: every point has the same X, valid only while xy.Y is within
				// the segment's Y range.
				if(Math.Abs(Dx) < _res)
				{
					if(IsInSegment(sp, ep, xy.Y, false)) 
					{
						res = sp.X;
						return true;
					}
					return false;
				}
				// A horizontal segment has no single X for a given Y, so it fails.
				if(Math.Abs(Dy) < _res)
					return false;
				// Solves the line equation for X; xy.Y outside the segment extrapolates rather
				// than failing.
				res = (Dx/Dy) * (xy.Y - sp.Y) + sp.X;
			}
			else
			{
				if(Math.Abs(Dy) < _res)
				{
					if(IsInSegment(sp, ep, xy.X, true))
					{
						res = sp.Y;
						return true;
					}
					return false;
				}
				if(Math.Abs(Dx) < _res)
					return false;
				// Example: sp (0,0), ep (4,2), xy.X 2 gives 1.
				res = (Dy/Dx) * (xy.X - sp.X) + sp.Y;
			}
			return true;
		}
		/// <summary>
		/// Checks whether checkPnt is in segment spSgmnt -> epSgmnt
		/// </summary>
		/// <param name="spSgmnt">start point of the segment</param>
		/// <param name="epSgmnt">end point of the segment</param>
		/// <param name="checkPnt">check point coordinate</param>
		/// <param name="xFlag">if true coordinate is pointF.X cordinate, otherwise pointF.Y coordinate</param>
		public static bool IsInSegment(System.Windows.Point spSgmnt, System.Windows.Point epSgmnt, double checkPnt, bool xFlag)
		{
			// Inclusive at both ends with no tolerance; the endpoint order does not matter.
			if(xFlag)
				return checkPnt - Math.Min(spSgmnt.X, epSgmnt.X) >= 0 && checkPnt - Math.Max(spSgmnt.X, epSgmnt.X) <= 0;
			return checkPnt - Math.Min(spSgmnt.Y, epSgmnt.Y) >= 0 && checkPnt - Math.Max(spSgmnt.Y, epSgmnt.Y) <= 0;
		}

		public static bool IsInSegment(System.Windows.Point spSegment, System.Windows.Point epSegment, System.Windows.Point checkPt)
		{
			return IsInSegment(spSegment, epSegment, checkPt.X, true) && IsInSegment(spSegment, epSegment, checkPt.Y, false);
		}
	};
}
