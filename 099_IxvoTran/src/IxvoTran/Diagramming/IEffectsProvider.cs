using System.Drawing;
using System.Drawing.Drawing2D;
#if XAMARIN
using Bitmap = Xamarin.Forms.ImageSource;
#elif MAUI
using Bitmap = Microsoft.Maui.Graphics.IImage;
#endif

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Renders the bitmap effects a diagram draws under or over its items (see EffectsProvider).
	/// </summary>
	public interface IEffectsProvider
	{
		/// <summary>
		/// Returns a blurred shadow image of the specified outline, or null for an empty outline.
		/// </summary>
		Bitmap GenerateShadow(Diagram diagram, GraphicsPath path, int blurRadius, IxvoTran.Drawing.Brush brush);

		/// <summary>
		/// Returns an embossed image of the specified outline, or null for an empty outline.
		/// </summary>
		Bitmap GenerateEmboss(Diagram diagram, GraphicsPath path);
	}
}
