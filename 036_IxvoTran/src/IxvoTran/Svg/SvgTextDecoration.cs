namespace IxvoTran.Svg
{
	/// <summary>
	/// Represents a set of post-processing text appearance settings.
	/// </summary>
	/// <remarks>
	/// <para>This element holds the settings for post-processing formatting of a text.</para>
	/// <para>This formatting is applied in addition to the formatting, applied with svg elements SvgStyle, SvgText, or shape and brush resources.</para>
	/// </remarks>
	public class SvgTextDecoration : SvgElement
	{
		/// <summary>
		/// Initializes a new instance of the SvgTextDecoration class.
		/// </summary>
		public SvgTextDecoration() { }
		/// <summary>
		/// Initializes a new instance of the SvgTextDecoration class.
		/// </summary>
		/// <param name="parent">Parent svg.</param>
		public SvgTextDecoration(Svg parent) : base(parent) { }
	}
}
