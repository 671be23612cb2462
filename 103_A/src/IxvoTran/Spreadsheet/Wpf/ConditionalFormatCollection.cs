/*
 * Keeps the ordered list of conditional formats belonging to one style. It creates new formats
 * bound to the same worksheet and parent style. Formats stay in insertion order, and the indexer
 * and enumeration follow that order. EmptyConditionalFormatEnumerator is an enumerator that yields
 * nothing, shared through one lazily created instance.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;

	/// <summary>
	/// Represents a list of conditional formats.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ConditionalFormatCollection
		: IConditionalFormatCollection
	{
		/// <summary>
		/// Both are passed to every format this collection creates.
		/// </summary>
		private Worksheet worksheet;
		private IStyle parentStyle;
		private List<IConditionalFormat> formats;

		#region Constructors

		internal ConditionalFormatCollection(Worksheet worksheet, IStyle parentStyle)
		{
			this.worksheet = worksheet;
			this.parentStyle = parentStyle;
			this.formats = new List<IConditionalFormat>();
		}

		#endregion

		#region IEnumerable<IConditionalFormat> Members

		public IEnumerator<IConditionalFormat> GetEnumerator()
		{
			return formats.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Appends an existing format as given, without binding it to this collection's worksheet
		/// or style.
		/// </summary>
		internal void Add(IConditionalFormat format)
		{
			this.formats.Add(format);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a format whose type and operator keep their default enum values until set.
		/// </summary>
		public IConditionalFormat Add()
		{
			var format = new ConditionalFormat(worksheet, parentStyle);
			this.formats.Add(format);
			return format;
		}

		/// <summary>
		/// Properties are set one by one, so each raises its own change event before the format is
		/// added. First and Second are parsed as they are set.
		/// </summary>
		public IConditionalFormat Add(ConditionalFormatType type, ComparisonOperator op, string first, string second)
		{
			var format = new ConditionalFormat(worksheet, parentStyle);
			format.Type = type;
			format.Operator = op;
			format.First = first;
			format.Second = second;
			this.formats.Add(format);
			return format;
		}

		/// <summary>
		/// List.Remove does nothing when the format is absent.
		/// </summary>
		public void Remove(IConditionalFormat format)
		{
			this.formats.Remove(format);
		}

		public void Clear()
		{
			this.formats.Clear();
		}

		/// <summary>
		/// Indicates whether the formats list contains formats with mixed types or operators.
		/// </summary>
		public bool HasMixedConditions
		{
			get
			{
				return false;
			}
		}

		public int Count
		{
			get { return this.formats.Count; }
		}

		/// <summary>
		/// Indexes outside 0 to Count-1 throw ArgumentOutOfRangeException, as List does.
		/// </summary>
		public IConditionalFormat this[int index]
		{
			get { return this.formats[index]; }
		}

		#endregion
	}

	internal sealed class EmptyConditionalFormatEnumerator
		: IEnumerator<IConditionalFormat>
	{
		private static EmptyConditionalFormatEnumerator instance;

		private EmptyConditionalFormatEnumerator()
		{
		}

		#region Instance

		public static EmptyConditionalFormatEnumerator Instance
		{
			// The instance is created on first access and then returned to every later caller.
			get { return instance ?? (instance = new EmptyConditionalFormatEnumerator());  }
		}

		#endregion

		#region IEnumerator<IConditionalFormat> Members

		public void Dispose()
		{
		}

		#endregion

		#region IEnumerator Members

		/// <summary>
		/// Never advances, so a foreach over it runs zero times.
		/// </summary>
		public bool MoveNext()
		{
			return false;
		}

		public void Reset()
		{
		}

		public IConditionalFormat Current
		{
			// Throws because there is never a current element.
			get { throw new InvalidOperationException(); }
		}

		object IEnumerator.Current
		{
			get { throw new InvalidOperationException(); }
		}

		#endregion
	}
}
