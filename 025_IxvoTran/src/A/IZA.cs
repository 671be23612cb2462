namespace A
{
	/// <summary>
	/// The growth direction that TreeLayoutHelper's HZA and TZA read, under the names they use:
	/// the values of IxvoTran.Layout.TreeLayoutDirections (O down, U up, J right, I left), so
	/// BorderTreeLayout casts one to the other.
	/// </summary>
	internal enum IZA
	{
		O = 1,
		U = 2,
		J = 4,
		I = 8
	}
}
