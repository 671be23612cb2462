using System;

namespace Drarotro.Look.Domain
{   
    [System.CodeDom.Compiler.GeneratedCode("LookT4", "1.1")]
    public class OBS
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
		public string GUID { get; set; }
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
		public Nullable<int> ParentObjectId { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<int> SequenceNumber { get; set; }
        #endregion // Main Meta data

        #endregion // Properties

        /// <summary>
        /// This class contains the meta data for the fields in the OBS class.
        /// </summary>
        public static class OBSMetadata
        {
			///<summary>
			///CaptionId: 1340
			///</summary>
			public const string CaptionId = "1340";
			///<summary>
			///CaptionIdPlural: 1340
			///</summary>
			public const string CaptionIdPlural = "1340";
			///<summary>
			///<para>FieldId: 51117</para>
			///<para>Columns: DESCRIPTION</para>
			///<para>{0} => [fld(51117)] => Description</para>
			///</summary>
			public const string Description = "51117";
			///<summary>
			///<para>FieldId: 52274</para>
			///<para>Columns: OBS_GUID</para>
			///<para>{0} => [fld(52274)] => OBS GUID</para>
			///</summary>
			public const string GUID = "52274";
			///<summary>
			///<para>FieldId: 50260</para>
			///<para>Identifier</para>
			///<para>Columns: NAME</para>
			///<para>{0} => [fld(50260)] => Name</para>
			///</summary>
			public const string Name = "50260";
			///<summary>
			///<para>FieldId: 51113</para>
			///<para>Columns: OBS_SEQUENCE_NUM</para>
			///<para>{0} => [fld(51113)] => Sequence Number</para>
			///</summary>
			public const string SequenceNumber = "51113";
        }
    }
}
