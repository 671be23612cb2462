using System.Drawing;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Extends the standard item appearance with a highlight effect.
	/// </summary>
	public abstract class ItemEffect : System.ComponentModel.INotifyPropertyChanged
	{

		/// <summary>
		/// Initializes a new instance of the ItemEffect class.
		/// </summary>
		protected ItemEffect()
		{
		}

		internal virtual void Prepare(Item item)
		{
		}

		internal virtual void Render(Item item, RenderInfo info, ItemDrawStage stage)
		{
		}

		internal void NotifyChanged(string property)
		{
			NotifyChanged(property, false);
		}

		/// <summary>
		/// Set requiresPrepare when the change invalidates what Prepare computed, so listeners know
		/// to run it again before rendering.
		/// </summary>
		internal void NotifyChanged(string property, bool requiresPrepare)
		{
			// With no subscribers the change is silently ignored.
			if (PropertyChanged != null)
				PropertyChanged(this, new PrepareAwareChangedEventArgs(property, requiresPrepare));
		}

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Occurs when a property of the item effect changes.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		#endregion
	}
}

/// <summary>
/// Represents the state of the visuals of an item.
/// </summary>
internal sealed class RenderInfo
{
	public bool enabled;
	public bool selected;
	public IxvoTran.Drawing.IGraphics graphics;
	public Rectangle outerBounds;
	public Rectangle innerBounds;
	public Color fillColor;
	public float margin;
	public System.Drawing.Brush fillBrushValue;
	public System.Drawing.Pen borderPen;
	public bool flipped;
	public System.Drawing.Drawing2D.GraphicsPath cachedPath;
	public float borderWidth;

	public RenderInfo()
	{
		enabled = true;
		flipped = false;
		borderWidth = 1;
		margin = 0;
	}

	public System.Drawing.Drawing2D.GraphicsPath GetPath()
	{
		// The path is built once and reused; clear cachedPath whenever innerBounds changes or a
		// stale outline is drawn.
		if (cachedPath == null)
		{
			Rectangle path = innerBounds;

			// Shrinks by one pixel so the outline of the rectangle stays inside innerBounds, e.g.
			// a 100x40 area gives a 99x39 path.
			path.Width -= 1;
			path.Height -= 1;
			cachedPath = new System.Drawing.Drawing2D.GraphicsPath();
			cachedPath.AddRectangle(path);
		}

		return cachedPath;
	}
}
