using System;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Represents an interface for class which can be zoomed and scrolled
	/// by AutoScrollRuler component.
	/// </summary>
	public interface IZoomTarget
	{
		/// <summary>
		/// ZoomLevelChanged tracks zoom alone; ViewChanged covers any view change, including
		/// scrolling.
		/// </summary>
		event System.EventHandler ZoomLevelChanged;
		event System.EventHandler ViewChanged;

		void SetZoomLevel(float zoom);
		float GetZoomLevel();

		void SetScrollX(float scrollX);
		float GetScrollX();

		void SetScrollY(float scrollY);
		float GetScrollY();

		void ScrollTo(float x, float y);
		/// <summary>
		/// IsDrawing is settable so the ruler can flag drawing state on the target.
		/// </summary>
		bool IsDrawing
		{
			get;
			set;
		}
	}
}
