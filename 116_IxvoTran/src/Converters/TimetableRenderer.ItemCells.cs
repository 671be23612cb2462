/*
 * Builds the per-item cell records that the timetable renderer lays out, and works out where each
 * one sits. Each item becomes a HeaderItem through BuildItemCell or BuildGroupedItemCell. Both ask
 * MatchesGroupFilter whether the item belongs to the current group column and passes the active
 * filter, and only visible items get shifted times and position data. ArrangeCellsSeparately and
 * ArrangeCellsTogether then read Id, CellIndex and CellsLengthInternal from those records, so they
 * run after the records are built. They pack the visible records into lanes across cellCount cells
 * and size each one as a percentage share. FormatTimeLabel and BuildDateHeader produce minute
 * labels and the scroll tooltip text from settings and DateFormat.
 */
namespace Converters
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using System.Web.UI.WebControls;
  using IxvoTran.Scheduling;
  using IxvoTran.Scheduling.WebForms;

  internal partial class TimetableRenderer : TimetableRendererBase
  {
    /// <summary>
    /// Checks whether dates overlap.
    /// </summary>
    /// <param name="fromDate1">Start date of first date range</param>
    /// <param name="toDate1">End date of first date range</param>
    /// <param name="fromDate2">Start date of second date range</param>
    /// <param name="toDate2">End date of second date range</param>
    /// <returns>True if overlap false otherwise</returns>
    private bool RangesOverlap(DateTime fromDate1, DateTime toDate1, DateTime fromDate2, DateTime toDate2)
    {
      // Ranges are treated as half-open, so a first range ending exactly where the second starts
      // does not overlap. The four clauses cover, in order: containing the second range, starting
      // before it and ending inside it, starting inside it and ending after it, and lying within
      // it. Example: 9:00–10:00 against 10:00–11:00 fails every clause because toDate1 > fromDate2
      // is false.
      if (fromDate1 < fromDate2 && toDate1 > toDate2 || //if first range dates contains second range dates then they overlaps
          fromDate1 < fromDate2 && toDate1 > fromDate2 && toDate1 <= toDate2 ||
          fromDate1 >= fromDate2 && fromDate1 < toDate2 && toDate1 > toDate2 ||
          fromDate1 >= fromDate2 && fromDate1 < toDate2 && toDate1 >= fromDate2 && toDate1 <= toDate2
        )
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Create new HeaderItem object with data their corresponding items
    /// </summary>
    /// <param name="item">Item to create HeaderItem for</param>
    /// <param name="rangeStart">Start date of calendar interval</param>
    /// <param name="rangeEnd">End date of calendar interval</param>
    /// <param name="resource">Resource to load data for</param>
    /// <param name="columnIndex">Index of the column in server calendar control</param>
    private HeaderItem BuildItemCell(Item item, DateTime rangeStart, DateTime rangeEnd, Resource resource, Int32 columnIndex)
    {
      // Every item gets a fresh Id, which the arrange methods later use to mark and look up its
      // lane slots; visibility is decided once, here.
      HeaderItem itemData = new HeaderItem
      {
        Id = GenerateId(),
        Item = item,
        ItemVisibleInCell = MatchesGroupFilter(item, resource)
      };
      if (itemData.ItemVisibleInCell)
      {
        // Only visible items are shifted by the calendar's TimeZoneOffset; hidden items are left
        // without times, position data or a column index.
        itemData.ItemStart = item.StartTime.AddTicks(Calendar.TimeZoneOffset.Ticks);
        itemData.ItemEnd = item.EndTime.AddTicks(Calendar.TimeZoneOffset.Ticks);
        itemData.SetCalendarData(rangeStart, rangeEnd,
                                 settings, allowEdit);
        itemData.ColumnIndex = columnIndex;
      }
      // Selection state and the draw cache are updated whether or not the item is visible in this
      // cell.
      itemData.IsSelected = Calendar.ItemSelection.Items.Contains(item);
      AddToDrawCache(item);
      return itemData;
    }


    /// <summary>
    /// Same steps as BuildItemCell, except that position comes from SetRenderSchedulerData and the
    /// column index is also stored as CellIndex, the first cell the arrange methods assign to the
    /// item.
    /// </summary>
    private HeaderItem BuildGroupedItemCell(Item item, DateTime rangeStart, DateTime rangeEnd, Resource resource, Int32 columnIndex)
    {
      HeaderItem itemData = new HeaderItem
      {
        Id = GenerateId(),
        Item = item,
        ItemVisibleInCell = MatchesGroupFilter(item, resource)
      };
      if (itemData.ItemVisibleInCell)
      {
        itemData.ItemStart = item.StartTime.AddTicks(Calendar.TimeZoneOffset.Ticks);
        itemData.ItemEnd = item.EndTime.AddTicks(Calendar.TimeZoneOffset.Ticks);
        itemData.SetRenderSchedulerData(rangeStart, rangeEnd);
        itemData.ColumnIndex = itemData.CellIndex = columnIndex;
      }
      itemData.IsSelected = Calendar.ItemSelection.Items.Contains(item);
      AddToDrawCache(item);
      return itemData;
    }

    /// <summary>
    /// Checks if item should be visible in given column
    /// </summary>
    /// <param name="item">Item to check</param>
    /// <param name="resource">Column object to check</param>
    /// <returns>True if object should be visible</returns>
    private bool MatchesGroupFilter(Item item, Resource resource)
    {
      // Both checks start as passing, so a grouping or filter mode that the switches below do not
      // handle leaves the item visible.
      var itemVisibleInGroup = true;
      var itemVisibleInFilter = true;

      if (Calendar.RealGroupType != default(GroupType))
      {
        switch (Calendar.RealGroupType)
        {
          case GroupType.GroupByContacts:
            // The resource is cast through object to the group's own type; if its runtime type
            // does not match, the cast throws InvalidCastException.
            itemVisibleInGroup = item.Contacts.Contains((Contact)(object)resource);
            break;
          case GroupType.GroupByLocations:
            itemVisibleInGroup = ((Location)(object)resource).Equals(item.Location);
            break;
          case GroupType.GroupByResources:
            itemVisibleInGroup = item.Resources.Contains(resource);
            break;
          case GroupType.GroupByTasks:
            // Tasks match only by reference identity, not through Equals.
            itemVisibleInGroup = (object)item.Task == (object)(Task)(object)resource;
            break;
        }
      }

      //need to check if item should be displayed in current group by view
      //first we check group by and if they match we check filter
      if (Calendar.RealFilterType != default(GroupType))
      {
        switch (Calendar.RealFilterType)
        {
          case GroupType.FilterByContacts:
            // Contacts and resources match on names: the item passes if any of its names also
            // appears among the calendar's, so distinct objects with equal names count as a match.
            itemVisibleInFilter = Calendar.Contacts.Select(c => c.Name).Intersect(item.Contacts.Select(c => c.Name)).Count() > 0;
            break;
          case GroupType.FilterByLocations:
            // Locations and tasks use Contains, so they depend on the element type's equality.
            itemVisibleInFilter = Calendar.Locations.Contains(item.Location);
            break;
          case GroupType.FilterByResources:
            itemVisibleInFilter = Calendar.Resources.Select(r => r.Name).Intersect(item.Resources.Select(r => r.Name)).Count() > 0;
            break;
          case GroupType.FilterByTasks:
            itemVisibleInFilter = Calendar.Tasks.Contains(item.Task);
            break;
        }
      }

      // An item that passes both checks still stays hidden unless it is Visible itself and item
      // display is enabled in the calendar's ItemSettings.
      if (item.Visible && itemVisibleInFilter && itemVisibleInGroup)
      {
        return Calendar.ItemSettings.ItemsVisible == State.Enabled;
      }
      return false;
    }

    private List<HeaderItem> ArrangeCellsSeparately(List<HeaderItem> result)
    {
      // Null or empty input returns null, while a list with no visible items comes back unchanged;
      // callers must handle both.
      if (result == null || result.Count == 0) { return null; }

      //remove items which are not visible
      List<HeaderItem> visibleItems = result.Where(k => k.ItemVisibleInCell).ToList();

      if (visibleItems.Count == 0) { return result; }

      int maxCell = 0;

      // The grid holds one list per cell index, and each position in a list is a lane holding the
      // Id of the item that occupies it, or null.
      List<List<string>> cells = new List<List<string>>(cellCount);

      for (int i = 0; i < cellCount; i++)
      {
        cells.Add(new List<string>());
      }

      foreach (HeaderItem d in visibleItems)
      {
        // An item occupies cells CellIndex through CellIndex + CellsLengthInternal inclusive, so
        // each of those indexes must be below cellCount or the indexing throws. Example: CellIndex
        // 2 with CellsLengthInternal 1 takes cells 2 and 3.
        maxCell = d.CellIndex + d.CellsLengthInternal;
        int place = 0;
        bool found = true;
        do
        {
          found = true;
          // When the search reaches a lane that does not exist yet, an empty slot is added to
          // every cell at once, so all cell lists keep the same length.
          if (cells[0].Count <= place)
          {
            for (int i = 0; i < cellCount; i++)
            {
              cells[i].Add(null);
            }
          }
          // First fit: the item goes into the lowest lane that is free in all of its cells, and a
          // clash moves the search to the next lane.
          for (int c = d.CellIndex; c <= maxCell; c++)
          {
            if (cells[c][place] != null)
            {
              found = false;
              place++;
              break;
            }
          }
          if (found)
          {
            // intLeft records the chosen lane, which later becomes the Left offset.
            d.intLeft = place;
            for (int c = d.CellIndex; c <= maxCell; c++)
            {
              cells[c][place] = d.Id;
            }
          }
        } while (!found);
      }

      List<string> currentIDs = new List<string>();
      List<string> tempIDs = new List<string>();

      int startIndex = -1;
      int endIndex = -1;

      bool otherItemInRange = false;
      int maxplaces = 0;

      // The second pass walks the cells left to right and joins runs of cells linked by shared
      // item Ids into clusters; currentIDs collects the Ids of the cluster being built.
      for (int i = 0; i < cells.Count; i++)
      {
        tempIDs.Clear();
        for (int j = 0; j < cells[i].Count; j++)
        {
          if (cells[i][j] != null)
          {
            if (!tempIDs.Contains(cells[i][j]))
            {
              tempIDs.Add(cells[i][j]);
            }
          }
        }

        if (tempIDs.Count > 0)
        {
          if (startIndex == -1)
          {
            startIndex = i;
            currentIDs.AddRange(tempIDs);
          }
          else
          {
            otherItemInRange = false;
            for (int k = 0; k < tempIDs.Count; k++)
            {
              // A cell continues the cluster when any of its Ids is already in it; its other Ids
              // then join the cluster too.
              if (currentIDs.Contains(tempIDs[k]))
              {
                otherItemInRange = true;
                break;
              }
            }
            if (otherItemInRange)
            {
              for (int j = 0; j < tempIDs.Count; j++)
              {
                if (!currentIDs.Contains(tempIDs[j]))
                {
                  currentIDs.Add(tempIDs[j]);
                }
              }
            }
            else
            {
              // A cell with no shared Id closes the cluster before it, and i is stepped back so
              // that this cell is read again and opens the next cluster.
              endIndex = i;
              i = i - 1;
            }
          }
        }
        else if (startIndex > -1)
        {
          // An empty cell also closes an open cluster; when it is read again it is still empty and
          // no cluster is open, so nothing happens.
          endIndex = i;
          i = i - 1;
        }

        // A cluster still open at the last cell is closed past the end, so that its final cell is
        // included.
        if (i == cells.Count - 1 && startIndex > -1 && endIndex == -1)
        {
          endIndex = i + 1;
        }

        if (startIndex > -1 && endIndex > -1)
        {
          // The cluster covers cells startIndex through endIndex - 1, and maxplaces is the largest
          // lane count among them.
          var temp = cells.Skip(startIndex).Take(endIndex - startIndex);
          maxplaces = 0;
          if (temp.Count() > 0)
            maxplaces = temp.Max(k => k.Count);
          if (maxplaces > 0)
          {
            currentIDs.ForEach(id =>
            {
              HeaderItem fd = visibleItems.Find(k => k.Id == id);
              // Each item gets an equal share of 100 percent and is offset by its lane times that
              // share. Example: 3 lanes give frac 33.33, so an item in lane 2 gets left 66.66;
              // lane 0 gets Unit.Empty rather than 0%.
              double frac = Math.Round(((100 / (double)maxplaces)), 2);
              double left = Math.Round((frac * (double)fd.intLeft), 2);
              // In edit mode the share sets Height, otherwise it sets Width; Left is set in both
              // branches.
              if (allowEdit)
              {
                fd.Height = Unit.Percentage(frac);
                fd.Left = left != 0 ? Unit.Percentage(left) : Unit.Empty;
              }
              else
              {
                fd.Width = Unit.Percentage(frac);
                fd.Left = left != 0 ? Unit.Percentage(left) : Unit.Empty;
              }
            });
          }
          // Resetting the cluster state lets the next non-empty cell open a new cluster.
          currentIDs.Clear();
          startIndex = -1;
          endIndex = -1;
        }
      }
      // The layout is written onto the visible items in place, and the returned list still holds
      // the hidden ones.
      return result;
    }

    /// <summary>
    /// Follows the same lane packing and cluster sizing as ArrangeCellsSeparately, except that Left
    /// is assigned once after Height or Width is chosen.
    /// </summary>
    private List<HeaderItem> ArrangeCellsTogether(List<HeaderItem> result)
    {
      if (result == null || result.Count == 0) { return null; }

      //remove items which are not visible
      List<HeaderItem> visibleItems = result.Where(k => k.ItemVisibleInCell).ToList();

      if (visibleItems.Count == 0) { return result; }

      int maxCell = 0;

      List<List<string>> cells = new List<List<string>>(cellCount);

      for (int i = 0; i < cellCount; i++)
      {
        cells.Add(new List<string>());
      }

      foreach (HeaderItem d in visibleItems)
      {
        maxCell = d.CellIndex + d.CellsLengthInternal;
        int place = 0;
        bool found = true;
        do
        {
          found = true;
          if (cells[0].Count <= place)
          {
            for (int i = 0; i < cellCount; i++)
            {
              cells[i].Add(null);
            }
          }
          for (int c = d.CellIndex; c <= maxCell; c++)
          {
            if (cells[c][place] != null)
            {
              found = false;
              place++;
              break;
            }
          }
          if (found)
          {
            d.intLeft = place;
            for (int c = d.CellIndex; c <= maxCell; c++)
            {
              cells[c][place] = d.Id;
            }
          }
        } while (!found);
      }

      List<string> currentIDs = new List<string>();
      List<string> tempIDs = new List<string>();

      int startIndex = -1;
      int endIndex = -1;

      bool otherItemInRange = false;
      int maxplaces = 0;

      for (int i = 0; i < cells.Count; i++)
      {
        tempIDs.Clear();
        for (int j = 0; j < cells[i].Count; j++)
        {
          if (cells[i][j] != null)
          {
            if (!tempIDs.Contains(cells[i][j]))
            {
              tempIDs.Add(cells[i][j]);
            }
          }
        }

        if (tempIDs.Count > 0)
        {
          if (startIndex == -1)
          {
            startIndex = i;
            currentIDs.AddRange(tempIDs);
          }
          else
          {
            otherItemInRange = false;
            for (int k = 0; k < tempIDs.Count; k++)
            {
              if (currentIDs.Contains(tempIDs[k]))
              {
                otherItemInRange = true;
                break;
              }
            }
            if (otherItemInRange)
            {
              for (int j = 0; j < tempIDs.Count; j++)
              {
                if (!currentIDs.Contains(tempIDs[j]))
                {
                  currentIDs.Add(tempIDs[j]);
                }
              }
            }
            else
            {
              endIndex = i;
              i = i - 1;
            }
          }
        }
        else if (startIndex > -1)
        {
          endIndex = i;
          i = i - 1;
        }

        if (i == cells.Count - 1 && startIndex > -1 && endIndex == -1)
        {
          endIndex = i + 1;
        }

        if (startIndex > -1 && endIndex > -1)
        {
          var temp = cells.Skip(startIndex).Take(endIndex - startIndex);
          maxplaces = 0;
          if (temp.Count() > 0)
            maxplaces = temp.Max(k => k.Count);
          if (maxplaces > 0)
          {
            currentIDs.ForEach(id =>
            {
              HeaderItem fd = visibleItems.Find(k => k.Id == id);
              double frac = Math.Round(((100 / (double)maxplaces)), 2);
              double left = Math.Round((frac * (double)fd.intLeft), 2);
              if (allowEdit)
              {
                fd.Height = Unit.Percentage(frac);
              }
              else
              {
                fd.Width = Unit.Percentage(frac);
              }
              fd.Left = left != 0 ? Unit.Percentage(left) : Unit.Empty;
            });
          }
          currentIDs.Clear();
          startIndex = -1;
          endIndex = -1;
        }
      }
      return result;
    }

    private String FormatTimeLabel(DateTime date)
    {
      MinuteFormat f = settings.MinuteFormat;
      switch (f)
      {
        // new TimeSpan(date.Ticks).Minutes equals the minute of the time, so 9:05 gives "05".
        case default(MinuteFormat):
          TimeSpan ts = new TimeSpan(date.Ticks);
          int min = ts.Minutes;
          return min.ToString("00").Trim();
        // Example: 9:05 gives ":05".
        case MinuteFormat.Colons:
          return date.ToString(":mm", DateFormat).Trim();
        default:
          return date.ToString("m", DateFormat).Trim();
      }
    }

    /// <summary>
    /// Formats the scroll dates for header navigation tooltip
    /// </summary>
    /// <param name="scrollBack">True for back scroll hover false if forward scroll hover</param>
    /// <returns>Proper scroll dates according to Scroll step and culture long date pattern</returns>
    private string BuildDateHeader(bool scrollBack)
    {
      StringBuilder sb = new StringBuilder();
      // Each date in settings.Dates is moved ScrollStep days back or forward and written in the
      // culture's long date pattern, with " - " between dates but none after the last. Example:
      // with two dates and ScrollStep 7, the back tooltip shows both dates a week earlier. An
      // empty Dates list gives an empty string.
      if (scrollBack)
      {
        for (int i = 0; i < settings.Dates.Count; i++)
        {
          sb.Append(settings.Dates[i].Value.AddDays(-1 * settings.ScrollStep).ToString(DateFormat.LongDatePattern, DateFormat));
          sb.Append(i != settings.Dates.Count - 1 ? " - " : string.Empty);
        }
      }
      else
      {
        for (int i = 0; i < settings.Dates.Count; i++)
        {
          sb.Append(settings.Dates[i].Value.AddDays(settings.ScrollStep).ToString(DateFormat.LongDatePattern, DateFormat));
          sb.Append(i != settings.Dates.Count - 1 ? " - " : string.Empty);
        }
      }
      return sb.ToString();
    }
  }
}
