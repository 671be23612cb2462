using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;
using Converters;

namespace IxvoTran.Scheduling.WebForms
{
	[
	ParseChildren(true),
	TypeConverter(typeof(ExpandableObjectConverter)),
	PersistChildren(false)
	]
	public class CellSettings : ViewSettings, ICloneable
	{
		internal CellSettings(
			Calendar c, CellKinds kind)
			: base(c)
		{
		}

		Style _commonStyle;
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(
			DesignerSerializationVisibility.Content),
		NotifyParentProperty(true),
		Description("The default appearance settings of calendar elements."),
		DefaultValue(null)
]
		public override Style Style
		{
			get
			{
				// The style is created lazily on first read, so even a read raises a layout change
				// and later edits raise style changes.
				if (_commonStyle == null)
				{
					_commonStyle = new Style();
					_commonStyle.Changed += OnStyleChanged;
					// A style created after tracking has started has to start tracking too, or its
					// later edits would be lost from view state.
					if (IsTrackingViewState)
						((IStateManager)_commonStyle).TrackViewState();
					OnViewChanged(ChangeSources.Settings, UpdateKind.Layout);
				}

				return _commonStyle;
			}
		}

		private bool ShouldSerializeStyle()
		{
			return Style.ShouldSerialize();
		}

		private void ResetStyle()
		{
			Style.Reset();
		}

