/*
 * Event data for a touch on an item, adding the touch point and a resize flag to the item data
 * from the base class.
 */
namespace IxvoTran.Scheduling {
  public class ItemTouchEventArgs : ItemEventArgs {
    private double x;
    private double y;
    private bool resize;

    /// <summary>
    /// Values are set once here, so handlers cannot change them.
    /// </summary>
    internal ItemTouchEventArgs(Item item, double x, double y, bool resize)
        : base(item) {
      X = x;
      Y = y;
      Resize = resize;
    }

    public double X {
      get { return x; }

      private set { x = value; }
    }

    public double Y {
      get { return y; }

      private set { y = value; }
    }

    public bool Resize {
      get { return resize; }

      private set { resize = value; }
    }
  }
}
