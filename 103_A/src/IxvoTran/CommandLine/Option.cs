namespace IxvoTran.CommandLine
{
	internal class Option
	{
		/// <summary>
		/// The name is fixed here, as its setter is private.
		/// </summary>
		public Option(string name)
		{
			Name = name;
		}

		private string m_Name;
		public string Name
		{
			get { return m_Name; }
			private set { m_Name = value; }
		}

		/// <summary>
		/// Summary, IsOptional and IsSequenceStart start as null or false and keep those values
		/// until a caller sets them.
		/// </summary>
		private string m_Summary;
		public string Summary
		{
			get { return m_Summary; }
			set { m_Summary = value; }
		}

		private bool m_IsOptional;
		public bool IsOptional
		{
			get { return m_IsOptional; }
			set { m_IsOptional = value; }
		}

		private bool m_IsSequenceStart;
		public bool IsSequenceStart
		{
			get { return m_IsSequenceStart; }
			set { m_IsSequenceStart = value; }
		}
	}
}
