namespace Drarotro.Look.Domain {
	[System.CodeDom.Compiler.GeneratedCode("LookT4", "1.1")]
	public class ProjectDocument {
		public string ActivityId { get; set; }
		public string ActivityName { get; set; }
		public int? ActivityObjectId { get; set; }
		public int? DocumentObjectId { get; set; }
		public string DocumentTitle { get; set; }
		public bool? IsWorkProduct { get; set; }
		public int? ObjectId { get; set; }
		public string ProjectId { get; set; }
		public int? ProjectObjectId { get; set; }
		public string WBSCode { get; set; }
		public string WBSName { get; set; }
		public int? WBSObjectId { get; set; }
		public static class ProjectDocumentMetadata {
			public const string CaptionId = "50618";
			public const string CaptionIdPlural = "50619";
			public const string IsWorkProduct = "50046";
			public const string ProjectObjectId = "10030";
		}
	}
}
