using System.Collections.Generic;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;
using System.Resources;
using System.Windows.Threading;
using System.Printing;
using System.Runtime.CompilerServices;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
	/// <summary>
	/// Represents the description of a function.
	/// </summary>
	internal class FunctionDescription
	{
		string name;
		string summary;
		string example;
		bool isAggregate;
		/// <summary>
		/// The list is created in the constructor and its setter is private, so callers add to it
		/// but can never replace it.
		/// </summary>
		IList<ParameterDescription> parameters;

		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		/// <param name="name">The name of the function.</param>
		public FunctionDescription(string name)
		{
			// The name is fixed at construction. Summary, Example and IsAggregate may be set
			// afterwards and stay null or false until they are.
			Name = name;
			Parameters = new List<ParameterDescription>();
		}

		/// <summary>
		/// Gets the name of the function.
		/// </summary>
		public string Name
		{
			get { return name; }
			private set { name = value; }
		}

		/// <summary>
		/// Gets or sets the function summary.
		/// </summary>
		public string Summary
		{
			get { return summary; }
			set { summary = value; }
		}

		/// <summary>
		/// Gets or sets an example of the function's use.
		/// </summary>
		public string Example
		{
			get { return example; }
			set { example = value; }
		}

		/// <summary>
		/// Gets or sets whether the function is an aggregate function.
		/// </summary>
		public bool IsAggregate
		{
			get { return isAggregate; }
			set { isAggregate = value; }
		}

		/// <summary>
		/// Gets the collection of the function's parameters.
		/// </summary>
		public IList<ParameterDescription> Parameters
		{
			get { return parameters; }
			private set { parameters = value; }
		}
	}
}
