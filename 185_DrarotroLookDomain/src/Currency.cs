using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
	/// <summary>
	/// Represents a Currency object.
	/// </summary>
	[GeneratedCode("LookT4", "1.1")]
	public class Currency
	{
		public int? DecimalPlaces { get; set; }
		public string DecimalSymbol { get; set; }
		public string DigitGroupingSymbol { get; set; }
		public double? ExchangeRate { get; set; }
		public string Id { get; set; }
		public string Name { get; set; }
		public string NegativeSymbol { get; set; }
		public int? ObjectId { get; set; }
		public string PositiveSymbol { get; set; }
		public string Symbol { get; set; }

		/// <summary>
		/// Static class that represents runtime localised and user defined resources of Currency business object.
		/// </summary>
		public static class CurrencyMetadata
		{
			public const string CaptionId = "51878";
			public const string CaptionIdPlural = "51879";
			public const string DecimalPlaces = "51953";
			public const string DecimalSymbol = "51951";
			public const string DigitGroupingSymbol = "51952";
			public const string ExchangeRate = "55002";
			public const string Id = "55000";
			public const string Name = "51949";
			public const string NegativeSymbol = "51955";
			public const string PositiveSymbol = "51954";
			public const string Symbol = "51950";
		}
	}
}
