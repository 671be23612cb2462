namespace A
{
	/// <summary>
	/// The child balancing mode that TreeLayoutHelper's HZA holds: the values of
	/// IxvoTran.Layout.TreeLayoutBalance, cast both ways; O is Original, the one it names.
	/// </summary>
	internal enum SZA
	{
		O = 0
	}
}
