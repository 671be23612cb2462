using System;
using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
	/// <summary>
	///     UDFCode Domain Entity.
	/// </summary>
	[GeneratedCode("LookT4", "1.1")]
	public class UDFCode
	{
		#region Constructors

        public UDFCode()
		{
		}

		#endregion

		#region Metadata

		/// <summary>
		///     Class that defines the LABEL ID for the properties of the class UDFCode.
		/// </summary>
		public static class UDFCodeMetadata
		{
			public const string CaptionId = "57382";
			public const string CaptionIdPlural = "57383";
			public const string CodeValue = "1328";
			public const string Description = "57385";
		}
		#endregion

		#region Properties

		public System.Nullable<int> CodeTypeObjectId { get; set; }

		public string CodeTypeTitle { get; set; }

		public string CodeValue { get; set; }

		public string Description { get; set; }

		public System.Nullable<int> ObjectId { get; set; }

		public System.Nullable<int> SequenceNumber { get; set; }

		#endregion
	}
}
