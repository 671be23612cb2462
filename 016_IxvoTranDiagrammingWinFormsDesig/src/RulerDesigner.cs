using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxvoTran.Diagramming.WinForms.Design
{
	/// <summary>
	/// Designer for HRuler and VRuler controls.
	/// </summary>
	public class RulerDesigner : System.Windows.Forms.Design.ParentControlDesigner
	{
		/// <summary>
		/// Determines whether the specified control can be parented to the designed ruler.
		/// </summary>
		/// <param name="control"> The control to parent.</param>
		/// <returns>true if control can be parented, false otherwise.</returns>
		public override bool CanParent(Control control)
		{
			// Once a view is linked, nothing else may be dropped onto the ruler, including a
			// second DiagramView.
			if (((Ruler)Control).DiagramView != null)
				return false;
			if (control is DiagramView)
				return true;
			return false;
		}

		protected override void PreFilterProperties(IDictionary properties)
		{
			// Adds a designer-owned DiagramView property so the linked view appears in the grid;
			// base filtering runs first so standard design-time property shadowing is kept.
			base.PreFilterProperties(properties);
			properties.Add("DiagramView_Surrogate", TypeDescriptor.CreateProperty(
				typeof(RulerDesigner), "DiagramView", typeof(DiagramView)));
		}

		/// <summary>
		/// Gets or sets the document associated with this ruler.
		/// </summary>
		[Category("Data")]
		[Description("Gets or sets the document associated with this ruler.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(true)]
		public DiagramView DiagramView
		{
			get { return ((Ruler)Control).DiagramView; }
			// Writes straight through to the ruler; the value is not serialized from here.
			set { ((Ruler)Control).DiagramView = value; }
		}

		protected override bool EnableDragRect
		{
			get { return false;	}
		}

		protected override bool DrawGrid
		{
			get { return false; }
			// Setter ignores assignments so the grid stays off whatever the designer requests.
			set { }
		}
	}
}
