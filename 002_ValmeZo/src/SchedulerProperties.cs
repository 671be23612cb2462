using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// How a scheduler panel shows its rows: the calendar's view, and whether each row takes one
    /// date or a start and an end.
    /// </summary>
    [SDL("SCHEDULER PROPERTIES")]
    public class SchedulerProperties
    {
        public SchedulerViewType View { get; set; }
        public SchedulerRepresentationMode RepresentationMode { get; set; }
    }
}
