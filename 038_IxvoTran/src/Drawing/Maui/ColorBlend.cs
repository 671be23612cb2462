#if MAUI
using Microsoft.Maui.Graphics;
#else
using Xamarin.Forms;
#endif

namespace IxvoTran.Drawing
{
	/// <summary>
	/// The colors of a multicolor gradient of the MAUI.Graphics flavour, each placed at the
	/// matching entry of <see cref="Positions"/> (0 to 1).
	/// </summary>
	public class ColorBlend
	{
		public ColorBlend()
			: this(1)
		{
		}

		public ColorBlend(int count)
		{
			Colors = new Color[count];
			Positions = new float[count];
		}

		public Color[] Colors { get; set; }

		public float[] Positions { get; set; }
	}
}
