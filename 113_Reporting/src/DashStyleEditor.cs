/*
 * Provides a property-grid drop-down editor for DashStyle values that shows each style as a drawn
 * sample line beside its name. EditValue hosts a DashStyleListBox through the Windows Forms editor
 * service, preselects the current value and returns the selection once the drop-down closes. A
 * left mouse-up in the list closes it. PaintValue draws the small preview in the grid, using the
 * edited object's LineColor when that property is a Color. The list box owner-draws a fixed set of
 * six styles and shows Custom as an invisible line labelled Invisible.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

class DashStyleEditor : UITypeEditor
  {
    public DashStyleEditor()
      : base()
    {
    }

    /// <summary>
    /// Kept in a field so OnListBoxMouseUp can close the drop-down that EditValue opened; each edit
    /// overwrites it.
    /// </summary>
    IWindowsFormsEditorService edSvc;

    // Displays the UI for value selection.
    public override object EditValue(ITypeDescriptorContext context,
        IServiceProvider provider, object value)
    {
      this.edSvc =
          provider.GetService(typeof(IWindowsFormsEditorService))
          as IWindowsFormsEditorService;
      // Without the service no drop-down can be shown, so the value comes back unchanged.
      if (this.edSvc == null)
        return value;

      DashStyleListBox list =
        new DashStyleListBox();

      list.SelectedItem = value;
      list.MouseUp += new MouseEventHandler(OnListBoxMouseUp);
      // DropDownControl blocks until the drop-down closes, so the next line reads the final
      // selection.
      edSvc.DropDownControl(list);

      return list.SelectedItem;
    }

    private void OnListBoxMouseUp(object sender, MouseEventArgs e)
    {
      // Only the left button closes the list; other buttons leave it open.
      if (e.Button == MouseButtons.Left)
      {
        if (edSvc != null)
          edSvc.CloseDropDown();
      }
    }

    // Indicates whether the UITypeEditor provides a form-based
    // (modal) dialog, drop down dialog, or no UI outside of
    // the properties window.
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      // A drop-down is offered only when an object instance is being edited; otherwise the base
      // class decides.
      if (context != null && context.Instance != null)
        return UITypeEditorEditStyle.DropDown;

      return base.GetEditStyle(context);
    }

    // Indicates that this editor can draw a small representation.
    public override bool GetPaintValueSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    // Draws a representation of the object's value.
    public override void PaintValue(PaintValueEventArgs e)
    {
      // A width of 0 draws a one-pixel line whatever the graphics transform.
      Pen pen = new Pen(Color.Black, 0.0f);
      pen.DashStyle = (DashStyle)e.Value;

      PropertyDescriptor propDesc =
        TypeDescriptor.GetProperties(e.Context.Instance)["LineColor"];

      if (propDesc != null && propDesc.PropertyType == typeof(Color))
        pen.Color = (Color)propDesc.GetValue(e.Context.Instance);

      Rectangle r = e.Bounds;
      // Example: bounds (0,0,20,14) shrink to (1,1,18,12), giving a line at y 1+6=7 from x 1 to
      // 18.
      r.Inflate(-1, -1);
      e.Graphics.DrawLine(pen, r.Left, r.Top + r.Height / 2, r.Right - 1, r.Top + r.Height / 2);
      pen.Dispose();

      base.PaintValue(e);
    }
  }

  // A ListBox implementing the display UI.
  [ToolboxItem(false)] // We don't won't our list box to appear on the ToolBox.
  class DashStyleListBox : ListBox
  {
    public DashStyleListBox() : base()
    {
      // Owner drawing sends every 16-pixel row through OnDrawItem; IntegralHeight false lets the
      // list height be any size rather than a whole number of rows.
      this.DrawMode = DrawMode.OwnerDrawFixed;
      this.ItemHeight = 16;
      this.IntegralHeight = false;
      this.BorderStyle = BorderStyle.None;

      this.Items.Add(DashStyle.Custom);
      this.Items.Add(DashStyle.Solid);
      this.Items.Add(DashStyle.Dash);
      this.Items.Add(DashStyle.DashDot);
      this.Items.Add(DashStyle.DashDotDot);
      this.Items.Add(DashStyle.Dot);

      // Index 1 preselects Solid, the second item added.
      this.SelectedIndex = 1;
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      base.OnDrawItem(e);
      e.DrawBackground();

      DashStyle dash = (DashStyle)Items[e.Index];
      Pen lineColor = new Pen(Color.Gray, 0.0f);
      lineColor.DashStyle = dash;

      // Custom is drawn transparent, so its sample box looks empty, matching the label set below.
      if (dash == DashStyle.Custom)
        lineColor.Color = Color.Transparent;

      Pen borderColor = new Pen(Color.Black, 0.0f);

      Rectangle r = e.Bounds;
      r.Inflate(-1, -1);
      // Example: row (0,0,150,16) inflates to (1,1,148,14), and the sample box becomes (1,1,20,13)
      // with its line at y 7 from x 2 to 20.
      r.Width = 20;
      r.Height -= 1;

      e.Graphics.DrawLine(lineColor, r.Left + 1, r.Top + r.Height / 2, r.Right - 1, r.Top + r.Height / 2);
      e.Graphics.DrawRectangle(borderColor, r);

      borderColor.Dispose();
      lineColor.Dispose();

      Rectangle textRect = e.Bounds;
      textRect.Inflate(-1, -1);
      // Text starts 24 pixels in, leaving a gap after the 20-pixel sample box; the example row
      // gives a text rectangle at x 25, width 124.
      textRect.X += 24;
      textRect.Width -= 24;

      string dashString = dash.ToString();
      if (dash == DashStyle.Custom)
        dashString = "Invisible";

      SolidBrush brush = new SolidBrush(e.ForeColor);
      StringFormat format = new StringFormat();
      format.Alignment = StringAlignment.Near;
      format.LineAlignment = StringAlignment.Center;

      e.Graphics.DrawString(dashString, this.Font, brush, textRect, format);
      format.Dispose();
      brush.Dispose();
    }

    /// <summary>
    /// Hiding Items from the property grid, editor browsing and designer serialization keeps the
    /// fixed style list from being edited or persisted.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new ObjectCollection Items
    {
      get { return base.Items; }
    }
  }
