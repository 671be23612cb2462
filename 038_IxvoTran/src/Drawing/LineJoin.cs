namespace IxvoTran.Drawing
{
	/// <summary>
	/// Specifies the join style for the ends of two overlapping lines. This is used when using
	/// a <see cref="Pen"/> object to draw the outline of a shape.
	/// </summary>
	public enum LineJoin
	{	
		/// <summary>Joins two line segments together by extending their outside edges until they meet.</summary>
		Miter,
		/// <summary>Joins two line segments by filling the gap with an additional triangle.</summary>
		Bevel,
		/// <summary>Joins two line segments by filling the gap with an additional arc whos radius is half the line width.</summary>
		Round,
	}
}
