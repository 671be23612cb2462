using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using IxvoTran.Scheduling.Wpf;
using Xunit;

public class DateCollectionTests
{
    // The collection sorts what is added; a listener that follows its notifications, as a bound
    // view does, must end with the same dates in the same order.
    [Fact]
    public void ListenerFollowsTheSortedDates()
    {
        DateCollection dates = new DateCollection();
        List<DateTime> seen = new List<DateTime>();
        dates.CollectionChanged += (s, e) =>
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
                seen = dates.ToList();
            else if (e.Action == NotifyCollectionChangedAction.Add)
                seen.InsertRange(e.NewStartingIndex, e.NewItems.Cast<DateTime>());
        };
        dates.Add(new DateTime(2026, 1, 5));
        dates.Add(new DateTime(2026, 1, 2));
        Assert.Equal(dates.ToList(), seen);
    }
}
