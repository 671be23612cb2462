// Stand-in for SkiaSharp.Views.Blazor (not served here): the arguments of SKCanvasView's paint
// event, the surface to draw on and its image info.
using System;

namespace SkiaSharp.Views.Blazor
{
	public class SKPaintSurfaceEventArgs : EventArgs
	{
		public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
		{
			Surface = surface;
			Info = info;
		}

		public SKSurface Surface { get; }

		public SKImageInfo Info { get; }
	}
}
