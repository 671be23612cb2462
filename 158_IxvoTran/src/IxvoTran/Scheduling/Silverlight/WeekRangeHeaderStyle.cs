using System;

#if SILVERLIGHT
namespace IxvoTran.Scheduling.Silverlight
#else
namespace IxvoTran.Scheduling.Wpf
#endif
{
    /// <summary>
    /// Defines the types of WeekRange headers that can be displayed on a WeekRange visualization.
    /// </summary>
	[Flags]
	public enum WeekRangeHeaderStyle
	{
        /// <summary>
        /// No headers are displayed.
        /// </summary>
        None = 0,
        /// <summary>
        /// Shows a title with the year of the week highlighted in the CurrentDate panel.
        /// </summary>
        Title = 0x00000001,
        /// <summary>
        /// Highlights the day header of the selected day.
        /// </summary>
        Reference = 0x00000002,
	}
}
