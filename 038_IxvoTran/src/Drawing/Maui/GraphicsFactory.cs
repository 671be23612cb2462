// Written for the MAUI flavour from its callers (045's Visio writer: RenderGraphics, ExportShape,
// GraphicsExtensions): the Xamarin.Forms GraphicsFactory (038 Drawing/GraphicsFactory.cs) asks the
// platform's IGraphicsFactory for its objects; in this flavour the paths and matrices are MAUI's.
namespace IxvoTran.Drawing
{
	/// <summary>
	/// Creates the path and matrix objects of the MAUI.Graphics flavour.
	/// </summary>
	public static class GraphicsFactory
	{
		/// <summary>
		/// Creates an empty path with <see cref="FillMode.Alternate"/> fill mode.
		/// </summary>
		public static IGraphicsPath CreatePath()
		{
			return new MauiGraphicsPath();
		}

		/// <summary>
		/// Creates an identity matrix.
		/// </summary>
		public static IMatrix CreateMatrix()
		{
			return new MauiMatrix();
		}
	}
}
