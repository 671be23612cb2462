using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	/// <summary>
	/// Provides information about available functions.
	/// </summary>
	public interface IInformationProvider
	{
		/// <summary>
		/// Gets the function names.
		/// </summary>
		/// <returns>An enumeration of function names.</returns>
		IEnumerable<string> GetFunctions();

		/// <summary>
		/// Gets the summary of a given function.
		/// </summary>
		/// <param name="name">A function name.</param>
		/// <returns>The function summary.</returns>
		string GetFunctionSummary(string name);

		/// <summary>
		/// Gets detailed information about a given function.
		/// </summary>
		/// <param name="name">A function name.</param>
		/// <returns>The function information.</returns>
		object GetFunctionInformation(string name);
	}
}
