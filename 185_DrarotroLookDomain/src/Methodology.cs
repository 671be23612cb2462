using System;

namespace Drarotro.Look.Domain
{   
    [System.CodeDom.Compiler.GeneratedCode("LookT4", "1.0")]
    public class Methodology
    {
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
		public string Type { get; set; }
    }
}
