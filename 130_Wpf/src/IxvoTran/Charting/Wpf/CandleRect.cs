namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// One candle of a candlestick series in data space: its position on the X axis and its prices.
	/// </summary>
	internal class CandleRect
	{
		public double Position;
		public double Low;
		public double High;
		public double Open;
		public double Close;
	}
}
