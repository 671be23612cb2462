using System.Windows;
using System.Windows.Media;
using IxvoTran.Svg;

/// <summary>
/// Class used for text symbols. Contains a portion of the text wrapped in FormattedText class and a transformation(s) to be applied before drawing.
/// </summary>
internal class RenderedText
{
	private FormattedText _formattedText;
	private Point _origin;
	private Transform _transform;

	internal RenderedText(FormattedText formattedText, Point origin, Transform transform)
	{
		Text = formattedText;
		Origin = origin;
		Transform = transform;
	}

	internal void Draw(DrawingContext context, SvgText svElement)
	{
		// The stored transform holds the rotation and the inherited matrix, so the text is drawn
		// at its unrotated origin inside it.
		context.PushTransform(Transform);
		context.DrawText(Text, Origin);
		context.Pop();
	}

	private FormattedText Text 
	{ 
		get { return _formattedText; }
		set { _formattedText = value; }
	}

	private Point Origin
	{
		get { return _origin; }
		set { _origin = value; }
	}

	private Transform Transform
	{
		get { return _transform; }
		set{ _transform = value; }
	}
}
