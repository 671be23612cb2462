/*
 * Supplies function help by loading an XML document embedded in the assembly once, at
 * construction, and forwarding every IInformationProvider query to an XmlInformationProvider built
 * from it. FunctionInformation and ParameterInformation are plain holders for a function's and a
 * parameter's details.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace IxvoTran.Spreadsheet.Expressions
{
	class CoreInformationProvider : IInformationProvider
	{
		XmlInformationProvider impl;

		public CoreInformationProvider()
		{
			// The resource name must match the embedded resource exactly, otherwise the stream is
			// null and the StreamReader constructor throws; XDocument.Load reads the whole stream,
			// so disposing it afterwards is fine.
			using (var stream = GetType().Assembly.GetManifestResourceStream("IxvoTran.Spreadsheet.Help.SpreadsheetHelp.xml"))
			{
				using (var sr = new StreamReader(stream))
				{
					impl = XmlInformationProvider.Create(XDocument.Load(sr));
				}
			}
		}

		public IEnumerable<string> GetFunctions()
		{
			return impl.GetFunctions();
		}

		public string GetFunctionSummary(string name)
		{
			return impl.GetFunctionSummary(name);
		}

		public object GetFunctionInformation(string name)
		{
			return impl.GetFunctionInformation(name);
		}
	}

	class FunctionInformation
	{
		public FunctionInformation(string name)
		{
			Name = name;
			// The list starts empty and cannot be replaced from outside; callers add parameters to
			// it.
			Parameters = new List<ParameterInformation>();
		}

		public string Name { get; private set; }
		public string Summary { get; set; }
		public string Example { get; set; }
		public bool IsAggregate { get; set; }
		public IList<ParameterInformation> Parameters { get; private set; }
	}

	class ParameterInformation
	{
		public ParameterInformation(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
		public string Summary { get; set; }
		public bool IsOptional { get; set; }
		public bool IsSequenceStart { get; set; }
	}
}
