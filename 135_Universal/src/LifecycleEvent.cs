internal delegate void AddToCollectionDelegate(object sender, object arg);
internal delegate void AddMapDelegate(object page, object sender, object arg);
internal delegate object ParseStringDelegate(string t);

/// <summary>
/// Two plain ints; a default instance holds zero in both.
/// </summary>
internal struct IntPair
{
	public int FirstValue;
	public int SecondValue;
}
