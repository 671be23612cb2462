using System.Windows.Media;

/// <summary>
/// Represents a piece of text with its own formatting.
/// </summary>
internal class StyledRun {

    /// <summary>
    /// Null means the run sets no value of its own; ToInlines skips null and leaves the inherited
    /// value in place.
    /// </summary>
    private Color? color;
    private string fontFamily;
    /// <summary>
    /// 0 means no size was given; ToInlines skips a size of 0.
    /// </summary>
    private double fontSize;
    private System.Windows.FontWeight? fontWeight;
    private System.Windows.FontStyle? fontStyle;
    private string value;

    /// <summary>
    /// Initializes a new instance of the <see cref="StyledRun"/> class.
    /// </summary>
    /// <param name="value">The text of the run.</param>
    public StyledRun(string value) {
        this.value = value;
    }

    /// <summary>
    /// Gets the text of the run.
    /// </summary>
    public string Value {
        get {
            return value;
        }
    }

    /// <summary>
    /// Gets or sets the text color.
    /// </summary>
    public Color? Color {
        get {
            return color;
        }
        set {
            color = value;
        }
    }

    /// <summary>
    /// Gets or sets the font family name.
    /// </summary>
    public string FontFamily {
        get {
            return fontFamily;
        }
        set {
            fontFamily = value;
        }
    }

    /// <summary>
    /// Gets or sets the font size.
    /// </summary>
    public double FontSize {
        get {
            return fontSize;
        }
        set {
            fontSize = value;
        }
    }

    /// <summary>
    /// Gets or sets the font weight.
    /// </summary>
    public System.Windows.FontWeight? FontWeight {
        get {
            return fontWeight;
        }
        set {
            fontWeight = value;
        }
    }

    /// <summary>
    /// Gets or sets the font style.
    /// </summary>
    public System.Windows.FontStyle? FontStyle {
        get {
            return fontStyle;
        }
        set {
            fontStyle = value;
        }
    }
}
