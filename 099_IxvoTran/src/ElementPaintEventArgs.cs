using System;
using System.Drawing;

/// <summary>
/// Provides data for element drawing events.
/// </summary>
sealed class ElementPaintEventArgs : EventArgs
{
	private Status element;
	private Graphics graphics;
	private RectangleF bounds;

	/// <summary>
	/// Initializes properties of the new instance.
	/// </summary>
	/// <param name="e"></param>
	/// <param name="g"></param>
	/// <param name="rect"></param>
	public ElementPaintEventArgs(Status e, Graphics g, RectangleF rect)
	{
		element = e;
		graphics = g;
		bounds = rect;
	}
	
	/// <summary>
	/// Does nothing; no state is cleared.
	/// </summary>
	public void Reset()
	{
	}

	/// <summary>
	/// Gets the Graphics object to be used when rendering a diagram element.
	/// </summary>
	public Graphics Graphics
	{
		get { return graphics; }
	}

	/// <summary>
	/// Gets the element affected by this event.
	/// </summary>
	public Status Element
	{
		get { return element; }
	}

	/// <summary>
	/// Gets the element's bounds in document coordinates.
	/// </summary>
	public RectangleF Bounds
	{
		get { return bounds; }
	}
}
