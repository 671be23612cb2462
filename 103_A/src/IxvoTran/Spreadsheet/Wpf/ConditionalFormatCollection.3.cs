/*
 * Holds the conditional-format rules of one worksheet style in insertion order, and creates each
 * new rule bound to the same worksheet and default style. Add with arguments sets the type,
 * operator and operands before the rule enters the list, so each setter already reports its change
 * to the worksheet.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class ConditionalFormatCollection : IConditionalFormatCollection
	{
		Worksheet worksheet;
		IStyle defaultStyle;
		List<IConditionalFormat> list;

		internal ConditionalFormatCollection(Worksheet worksheet, IStyle defaultStyle)
		{
			this.worksheet = worksheet;
			this.defaultStyle = defaultStyle;

			this.list = new List<IConditionalFormat>();
		}

		public IEnumerator<IConditionalFormat> GetEnumerator()
		{
			return list.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Appends an existing rule as it is, without creating one or binding it to this
		/// collection's worksheet.
		/// </summary>
		internal void AddInternal(IConditionalFormat item)
		{
			list.Add(item);
		}

		public IConditionalFormat Add()
		{
			var added = new ConditionalFormat(worksheet, defaultStyle);
			list.Add(added);
			return added;
		}

		public IConditionalFormat Add(ConditionalFormatType type, ComparisonOperator op, string first, string second)
		{
			var added = new ConditionalFormat(worksheet, defaultStyle);
			added.Type = type;
			added.Operator = op;
			added.First = first;
			added.Second = second;
			list.Add(added);
			return added;
		}

		public void Remove(IConditionalFormat format)
		{
			// A rule that is not in the list leaves the list unchanged.
			var removed = list.Remove(format);
		}

		public void Clear()
		{
			list.Clear();
		}

		public bool HasMixedConditions
		{
			get
			{
				return false;
			}
		}

		public int Count
		{
			get
			{
				return list.Count;
			}
		}

		public IConditionalFormat this[int index]
		{
			get { return list[index]; }
		}
	}
}
