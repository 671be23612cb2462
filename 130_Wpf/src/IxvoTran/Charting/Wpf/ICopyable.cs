namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Marks a chart element that may be copied.
	/// </summary>
	public interface ICopyable
	{
	}
}
