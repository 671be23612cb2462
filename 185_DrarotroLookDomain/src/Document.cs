using System;
using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
	/// <summary>
	/// represents a Document object.
	/// </summary>
	[GeneratedCode("LookT4", "1.1")]
	public class Document
	{
		public string Author { get; set; }
		public bool? Deliverable { get; set; }
		public string Description { get; set; }
		public string DocumentCategoryName { get; set; }
		public int? DocumentCategoryObjectId { get; set; }
		public string DocumentStatusCodeName { get; set; }
		public int? DocumentStatusCodeObjectId { get; set; }
		public string DocumentType { get; set; }
		public string GUID { get; set; }
		public int? ObjectId { get; set; }
		public int? ParentObjectId { get; set; }
		public string PrivateLocation { get; set; }
		public string ProjectId { get; set; }
		public int? ProjectObjectId { get; set; }
		public string PublicLocation { get; set; }
		public string ReferenceNumber { get; set; }
		public string ResourceId { get; set; }
		public string ResourceName { get; set; }
		public int? ResourceObjectId { get; set; }
		public DateTime? RevisionDate { get; set; }
		public int? SequenceNumber { get; set; }
		public string Title { get; set; }
		public string Version { get; set; }

		/// <summary>
		/// Static class that represents runtime localised and user defined resources of Document business object.
		/// </summary>
		public static class DocumentMetadata
		{
			public const string CaptionId = "1385";
			public const string CaptionIdPlural = "1765";
			public const string Author = "40071";
			public const string Deliverable = "1110";
			public const string Description = "1073";
			public const string DocumentStatusCodeObjectId = "1152";
			public const string DocumentType = "57269";
			public const string GUID = "52274";
			public const string PrivateLocation = "50209";
			public const string ProjectObjectId = "10030";
			public const string PublicLocation = "50210";
			public const string ReferenceNumber = "40087";
			public const string RevisionDate = "40111";
			public const string SequenceNumber = "50865";
			public const string Title = "1164";
			public const string Version = "40110";
		}
	}
}
