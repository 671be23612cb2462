/*
 * Gives the Ruler control design-time support. It accepts only IDesignCanvas controls as children
 * and turns off the drag rectangle and the grid. It exposes a View property that forwards to the
 * Ruler's own View.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms.Design;
using IxvoTran.Reporting.Design;

/// <summary>
/// Represents a design-time helper class supporting the Ruler control.
/// </summary>
internal class RulerDesigner : ParentControlDesigner
{
	public override bool CanParent(System.Windows.Forms.Control control)
	{
		if (control is IDesignCanvas)
			return true;

		return false;
	}

	protected override void PreFilterProperties(IDictionary properties)
	{
		base.PreFilterProperties(properties);
		// Replaces the View entry with this designer's property, so edits in the property grid go
		// through the getter and setter below.
		properties["View"] = TypeDescriptor.CreateProperty(
			typeof(RulerDesigner), "View", 
			typeof(System.Windows.Forms.Control), null);
	}

	[Browsable(true)]
    [Category("Data")]
	[Description("The document associated with this ruler.")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public System.Windows.Forms.Control View
	{
		get
		{
			return (Control as Ruler).View;
		}
		set
		{
			(Control as Ruler).View = value;
		}
	}

	protected override bool EnableDragRect { get { return false; } }

	protected override bool DrawGrid { get { return false; } set { } }
}
