using System;
namespace Drarotro.Look.Domain {
	[System.CodeDom.Compiler.GeneratedCode("LookT4", "1.1")]
	public class ProjectBudgetChangeLog {
		public double? Amount { get; set; }
		public string ChangeNumber { get; set; }
		public DateTime? Date { get; set; }
		public int? ObjectId { get; set; }
		public string ProjectId { get; set; }
		public int? ProjectObjectId { get; set; }
		public string Reason { get; set; }
		public string Responsible { get; set; }
		public string Status { get; set; }
		public string WBSCode { get; set; }
		public string WBSName { get; set; }
		public int? WBSObjectId { get; set; }
		public static class ProjectBudgetChangeLogMetadata {
			public const string CaptionId = "51876";
			public const string CaptionIdPlural = "51877";
			public const string Amount = "51943";
			public const string ChangeNumber = "51948";
			public const string Date = "1086";
			public const string ProjectObjectId = "10030";
			public const string Reason = "51947";
			public const string Responsible = "51946";
			public const string Status = "1152";
			public const string WBSObjectId = "1237";
		}
	}
}
