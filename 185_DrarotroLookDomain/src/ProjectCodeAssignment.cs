namespace Drarotro.Look.Domain {
	[System.CodeDom.Compiler.GeneratedCode("LookT4", "1.1")]
	public class ProjectCodeAssignment {
		public string ProjectCodeDescription { get; set; }
		public int? ProjectCodeObjectId { get; set; }
		public string ProjectCodeTypeName { get; set; }
		public int? ProjectCodeTypeObjectId { get; set; }
		public string ProjectCodeValue { get; set; }
		public string ProjectId { get; set; }
		public string ProjectName { get; set; }
		public int? ProjectObjectId { get; set; }
		public static class ProjectCodeAssignmentMetadata {
			public const string CaptionId = "51902";
			public const string CaptionIdPlural = "51903";
			public const string ProjectCodeObjectId = "50834";
			public const string ProjectObjectId = "10030";
		}
	}
}
