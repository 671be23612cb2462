using System;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using Xunit;

/// <summary>
/// The control and most model classes read names, formats and default texts from the hidden
/// string table (StringResources), whose resource the project doesn't hold. The jobs that go
/// through them stop there: the Calendar (every view, hit-testing, mouse and in-place editing,
/// images, data binding, the Excel and PDF exports, themes), Appointment, Task and Contact (the
/// appointment and task dialogs) and the styles that marking a recurrence exception copies.
/// </summary>
public class HiddenStringTableTests
{
    static void AssertStopsAtTable(Action job)
    {
        Exception e = Record.Exception(job);
        Assert.NotNull(e);
        while (e.InnerException != null)
            e = e.InnerException;
        Assert.Contains("StringResources", e.StackTrace);
    }

    [Fact]
    public void JobsThroughTheHiddenTableStopThere()
    {
        AssertStopsAtTable(() => new Calendar());
        AssertStopsAtTable(() => { Theme theme = Theme.Standard; });
        AssertStopsAtTable(() => new Appointment());
        AssertStopsAtTable(() => new Task());
        AssertStopsAtTable(() => new Style().Clone());
    }
}
