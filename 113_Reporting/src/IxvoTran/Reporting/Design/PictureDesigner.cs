/*
 * Provides design-time support for an item drawn as a rotatable rectangle. The designer replaces
 * the component's DataSource property with its own read-only one, which resolves the parent's data
 * source and member into a list. When drawing, it outlines the bounds in green only if the
 * component has no Border or an empty one. Property lookups go through GetProperty.
 */
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Drawing.Imaging;

namespace IxvoTran.Reporting.Design
{
	class PictureDesigner : RectDesigner
	{
		public PictureDesigner()
		{
		}

		/// <summary>
		/// Shared by every instance; a width of 0 draws a one-pixel line whatever the graphics
		/// transform.
		/// </summary>
		private static Pen pen;

		static PictureDesigner()
		{
			pen = new Pen( Color.Green, 0 );
		}

		protected override void PreFilterProperties( IDictionary properties )
		{
			base.PreFilterProperties( properties );

			// replace IxvoTran.Reporting.PictureItem.DataSource property
			properties[ "DataSource" ] =
				TypeDescriptor.CreateProperty( this.GetType(), "DataSource", typeof(object) );
		}


		/// <summary>
		/// Gets the IList value of the DataSource property of this @ IxvoTran.Reporting.Design.PictureDesigner control's
		/// parent. Or null if the parent does not provide a DataSource property.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden), DesignOnly(true), Browsable(false)]
		public object DataSource
		{
			get
			{
				IComponent parent = this.Parent as IComponent;
				if( parent == null )
				{
					return null;
				}

				PropertyDescriptor pdDataSource = this.GetProperty( parent, "DataSource" );
				if( pdDataSource == null )
				{
					return null;
				}

				// Each missing step (parent, property or value) ends with null before DataMember
				// is consulted.
				object objDataSource = pdDataSource.GetValue( parent );
				if( objDataSource == null )
				{
					return null;
				}

				PropertyDescriptor pdDataMember = this.GetProperty( parent, "DataMember" );
				// Without a DataMember property the raw source is returned unresolved.
				if( pdDataMember == null )
				{
					return objDataSource;
				}

				string strDataMember = pdDataMember.GetValue( parent ) as string;
				return ListBindingHelper.GetList( objDataSource, strDataMember );
			}
		}


		public override void DrawDesign( Graphics graphics, DrawContext context )
		{
			base.DrawDesign( graphics, context );

			float alpha = this.RotationAngle;
			RectangleF rectBoundsMeasured = Utilities.AlignToDevice( this.BoundingBox, graphics );

			// The state is saved before rotating so that Restore undoes the rotation, and the
			// ordering number is then drawn unrotated.
			GraphicsState state = graphics.Save();

			Rotate( graphics, alpha, rectBoundsMeasured );

			PropertyDescriptor pdBorder = this.GetProperty( this.Component, "Border" );
			Border border = null;

			if (pdBorder != null)
			{
				border = pdBorder.GetValue(this.Component) as Border;
			}

			if (border == null || border.IsEmpty)
			{
				graphics.DrawRectangle( pen,
				rectBoundsMeasured.X, rectBoundsMeasured.Y,
				rectBoundsMeasured.Width, rectBoundsMeasured.Height );
			}

			graphics.Restore( state );

			this.DrawOrderingNumber( graphics );
		}
	};
}
