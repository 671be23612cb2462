using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
	/// <summary>
	/// Represents an CostAccount object.
	/// </summary>
	[GeneratedCode("LookT4", "1.1")]
	public class CostAccount
	{
		public string Description { get; set; }
		public string Id { get; set; }
		public string Name { get; set; }
		public int? ObjectId { get; set; }
		public int? ParentObjectId { get; set; }
		public int? SequenceNumber { get; set; }

		/// <summary>
		/// Static class that represents runtime localised and user defined resources of CostAccount business object.
		/// </summary>
		public static class CostAccountMetadata
		{
			public const string CaptionId = "1238";
			public const string CaptionIdPlural = "30453";
			public const string Description = "50503";
			public const string Id = "50221";
			public const string Name = "50220";
			public const string SequenceNumber = "50809";
		}
	}
}
