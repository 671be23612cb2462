namespace Drarotro.Look.Domain {
	[System.CodeDom.Compiler.GeneratedCode("LookT4", "1.1")]
	public class ProjectCodeType {
		public bool? IsSecureCode { get; set; }
		public int? Length { get; set; }
		public double? MaxCodeValueWeight { get; set; }
		public string Name { get; set; }
		public int? ObjectId { get; set; }
		public int? SequenceNumber { get; set; }
		public double? Weight { get; set; }
		public static class ProjectCodeTypeMetadata {
			public const string CaptionId = "1878";
			public const string CaptionIdPlural = "1670";
			public const string IsSecureCode = "57273";
			public const string Length = "20379";
			public const string MaxCodeValueWeight = "57219";
			public const string Name = "1878";
			public const string SequenceNumber = "20380";
			public const string Weight = "1169";
		}
	}
}
