/// <summary>
/// A loaded dictionary row: lookup Key, Lid, Rid, ranking Cost and candidate Value.
/// </summary>
class LexiconEntry
{
	public string Key { get; set; }
	public int Lid { get; set; }
	public int Rid { get; set; }
	public int Cost { get; set; }
	public string Value { get; set; }
}
