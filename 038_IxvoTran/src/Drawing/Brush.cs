using System;
using System.Drawing;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Base class of the brushes used by the components. A brush describes a fill and creates
	/// the System.Drawing brush that paints it.
	/// </summary>
	[Serializable]
	public abstract class Brush : GraphicObject
	{
		/// <summary>
		/// Creates a GDI+ brush that fills the specified rectangle. The caller disposes it.
		/// </summary>
		public abstract System.Drawing.Brush CreateGdiBrush(RectangleF rc);

		/// <summary>
		/// Creates a GDI+ brush that fills the specified rectangle, with its pattern moved by dx
		/// and dy. Brushes without a pattern ignore the offset.
		/// </summary>
		public virtual System.Drawing.Brush CreateGdiBrush(RectangleF rc, float dx, float dy)
		{
			return CreateGdiBrush(rc);
		}
	}
}
