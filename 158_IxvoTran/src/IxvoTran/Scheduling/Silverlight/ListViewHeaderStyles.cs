using System;

#if SILVERLIGHT
namespace IxvoTran.Scheduling.Silverlight
#else
namespace IxvoTran.Scheduling.Wpf
#endif
{
    /// <summary>
    /// Defines the headers that can be part of the List view style calendar.
    /// </summary>
	[Flags]
	public enum ListViewHeaderStyles
	{
        /// <summary>
        /// No headers are displayed.
        /// </summary>
        None = 0,
        /// <summary>
        /// Displays the ListHeader element - a common header, representing all columns of the List.
        /// </summary>
        Header = 0x00000001,
        /// <summary>
        /// Displays the ColumnHeader elements - individual headers for each of the columns of the List.
        /// </summary>
        HeaderPerCell = 0x000000F0,
	}
}
