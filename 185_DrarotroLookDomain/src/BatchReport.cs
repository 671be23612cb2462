using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
	/// <summary>
	/// Represents Batch Report object already created.
	/// </summary>
	[GeneratedCode("LookT4", "1.1")]
	public class BatchReport
	{
		public string Name { get; set; }
		public int? ObjectId { get; set; }
		public int? ProjectObjectId { get; set; }

		/// <summary>
		/// Static class that represents runtime localised and user defined resources of Batch Report business object.
		/// </summary>
		public static class BatchReportMetadata
		{
			public const string CaptionId = "50600";
			public const string CaptionIdPlural = "4232";
			public const string Name = "50600";
			public const string ProjectObjectId = "10030";
		}
	}
}
