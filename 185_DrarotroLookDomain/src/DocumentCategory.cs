using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
	/// <summary>
	/// Represents an DocumentCategory object.
	/// </summary>
	[GeneratedCode("LookT4", "1.1")]
	public class DocumentCategory
	{
		public string Name { get; set; }
		public int? ObjectId { get; set; }
		public int? SequenceNumber { get; set; }

		/// <summary>
		/// Static class that represents runtime localised and user defined resources of DocumentCategory business object.
		/// </summary>
		public static class DocumentCategoryMetadata
		{
			public const string CaptionId = "51606";
			public const string CaptionIdPlural = "51937";
			public const string Name = "52254";
			public const string SequenceNumber = "52272";
		}
	}
}
