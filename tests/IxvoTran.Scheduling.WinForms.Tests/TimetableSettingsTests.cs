using System;
using System.Globalization;
using IxvoTran.Scheduling.WinForms;
using Xunit;

public class TimetableSettingsTests
{
    [Fact]
    public void TwelveHourTimelineLabelsShowThePlainHour()
    {
        // The settings a theme makes, with the twelve-hour format and no hour format of its own;
        // the timeline labels its hours as TimetableView does.
        TimetableSettings settings = new TimetableSettings(null);
        settings.TwelveHourFormat = State.Enabled;

        string hourText = new DateTime(1, 1, 1, 15, 0, 0).ToString(settings.GetHourFormatText(), CultureInfo.InvariantCulture).Trim();

        Assert.Equal("3", hourText);
    }
}
