namespace IxvoTran.Layout
{
	/// <summary>
	/// Specifies spring layout methods.
	/// </summary>
	public enum SpringLayoutMethod
	{
		/// <summary>
		/// Classic is 0, so default(SpringLayoutMethod) equals Classic.
		/// </summary>
		Classic = 0,
		FruchtermanReingold = 1
	}
}
