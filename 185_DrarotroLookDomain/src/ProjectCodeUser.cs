namespace Drarotro.Look.Domain {
	[System.CodeDom.Compiler.GeneratedCode("LookT4", "1.1")]
	public class ProjectCodeUser {
		public int? CodeObjectId { get; set; }
		public int? CodeTypeObjectId { get; set; }
		public string CodeValue { get; set; }
		public string UserName { get; set; }
		public int? UserObjectId { get; set; }
	}
}
