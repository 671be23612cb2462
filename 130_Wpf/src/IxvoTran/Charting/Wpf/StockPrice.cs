using System;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The prices of one trading period, shown as a candle of a <see cref="CandlestickSeries"/>.
	/// </summary>
	public class StockPrice
	{
		public DateTime Date { get; set; }
		public double Open { get; set; }
		public double Close { get; set; }
		public double Low { get; set; }
		public double High { get; set; }
	}
}
