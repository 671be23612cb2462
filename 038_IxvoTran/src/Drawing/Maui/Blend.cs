namespace IxvoTran.Drawing
{
	/// <summary>
	/// The falloff of a <see cref="LinearGradientBrush"/> of the MAUI.Graphics flavour: at each
	/// of <see cref="Positions"/> (0 to 1 along the gradient line) the matching entry of
	/// <see cref="Factors"/> gives how far the color has gone from the first linear color to the
	/// second (0 to 1).
	/// </summary>
	public class Blend
	{
		public Blend()
			: this(1)
		{
		}

		public Blend(int count)
		{
			Factors = new float[count];
			Positions = new float[count];
		}

		public float[] Factors { get; set; }

		public float[] Positions { get; set; }
	}
}
