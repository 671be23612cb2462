using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
	/// <summary>
	/// Baseline constituents represents the source of the Baseline.
	/// </summary>
	[GeneratedCode("LookT4", "1.1")]
	public class BaselineType
	{
		public string Name { get; set; }
		public int? ObjectId { get; set; }
		public int? SequenceNumber { get; set; }

		/// <summary>
		/// Static class that represents runtime localised and user defined resources of Baseline constituents business object.
		/// </summary>
		public static class BaselineTypeMetadata
		{
			public const string CaptionId = "50532";
			public const string CaptionIdPlural = "50533";
			public const string Name = "50532";
			public const string SequenceNumber = "50654";
		}
	}
}
