using System.Collections.Generic;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The conditional formatting rules of a style.
	/// </summary>
	public interface IConditionalFormatCollection : IEnumerable<IConditionalFormat>
	{
		/// <summary>
		/// Adds a new, empty rule.
		/// </summary>
		IConditionalFormat Add();

		/// <summary>
		/// Adds a new rule with the specified type, operator and arguments.
		/// </summary>
		IConditionalFormat Add(ConditionalFormatType type, ComparisonOperator op, string first, string second);

		/// <summary>
		/// Removes the specified rule.
		/// </summary>
		void Remove(IConditionalFormat format);

		/// <summary>
		/// Removes all rules.
		/// </summary>
		void Clear();

		/// <summary>
		/// Gets a value indicating whether the cells the collection stands for have different rules.
		/// </summary>
		bool HasMixedConditions { get; }
	}
}
