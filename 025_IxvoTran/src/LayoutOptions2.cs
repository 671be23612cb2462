/// <summary>
/// GridLayoutBuilder layout settings.
/// </summary>
internal class LayoutOptions2
{
	/// <summary>
	/// Gets or sets the layout graph orientation.
	/// </summary>
	public Orientation2 Orientation
	{
		get { return orientation; }
		set { orientation = value; }
	}

	/// <summary>
	/// Gets or sets the layout padding.
	/// </summary>
	public double Padding
	{
		get { return padding; }
		set { padding = value; }
	}

	/// <summary>
	/// Gets or sets the number of units in a millimeter.
	/// </summary>
	public double UnitsPerMillimeter
	{
		get { return unitsPerMillimeter; }
		set { unitsPerMillimeter = value; }
	}

	/// <summary>
	/// Constructs a LayoutOptions2 object.
	/// </summary>
	public LayoutOptions2()
	{
		orientation = Orientation2.Vertical;
		// Spacing between grid cells, in diagram units.
		padding = 55;
		// About 3.78 units per millimetre, the count of device-independent pixels at 96 per inch.
		unitsPerMillimeter = 3.78;
	}

	Orientation2 orientation;
	double padding;
	double unitsPerMillimeter;
}
