namespace IxvoTran.Swf.Tools;

/// <summary>
///    A number written in a given count of bits, low byte first (two's complement when negative).
/// </summary>
internal class BitValue
{
	private readonly long value;
	private readonly int bits;

	public BitValue(long value, int bits)
	{
		this.value = value;
		this.bits = bits;
	}

	/// <summary>
	///    Gets the number.
	/// </summary>
	public long Value { get { return value; } }

	/// <summary>
	///    Gets the count of bits the number takes in the file.
	/// </summary>
	public int Bits { get { return bits; } }
}
