/*
 * Caches Type handles for the expression value classes, with Criterion mapped to Matcher, and a
 * rank table for the scalar value types.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
/// <summary>
/// Collects meta types and informations about the sub types of <see cref="Base"/>.
/// </summary>
internal static class CoreTypes
{
    public static readonly Type Base = typeof(Base);
    public static readonly Type Numeric = typeof(Numeric);
    public static readonly Type Number = typeof(Number);
    public static readonly Type Date = typeof(Date);
    public static readonly Type Time = typeof(Time);
    public static readonly Type Logical = typeof(Logical);
    public static readonly Type Percent = typeof(Percent);
    public static readonly Type Currency = typeof(Currency);
    public static readonly Type Text = typeof(Text);
    public static readonly Type Error = typeof(Error);
    public static readonly Type Blank = typeof(Blank);
    public static readonly Type Reference = typeof(Reference);
    public static readonly Type Array = typeof(Array);
    public static readonly Type MultipleValue = typeof(MultipleValues);
    public static readonly Type Criterion = typeof(Matcher);

    /// <summary>
    /// Built on the first read of BaseTypesPriority and reused afterwards.
    /// </summary>
    private static Dictionary<Type, int> basePriority;
    public static Dictionary<Type, int> BaseTypesPriority
    {
        get
        {
			// Number, Date, Time, Percent and Currency rank 1, Text 2, Logical and Numeric 3;
			// Error, Blank, Reference, Array and the other types have no entry, so indexing the
			// dictionary with them throws KeyNotFoundException.
			if (basePriority == null)
			{
				basePriority = new Dictionary<Type, int>();
				basePriority.Add(Number, 1);
				basePriority.Add(Text, 2);
				basePriority.Add(Logical, 3);
				basePriority.Add(Numeric, 3);
				basePriority.Add(Date, 1);
				basePriority.Add(Time, 1);
				basePriority.Add(Percent, 1);
				basePriority.Add(Currency, 1);
			}
			return basePriority;
        }
    }
}
}
