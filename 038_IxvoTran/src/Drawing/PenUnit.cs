namespace IxvoTran.Drawing
{
	/// <summary>
	/// Specifies the unit of measure for the given stroke width.
	/// </summary>
	/// <remarks>
	/// The function of PenUnit has been extended in such a way that not only can you change the pen
	/// width inside a scaling graphic transformation, but you can change the coordinate space you use
	/// when specifying the stroke width. PenUnit.Pixel forces pen widths always to be
	/// device-dependent. In contrast, PenUnit.Dip results in device-independent pen widths.
	/// Another consequence of setting the PenUnit to PenUnit.Pixel is that when the graphics
	/// object is printing, the pen is always set to a pen width of one pixel independently of whether the
	/// graphics has a scaling transformation applied or not.
	/// </remarks>
	public enum PenUnit
	{
		/// <summary>Always specifies the pen width in pixels.</summary>
		Pixel,
		
		/// <summary>Scales the pen width with the current transformation applied, depending on the dip-pixel ratio.</summary>
		Dip,
	}
}
