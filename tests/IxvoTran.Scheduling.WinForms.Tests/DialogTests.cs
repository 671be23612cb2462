using System;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using Xunit;

public class DialogTests
{
    static T Find<T>(Control form, string name) where T : Control { return (T)form.Controls.Find(name, true)[0]; }

    [Fact]
    public void RecurrenceDialogEditsTheRecurrence()
    {
        Recurrence recurrence = new Recurrence { Pattern = RecurrencePattern.Daily, Days = 3 };
        using (RecurrenceForm form = new RecurrenceForm())
        {
            form.SetRecurrence(recurrence, new DateTime(2026, 1, 5, 9, 0, 0), new DateTime(2026, 1, 5, 10, 0, 0));
            form.Show();
            Assert.True(Find<RadioButton>(form, "radioButtonDaily").Checked);
            Assert.Equal(3, Find<NumericUpDown>(form, "numericUpDownEvery").Value);

            Find<RadioButton>(form, "radioButtonMonthly").PerformClick();
            Assert.True(Find<Panel>(form, "panelMonth").Visible);
            Find<RadioButton>(form, "radioButtonMonth1").PerformClick();
            Find<NumericUpDown>(form, "numericUpDownMonth1Day").Value = 15;
            Find<Button>(form, "buttonOK").PerformClick();

            Assert.Equal(DialogResult.OK, form.DialogResult);
        }
        Assert.Equal(RecurrencePattern.Monthly, recurrence.Pattern);
        Assert.Equal(MonthlyRecurrence.ByDayNumber, recurrence.MonthlyRecurrence);
        Assert.Equal(15, recurrence.DayOfMonth);
    }

    [Fact]
    public void RecurrenceDialogKeepsATimeIntervalRecurrence()
    {
        Recurrence recurrence = new Recurrence { Pattern = RecurrencePattern.ByTimeInterval, Interval = new TimeSpan(0, 2, 30, 0) };
        using (RecurrenceForm form = new RecurrenceForm())
        {
            form.SetRecurrence(recurrence, new DateTime(2026, 1, 5, 9, 0, 0), new DateTime(2026, 1, 5, 10, 0, 0));
            form.Show();
            Find<Button>(form, "buttonOK").PerformClick();
        }
        Assert.Equal(RecurrencePattern.ByTimeInterval, recurrence.Pattern);
        Assert.Equal(new TimeSpan(0, 2, 30, 0), recurrence.Interval);
    }

    [Fact]
    public void LocalizationLoadedFromXmlLabelsTheDialogs()
    {
        LocalizationInfo saved = new LocalizationInfo();
        saved.OKButtonCaption = "Übernehmen";
        XmlDocument document = new XmlDocument();
        saved.SaveToXml(document);

        LocalizationInfo loaded = new LocalizationInfo();
        loaded.LoadFromXml(document);
        using (RecurrenceForm form = new RecurrenceForm(CultureInfo.InvariantCulture.DateTimeFormat, loaded))
            Assert.Equal("Übernehmen", Find<Button>(form, "buttonOK").Text);
    }
}
