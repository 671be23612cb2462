using System;
using System.Windows;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// The base of the calendar's settings objects (view, cell and timeline settings). Themes style
	/// them through their Style property; a change of one of their dependency properties, or of a
	/// settings or style object they hold, raises Changed so the calendar can refresh what the
	/// property's MetadataFlags say it affects.
	/// </summary>
	public class CalendarSettings : FrameworkElement
	{
		/// <summary>
		/// Raised when a property of these settings, or of a settings or style object they hold,
		/// changes.
		/// </summary>
		internal event EventHandler<UpdateTypeEventArgs> Changed;

		/// <summary>
		/// Copies the settings of another object of the same kind; the derived settings copy the
		/// styles they hold.
		/// </summary>
		internal virtual void CopyFrom(CalendarSettings source)
		{
			Style = source.Style;
		}

		/// <summary>
		/// Raises Changed with the change kind that the flags of the changed property give.
		/// </summary>
		internal void RaiseChanged(MetadataFlags flags)
		{
			LayoutChangeKind kind = LayoutChangeKind.Settings;
			if ((flags & (MetadataFlags.AffectsLayout | MetadataFlags.Grid | MetadataFlags.Timelines)) != 0)
				kind = LayoutChangeKind.Full;
			else if ((flags & MetadataFlags.ItemPositions) != 0)
				kind = LayoutChangeKind.UpdateItems;

			if (Changed != null)
				Changed(this, new UpdateTypeEventArgs(kind));
		}

		private void OnChildChanged(object sender, EventArgs e)
		{
			RaiseChanged(MetadataFlags.AffectsRender);
		}

		/// <summary>
		/// The change callback of the settings properties: a settings or style object that is
		/// replaced is unhooked and the new one hooked, then Changed is raised.
		/// </summary>
		internal static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			CalendarSettings settings = d as CalendarSettings;
			if (settings == null)
				return;

			CalendarSettings oldChild = e.OldValue as CalendarSettings;
			if (oldChild != null)
				oldChild.Changed -= settings.OnChildChanged;
			CalendarSettings newChild = e.NewValue as CalendarSettings;
			if (newChild != null)
				newChild.Changed += settings.OnChildChanged;

			CalendarPropertyMetadata metadata =
				e.Property.GetMetadata(d) as CalendarPropertyMetadata;
			settings.RaiseChanged(metadata != null ? metadata.UpdateType : MetadataFlags.None);
		}

		internal static void HandledSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PropertyChanged(d, e);
		}

		internal static void StyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PropertyChanged(d, e);
		}

		internal static void HandleCalendarStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PropertyChanged(d, e);
		}

		protected static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PropertyChanged(d, e);
		}

		protected static void OnViewPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PropertyChanged(d, e);
		}

		protected static void OnSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PropertyChanged(d, e);
		}

		protected static void OnSettingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PropertyChanged(d, e);
		}

		protected static void OnStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PropertyChanged(d, e);
		}

		protected static void OnCompositePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PropertyChanged(d, e);
		}

		protected static void OnCellSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PropertyChanged(d, e);
		}

		/// <summary>
		/// The coerce callback of the style properties: an unset style reads as a style of its
		/// own, so a getter never returns null.
		/// </summary>
		internal static object CoerceStyle(DependencyObject d, object value)
		{
			return value ?? new CalendarStyle();
		}

		internal static object CoerceCalendarStyle(DependencyObject d, object value)
		{
			return CoerceStyle(d, value);
		}

		protected static object OnCoerceCalendarStyleValue(DependencyObject d, object value)
		{
			return CoerceStyle(d, value);
		}

		protected static object CoerceStyleProperty(DependencyObject d, object value)
		{
			return CoerceStyle(d, value);
		}

		/// <summary>
		/// The coerce callbacks of the cell and timeline settings properties, as CoerceStyle does
		/// for the styles.
		/// </summary>
		protected static object OnCoerceCellSettingsValue(DependencyObject d, object value)
		{
			return value ?? new CellSettings();
		}

		protected static object CoerceDateSchedule(DependencyObject d, object value)
		{
			return OnCoerceCellSettingsValue(d, value);
		}

		protected static object CoerceTimelineSettingsProperty(DependencyObject d, object value)
		{
			return value ?? new TimelineSettings();
		}

		/// <summary>
		/// Keeps a count or period setting within its range, e.g. 0 within 1 to 1000 gives 1.
		/// </summary>
		internal static int Clamp(int value, int min, int max)
		{
			return Math.Max(min, Math.Min(max, value));
		}

		internal static int SafePeriod(int value, int min, int max)
		{
			return Clamp(value, min, max);
		}

		internal static int GetValue(int value, int min, int max)
		{
			return Clamp(value, min, max);
		}
	}
}
