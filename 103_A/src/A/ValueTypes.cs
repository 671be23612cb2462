/*
 * Exposes cached Type objects for the spreadsheet value classes, which code such as ValueConverter
 * compares against. It also holds a priority table for the basic value kinds, built lazily.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;

namespace A
{
  internal static class ValueTypes
  {
    private static Dictionary<Type, int> priorities;
    public static readonly Type BaseType = typeof (Base);
    public static readonly Type NumericType = typeof (Numeric);
    public static readonly Type NumberType = typeof (Number);
    public static readonly Type DateType = typeof (Date);
    public static readonly Type TimeType = typeof (Time);
    public static readonly Type LogicalType = typeof (Logical);
    public static readonly Type PercentType = typeof (Percent);
    public static readonly Type CurrencyType = typeof (Currency);
    public static readonly Type TextType = typeof (Text);
    public static readonly Type ErrorType = typeof (Error);
    public static readonly Type BlankType = typeof (Blank);
    public static readonly Type ReferenceType = typeof (Reference);
    public static readonly Type MatrixType = typeof (MatrixValue);
    public static readonly Type ArrayType = typeof (ArrayValue);
    public static readonly Type CriteriaType = typeof (Criteria);

    /// <summary>
    /// Number, Date, Time, Percent and Currency share priority 1, Text has 2, and Logical and
    /// Numeric have 3. Types not listed, such as Blank or Error, have no entry, so indexing with
    /// them throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<Type, int> BaseTypesPriority
    {
      get
      {
        // Built on the first read and reused afterwards; callers get the shared instance, so any
        // change they make is seen by every later reader.
        if (ValueTypes.priorities == null)
        {
          ValueTypes.priorities = new Dictionary<Type, int>();
          ValueTypes.priorities.Add(ValueTypes.NumberType, 1);
          ValueTypes.priorities.Add(ValueTypes.TextType, 2);
          ValueTypes.priorities.Add(ValueTypes.LogicalType, 3);
          ValueTypes.priorities.Add(ValueTypes.NumericType, 3);
          ValueTypes.priorities.Add(ValueTypes.DateType, 1);
          ValueTypes.priorities.Add(ValueTypes.TimeType, 1);
          ValueTypes.priorities.Add(ValueTypes.PercentType, 1);
          ValueTypes.priorities.Add(ValueTypes.CurrencyType, 1);
        }
        return ValueTypes.priorities;
      }
    }
  }
}
