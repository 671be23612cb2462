using System;

namespace Drarotro.Look.Domain
{   
    [System.CodeDom.Compiler.GeneratedCode("LookT4", "1.1")]
    public class NotebookTopic
    {
        #region

        #region Main Meta data

		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> AvailableForActivity { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> AvailableForEPS { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> AvailableForProject { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> AvailableForWBS { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public string Name { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<int> ObjectId { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<int> SequenceNumber { get; set; }
        #endregion // Main Meta data

        #endregion // Properties

        /// <summary>
        /// This class contains the meta data for the fields in the NotebookTopic class.
        /// </summary>
        public static class NotebookTopicMetadata
        {
			///<summary>
			///CaptionId: 20419
			///</summary>
			public const string CaptionId = "20419";
			///<summary>
			///CaptionIdPlural: 3843
			///</summary>
			public const string CaptionIdPlural = "3843";
			///<summary>
			///<para>FieldId: 52307</para>
			///<para>Columns: AVAILABLE_ACTIVITY_FL</para>
			///<para>{0} => [fld(52307)] => </para>
			///</summary>
			public const string AvailableForActivity = "52307";
			///<summary>
			///<para>FieldId: 52299</para>
			///<para>Columns: AVAILABLE_EPS_FL</para>
			///<para>{0} => [fld(52299)] => </para>
			///</summary>
			public const string AvailableForEPS = "52299";
			///<summary>
			///<para>FieldId: 52290</para>
			///<para>Columns: AVAILABLE_PROJECT_FL</para>
			///<para>{0} => [fld(52290)] => </para>
			///</summary>
			public const string AvailableForProject = "52290";
			///<summary>
			///<para>FieldId: 52306</para>
			///<para>Columns: AVAILABLE_WBS_FL</para>
			///<para>{0} => [fld(52306)] => </para>
			///</summary>
			public const string AvailableForWBS = "52306";
			///<summary>
			///<para>FieldId: 20419</para>
			///<para>Identifier</para>
			///<para>Columns: NAME</para>
			///<para>{0} => [fld(20419)] => </para>
			///</summary>
			public const string Name = "20419";
			///<summary>
			///<para>FieldId: 1899</para>
			///<para>Columns: SEQUENCE_NUM</para>
			///<para>{0} => [fld(1899)] => </para>
			///</summary>
			public const string SequenceNumber = "1899";
        }
    }
}
