namespace IxvoTran.Vsx;
/// <summary>
/// Represents an operator for geometry path.
/// </summary>
public abstract class GeometryOperator : GeometryStorage
{
	/// <summary>
	/// Each operator calls back the GeometryVisitor method that matches its kind. Being internal
	/// abstract, it can only be overridden inside this assembly.
	/// </summary>
	internal abstract void Visit(GeometryVisitor visitor);
	internal GeometryOperator(GeometryContext context)
        : base(context)
    {
    }
}
