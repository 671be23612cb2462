/*
 * Lays out visible items as square slots inside time cells and flags cells whose items scroll out
 * of view. ArrangeItems puts each item in the first cell whose time span holds its start. When
 * collisions are on, it moves the item to later positions until one has room and records its
 * stacking order. It then applies ItemScroll, builds bounds that depend on orientation and
 * RightToLeft, and returns the items sorted by z-order. It returns null if the orientation is
 * unspecified, there are no cells, ItemSize is not positive or no item lands in a visible cell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Scheduling.WinForms;

class ItemLayout3 : ItemLayoutBase
{
	Orientation orientation;
	bool enableCollisions;
	bool rightToLeft;
	int itemSpacing;
	int itemSize;
	bool? selectedLast;
	int itemScroll;

	public ItemLayout3(Orientation layout)
	{
		orientation = layout;
	}

	public IList<ItemLayout2<T>> ArrangeItems<T>(IList<T> items, IList<CellItem> cells) where T : ILayoutItem
	{
		if (orientation == Orientation.Unspecified)
			return null;
		if (cells.Count == 0)
			return null;
		if (ItemSize <= 0)
			return null;

		foreach (CellItem cell in cells)
		{
			// Hidden-item flags are reset on every call, because the loop below only ever sets
			// them to true.
			cell.ContainsHiddenItemsAbove = false;
			cell.ContainsHiddenItemsBelow = false;
		}

		// The items are sorted by ComparableComparer, and the collision pass claims slots in that
		// order, so earlier items get the lower positions. SortedList.Add throws if two items
		// compare equal.
		SortedList<T, ItemLayout2<T>> visibleItems = new SortedList<T, ItemLayout2<T>>(new ComparableComparer<T>());
		foreach (T item in items)
			if (item.IsVisible)
			{
				int cell = -1;
				// The span check is half-open, [StartTime, EndTime). Items that start outside
				// every cell, or in a hidden cell, are left out of the layout.
				for (int i = 0; i < cells.Count; i++)
				{
					CellItem cd = cells[i];
					if (cd.StartTime <= item.StartTime &&
						item.StartTime < cd.EndTime)
					{
						cell = i;
						break;
					}
				}

				if (cell != -1 && cells[cell].IsVisible)
				{
					ItemLayout2<T> visibleItem = new ItemLayout2<T>(item);
					visibleItem.StartTime = item.StartTime;
					visibleItem.EndTime = item.EndTime;
					visibleItem.StartCell = cell;
					visibleItem.EndCell = cell;
					visibleItem.IsVisible = true;
					visibleItem.StartsHere = true;
					visibleItem.EndsHere = true;
					visibleItems.Add(item, visibleItem);
				}
			}

		if (visibleItems.Count == 0)
			return null;

		// positions[c][p] counts the items stacked at position p in cell c, which is also the next
		// free Order there.
		List<List<int>> positions = new List<List<int>>();
		for (int i = 0; i < cells.Count; i++)
			positions.Add(new List<int>());

		// This local shadows the field and holds the pitch. For example, ItemSize 16 and
		// ItemSpacing 4 give a pitch of 20.
		int itemSize = ItemSize + ItemSpacing;

		foreach (T item in visibleItems.Keys)
		{
			ItemLayout2<T> visibleItem = visibleItems[item];
			int position = item.Position;

			if (position == -1)
				position = 0;

			if (EnableCollisions && item.IsAffectedByLayout)
			{
				if (visibleItem.StartCell == -1)
					continue;

				CellItem cell = cells[visibleItem.StartCell];
				List<int> layoutPositions = positions[visibleItem.StartCell];

				while (true)
				{
					while (position >= layoutPositions.Count)
						layoutPositions.Add(0);

					// This is the number of items that fit across one position. Spacing is added
					// because the last item needs no trailing gap. For example, width 56 gives
					// (56+4)/20 = 3.
					int cellSize = 0;
					if (orientation == Orientation.Vertical)
						cellSize = (int)((cell.Bounds.Width + ItemSpacing) / itemSize);
					else
						cellSize = (int)((cell.Bounds.Height + ItemSpacing) / itemSize);
					// If not even one item fits, the position becomes -1. With a non-negative
					// scroll, this marks the cell as having hidden items above.
					if (cellSize == 0)
					{
						position = -1;
						break;
					}

					if (layoutPositions[position] < cellSize)
					{
						// An item that does not affect layout takes the first position with room
						// but uses no slot, so its Order stays unassigned.
						if (!item.AffectsLayout)
							break;
						visibleItem.Order = layoutPositions[position];
						layoutPositions[position] += 1;
						break;
					}

					position += 1;
				}
			}

			// The scroll offset is applied after collision handling. Positions that become
			// negative count as hidden above.
			visibleItem.Position = position - ItemScroll;
		}

		float maxSize = float.MinValue;
		if (orientation == Orientation.Vertical)
		{
			foreach (CellItem cell in cells)
				maxSize = Math.Max(maxSize, cell.Bounds.Height);
		}
		else
		{
			foreach (CellItem cell in cells)
				maxSize = Math.Max(maxSize, cell.Bounds.Width);
		}
		// The cutoff comes from the largest cell, so every cell shares it. For example, a height
		// of 100 gives (100+4)/20 = 5 positions, 0 through 4.
		int cellCapasity = (int)((maxSize + ItemSpacing) / itemSize);

		foreach (T item in visibleItems.Keys)
		{
			ItemLayout2<T> visibleItem = visibleItems[item];
			if (visibleItem.StartCell == -1)
				continue;

			int position = visibleItem.Position;

			if (position < 0)
			{
				// StartCell and EndCell are both set to the same cell above, so each of these
				// loops flags one cell.
				for (int i = visibleItem.StartCell; i <= visibleItem.EndCell; i++)
					cells[i].ContainsHiddenItemsAbove = true;
				continue;
			}

			if (position >= cellCapasity)
			{
				for (int i = visibleItem.StartCell; i <= visibleItem.EndCell; i++)
					cells[i].ContainsHiddenItemsBelow = true;
				continue;
			}

			RectangleF itemBounds = RectangleF.Empty;
			CellItem cellBounds = cells[visibleItem.StartCell];

			if (orientation == Orientation.Vertical)
			{
				if (rightToLeft)
				{
					itemBounds.X = cellBounds.Bounds.Right - (position + 1) * itemSize;
					itemBounds.Width = itemSize;
					// Order stacks items upward from the bottom edge, and position counts from the
					// right.
					itemBounds.Y = cellBounds.Bounds.Bottom - (visibleItem.Order + 1) * itemSize;
					itemBounds.Height = itemSize;
					// The spacing is added back only on the anchored edges, so the gap removed below falls
					// on the far side.
					itemBounds.X += ItemSpacing;
					itemBounds.Y += ItemSpacing;
				}
				else
				{
					itemBounds.X = cellBounds.Bounds.Left + position * itemSize;
					itemBounds.Width = itemSize;
					itemBounds.Y = cellBounds.Bounds.Bottom - (visibleItem.Order + 1) * itemSize;
					itemBounds.Height = itemSize;
					itemBounds.Y += ItemSpacing;
				}
			}
			else
			{
				if (rightToLeft)
				{
					itemBounds.X = cellBounds.Bounds.Right - (visibleItem.Order + 1) * itemSize;
					itemBounds.Width = itemSize;
					itemBounds.Y = cellBounds.Bounds.Top + position * itemSize;
					itemBounds.Height = itemSize;
					itemBounds.X += ItemSpacing;
				}
				else
				{
					itemBounds.X = cellBounds.Bounds.Left + visibleItem.Order * itemSize;
					itemBounds.Width = itemSize;
					itemBounds.Y = cellBounds.Bounds.Top + position * itemSize;
					itemBounds.Height = itemSize;
				}
			}

			// Shrinking by the spacing leaves the gap between neighbouring items.
			itemBounds.Width -= ItemSpacing;
			itemBounds.Height -= ItemSpacing;

			visibleItem.Bounds = itemBounds;
		}

		// The result is sorted again with ZOrderComparer, which takes selectedLast, so the caller
		// gets a drawing order instead of layout order.
		SortedList<T, ItemLayout2<T>> result = new SortedList<T, ItemLayout2<T>>(new ZOrderComparer<T>(selectedLast));
		foreach (KeyValuePair<T, ItemLayout2<T>> kvp in visibleItems)
			if (kvp.Value.IsVisible)
				result.Add(kvp.Key, kvp.Value);

		return result.Values;
	}

	public bool EnableCollisions
	{
		get { return enableCollisions; }
		set { enableCollisions = value; }
	}

	public bool RightToLeft
	{
		get { return rightToLeft; }
		set { rightToLeft = value; }
	}

	public int ItemSpacing
	{
		get { return itemSpacing; }
		set { itemSpacing = value; }
	}

	public int ItemSize
	{
		get { return itemSize; }
		set { itemSize = value; }
	}

	public bool? SelectedLast
	{
		get { return selectedLast; }
		set { selectedLast = value; }
	}

	public int ItemScroll
	{
		get { return itemScroll; }
		set { itemScroll = value; }
	}
}
