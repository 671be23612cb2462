using System;
using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
	/// <summary>
	///     UDFType Domain Entity.
	/// </summary>
	[GeneratedCode("LookT4", "1.1")]
	public class UDFType
	{
		#region Constructors

        public UDFType()
		{
		}

		#endregion

		#region Metadata

		/// <summary>
		///     Class that defines the LABEL ID for the properties of the class UDFType.
		/// </summary>
		public static class UDFTypeMetadata
		{
			public const string CaptionId = "57222";
			public const string CaptionIdPlural = "57223";
			public const string DataType = "51963";
			public const string IsSecureCode = "57273";
			public const string SubjectArea = "1348";
			public const string Title = "1164";
		}
		#endregion

		#region Properties

		public string DataType { get; set; }

		public System.Nullable<bool> IsSecureCode { get; set; }

		public System.Nullable<int> ObjectId { get; set; }

		public string SubjectArea { get; set; }

		public string Title { get; set; }

		#endregion
	}
}
