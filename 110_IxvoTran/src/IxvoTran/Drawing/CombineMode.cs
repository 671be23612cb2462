namespace IxvoTran.Drawing
{
	/// <summary>
	/// Describes how to use a region to modify the clipping region of a graphics context.
	/// </summary>
	public enum CombineMode
	{
		/// <summary>
		/// Replace uses only the new region; the others combine it with the current clip.
		/// </summary>
		Replace = 0,
		Intersect = 1,
		Union = 2,
		Xor = 3,
		Exclude = 4,
		Complement = 5
	}
}
