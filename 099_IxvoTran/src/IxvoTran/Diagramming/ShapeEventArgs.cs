using System;

namespace IxvoTran.Diagramming;

/// <summary>
/// Provides data for the Diagram.ShapeAdded, Diagram.ShapeRemoved,
/// Diagram.ShapeRenamed, Diagram.ShapeAdding and Diagram.ShapeRemoving
/// events.
/// </summary>
/// <remarks>
/// When a shape is added or removed, the index parameter is always initialized.
/// However, when the event notify abouer renaming, the index might be -1 because
/// the index is not always known or easy to be determined. It is recommanded
/// to look for the shape by its identifier with methods like Diagram.GetShapeById.
/// </remarks>
public class ShapeEventArgs : EventArgs
{
	/// <summary>
	/// Never set by any constructor; it stays null until something assigns it through UnknownId.
	/// </summary>
	string			unknownId;
	Shape			shape;
	int				index;
	string			oldName;


	/// <summary>
	/// Initializes a new instance of the ShapeEventArgs class.
	/// </summary>
	/// <param name="shapeTemplate">The affected shape.</param>
	/// <param name="index">The index in the Diagram.Shapes collection.</param>
	/// <param name="oldName">The previous name of the shape.</param>
	public ShapeEventArgs(Shape shapeTemplate, int index, string oldName)
    {
		shape = shapeTemplate;
		this.index = index;
		this.oldName = oldName;
	}

    /// <summary>
    /// Initializes a new instance of the ShapeEventArgs class.
    /// </summary>
    /// <param name="shapeTemplate">The affected shape.</param>
    /// <param name="index">The index in the Diagram.Shapes collection.</param>
    public ShapeEventArgs(Shape shapeTemplate, int index) : this(shapeTemplate, index, null)
	{
	}

	/// <summary>
	/// Initializes a new instance of the ShapeEventArgs class.
	/// </summary>
	/// <param name="shapeTemplate">The affected shape.</param>
	public ShapeEventArgs(Shape shapeTemplate) : this(shapeTemplate, -1)
	{
	}

	/// <summary>
	/// Provides values of the properties of the Shape instance
	/// in a displayable form. This method can be overridden by
	/// derived classes.
	/// </summary>
	/// <returns>A string.</returns>
	public override string ToString()
	{
		// Reads shape.Id directly, so this throws if Shape is null; a null oldName just adds
		// nothing after the last dash. Example: shape "Box" at index 3 with no old name gives
		// "ShapeEventArgs:Box-3-".
		return GetType().Name + ":" + shape.Id + "-" + index.ToString() + "-" + oldName;
	}

	/// <summary>
	/// Gets or sets template of the shape which needs to be resolved.
	/// </summary>
	public Shape Shape
	{
		get { return shape; }
		// The setter lets a handler resolve or replace the shape template, and the raiser then
		// reads back the new value.
		set { shape = value; }
	}

	/// <summary>
	/// Gets or sets the index of the shape in the diagram's Shapes collection.
	/// </summary>
	public int Index
	{
		get { return index; }
		set { index = value; }
	}

	/// <summary>
	/// gets or sets the previous name of the shape.
	/// </summary>
	public string OldName
	{
		get { return oldName; }
		set { oldName = value; }
	}

	/// <summary>
	/// Gets the name of the unknown shape.
	/// </summary>
	public string UnknownId
	{
		get { return unknownId; }
		set { unknownId = value; }
	}
}
