#pragma warning disable 1591

using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace A
{
	/// <summary>
	/// Provides information about functions defined in an embedded XML resource.
	/// </summary>
	internal class XmlResourceInformationProvider : IxvoTran.Spreadsheet.Wpf.Expressions.IInformationProvider
	{
		private IxvoTran.Spreadsheet.Wpf.Expressions.XmlInformationProvider provider;

		/// <summary>
		/// Initializes the provider from the embedded resource.
		/// </summary>
		public XmlResourceInformationProvider()
		{
			// If the named resource is not embedded, the stream is null and constructing the
			// reader fails, so the provider cannot be created.
			using (Stream stream = GetType().Assembly.
				GetManifestResourceStream(IAP.O(50255)))
			{
				using (StreamReader reader = new StreamReader(stream))
				{
					provider = 
						IxvoTran.Spreadsheet.Wpf.Expressions.XmlInformationProvider.Create(XDocument.Load(reader));
				}
			}
		}

		/// <summary>
		/// Returns the names of the defined functions.
		/// </summary>
		public IEnumerable<string> GetFunctions()
		{
			return provider.GetFunctions();
		}

		/// <summary>
		/// Gets a brief description of a function.
		/// </summary>
		/// <param name="name">Name of the function.</param>
		/// <returns>Description of the function.</returns>
		public string GetFunctionSummary(string name)
		{
			return provider.GetFunctionSummary(name);
		}

		/// <summary>
		/// Gets information about a function.
		/// </summary>
		/// <param name="name">Name of the function.</param>
		/// <returns>Information about the function.</returns>
		public object GetFunctionInformation(string name)
		{
			return provider.GetFunctionInformation(name);
		}
	}

	/// <summary>
	/// Describes one function: its name, summary, example, whether it is an aggregate, and its
	/// parameters. The name and the parameter list are fixed once constructed. The list itself is
	/// mutable, and it starts empty rather than null.
	/// </summary>
	internal class FunctionHelpData
	{
		private string name;
		private string summary;
		private string example;
		private bool isAggregate;
		private IList<XIP> parameters;

		public FunctionHelpData(string name)
		{
			Name = name;
			Parameters = new List<XIP>();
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
		public IList<XIP> Parameters
		{
			get { return parameters; }
			private set { parameters = value; }
		}
	}
}
