using System.Collections;

using IxvoTran.Scripting;

namespace Vsx
{
	/// <summary>
	/// Responsible for the application logic of the Vsx templates.
	/// </summary>
	internal interface ITemplateContext : IDictionary
	{
		/// <summary>
		/// Returns the scripting evaluator of the template.
		/// </summary>
		IScriptEvaluator Evaluator { get; }

		/// <summary>
		/// Gets the dictionary that maps element ids to shapes.
		/// </summary>
		IDictionary IdMap { get; }
	}
}
