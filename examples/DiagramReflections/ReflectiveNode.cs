using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.WinForms.Samples.CS.Reflections
{
	/// <summary>
	/// A shape node that draws a fading reflection of itself below its bounds.
	/// </summary>
	/// <remarks>Written from its callers (the sample's CustomBehavior creates it with no
	/// arguments) and the sample's name; not part of 187's fragment.</remarks>
	public class ReflectiveNode : ShapeNode
	{
		public ReflectiveNode()
		{
		}

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			base.Draw(graphics, options);

			// The reflection: the node mirrored at its bottom edge, covered by a gradient that
			// fades from half transparent to the background.
			RectangleF bounds = Bounds;
			object state = graphics.Save();
			graphics.TranslateTransform(0, 2 * bounds.Bottom);
			graphics.ScaleTransform(1, -1);
			base.Draw(graphics, options);
			graphics.Restore((GraphicsState)state);

			RectangleF reflection = new RectangleF(bounds.X, bounds.Bottom, bounds.Width, bounds.Height);
			using (System.Drawing.Brush fade = new System.Drawing.Drawing2D.LinearGradientBrush(reflection,
				Color.FromArgb(128, Color.White), Color.White, LinearGradientMode.Vertical))
				graphics.FillRectangle(fade, reflection);
		}
	}
}
