/*
 * Holds the cells of a multi-cell reference as a flat list that cannot be ordered and prints as
 * its first value; resolving it to a non-reference copies it into an Array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
/// <summary>
/// Custom non rectangular value to represent references with more than one cells.
/// </summary>
internal class MultipleValues : Base
{
    private Base[] valueList;

    public MultipleValues(IEnumerable<Base> valueList)
    {
        // ToArray copies the sequence, so later changes to the source collection do not reach this
        // value.
        this.valueList = valueList.ToArray();
    }

    public static readonly MultipleValues EmptyReference = new MultipleValues(new Base[0]);
    
    protected override int CompareTo(object obj)
    {
        throw new InvalidOperationException();
    }


    public override string ToString(string format, IFormatProvider formatProvider)
    {
        if (valueList.Length == 0)
        {
            return string.Empty;
        }

        return valueList[0].ToString(format, formatProvider);
    }

    protected override Base ConvertToNonreference(IFormatProvider provider)
    {
        // Three values become a Base[3, 1], which Array reports as 3 Columns and 1 Row.
        var values = new Base[valueList.Length, 1];
        for (int i = 0; i < valueList.Length; i++)
        {
            values[i, 0] = valueList[i];
        }
        return new Array(values);
    }

    /// <summary>
    /// Kept whole when a single value is requested.
    /// </summary>
    protected override Base ConvertToSingleton(IFormatProvider provider)
    {
        return this;
    }

    public Base[] Value
    {
        get { return valueList; }
    }

    public int Length
    {
        get { return valueList.Length; }
    }
}
}
