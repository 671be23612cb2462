using System;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Defines the possible types of report parameters.
	/// </summary>
	public enum ReportParameterType
	{
		/// <summary>
		/// The report parameter type has not been specified.
		/// </summary>
		Unknown,

		/// <summary>
		/// The report parameter type is a whole number.
		/// </summary>
		Integer,

		/// <summary>
		/// The report parameter type is a floating-point number.
		/// </summary>
		Double,

		/// <summary>
		/// The report parameter type is a string.
		/// </summary>
		Text,

		/// <summary>
		/// The report parameter type is a Boolean true/false.
		/// </summary>
		Boolean,

		/// <summary>
		/// The report parameter type is a calendar date.
		/// </summary>
		Date,

		/// <summary>
		/// The report parameter type is an expression.
		/// </summary>
		Expression
	}
}
