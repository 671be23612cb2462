using System;
using System.ComponentModel;
using System.Web.UI;

namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// A day the timetable view shows, as an entry of <see cref="TimetableSettings.Dates"/>.
	/// Its view state is its date, saved always, so the collection is rebuilt whole on postback.
	/// </summary>
	public class TimetableDate : IStateManager
	{
		private bool isTrackingViewState;

		public TimetableDate()
		{
		}

		public TimetableDate(DateTime value)
		{
			Value = value;
		}

		[Description("The day shown in the timetable.")]
		public DateTime Value { get; set; }

		bool IStateManager.IsTrackingViewState
		{
			get { return isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			isTrackingViewState = true;
		}

		object IStateManager.SaveViewState()
		{
			return Value.Ticks;
		}

		void IStateManager.LoadViewState(object state)
		{
			if (state != null)
				Value = new DateTime((long)state);
		}
	}
}
