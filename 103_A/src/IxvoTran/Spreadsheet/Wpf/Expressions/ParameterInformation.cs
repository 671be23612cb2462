/*
 * Describes one function parameter. Its name is fixed at construction, while the summary, optional
 * flag and sequence-start flag are settable and start as null, false and false.
 */
namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal class ParameterInformation
	{
		private string name;
		private string summary;
		private bool isOptional;
		private bool isSequenceStart;

		public ParameterInformation(string name)
		{
			Name = name;
		}

		public string Name
		{
			get { return name; }
			private set { name = value; }
		}

		public string Summary
		{
			get { return summary; }
			set { summary = value; }
		}

		public bool IsOptional
		{
			get { return isOptional; }
			set { isOptional = value; }
		}

		public bool IsSequenceStart
		{
			get { return isSequenceStart; }
			set { isSequenceStart = value; }
		}
	}
}
