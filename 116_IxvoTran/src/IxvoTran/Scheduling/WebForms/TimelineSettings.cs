/*
 * Holds a calendar control's timeline view settings: its unit, units per tick, size, date format
 * and header style. Each real change is reported to the owner through OnViewChanged. Defaults
 * depend on the display mode given at construction: Year mode uses Year and "Y", Month mode uses
 * Month and "m", and any other mode uses Day and "d"; the ShouldSerialize checks and Reset both
 * follow this. For view state, TrackViewState first snapshots the fields, SaveViewState then
 * writes only the fields that differ from that snapshot, and LoadViewState copies saved values
 * back into the fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Web.UI;
using System.ComponentModel;
#pragma warning disable 1591

namespace IxvoTran.Scheduling.WebForms
{
	[ParseChildren(true)]	
	[PersistChildren(false)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TimelineSettings : ViewSettings
	{
		/// <summary>
		/// These view-state keys are shared by the snapshot dictionary and ViewState, so the
		/// snapshot and the saved values always use the same entries.
		/// </summary>
		private static readonly string c_sizeKey = Converters.StringTable.GetString(14845);
		private static readonly string c_unitKey = Converters.StringTable.GetString(43377);
		private static readonly string c_formatKey = Converters.StringTable.GetString(43388);
		private static readonly string c_unitCountKey = Converters.StringTable.GetString(43403);

		private HeaderStyle _headerStyle;
		/// <summary>
		/// Set once by the constructor; it chooses which defaults apply in ShouldSerialize and
		/// Reset.
		/// </summary>
		private Converters.TimelineDefaults _displayMode;
		private TimeUnit _unit;
		private int _unitCount;
		private string _format;
		private int _size;
		/// <summary>
		/// Null until TrackViewState runs; while it is null, FinalizeState writes nothing.
		/// </summary>
		private Dictionary<string, object> _savedState;

		internal TimelineSettings(Calendar owner, Converters.TimelineDefaults displayMode)
			: base(owner)
		{
			_displayMode = displayMode;
			// Unspecified and -1 mean the value has not been set: Unit reads Unspecified as Day,
			// and ResetSize returns Size to -1.
			_unit = TimeUnit.Unspecified;
			_unitCount = 1;
			_format = null;
			_size = -1;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Style Style
		{
			// Styling for this object is offered only through HeaderStyle.
			get { return null; }
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[Description("The default appearance settings of calendar elements.")]
		public HeaderStyle HeaderStyle
		{
			get 
			{
				// Created on first read, so ShouldSerializeHeaderStyle and ResetHeaderStyle both
				// create it. Its Changed event is hooked so later edits raise StyleChanged.
				if (_headerStyle == null)
				{
					_headerStyle = new HeaderStyle();
					_headerStyle.Changed += new EventHandler(OnStyleChanged);

					// A style made after tracking has begun must start tracking as well, or its
					// edits would not be kept in its saved state.
					if (IsTrackingViewState)
						((IStateManager)_headerStyle).TrackViewState();

					OnViewChanged(
						Converters.ChangeSources.View,
						Converters.UpdateKind.StyleCreated);
				}

				return _headerStyle;
			}						
		}

		[Description("The resolution of the timeline.")]
		[NotifyParentProperty(true)]
		public TimeUnit Unit
		{
			get
			{
				// For example, a new Year-mode instance reads Day until ResetUnit sets the unit to
				// Year.
				return _unit == TimeUnit.Unspecified ? TimeUnit.Day : _unit;
			}
			set
			{
				// Setting a value equal to the stored one raises no change notification.
				if (_unit == value)
					return;

				_unit = value;
				OnViewChanged(
					Converters.ChangeSources.View,
					Converters.UpdateKind.TimelineUnit);
			}
		}

		[NotifyParentProperty(true)]
		[Description("The number of units between adjacent ticks in the timeline.")]
		[DefaultValue(1)]
		public int UnitCount
		{
			get
			{
				return _unitCount == 1 ? 1 : _unitCount;
			}
			set
			{
				if (_unitCount == value)
					return;

				_unitCount = value;

				OnViewChanged(
					Converters.ChangeSources.View,
					Converters.UpdateKind.TimelineUnitCount);
			}
		}

		[Description("The size of the timeline.")]
		[NotifyParentProperty(true)]
		public int Size
		{
			get
			{
				return _size == 0 ? 0 : _size;
			}
			set
			{
				if (_size == value)
					return;

				_size = value;
				OnViewChanged(
					Converters.ChangeSources.View,
					Converters.UpdateKind.TimelineUnitCount);
			}
		}

		[NotifyParentProperty(true)]
		[Description("The format of the displayed dates in the timeline.")]
		public string Format
		{
			get
			{
				// A null or empty format reads as "d", the short-date pattern.
				return string.IsNullOrEmpty(_format) ? "d" : _format;
			}
			set
			{
				if (value != null)
				{
					try
					{
						// Formatting the current time with the pattern makes an invalid pattern
						// throw before the field changes. A null value skips this check.
						string s = DateTime.Now.ToString(value);
					}
					catch (Exception)
					{
						throw;
					}
				}

				if (_format == value)
					return;

				_format = value;

				OnViewChanged(
					Converters.ChangeSources.View,
					Converters.UpdateKind.TimelineUnit);
			}
		}

		internal bool ShouldSerialize()
		{
			// Returns true if any of header style, unit, size or format differs from the mode's
			// default. Unit count is not part of this check.
			return ShouldSerializeHeaderStyle() ||
					ShouldSerializeUnit() ||
					ShouldSerializeSize() ||
					ShouldSerializeFormat();
		}

		private bool ShouldSerializeHeaderStyle()
		{
			return HeaderStyle.ShouldSerialize();
		}

		private bool ShouldSerializeUnit()
		{
			// For example, Month mode with Unit Day returns true, so the unit is persisted.
			if (_displayMode == Converters.TimelineDefaults.Year)
				return Unit != TimeUnit.Year;

			if (_displayMode == Converters.TimelineDefaults.Month)
				return Unit != TimeUnit.Month;

			return Unit != TimeUnit.Day;
		}

		private bool ShouldSerializeSize()
		{
			// Both 0 and -1 count as unset.
			return Size != 0 && Size != -1;
		}

		private bool ShouldSerializeFormat()
		{
			// For example, Year mode with no format set reads "d", which is not "Y", so this
			// returns true.
			if (_displayMode == Converters.TimelineDefaults.Year)
				return Format != "Y";

			if (_displayMode == Converters.TimelineDefaults.Month)
				return Format != "m";

			return Format != "d";
		}

		/// <summary>
		/// Each step goes through the property setters, so every real change raises OnViewChanged.
		/// </summary>
		internal void Reset()
		{
			ResetHeaderStyle();
			ResetUnit();
			ResetSize();
			ResetFormat();
		}

		private void ResetHeaderStyle()
		{
			HeaderStyle.Reset();
		}

		private void ResetUnit()
		{
			if (_displayMode == Converters.TimelineDefaults.Year)
				Unit = TimeUnit.Year;
			else if (_displayMode == Converters.TimelineDefaults.Month)
				Unit = TimeUnit.Month;
			else
				Unit = TimeUnit.Day;
		}

		private void ResetSize()
		{
			Size = -1;
		}

		private void ResetFormat()
		{
			if (_displayMode == Converters.TimelineDefaults.Year)
				Format = "Y";
			else if (_displayMode == Converters.TimelineDefaults.Month)
				Format = "m";
			else
				Format = "d";
		}

		private void OnStyleChanged(object sender, EventArgs e)
		{
			OnViewChanged(
				Converters.ChangeSources.View,
				Converters.UpdateKind.StyleChanged);
		}

		private void EnsureStateStored()
		{
			if (_savedState == null)
				_savedState = new Dictionary<string, object>();

			// Each key is added the first time and overwritten if it differs, so after this call
			// the snapshot matches the current fields.
			if (!_savedState.ContainsKey(c_sizeKey))
			{
				_savedState.Add(c_sizeKey, _size);
			}
			else if ((int)_savedState[c_sizeKey] != _size)
			{
				_savedState[c_sizeKey] = _size;
			}

			if (!_savedState.ContainsKey(c_unitKey))
			{
				_savedState.Add(c_unitKey, _unit);
			}
			else if ((TimeUnit)_savedState[c_unitKey] != _unit)
			{
				_savedState[c_unitKey] = _unit;
			}

			if (!_savedState.ContainsKey(c_formatKey))
			{
				_savedState.Add(c_formatKey, _format);
			}
			else if ((string)_savedState[c_formatKey] != _format)
			{
				_savedState[c_formatKey] = _format;
			}

			if (!_savedState.ContainsKey(c_unitCountKey))
			{
				_savedState.Add(c_unitCountKey, _unitCount);
			}
			else if ((int)_savedState[c_unitCountKey] != _unitCount)
			{
				_savedState[c_unitCountKey] = _unitCount;
			}
		}

		private void FinalizeState()
		{
			if (_savedState == null)
				return;

			// Don't save values that equal to the initial value of the property

			if ((int)_savedState[c_sizeKey] != _size)
				ViewState[c_sizeKey] = _size;
			else
				ViewState.Remove(c_sizeKey);

			if ((TimeUnit)_savedState[c_unitKey] != _unit)
				ViewState[c_unitKey] = _unit;
			else
				ViewState.Remove(c_unitKey);

			if ((string)_savedState[c_formatKey] != _format)
				ViewState[c_formatKey] = _format;
			else
				ViewState.Remove(c_formatKey);

			if ((int)_savedState[c_unitCountKey] != _unitCount)
				ViewState[c_unitCountKey] = _unitCount;
			else
				ViewState[c_unitCountKey] = _unitCount;
		}

		private void RestoreViewState()
		{
			// Only keys that are present are restored; a missing key leaves the field as set by
			// the constructor or markup. The casts expect the types that FinalizeState wrote.
			if (ViewState[c_sizeKey] != null)
				_size = (int)ViewState[c_sizeKey];

			if (ViewState[c_unitKey] != null)
				_unit = (TimeUnit)ViewState[c_unitKey];

			if (ViewState[c_formatKey] != null)
				_format = (string)ViewState[c_formatKey];
			
			if (ViewState[c_unitCountKey] != null)
				_unitCount = (int)ViewState[c_unitCountKey];
		}

		public override void LoadViewState(object state)
		{
			// A null state leaves every field unchanged.
			if (state != null)
			{
				((IStateManager)ViewState).LoadViewState(state);
				base.LoadViewState(state);

				// Reading HeaderStyle here creates the style if needed before its nested state is
				// loaded.
				if (ViewState["HeaderStyle"] != null)
					((IStateManager)this.HeaderStyle).LoadViewState(ViewState["HeaderStyle"]);

				// The field values are copied last, after the whole state has been loaded into
				// ViewState.
				RestoreViewState();
			}
		}

		public override object SaveViewState()
		{
			object baseState = base.SaveViewState();
			// This must run before ViewState is saved, so that changed fields are in it.
			FinalizeState();

			// When no header style was ever created, the entry is removed so that an older nested
			// state is not kept.
			if (_headerStyle != null)
				ViewState["HeaderStyle"] = ((IStateManager)_headerStyle).SaveViewState();
			else
				ViewState.Remove("HeaderStyle");

			return ((IStateManager)ViewState).SaveViewState();
		}

		public override void TrackViewState()
		{
			// The snapshot is taken before tracking, so later changes are compared with values set
			// before tracking began.
			EnsureStateStored();

			if (_headerStyle != null)
				((IStateManager)_headerStyle).TrackViewState();

			base.TrackViewState();
		}
	}
}
#pragma warning restore 1591
