/// <summary>
/// Names of the texts that ValueConverter reads through <see cref="Res"/>.
/// </summary>
internal enum ResID
{
	/// <summary>The text of a number that is not a number.</summary>
	Utilities_String_NaN,
	/// <summary>The text of an empty color.</summary>
	Utilities_String_Empty,
	/// <summary>The format of one byte of a hexadecimal string: two hex digits.</summary>
	Utilities_String_ByteFormat
}
