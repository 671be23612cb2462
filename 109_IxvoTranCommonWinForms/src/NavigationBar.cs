/*
 * Draws a row of four navigation glyphs (first, previous, next, last), optionally followed by Add
 * and Remove glyphs, each in an equal-width slot across the control, and turns mouse clicks into
 * events. OnPaint and the mouse handlers share one layout rule: ButtonCount() sets how many slots
 * divide ClientRectangle.Width, and a slot index is the pointer's X scaled by that count.
 * OnMouseMove and OnMouseLeave keep buttonUnderMouse current so that OnPaint can outline the
 * hovered slot. The six events keep handlers in private delegate fields through lock-free
 * accessors, and OnMouseUp raises them through the protected On* methods.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;

namespace IxvoTran.Common.WinForms;

[DefaultProperty("ShowAddButton")]
[Description("Displays navigation buttons.")]
[ToolboxBitmap(typeof(NavigationBar), "NavigationBar")]
public class NavigationBar : Control
{
    /// <summary>
    /// Handler lists behind the public events; each stays null until a handler is added and returns
    /// to null once the last one is removed.
    /// </summary>
    private EventHandler navigateFirst;
    private EventHandler navigatePrevious;
    private EventHandler navigateNext;
    private EventHandler navigateLast;
    private EventHandler addButtonClicked;
    private EventHandler removeButtonClicked;

    /// <summary>
    /// Both flags change ButtonCount(), so they change the slot width used for painting and for
    /// hit-testing alike.
    /// </summary>
    private bool showAddButton;
    private bool showRemoveButton;

    /// <summary>
    /// Slot index under the pointer, or -1 when the pointer is outside the control. It always holds
    /// a whole number, because OnMouseMove computes it with integer division before storing it.
    /// </summary>
    private float buttonUnderMouse = -1;
    private Color addButtonColor = Color.Green;
    private Color removeButtonColor = Color.Red;

    /// <summary>
    /// The two paint styles let the control draw into an off-screen buffer in one pass.
    /// ResizeRedraw is needed because every glyph's size is derived from the current client width
    /// and height.
    /// </summary>
    public NavigationBar()
    {
        this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        this.SetStyle(ControlStyles.ResizeRedraw, true);
    }

    [Category("Appearance")]
    [DefaultValue(false)]
    [Description("Specifies whether the control should display an Add icon.")]
    public bool ShowAddButton
    {
        get { return showAddButton; }
        set
        {
            // Repaints only on a real change, so assigning the same value does not cause a redraw.
            if (showAddButton != value)
            {
                showAddButton = value;
                Invalidate();
            }
        }
    }

    [Category("Appearance")]
    [DefaultValue(false)]
    [Description("Specifies whether the control should display a Remove icon.")]
    public bool ShowRemoveButton
    {
        get { return showRemoveButton; }
        set
        {
            if (showRemoveButton != value)
            {
                showRemoveButton = value;
                Invalidate();
            }
        }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Color), "Green")]
    [Description("Specifies the color of the Add icon.")]
    public Color AddButtonColor
    {
        get { return addButtonColor; }
        set
        {
            // The color matters only while the Add glyph is drawn, so a hidden button's color
            // change skips the repaint.
            if (addButtonColor != value)
            {
                addButtonColor = value;
                if (showAddButton)
                    Invalidate();
            }
        }
    }


    [Category("Appearance")]
    [DefaultValue(typeof(Color), "Red")]
    [Description("Specifies the color of the Remove icon.")]
    public Color RemoveButtonColor
    {
        get { return removeButtonColor; }
        set
        {
            // As with AddButtonColor, the repaint happens only when the Remove glyph is visible.
            if (removeButtonColor != value)
            {
                removeButtonColor = value;
                if (showRemoveButton)
                    Invalidate();
            }
        }
    }

    [Category("Navigation")]
    [Description("Raised when the user clicks the navigate-first icon.")]
    public event EventHandler NavigateFirst
    {
        add
        {
            // Lock-free add: combine the handler into the value last read, then store it only if
            // the field still holds that value. If another thread changed the field in between,
            // CompareExchange returns the newer list and the loop retries with it, so no
            // concurrent add or remove is lost.
            EventHandler oldValue = navigateFirst;
            EventHandler current;
            EventHandler newValue;
            do
            {
                current = oldValue;
                newValue = (EventHandler)Delegate.Combine(current, value);
                oldValue = Interlocked.CompareExchange(
                    ref navigateFirst, newValue, current);
            } while (!ReferenceEquals(oldValue, current));
        }

        remove
        {
            // Same retry loop as add; Delegate.Remove yields null when the last handler goes,
            // which the On* methods treat as no subscribers.
            EventHandler oldValue = navigateFirst;
            EventHandler current;
            EventHandler newValue;
            do
            {
                current = oldValue;
                newValue = (EventHandler)Delegate.Remove(current, value);
                oldValue = Interlocked.CompareExchange(
                    ref navigateFirst, newValue, current);
            } while (!ReferenceEquals(oldValue, current));
        }
    }

    [Category("Navigation")]
    [Description("Raised when the user clicks the navigate-previous icon.")]
    public event EventHandler NavigatePrevious
    {
        // same as above
        add
        {
            EventHandler oldValue = navigatePrevious;
            EventHandler current;
            EventHandler newValue;
            do
            {
                current = oldValue;
                newValue = (EventHandler)Delegate.Combine(current, value);
                oldValue = Interlocked.CompareExchange(
                    ref navigatePrevious, newValue, current);
            } while (!ReferenceEquals(oldValue, current));
        }

        remove
        {
            EventHandler oldValue = navigatePrevious;
            EventHandler current;
            EventHandler newValue;
            do
            {
                current = oldValue;
                newValue = (EventHandler)Delegate.Remove(current, value);
                oldValue = Interlocked.CompareExchange(
                    ref navigatePrevious, newValue, current);
            } while (!ReferenceEquals(oldValue, current));
        }
    }

    [Category("Navigation")]
    [Description("Raised when the user clicks the navigate-next icon.")]
    public event EventHandler NavigateNext
    {
        // same as above
        add
        {
            EventHandler oldValue = navigateNext;
            EventHandler current;
            EventHandler newValue;
            do
            {
                current = oldValue;
                newValue = (EventHandler)Delegate.Combine(current, value);
                oldValue = Interlocked.CompareExchange(
                    ref navigateNext, newValue, current);
            } while (!ReferenceEquals(oldValue, current));
        }

        remove
        {
            EventHandler oldValue = navigateNext;
            EventHandler current;
            EventHandler newValue;
            do
            {
                current = oldValue;
                newValue = (EventHandler)Delegate.Remove(current, value);
                oldValue = Interlocked.CompareExchange(
                    ref navigateNext, newValue, current);
            } while (!ReferenceEquals(oldValue, current));
        }
    }

    [Category("Navigation")]
    [Description("Raised when the user clicks the navigate-last icon.")]
    public event EventHandler NavigateLast
    {
        // same as above
        add
        {
            EventHandler oldValue = navigateLast;
            EventHandler current;
            EventHandler newValue;
            do
            {
                current = oldValue;
                newValue = (EventHandler)Delegate.Combine(current, value);
                oldValue = Interlocked.CompareExchange(
                    ref navigateLast, newValue, current);
            } while (!ReferenceEquals(oldValue, current));
        }

        remove
        {
            EventHandler oldValue = navigateLast;
            EventHandler current;
            EventHandler newValue;
            do
            {
                current = oldValue;
                newValue = (EventHandler)Delegate.Remove(current, value);
                oldValue = Interlocked.CompareExchange(
                    ref navigateLast, newValue, current);
            } while (!ReferenceEquals(oldValue, current));
        }
    }

    [Category("Add / Remove")]
    [Description("Raised when the user clicks the Add icon.")]
    public event EventHandler AddClicked
    {
        // same as above
        add
        {
            EventHandler oldValue = addButtonClicked;
            EventHandler current;
            EventHandler newValue;
            do
            {
                current = oldValue;
                newValue = (EventHandler)Delegate.Combine(current, value);
                oldValue = Interlocked.CompareExchange(
                    ref addButtonClicked, newValue, current);
            } while (!ReferenceEquals(oldValue, current));
        }

        remove
        {
            EventHandler oldValue = addButtonClicked;
            EventHandler current;
            EventHandler newValue;
            do
            {
                current = oldValue;
                newValue = (EventHandler)Delegate.Remove(current, value);
                oldValue = Interlocked.CompareExchange(
                    ref addButtonClicked, newValue, current);
            } while (!ReferenceEquals(oldValue, current));
        }
    }

    [Category("Add / Remove")]
    [Description("Raised when the user clicks the Remove icon.")]
    public event EventHandler RemoveClicked
    {
        // same as above
        add
        {
            EventHandler oldValue = removeButtonClicked;
            EventHandler current;
            EventHandler newValue;
            do
            {
                current = oldValue;
                newValue = (EventHandler)Delegate.Combine(current, value);
                oldValue = Interlocked.CompareExchange(
                    ref removeButtonClicked, newValue, current);
            } while (!ReferenceEquals(oldValue, current));
        }

        remove
        {
            EventHandler oldValue = removeButtonClicked;
            EventHandler current;
            EventHandler newValue;
            do
            {
                current = oldValue;
                newValue = (EventHandler)Delegate.Remove(current, value);
                oldValue = Interlocked.CompareExchange(
                    ref removeButtonClicked, newValue, current);
            } while (!ReferenceEquals(oldValue, current));
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        // Transforms applied below are wrapped in Save/Restore so that the hover outline at the
        // end is drawn in untranslated client coordinates.
        base.OnPaint(e);

        GraphicsState saved = e.Graphics.Save();
        e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

        // Integer division: a 303-pixel-wide control with 6 buttons gives 50-pixel slots, leaving
        // the last 3 pixels blank. ButtonCount() is at least 4, so this never divides by zero.
        int buttonWidth = ClientRectangle.Width / ButtonCount();
        int buttonHeight = ClientRectangle.Height;

        // The four navigation glyphs use ForeColor; the Add and Remove glyphs use their own
        // colors.
        SolidBrush brBlack = new SolidBrush(ForeColor);
        SolidBrush brGreen = new SolidBrush(addButtonColor);
        SolidBrush brRed = new SolidBrush(removeButtonColor);

        using (GraphicsPath path = CreateFirstButtonPath(buttonWidth, buttonHeight))
        {
            e.Graphics.FillPath(brBlack, path);
        }
        // Each translation moves the origin one slot to the right and adds to the previous one, so
        // every path builder can draw at its own origin.
        e.Graphics.TranslateTransform(buttonWidth, 0);

        using (GraphicsPath path = CreatePreviousButtonPath(buttonWidth, buttonHeight))
        {
            e.Graphics.FillPath(brBlack, path);
        }
        e.Graphics.TranslateTransform(buttonWidth, 0);

        using (GraphicsPath path = CreateNextButtonPath(buttonWidth, buttonHeight))
        {
            e.Graphics.FillPath(brBlack, path);
        }
        e.Graphics.TranslateTransform(buttonWidth, 0);

        using (GraphicsPath path = CreateLastButtonPath(buttonWidth, buttonHeight))
        {
            e.Graphics.FillPath(brBlack, path);
        }

        if (showAddButton)
        {
            // Add takes slot 4 when shown. Remove translates once more, so it lands in slot 5 with
            // Add or in slot 4 without it, matching the ButtonCount() - 1 test in OnMouseUp.
            e.Graphics.TranslateTransform(buttonWidth, 0);

            using (GraphicsPath path = CreateAddButtonPath(buttonWidth, buttonHeight))
            {
                e.Graphics.FillPath(brGreen, path);
            }
        }

        if (showRemoveButton)
        {
            e.Graphics.TranslateTransform(buttonWidth, 0);

            using (GraphicsPath path = CreateRemoveButtonPath(buttonWidth, buttonHeight))
            {
                e.Graphics.FillPath(brRed, path);
            }
        }

        e.Graphics.Restore(saved);

        // Example: with 50-pixel slots and buttonUnderMouse = 2, the outline starts at x = 100,
        // around the Next glyph.
        if (buttonUnderMouse > -1)
        {
            e.Graphics.DrawRectangle(Pens.Black, buttonWidth * buttonUnderMouse, 0f, (float)buttonWidth, (float)buttonHeight);
        }

        brRed.Dispose();
        brGreen.Dispose();
        brBlack.Dispose();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        // Maps X to a slot proportionally. With width 300, 6 buttons and X = 130: 6 * 130 / 300 =
        // 780 / 300 = 2 in integer arithmetic, the Next slot. Invalidating only when the index
        // changes keeps moves inside one slot from repainting.
        float newButtonUnderMouse = this.ButtonCount() * e.X / this.ClientRectangle.Width;

        if (buttonUnderMouse != newButtonUnderMouse)
        {
            buttonUnderMouse = newButtonUnderMouse;
            Invalidate();
        }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        // Resetting to -1 removes the hover outline on the next paint.
        if (buttonUnderMouse != -1)
        {
            buttonUnderMouse = -1;
            Invalidate();
        }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        // Uses the same proportional mapping as OnMouseMove. Slot indexes outside 0 to 3 fall
        // through the switch to the Add and Remove checks.
        int b = ButtonCount() * e.X / ClientRectangle.Width;
        switch (b)
        {
            case 0:
                OnNavigateFirst();
                break;
            case 1:
                OnNavigatePrevious();
                break;
            case 2:
                OnNavigateNext();
                break;
            case 3:
                OnNavigateLast();
                break;
        }
        // Slot 4 is Add only when Add is shown. The return stops the Remove check, which would
        // otherwise also match slot 4 when only Add is visible (ButtonCount() - 1 == 4).
        if (showAddButton && b == 4)
        {
            OnAddClicked();
            return;
        }

        // The last slot is Remove whenever Remove is shown: slot 5 when Add is also shown, slot 4
        // otherwise.
        if (showRemoveButton && b == ButtonCount() - 1)
        {
            OnRemoveClicked();
        }
    }

    /// <summary>
    /// Raises the event with this control as sender and empty arguments; it does nothing when no
    /// handler is attached. Derived classes can override it to act before or instead of raising.
    /// </summary>
    protected virtual void OnNavigateFirst()
    {
        if (navigateFirst != null)
            navigateFirst(this, EventArgs.Empty);
    }

    protected virtual void OnNavigatePrevious()
    {
        if (navigatePrevious != null)
            navigatePrevious(this, EventArgs.Empty);
    }

    protected virtual void OnNavigateNext()
    {
        if (navigateNext != null)
            navigateNext(this, EventArgs.Empty);
    }

    protected virtual void OnNavigateLast()
    {
        if (navigateLast != null)
            navigateLast(this, EventArgs.Empty);
    }

    protected virtual void OnAddClicked()
    {
        if (addButtonClicked != null)
            addButtonClicked(this, EventArgs.Empty);
    }

    protected virtual void OnRemoveClicked()
    {
        if (removeButtonClicked != null)
            removeButtonClicked(this, EventArgs.Empty);
    }

    /// <summary>
    /// Builds a left-pointing triangle and a thin bar to its left as two closed figures in one
    /// path. The parameters are float, so divisions such as / 3 are not truncated. With a 50 by 30
    /// slot, the triangle vertices are (33.3, 6), (33.3, 24) and (16.7, 15), and the bar spans x =
    /// 10 to 11.
    /// </summary>
    private GraphicsPath CreateFirstButtonPath(float buttonWidth, float buttonHeight)
    {
        GraphicsPath path = new GraphicsPath();

        // Triangle
        path.AddLine(buttonWidth * 2 / 3, buttonHeight / 5,
            buttonWidth * 2 / 3, buttonHeight * 4 / 5);
        path.AddLine(buttonWidth * 2 / 3, buttonHeight * 4 / 5,
            buttonWidth / 3, buttonHeight / 2);
        path.CloseFigure();

        // Rectangle
        path.AddLine(buttonWidth / 5, buttonHeight / 5,
            buttonWidth / 5, buttonHeight * 4 / 5);
        path.AddLine(buttonWidth / 5, buttonHeight * 4 / 5,
            buttonWidth / 5 + 1, buttonHeight * 4 / 5);
        path.AddLine(buttonWidth / 5 + 1, buttonHeight * 4 / 5,
            buttonWidth / 5 + 1, buttonHeight / 5);
        path.CloseFigure();

        return path;
    }

    /// <summary>
    /// Same left-pointing triangle as the first glyph, without the bar.
    /// </summary>
    private GraphicsPath CreatePreviousButtonPath(float buttonWidth, float buttonHeight)
    {
        GraphicsPath path = new GraphicsPath();

        // Triangle
        path.AddLine(buttonWidth * 2 / 3, buttonHeight / 5,
            buttonWidth * 2 / 3, buttonHeight * 4 / 5);
        path.AddLine(buttonWidth * 2 / 3, buttonHeight * 4 / 5,
            buttonWidth / 3, buttonHeight / 2);
        path.CloseFigure();

        return path;
    }

    /// <summary>
    /// Mirror of the previous glyph: the vertical edge is at one third of the width and the point
    /// at two thirds, so the triangle points right.
    /// </summary>
    private GraphicsPath CreateNextButtonPath(float buttonWidth, float buttonHeight)
    {
        GraphicsPath path = new GraphicsPath();

        // Triangle
        path.AddLine(buttonWidth / 3, buttonHeight / 5,
            buttonWidth / 3, buttonHeight * 4 / 5);
        path.AddLine(buttonWidth / 3, buttonHeight * 4 / 5,
            buttonWidth * 2 / 3, buttonHeight / 2);

        path.CloseFigure();

        return path;
    }

    /// <summary>
    /// Right-pointing triangle plus a one-pixel bar at four fifths of the width, mirroring the
    /// first glyph.
    /// </summary>
    private GraphicsPath CreateLastButtonPath(float buttonWidth, float buttonHeight)
    {
        GraphicsPath path = new GraphicsPath();

        // Triangle
        path.AddLine(buttonWidth / 3, buttonHeight / 5,
            buttonWidth / 3, buttonHeight * 4 / 5);
        path.AddLine(buttonWidth / 3, buttonHeight * 4 / 5,
            buttonWidth * 2 / 3, buttonHeight / 2);
        path.CloseFigure();

        // Rectangle
        path.AddLine(buttonWidth * 4 / 5, buttonHeight / 5,
            buttonWidth * 4 / 5, buttonHeight * 4 / 5);
        path.AddLine(buttonWidth * 4 / 5, buttonHeight * 4 / 5,
            buttonWidth * 4 / 5 + 1, buttonHeight * 4 / 5);
        path.AddLine(buttonWidth * 4 / 5 + 1, buttonHeight * 4 / 5,
            buttonWidth * 4 / 5 + 1, buttonHeight / 5);
        path.CloseFigure();

        return path;
    }

    /// <summary>
    /// Builds a plus sign as two separate lines and widens them into filled outlines. Widen
    /// replaces the lines with the area a pen of width buttonWidth / 6 would cover, which is what
    /// lets OnPaint fill the path. With a 50-pixel slot, the strokes are about 8.3 pixels thick.
    /// </summary>
    private GraphicsPath CreateAddButtonPath(float buttonWidth, float buttonHeight)
    {
        GraphicsPath path = new GraphicsPath();

        path.AddLine(buttonWidth / 2, buttonHeight / 5,
            buttonWidth / 2, buttonHeight * 4 / 5);
        // CloseFigure ends the vertical stroke so that the horizontal one starts a new figure
        // instead of being joined to it.
        path.CloseFigure();
        path.AddLine(buttonWidth / 5, buttonHeight / 2,
            buttonWidth * 4 / 5, buttonHeight / 2);

        using (Pen pen = new(Color.Black, (float)buttonWidth / 6))
        {
            path.Widen(pen);
        }

        return path;
    }

    /// <summary>
    /// Builds an X whose two diagonals run from 25% to 75% of the slot in each direction. With a 50
    /// by 30 slot, the diagonals go from (12.5, 7.5) to (37.5, 22.5) and from (37.5, 7.5) to (12.5,
    /// 22.5). They are then widened like the plus sign.
    /// </summary>
    private GraphicsPath CreateRemoveButtonPath(float buttonWidth, float buttonHeight)
    {
        float addScale = 0.25f;
        float subScale = 0.75f;

        float xStart = buttonWidth * addScale;
        float xEnd = buttonWidth * subScale;
        float yStart = buttonHeight * addScale;
        float yEnd = buttonHeight * subScale;

        GraphicsPath path = new GraphicsPath();
        path.AddLine(xStart, yStart, xEnd, yEnd);
        path.CloseFigure();
        path.AddLine(xEnd, yStart, xStart, yEnd);

        using (Pen pen = new(Color.Black, (float)buttonWidth / 6))
        {
            path.Widen(pen);
        }
        return path;
    }

    /// <summary>
    /// Returns 4, 5 or 6. The painter, the hover tracker and the click handler all divide the width
    /// by this count, so they must read the same flags.
    /// </summary>
    public int ButtonCount()
    {
        int result = 4;
        if (showAddButton) result++;
        if (showRemoveButton) result++;
        return result;
    }
}
