/*
 * Turns a schedule Item into a comparison key: a non-recurring item stands for itself with index
 * -1, and any other item is keyed by its recurrence master plus occurrence index. Equals and
 * GetHashCode use that key, so distinct Item objects for the same occurrence match, and Represents
 * does the comparison.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxvoTran.Scheduling;

#pragma warning disable 1591

namespace IxvoTran.Scheduling.Silverlight
{
	/// <exclude/>
	internal sealed class UniqueItem
	{
		public UniqueItem(Item item)
		{
			_trueItem = item;

			if (item.RecurrenceState == RecurrenceState.None)
			{
				_item = item;
				_index = -1;
			}
			else
			{
				_item = item.Recurrence.Master;
				_index = item.OccurrenceIndex;
			}
		}

		public override int GetHashCode()
		{
			// A plain item hashes as its own hash XOR -1.
			return _item.GetHashCode() ^ _index;
		}

		public override bool Equals(object obj)
		{
			UniqueItem item = (obj as UniqueItem);
			if (item == null)
				return false;
			else if (this == item)
				return true;
			else
				return Represents(item.TrueItem);
		}

		public bool Represents(Item item)
		{
			return Represents(item, true);
		}

		public bool Represents(Item item, bool exceptionIsDifferent)
		{
			if (item == null)
				return false;
			else if (item.RecurrenceState == RecurrenceState.None)
				return _item == item;
			else
			{
				if (exceptionIsDifferent)
				{
					// An occurrence and an exception at the same master and index do not match
					// here, but two occurrences or two exceptions go on to the key check.
					if (_trueItem.RecurrenceState == RecurrenceState.Occurrence &&
						item.RecurrenceState == RecurrenceState.Exception ||
						item.RecurrenceState == RecurrenceState.Occurrence &&
						_trueItem.RecurrenceState == RecurrenceState.Exception)
						return false;
				}

				return item.Recurrence.Master == _item && item.OccurrenceIndex == _index;
			}
		}

		public Item Item
		{
			get { return _item; }
		}

		public Item TrueItem
		{
			get { return _trueItem; }
		}

		public int RecurrenceIndex
		{
			get { return _index; }
		}

		private Item _item;
		private Item _trueItem;
		private int _index;
	}
}
