namespace IxvoTran.Scheduling.WebForms
{
	using System.Web.UI;

	public partial class Calendar
	{
		/// <summary>
		/// Starts tracking the view state of a schedule object, its collections and its settings;
		/// an object not yet created is skipped.
		/// </summary>
		internal static void TrackState(IStateManager state)
		{
			if (state != null)
				state.TrackViewState();
		}

		/// <summary>
		/// Loads into an object the view state that <see cref="SaveState"/> stored for it.
		/// </summary>
		internal static void LoadState(IStateManager state, object savedState)
		{
			if (state != null && savedState != null)
				state.LoadViewState(savedState);
		}

		/// <summary>
		/// Stores the view state of an object under a key of its owner's view state; an object not
		/// yet created leaves the key as it is.
		/// </summary>
		internal static void SaveState(IStateManager state, StateBag viewState, string key)
		{
			if (state != null)
				viewState[key] = state.SaveViewState();
		}
		/// <summary>
		/// The control's view state holds its own bag (with the current view's settings), the
		/// schedule, the selections and the item and localization settings.
		/// </summary>
		protected override object SaveViewState()
		{
			ApplyViewSettings();
			return new object[] { base.SaveViewState(), _schedule != null ? ((IStateManager)_schedule).SaveViewState() : null,
				_itemSelection != null ? _itemSelection.SaveViewState() : null,
				_selection != null ? _selection.SaveViewState() : null,
				_itemSettings != null ? ((IStateManager)_itemSettings).SaveViewState() : null,
				_localizationInfo != null ? _localizationInfo.SaveViewState() : null };
		}

		protected override void LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state == null)
			{
				base.LoadViewState(savedState);
				return;
			}
			base.LoadViewState(state[0]);
			RestoreViewSettings();
			LoadState(Schedule, state[1]);
			ItemSelection.RestoreViewState(state[2], this);
			LoadState(Selection, state[3]);
			LoadState(ItemSettings, state[4]);
			LoadState(LocalizationInfo, state[5]);
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			Schedule.SetViewStatePersistence(EnableScheduleContactsState, EnableScheduleItemsState,
				EnableScheduleLocationsState, EnableScheduleResourcesState, EnableScheduleTasksState);
			TrackState(_itemSelection);
			TrackState(_selection);
		}

		private void SerializeProperty(IStateManager settings)
		{
			SaveState(settings, ViewState, Converters.StringTable.GetString(25032));
		}
	}
}

