using System.Drawing;
namespace IxvoTran.Diagramming
{
	// 025's DiagramItemProperties (WPF) holds the item's text, font, pen and flags for undo; the
	// WinForms one holds the same kind of values for the GDI+ item. Written from its callers
	// (ChangeItemCmd, DiagramLinkProperties, DiagramNodeProperties, DiagramItem).
	/// <summary>
	/// A copy of the settings of a diagram item, kept so that a change can be undone.
	/// </summary>
	public class DiagramItemProperties
	{
		internal IxvoTran.Drawing.Brush Brush;
		internal IxvoTran.Drawing.Pen Pen;
		internal IxvoTran.Drawing.Brush TextBrush;
		internal IxvoTran.Drawing.Brush ShadowBrush;
		internal Font Font;
		internal Thickness TextPadding;
		internal float ShadowOffsetX;
		internal float ShadowOffsetY;
		internal string Text;
		internal object Tag;
		internal object Id;
		internal string ToolTip;
		internal string HyperLink;
		internal bool Locked;
		internal bool Visible;
		internal bool Printable;
		internal bool IgnoreLayout;
		internal float Weight;
		internal int ZIndex;
		internal int LayerIndex;
		internal DiagramItemStyle Style;

		/// <summary>
		/// Releases what the copy holds (images and the like) once the undo record is discarded.
		/// </summary>
		public virtual void FreeResources()
		{
		}
	}
}
