using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Expressions;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a collection of <see cref="IConditionalFormat"/> instances.
	/// </summary>
	public class ConditionalFormatCollection : IConditionalFormatCollection
	{
		/// <summary>
		/// Every rule created here is bound to the same worksheet and parent style.
		/// </summary>
		internal ConditionalFormatCollection(Worksheet worksheet, IStyle parentStyle)
		{
			this.worksheet = worksheet;
			this.parentStyle = parentStyle;
			this.formats = new List<IConditionalFormat>();
		}

		private Worksheet worksheet;
        private IStyle parentStyle;
		private List<IConditionalFormat> formats;



		#region IEnumerable<IConditionalFormat> implementation

		/// <summary>
		/// Returns an enumerator that iterates through all conditional formats in the collection.
		/// </summary>
		/// <returns>An enumerator that can be used to iterate the conditional formats.</returns>
		public IEnumerator<IConditionalFormat> GetEnumerator()
		{
			return formats.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		#endregion

		/// <summary>
		/// Adds an existing rule without rebinding it to this collection's worksheet or parent
		/// style.
		/// </summary>
		internal void Add(IConditionalFormat format)
		{
			formats.Add(format);
		}
		
		/// <summary>
		/// Adds a new <see cref="IConditionalFormat"/> to this <see cref="ConditionalFormatCollection"/>.
		/// </summary>
		/// <returns>The <see cref="IConditionalFormat"/> that has been created.</returns>
		public IConditionalFormat Add()
		{
			ConditionalFormat cf = new ConditionalFormat(worksheet, parentStyle);
			formats.Add(cf);
			return cf;
		}

        /// <summary>
        /// Adds a new <see cref="IConditionalFormat"/> to this <see cref="ConditionalFormatCollection"/>.
        /// </summary>
        /// <param name="type">The type of <see cref="IConditionalFormat"/> to create.</param>
        /// <param name="op">Comparison operator.</param>
        /// <param name="first">First argument for comparison operation.</param>
        /// <param name="second">Second argument for comparison operation.</param>
        /// <returns>The newly created <see cref="IConditionalFormat"/>.</returns>
		public IConditionalFormat Add(
            ConditionalFormatType type,
            ComparisonOperator op,
            string first,
            string second)
		{
			// Properties are set before the rule is added, so their change notifications fire
			// while the rule is not yet in the collection.
			ConditionalFormat cf = new ConditionalFormat(worksheet, parentStyle);
            cf.Type = type;
            cf.Operator = op;
            cf.First = first;
            cf.Second = second;
            
            formats.Add(cf);
			return cf;
		}

        /// <summary>
        /// Removes the given <see cref="IConditionalFormat"/> from the collection.
        /// </summary>
        /// <param name="format">The <see cref="IConditionalFormat"/> to remvoe.</param>
        public void Remove(IConditionalFormat format)
		{
			// List removal: a format that is not in the collection is ignored.
			formats.Remove(format);
		}

        /// <summary>
        /// Removes all <see cref="IConditionalFormat"/> objects in this collection.
        /// </summary>
        public void Clear()
        {
            formats.Clear();
        }

        /// <summary>
        /// Gets a value indicating whether selected cells have mixed conditional formatting.
        /// </summary>
        public bool HasMixedConditions  
        {
            // A single collection belongs to one style, so this always reports false.
            get { return false; }
        }
		
		/// <summary>
		/// Gets the number of <see cref="IConditionalFormat"/> in this collection.
		/// </summary>
		public int Count
		{
			get { return formats.Count; }
		}

		/// <summary>
		/// Indexes the conditional format collection.
		/// </summary>
		/// <param name="index">Zero-based index of a <see cref="IConditionalFormat"/>.</param>
		public IConditionalFormat this[int index]
		{
			// Throws ArgumentOutOfRangeException for an index outside 0 to Count - 1.
			get { return  formats[index]; }
		}
	}
}
