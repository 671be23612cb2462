namespace IxvoTran.Cli
{
	/// <summary>
	/// Represents an argument.
	/// </summary>
	internal class Argument
	{
		private string name;
		/// <summary>
		/// Stays null until Summary is assigned.
		/// </summary>
		private string summary;
		/// <summary>
		/// Defaults to false, so an argument is mandatory until IsOptional is set.
		/// </summary>
		private bool optional;
		private bool sequenceStart;			

		public Argument(string name)
		{
			this.Name = name;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the name of this argument.
		/// </summary>
		public string Name
		{
			get { return this.name; }
			// The setter is private, so the name is fixed once the constructor assigns it.
			private set { this.name = value; }
		}

 		/// <summary>
		/// Gets or sets the documentation of this argument.
		/// </summary>
		public string Summary
		{
			get { return this.summary; }
			set { this.summary = value; }
		}

		/// <summary>
		/// Gets or sets whether this argument is optional or mandatory.
		/// </summary>
		public bool IsOptional
		{
			get { return this.optional; }
			set { this.optional = value; }
		}

		/// <summary>
		/// Gets or sets whether this argument is at the start of a sequence.
		/// </summary>
		public bool IsSequenceStart
		{
			get { return this.sequenceStart; }
			set { this.sequenceStart = value; }
		}

		#endregion
	}
}
