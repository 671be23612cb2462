/*
 * Holds Type objects for the expression value classes so callers can compare runtime types against
 * them, plus a lazily built table that ranks some of those types by an integer priority.
 */
namespace A
{
    using System;
    using System.Collections.Generic;
    using IxvoTran.Spreadsheet.Wpf;

    internal static class ExpressionTypes
    {
        /// <summary>
        /// Null until BaseTypesPriority is first read; the getter then fills it once and keeps it.
        /// </summary>
        private static Dictionary<Type, int> baseTypesPriority;
        public static readonly Type BaseType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Base);
        public static readonly Type NumericType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Numeric);
        public static readonly Type NumberType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Number);
        public static readonly Type DateType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Date);
        public static readonly Type TimeType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Time);
        public static readonly Type LogicalType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Logical);
        public static readonly Type PercentType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Percent);
        public static readonly Type CurrencyType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Currency);
        public static readonly Type TextType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Text);
        public static readonly Type ErrorType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Error);
        public static readonly Type BlankType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Blank);
        public static readonly Type ReferenceType = typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Reference);
        public static readonly Type MatrixType = typeof(TWV);
        public static readonly Type VectorType = typeof(JWV);
        public static readonly Type CriterionType = typeof(Criterion);

        /// <summary>
        /// Every read returns the same mutable dictionary, so a change made by one caller is seen
        /// by all. Only eight types have entries: Number, Date, Time, Percent and Currency rank 1,
        /// Text 2, Logical and Numeric 3. Looking up any other type, such as Blank or Error, with
        /// the indexer throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<Type, int> BaseTypesPriority
        {
            get
            {
                if (ExpressionTypes.baseTypesPriority == null)
                {
                    ExpressionTypes.baseTypesPriority = new Dictionary<Type, int>();
                    ExpressionTypes.baseTypesPriority.Add(ExpressionTypes.NumberType, 1);
                    ExpressionTypes.baseTypesPriority.Add(ExpressionTypes.TextType, 2);
                    ExpressionTypes.baseTypesPriority.Add(ExpressionTypes.LogicalType, 3);
                    ExpressionTypes.baseTypesPriority.Add(ExpressionTypes.NumericType, 3);
                    ExpressionTypes.baseTypesPriority.Add(ExpressionTypes.DateType, 1);
                    ExpressionTypes.baseTypesPriority.Add(ExpressionTypes.TimeType, 1);
                    ExpressionTypes.baseTypesPriority.Add(ExpressionTypes.PercentType, 1);
                    ExpressionTypes.baseTypesPriority.Add(ExpressionTypes.CurrencyType, 1);
                }
                return ExpressionTypes.baseTypesPriority;
            }
        }
    }
}
