namespace Microsoft.Collections.Generic
{
	/// <summary>
	/// The values start at 1, so the default value 0 is none of these kinds.
	/// </summary>
	enum TreeRotation
	{
		LeftRotation = 1,
		RightRotation = 2,
		RightLeftRotation = 3,
		LeftRightRotation = 4,
	}

	delegate bool TreeWalkAction<T>(TreeSet<T>.Node node);
}
