using System;
using IxvoTran.Scheduling;
using Xunit;

public class DateCollectionTests
{
    // Dates the target already holds are skipped, so the rest go on at the target's end.
    [Fact]
    public void CopyToSkipsDatesTheTargetHolds()
    {
        DateCollection source = new DateCollection();
        source.Add(new DateTime(2026, 1, 5));
        source.Add(new DateTime(2026, 1, 6));
        DateCollection target = new DateCollection();
        target.Add(new DateTime(2026, 1, 5));

        source.CopyTo(target, target.Count);

        Assert.Equal(new[] { new DateTime(2026, 1, 5), new DateTime(2026, 1, 6) }, target);
    }
}
