#if MAUI
using Microsoft.Maui.Graphics;
#else
using Xamarin.Forms;
using IImage = Xamarin.Forms.ImageSource;
#endif

namespace IxvoTran.Drawing
{
	/// <summary>
	/// A brush of the MAUI.Graphics flavour that tiles an image.
	/// </summary>
	public class TextureBrush : Brush
	{
		public TextureBrush(IImage image)
		{
			Image = image;
		}

		public TextureBrush(IImage image, WrapMode wrapMode)
		{
			Image = image;
			WrapMode = wrapMode;
		}

		public IImage Image { get; set; }

		/// <summary>
		/// How the image is repeated; kept with the brush and saved, while MauiGraphics fills with
		/// the image paint as the canvas tiles it.
		/// </summary>
		public WrapMode WrapMode { get; set; }

		public override Brush Clone()
		{
			return new TextureBrush(Image, WrapMode);
		}

		public override bool Equals(Brush other)
		{
			return other is TextureBrush texture && texture.Image == Image;
		}

		public override int GetHashCode()
		{
			return Image == null ? 0 : Image.GetHashCode();
		}

		public override Color ToColor()
		{
#if MAUI
			return Microsoft.Maui.Graphics.Colors.Transparent;
#else
			return Color.Transparent;
#endif
		}
	}
}
