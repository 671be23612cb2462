/*
 * Drives mouse interaction with a worksheet object through the handle it was created for. A press
 * records the first point and button. A later move, while that button is still held and the point
 * has changed, selects the target if needed and starts a YYE manipulator, which then receives each
 * further move. Release ends the manipulator, or makes a left-click selection when none exists,
 * and always clears the stored press point. KH drops any live manipulator, and ZH picks the cursor
 * from the manipulator or the handle number.
 */
using IxvoTran.Spreadsheet.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace A
{
  internal class ObjectInteraction : APE
  {
    /// <summary>
    /// Null until a button goes down and reset on release; only the first press of a gesture is
    /// kept.
    /// </summary>
    private Point? mouseDownPoint;
    private MouseButton mouseDownButton;
    private YYE manipulator;
    private InteractiveObject target;
    /// <summary>
    /// ZH maps handles 0 to 7 to resize cursors and 8 to the move cursor.
    /// </summary>
    private int handle;

    protected internal ObjectInteraction(WorkbookView view, GJH context, InteractiveObject target, int handle)
      : base(view, context)
    {
      this.target = target;
      this.handle = handle;
    }

    protected internal override void LH(Point point, MouseButton button)
    {
      base.LH(point, button);
      if (this.mouseDownPoint.HasValue)
        return;
      this.mouseDownPoint = new Point?(point);
      this.mouseDownButton = button;
    }

    protected internal override void GH(Point point)
    {
      base.GH(point);
      if (!this.IsInteracting)
        return;
      // A manipulator starts only once the pointer has left the press point while the pressed
      // button is still held, so a plain click never begins one.
      if (this.manipulator == null && this.mouseDownPoint.HasValue && (point != this.mouseDownPoint.Value && this.IsButtonPressed(this.mouseDownButton)))
      {
        if (!this.View.Selection.ContainsObject(this.target))
          this.Select(this.target, this.mouseDownPoint.Value);
        // Select can return without selecting when UI rejects the point, so the target is checked
        // again before a manipulator is created.
        if (!this.View.Selection.ContainsObject(this.target))
          return;
        this.manipulator = new YYE(this.View, this.WorksheetView, this.target, this.View.Selection.Objects, this.handle)
        {
          KeepRatio = ((ModifierKeys.Shift & Keyboard.Modifiers) == ModifierKeys.Shift)
        };
        bool started = this.manipulator.CE(this.mouseDownPoint.Value);
        // If CE reports false or DE already reports true, BH is called and the manipulator is
        // dropped without receiving this move.
        if (this.manipulator.DE() || !started)
        {
          this.BH();
          this.manipulator = null;
          return;
        }
      }
      if (this.manipulator != null)
      {
        if (this.manipulator.DE())
        {
          this.BH();
          this.manipulator = null;
          return;
        }
        this.manipulator.JE(point);
      }
    }

    private bool IsButtonPressed(MouseButton button)
    {
      switch (button)
      {
        case MouseButton.Left:
          return Mouse.LeftButton == MouseButtonState.Pressed;
        case MouseButton.Middle:
          return Mouse.MiddleButton == MouseButtonState.Pressed;
        case MouseButton.Right:
          return Mouse.RightButton == MouseButtonState.Pressed;
        case MouseButton.XButton1:
          return Mouse.XButton1 == MouseButtonState.Pressed;
        case MouseButton.XButton2:
          return Mouse.XButton2 == MouseButtonState.Pressed;
        default:
          return false;
      }
    }

    protected internal override void SH(Point point, MouseButton button)
    {
      base.SH(point, button);
      if (this.manipulator != null)
      {
        // LE runs only when the released button started the gesture, the manipulator saw movement
        // and OE accepts the release point; every other case calls SE instead.
        if (!(this.mouseDownButton != button) && this.manipulator.MouseMoved && this.manipulator.OE(point))
          this.manipulator.LE(point);
        else
          this.manipulator.SE();
        this.manipulator = null;
      }
      else if (button == MouseButton.Left)
      {
        // Without a manipulator, only a left release selects; other buttons change nothing.
        this.SelectAt(point);
      }
      this.mouseDownPoint = new Point?();
    }

    private void SelectAt(Point point)
    {
      InteractiveObject interactiveObject = this.View.ML(point.X, point.Y);
      this.Select(interactiveObject, point);
    }

    private void Select(InteractiveObject obj, Point point)
    {
      // A null object skips the UI check and is passed to Toggle or Change as it is.
      if (obj != null && !this.View.UI(obj, point))
        return;
      // With Control held the object is toggled in the existing selection; otherwise the selection
      // is changed to it.
      if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.None)
        this.View.Selection.Toggle(obj);
      else
        this.View.Selection.Change(obj);
    }

    protected internal override CursorHint ZH(Point point)
    {
      if (this.manipulator != null)
      {
        CursorHint cursorHint = this.manipulator.BE(point);
        // The manipulator's hint wins unless it is DontChange; then the handle decides, e.g.
        // handle 5 gives HorizontalResize.
        if (cursorHint != CursorHint.DontChange)
          return cursorHint;
      }
      if (this.handle == 0 || this.handle == 2)
        return CursorHint.DiagonalResize;
      if (this.handle == 1 || this.handle == 3)
        return CursorHint.CounterDiagonalResize;
      if (this.handle == 4 || this.handle == 6)
        return CursorHint.VerticalResize;
      if (this.handle == 5 || this.handle == 7)
        return CursorHint.HorizontalResize;
      if (this.handle == 8)
        return CursorHint.Move;
      // Handles outside 0 to 8 fall back to the base cursor.
      return base.ZH(point);
    }

    protected internal override void KH()
    {
      if (this.manipulator != null)
      {
        this.manipulator.SE();
        this.manipulator = null;
      }
      base.KH();
    }
  }
}
