using System;

#if SILVERLIGHT
namespace IxvoTran.Scheduling.Silverlight
#else
namespace IxvoTran.Scheduling.Wpf
#endif
{
    /// <summary>
    /// Defines the actions that are associated with editing Item elements.
    /// </summary>
	[Flags]
    public enum ItemAction
    {
        /// <summary>
        /// No action is associated with the item.
        /// </summary>
        None = 0,
        /// <summary>
        /// The item can be interactively resized by its start date.
        /// </summary>
        ResizeStart = 0x00000001,
        /// <summary>
        /// The item can be interactively resized by its end date.
        /// </summary>
        ResizeEnd = 0x00000002,
        /// <summary>
        /// The item can be interactively moved.
        /// </summary>
        Move = 0x00000004
    }
}
