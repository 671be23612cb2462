using System;
using IxvoTran.Scheduling;

// Associates item with its occurence index.
// Item and recurrenceIndex define a specific occurence of 
// the item master, if any. For non recurrent items the
// trueItem is the Master and the recurrenceIndex is -1.
// The occurence is the item itself the if the item is not
// master (the item is not recurrent or it is an exception).
// In these cases, the master and recurrenceIndex are
// derived both from trueItem.
sealed class RecurrenceKey
{
    private Item item;
    private Item trueItem;
    private int recurrenceIndex;

    public RecurrenceKey(Item item)
    {
        // trueItem keeps the passed item, while item holds the recurrence master for any recurring
        // state.
        trueItem = item;

        if (Equals(item.RecurrenceState, RecurrenceState.None))
        {
            this.item = item;
            // -1 marks a non-recurring item and never matches a real occurrence index.
            this.recurrenceIndex = -1;
        }
        else
        {
            this.item = item.Recurrence.Master;
            recurrenceIndex = item.OccurrenceIndex;
        }
    }

    public override bool Equals(object obj)
    {
        Item item = null;
        if (obj is Item)
        {
            item = obj as Item;
        }
        // A key compares by its TrueItem, so a key and the item it was built from are equal.
        if (obj is RecurrenceKey)
        {
            item = (obj as RecurrenceKey).TrueItem;
        }

        if (item == null)
        {
            return false;
        }

        // Non-recurring items match only by reference to the stored item.
        if (Equals(item.RecurrenceState, RecurrenceState.None))
        {
            return (object)this.item == (object)item;
        }

        // An occurrence never equals an exception, even with the same master and index.
        if ((this.trueItem.RecurrenceState == RecurrenceState.Occurrence &&
            item.RecurrenceState == RecurrenceState.Exception) ||
            (item.RecurrenceState == RecurrenceState.Occurrence &&
            this.trueItem.RecurrenceState == RecurrenceState.Exception))
        {
            return false;
        }

        return (object)item.Recurrence.Master == (object)this.item &&
            item.OccurrenceIndex == recurrenceIndex;
    }

    public override int GetHashCode()
    {
        // Equal keys share master and index, so the hash agrees with Equals for keys; a raw Item
        // compared through Equals may hash differently.
        return item.GetHashCode() ^ recurrenceIndex;
    }

    public Item Item
    {
        get { return this.item; }
    }

    public Item TrueItem
    {
        get { return trueItem; }
    }

    public int RecurrenceIndex
    {
        get { return recurrenceIndex; }
    }
}
