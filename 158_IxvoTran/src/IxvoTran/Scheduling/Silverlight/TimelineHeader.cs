/*
 * A templated control whose Calendar and Settings dependency properties are registered once in the
 * static constructor with null defaults; any code may read them, but only this assembly can set
 * them. The constructor sets the default style key to this type so that the style defined for this
 * control is applied.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Represents a header cell displaying timeline data.
	/// </summary>
	public class TimelineHeader : Control
	{
		/// <summary>
		/// Cached type used as the owner in both registrations and as the default style key.
		/// </summary>
		private static readonly Type ThisType = typeof(TimelineHeader);

		public static readonly DependencyProperty CalendarProperty;
		public static readonly DependencyProperty SettingsProperty;

		static TimelineHeader()
		{
			CalendarProperty = DependencyProperty.Register(
				"Calendar", typeof(Calendar), ThisType, new PropertyMetadata(null));
			SettingsProperty = DependencyProperty.Register(
				"Settings", typeof(TimelineSettings), ThisType, new PropertyMetadata(null));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TimelineHeader" /> class.
		/// </summary>
		public TimelineHeader()
		{
			this.DefaultStyleKey = ThisType;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
		}

		public Calendar Calendar
		{
			get { return (Calendar)GetValue(CalendarProperty); }
			internal set { this.SetValue(CalendarProperty, value); }
		}

		public TimelineSettings Settings
		{
			get { return (TimelineSettings)GetValue(SettingsProperty); }
			internal set { this.SetValue(SettingsProperty, value); }
		}
	}
}
