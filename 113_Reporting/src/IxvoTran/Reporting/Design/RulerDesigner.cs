/*
 * Design-time behaviour for a ruler container: it accepts only IRulerView children, disables
 * drag-rectangle selection and the grid, and shows the ruler's View in the property grid under
 * Data, passed through to the Ruler control.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Windows.Forms.ComponentModel;

namespace IxvoTran.Reporting.Design
{
	class RulerDesigner : ParentControlDesigner
	{
		public override bool CanParent( Control control )
		{
			if (control is IRulerView)
			{
				return true;
			}
			else return false;
		}

		protected override void PreFilterProperties( IDictionary properties )
		{
			// Exposes this designer's View property under the same key so the property grid
			// shows it in place of the control's own.
			base.PreFilterProperties( properties );
			properties["View"] = TypeDescriptor.CreateProperty( typeof( RulerDesigner ),
				"View", typeof(Control), null );
		}

		[
		Browsable(true),
		Category("Data"),
		Description("The document associated with this ruler."),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden)
		]
		public Control View
		{
			// Both accessors cast the designed control to Ruler, so View reads and writes the
			// ruler's own setting directly.
			get { return (Control as Ruler).View; }
			set { (Control as Ruler).View = value; }
		}
		
		protected override bool EnableDragRect
		{
			get
			{
				return false;
			}
		}

		protected override bool DrawGrid
		{
			get
			{
				return false;
			}
			// Assignments are ignored, so the grid stays off whatever sets it.
			set
			{}
		}
	}

}
