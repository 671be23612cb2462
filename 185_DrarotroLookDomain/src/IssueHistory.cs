using System;

namespace Drarotro.Look.Domain
{   
    [System.CodeDom.Compiler.GeneratedCode("LookT4", "1.1")]
    public class IssueHistory
    {
        #region

        #region Main Meta data

		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public string Notes { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<int> ProjectIssueObjectId { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<int> ProjectObjectId { get; set; }
        #endregion // Main Meta data

        #endregion // Properties

        /// <summary>
        /// This class contains the meta data for the fields in the IssueHistory class.
        /// </summary>
        public static class IssueHistoryMetadata
        {
			///<summary>
			///CaptionId: 50548
			///</summary>
			public const string CaptionId = "50548";
			///<summary>
			///CaptionIdPlural: 50548
			///</summary>
			public const string CaptionIdPlural = "50548";
			///<summary>
			///<para>FieldId: 50548</para>
			///<para>Columns: NOTES_TX</para>
			///<para>{0} => [fld(50548)] => Entry Text => Notes</para>
			///</summary>
			public const string Notes = "50548";
        }
    }
}
