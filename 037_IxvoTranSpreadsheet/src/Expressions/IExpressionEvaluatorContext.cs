/*
 * Supplies the state an evaluation runs in: the workbook, the current worksheet, the cell position
 * and the old value, along with conversions to number, text, boolean, date and time span. Because
 * it extends IFormatProvider, a context can be passed wherever culture-aware formatting is
 * expected.
 */
using System;

namespace IxvoTran.Spreadsheet.Expressions
{
	/// <summary>
	/// Provides worksheet evaluation context. Combines interfaces <see cref="IFormatProvider"/>.
	/// </summary>
	public interface IExpressionEvaluatorContext: IFormatProvider
    {
        IExpressionEvaluator GetCoreEvaluator();
        object GetError(ErrorType errorType, string message);
        object ToValue(object value);
        double? ToDouble(object value);
        string ToString(object value);
        bool? ToBool(object value);
        DateTime? ToDateTime(object value);
        TimeSpan? ToTimeSpan(object value);
        Workbook Workbook { get; }
        Worksheet CurrentWorksheet { get; }
        int CurrentColumn { get; }
        int CurrentRow { get; }
        object OldValue { get; }
	}
}
