using System.ComponentModel;

/// <summary>
/// Designer without additional behavior.
/// </summary>
internal class BasicDesigner : DesignerBase
{
	/// <summary>
	/// Initializes a new BasicDesigner instance.
	/// </summary>
	public BasicDesigner()
	{
	}

	///
	public override void Initialize(IComponent component)
	{
		// No extra setup beyond the base designer.
		base.Initialize(component);
	}
}
