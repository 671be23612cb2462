using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Globalization;

using BrushSerialization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Allows serialization and deserialization of stock prices.
	/// </summary>
	public class StockPriceConverter : JavaScriptConverter
	{
		/// <summary>
		/// Gets a list of the supported object types.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] {typeof(StockPrice)});
			}
		}

		/// <summary>
		/// Deserialize stock price.
		/// </summary>
		/// <param name="dictionary">A dictionary that contains the serialized data.</param>
		/// <param name="type">The type of the object to deserialize.</param>
		/// <param name="serializer">The JavaScript serializer.</param>
		/// <returns>Stock price.</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// The constructor order is open, close, low, high; swapping any two would silently
			// exchange prices.
			return new StockPrice(
				Convert.ToSingle(dictionary["open"], CultureInfo.InvariantCulture),
				Convert.ToSingle(dictionary["close"], CultureInfo.InvariantCulture),
				Convert.ToSingle(dictionary["low"], CultureInfo.InvariantCulture),
				Convert.ToSingle(dictionary["high"], CultureInfo.InvariantCulture))
			{
				Date = ConversionHelper.FromUnixMilliseconds(Convert.ToInt64(dictionary["date"], CultureInfo.InvariantCulture))
			};
		}

		/// <summary>
		/// Serialize a stock price.
		/// </summary>
		/// <param name="obj">The stock price to serialize.</param>
		/// <param name="serializer">The JavaScript serializer.</param>
		/// <returns>A dictionary containing the serialized data.</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			StockPrice price = (StockPrice)obj;
			result.Add("open", price.Open);
			result.Add("close", price.Close);
			result.Add("low", price.Low);
			result.Add("high", price.High);
			// The date must use the same millisecond conversion as Deserialize so a round trip
			// gives back the same instant.
			result.Add("date", ConversionHelper.ToUnixMilliseconds(price.Date));

			return result;
		}
	}
}
