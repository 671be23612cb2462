/*
 * Design-time support for a Ruler control: it accepts a DiagramView as a child only while the
 * ruler has none, and exposes the ruler's DiagramView as a designer property whose reads and
 * writes go straight to the Ruler. Drag rectangles and the grid are turned off.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design; 
 



namespace IxvoTran.Diagramming.WinForms.Design {
	public class RulerDesigner : ParentControlDesigner {
		public RulerDesigner() {
		}

		public override bool CanParent(Control control) {
			// Once the ruler has a view, every control is rejected; otherwise only a DiagramView
			// is accepted.
			if ((Control as Ruler).DiagramView != null)
				return false;
			
			if (control is DiagramView)
				return true;
			else return false;
		}

		protected override void PreFilterProperties(System.Collections.IDictionary properties) {
			// Runs the base filtering and registers the DiagramView property under its own
			// key, shadowing the component's DiagramView entry.
			base.PreFilterProperties(properties);
			properties["DiagramView"] = TypeDescriptor.CreateProperty(typeof(RulerDesigner), "DiagramView", typeof(DiagramView), null);
		} 

		[Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(true)]
		[Description("Gets or sets the document associated with this ruler.")]
		public DiagramView DiagramView {
			get {
				return (Control as Ruler).DiagramView;
			}
			set {
				(Control as Ruler).DiagramView = value;
			}
		}

		protected override bool EnableDragRect {
			get {
				return false;
			}
		}

		protected override bool DrawGrid {
			get {
				return false;
			}
			// Assignments are ignored, so the grid stays off.
			set {
			}
		}
	}
}
