// Stand-in for Win2D's brushes (Microsoft.Graphics.Canvas.Brushes): plain holders of the colour
// or gradient a session draws with.
using System;
using System.Numerics;
using Windows.UI;

namespace Microsoft.Graphics.Canvas.Brushes
{
	public enum CanvasEdgeBehavior { Clamp, Wrap, Mirror }

	public struct CanvasGradientStop
	{
		public float Position;
		public Color Color;
	}

	public interface ICanvasBrush : IDisposable
	{
		float Opacity { get; set; }
	}

	public abstract class CanvasBrush : ICanvasBrush
	{
		public float Opacity { get; set; } = 1;
		public Matrix3x2 Transform { get; set; } = Matrix3x2.Identity;
		public void Dispose() { }
	}

	public class CanvasSolidColorBrush : CanvasBrush
	{
		public CanvasSolidColorBrush(ICanvasResourceCreator resourceCreator, Color color) { Color = color; }
		public Color Color { get; set; }
	}

	public class CanvasLinearGradientBrush : CanvasBrush
	{
		public CanvasLinearGradientBrush(ICanvasResourceCreator resourceCreator, CanvasGradientStop[] gradientStops, CanvasEdgeBehavior edgeBehavior, CanvasAlphaMode alphaMode)
		{
			Stops = gradientStops;
			EdgeBehavior = edgeBehavior;
		}

		public CanvasGradientStop[] Stops { get; }
		public CanvasEdgeBehavior EdgeBehavior { get; }
		public Vector2 StartPoint { get; set; }
		public Vector2 EndPoint { get; set; }
	}

	public class CanvasRadialGradientBrush : CanvasBrush
	{
		public CanvasRadialGradientBrush(ICanvasResourceCreator resourceCreator, CanvasGradientStop[] gradientStops, CanvasEdgeBehavior edgeBehavior, CanvasAlphaMode alphaMode)
		{
			Stops = gradientStops;
			EdgeBehavior = edgeBehavior;
		}

		public CanvasGradientStop[] Stops { get; }
		public CanvasEdgeBehavior EdgeBehavior { get; }
		public Vector2 Center { get; set; }
		public Vector2 OriginOffset { get; set; }
		public float RadiusX { get; set; }
		public float RadiusY { get; set; }
	}
}
