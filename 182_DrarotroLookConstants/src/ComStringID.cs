/*
 * Integer identifiers for strings, kept as constants. The numbered entries run consecutively from
 * 100001 to 100008, so a new entry would take 100009 to stay distinct.
 */
namespace Drarotro.Look.Constants
{
	public static class ComStringId
	{
		/// <summary>
		/// Negative, so it falls outside the range used by every other identifier.
		/// </summary>
		public const int TRANSLATIONID = -1;
		public const int GANTT_OPT_TS_STARTDATE_MUSTBE_EARLIER = 100001;
		public const int GANTT_OPT_TS_FINISHDATE_MUSTBE_LATER = 100002;
		public const int GANTT_OPT_TS_ONE_TIMESCALE_MUST_BE_SELECTED = 100003;
		public const int GANTT_OPT_BARFORMAT_BARHEIGHT_RANGE = 100004;
		public const int GANTT_OPT_GROUP_OR_SORT_FIELD_MUST_BE_UNIQUE = 100005;
		public const int FORMAT_SERVICE_NO_VALE = 100006;
		public const int GANTT_OPT_BARCONTENT_WRAP_LINES = 100007;
		public const int GANTT_OPT_BARCONTENT_LABEL_WIDTH = 100008;
	}
}
