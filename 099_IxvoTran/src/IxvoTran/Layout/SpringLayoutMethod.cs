namespace IxvoTran.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Layout/SpringLayoutMethod.cs (other platform's copy).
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
