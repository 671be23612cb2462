using System;

namespace IxvoTran.Diagramming
{	
	/// <summary>
	/// Provides commonly used geometry values for the diagram library.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// Convenient representation of an infinitesimal value.
		/// </summary>
		public const double E = 0.01;

		/// <summary>
		/// Return inflation value.
		/// </summary>
		public static double GetInflation()
		{
			// A fixed 10, unlike the getters that take a GraphicsUnit.
			return 10;
		}

		/// <summary>
		/// Return autoscroll time in miliseconds, based on gfxunit setting. Default is <b>Millimeter</b>.
		/// </summary>
		public static double GetAutoScroll(GraphicsUnit currUnit)
		{
			// 4 millimeters expressed in currUnit.
			return GraphicsUnit.Millimeter.Convert(4, currUnit);
		}

		internal static double GetReflHth()
		{
			// 48 + 3 × 3.7795… ≈ 59.34, with no unit conversion.
			return GetHalfInch() + GetMinArrowheadSize() * 3;
		}

		internal static double GetHalfInch()
		{
			// Integer division, so this is 48.
			return 96 / 2;
		}

		/// <summary>
		/// Converts millimeters to pixels.
		/// </summary>
		public static double GetMillimeter(GraphicsUnit currUnit)
		{
			return GraphicsUnit.Millimeter.Convert(1, currUnit);
		}

		/// <summary>
		/// Converts pixels to pixels..
		/// </summary>
		public static double GetPixel(GraphicsUnit currUnit)
		{
			return GraphicsUnit.Pixel.Convert(1, currUnit);
		}

		/// <summary>
		/// Return minimal arrowhead size.
		/// </summary>
		public static double GetMinArrowheadSize()
		{
			return 3.7795275590551185;
		}

		public static double GetReflWth2()
		{
			// 48 + 3.7795… ≈ 51.78, also with no unit conversion.
			return GetHalfInch() + GetMinArrowheadSize();
		}

		/// <summary>
		/// Convenient representation of a mouse click tolerance, based on gfxunit setting. Default is <b>Millimeter</b>.
		/// </summary>
		public static double GetSelPtTest(GraphicsUnit currUnit)
		{
			// 0.2 millimeters in currUnit.
			return GraphicsUnit.Millimeter.Convert(0.2, currUnit);
		}

		/// <summary>
		/// Return expand button minimal size, based on gfxunit setting.
		/// </summary>
		public static double GetExpandButtonSize(GraphicsUnit currUnit)
		{
			return GraphicsUnit.WpfPoint.Convert(11, currUnit);
		}

		/// <summary>
		/// Return link hit test indent, based on gfxunit setting. Default is <b>Millimeter</b>.
		/// </summary>
		public static double GetLineHitTest(GraphicsUnit currUnit)
		{
			return GraphicsUnit.Millimeter.Convert(5, currUnit);
		}		
	}
}
