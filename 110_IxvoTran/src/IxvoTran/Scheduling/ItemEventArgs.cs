using System;
using System.Windows.Forms;
using System.Drawing.Design;

namespace IxvoTran.Scheduling
{
	namespace WinForms
	{
		#region ItemMouseEventArgs

		/// <summary>
		/// Provides information for the following events:
		/// <see cref="Calendar.ItemMouseEnter"/>, <see cref="Calendar.ItemMouseLeave"/>,
		/// <see cref="Calendar.ItemMouseMove"/>, <see cref="Calendar.ItemMouseWheel"/>,
		/// <see cref="Calendar.ItemMouseDown"/>, <see cref="Calendar.ItemMouseUp"/>.
		/// </summary>
		public class ItemMouseEventArgs : ItemEventArgs
		{
			#region Constructor

			/// <summary>
			/// Initializes a new instance of the <see cref="ItemMouseEventArgs"/> class.
			/// </summary>
			/// <param name="item">The item for which mouse interaction is being reported.</param>
			/// <param name="button">A member of the <see cref="System.Windows.Forms.MouseButtons"/> enumeration that indicates which mouse button was pressed.</param>
			/// <param name="x">The x-coordinate of a mouse click, in pixels.</param>
			/// <param name="y">The y-coordinate of a mouse click, in pixels.</param>
			/// <param name="clicks">The number of times a mouse button was pressed.</param>
			/// <param name="resizeStart">Determines if performing a ressize operation of the start of the item.</param>
			/// <param name="resizeEnd">Determines if performing a ressize operation of the end of the item.</param>
			internal ItemMouseEventArgs(Item item, MouseButtons button,
				int x, int y, int clicks, bool resizeStart, bool resizeEnd)
				: base(item)
			{
				this.button = button;
				this.x = x;
				this.y = y;
				this.clicks = clicks;
				this.resizeStart = resizeStart;
				this.resizeEnd = resizeEnd;
			}

			#endregion

			#region Event attributes

			/// <summary>
			/// Determines the button that has been clicked.
			/// </summary>
			/// <value>One of the <see cref="System.Windows.Forms.MouseButtons"/> enumeration values.</value>
			public MouseButtons Button { get { return this.button;  } }

			/// <summary>
			/// Defines the x coordinate of a mouse click, in pixels.
			/// </summary>
			public int X { get { return this.x; } }

			/// <summary>
			/// Defines the y coordinate of a mouse click, in pixels.
			/// </summary>
			public int Y  { get { return this.y;  } }

			/// <summary>
			/// Defines the number of clicks occured inside an item's lane.
			/// </summary>
			public int Clicks { get { return this.clicks;  } }

			/// <summary>
			/// Determines if performing a ressize operaton of the item for its start.
			/// </summary>
			public bool ResizeStart { get { return this.resizeStart; } }

			/// <summary>
			/// Determines if performing a ressize operaton of the item for its end.
			/// </summary>
			public bool ResizeEnd { get { return this.resizeEnd; } }

			#endregion

			#region Fields

			private MouseButtons button;
			private int x;
			private int y;
			private int clicks;
			private bool resizeStart;
			private bool resizeEnd;

			#endregion
		}

		#endregion


		#region ItemListLaneChangedEventArgs

		/// <summary>
		/// Provides information for the <see cref="Calendar.ItemListLaneChanged"/> event.
		/// </summary>
		public class ItemListLaneChangedEventArgs : ItemEventArgs
		{
			#region Constructor

			/// <summary>
			/// Initializes a new instance of the <see cref="ItemListLaneChangedEventArgs"/> class.
			/// </summary>
			/// <param name="item">The item whose timetable lane was changed.</param>
			/// <param name="oldLane">The item's previous timetable lane.</param>
			internal ItemListLaneChangedEventArgs(Item item, int oldLane)
				: base(item)
			{
				this.oldListLane = oldLane;
			}

			#endregion

			#region Event attributes

			/// <summary>
			/// Defines the item's list lane before the change.
			/// </summary>
			public int OldListLane { get { return this.oldListLane; } }

			#endregion

			#region Fields

			private int oldListLane;

			#endregion
		}

		#endregion


		#region ItemModifiedEventArgs

		/// <summary>
		/// Provides information for the <see cref="Calendar.ItemModified"/> event.
		/// </summary>
		public class ItemModifiedEventArgs : ItemEventArgs
		{
			#region Constructor

			/// <summary>
			/// Initializes a new instance of the <see cref="ItemModifiedEventArgs"/> class.
			/// </summary>
			/// <param name="item">The item whose bounds were changed.</param>
			/// <param name="oldStart">The start time of the item before the change.</param>
			/// <param name="oldEnd">The end time of the item before the change.</param>
			/// <param name="oldResources">The resources of the item before the change.</param>
			/// <param name="resizeStart">Changing the item start.</param>
			/// <param name="resizeEnd">Changing the item end.</param>
			internal ItemModifiedEventArgs(Item item, DateTime oldStart, DateTime oldEnd,
				ResourceCollection oldResources, bool resizeStart, bool resizeEnd)
				: base(item)
			{
				this.oldStartTime = oldStart;
				this.oldEndTime = oldEnd;
				this.oldResources = oldResources;
				this.resizeStart = resizeStart;
				this.resizeEnd = resizeEnd;
			}

			#endregion

			#region Event properties

			/// <summary>
			/// Defines the start time the item had before the change.
			/// </summary>
			public DateTime OldStartTime { get { return this.oldStartTime; } }

