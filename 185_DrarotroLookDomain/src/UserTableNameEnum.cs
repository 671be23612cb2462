namespace Drarotro.Look.Domain
{
	using System.Diagnostics;
	using System.CodeDom.Compiler;
	
	/// <summary>
	/// Enumeration that represents a table in the database.
	/// Includes captions.
	/// </summary>
	[GeneratedCode("LookT4", "1.2")]
	public enum UserTableNameEnum
	{
		/// <summary>
		/// Project
		/// </summary>
		[Caption(LanguageId="10030", Caption="Project")]
		project = 0,
		/// <summary>
		/// Resource
		/// </summary>
		[Caption(LanguageId="1144", Caption="Resource")]
		rsrc = 1,
		/// <summary>
		/// WBS
		/// </summary>
		[Caption(LanguageId="1237", Caption="WBS")]
		projwbs = 2,
		/// <summary>
		/// Activities
		/// </summary>
		[Caption(LanguageId="1331", Caption="Activities")]
		task = 3,
		/// <summary>
		/// Activity Resource Assignments
		/// </summary>
		[Caption(LanguageId="50631", Caption="Activity Resource Assignments")]
		taskrsrc = 4,
		/// <summary>
		/// Resource Prices
		/// </summary>
		[Caption(LanguageId="50611", Caption="Resource Prices")]
		rsrcrate = 5,
		/// <summary>
		/// Activity Steps
		/// </summary>
		[Caption(LanguageId="50627", Caption="Activity Steps")]
		taskproc = 6,
	}
}
