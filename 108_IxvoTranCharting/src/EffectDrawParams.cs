using IxvoTran.Drawing;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Mutable bag of drawing state handed to effects; fields are public and nothing here validates
	/// or keeps them consistent.
	/// </summary>
	internal sealed class EffectDrawParams
	{
        /// <summary>
		/// Initializes a new instance of the IxvoTran.Charting.EffectDrawParams class.
		/// </summary>
        public EffectDrawParams()
        {
            // Effects are on by default, so a caller must clear this explicitly to draw without
            // them.
            this.EnableEffects = true;
            this.IsEllipse = false;
            // One unit per pixel is the identity scale; callers drawing in other page units must
            // set it.
            this.UnitsPerPixel = 1;
            // Zero until the caller copies the element's pen width; it is not read from Pen.
            this.PenWidth = 0;
        }

		/// <summary>
		/// Value indicating whether effects are enabled.
		/// </summary>
		public bool EnableEffects;

		/// <summary>
		/// Destination Graphics instance.
		/// </summary>
		public IGraphics Graphics;

		/// <summary>
		/// Carries no documentation of its own; its meaning depends on how effects read it.
		/// </summary>
		public bool Shadow;

		/// <summary>
		/// Bounding rectangle of the target element's visual.
		/// </summary>
		public RectangleF RotatedBounds;

		/// <summary>
		/// Original bounding rectangle of the visual that did not include Pen and effects modifications.
		/// </summary>
		public RectangleF OriginalBounds;

		/// <summary>
		/// Target element's Pen.
		/// </summary>
		public IxvoTran.Drawing.Pen Pen;

		/// <summary>
		/// Target element's Pen's width.
		/// </summary>
		public float PenWidth;

		/// <summary>
		/// Target element's Brush converted to a GDI+ Brush.
		/// </summary>
		public System.Drawing.Brush SystemBrush;

		/// <summary>
		/// Target element's Pen converted to a GDI+ Pen.
		/// </summary>
		public System.Drawing.Pen SystemPen;

		/// <summary>
		/// Value indicating whether the element's path is an ellipse.
		/// </summary>
		public bool IsEllipse;

		/// <summary>
		/// Target element's path.
		/// </summary>
		public GraphicsPath Path;

		/// <summary>
		/// Units per pixel.
		/// </summary>
		public float UnitsPerPixel;

		/// <summary>
		/// Gets the element's path.
		/// </summary>
		/// <returns>Element's path.</returns>
		public GraphicsPath GetPath()
		{
            // Returns the stored reference as is, so it is null until Path has been assigned.
            return this.Path;
		}
	}
}
