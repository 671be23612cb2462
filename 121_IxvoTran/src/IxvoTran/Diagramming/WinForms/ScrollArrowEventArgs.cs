using System;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Specifies kind of scroll arrow to display on AutoScrollRuler.
	/// </summary>
	public enum ScrollDirection
	{
		Left,
		Top,
		Right,
		Bottom
	}

	/// <summary>
	/// Provides data for arrow events of AutoScrollRuler.
	/// </summary>
	public class ScrollArrowEventArgs : EventArgs
	{
		/// <summary>
		/// Direction stays writable after construction, so a handler can change which arrow later
		/// handlers see.
		/// </summary>
		ScrollDirection direction;

		public ScrollArrowEventArgs(ScrollDirection d)
		{
			direction = d;
		}
		public ScrollDirection Direction
		{
			get
			{
				return direction;
			}
			set
			{
				direction = value;
			}
		}
	}
}
