namespace IxvoTran.Spreadsheet.Wpf {
	/// <summary>
	/// Represents a documented function parameter.
	/// </summary>
	internal class Parameter {

		private string name;
		/// <summary>
		/// Stays null until Summary is assigned, since the constructor sets only the name.
		/// </summary>
		private string summary;
		/// <summary>
		/// Both flags start false, so a new parameter is required and starts no sequence until set.
		/// </summary>
		private bool isOptional;
		private bool isSequenceStart;


		/// <summary>
		/// Creates a new Parameter object.
		/// </summary>
		/// <param name="name">Parameter name.</param>
		public Parameter(string name) {
			// The setter is private, so this is the only assignment and the name never changes
			// after construction.
			Name = name;
		}


		/// <summary>
		/// Gets the parameter name.
		/// </summary>
		/// <value>The name of the parameter.</value>
		public string Name {
			get { return name; }
			private set { name = value; }
		}

		/// <summary>
		/// Gets or sets the parameter summary.
		/// </summary>
		/// <value>The summary.</value>
		public string Summary {
			get { return summary; }
			set { summary = value; }
		}

		/// <summary>
		/// Is this an optional parameter.
		/// </summary>
		public bool IsOptional {
			get { return isOptional; }
			set { isOptional = value; }
		}

		/// <summary>
		/// Is this the beginning of a long sequence variadic call.
		/// </summary>
		public bool IsSequenceStart {
			get { return isSequenceStart; }
			set { isSequenceStart = value; }
		}

	}
}
