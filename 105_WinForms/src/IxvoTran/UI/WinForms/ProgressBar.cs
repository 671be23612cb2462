/*
 * Draws a progress bar control that holds a Value between Minimum and Maximum, plus brushes for
 * its normal, highlighted and disabled looks. Each property setter stores its new value and calls
 * Invalidate only when the value changes, so Windows Forms later calls OnPaint. OnPaint turns the
 * value into a fraction and formatted text. It copies these with every appearance property into a
 * ProgressBarState and hands that to a new ProgressBarRenderer, which draws into the client
 * rectangle. Apart from the properties themselves, nothing is kept from one paint to the next.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using IxvoTran.Drawing;
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;

namespace IxvoTran.UI.WinForms
{
  /// <summary>
  /// Displays a value using a horizontal bar.
  /// </summary>    
  public class ProgressBar : Control
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ProgressBar"/> class.
    /// </summary>
    public ProgressBar()
    {
      // AllPaintingInWmPaint together with OptimizedDoubleBuffer makes the control paint
      // off-screen in one pass, so the bar and text do not flicker while Value changes often.
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      // ResizeRedraw repaints the whole control on resize, because the filled width depends on the
      // client width.
      SetStyle(ControlStyles.ResizeRedraw, true);
      // Clearing Selectable keeps the bar from taking focus, since it shows a value and takes no
      // input.
      SetStyle(ControlStyles.Selectable, false);
      SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      
      // These defaults match the DefaultValue attributes on TextAlign, Format and Maximum, so the
      // designer does not serialize them. Minimum and Value are left at the field default of 0,
      // which matches their attributes.
      this.textAlign = ContentAlignment.MiddleCenter;
      this.format = "{0:P0}";
      this.maximum = 100;

      // Padding is a base Control property, so it is set through the property rather than a
      // backing field.
      Padding = new Padding(2);
      this.borderThickness = 1;
      // The normal and disabled border brushes start with the same colour, so disabling the
      // control does not change the border until one of them is replaced.
      this.borderBrush = new SolidBrush(Color.FromArgb(166, 166, 166));
      this.borderBrushDisabled = new SolidBrush(Color.FromArgb(166, 166, 166));
      this.foregroundBrush = new SolidBrush(Color.Black);
      this.foregroundBrushHighlighted = new SolidBrush(Color.White);
      this.foregroundBrushDisabled = new SolidBrush(Color.FromArgb(119, 119, 119));
      this.backgroundBrush = new SolidBrush(Color.FromArgb(240, 240, 240));
      this.backgroundBrushDisabled = new SolidBrush(Color.FromArgb(222, 222, 222));
      this.highlightBrush = new SolidBrush(Color.FromArgb(1, 115, 199));
      this.highlightBrushDisabled = new SolidBrush(Color.FromArgb(179, 179, 179));
    }

    #endregion

    #region Methods

    /// <summary>
    /// Works out the shown fraction and text from Value, Minimum and Maximum on each paint and
    /// leaves the drawing to ProgressBarRenderer.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      // With a Value below Minimum, or Minimum not below Maximum and Value not above it, both
      // defaults stay: an empty bar with no text.
      var percentage = 0.0;
      var text = string.Empty;

      if (minimum < maximum && value >= minimum && value <= maximum)
      {
        // For example Minimum 0, Maximum 200 and Value 50 give (50 - 0) / (200 - 0) = 0.25.
        percentage = (value - minimum) / (maximum - minimum);
        // Format gets the fraction as {0}, the raw value as {1}, Minimum as {2} and Maximum as
        // {3}. With the default "{0:P0}", 0.25 becomes 25 percent, written as the current culture
        // writes percentages. A Format that string.Format cannot parse throws here, during
        // painting.
        text = string.Format(this.Format, percentage, this.value, minimum, maximum);
      }
      else
        if (value > maximum)
      {
        // A Value above Maximum is clamped to a full bar, with text built from the fraction 1 but
        // the real Value. This branch is also reached when Minimum is not below Maximum.
        percentage = 1;
        text = string.Format(this.Format, percentage, this.value, minimum, maximum);
      }

      // Passes the normal, highlighted and disabled brushes along with Enabled. The renderer
      // therefore gets everything it draws with in one object instead of reading the control.
      var state = new ProgressBarState()
      {
        BackgroundBrush = this.BackgroundBrush,
        BackgroundBrushDisabled = this.BackgroundBrushDisabled,
        BorderBrush = this.BorderBrush,
        BorderBrushDisabled = this.BorderBrushDisabled,
        BorderThickness = this.BorderThickness,
        Enabled = this.Enabled,
        Font = this.Font,
        ForegroundBrush = this.ForegroundBrush,
        ForegroundBrushDisabled = this.ForegroundBrushDisabled,
        ForegroundBrushHighlighted = this.ForegroundBrushHighlighted,
        HighlightBrush = this.HighlightBrush,
        HighlightBrushDisabled = this.HighlightBrushDisabled,
        Padding = this.Padding,
        Text = text,
        TextAlign = this.TextAlign,
        PercentValue = percentage
      };

      // A new renderer is created for each paint and given only the graphics, the client rectangle
      // and the state.
      var renderer = new ProgressBarRenderer();
      var rect = ClientRectangle;
      renderer.Render(e.Graphics, rect, state);

      // Calling the base after rendering raises the Paint event, so any handler draws on top of
      // the bar.
      base.OnPaint(e);
    }

    #endregion Methods

    #region Properties

    private Brush foregroundBrush;
    /// <summary>
    /// The brush used to draw the progress bar text.
    /// </summary>
    [Description("The brush used to draw the progress bar text.")]
    [Category("Appearance")]
    public Brush ForegroundBrush
    {
      get
      {
        return foregroundBrush;
      }
      set
      {
        // Each setter returns early when the value is unchanged, so reassigning the same brush
        // does not cause a repaint.
        if (foregroundBrush == value)
          return;
        foregroundBrush = value;
        // Invalidate only marks the control for repainting. The new brush is used on the next
        // OnPaint.
        Invalidate();
      }
    }

    private Brush foregroundBrushHighlighted;
    /// <summary>
    /// The brush used to draw the progress bar text when it is highlighted.
    /// </summary>
    [Description("The brush used to draw the progress bar text when it is highlighted.")]
    [Category("Appearance")]
    public Brush ForegroundBrushHighlighted
    {
      get
      {
        return foregroundBrushHighlighted;
      }
      set
      {
        if (foregroundBrushHighlighted == value)
          return;
        foregroundBrushHighlighted = value;
        Invalidate();
      }
    }

    private Brush foregroundBrushDisabled;
    /// <summary>
    /// The brush used to draw the progress bar text when it is disabled.
    /// </summary>
    [Description("The brush used to draw the progress bar text when it is disabled.")]
    [Category("Appearance")]
    public Brush ForegroundBrushDisabled
    {
      get
      {
        return foregroundBrushDisabled;
      }
      set
      {
        if (foregroundBrushDisabled == value)
          return;
        foregroundBrushDisabled = value;
        Invalidate();
      }
    }

    private Brush backgroundBrush;
    /// <summary>
    /// The brush used to fill the progress bar.
    /// </summary>
    [Description("The brush used to fill the progress bar.")]
    [Category("Appearance")]
    public Brush BackgroundBrush
    {
      get
      {
        return backgroundBrush;
      }
      set
      {
        if (backgroundBrush == value)
          return;
        backgroundBrush = value;
        Invalidate();
      }
    }

    private Brush backgroundBrushDisabled;
    /// <summary>
    /// The brush used to fill the progress bar when it is disabled.
    /// </summary>
    [Description("The brush used to fill the progress bar when it is disabled.")]
    [Category("Appearance")]
    public Brush BackgroundBrushDisabled
    {
      get
      {
        return backgroundBrushDisabled;
      }
      set
      {
        if (backgroundBrushDisabled == value)
          return;
        backgroundBrushDisabled = value;
        Invalidate();
      }
    }

    private Brush highlightBrush;
    /// <summary>
    /// The brush used to fill the progress.
    /// </summary>
    [Description("The brush used to fill the progress.")]
    [Category("Appearance")]
    public Brush HighlightBrush
    {
      get
      {
        return highlightBrush;
      }
      set
      {
        if (highlightBrush == value)
          return;
        highlightBrush = value;
        Invalidate();
      }
    }

    private Brush highlightBrushDisabled;
    /// <summary>
    /// The brush used to fill the progress when the progress bar is disabled.
    /// </summary>
    [Description("The brush used to fill the progress when the progress bar is disabled.")]
    [Category("Appearance")]
    public Brush HighlightBrushDisabled
    {
      get
      {
        return highlightBrushDisabled;
      }
      set
      {
        if (highlightBrushDisabled == value)
          return;
        highlightBrushDisabled = value;
        Invalidate();
      }
    }

    private Brush borderBrush;
    /// <summary>
    /// The brush used to draw the progress bar border.
    /// </summary>
    [Description("The brush used to draw the progress bar border.")]
    [Category("Appearance")]
    public Brush BorderBrush
    {
      get
      {
        return borderBrush;
      }
      set
      {
        if (borderBrush == value)
          return;
        borderBrush = value;
        Invalidate();
      }
    }

    private Brush borderBrushDisabled;
    /// <summary>
    /// The brush used to draw the progress bar border when the progress bar is disabled.
    /// </summary>
    [Description("The brush used to draw the progress bar border when the progress bar is disabled.")]
    [Category("Appearance")]
    public Brush BorderBrushDisabled
    {
      get
      {
        return borderBrushDisabled;
      }
      set
      {
        if (borderBrushDisabled == value)
          return;
        borderBrushDisabled = value;
        Invalidate();
      }
    }

    private int borderThickness;
    /// <summary>
    /// The thickness of the progress bar border.
    /// </summary>
    [Description("The thickness of the progress bar border.")]
    [Category("Appearance")]
    [DefaultValue(1)]
    public int BorderThickness
    {
      get
      {
        return borderThickness;
      }
      set
      {
        // No range check is made. The number is passed as-is to the renderer through
        // ProgressBarState.
        if (borderThickness == value)
          return;
        borderThickness = value;
        Invalidate();
      }
    }

    private ContentAlignment textAlign;
    /// <summary>
    /// The alignment of the text in the button control.
    /// </summary>
    [Description("The alignment of the text in the button control.")]
    [Category("Appearance")]
    [DefaultValue(typeof(ContentAlignment), "MiddleCenter")]
    public ContentAlignment TextAlign
    {
      get
      {
        return textAlign;
      }
      set
      {
        if (textAlign == value)
          return;
        textAlign = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Value, Minimum and Maximum are accepted in any order. OnPaint alone decides how an
    /// out-of-range or inverted combination is shown.
    /// </summary>
    private double value;
    /// <summary>
    /// The value displayed in the progress bar.
    /// </summary>
    [Description("The value displayed in the progress bar.")]
    [Category("Data")]
    [DefaultValue(0d)]
    public double Value
    {
      get
      {
        return value;
      }
      set
      {
        // Doubles are compared exactly, so any change, however small, triggers a repaint.
        if (this.value == value)
          return;
        this.value = value;
        Invalidate();
      }
    }

    private double minimum;
    /// <summary>
    /// The minimum value of the progress bar.
    /// </summary>
    [Description("The minimum value of the progress bar.")]
    [Category("Data")]
    [DefaultValue(0d)]
    public double Minimum
    {
      get
      {
        return minimum;
      }
      set
      {
        // Setting Minimum at or above Maximum is allowed. OnPaint then shows an empty bar unless
        // Value is above Maximum.
        if (minimum == value)
          return;
        minimum = value;
        Invalidate();
      }
    }

    private double maximum;
    /// <summary>
    /// The maximum value of the progress bar.
    /// </summary>
    [Description("The maximum value of the progress bar.")]
    [Category("Data")]
    [DefaultValue(100d)]
    public double Maximum
    {
      get
      {
        return maximum;
      }
      set
      {
        if (maximum == value)
          return;
        maximum = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Holds a composite format string that OnPaint fills with the fraction, value, minimum and
    /// maximum, in that order.
    /// </summary>
    private string format;
    /// <summary>
    /// The formatting string.
    /// </summary>
    [Description("The formatting string.")]
    [Category("Data")]
    [DefaultValue("{0:P0}")]
    public string Format
    {
      get
      {
        return format;
      }
      set
      {
        if (format == value)
          return;
        format = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Text is hidden from the property grid and from IntelliSense, because OnPaint draws its own
    /// formatted text and never reads base.Text.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        base.Text = value;
      }
    }
    #endregion Properties
  }
}
