using System.Collections.Generic;
using System;

namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Contains predefined types, used by spreadsheet formula evaluator.
    /// </summary>
    internal static class Types
    {
        /// <summary>
        /// Represents the base class of the spreadsheet formula evaluation result.
        /// </summary>
        public static readonly Type Base = typeof(Base);

        /// <summary>
        /// Represents a union type that describes any numeric value, including numbers, currencies, percentages, Booleans,
        /// formated as being a date, and formated as being a time.
        /// </summary>
        public static readonly Type Numeric = typeof(Numeric);

        /// <summary>
        /// Represents a number.
        /// </summary>
        public static readonly Type Number = typeof(Number);

        /// <summary>
        /// Represents a date.
        /// </summary>
        public static readonly Type Date = typeof(Date);

        /// <summary>
        /// Represents a time.
        /// </summary>
        public static readonly Type Time = typeof(Time);

        /// <summary>
        /// Represents a logical value.
        /// </summary>
        public static readonly Type Logical = typeof(Logical);

        /// <summary>
        /// Represents a percentage.
        /// </summary>
        public static readonly Type Percent = typeof(Percent);

        /// <summary>
        /// Represents a monetary amount.
        /// </summary>
        public static readonly Type Currency = typeof(Currency);

        /// <summary>
        /// Represents an arbitrary text.
        /// </summary>
        public static readonly Type Text = typeof(Text);

        /// <summary>
        /// Represents an error.
        /// </summary>
        public static readonly Type Error = typeof(Error);

        /// <summary>
        /// Represents a blank.
        /// </summary>
        public static readonly Type Blank = typeof(Blank);

        /// <summary>
        /// Represents a reference.
        /// </summary>
        public static readonly Type Reference = typeof(Reference);

        /// <summary>
        /// Represents a matrix.
        /// </summary>
        public static readonly Type Matrix = typeof(Matrix);

        /// <summary>
        /// Represents a sequence.
        /// </summary>
        public static readonly Type Sequence = typeof(Sequence);

        /// <summary>
        /// Represents a criterion.
        /// </summary>
        public static readonly Type Criterion = typeof(Criterion);

        /// <summary>
        /// A dictionary that defines the priority order of the base types
        /// specified by the sorting and filtering criterias.
        /// </summary>
        public static Dictionary<Type, int> BaseTypesPriority
        {
            get
            {
                // The Lower number has a higher priority
                // higher number indicates lower priority        
                if (baseTypesPriority == null)
                {
                    // The table is built the first time it is read and the same instance is reused
                    // after that.
                    baseTypesPriority = new Dictionary<Type, int>();
                    // A lower number sorts first. All numeric kinds share priority 1, so they rank
                    // ahead of Text (2), which ranks ahead of Logical (3).
                    baseTypesPriority.Add(Types.Number, 1);
                    baseTypesPriority.Add(Types.Text, 2);
                    baseTypesPriority.Add(Types.Logical, 3);
                    // The Numeric union type ranks with the specific numeric kinds.
                    baseTypesPriority.Add(Types.Numeric, 1);
                    baseTypesPriority.Add(Types.Date, 1);
                    baseTypesPriority.Add(Types.Time, 1);
                    baseTypesPriority.Add(Types.Percent, 1);
                    baseTypesPriority.Add(Types.Currency, 1);
                }
                return baseTypesPriority;
            }
        }

        static Dictionary<Type, int> baseTypesPriority = null;
    }
}