			/// <summary>
			/// Defines the end time the item had before the change.
			/// </summary>
			public DateTime OldEndTime { get { return this.oldEndTime; } }

			/// <summary>
			/// Defines the resources the item had before the change.
			/// </summary>
			public ResourceCollection OldResources { get { return this.oldResources; } }

			/// <summary>
			/// Determines if the item is resized by its start time.
			/// </summary>
			public bool ResizeStart { get { return this.resizeStart; } }

			/// <summary>
			/// Determines if the item is resized by its end time.
			/// </summary>
			public bool ResizeEnd { get { return this.resizeEnd; } }

			#endregion

			#region Fields

			private DateTime oldStartTime, oldEndTime;
			private ResourceCollection oldResources;
			private bool resizeStart, resizeEnd;

			#endregion
		}

		#endregion


		#region ItemModifyConfirmEventArgs

		/// <summary>
		/// Provides information for the <see cref="Calendar.ItemModifyConfirm"/> event.
		/// </summary>
		public class ItemModifyConfirmEventArgs : ItemConfirmEventArgs
		{
			#region Constructor

			/// <summary>
			/// Initializes a new instance of the <see cref="ItemModifyConfirmEventArgs"/> class.
			/// </summary>
			/// <param name="item">The item whose start and end are being changed.</param>
			/// <param name="start">The proposed new start time of the item.</param>
			/// <param name="end">The proposed new end time of the item.</param>
			/// <param name="list">The item's new timetable lane.</param>
			/// <param name="resources">The item's new resources.</param>
			/// <param name="resizeStart">Changing the item start.</param>
			/// <param name="resizeEnd">Changing the item end.</param>
			internal ItemModifyConfirmEventArgs(Item item, DateTime start, DateTime end, int list,
				Resource[] resources, bool resizeStart, bool resizeEnd)
				: base(item)
			{
				this.newStartTime = start;
				this.newEndTime = end;
				this.newListLane = list;
				this.newResources = resources;
				this.resizeStart = resizeStart;
				this.resizeEnd = resizeEnd;
				this.allowChangeResource = true;
			}

			#endregion

			#region Event properties

			/// <summary>
			/// Gets or sets a value indicating a proposed new start time of the item.
			/// </summary>
			public DateTime NewStartTime
			{
				get { return this.newStartTime; }
				set { this.newStartTime = value; }
			}

			/// <summary>
			/// Gets or sets a value indicating a proposed new end time of the item.
			/// </summary>
			public DateTime NewEndTime
			{
				get { return this.newEndTime; }
				set { this.newEndTime = value; }
			}

			/// <summary>
			/// Gets or sets a value indicating a proposed new list lane of the item.
			/// </summary>
			public int NewListLane
			{
				get { return this.newListLane; }
				set { this.newListLane = value; }
			}

			/// <summary>
			/// Gets or sets a value indicating whether the change for a certain resources is allowed.
			/// </summary>
			public bool AllowChangeResource
			{
				get { return this.allowChangeResource; }
				set { this.allowChangeResource = value; }
			}

			/// <summary>
			/// Gets a value indicating a resource for which change is being applied.
			/// </summary>
			public Resource Resource
			{
				get
				{
					// Returns the last entry of the proposed resources, or null when the array is
					// null or empty.
					if (this.newResources != null)
						if (this.newResources.Length > 0)
							return this.newResources[this.newResources.Length - 1];
					return null;
				}
			}

			/// <summary>
			/// Gets a value indicating the resources being changes.
			/// </summary>
			public Resource[] Resources
			{
				get
				{
					// Returns the stored array itself, not a copy.
					return this.newResources;
				}
			}

			/// <summary>
			/// Determines if an item is resized by its start time.
			/// </summary>
			public bool ResizeStart { get { return this.resizeStart; } }

			/// <summary>
			/// Determines if an item is resized by its end time.
			/// </summary>
			public bool ResizeEnd { get { return this.resizeEnd; } }

			#endregion

			#region Fields

			private bool allowChangeResource;

			private DateTime newStartTime, newEndTime;
			private int newListLane;
			private Resource[] newResources;
			private bool resizeStart, resizeEnd;

			#endregion
		}

		#endregion


		#region ItemSelectionEventArgs

		/// <summary>
		/// Provides information for the <see cref="Calendar.ItemSelectionChanged"/> event.
		/// </summary>
		public class ItemSelectionEventArgs : ItemEventArgs
		{
			#region Constructor

			/// <summary>
			/// Initializes a new instance of the <see cref="ItemSelectionEventArgs"/> class.
			/// </summary>
			/// <param name="item">The item whose selection state is changed.</param>
			/// <param name="selected">A value indicating whether the item is selected.</param>
			/// <param name="deselected">A value indicating whether the item is deselected.</param>
			internal ItemSelectionEventArgs(Item item, bool selected, bool deselected)
				: base(item)
			{
				this.selected = selected;
				this.deselected = deselected;
			}

			#endregion

			#region Event attributes

			/// <summary>
			/// Determines whether the item is being selected.
			/// </summary>
			public bool IsSelected { get { return this.selected; } }

			/// <summary>
			/// Determines whether the item is being deselected.
			/// </summary>
			public bool IsDeselected { get { return this.deselected; } }

			#endregion

			#region Fields

			private bool selected;
			private bool deselected;

			#endregion
		}

		#endregion
	}
}
