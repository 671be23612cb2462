/*
 * Collects localized strings for two kinds of string ids into two dictionaries. Each Add call
 * fetches the text from the matching localizer at that moment and stores it under its id.
 */
using System.Collections.Generic;
using DevExpress.XtraScheduler.Localization;
using DevExpress.Web.ASPxScheduler.Localization;
namespace DevExpress.Web.ASPxScheduler {
	public class SchedulerLocalizationCache {
		public SchedulerLocalizationCache() {
			SchedulerLocalizer = new Dictionary<SchedulerStringId, string>();
			ASPxSchedulerLocalizer = new Dictionary<ASPxSchedulerStringId, string>();
		}
		/// <summary>
		/// The setter is private, so the dictionary is only assigned in the constructor.
		/// </summary>
		public Dictionary<SchedulerStringId, string> SchedulerLocalizer { get; private set; }
		public Dictionary<ASPxSchedulerStringId, string> ASPxSchedulerLocalizer { get; private set; }
		public void Add(SchedulerStringId stringId) {
			// Dictionary.Add throws ArgumentException if the same id is added twice.
			SchedulerLocalizer.Add(stringId, DevExpress.XtraScheduler.Localization.SchedulerLocalizer.GetString(stringId));
		}
		public void Add(ASPxSchedulerStringId stringId) {
			ASPxSchedulerLocalizer.Add(stringId, DevExpress.Web.ASPxScheduler.Localization.ASPxSchedulerLocalizer.GetString(stringId));
		}
	}
}
