/*
 * Holds one piece of text with the layout values and geometry made for it. Assigning Position,
 * Size or Indent also raises a matching flag, so a reader can tell an explicit zero from a value
 * that was never given. The flags are plain properties, so they can also be set or cleared on
 * their own without touching the values.
 */
namespace IxvoTran.Svg;

using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows;

/// <summary>
/// This class is used for internal purpose only
/// It represents a generated PathGeometry from text
/// </summary>
internal class PositionedText {
    private string text;
    private Point position;
    private Size size;
    private double indent;
    private List<PathGeometry> paths;
    /// <summary>
    /// Starts as Rect.Empty rather than as a zero-size rect at the origin, so no bounds count as
    /// recorded until something assigns them.
    /// </summary>
    private Rect bounds = Rect.Empty;
    private PathGeometry decorBack;
    private PathGeometry decorFront;

    private bool positionIsSet;
    private bool sizeIsSet;
    private bool indentIsSet;

    /// <summary>
    /// Unlike the string constructor, this leaves Paths and RenderedTexts null, so a caller using
    /// it must assign both lists before adding to them.
    /// </summary>
    public PositionedText() {
    }

    /// <summary>
    /// The flag assignments restate the field defaults. Both lists start empty and ready for Add.
    /// </summary>
    public PositionedText(string text) {
        this.Text = text;
        this.PositionIsSet = false;
        this.SizeIsSet = false;
        this.IndentIsSet = false;
        this.Paths = new List<PathGeometry>();
        this.RenderedTexts = new List<RenderedText>();
    }

    public string Text {
        get { return this.text; }
        set { this.text = value; }
    }

    public Point Position {
        get { return this.position; }
        set {
            this.position = value;
            this.PositionIsSet = true;
        }
    }

    public Size Size {
        get { return this.size; }
        set {
            this.size = value;
            this.SizeIsSet = true;
        }
    }

    public double Indent {
        get { return this.indent; }
        set {
            this.indent = value;
            this.IndentIsSet = true;
        }
    }

    public List<PathGeometry> Paths {
        get { return this.paths; }
        set { this.paths = value; }
    }

    public List<RenderedText> RenderedTexts {
        get; set;
    }

    public PathGeometry DecorBack {
        get { return this.decorBack; }
        set { this.decorBack = value; }
    }

    public PathGeometry DecorFront {
        get { return this.decorFront; }
        set { this.decorFront = value; }
    }

    public Rect Bounds {
        get { return this.bounds; }
        set { this.bounds = value; }
    }

    public bool PositionIsSet {
        get { return this.positionIsSet; }
        set { this.positionIsSet = value; }
    }

    public bool SizeIsSet {
        get { return this.sizeIsSet; }
        set { this.sizeIsSet = value; }
    }

    public bool IndentIsSet {
        get { return this.indentIsSet; }
        set { this.indentIsSet = value; }
    }
}
