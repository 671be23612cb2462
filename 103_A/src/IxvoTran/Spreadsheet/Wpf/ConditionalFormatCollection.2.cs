/*
 * Keeps a worksheet's conditional-format rules in an in-memory list, in the order they were added.
 * The public Add overloads build a new ConditionalFormat from the worksheet and default style
 * given at construction, optionally set its type, operator and two operands, then append and
 * return it. The internal Add appends a format built elsewhere. Enumeration, Count and the indexer
 * all read the same list, so each Add, Remove or Clear is seen at once.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a collection of conditional formatting rules.
    /// </summary>
    internal class ConditionalFormatCollection : IConditionalFormatCollection
    {
        /// <summary>
        /// Passed, along with defaultStyle, to every format the public Add overloads create.
        /// </summary>
        private Worksheet sheet;
        private IStyle defaultStyle;
        private IList<IConditionalFormat> list;

        internal ConditionalFormatCollection(Worksheet sheet, IStyle defaultStyle)
        {
            this.sheet = sheet;
            this.defaultStyle = defaultStyle;

            this.list = new List<IConditionalFormat>();
        }

        /// <inheritdoc />
        public IEnumerator<IConditionalFormat> GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator goes through the generic one, so both walk the same list.
            return this.GetEnumerator();
        }

        /// <summary>
        /// Stores the given instance as it is, with no check for null or for duplicates.
        /// </summary>
        internal void Add(IConditionalFormat format)
        {
            this.list.Add(format);
        }

        /// <inheritdoc />
        public IConditionalFormat Add()
        {
            var format = new ConditionalFormat(this.sheet, this.defaultStyle);
            this.list.Add(format);

            return format;
        }

        /// <inheritdoc />
        public IConditionalFormat Add(ConditionalFormatType type, ComparisonOperator op, string first, string second)
        {
            // The rule is fully set up before it is appended, so anyone enumerating the list never
            // sees it half-built.
            var format = new ConditionalFormat(this.sheet, this.defaultStyle);
            format.Type = type;
            format.Operator = op;
            format.First = first;
            format.Second = second;

            this.list.Add(format);

            return format;
        }

        /// <inheritdoc />
        public void Remove(IConditionalFormat format)
        {
            // Removes only the first matching entry, and does nothing if the format is not in the
            // list.
            this.list.Remove(format);
        }

        /// <inheritdoc />
        public void Clear()
        {
            this.list.Clear();
        }
        
        /// <inheritdoc />
        public bool HasMixedConditions => false;

        /// <inheritdoc />
        public int Count => this.list.Count;

        /// <inheritdoc />
        public IConditionalFormat this[int index] => this.list[index];
    }
}
