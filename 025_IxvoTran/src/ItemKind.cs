/// <summary>
/// Values are ordinal; reordering them changes the integers stored or compared.
/// </summary>
internal enum ItemKind
{
	Standard,

	Alternate,

	Extended
}
