using IxvoTran.Drawing;
using Microsoft.Graphics.Canvas;
using Xamarin.Forms;

namespace IxvoTran.Common.Universal
{
	/// <summary>
	/// Constructs renderers, paths and matrices implemented with Win2D.
	/// </summary>
	public sealed class UniversalGraphicsFactory : IGraphicsFactory
	{
		/// <summary>
		/// Gets or sets the canvas the renderers draw with; a renderer points it at its control
		/// before painting. Until then the shared device is used.
		/// </summary>
		public ICanvasResourceCreator Canvas { get; set; }

		public bool IsContextReady
		{
			get { return Canvas != null; }
		}

		private ICanvasResourceCreator ResourceCreator
		{
			get { return Canvas ?? CanvasDevice.GetSharedDevice(); }
		}

		public IGraphics CreateGraphics()
		{
			return new UniversalGraphics(ResourceCreator);
		}

		/// <summary>
		/// Creates a renderer that draws onto an image of the given size, at 96 dpi.
		/// </summary>
		public IGraphics CreateImageGraphics(Rectangle bounds)
		{
			return new UniversalGraphics(ResourceCreator, (float)bounds.Width, (float)bounds.Height, 96);
		}

		public IGraphicsPath CreatePath()
		{
			return new UniversalGraphicsPath(ResourceCreator);
		}

		public IGraphicsPath CreatePath(FillMode fillMode)
		{
			return new UniversalGraphicsPath(ResourceCreator, fillMode);
		}

		public IGraphicsPath CreatePath(Rectangle rect)
		{
			var path = new UniversalGraphicsPath(ResourceCreator);
			path.AddRectangle(rect);
			return path;
		}

		public IMatrix CreateMatrix()
		{
			return new UniversalMatrix();
		}
	}
}
