/*
 * Holds the descriptive data for one function. The name is fixed at construction, while the
 * summary, example and aggregate flag are set afterwards. Parameters starts as an empty list that
 * callers fill in place, because the list itself cannot be replaced from outside.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal class FunctionInformation
	{
		private string name;
		private string summary;
		private string example;
		private bool isAggregate;
		private IList<ParameterInformation> parameters;

		public FunctionInformation(string name)
		{
			Name = name;
			Parameters = new List<ParameterInformation>();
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

		public string Example
		{
			get { return example; }
			set { example = value; }
		}

		public bool IsAggregate
		{
			get { return isAggregate; }
			set { isAggregate = value; }
		}

		public IList<ParameterInformation> Parameters
		{
			get { return parameters; }
			private set { parameters = value; }
		}
	}
}
