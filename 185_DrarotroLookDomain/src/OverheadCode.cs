using System;

namespace Drarotro.Look.Domain
{   
    [System.CodeDom.Compiler.GeneratedCode("LookT4", "1.1")]
    public class OverheadCode
    {
        #region

        #region Main Meta data

		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public string Description { get; set; }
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
        /// This class contains the meta data for the fields in the OverheadCode class.
        /// </summary>
        public static class OverheadCodeMetadata
        {
			///<summary>
			///CaptionId: 40193
			///</summary>
			public const string CaptionId = "40193";
			///<summary>
			///CaptionIdPlural: 50551
			///</summary>
			public const string CaptionIdPlural = "50551";
			///<summary>
			///<para>FieldId: 30362</para>
			///<para>Columns: DESCRIPTION_TX</para>
			///<para>{0} => [fld(30362)] => Description</para>
			///</summary>
			public const string Description = "30362";
			///<summary>
			///<para>FieldId: 40193</para>
			///<para>Identifier</para>
			///<para>Columns: OVERHEAD_CODE</para>
			///<para>{0} => [fld(40193)] => Overhead Code</para>
			///</summary>
			public const string Name = "40193";
			///<summary>
			///<para>FieldId: 50888</para>
			///<para>Columns: SEQUENCE_NUM</para>
			///<para>{0} => [fld(50888)] => Sequence Number</para>
			///</summary>
			public const string SequenceNumber = "50888";
        }
    }
}
