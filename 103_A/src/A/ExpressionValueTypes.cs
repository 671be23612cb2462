using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace         A
{
    /// <summary>
    /// Holds the expression value types and their priorities.
    /// </summary>
    internal static class ExpressionValueTypes
    {
        /// <summary>
        /// Built on first use and not locked, so the first access from two threads at once could
        /// build it twice.
        /// </summary>
        private static Dictionary<Type, int> baseTypesPriority;

        /// <summary>
        /// Represents the <see cref="Base">Base</see> type.
        /// </summary>
        public static readonly Type BaseType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Base);

        /// <summary>
        /// Represents the <see cref="Numeric">Numeric</see> type.
        /// </summary>
        public static readonly Type NumericType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Numeric);

        /// <summary>
        /// Represents the <see cref="Number">Number</see> type.
        /// </summary>
        public static readonly Type NumberType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Number);

        /// <summary>
        /// Represents the <see cref="Date">Date</see> type.
        /// </summary>
        public static readonly Type DateType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Date);

        /// <summary>
        /// Represents the <see cref="Time">Time</see> type.
        /// </summary>
        public static readonly Type TimeType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Time);

        /// <summary>
        /// Represents the <see cref="Logical">Logical</see> type.
        /// </summary>
        public static readonly Type LogicalType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Logical);

        /// <summary>
        /// Represents the <see cref="Percent">Percent</see> type.
        /// </summary>
        public static readonly Type PercentType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Percent);

        /// <summary>
        /// Represents the <see cref="Currency">Currency</see> type.
        /// </summary>
        public static readonly Type CurrencyType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Currency);

        /// <summary>
        /// Represents the <see cref="Text">Text</see> type.
        /// </summary>
        public static readonly Type TextType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Text);

        /// <summary>
        /// Represents the <see cref="Error">Error</see> type.
        /// </summary>
        public static readonly Type ErrorType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Error);

        /// <summary>
        /// Represents the <see cref="Blank">Blank</see> type.
        /// </summary>
        public static readonly Type BlankType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Blank);

        /// <summary>
        /// Represents the <see cref="Reference">Reference</see> type.
        /// </summary>
        public static readonly Type ReferenceType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Reference);

        /// <summary>
        /// Represents the <see cref="HIP"/> type.
        /// </summary>
        public static readonly Type UN = typeof(HIP);

        /// <summary>
        /// Represents the <see cref="TIP"/> type.
        /// </summary>
        public static readonly Type RN = typeof(TIP);

        /// <summary>
        /// Represents an <see cref="XIP">array</see>.
        /// </summary>
        public static readonly Type ArrayType = typeof(XIP);

        /// <summary>
        /// Gets a collection that specifies which base type has a higher priority.
        /// </summary>
        public static Dictionary<Type, int> BaseTypesPriority
        {
            // Higher numbers mean higher priority. Number, date, time, percent and currency share
            // priority 1, text has 2, logical and numeric have 3. Types not listed, such as error
            // or blank, have no entry, so an indexer lookup for them throws.
            get
            {
                if (baseTypesPriority == null)
                {
                    baseTypesPriority = new Dictionary<Type, int>();
                    baseTypesPriority.Add(NumberType, 1);
                    baseTypesPriority.Add(TextType, 2);
                    baseTypesPriority.Add(LogicalType, 3);
                    baseTypesPriority.Add(NumericType, 3);
                    baseTypesPriority.Add(DateType, 1);
                    baseTypesPriority.Add(TimeType, 1);
                    baseTypesPriority.Add(PercentType, 1);
                    baseTypesPriority.Add(CurrencyType, 1);
                }
                return baseTypesPriority;
            }
        }
        
    }
}
