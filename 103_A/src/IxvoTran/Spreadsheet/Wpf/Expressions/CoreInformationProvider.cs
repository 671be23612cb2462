/*
 * Loads function descriptions once, at construction, from an XML resource embedded in the
 * assembly, and forwards every query to the XmlInformationProvider built from that document.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal class CoreInformationProvider : IInformationProvider
	{
		private XmlInformationProvider subject;

		public CoreInformationProvider()
		{
			var assembly = GetType().Assembly;
			// The name must match the embedded resource exactly; if no resource matches, the
			// stream is null and the StreamReader constructor throws.
			using (Stream stream = assembly.GetManifestResourceStream("IxvoTran.Spreadsheet.FormulaInformation.xml"))
			{
				using (StreamReader reader = new StreamReader(stream))
				{
					subject = XmlInformationProvider.Create(XDocument.Load(reader));
				}
			}
		}

		public IEnumerable<string> GetFunctions()
		{
			return subject.GetFunctions();
		}

		public string GetFunctionSummary(string name)
		{
			return subject.GetFunctionSummary(name);
		}

		public object GetFunctionInformation(string name)
		{
			return subject.GetFunctionInformation(name);
		}
	}
}
