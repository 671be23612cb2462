/*
 * Design-time support for a Ruler control: it accepts a DiagramView as a child only while the
 * ruler has no DiagramView assigned, and exposes the ruler's DiagramView in the Properties window
 * through a designer property that reads and writes the control.
 */
using IxvoTran.Diagramming.WinForms.Ruler;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Collections.Generic;
using System.Drawing.Design;

namespace IxvoTran.Diagramming.WinForms.Design
{
	/// <summary>
	/// Provides design-time support for ruler.
	/// </summary>
	public class RulerDesigner : ParentControlDesigner
	{
		public override bool CanParent(Control control)
		{

			Ruler ruler = (this.Control as Ruler);
			// Once a view is assigned, every further drop is refused.
			if (ruler.DiagramView != null)
				return false;

			if (control is DiagramView)				
			 	return true;

			return false;
		}

		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{
			base.PreFilterProperties(properties);
			// The descriptor is built on RulerDesigner, so the designer's own DiagramView
			// property, which forwards to the ruler, is what the property grid edits.
			properties.Add("DiagramView_Surrogate", TypeDescriptor.CreateProperty(typeof(RulerDesigner),
				"DiagramView", typeof(DiagramView), null));
		}

		/// <summary>
		/// Gets or sets the diagram view associated with this ruler.
		/// </summary>
		[Browsable(true), Category("Data")]
		[Description("Gets or sets the document associated with this ruler.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DiagramView DiagramView
		{
			get { return (this.Control as Ruler).DiagramView; }
			set { (this.Control as Ruler).DiagramView = value; }
		}

		protected override bool EnableDragRect
		{
			// False turns off the drag rectangle on the ruler's surface.
			get { return false; }
		}

		protected override bool DrawGrid
		{
			get { return false; }
			// The setter discards values, so the grid stays off.
			set { }
		}

	}
}
