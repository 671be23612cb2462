namespace IxvoTran.Drawing
{
	/// <summary>
	/// Specifies the dash style of a <see cref="IxvoTran.Drawing.Pen"/>.
	/// </summary>
	/// <remarks>
	/// <para>Use <see cref="Custom"/> to specify a user-defined dash style that is represented by
	/// an array of custom dashes. The <see cref="Pen.DashPattern"/> contains an array of length values
	/// where dashes are on or off according to whether the index is even or odd. Each entry in the
	/// <see cref="Pen.DashPattern"/> array must be greater than zero.</para>
	/// </remarks>
	public enum DashStyle
	{
		/// <summary>A solid line.</summary>
		Solid,
		/// <summary>A dashed line.</summary>
		Dash,
		/// <summary>A dotted line.</summary>
		Dot,
		/// <summary>A line that alternates between dashes and dots.</summary>
		DashDot,
		/// <summary>A line that alternates between a dash followed by two dots.</summary>
		DashDotDot,

		/// <summary>Dash pattern is specified by the <see cref="Pen.DashPattern"/> array.</summary>
		Custom,
	}
}
