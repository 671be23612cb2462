using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
#if XAMARIN
using Bitmap = Xamarin.Forms.ImageSource;
#elif MAUI
using Bitmap = Microsoft.Maui.Graphics.IImage;
#endif

namespace IxvoTran.Diagramming.Effects
{
	/// <summary>
	/// Makes a node look raised: the diagram's IEffectsProvider (EffectsProvider) makes a
	/// bitmap of light and dark edges from the node's outline, which is drawn over the node. The
	/// diagram applies it to every node when EnableEmbossEffects is set. Written from its callers
	/// (Diagram) and IEffectsProvider.GenerateEmboss.
	/// </summary>
	public sealed class EmbossEffect
	{
		/// <summary>
		/// Draws the emboss over a node; does nothing without a provider.
		/// </summary>
		internal void Apply(DiagramNode node, IGraphics graphics, GraphicsPath outline, IEffectsProvider provider)
		{
			if (provider == null || node.Parent == null || outline.PointCount == 0)
				return;
			Bitmap emboss = provider.GenerateEmboss(node.Parent, outline);
			if (emboss == null)
				return;
#if XAMARIN
			// An image source holds nothing to release.
#else
			using (emboss)
#endif
			{
				// The bitmap is at half resolution and padded by the kernel's reach of 2 pixels.
				RectangleF bounds = outline.GetBounds();
				float pixel = Constants.GetPixel(node.MeasureUnit);
				float pad = 2 * 2 * pixel;
				RectangleF dest = new RectangleF(bounds.X - pad, bounds.Y - pad,
					emboss.Width * 2 * pixel, emboss.Height * 2 * pixel);
				var state = graphics.Save();
				graphics.SetClip(outline, CombineMode.Intersect);
				graphics.DrawImage(emboss, dest);
				graphics.Restore(state);
			}
		}
	}
}
