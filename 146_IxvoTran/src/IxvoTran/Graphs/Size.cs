namespace IxvoTran.Graphs
{
	/// <summary>
	///  Represents the width and height of a vertex.
	/// </summary>
	public struct Size
	{
		/// <summary>
		///  Specifies the width.
		/// </summary>
		public float Width;

		/// <summary>
		///  Specifies the height.
		/// </summary>
		public float Height;

		/// <summary>
		///  Constructs a Size from the provided width and height.
		/// </summary>
		public Size (float width, float height)
		{
			Width = width;
			Height = height;
		}

		public override string ToString ()
		{
			return Width + ", " + Height;
		}
	}
}
