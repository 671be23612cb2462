/*
 * Stores details about one argument: a name fixed when the object is built, plus a summary and two
 * flags that callers may change later.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	internal class ArgumentInfo
	{
		private string name;

		private string summary;

		private bool isOptional;

		private bool isSequenceStart;

		public ArgumentInfo(string name)
		{
			this.Name = name;
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			// Private, so the name can only be given through the constructor.
			private set
			{
				this.name = value;
			}
		}

		public string Summary
		{
			get
			{
				return this.summary;
			}
			set
			{
				this.summary = value;
			}
		}

		public bool IsOptional
		{
			get
			{
				return this.isOptional;
			}
			set
			{
				this.isOptional = value;
			}
		}

		public bool IsSequenceStart
		{
			get
			{
				return this.isSequenceStart;
			}
			set
			{
				this.isSequenceStart = value;
			}
		}
	}
}
