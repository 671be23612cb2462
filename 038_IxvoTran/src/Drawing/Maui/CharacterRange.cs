namespace IxvoTran.Drawing
{
	/// <summary>
	/// A range of characters in a string: the index of its first character and its length.
	/// </summary>
	public struct CharacterRange
	{
		public CharacterRange(int first, int length)
		{
			First = first;
			Length = length;
		}

		public int First { get; set; }

		public int Length { get; set; }
	}
}
