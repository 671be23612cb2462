using System;

namespace IxvoTran.Scheduling {
  /// <summary>
  /// Provides data for the ItemModify event of the ScheduleModel class.
  /// </summary>
  public class ItemModifyConfirmEventArgs : ItemConfirmEventArgs {
    private DateTime newStartTime;
    private DateTime newEndTime;
    private int newListLane;
    private bool allowChangeResource;
    private Resource resource;
    private bool resizeStart;
    private bool resizeEnd;

    internal ItemModifyConfirmEventArgs(
      Item item,
      DateTime newStartTime,
      DateTime newEndTime,
      int newListLane,
      Resource resource,
      bool resizeStart,
      bool resizeEnd)
        : base(item) {
      NewStartTime = newStartTime;
      NewEndTime = newEndTime;
      NewListLane = newListLane;
      Resource = resource;
      ResizeStart = resizeStart;
      ResizeEnd = resizeEnd;
      // Resource changes are allowed by default; a handler sets AllowChangeResource to false to
      // keep the item's resources while still accepting the time change.
      AllowChangeResource = true;
    }

    /// <summary>
    /// Gets or sets the new start time of the modified item.
    /// </summary>
    public DateTime NewStartTime {
      get { return newStartTime; }

      set { newStartTime = value; }
    }

    /// <summary>
    /// Gets or sets the new end time of the modified item.
    /// </summary>
    public DateTime NewEndTime {
      get { return newEndTime; }

      set { newEndTime = value; }
    }

    /// <summary>
    /// Gets or sets the new lane of the modified item.
    /// </summary>
    public int NewListLane {
      get { return newListLane; }

      set { newListLane = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether resource change is allowed.
    /// </summary>
    public bool AllowChangeResource {
      get { return allowChangeResource; }

      set { allowChangeResource = value; }
    }

    /// <summary>
    /// Gets the new resource to which the item will be assigned.
    /// </summary>
    public Resource Resource {
      // Read-only, because the target resource comes from where the item was dropped; a handler
      // can only accept or refuse it.
      get { return resource; }

      private set { resource = value; }
    }

    /// <summary>
    /// Indicates that the start time of the item is being changed.
    /// </summary>
    public bool ResizeStart {
      get { return resizeStart; }

      private set { resizeStart = value; }
    }

    /// <summary>
    /// Indicates that the end time of the item is being changed.
    /// </summary>
    public bool ResizeEnd {
      get { return resizeEnd; }

      private set { resizeEnd = value; }
    }
  }
}
