using System;

namespace Drarotro.Look.Domain
{   
    [System.CodeDom.Compiler.GeneratedCode("LookT4", "1.1")]
    public class GlobalProfile
    {

        #region
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> IsDefault { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> IsSuperUser { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public string Name { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<int> ObjectId { get; set; }
        #endregion // Main Meta data

        ///<summary>
        ///<para>This is the class meta data</para>
        ///</summary>
        public static class GlobalProfileMetadata
        {
			///<summary>
			///CaptionId: 50558
			///</summary>
			public const string CaptionId = "50558";
			///<summary>
			///CaptionIdPlural: 50559
			///</summary>
			public const string CaptionIdPlural = "50559";
			///<summary>
			///<para>FieldId: 20161</para>
			///<para>Columns: IS_DEFAULT_NL , IS_DEFAULT_FL , IS_DEFAULT_FR</para>
			///<para>{0} => [fld(20161)] => Default Flag => Is Default</para>
			///<para>Inherit Default Value: True</para>
			///</summary>
			public const string IsDefault = "20161";
			///<summary>
			///<para>FieldId: 50984</para>
			///<para>Columns: IS_SUPERUSER_FL</para>
			///<para>{0} => [fld(50984)] => Super User => Is Super User</para>
			///</summary>
			public const string IsSuperUser = "50984";
			///<summary>
			///<para>FieldId: 50143</para>
			///<para>Identifier</para>
			///<para>Columns: NAME</para>
			///<para>{0} => [fld(50143)] => Profile Name</para>
			///</summary>
			public const string Name = "50143";
        }
    }
}
