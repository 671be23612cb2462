namespace IxvoTran.Scheduling.Silverlight
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using IxvoTran.Scheduling.Global;
    

    /// <summary>
    /// Contains information about changing item through item interactive changing mechanism.
    /// </summary>
    internal class Tool
    {
        /// <summary>
        /// Gets old start time of the item.
        /// </summary>
        List<DateTime> itemOldStartTime;

        /// <summary>
        /// Gets old end time of the item.
        /// </summary>
        List<DateTime> itemOldEndTime;

        /// <summary>
        /// Gets current start time of the item.
        /// </summary>
        List<DateTime> itemCurrentStartTime;

        /// <summary>
        /// Gets current end time of the item.
        /// </summary>
        List<DateTime> itemCurrentEndTime;

        /// <summary>
        /// Gets indicates whether item was all day or not.
        /// </summary>
        List<bool> isAllDay;

        /// <summary>
        /// Gets indicates either to confirm changing or not (by pressing Esc).
        /// </summary>
        List<bool> confirm;

        /// <summary>
        /// active item in selected items list, which was held while dragging
        /// </summary>
        Item activeItem;

        /// <summary>
        /// lanes of item presenters before changing
        /// </summary>
        List<int> oldLane;

        /// <summary>
        /// Resources to which the items were assinged before the interactive change.
        /// </summary>
        List<List<Resource>> oldResources;

        /// <summary>
        /// Gets the items contained in the change.
        /// </summary>
        private Item[] items;

        /// <summary>
        /// Commands that form the tool
        /// </summary>
        List<Command> commands;

        /// <summary>
        /// type of the grouping
        /// </summary>
        GroupType groupType;

        /// <summary>
        /// Recurrence state of the items.
        /// </summary>
        List<RecurrenceState> recurrenceState;

        /// <summary>
        /// Initializes a new instance of the <see cref="Tool"/> class.
        /// </summary>
        /// <param name="itemList">Items for change</param>
        /// <param name="active">Item being dragged.</param>
        /// <param name="gType">Group type</param>
        /// <param name="calendar">Calendar element</param>
        public Tool(Item[] itemList, Item active, GroupType gType, Calendar calendar, bool startComposite)
        {
            // When requested, a composite operation is opened before any StartItemChange below, so
            // the per-item changes fall inside it.
            if (startComposite) calendar.schedule.StartCompositeOperation(); 

            items = itemList;
            itemOldStartTime = new List<DateTime>();
            itemOldEndTime = new List<DateTime>();
            itemCurrentStartTime = new List<DateTime>();
            itemCurrentEndTime = new List<DateTime>();
            isAllDay = new List<bool>();
            confirm = new List<bool>();
            oldLane = new List<int>();
            oldResources = new List<List<Resource>>();
            activeItem = active;
            commands = new List<Command>();
            groupType = gType;
            recurrenceState = new List<RecurrenceState>();

            // Every per-item list is filled in the same order as itemList, so one index refers to
            // the same item across all the lists and Items.
            for (int i = 0; i < itemList.Length; i++)
            {
                oldLane.Add(calendar.GetItemData(itemList[i]).ListLane);
                itemOldStartTime.Add(itemList[i].StartTime);
                itemOldEndTime.Add(itemList[i].EndTime);
                itemCurrentStartTime.Add(itemList[i].StartTime);
                itemCurrentEndTime.Add(itemList[i].EndTime);
                // One change command is started per item and stored at that item's index for later
                // confirmation or undo.
                commands.Add((Command)calendar.schedule.StartItemChange(itemList[i]));
                recurrenceState.Add(itemList[i].RecurrenceState);
                // "All day" here means the item lasts at least 24 hours, e.g. 09:00 to 09:00 the
                // next day counts; 23 hours does not.
                if (itemList[i].EndTime - itemList[i].StartTime >= TimeSpans.FromDays(1))
                    isAllDay.Add(true);
                else
                    isAllDay.Add(false);
                // Changes default to confirmed; a false entry marks that item's change as
                // cancelled.
                confirm.Add(true);

                // oldResources receives an entry only for these four grouping types; under any
                // other grouping it stays empty, and indexing into it would fail.
                if (groupType == GroupType.GroupByContacts)
                {
                    List<Resource> searchCons = new List<Resource>();
                    foreach (Contact c in itemList[i].Contacts)
                        searchCons.Add(c);
                    oldResources.Add(searchCons);
                }
                else if (groupType == GroupType.GroupByLocations)
                {
                    List<Resource> searchLocs = new List<Resource>();
                    // A single-element list is stored even when the location is null, so
                    // GetItemLocation can read index 0.
                    searchLocs.Add(itemList[i].Location);
                    oldResources.Add(searchLocs);
                }
                else if (groupType == GroupType.GroupByTasks)
                {
                    List<Resource> searchTasks = new List<Resource>();
                    searchTasks.Add(itemList[i].Task);
                    oldResources.Add(searchTasks);
                }
                else if (groupType == GroupType.GroupByResources)
                {
                    List<Resource> searchResources = new List<Resource>();
                    foreach (Resource r in itemList[i].Resources)
                        searchResources.Add(r);
                    oldResources.Add(searchResources);
                }       
            }
        }

        /// <summary>
        /// Gets all contacts that were assigned to the item before undo tool.
        /// </summary>
        /// <param name="i">The item.</param>
        /// <returns></returns>
        public List<Contact> GetItemContacts(int i)
        {
            List<Contact> result = new List<Contact>();
            if (groupType == GroupType.GroupByContacts)
            {
                foreach (Contact c in oldResources[i])
                {
                    result.Add(c);
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the location that was assigned to the item before undo tool.
        /// </summary>
        /// <param name="i">The item.</param>
        /// <returns></returns>
        public Location GetItemLocation(int i)
        {
            // Only meaningful under location grouping; otherwise null is returned without touching
            // oldResources.
            if (groupType == GroupType.GroupByLocations)
                return (Location)oldResources[i][0];
            else
                return null;
        }

        /// <summary>
        /// Gets the task that was assigned to the item before undo tool.
        /// </summary>
        /// <param name="i">The item.</param>
        /// <returns></returns>
        public Task GetItemTask(int i)
        {
            if (groupType == GroupType.GroupByTasks)
                return (Task)oldResources[i][0];
            else
                return null;
        }

        /// <summary>
        /// Gets all resources that were assigned to the item before undo tool.
        /// </summary>
        /// <param name="i">The item.</param>
        /// <returns></returns>
        public List<Resource> GetItemResources(int i)
        {
            List<Resource> result = new List<Resource>();

            if (groupType == GroupType.GroupByResources)
            {
                foreach (Resource res in oldResources[i])
                {
                    result.Add(res);
                }
            }
            return result;
        }

        /// <value>Gets old start time of the item.</value>
        public List<DateTime> ItemOldStartTime
        {
            get { return itemOldStartTime; }
        }

        /// <value>Gets old end time of the item.</value>
        public List<DateTime> ItemOldEndTime
        {
            get { return itemOldEndTime; }
        }

        /// <value>Gets current start time of the item.</value>
        public List<DateTime> ItemCurrentStartTime
        {
            get { return itemCurrentStartTime; }
        }

        /// <value>Gets current end time of the item.</value>
        public List<DateTime> ItemCurrentEndTime
        {
            get { return itemCurrentEndTime; }
        }

        /// <value>Gets indicates whether item was all day or not.</value>
        public List<bool> IsAllDay
        {
            get { return isAllDay; }
        }

        /// <value>Gets the item being dragged.</value>
        public Item GetActiveItem
        {
            get { return activeItem; }
        }

        /// <value>Gets the selection start time.</value>
        public DateTime GetSelectionStartTime
        {
            get {
                // MaxValue starts the search so that any item lowers it; with no items MaxValue
                // itself is returned.
                DateTime start = DateTime.MaxValue;
                for (int i = 0; i < items.Length; i++)
                {
                    if (items[i].StartTime < start) start = items[i].StartTime;
                }
                return start; 
            }
        }

        /// <value>Gets the selection end time.</value>
        public DateTime GetSelectionEndTime
        {
            get {
                // MinValue starts the search so that any item raises it; with no items MinValue
                // itself is returned.
                DateTime end = DateTime.MinValue;
                for (int i = 0; i < items.Length; i++)
                {
                    if (items[i].EndTime > end) end = items[i].EndTime;
                }
                return end; 
            }
        }
        /// <value>Gets/sets indicates whether to confirm the changes.</value>
        public List<bool> Confirm
        {
            // The setters replace whole lists; a replacement must keep one entry per item in Items
            // order.
            set { confirm = value; }
            get { return confirm; }
        }

        /// <value>Gets/sets old lane of item.</value>
        public List<int> OldLane
        {
            set { oldLane = value; }
            get { return oldLane; }
        }
        /// <value>Gets/sets old resources of items.</value>
        public List<List<Resource>> OldResources
        {
            set { oldResources = value; }
            get { return oldResources; }
        }

        /// <value>Gets the items assigned to this tool.</value>
        public Item[] Items
        {
            get { return items; }
        }

        /// <value>Gets the commands fof the changes performed on the items.</value>
        public List<Command> Commands
        {
            get { return commands; }
        }

        /// <value>Gets the recurrence states of the items.</value>
        public List<RecurrenceState> RecurrenceState
        {
            get { return recurrenceState; }
        }
    }
}
