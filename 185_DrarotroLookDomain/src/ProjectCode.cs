namespace Drarotro.Look.Domain {
	[System.CodeDom.Compiler.GeneratedCode("LookT4", "1.1")]
	public class ProjectCode {
		public string CodeTypeName { get; set; }
		public int? CodeTypeObjectId { get; set; }
		public string CodeValue { get; set; }
		public string Description { get; set; }
		public int? ObjectId { get; set; }
		public int? ParentObjectId { get; set; }
		public int? SequenceNumber { get; set; }
		public double? Weight { get; set; }
		public static class ProjectCodeMetadata {
			public const string CaptionId = "51892";
			public const string CaptionIdPlural = "51893";
			public const string CodeTypeObjectId = "1878";
			public const string CodeValue = "1878";
			public const string Description = "51667";
			public const string ParentObjectId = "51978";
			public const string SequenceNumber = "1317";
			public const string Weight = "1169";
		}
	}
}
