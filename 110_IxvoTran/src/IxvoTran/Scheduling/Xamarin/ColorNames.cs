#if XAMARIN
using System.Drawing;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// The Color members that the model's color parsing calls and that netstandard2.0's
	/// System.Drawing.Color lacks.
	/// </summary>
	internal static class ColorNames
	{
		extension(Color color)
		{
			/// <summary>
			/// Whether the color was made from a known color name: Color.FromName gives an
			/// unknown name a color of value zero.
			/// </summary>
			public bool IsKnownColor => color.IsNamedColor && color.ToArgb() != 0;
		}
	}
}
#endif
