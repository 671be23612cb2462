using System;

namespace Drarotro.Look.Domain
{   
    [System.CodeDom.Compiler.GeneratedCode("LookT4", "1.0")]
    public class Initiation
    {
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<System.DateTime> CreateDate { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public string CreateUser { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public string CurrentStageName { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<int> CurrentStageNumber { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<System.DateTime> InitiatedDate { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public string InitiatorName { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<int> InitiatorObjectId { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> IsBaseline { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<System.DateTime> LastUpdateDate { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public string LastUpdateUser { get; set; }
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
		public Nullable<bool> ProcessFlag { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<int> ProjectObjectId { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<bool> StageModifiedFlag { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public string Status { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public string WorkflowTemplateId { get; set; }
    }
}
