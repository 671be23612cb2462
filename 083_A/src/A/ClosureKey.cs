using System;
using System.Collections.Generic;
using IxvoTran.Scheduling;

namespace A
{
	/// <summary>
	/// Identifies an item or an occurrence of a recurrence.
	/// </summary>
	internal sealed class ClosureKey
	{
		/// <summary>
		/// Constructs a ClosureKey instance.
		/// </summary>
		/// <param name="item">An item displayed in a calendar.</param>
		public ClosureKey(Item item)
		{
			this.trueItem = item;

			// Normal items are their own master and use index -1. Occurrences and exceptions are
			// keyed by their recurrence's master and their occurrence index.
			if (item.RecurrenceState == RecurrenceState.Normal)
			{
				this.masterItem = item;
				this.recurrenceIndex = -1;
			}
			else
			{
				this.masterItem = item.Recurrence.Master;
				this.recurrenceIndex = item.OccurrenceIndex;
			}
		}

		/// <summary>
		/// Returns a hash code for this ClosureKey.
		/// </summary>
		/// <returns>Hashcode for this ClosureKey.</returns>
		public override int GetHashCode()
		{
			// The hash uses only the master and the index, never the exact instance, so an
			// occurrence and its exception with the same index hash alike.
			return this.masterItem.GetHashCode() ^ this.recurrenceIndex;
		}

		/// <summary>
		/// Tests for equality of the passed parameter with this object.
		/// </summary>
		/// <param name="obj">Object to test for equality with this object.</param>
		/// <returns>True if passed object is equal to this object, otherwise false.</returns>
		public override bool Equals(object obj)
		{
			ClosureKey key = obj as ClosureKey;
			if (key == null) return false;
			if (this == key) return true;

			// Comparing against the other key's original item means two keys can differ while
			// their hashes match. This happens when one is an occurrence and the other an
			// exception with the same index, because the exception check is applied.
			return Equals(key.TrueItem);
		}

		/// <summary>
		/// Tests whether passed item corresponds to this closure key.
		/// </summary>
		/// <param name="item">Item to test.</param>
		/// <returns>True if item corresponds to key, otherwise false.</returns>
		public bool Equals(Item item)
		{
			return Equals(item, true);
		}


		/// <summary>
		///	Tests whether passed item corresponds to this closure key.
		/// </summary>
		/// <param name="checkException">If True and key or item is a recurrence exception -
		/// returns False. 
		/// This is used to check if a calendar item is tied to specified closure.</param>
		/// <param name="item">Item to test.</param>
		/// <returns>True if item corresponds to key, otherwise false.</returns>
		public bool Equals(Item item, bool checkException)
		{
			if (item == null) return false;

			// For a normal item only identity with the master counts, so a recurring item never
			// equals a key built from a normal item.
			if (item.RecurrenceState == RecurrenceState.Normal)//if not a recurrence
			{				
				return this.masterItem == item;
			}

			if (checkException)
			{
				// With checkException set, an occurrence and an exception never match, even when
				// they share master and index.
				if (this.trueItem.RecurrenceState == RecurrenceState.Occurrence && item.RecurrenceState == RecurrenceState.Exception ||
					item.RecurrenceState == RecurrenceState.Occurrence && this.trueItem.RecurrenceState == RecurrenceState.Exception)
				{
					return false;
				}
			}

			if (item.Recurrence.Master == this.masterItem)
			{
				return item.OccurrenceIndex == this.recurrenceIndex;
			}

			return false;
		}

		/// <summary>
		/// Gets the master item of the closure.
		/// </summary>
		public Item Item
		{
			get
			{
				return this.masterItem;
			}
		}

		/// <summary>
		/// Gets the item that was passed to the ClosureKey constructor.
		/// </summary>
		public Item TrueItem
		{
			get
			{
				return this.trueItem;
			}
		}

		/// <summary>
		/// Gets the recurrence (occurrence) index of the item.
		/// </summary>
		public int RecurrenceIndex
		{
			get
			{
				return this.recurrenceIndex;
			}
		}

		#region Private fields

		/// <summary>
		/// Master item of the closure.
		/// </summary>
		private Item masterItem;

		/// <summary>
		/// Item that was passed to ClosureKey constructor.
		/// </summary>
		private Item trueItem;

		/// <summary>
		/// Recurrence index of item.
		/// </summary>
		private int recurrenceIndex;

		#endregion
	}

	/// <summary>
	/// This comparer delegates to the key's own Equals and GetHashCode, so dictionaries using it
	/// follow the same exception rule.
	/// </summary>
	class ClosureKeyComparer : IEqualityComparer<ClosureKey>
	{
		#region IEqualityComparer<ClosureKey> Members

		/// <summary>
		/// Compares two closure keys for equality.
		/// </summary>
		/// <param name="x">First closure key.</param>
		/// <param name="y">Second closure key.</param>
		/// <returns>True if two closure keys are equal, otherwise false.</returns>
		public bool Equals(ClosureKey x, ClosureKey y)
		{
			return x.Equals(y);
		}

		/// <summary>
		/// Computes hash code for specified closure key.
		/// </summary>
		/// <param name="obj">Closure key to  hash.</param>
		/// <returns>Hash code for specified closure.</returns>
		public int GetHashCode(ClosureKey obj)
		{
			return obj.GetHashCode();
		}

		#endregion
	}
}
