/// <summary>
/// Values are ordinal; reordering them changes the integers stored or compared.
/// </summary>
internal enum ItemKind
{
	Standard,

	Alternate,

	Extended,

	// The kinds below are the ones the Marker annotations of the layout engine name.
	Default,

	None,

	Layout,

	Cartesian,

	Spherical
}
