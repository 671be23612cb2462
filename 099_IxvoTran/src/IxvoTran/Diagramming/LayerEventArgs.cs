using System;

namespace IxvoTran.Diagramming;

/// <summary>
/// Provides data for the Diagram.LayerValidation and Diagram.LayerChanged events.
/// </summary>
/// <remarks>
/// Use the Layer property to obtain the layer that is being validated or has been changed.
/// </remarks>
public class LayerEventArgs : EventArgs
{
	private Layer layer;
	/// <summary>
	/// No check that the index matches the layer's position; both have public setters, so handlers
	/// may change either one on their own.
	/// </summary>
	private int index;

    /// <summary>
    /// Initializes a new instance of the LayerEventArgs class.
    /// </summary>
    /// <param name="layer">The layer whose change is described by this event.</param>
    /// <param name="index">The index of the layer whose change is described by this event.</param>
    public LayerEventArgs(Layer layer, int index)
    {
        this.layer = layer;
        this.index = index;
    }

    /// <summary>
    /// Gets the layer whose change is described by this event.
    /// </summary>
    public Layer Layer
	{
		get { return layer; }
        // A writable layer lets a validation handler replace the layer, so the raiser must read
        // Layer back after the event instead of keeping its own copy.
        set { layer = value; }
	}

    /// <summary>
    /// Gets the index of the layer whose change is described by this event.
    /// </summary>
    public int Index
	{
		get { return index; }
        set { index = value; }
	}
}
