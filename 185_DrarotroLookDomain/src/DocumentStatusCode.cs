using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
	/// <summary>
	/// Represents an DocumentStatusCode object.
	/// </summary>
	[GeneratedCode("LookT4", "1.1")]
	public class DocumentStatusCode
	{
		public string Name { get; set; }
		public int? ObjectId { get; set; }
		public int? SequenceNumber { get; set; }

		/// <summary>
		/// Static class that represents runtime localised and user defined resources of DocumentStatusCode business object.
		/// </summary>
		public static class DocumentStatusCodeMetadata
		{
			public const string CaptionId = "50538";
			public const string CaptionIdPlural = "50539";
			public const string Name = "20390";
			public const string SequenceNumber = "50857";
		}
	}
}
