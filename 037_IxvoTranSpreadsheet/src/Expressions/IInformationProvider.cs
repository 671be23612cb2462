using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Expressions
{
	/// <summary>
	/// Provides information about function names and signatures.
	/// </summary>
	public interface IInformationProvider
	{
		/// <summary>
		/// Lists the function names known to the provider.
		/// </summary>
		IEnumerable<string> GetFunctions();
		string GetFunctionSummary(string name);
		/// <summary>
		/// Returns an untyped object, so callers must know the concrete type returned.
		/// </summary>
		object GetFunctionInformation(string name);
	}
}
