using System;

namespace Drarotro.Look.Domain
{   
    [System.CodeDom.Compiler.GeneratedCode("LookT4", "1.0")]
    public class PortfolioTeamMember
    {
        #region Values

		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public string Id { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public string Name { get; set; }
		///<summary>
		///<para>This is the field meta data</para>
		///</summary>
		public Nullable<int> ObjectId { get; set; }
        #endregion // Values

    }
}