		HeaderStyle _headerStyle;
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(
			DesignerSerializationVisibility.Content),
		NotifyParentProperty(true),
		Description("The default appearance settings of calendar elements."),
		DefaultValue(null)
]
		public HeaderStyle HeaderStyle
		{
			get
			{
				// Created lazily like Style, with the same tracking and change rules.
				if (_headerStyle == null)
				{
					_headerStyle = new HeaderStyle();
					_headerStyle.Changed += OnStyleChanged;
					if (IsTrackingViewState)
						((IStateManager)_headerStyle).TrackViewState();
					OnViewChanged(ChangeSources.Settings, UpdateKind.Layout);
				}

				return _headerStyle;
			}
		}

		private bool ShouldSerializeHeaderStyle()
		{
			return HeaderStyle.ShouldSerialize();
		}

		private void ResetHeaderStyle()
		{
			HeaderStyle.Reset();
		}

		/// <summary>
		/// Gets or sets the size of the cell header in Unit(s).
		/// </summary>
		[
		DefaultValue(typeof(Unit), ""),
		NotifyParentProperty(true),
		Description("The size of the cell header in Unit(s).")
]
		public Unit HeaderSize
		{
			get
			{
				object val = this.ViewState["HeaderSize"];
				if (val == null)
					return Unit.Empty;
				return (Unit)val;
			}
			set
			{
				// A Unit whose Value is -1 acts as a "clear" request and removes the stored size;
				// any other negative value is rejected.
				if (value.Value != -1)
				{
					if (value.Value < 0)
						throw new ArgumentException("HeaderSize property must be a nonnegative value");
				}
				// Clearing also raises a layout change, so the layout is refreshed at once.
				if (value.Value == -1)
				{
					ViewState.Remove("HeaderSize");
				}
				else
				{
					this.ViewState["HeaderSize"] = value;
				}
				OnViewChanged(ChangeSources.Settings, UpdateKind.Layout);
			}
		}

		/// <summary>
		/// 	<para>
		/// Gets or sets the position of the cell header - top or left.</para>
		/// </summary>
		[
		DefaultValue(Position.Top),
		NotifyParentProperty(true),
		Description("The position of the cell header.")
]
		internal Position HeaderPosition
		{
			get
			{
				object val = this.ViewState["HeaderPos"];
				if (val == null)
					return Position.Top;
				return (Position)val;
			}
			set
			{
				// Top is the default, so storing it would only add to view state; Unspecified is
				// treated the same way.
				if (value == Position.Top || value == Position.Unspecified)
				{
					ViewState.Remove("HeaderPos");
				}
				else
				{
					this.ViewState["HeaderPos"] = value;
					OnViewChanged(ChangeSources.Settings, UpdateKind.Layout);
				}
			}
		}

		/// <summary>
		/// Gets or sets the format used to convert date/time values
		/// to a string that is shown to the user in the scheduler.
		/// </summary>
		/// <returns>
		/// A string that describes the format of date and time values in the scheduler.
		/// </returns>
		[
		DefaultValue("d "),
		RefreshProperties(RefreshProperties.Repaint),
		Description("The format of date and time values in the calendar."),
		NotifyParentProperty(true)
]
		public string GeneralFormat
		{
			get
			{
				object val = this.ViewState["GeneralFmt"];
				if (val == null)
					return "";
				return (string)val;
			}
			set
			{
				// An empty format is never stored, which keeps ShouldSerialize false for formats
				// left at the default.
				if (value == "")
				{
					ViewState.Remove("GeneralFmt");
				}
				else
				{
					this.ViewState["GeneralFmt"] = value;
					OnViewChanged(ChangeSources.Settings, UpdateKind.Layout);
				}
			}
		}

		/// <summary>
		/// Gets or sets the format used to convert a date/time value
		/// to a string for the first day of each month.
		/// </summary>
		/// <returns>
		/// A string that describes the format of the first day of each month.
		/// </returns>
		[
		DefaultValue("d "),
		RefreshProperties(RefreshProperties.Repaint),
		Description("The format of the first day of each month."),
		NotifyParentProperty(true)
]
		public string FirstDayOfMonthFormat
		{
			get
			{
				object val = this.ViewState["FirstDayOfMonthFmt"];
				if (val == null)
					return "";
				return (string)val;
			}
			set
			{
				if (value == "")
				{
					ViewState.Remove("FirstDayOfMonthFmt");
				}
				else
				{
					this.ViewState["FirstDayOfMonthFmt"] = value;
					OnViewChanged(ChangeSources.Settings, UpdateKind.Layout);
				}
			}
		}

		/// <summary>
		/// Gets or sets the format used to convert a date/time value
		/// to a string for the first day of each year.
		/// </summary>
		/// <returns>
		/// A string that describes the format of the first day of each year.
		/// </returns>
		[
		DefaultValue("d "),
		RefreshProperties(RefreshProperties.Repaint),
		Description("The format of the first day of each year."),
		NotifyParentProperty(true)
]
		public string FirstDayOfYearFormat
		{
			get
			{
				string f = (string)this.ViewState["FirstDayOfYearFmt"];
				return f != null ? f : "";
			}
			set
			{
				if (value == "")
				{
					ViewState.Remove("FirstDayOfYearFmt");
				}
				else
				{
					this.ViewState["FirstDayOfYearFmt"] = value;
					OnViewChanged(ChangeSources.Settings, UpdateKind.Layout);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies how the current cell 
		/// is highlighted in the calendar.
		/// </summary>
		/// <returns>
		/// Value that determines the highlighting of the current cell.
		/// </returns>
		[
		DefaultValue(State.Disabled),
		Description("Specifies whether the current data is underlined in the header."),
		NotifyParentProperty(true)
]
		public State ShowToday
		{
			get
			{
				object val = this.ViewState["ShowToday"];
				if (val == null)
					return State.Disabled;
				return (State)val;
			}
			set
			{
				// Disabled and Unspecified both fall back to the default, so reading back after
				// setting Unspecified returns Disabled.
				if (value == State.Disabled
				  || value == State.Unspecified)
				{
					ViewState.Remove("ShowToday");
				}
				else
				{
					this.ViewState["ShowToday"] = value;
					OnViewChanged(ChangeSources.Settings, UpdateKind.Layout);
				}
			}
		}

		/// <summary>
		/// Gets or sets the color that is used to fill the current cell's header.
		/// </summary>
		/// <returns>
		/// The fill color of the current cell's header.
		/// </returns>
		[
		TypeConverter(typeof(WebColorConverter)),
		DefaultValue(typeof(Color), "#FFBE50"),
		Description("The color used to fill the header of the current cell."),
		NotifyParentProperty(true)
]
		public Color TodayFillColor
		{
			get
			{
				object val = this.ViewState["TodayFillColor"];
				if (val == null)
					return Color.FromArgb(255, 190, 80);
				return (Color)val;
			}
			set
			{
				// Setting the default color removes the entry instead of storing it, so
				// ShouldSerialize stays false.
				if (value.Equals(Color.FromArgb(255, 190, 80)))
				{
					ViewState.Remove("TodayFillColor");
				}
				else
				{
					this.ViewState["TodayFillColor"] = value;
					OnViewChanged(ChangeSources.Settings, UpdateKind.Layout);
				}
			}
		}

		/// <summary>
		/// Gets or sets the color used to mark the current cell.
		/// </summary>
		/// <returns>
		/// Current cell color.
		/// </returns>
		[
		TypeConverter(typeof(WebColorConverter)),
		Description("The color used to paint the border that marks the current cell."),
		NotifyParentProperty(true),
		DefaultValue(typeof(Color), "Orange")
]
		public Color TodayColor
		{
			get
			{
				object val = this.ViewState["TodayColor"];
				if (val == null)
					return Color.Orange;
				return (Color)val;
			}
			set
			{
				if (value.Equals(Color.Orange))
				{
					ViewState.Remove("TodayColor");
				}
				else
				{
					this.ViewState["TodayColor"] = value;
					OnViewChanged(ChangeSources.Settings, UpdateKind.Layout);
				}
			}
		}

		/// <summary>
		/// Gets or sets the margin between cell header and content.
		/// </summary>
		/// <returns>
		/// A int value that represents the distance between the
		/// cell's border and its content.
		/// </returns>
		[
		DefaultValue(0),
		Description("The distance between the cell border and its content."),
		NotifyParentProperty(true)
]
		public int Margin
		{
			get
			{
				if (ViewState["Margin"] == null)
					return 0;
				return (int)ViewState["Margin"];
			}
			set
			{
				// -1 clears the stored margin and falls back to 0; other negative values throw
				// through ScheduleDateHelpers.
				if (value != -1)
				{
					if (value < 0)
					{
						object[] args = new object[] { value, StringTable.GetString(25942), 0 };
						ScheduleDateHelpers.ThrowArgumentOutOfRange(
							StringTable.GetString(884),
							MessageResolver.GetMessage(StringTable.GetString(7990), args));
					}
				}
				else
				{
					// Like HeaderSize, clearing the margin still raises a layout change.
					ViewState.Remove("Margin");
					OnViewChanged(ChangeSources.Settings, UpdateKind.Layout);
					return;
				}
				ViewState["Margin"] = value;
				OnViewChanged(ChangeSources.Settings, UpdateKind.Layout);
			}
		}


		/// <summary>
		/// True when any setting differs from its default, because defaults are removed from view
		/// state instead of stored.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return
				ShouldSerializeStyle()
				|| ShouldSerializeHeaderStyle()
				|| ViewState["HeaderSize"] != null
				|| ViewState["HeaderPos"] != null
				|| ViewState["GeneralFmt"] != null
				|| ViewState["FirstDayOfMonthFmt"] != null
				|| ViewState["FirstDayOfYearFmt"] != null
				|| ViewState["ShowToday"] != null
				|| ViewState["TodayFillColor"] != null
				|| ViewState["TodayColor"] != null
				|| ViewState["Margin"] != null;
		}

		/// <summary>
		/// Removes every key that ShouldSerialize checks, so ShouldSerialize is false afterwards
		/// unless a style still reports content.
		/// </summary>
		internal void Reset()
		{
			ResetStyle();
			ResetHeaderStyle();
			ViewState.Remove("HeaderSize");
			ViewState.Remove("HeaderPos");
			ViewState.Remove("GeneralFmt");
			ViewState.Remove("FirstDayOfMonthFmt");
			ViewState.Remove("FirstDayOfYearFmt");
			ViewState.Remove("ShowToday");
			ViewState.Remove("TodayFillColor");
			ViewState.Remove("TodayColor");
			ViewState.Remove("Margin");
		}

		void OnStyleChanged(object sender, EventArgs e)
		{
			OnViewChanged(ChangeSources.Settings, UpdateKind.Style);
		}

		#region ICloneable Members

		/// <summary>
		/// Creates a new CellSettings object that is a copy of the current instance.
		/// </summary>
		public object Clone()
		{
			// The kind argument is not stored by the constructor, so passing Normal has no effect
			// on the copy.
			CellSettings clone = new CellSettings(this.Calendar, CellKinds.Normal);
			clone.FirstDayOfMonthFormat = this.FirstDayOfMonthFormat;
			clone.FirstDayOfYearFormat = this.FirstDayOfYearFormat;
			clone.GeneralFormat = this.GeneralFormat;
			clone.HeaderPosition = this.HeaderPosition;
			clone.HeaderSize = this.HeaderSize;
			clone.ShowToday = this.ShowToday;
			clone.TodayColor = this.TodayColor;
			clone.TodayFillColor = this.TodayFillColor;
			clone.Margin = this.Margin;
			// Both the common style and the header style are copied.
			clone.Style.SetProperties(this.Style.GetProperties());
			clone.HeaderStyle.SetProperties(this.HeaderStyle.GetProperties());
			return clone;
		}

		#endregion


		#region IStateManager Members

		/// <summary>
		/// The keys are loaded first and the nested style states are then read back from the
		/// "commonStyle" and "headerStyle" entries.
		/// </summary>
		public override void LoadViewState(object state)
		{
			if (state != null)
			{
				((IStateManager)ViewState).LoadViewState(state);
				base.LoadViewState(state);

				// Reading Style here creates it if needed, so the nested state has an object to
				// load into.
				if (this.ViewState["commonStyle"] != null)
					((IStateManager)this.Style).LoadViewState(this.ViewState["commonStyle"]);
				if (this.ViewState["headerStyle"] != null)
					((IStateManager)this.HeaderStyle).LoadViewState(this.ViewState["headerStyle"]);

			}
		}

		/// <summary>
		/// The nested style states are stored in the settings' own view state before it is saved,
		/// so a single object carries everything; a style that was never created leaves no stale
		/// entry behind.
		/// </summary>
		public override object SaveViewState()
		{
			if (_commonStyle != null)
				this.ViewState["commonStyle"] = ((IStateManager)_commonStyle).SaveViewState();
			else
				ViewState.Remove("commonStyle");
			if (_headerStyle != null)
				this.ViewState["headerStyle"] = ((IStateManager)_headerStyle).SaveViewState();
			else
				ViewState.Remove("headerStyle");

			object baseState = base.SaveViewState();
			return ((IStateManager)ViewState).SaveViewState();
		}

		/// <summary>
		/// Styles that already exist are tracked here; ones created later start tracking in their
		/// getters.
		/// </summary>
		public override void TrackViewState()
		{
			if (_commonStyle != null)
				((IStateManager)_commonStyle).TrackViewState();
			if (_headerStyle != null)
				((IStateManager)_headerStyle).TrackViewState();
			base.TrackViewState();

		}

		#endregion
	}
}
