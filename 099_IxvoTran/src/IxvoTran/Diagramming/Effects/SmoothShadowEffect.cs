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
	/// Draws a node's shadow blurred, with the bitmap the diagram's IEffectsProvider
	/// (EffectsProvider) makes from the node's outline; without a provider the node draws its
	/// plain shadow. The diagram applies it to every node when EnableShadowEffects is set.
	/// Written from its callers (Diagram) and IEffectsProvider.GenerateShadow.
	/// </summary>
	public sealed class SmoothShadowEffect
	{
		private int blurRadius = 3;

		/// <summary>
		/// Gets or sets the radius of the blur, in pixels of the shadow bitmap.
		/// </summary>
		public int BlurRadius
		{
			get { return blurRadius; }
			set { blurRadius = System.Math.Max(0, value); }
		}

		/// <summary>
		/// Draws the shadow of a node; returns false when no provider made one, so that the node
		/// draws its plain shadow.
		/// </summary>
		internal bool Apply(DiagramNode node, IGraphics graphics, GraphicsPath outline, IEffectsProvider provider)
		{
			if (provider == null || node.Parent == null || outline.PointCount == 0)
				return false;
			Bitmap shadow = provider.GenerateShadow(node.Parent, outline, blurRadius, node.EffectiveShadowBrush);
			if (shadow == null)
				return false;
#if XAMARIN
			// An image source holds nothing to release.
#else
			using (shadow)
#endif
			{
				// The bitmap is at half resolution and padded by two blur radii on every side.
				RectangleF bounds = outline.GetBounds();
				float pixel = Constants.GetPixel(node.MeasureUnit);
				float pad = 2 * blurRadius * 2 * pixel;
				RectangleF dest = new RectangleF(bounds.X - pad + node.ShadowOffsetX, bounds.Y - pad + node.ShadowOffsetY,
					shadow.Width * 2 * pixel, shadow.Height * 2 * pixel);
				graphics.DrawImage(shadow, dest);
			}
			return true;
		}
	}
}
