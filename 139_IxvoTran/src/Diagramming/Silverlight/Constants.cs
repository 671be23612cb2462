using System;
using System.Xml.Serialization;
using System.Windows;


namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Defines some constants used in the component.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// Small value used when compare values with 0.
		/// </summary>
		public const double E = 0.01;

		/// <summary>
		/// Node default inflation.
		/// </summary>
		public static double GetInflation()
		{
			return 10.0;
		}

		/// <summary>
		/// Diagram view automatic scrolling.
		/// </summary>
		public static double GetAutoScroll(GraphicsUnit currUnit)
		{
			// Four millimetres expressed in the caller's unit.
			return GraphicsUnit.Millimeter.Convert(4, currUnit);
		}

		internal static double GetReflHth()
		{
			// 48 plus three minimum arrowheads: 48 + 3 × 3.7795… ≈ 59.34.
			return GetHalfInch() + GetMinArrowheadSize() * 3.0;
		}

		internal static double GetHalfInch()
		{
			return 48;
		}

		/// <summary>
		/// A single millimeter value.
		/// </summary>
		public static double GetMillimeter(GraphicsUnit currUnit)
		{
			return GraphicsUnit.Millimeter.Convert(1, currUnit);
		}

		/// <summary>
		/// A single pixel value.
		/// </summary>
		public static double GetPixel(GraphicsUnit currUnit)
		{
			return GraphicsUnit.Pixel.Convert(1, currUnit);
		}

		/// <summary>
		/// Minimum arrowhead size.
		/// </summary>
		public static double GetMinArrowheadSize()
		{
			return 3.7795275590551185;
		}

		public static double GetReflWth2()
		{
			// 48 plus one minimum arrowhead, ≈ 51.78.
			return GetHalfInch() + GetMinArrowheadSize();
		}

		public static double GetSelPtTest(GraphicsUnit currUnit)
		{
			return GraphicsUnit.Millimeter.Convert(0.2, currUnit);
		}

		/// <summary>
		/// Expand/Collapse button size.
		/// </summary>
		public static double GetExpandButtonSize(GraphicsUnit currUnit)
		{
			// Fifteen WPF points converted to the requested unit.
			return GraphicsUnit.WpfPoint.Convert(15, currUnit);
		}

		public static double GetLineHitTest(GraphicsUnit currUnit)
		{
			return GraphicsUnit.Millimeter.Convert(5.0, currUnit);
		}
	}
}
