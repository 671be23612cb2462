#if XAMARIN
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using IxvoTran.Scheduling;

/// <summary>
/// A theme that holds its own settings objects, made with the settings' defaults; LoadSettingsFromXml reads
/// setting values from an XML document (Theme.LoadFromXml): each element under the root names
/// one of the theme's settings (MonthSettings, TimetableSettings…), each of its attributes one
/// of that settings' properties, in invariant text.
/// </summary>
internal sealed class DefaultSettingsTheme : Theme
{
    private readonly MonthSettings monthSettings;
    private readonly ListViewSettings listViewSettings;
    private readonly ResourceViewSettings resourceViewSettings;
    private readonly TimetableSettings timetableSettings;
    private readonly WeekRangeSettings weekRangeSettings;
    private readonly ItemSettings itemSettings;
    private readonly Style selectedElementsStyle = new Style();

    internal DefaultSettingsTheme()
    {
        monthSettings = CreateMonthSettings();
        listViewSettings = CreateListViewSettings();
        resourceViewSettings = CreateResourceViewSettings();
        timetableSettings = CreateTimetableSettings();
        weekRangeSettings = CreateWeekRangeSettings();
        itemSettings = CreateItemSettings();
    }

    public override MonthSettings MonthSettings => monthSettings;

    public override ListViewSettings ListViewSettings => listViewSettings;

    public override ResourceViewSettings ResourceViewSettings => resourceViewSettings;

    public override TimetableSettings TimetableSettings => timetableSettings;

    public override WeekRangeSettings WeekRangeSettings => weekRangeSettings;

    public override ItemSettings ItemSettings => itemSettings;

    public override State SelectionEnabled => State.Enabled;

    public override Style SelectionSelectedElementsStyle => selectedElementsStyle;

    public override State SelectionAllowMultiple => State.Enabled;

    internal void LoadSettingsFromXml(XDocument document)
    {
        foreach (XElement element in document.Root.Elements())
        {
            PropertyInfo settingsProperty = typeof(Theme).GetProperty(element.Name.LocalName);
            object settings = settingsProperty?.GetValue(this);
            if (settings == null)
                continue;

            foreach (XAttribute attribute in element.Attributes())
            {
                PropertyInfo property = settings.GetType().GetProperty(attribute.Name.LocalName);
                if (property == null || !property.CanWrite)
                    continue;

                Type type = property.PropertyType;
                object value = type.IsEnum ? Enum.Parse(type, attribute.Value) :
                    Convert.ChangeType(attribute.Value, type, System.Globalization.CultureInfo.InvariantCulture);
                property.SetValue(settings, value);
            }
        }
    }
}
#endif
