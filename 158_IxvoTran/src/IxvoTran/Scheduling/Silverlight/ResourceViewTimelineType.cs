using System.ComponentModel;

namespace IxvoTran.Scheduling.Silverlight
{
    /// <summary>
    /// Defines the alignment of time marks in a ResourceView calendar type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public enum ResourceViewTimelineType
	{
        /// <summary>
        /// Time marks are aligned with the top of the CalendarCell element.
        /// </summary>
        Top,
        /// <summary>
        /// Time marks are aligned with the middle of the CalendarCell element.
        /// </summary>
        Middle,
        /// <summary>
        /// Time marks are aligned with the bottom of the CalendarCell element.
        /// </summary>
        Bottom
	}
}
