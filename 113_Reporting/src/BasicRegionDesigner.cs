using System.ComponentModel;

/// <summary>
/// Region designer without additional behavior.
/// </summary>
internal class BasicRegionDesigner : DesignerBase
{
	/// <summary>
	/// Initializes a new BasicRegionDesigner instance.
	/// </summary>
	public BasicRegionDesigner()
	{
	}

	///
	public override void Initialize(IComponent component)
	{
		// Kept as its own type so region components get a distinct designer with only base
		// behavior.
		base.Initialize(component);
	}
}
