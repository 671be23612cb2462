namespace A
{
	/// <summary>
	/// The access that BU marks a type with (TreeLayoutHelper's types are marked RU.O).
	/// </summary>
	internal enum RU
	{
		O
	}
}
