namespace IxvoTran.Vsx;
/// <summary>
/// Represents a row of a shape's Controls section: a handle whose position is held in the row's X
/// and Y values. Formulas reach it by name or row id through the shape's Controls.
/// </summary>
internal class Control : GeometryStorage
{
	internal Control(GeometryContext context)
        : base(context)
    {
    }
    /// <summary>
    /// Copies the name, the id and the raw values; the copy evaluates against newContext.
    /// </summary>
    internal override GeometryStorage CloneStorage(GeometryContext newContext)
    {
        var copy = new Control(newContext);
        copy.Name = Name;
        copy.Id = Id;
        copy.CopyFrom(this);
        return copy;
    }
    /// <summary>
    /// Gets the name the row is found by in the shape's Controls.
    /// </summary>
    public string Name { get; internal set; }
    /// <summary>
    /// Gets the numeric id of the row, if it has one.
    /// </summary>
    public int? Id { get; internal set; }
    /// <summary>
    /// Gets the horizontal position of the handle; a control used as a value in a formula stands
    /// for it.
    /// </summary>
    public double X => FirstNumber;
}
