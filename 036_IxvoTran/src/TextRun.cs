using System.Windows;
using System.Windows.Media;

/// <summary>
/// Represents a formatting of a piece of text.
/// </summary>
/// <remarks>
/// <para>Holds the measured size, position and indent of a piece of text together with its geometries and rendered parts, so that they are calculated once and reused when drawing.</para>
/// </remarks>
internal class TextRun
{
	private System.Collections.Generic.List<RenderedText> _renderedTexts;
	/// <summary>
	/// Gets or sets the text for which the line is formatted.
	/// </summary>
	public string Text { get; set; }
	/// <summary>
	/// Gets or sets the position of the line.
	/// </summary>
	public Point Position
	{
		get { return _position; }
		set
		{
			_position = value;
			// Marks the position as fixed by the caller, so layout keeps it instead of placing the
			// run after the width accumulated so far.
			PositionIsSet = true;
		}
	}
	/// <summary>
	/// Gets or sets the size of the line.
	/// </summary>
	public Size Size
	{
		get { return _size; }
		set
		{
			_size = value;
			// Marks the size as fixed, so layout keeps it instead of replacing it with the
			// measured text size.
			SizeIsSet = true;
		}
	}
	/// <summary>
	/// Gets or sets the indent of the line.
	/// </summary>
	public double Indent
	{
		get { return _indent; }
		set
		{
			_indent = value;
			// Marks the indent as fixed, so layout keeps it instead of deriving it from the first
			// letter.
			IndentIsSet = true;
		}
	}
	/// <summary>
	/// Gets or sets all of the images in the line.
	/// </summary>
	/// <remarks>
	/// Note that there may be multiple paths per generated text symbol because of the coding of complex caligraphic symbols
	/// </remarks>
	public System.Collections.Generic.List<PathGeometry> Paths
	{
		get { return _paths; }
		set { _paths = value; }
	}
	/// <summary>
	/// Gets or sets the bundles of text symbols, each of which to be applied a transformation when drawn (such as skew or rotation).
	/// </summary>
	public System.Collections.Generic.List<RenderedText> RenderedTexts
	{
		get { return _renderedTexts; }
		set { _renderedTexts = value; }
	}
	/// <summary>
	/// Gets or sets the decor format applied to the background of the text.
	/// </summary>
	public PathGeometry DecorBack { get; set; }
	/// <summary>
	/// Gets or sets the decor format applied to the foreground of the text.
	/// </summary>
	public PathGeometry DecorFront { get; set; }
	/// <summary>
	/// Gets or sets the bounds of the text.
	/// </summary>
	public Rect Bounds { get; set; } = Rect.Empty;
	/// <summary>
	/// Gets or sets whether the position is as explicitly set from a higher level function and not calculated and taken from the untill now accumulated width.
	/// </summary>
	public bool PositionIsSet { get; set; }
	/// <summary>
	/// Gets or sets whether the size is as explicitly set from a higher level function and not calculated and taken from the untill now accumulated width.
	/// </summary>
	public bool SizeIsSet { get; set; }
	/// <summary>
	/// Gets or sets whether the indent is as explicitly set from a higher level function and not calculated and taken from the untill now accumulated width.
	/// </summary>
	public bool IndentIsSet { get; set; }
	private Point _position;
	private Size _size;
	private double _indent;
	private System.Collections.Generic.List<PathGeometry> _paths;
	/// <summary>
	/// Leaves Paths and RenderedTexts null; callers that add to them need the text constructor.
	/// </summary>
	public TextRun() { }
	/// <summary>
	/// Initializes a new instance of the TextRun class for the specified text.
	/// </summary>
	public TextRun(string text)
	{
		Text = text;
		// Every flag starts cleared, so the first layout pass fills position, size and indent from
		// measurement.
		PositionIsSet = false;
		SizeIsSet = false;
		IndentIsSet = false;
		// Both lists start empty, so layout can append geometries without null checks.
		Paths = [];
		RenderedTexts = [];
	}
}
