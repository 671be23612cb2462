using System.Collections.Generic;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The candles of a candlestick series in data space.
	/// </summary>
	internal class CandlestickElementCollection : List<CandleRect>
	{
	}
}
