using System;
using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Reporting.Design
{
	/// <summary>
	/// Defines design-time transform functions.
	/// </summary>
	interface ITransformService
	{
		/// <summary>
		///  Transforms a location from designer document coordinates
		///  to client document coordinates.
		/// </summary>
		/// <param name="location">Location in designer document coordinates.</param>
		/// <returns>Location in client document coordinates.</returns>
		Point DocumentToClient( Location location );

		/// <summary>
		/// Transforms a location from client document coordinates
		/// to designer document coordinates.
		/// </summary>
		/// <param name="point">Location in client document coordinates.</param>
		/// <returns>Location in designer document coordinates.</returns>
		Location ClientToDocument( Point point );

		/// <summary>
		/// Transforms a location from design surface coordinates to screen coordinates.
		/// </summary>
		/// <param name="point">Point in design surface coordinates.</param>
		/// <returns>Point in screen coordinates.</returns>
		Point ClientToScreen( Point point );

		/// <summary>
		/// Transforms a location from screen coordinates to design surface coordinates.
		/// </summary>
		/// <param name="point">Point in screen coordinates.</param>
		Point ScreenToClient( Point point );

		/// <summary>
		/// Transforms a distance into client document coordinates.
		/// </summary>
		/// <param name="distance">Distance in designer document coordinates.</param>
		/// <returns>Distance in client document coordinates.</returns>
		float DocumentToClient( float distance );

		/// <summary>
		/// Transforms a distance into designer document coordinates.
		/// </summary>
		/// <param name="distance">Distance in client document coordinates.</param>
		/// <returns>Distance in designer document coordinates.</returns>
		float ClientToDocument( float distance );

		/// <summary>
		/// Transform a location from local item coordinates
		/// to design surface coordinates.
		/// </summary>
		/// <param name="item">Report item component</param>
		/// <param name="location">Point in local item coordinates.</param>
		/// <returns>Point in designer document coordinates.</returns>
		Location LocalToDocument( IComponent item, Location location );

		/// <summary>
		/// Transform a rectangle from local item coordinates
		/// to design surface coordinates.
		/// </summary>
		/// <param name="item">Report item component</param>
		/// <param name="rect">Rectangle in local item coordinates.</param>
		/// <returns>Rectangle in designer document coordinates.</returns>
		RectangleF LocalToDocument( IComponent item, RectangleF rect );

		/// <summary>
		/// Transform a location from designer document coordinates
		/// to local item coordinates.
		/// </summary>
		/// <param name="item">Report item component</param>
		/// <param name="location">Point in design surface coordinates.</param>
		/// <returns>Point in local item coordinates.</returns>
		Location DocumentToLocal( IComponent item, Location location );

		/// <summary>
		/// Transform a rectangle from designer document coordinates
		/// to local item coordinates.
		/// </summary>
		/// <param name="item">Report item component</param>
		/// <param name="rect">Rectangle in designer document coordinates.</param>
		/// <returns>Rectangle in local item coordinates.</returns>
		RectangleF DocumentToLocal( IComponent item, RectangleF rect );
	}

	/// <summary>
	/// Defines an interface for accessing properties through a property cache.
	/// Properties, which are taken using this interface are quite faster than
	/// properties, taken using reflection.
	/// </summary>
	interface IPropertyCacheService
	{
		/// <summary>
		/// Gets a <c>PropertyDescriptor</c> for a given component.
		/// </summary>
		/// <param name="component">Component</param>
		/// <param name="propertyName">Property name</param>
		/// <returns>PropertyDescriptor</returns>
		PropertyDescriptor GetProperty( object component, string propertyName );
	}

	/// <summary>
	/// Used to notify about changes of designer settings.
	/// </summary>
	interface INotifyService
	{
		/// <summary>
		/// Occurs when the view is zoomed.
		/// </summary>
		event EventHandler ZoomFactorChanged;
		
		/// <summary>
		/// Occurs when the view is scrolled.
		/// </summary>
		event EventHandler ScrollChanged;

		/// <summary>
		/// Occurs when the unit of measure is changed.
		/// </summary>
		event EventHandler MeasureUnitChanged;
		
		/// <summary>
		/// Occurs when a new report view is created.
		/// </summary>
		event EventHandler ViewCreated;
		
		/// <summary>
		/// Occurs when the page of the designed report is changed.
		/// </summary>
		event EventHandler ReportPageChanged;
	}

	/// <summary>
	/// Defines the units of measure.
	/// </summary>
	enum RulerUnit
	{
		/// <summary>
		/// Points
		/// </summary>
		Point,
		/// <summary>
		/// Pixels
		/// </summary>
		Pixel,
		/// <summary>
		/// Millimeters
		/// </summary>
		Millimeter,
		/// <summary>
		/// Inches
		/// </summary>
		Inch,
		/// <summary>
		/// Percent of the report top-level item
		/// </summary>
		Percent,
		/// <summary>
		/// Percent of the visible page area 
		/// </summary>
		View
	}

	/// <summary>
	/// Defines how <c>IRulerView.Select()</c> method arranges the ruler
	/// area to surrond the area passed to the method as argument.
	/// </summary>
	enum Alignment
	{
		/// <summary>
		/// Select the ruler area below or right of rect.
		/// </summary>
		Near,
		/// <summary>
		/// Select the ruler area above or left of rect.
		/// </summary>
		Far
	}

	/// <summary>
	/// Declares ruler behavior.
	/// </summary>
    interface IRulerView
    {
        /// <summary>
		/// Sets the current selection line the the area defined by rect.
        /// </summary>
        void Select( Rectangle clientRect );


		/// <summary>
		/// Transforms a point in document coordinates to client coordinates.
		/// </summary>
		Point DocumentToClient( PointF point );

		/// <summary>
		/// Transforms a point in client coordinates to document coordinates.
		/// </summary>
        PointF ClientToDocument( Point point );


		/// <summary>
		/// Gets the area that can be occupied by the ruler.
		/// </summary>
        Rectangle ClientArea
        {
            // Client-coordinate rectangle the ruler may draw into.
            get;
        }

		/// <summary>
		/// Gets the current zoom factor.
		/// </summary>
        float ZoomFactor
        {
            // Scale between document and client units. Ruler ticks should be redrawn whenever
            // ZoomFactorChanged fires.
            get;
        }

		/// <summary>
		/// Gets the current unit of measure.
		/// </summary>
        RulerUnit MeasureUnit
        {
            // Unit used for tick labels. Percent and View are relative to the top-level item and
            // the visible page area, so their labels change with layout, not only with zoom.
            get;
        }

		/// <summary>
		/// Gets the current document bounds.
		/// </summary>
        RectangleF DocumentBounds
        {
            // Document-coordinate extent the ruler measures against. Percent-based units depend on
            // it.
            get;
        }


		/// <summary>
		/// Gets the current horizontal projections.
		/// </summary>
		Pair<float,float>[] XProjections
		{
			// Each pair holds the start and end of one horizontal span marked on the ruler, in
			// document coordinates. ProjectionsChanged signals that these arrays should be read
			// again.
			get;
		}

		/// <summary>
		/// Gets the current vertical projections.
		/// </summary>
		Pair<float,float>[] YProjections
		{
			// Same as XProjections, for spans along the vertical ruler.
			get;
		}


		/// <summary>
		/// Occurs when the view is scrolled.
		/// </summary>
        event EventHandler ScrollChanged;

		/// <summary>
		/// Occurs when the view is zoomed.
		/// </summary>
        event EventHandler ZoomFactorChanged;

		/// <summary>
		/// Occurs when the unit of measure is changed.
		/// </summary>
        event EventHandler MeasureUnitChanged;

		/// <summary>
		/// Occurs when projections are added to one of the rulers.
		/// </summary>
		event EventHandler ProjectionsChanged;
    }
}
