using System;
using IxvoTran.Scheduling.WinForms;
using Xunit;

public class SelectionTests
{
    [Fact]
    public void ContainsDayHoldsForTimeSelectedWithinThatDay()
    {
        Selection selection = new Selection(null);
        selection.Set(new DateTime(2026, 1, 5, 10, 0, 0), new DateTime(2026, 1, 5, 14, 0, 0));

        Assert.True(selection.ContainsDay(new DateTime(2026, 1, 5)));
        Assert.False(selection.ContainsDay(new DateTime(2026, 1, 6)));
    }
}
