using System.Drawing;
using System.Drawing.Drawing2D;


namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Defines shared constants and
	/// Provides several methods, which return numeric values appropriate for the input measurement unit.
	/// The measurement unit of the object is the current general measurement unit of the Diagram object.
	/// </summary>
	public static class Constants
	{
        #region Constants

        /// <summary>
        /// General epsilon value for comparison of numerical values.
        /// </summary>
        public const float FloatEpsilon = 0.01f;

        /// <summary>
        /// Epsilon value for comparison of double values.
        /// </summary>
        internal const double DoubleEpsilon = 1e-8;

		/// <summary>
		/// Returns the step that is applied for determining if shapes have space in the text area.
		/// In order to fit text, it should be called several times. Initial value of text length is 1.
		/// In each iteration, the value is increased by this step. Algorithm searches until the text
		/// fits the given area or the maximum length of the text has been reached. In the last case,
		/// the text remains clipped.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified unit.</returns>
		public static float GetFitTextStep( MeasureUnit currUnit )
		{
			GraphicsUnit? unit = currUnit.SystemUnit;

			// When the unit maps to no System.Drawing unit, 0.4 mm is converted through
			// MeasureUnit; otherwise each case returns a fixed value picked for that unit, not a
			// computed conversion, so changing the base step means changing every case.
			if ( unit == null )
				return ( float )MeasureUnit.Millimeter.Convert( 0.4f, currUnit );

			switch ( unit )
			{
				case GraphicsUnit.Millimeter: return 0.4f;
				case GraphicsUnit.Inch: return 0.4f / 6;
				case GraphicsUnit.Point: return 0.4f * 12;
				case GraphicsUnit.Pixel: return 0.4f * 5;
				case GraphicsUnit.Document: return 0.4f * 50;
				case GraphicsUnit.Display: return 0.4f * (100f / 6);
			}
            // Reached only for a GraphicsUnit not listed above, such as World.
            return 0.4f;
        }

		/// <summary>
		/// Returns the value of the diagram's padding. It is applied as top-left and bottom-right 
		/// offset values to the diagram's border rect. There is such space saved in which no tool
		/// is visible: scroll buttons, page guides, adjustment handles, etc.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified unit.</returns>
		public static float GetInflation(MeasureUnit currUnit)
		{
			GraphicsUnit? unit = currUnit.SystemUnit;

			// A unit without a System.Drawing equivalent converts 2 mm generically; the listed
			// cases are fixed per-unit values, e.g. 2 * 6 = 12 points and 2 * 4 = 8 pixels.
			if (unit == null)
				return (float)MeasureUnit.Millimeter.Convert(2, currUnit);

			switch (unit)
			{
				case GraphicsUnit.Millimeter: return 2f;
				case GraphicsUnit.Inch: return 2f / 12;
				case GraphicsUnit.Point: return 2 * 6;
				case GraphicsUnit.Pixel: return 2f * 4;
				case GraphicsUnit.Document: return 2 * 25;
				case GraphicsUnit.Display: return 2f * (50f / 6);
			}
			return 2f;
		}

		/// <summary>
		/// Returns the height value of the header part of the table.
		/// </summary>
		/// <param name="unit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified unit.</returns>
		public static float GetTableHeaderOffset(MeasureUnit unit)
		{
			// Scales with the millimetre value, so 3.2 mm gives about 9.07 points or 9.6 pixels.
			return 3.2f * GetMillimeter(unit);
		}

		/// <summary>
		/// Returns the default size of the short connectors.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified unit.</returns>
		public static float GetRouteGridSize(MeasureUnit currUnit)
		{
			GraphicsUnit? unit = currUnit.SystemUnit;

			// A unit without a System.Drawing equivalent converts 4 mm; the cases below are fixed,
			// e.g. 4 * 18.75 = 75 document units and 4 * 4 = 16 pixels.
			if (unit == null)
				return (float)MeasureUnit.Millimeter.Convert(4, currUnit);

			switch (unit)
			{
				case GraphicsUnit.Millimeter: return 4f;
				case GraphicsUnit.Inch: return 4f / 8;
				case GraphicsUnit.Point: return 4 * 3;
				case GraphicsUnit.Pixel: return 4f * 4;
				case GraphicsUnit.Document: return 4f * 18.75f;
				case GraphicsUnit.Display: return 4f * 5;
			}
			return 2f;
		}

		/// <summary>
		/// Returns the width of the scroller.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified unit.</returns>
		public static float GetScrollerWdt(MeasureUnit currUnit)
		{
			// Built on the pixel size, so the scroller is 15 pixels wide in any unit, e.g. 15 *
			// 0.75 = 11.25 points.
			return 15 * GetPixel(currUnit);
		}

		/// <summary>
		/// Returns the size of vertical scroll bar button.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Size value for the specified unit.</returns>
		public static SizeF GetVScrollButtonSize(MeasureUnit currUnit)
		{
			// Pixel size is read once and shared by both dimensions; the button is 15 pixels wide
			// and 18 high, and the horizontal button swaps them.
			float px = GetPixel(currUnit);
			return new SizeF(15 * px, 18 * px);
		}

		/// <summary>
		/// Returns the size of horizontal scroll bar button.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Size value for the specified unit.</returns>
		public static SizeF GetHScrollButtonSize(MeasureUnit currUnit)
		{
			float px = GetPixel(currUnit);
			return new SizeF(18 * px, 15 * px);
		}

		/// <summary>
		/// Returns the minimum item size - 2 mm. It is applied as minimum width and height value in
		/// ItemList.MinSize. Also is applied as width value when the item height is less than two times
		/// the item width and the DrawOnlyFillPath property is set to true.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified unit.</returns>
		public static float GetMinItemSize(MeasureUnit currUnit)
		{
			GraphicsUnit? unit = currUnit.SystemUnit;

			// A unit without a System.Drawing equivalent converts 2 mm; the Pixel case gives 6,
			// while the other fixed cases match those of the padding value.
			if (unit == null)
				return (float)MeasureUnit.Millimeter.Convert(2, currUnit);

			switch (unit)
			{
				case GraphicsUnit.Millimeter: return 2f;
				case GraphicsUnit.Inch: return 2f / 12;
				case GraphicsUnit.Point: return 2f * 6;
				case GraphicsUnit.Pixel: return 2f * 3;
				case GraphicsUnit.Document: return 2f * 25;
				case GraphicsUnit.Display: return 2f * (50f / 6);
			}
			return 2f;
		}

		/// <summary>
		/// Returns the arc (edge) of the rounded rectangle.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <param name="factor">Value describing how the edge will be relative 
		/// to the arc unit gotten from GetMillimeter() method.</param>
		/// <returns>Single value for the specified measurement unit.</returns>
		public static float GetRoundRectArc(MeasureUnit currUnit, float factor)
		{
			// factor scales a 3 mm base, so a factor of 0.5 gives 1.5 mm, or 4.5 in a pixel unit.
			return factor * 3f * GetMillimeter(currUnit);
		}
		
		/// <summary>
		/// Returns the millimeter value of the measurement unit (identity value) - 1 mm.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified measurement unit.</returns>
		public static float GetMillimeter(MeasureUnit currUnit)
		{
			GraphicsUnit? unit = currUnit.SystemUnit;

			if (unit == null)
				return (float)MeasureUnit.Millimeter.Convert(1, currUnit);

			// The inch-based units derive from 25.4 mm per inch: 1 mm is about 0.03937 inch, 2.835
			// points, 11.81 document units (1/300 inch) and 3.937 display units (1/100 inch). A
			// pixel unit returns 3 per millimetre.
			switch (unit)
			{
				case GraphicsUnit.Millimeter: return 1f;
				case GraphicsUnit.Inch: return 1f / 25.4f;
				case GraphicsUnit.Point: return 72f / 25.4f;
				case GraphicsUnit.Pixel: return 1f * 3;
				case GraphicsUnit.Document: return 300f / 25.4f;
				case GraphicsUnit.Display: return 100f / 25.4f;
			}
			return 1f;
		}

		/// <summary>
		/// Returns the size of the expand icon in the table.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified measurement unit.</returns>
		public static float GetExpandIconSize(MeasureUnit currUnit)
		{
			return 2.2f * GetMillimeter(currUnit);
		}
	
		/// <summary>
		/// Returns the size of the connectors arrowheads - 1 mm.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified measurement unit.</returns>
		public static float GetMinArrowheadSize(MeasureUnit currUnit)
		{
			GraphicsUnit? unit = currUnit.SystemUnit;

			// A unit without a System.Drawing equivalent converts 1 mm, as does any unlisted
			// GraphicsUnit at the end; the listed cases are fixed values such as 2.88 points and
			// 12 document units.
			if (unit == null)
				return (float)MeasureUnit.Millimeter.Convert(1, currUnit);

			switch (unit)
			{
				case GraphicsUnit.Millimeter: return 1f;
				case GraphicsUnit.Inch: return 1f/25;
				case GraphicsUnit.Point: return 1f*2.88f;
				case GraphicsUnit.Pixel: return 1f*4f;
				case GraphicsUnit.Document: return 1f*12;
				case GraphicsUnit.Display: return 1f*4f;
			}
			return (float)MeasureUnit.Millimeter.Convert(1, currUnit);
		}

		/// <summary>
		/// Returns the padding value of the item contains other items (used in tables).
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified measurement unit.</returns>
		public static float GetContainerFolderPadding(MeasureUnit currUnit)
		{
			GraphicsUnit? unit = currUnit.SystemUnit;

			// A unit without a System.Drawing equivalent converts 1 mm; the cases below are fixed,
			// e.g. 25 / 3 ≈ 8.33 display units.
			if (unit == null)
				return (float)MeasureUnit.Millimeter.Convert(1, currUnit);

			switch (unit)
			{
				case GraphicsUnit.Millimeter: return 1f;
				case GraphicsUnit.Inch: return 1f / 12;
				case GraphicsUnit.Point: return 1f*6f;
				case GraphicsUnit.Pixel: return 1f*4f;
				case GraphicsUnit.Document: return 1f*25;
				case GraphicsUnit.Display: return 1f*25f/3;
			}
			return 1f;
		}

		/// <summary>
		/// Returns the auto scroll value - 4 mm. There will appear a scroll bar if the mouse
		/// is 4 mm away from the diagram's border.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified measurement unit.</returns>
		public static float GetAutoScroll(MeasureUnit currUnit)
		{
			GraphicsUnit? unit = currUnit.SystemUnit;

			// A unit without a System.Drawing equivalent converts 4 mm; fixed cases include 4 *
			// 3.6 = 14.4 points and 4 * 15 = 60 document units.
			if (unit == null)
				return (float)MeasureUnit.Millimeter.Convert(4, currUnit);

			switch (unit)
			{
				case GraphicsUnit.Millimeter: return 4f;
				case GraphicsUnit.Inch: return 4f / 20;
				case GraphicsUnit.Point: return 4f * 3.6f;
				case GraphicsUnit.Pixel: return 4f * 3;
				case GraphicsUnit.Document: return 4f * 15;
				case GraphicsUnit.Display: return 4f * 5;
			}
			return 4f;
		}

		/// <summary>
		/// Returns the width of the half inch unit plus the size of the connectors arrowheads -
		/// 12 mm + 1 mm.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified measurement unit.</returns>
		public static float GetReflWth2(MeasureUnit currUnit)
		{
			// Sum of the half-inch and arrowhead values, both in the same unit, e.g. 12 + 1 = 13
			// in millimetres.
			return GetHalfInch(currUnit) + GetMinArrowheadSize(currUnit);
		}

		/// <summary>
		/// Returns the height of the half inch unit plus three times the size of the connectors
		/// arrowheads - 12 mm + three times 1 mm. Actually it is the height of a free-position
		/// self-connector.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified measurement unit.</returns>
		public static float GetReflHth(MeasureUnit currUnit)
		{
			// Three arrowhead sizes are added to the half inch: 12 + 3 * 1 = 15 in millimetres.
			return GetHalfInch(currUnit) + GetMinArrowheadSize(currUnit) * 3;
		}

		/// <summary>
		/// Returns the inch measuring unit.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified measurement unit.</returns>
		public static float GetInch(MeasureUnit currUnit)
		{
			// Twice the half-inch value, so 24 mm in millimetres and 1 in inches.
			return GetHalfInch(currUnit) * 2;
		}

		/// <summary>
		/// Returns the half inch measuring unit - 12 mm.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified measurement unit.</returns>
		public static float GetHalfInch(MeasureUnit currUnit)
		{
			GraphicsUnit? unit = currUnit.SystemUnit;

			// A unit without a System.Drawing equivalent converts 12 mm; fixed cases include 12 /
			// 24 = 0.5 inch, 12 * 10 / 3 = 40 pixels and 12 * 12.5 = 150 document units.
			if (unit == null)
				return (float)MeasureUnit.Millimeter.Convert(12, currUnit);

			switch (unit)
			{
				case GraphicsUnit.Millimeter: return 12f;
				case GraphicsUnit.Inch: return 12f / 24;
				case GraphicsUnit.Point: return 12f * 3;
				case GraphicsUnit.Pixel: return 12f * 10 / 3;
				case GraphicsUnit.Document: return 12f*12.5f;
				case GraphicsUnit.Display: return 12f*25f/6;
			}
			return 4f;
		}

		/// <summary>
		/// Returns the line test value - 5 mm. The mouse should be 5 mm away from the predefined
		/// point or lines to determine a hit.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified measurement unit.</returns>
		public static float GetLineHitTest(MeasureUnit currUnit)
		{
			// Five times the millimetre value, e.g. 15 in a pixel unit.
			return 5 * GetMillimeter(currUnit);
		}

		/// <summary>
		/// Returns the size of the fix points of the line - 0,2 mm. Also it is applied in first
		/// check for a hit - to determine if the mouse is 0.2 mm away from the entire route.  
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified measurement unit.</returns>
		public static float GetSelPtTest(MeasureUnit currUnit)
		{
			GraphicsUnit? unit = currUnit.SystemUnit;

			// A unit without a System.Drawing equivalent converts 0.2 mm; the fixed cases use the
			// same ratios as the text-fit step, giving half of each of its values.
			if (unit == null)
				return (float)MeasureUnit.Millimeter.Convert(0.2f, currUnit);

			switch (unit)
			{
				case GraphicsUnit.Millimeter: return 0.2f;
				case GraphicsUnit.Inch: return 0.2f / 6;
				case GraphicsUnit.Point: return 0.2f * 12;
				case GraphicsUnit.Pixel: return 0.2f * 5;
				case GraphicsUnit.Document: return 0.2f * 50;
				case GraphicsUnit.Display: return 0.2f * (100f / 6);
			}
			return 1f;
		}

		/// <summary>
		/// Returns the size of 1 pixel - 0,2645833194255829 mm.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified measurement unit.</returns>
		public static float GetPixel(MeasureUnit currUnit)
		{
			GraphicsUnit? unit = currUnit.SystemUnit;

			// When the unit has no System.Drawing equivalent, the pixel size goes through the
			// general millimetre conversion; 0.2645833194255829 mm is 25.4 / 96, one pixel at 96
			// per inch.
			if (unit == null)
				return (float)MeasureUnit.Millimeter.Convert(0.2645833194255829, currUnit);

			switch (unit)
			{
				// The fixed pixel sizes assume 96 pixels per inch: 25.4 / 96 ≈ 0.2646 mm, 1/96
				// inch, 72/96 = 0.75 point, 300/96 ≈ 3.125 document units and 100/96 ≈ 1.042
				// display units.
				case GraphicsUnit.Millimeter: return 0.26458332f;
				case GraphicsUnit.Inch: return 1f / 96;
				case GraphicsUnit.Point: return 72f / 96;
				case GraphicsUnit.Pixel: return 1f;
				case GraphicsUnit.Document: return 300f / 96;
				case GraphicsUnit.Display: return 100f / 96;
			}
			return 1f;
		}

		/// <summary>
		/// Returns the dimension of the small points, that visualize the selected page break - 2 mm.
		/// </summary>
		/// <param name="currUnit">The current general measurement unit of the Document object.</param>
		/// <returns>Single value for the specified measurement unit.</returns>
		public static float GetMarkSize(MeasureUnit currUnit)
		{
			// Shares the minimum item size, so page-break marks change with it.
			return GetMinItemSize(currUnit);
		}

		/// <summary>
		/// Touch input uses a 3 mm hit distance, e.g. 9 in a pixel unit.
		/// </summary>
		public static float TouchHitDistance(MeasureUnit unit)
		{
			return 3 * GetMillimeter(unit);
		}

		/// <summary>
		/// A single shared instance; every caller gets the same object, so it holds the identity
		/// only while no caller alters it.
		/// </summary>
		public static Matrix IdentityMatrix = new Matrix();

#pragma warning disable CA1707
        /// <summary>
        /// Marker for "no anchor pattern"; callers compare against this value, so it has to stay
        /// distinct from any real pattern index.
        /// </summary>
        public static int NoAnchorPattern = -12345;
#pragma warning restore CA1707

        #endregion
    } 
}
