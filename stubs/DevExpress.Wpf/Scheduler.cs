// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.XtraScheduler;

namespace DevExpress.XtraScheduler
{
    public enum SchedulerViewType { Day, WorkWeek, Week, Month, Timeline, Gantt, FullWeek, Agenda }

    public enum UsedAppointmentType { None, All, Custom, NonRecurring, Recurring }

    public enum AllowDisplayAppointmentForm { Auto, Always, Never }

    public enum AppointmentType { Normal, Pattern, Occurrence, ChangedOccurrence, DeletedOccurrence }

    public interface IPersistentObject
    {
        CustomFieldCollection CustomFields { get; }
    }

    /// <summary>
    /// Values an object carries beside its own fields, by name; a missing name reads null.
    /// </summary>
    public class CustomFieldCollection
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public object this[string name] { get => values.TryGetValue(name, out var v) ? v : null; set => values[name] = value; }
    }

    public class Appointment : IPersistentObject
    {
        public Appointment(AppointmentType type) => Type = type;
        public AppointmentType Type { get; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool AllDay { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public object LabelKey { get; set; }
        public CustomFieldCollection CustomFields { get; } = new CustomFieldCollection();
    }

    public class TimeInterval
    {
        public TimeInterval(DateTime start, DateTime end) { Start = start; End = end; }
        public DateTime Start { get; }
        public DateTime End { get; }
        public bool Contains(TimeInterval interval) => interval.Start >= Start && interval.End <= End;
    }

    public class AppointmentBaseCollection : List<Appointment> { }
}

namespace DevExpress.Xpf.Scheduler
{
    /// <summary>
    /// A calendar of the appointments in its storage, in the active view.
    /// </summary>
    public class SchedulerControl : Control
    {
        public static readonly DependencyProperty StorageProperty = DependencyProperty.Register(nameof(Storage), typeof(SchedulerStorage), typeof(SchedulerControl));
        public static readonly DependencyProperty ActiveViewTypeProperty = DependencyProperty.Register(nameof(ActiveViewType), typeof(SchedulerViewType), typeof(SchedulerControl),
            new PropertyMetadata(SchedulerViewType.Day, (d, e) => ((SchedulerControl)d).ActiveViewChanged?.Invoke(d, EventArgs.Empty)));
        public static readonly DependencyProperty StartProperty = DependencyProperty.Register(nameof(Start), typeof(DateTime), typeof(SchedulerControl));
        public SchedulerStorage Storage { get => (SchedulerStorage)GetValue(StorageProperty); set => SetValue(StorageProperty, value); }
        public SchedulerViewType ActiveViewType { get => (SchedulerViewType)GetValue(ActiveViewTypeProperty); set => SetValue(ActiveViewTypeProperty, value); }
        public DateTime Start { get => (DateTime)GetValue(StartProperty); set => SetValue(StartProperty, value); }
        public SchedulerOptionsCustomization OptionsCustomization { get; } = new SchedulerOptionsCustomization();
        public AppointmentBaseCollection SelectedAppointments { get; } = new AppointmentBaseCollection();
        public TimeInterval SelectedInterval { get; set; }

        public event EventHandler ActiveViewChanged;
        public event EventHandler SelectionChanged;
    }

    public class SchedulerOptionsCustomization
    {
        public UsedAppointmentType AllowAppointmentCopy { get; set; }
        public UsedAppointmentType AllowAppointmentCreate { get; set; }
        public UsedAppointmentType AllowAppointmentDelete { get; set; }
        public UsedAppointmentType AllowAppointmentDrag { get; set; }
        public UsedAppointmentType AllowAppointmentDragBetweenResources { get; set; }
        public UsedAppointmentType AllowAppointmentEdit { get; set; }
        public UsedAppointmentType AllowInplaceEditor { get; set; }
        public AllowDisplayAppointmentForm AllowDisplayAppointmentForm { get; set; }
    }

    public class SchedulerStorage : FrameworkContentElement
    {
        public static readonly DependencyProperty AppointmentStorageProperty = DependencyProperty.Register(nameof(AppointmentStorage), typeof(AppointmentStorage), typeof(SchedulerStorage));
        public AppointmentStorage AppointmentStorage { get => (AppointmentStorage)GetValue(AppointmentStorageProperty); set => SetValue(AppointmentStorageProperty, value); }
    }

    /// <summary>
    /// The appointments, their labels (colour and name) and the custom fields mapped onto them.
    /// </summary>
    public class AppointmentStorage : FrameworkContentElement
    {
        public List<Appointment> Items { get; } = new List<Appointment>();
        public int Count => Items.Count;
        public Collection<SchedulerCustomFieldMapping> CustomFieldMappings { get; } = new Collection<SchedulerCustomFieldMapping>();
        public AppointmentLabelCollection Labels { get; } = new AppointmentLabelCollection();
        public Appointment CreateAppointment(AppointmentType type) => new Appointment(type);
        public void Add(Appointment appointment) => Items.Add(appointment);
        public void Clear() => Items.Clear();
    }

    public class SchedulerCustomFieldMapping
    {
        public SchedulerCustomFieldMapping(string name, string member) { Name = name; Member = member; }
        public string Name { get; }
        public string Member { get; }
    }

    public class AppointmentLabel
    {
        public Color Color { get; set; }
        public string DisplayName { get; set; }
    }

    public class AppointmentLabelCollection : Collection<AppointmentLabel>
    {
        public void Add(Color color, string displayName) => Add(new AppointmentLabel { Color = color, DisplayName = displayName });
    }
}
