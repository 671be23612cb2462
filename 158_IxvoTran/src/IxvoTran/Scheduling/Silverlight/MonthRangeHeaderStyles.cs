using System;

#if SILVERLIGHT
namespace IxvoTran.Scheduling.Silverlight
#else
namespace IxvoTran.Scheduling.Wpf
#endif
{
	/// <summary>
	/// Defines the types of MonthRange headers that can be displayed on a MonthRange visualization.
	/// </summary>
	[Flags]
	public enum MonthRangeHeaderStyles
	{
        /// <summary>
        /// No headers are displayed.
        /// </summary>
        None = 0,
        /// <summary>
        /// Shows a title.
        /// </summary>
        Title = 0x00000001,
        /// <summary>
        /// Shows buttons for switching to the next and previous year.
        /// </summary>
        Buttons = 0x000000F0
	}
}
