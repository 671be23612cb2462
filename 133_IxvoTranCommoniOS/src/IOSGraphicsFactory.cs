/*
 * Supplies the iOS implementations behind the shared drawing interfaces: paths, matrices and
 * graphics wrappers over Core Graphics contexts. The static constructor runs once. It builds a
 * screen-sized context, flips it so y grows downward, and saves that flipped state. CreateGraphics
 * restores and re-saves that state, so each caller starts from the flipped baseline.
 */
using Xamarin.Forms;
using IxvoTran.Drawing;
using UIKit;
using CoreGraphics;

namespace IxvoTran.Common.iOS
{
	internal sealed class IOSGraphicsFactory : IGraphicsFactory
	{
		static IOSGraphicsFactory()
		{
			CGRect screenSize = UIScreen.MainScreen.Bounds;
			UIGraphics.BeginImageContext(screenSize.Size);
			
			context = UIGraphics.GetCurrentContext();
			context.ScaleCTM(1, -1);
			context.TranslateCTM(0, -screenSize.Height);
			context.SaveState();
			UIGraphics.EndImageContext();
		}
		
		public IGraphics CreateImageGraphics(Rectangle bounds)
		{
			// Opens a new image context sized to the bounds and wraps it. Nothing here ends that
			// context.
			UIGraphics.BeginImageContext(new CGSize(bounds.Width, bounds.Height));
			return new IOSGraphics(UIGraphics.GetCurrentContext());
		}
		
		public IGraphics CreateGraphics()
		{
			context.RestoreState();
			context.SaveState();
				
			return new IOSGraphics(context);
		}
		
		public IGraphicsPath CreatePath()
		{
			return new IOSGraphicsPath();
		}
		
		public IGraphicsPath CreatePath(FillMode fillMode)
		{
			return new IOSGraphicsPath();
		}
		
		public IGraphicsPath CreatePath(Rectangle rect)
		{
			IOSGraphicsPath path = new IOSGraphicsPath();
			path.AddRectangle(rect);
			return path;
		}
		
		public IMatrix CreateMatrix()
		{
			return new IOSMatrix();
		}
		
		public bool IsContextReady
		{
			get { return context != null; }
		}
		
		private static CGContext context;
	}
}
