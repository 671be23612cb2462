using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using IxvoTran.Reporting;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

namespace IxvoTran.Reporting.Design
{
	/// <summary>
	/// Designer for Barcode report items.
	/// </summary>
	internal class BarcodeDesigner : RectDesigner
	{
		/// <summary>
		/// Creates a new instance of the BarcodeDesigner class.
		/// </summary>
		public BarcodeDesigner()
		{
		}

		/// <summary>
		/// One pen is shared by all barcode designers. A width of 0 draws a one-pixel outline at
		/// any zoom.
		/// </summary>
		static BarcodeDesigner()
		{
			BarcodeDesigner.pen = new System.Drawing.Pen(Color.SteelBlue, 0);
		}

		/// <summary>
		/// Binds the designer to a component.
		/// </summary>
		/// <param name="component">The component to which to bind the designer.</param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			// The break must follow Remove, because continuing the foreach over the changed
			// collection would throw.
			foreach (System.ComponentModel.Design.DesignerVerb verb in this.Verbs)
				if (verb.CommandID == MenuCommands.DesignBorder)
				{
					this.Verbs.Remove(verb);
					break;
				}
		}

		/// <summary>
		/// Adjusts the table of default properties exposed by the extended component.
		/// </summary>
		/// <param name="properties">A table of properties.</param>
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);

			// Adds a design-only DataSource property declared on the designer type, so its value
			// comes from this designer's DataSource getter and not from the component.
			properties["DataSource"] = TypeDescriptor.CreateProperty(
				this.GetType(), "DataSource", typeof(object));
		}

		/// <summary>
		/// Renders the component in design-time.
		/// </summary>
		/// <param name="graphics">The graphics to use for drawing.</param>
		/// <param name="context">Context for drawing the report items.</param>
		public override void DrawDesign(Graphics graphics, DrawContext context)
		{
			base.DrawDesign(graphics, context);

			float rot = this.RotationAngle;
			RectangleF rc = Utilities.AlignToDevice(this.BoundingBox, graphics);
			// Rotation is applied only inside the saved state and is undone before
			// DrawOrderingNumber, so the number is drawn unrotated.
			GraphicsState gs = graphics.Save();
			this.Rotate(graphics, rot, rc);
			PropertyDescriptor propBorder = this.GetProperty(this.Component, "Border");
			graphics.DrawRectangle(BarcodeDesigner.pen, rc.X, rc.Y, rc.Width, rc.Height);
			graphics.Restore(gs);

			DrawOrderingNumber( graphics );
		}

		/// <summary>
		/// Gets which selection handles are enabled.
		/// </summary>
		protected override RectDesigner.Handles EnabledHandles
		{
			get { return RectDesigner.Handles.All; }
		}


		/// <summary>
		/// Gets if the report item's size changes proportionally in design mode.
		/// </summary>
		protected override bool ProportionalResize
		{
			get { return true; }
		}

		/// <summary>
		/// Gets the barcode's data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[DesignOnly(true)]
		public object DataSource
		{
			get
			{
				// Returns null when there is no parent, the parent has no DataSource property, or
				// its value is null. If the parent has no DataMember property, the source itself
				// is returned; otherwise the list named by DataMember is resolved from it.
				IComponent parent = this.Parent;
				if (parent == null)
					return null;

				PropertyDescriptor propDataSource	= GetProperty(parent, "DataSource");
				if (propDataSource == null)
					return null;
				
				object objDataSource				= propDataSource.GetValue(parent);
				if (objDataSource == null)
					return null;

				PropertyDescriptor propDataMember	= this.GetProperty(parent, "DataMember");
				if (propDataMember == null)
					return objDataSource;
				
				string dataMember					= propDataMember.GetValue(parent) as string;
					return System.Windows.Forms.ListBindingHelper.GetList(objDataSource, dataMember);
			}
		}

		static Pen pen;
	}
}
