namespace IxvoTran.Swf.Tools;

/// <summary>
///    A length already given in twips (1/20 pixel), written in a given count of bits.
/// </summary>
internal class Twip : BitValue
{
	public Twip(int twips, int bits)
		: base(twips, bits)
	{
	}
}
