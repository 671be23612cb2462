/*
 * Holds one diagram item's display settings as plain internal fields, alongside its position
 * state, with an overridable hook for releasing resources.
 */
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Stores a diagram item state.
	/// </summary>
	public class DiagramItemProperties
	{
		internal DiagramItemState ItemState;

		/// <summary>
		/// Starts as an empty string, so Text is never null unless set to null.
		/// </summary>
		internal string Text = "";

		internal Font TextFont;

		internal bool Selected;

		internal bool Visible;

		internal bool Locked;

		internal Pen OutlinePen;

		internal bool Resizable;

		internal double Rotation;

		internal double Opacity;

		internal object[] Tags;

		/// <summary>
		/// Does nothing here; being virtual, subclasses can override it to release what they hold.
		/// </summary>
		public virtual void FreeResources()
		{
		}
	}
}
