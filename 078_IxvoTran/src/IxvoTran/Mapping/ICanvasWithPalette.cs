namespace IxvoTran.Mapping
{
	/// <summary>
	/// A canvas whose colors come from a palette of a platform color type.
	/// </summary>
	public interface ICanvasWithPalette<TColor> : ICanvas
	{
		IPalette<TColor> Palette { get; set; }
	}
}
