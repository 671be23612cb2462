using System;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents an object that can be zoomed.
	/// </summary>
	public interface IZoomTarget
	{
		/// <summary>
		/// Occurs when the zoom level changes.
		/// </summary>
		event EventHandler ZoomLevelChanged;

		/// <summary>
		/// Sets the new zoom level.
		/// </summary>
		void SetZoomLevel(double zoom);

		/// <summary>
		/// Retrieves the current zoom level.
		/// </summary>
		double GetZoomLevel();

		/// <summary>
		/// Sets the horizontal scroll value
		/// in world coordinates.
		/// </summary>
		void SetScrollX(double scrollX);

		/// <summary>
		/// Gets the scroll position in world
		/// coordinates.
		/// </summary>
		double GetScrollX();


		/// <summary>
		/// Sets the vertical scroll value in world
		/// coordinates.
		/// </summary>
		void SetScrollY(double scrollY);

		/// <summary>
		/// Gets the scroll position in world
		/// coordinates.
		/// </summary>
		double GetScrollY();
	}
}
