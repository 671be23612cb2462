using System;

namespace IxvoTran.Pdf
{
	/// <summary>
	/// The kind of fill a brush gives a path. A path gradient is Gradient | RadialGradient, so
	/// both the gradient and the radial tests see it.
	/// </summary>
	[Flags]
	internal enum BrushTypeEnum
	{
		None = 0,
		Solid = 1,
		Gradient = 2,
		RadialGradient = 4,
		Pattern = 8,
		Texture = 16
	}
}
