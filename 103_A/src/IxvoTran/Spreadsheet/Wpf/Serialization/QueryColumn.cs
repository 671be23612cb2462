namespace IxvoTran.Spreadsheet.Wpf.Serialization
{
	/// <summary>Provides information about a column selected within a query.
	/// </summary>
	internal class QueryColumn
	{
		string name;
		/// <summary>
		/// Null until Summary is assigned.
		/// </summary>
		string summary;
		/// <summary>
		/// Both flags start false, so a column is required and starts no repeating group unless
		/// set.
		/// </summary>
		bool isOptional;
		bool isSequenceStart;
		
		/// <include file="Documentation/V1A.xml" path="//T[@name='T:IxvoTran.Database.QueryColumn']/M/ctor/M"/>
		public QueryColumn(string name)
		{
			Name = name;
		}

		public string Name
		{
			get { return name; }
			// Only the constructor assigns the name, so it stays fixed for the object's lifetime.
			private set { name = value; }
		}		
	
		/// <include file="Documentation/V1A.xml" path="//T[@name='T:IxvoTran.Database.QueryColumn']/M/Summary/*"/>
		public string Summary
		{
			get { return summary; }
			set { summary = value; }
		}		

		/// <include file="Documentation/V1A.xml" path="//T[@name='T:IxvoTran.Database.QueryColumn']/M/IsOptional/*"/>
		public bool IsOptional
		{
			get { return isOptional; }
			set { isOptional = value; }
		}		
	
		/// <include file="Documentation/V1A.xml" path="//T[@name='T:IxvoTran.Database.QueryColumn']/M/IsSequenceStart/*"/>
		public bool IsSequenceStart
		{
			get { return isSequenceStart; }
			set { isSequenceStart = value; }
		}		
	}
}
