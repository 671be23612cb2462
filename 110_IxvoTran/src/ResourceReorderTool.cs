/*
 * Lets the user drag one resource (location, contact, task or plain resource) to a new place in
 * the list the calendar groups by, in the timetable or resource view. UpdateDrag records the
 * dragged resource, its list and its index on the first call; SetMousePoint stores the pointer;
 * Draw paints an insertion line on the half of the target cell under the pointer. In the resource
 * view, Draw also records which half was hit in isResourceHalf. Complete then removes the resource
 * from the list and reinserts it, raising Completed, or raises Canceled when the drop is invalid.
 * The resource-view result therefore depends on Draw having run for the final pointer position.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using Pen = System.Drawing.Pen;
using SolidBrush = System.Drawing.SolidBrush;

/// <summary>
/// The resource, the list and currentResourceIndex are set once and never reset here, so each drag
/// needs a fresh tool.
/// </summary>
internal sealed class ResourceReorderTool : CalendarTool
{
	private EventHandler canceled;
	private EventHandler completed;
	private Calendar calendar;
	private Point dropTarget;
	private Resource resource;
	private IList resourceCollection;
	/// <summary>
	/// Stays -1 if no list matches the resource type or the list does not contain the resource.
	/// </summary>
	private int currentResourceIndex = -1;
	/// <summary>
	/// Written only by Draw in the resource view: true means the pointer is in the upper half of
	/// the target, so the resource goes before it. It starts true, so a drop with no earlier Draw
	/// also inserts before the target.
	/// </summary>
	bool isResourceHalf = true;

	public ResourceReorderTool(Calendar owner)
	{
		calendar = owner;
	}

	/// <summary>
	/// Only the first call that finds a non-null resource has any effect. If state.Resource is
	/// null, the next call tries again.
	/// </summary>
	public void UpdateDrag(HitTestArgs state)
	{
		if (this.resource == null)
		{
			this.resource = state.Resource;

			if (currentResourceIndex == -1)
			{
				resourceCollection = GetResourceCollection(this.resource);
				currentResourceIndex = resourceCollection != null ? resourceCollection.IndexOf(this.resource) : -1;
			}
		}
	}

	public void Cancel()
	{
		if (canceled != null)
			canceled(this, EventArgs.Empty);
	}

	/// <summary>
	/// Location, Contact and Task are tested before the general Resource check, so a more specific
	/// type gets its own group. A null resource matches none of the checks and yields None.
	/// </summary>
	private GroupType GetGroupTypeBasedOnResourceType(Resource resource)
	{
		if (resource is Location)
		{
			return GroupType.GroupByLocations;
		}
		else if (resource is Contact)
		{
			return GroupType.GroupByContacts;
		}
		else if (resource is IxvoTran.Scheduling.Task)
		{
			return GroupType.GroupByTasks;
		}
		else if (resource is IxvoTran.Scheduling.Resource)
		{
			return GroupType.GroupByResources;
		}
		else
			return GroupType.None;
	}

	/// <summary>
	/// Returns a list only when the resource type is the calendar's primary or secondary grouping.
	/// Otherwise it returns null, which makes Complete cancel and Draw paint nothing.
	/// </summary>
	private IList GetResourceCollection(Resource resource)
	{
		GroupType groupType = GetGroupTypeBasedOnResourceType(resource);
		if (groupType == calendar.GroupType)
		{
			return calendar.CurrentResourceCollection;
		}
		else if (groupType == calendar.SecondaryGroupType)
		{
			return calendar.GetResources(groupType, calendar.CustomSecondaryGroupType);
		}

		return null;
	}

	/// <summary>
	/// Cancels when there is no resource under the point, the type differs from the dragged one,
	/// there is no list, or the target is missing from the list or is the dragged resource itself.
	/// </summary>
	public void Complete(Point dropTarget)
	{
		this.dropTarget = dropTarget;
		Resource resourceAtDropTarget = calendar.GetResourceAt(dropTarget);

		if (resourceAtDropTarget == null || resourceAtDropTarget.GetType() != resource.GetType())
		{
			Cancel();
			return;
		}

		if (resourceCollection == null)
		{
			Cancel();
			return;
		}

		int resourceAtDropTargetIndex = resourceCollection.IndexOf(resourceAtDropTarget);

		if (resourceAtDropTargetIndex == -1 || resourceAtDropTargetIndex == currentResourceIndex)
		{
			Cancel();
			return;
		}

		Rectangle contentsBounds = calendar.Root.ContentsBounds;

		if (calendar.CurrentView == CalendarView.Timetable)
		{
			// Timetable columns cycle through the resources, so column i belongs to the resource
			// at i % Count. For example, with 3 resources and 6 columns, target index 1 is checked
			// in columns 1 and 4, each one width/6 wide.
			double cellSize = 0;
			if (calendar.TimetableSettings.IsVertical)
			{
				cellSize = (double)contentsBounds.Width / calendar.TimetableColumnCount;
				for (int i = 0, icount = calendar.TimetableColumnCount; i < icount; i++)
				{
					if (i % resourceCollection.Count == resourceAtDropTargetIndex)
					{
						double cellLeft = calendar.TimetableSettings.ColumnBandSize + contentsBounds.X + i * cellSize;
						if (cellLeft <= dropTarget.X && dropTarget.X <= cellLeft + cellSize)
						{
							// The left half means the resource goes before the target. RemoveAt
							// shifts later items down, so a target after the dragged item now sits
							// at target-1. Example: in A B C D, dropping A on the left of C gives
							// B C D, then insert at 1 gives B A C D.
							if (cellLeft <= dropTarget.X && dropTarget.X < cellLeft + cellSize / 2)
							{
								resourceCollection.RemoveAt(currentResourceIndex);

								if (resourceAtDropTargetIndex != 0)
								{
									if (currentResourceIndex > resourceAtDropTargetIndex)
									{
										resourceCollection.Insert(resourceAtDropTargetIndex, resource);
									}
									else
										resourceCollection.Insert(resourceAtDropTargetIndex - 1, resource);
								}
								else
									resourceCollection.Insert(0, resource);

							}
							else
							{
								// The right half means the resource goes after the target.
								// Example: dropping D on the right of A in A B C D gives A B C,
								// then insert at 1 gives A D B C. Dropping A on the right of D
								// leaves the target index 3 equal to the new Count of 3, so the
								// resource is added at the end: B C D A.
								resourceCollection.RemoveAt(currentResourceIndex);

								if (resourceAtDropTargetIndex < resourceCollection.Count)
								{
									if (currentResourceIndex > resourceAtDropTargetIndex)
									{
										resourceCollection.Insert(resourceAtDropTargetIndex + 1, resource);
									}
									else
										resourceCollection.Insert(resourceAtDropTargetIndex, resource);
								}
								else
									resourceCollection.Add(resource);

							}
						}
					}
				}

			}
			else
			{
				// Same logic as the vertical case, measured along Y with the content height.
				cellSize = (double)contentsBounds.Height / calendar.TimetableColumnCount;
				for (int i = 0, icount = calendar.TimetableColumnCount; i < icount; i++)
				{
					if (i % resourceCollection.Count == resourceAtDropTargetIndex)
					{
						double cellTop = calendar.TimetableSettings.ColumnBandSize + contentsBounds.Y + i * cellSize;
						if (cellTop <= dropTarget.Y && cellTop + cellSize >= dropTarget.Y)
						{
							if (cellTop <= dropTarget.Y && dropTarget.Y < cellTop + cellSize / 2)
							{
								resourceCollection.RemoveAt(currentResourceIndex);

								if (resourceAtDropTargetIndex != 0)
								{
									if (currentResourceIndex > resourceAtDropTargetIndex)
									{
										resourceCollection.Insert(resourceAtDropTargetIndex, resource);
									}
									else
										resourceCollection.Insert(resourceAtDropTargetIndex - 1, resource);
								}
								else
									resourceCollection.Insert(0, resource);

							}
							else
							{
								resourceCollection.RemoveAt(currentResourceIndex);

								if (resourceAtDropTargetIndex < resourceCollection.Count)
								{
									if (currentResourceIndex > resourceAtDropTargetIndex)
									{
										resourceCollection.Insert(resourceAtDropTargetIndex + 1, resource);
									}
									else
										resourceCollection.Insert(resourceAtDropTargetIndex, resource);
								}
								else
									resourceCollection.Add(resource);

							}
						}
					}
				}

			}
		}
		else if (calendar.CurrentView == CalendarView.ResourceView)
		{
			// The before or after choice comes from isResourceHalf, set by the last Draw, not from
			// the drop point.
			resourceCollection.RemoveAt(currentResourceIndex);

			if (resourceAtDropTargetIndex < resourceCollection.Count)
			{
				if (currentResourceIndex > resourceAtDropTargetIndex)
				{
					if (isResourceHalf)
					{
						resourceCollection.Insert(resourceAtDropTargetIndex, resource);
					}
					else
						resourceCollection.Insert(resourceAtDropTargetIndex + 1, resource);
				}
				else
				{
					if (isResourceHalf)
					{
						resourceCollection.Insert(resourceAtDropTargetIndex - 1, resource);
					}
					else
						resourceCollection.Insert(resourceAtDropTargetIndex, resource);
				}

			}
			else
			{
				// Reached only when the target was the last item and the dragged item came before
				// it. Example: in A B C, dropping A on the upper half of C gives B C, then insert
				// at 1 gives B A C.
				if (isResourceHalf)
				{
					resourceCollection.Insert(resourceCollection.Count - 1, resource);
				}
				else
					resourceCollection.Insert(resourceCollection.Count, resource);
			}
		}

		// Raised for any view; outside the timetable and resource views the list is left
		// unchanged.
		if (completed != null)
			completed(this, EventArgs.Empty);
	}

	/// <summary>
	/// Repeats Complete's checks but returns silently. An empty dropTarget, including a pointer at
	/// exactly (0,0), draws nothing.
	/// </summary>
	public void Draw(IGraphics g)
	{
		Rectangle contentsBounds = calendar.Root.ContentsBounds;

		if (dropTarget.IsEmpty)
			return;

		Resource resourceAtDropTarget = calendar.GetResourceAt(dropTarget);

		if (resourceAtDropTarget == null || resourceAtDropTarget.GetType() != resource.GetType())
		{
			return;
		}

		if (resourceCollection == null)
		{
			return;
		}

		int resourceAtDropTargetIndex = resourceCollection.IndexOf(resourceAtDropTarget);

		if (resourceAtDropTargetIndex == -1 || resourceAtDropTargetIndex == currentResourceIndex)
		{
			return;
		}

		GroupType resourceTypeForResourceAtDropTargetInIndex = GetGroupTypeBasedOnResourceType(resourceAtDropTarget);

		if (calendar.CurrentView == CalendarView.Timetable)
		{
			float cellSize = 0;
			if (calendar.TimetableSettings.IsVertical)
			{
				cellSize = (float)contentsBounds.Width / (float)calendar.TimetableColumnCount;
				for (int i = 0, icount = calendar.TimetableColumnCount; i < icount; i++)
				{
					if (i % resourceCollection.Count == resourceAtDropTargetIndex)
					{
						float cellLeft = calendar.TimetableSettings.ColumnBandSize + contentsBounds.X + i * cellSize;
						if (cellLeft <= dropTarget.X && cellLeft + cellSize >= dropTarget.X)
						{
							// A new pen is created for each matching cell and disposed when the
							// block ends.
							using (Pen pen = calendar.TimetableSettings.CreateReorderPen())
							{
								if (cellLeft <= dropTarget.X && dropTarget.X < cellLeft + cellSize / 2)
								{
									g.DrawLine(pen, cellLeft, contentsBounds.Top, cellLeft, contentsBounds.Bottom);
								}
								else
									g.DrawLine(pen, cellLeft + cellSize, contentsBounds.Top, cellLeft + cellSize, contentsBounds.Bottom);
							}
						}
					}
				}
			}
			else
			{
				cellSize = (float)contentsBounds.Height / (float)calendar.TimetableColumnCount;
				for (int i = 0, icount = calendar.TimetableColumnCount; i < icount; i++)
				{
					if (i % resourceCollection.Count == resourceAtDropTargetIndex)
					{
						float cellTop = calendar.TimetableSettings.ColumnBandSize + contentsBounds.Y + i * cellSize;
						if (cellTop <= dropTarget.Y && cellTop + cellSize >= dropTarget.Y)
						{
							using (Pen pen = calendar.TimetableSettings.CreateReorderPen())
							{
								if (cellTop <= dropTarget.Y && dropTarget.Y < cellTop + cellSize / 2)
								{
									g.DrawLine(pen, contentsBounds.Left, cellTop, contentsBounds.Right, cellTop);
								}
								else
									g.DrawLine(pen, contentsBounds.Left, cellTop + cellSize, contentsBounds.Right, cellTop + cellSize);
							}
						}
					}
				}
			}
		}

		if (calendar.CurrentView == CalendarView.ResourceView)
		{
			// Handles a target in the primary grouping. Its half-height is based on header plus
			// cell height, or on header height alone when a secondary grouping exists.
			if (resourceTypeForResourceAtDropTargetInIndex != calendar.SecondaryGroupType)
			{
				Rectangle currentResourceHeaderCell = calendar.Root.GetElementBounds(CalendarElement.ResourceViewHeader, currentResourceIndex, 0, 1, 0);
				Rectangle resourceAtDropTargetHeaderCell = calendar.Root.GetElementBounds(CalendarElement.ResourceViewHeader, resourceAtDropTargetIndex, 0, 1, 0);

				Rectangle resourceAtDropTargetCell = calendar.Root.GetElementBounds(CalendarElement.ResourceViewCell, resourceAtDropTargetIndex);

				int resourceAtDropTargetTotalHeight = resourceAtDropTargetHeaderCell.Height + resourceAtDropTargetCell.Height;

				if (calendar.SecondaryGroupType != GroupType.None)
				{
					resourceAtDropTargetTotalHeight = resourceAtDropTargetHeaderCell.Height;
				}

				// The brush is 25-alpha black and shades the dragged resource's header. The line
				// marks the top or bottom edge of the target.
				using (Pen pen = calendar.ResourceViewSettings.CreateReorderIndicatorPen())
				{
					using (SolidBrush brush = new SolidBrush(Color.FromArgb(25, 0, 0, 0)))
					{
						if (resourceAtDropTargetHeaderCell.Y <= dropTarget.Y && dropTarget.Y < resourceAtDropTargetHeaderCell.Y + resourceAtDropTargetTotalHeight / 2d)
						{
							isResourceHalf = true;
							g.DrawLine(pen, contentsBounds.Left, resourceAtDropTargetHeaderCell.Y, contentsBounds.Right, resourceAtDropTargetHeaderCell.Y);
							g.FillRectangle(brush, currentResourceHeaderCell);
						}
						else if (resourceAtDropTargetHeaderCell.Y + resourceAtDropTargetTotalHeight / 2d <= dropTarget.Y && dropTarget.Y < resourceAtDropTargetHeaderCell.Y + resourceAtDropTargetTotalHeight)
						{
							isResourceHalf = false;
							g.DrawLine(pen, contentsBounds.Left, resourceAtDropTargetHeaderCell.Y + resourceAtDropTargetTotalHeight, contentsBounds.Right, resourceAtDropTargetHeaderCell.Y + resourceAtDropTargetTotalHeight);
							g.FillRectangle(brush, currentResourceHeaderCell);
						}
					}
				}
			}
			else
			{
				// Handles a target in the secondary grouping, which repeats once for each primary
				// resource. The loop visits every copy of the target.
				Rectangle currentResourceHeaderCell = calendar.Root.GetElementBounds(CalendarElement.ResourceViewHeader, currentResourceIndex, 0, 2, 0);

				int resourceAtDropTargetCollectionCount = calendar.CurrentResourceCollection.Count;
				// rowIndex starts at target+1 and advances by the secondary count plus one for
				// each primary resource. Example: with 2 secondary resources and target index 1,
				// it checks rows 2, 5, 8 and so on.
				int rowIndex = resourceAtDropTargetIndex + 1;

				for (int i = 0; i < resourceAtDropTargetCollectionCount; i++, rowIndex += resourceCollection.Count + 1)
				{
					Rectangle resourceAtDropTargetHeaderCell = calendar.Root.GetElementBounds(CalendarElement.ResourceViewCell, rowIndex);
					int resourceAtDropTargetHeight = resourceAtDropTargetHeaderCell.Height;

					using (Pen pen = calendar.ResourceViewSettings.CreateReorderIndicatorPen())
					{
						using (SolidBrush brush = new SolidBrush(Color.FromArgb(25, 0, 0, 0)))
						{
							// The copy under the pointer sets isResourceHalf. When no copy
							// matches, the flag keeps its old value.
							if (resourceAtDropTargetHeaderCell.Y <= dropTarget.Y && dropTarget.Y < resourceAtDropTargetHeaderCell.Y + resourceAtDropTargetHeight / 2d)
							{
								isResourceHalf = true;
								g.DrawLine(pen, contentsBounds.Left, resourceAtDropTargetHeaderCell.Y, contentsBounds.Right, resourceAtDropTargetHeaderCell.Y);
								g.FillRectangle(brush, currentResourceHeaderCell);
								continue;
							}
							else if (resourceAtDropTargetHeaderCell.Y + resourceAtDropTargetHeight / 2d <= dropTarget.Y && dropTarget.Y < resourceAtDropTargetHeaderCell.Y + resourceAtDropTargetHeight)
							{
								isResourceHalf = false;
								g.DrawLine(pen, contentsBounds.Left, resourceAtDropTargetHeaderCell.Y + resourceAtDropTargetHeight, contentsBounds.Right, resourceAtDropTargetHeaderCell.Y + resourceAtDropTargetHeight);
								g.FillRectangle(brush, currentResourceHeaderCell);
							}
						}
					}

				}

			}

		}
	}

	/// <summary>
	/// Feeds Draw while dragging; Complete overwrites dropTarget with its own argument.
	/// </summary>
	internal void SetMousePoint(Point pos)
	{
		dropTarget = pos;
	}

	/// <summary>
	/// Always reports that a redraw is needed.
	/// </summary>
	public bool RequiresRedraw
	{
		get { return true; }
	}

	/// <summary>
	/// A vertical timetable gets the V resize cursor; every other case gets the H cursor.
	/// </summary>
	public Cursor Cursor
	{
		get
		{
			if (calendar.CurrentView == CalendarView.Timetable)
			{
				if (calendar.TimetableSettings.IsVertical)
				{
					return calendar.ColumnResizeCursorV;
				}
				else
					return calendar.ColumnResizeCursorH;
			}
			else
				return calendar.ColumnResizeCursorH;

		}
	}

	/// <summary>
	/// Subscriptions are combined or removed while holding a lock on the tool instance. Cancel and
	/// Complete read the field without locking.
	/// </summary>
	public event EventHandler Canceled
	{
		add
		{
			lock (this)
			{
				canceled = (EventHandler)Delegate.Combine(canceled, value);
			}
		}
		remove
		{
			lock (this)
			{
				canceled = (EventHandler)Delegate.Remove(canceled, value);
			}
		}
	}

	/// <summary>
	/// Same locking as Canceled, and Complete reads the field without a lock too.
	/// </summary>
	public event EventHandler Completed
	{
		add
		{
			lock (this)
			{
				completed = (EventHandler)Delegate.Combine(completed, value);
			}
		}
		remove
		{
			lock (this)
			{
				completed = (EventHandler)Delegate.Remove(completed, value);
			}
		}
	}
}
