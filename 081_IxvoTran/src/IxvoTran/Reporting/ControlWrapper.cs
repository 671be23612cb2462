/*
 * Draws a Windows Forms control on a report by rendering it once into a cached bitmap, then
 * painting that bitmap centered in the item's content rectangle with an optional border. In design
 * mode, drawing records the ratio of device size to content size in scaleDims. Outside design
 * mode, that stored ratio sizes the control instead. Run makes a copy for a report run that shares
 * the border, control and scale but starts with no cached image, so each copy renders afresh.
 */
using System;

#pragma warning disable CS8632, CS8776

namespace IxvoTran.Reporting
{
	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.ComponentModel.Design;

	using IxvoTran.Drawing;

	/// <summary>
	/// Renders a System.Windows.Forms.Control on the report.
	/// </summary>
	[Designer("IxvoTran.Reporting.Design.ControlWrapperDesigner, IxvoTran.Reporting.Design")]
	[ToolboxItem(false)]
	[Description("Renders a System.Windows.Forms.Control on the report.")]
	public class ControlWrapper : ReportItem
	{
		/// <summary>
		/// Initializes a new instance of the ControlWrapper class.
		/// </summary>
		public ControlWrapper ()
		{
			image = null;
			control = null;
			border = new Border();
			scaleDims = new SizeF(1, 1);
		}

		/// <summary>
		/// The image field is not copied, so the copy renders the control again on its first draw.
		/// </summary>
		internal ControlWrapper(ControlWrapper orig) : base (orig)
		{
			border = orig.border;
			control = orig.control;
			scaleDims = orig.scaleDims;
		}

		internal override void DrawCore(IGraphics g, RectangleF contents, DrawContext dctx)
		{
			if (image == null && control != null && !control.IsDisposed)
			{
				PointF[] distance = new PointF[] 
					{ 
						new PointF(0, 0), 
						new PointF(contents.Width, contents.Height) 
					};
				// Converts the content size from world units into device pixels, so the control is
				// sized in real pixels.
				g.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.World, distance);
				float newWidth = Math.Abs(distance[1].X - distance[0].X);
				float newHeight= Math.Abs(distance[1].Y - distance[0].Y);

				if (this.Site != null && this.Site.DesignMode)
				{
					float x = 1.0f;
					// A zero-sized content rectangle keeps the ratio at 1 instead of dividing by
					// zero.
					if (contents.Width != 0.0f)
					{
						x = newWidth / contents.Width;
					}
					
					float y = 1.0f;
					if (contents.Height != 0.0f)
					{
						y = newHeight / contents.Height;
					}

					// Example: content 100x50 drawn at 200x100 pixels gives scaleDims (2, 2),
					// which is serialized for later runs.
					scaleDims = new SizeF(x, y);
				}
				else
				{
					// Reuses the design-time ratio: content 80 wide with scaleDims width 2 gives a
					// 160-pixel control.
					newWidth = contents.Width * scaleDims.Width;
					newHeight= contents.Height * scaleDims.Height;
				}
                
				try
				{
                    // The casts drop any fraction, so 159.7 becomes 159.
                    control.Width  = (int)newWidth;
                    control.Height = (int)newHeight;

                    Bitmap newLogo = new Bitmap(control.Width, control.Height);
					try
					{
						control.DrawToBitmap(newLogo, new Rectangle(0, 0, newLogo.Width, newLogo.Height));
					}
					catch
					{
						// The bitmap is disposed before rethrowing. The outer catch swallows the
						// error, so the image stays null and the next draw tries again.
						newLogo.Dispose();
						throw;
					}
					// Caching the image makes later draws skip resizing and rendering the control.
					image = newLogo;
				}
				catch
				{
				}
			}

			if (image != null)
			{
				Utilities.DrawImage(g, image, contents, IxvoTran.Drawing.ImageAlign.Center);
			}

			if(border != null) 
			{
				Painter.DrawBorder(border, g, contents);
			}
		}

		internal override ReportItem Run(Report parent)
		{ 
			return new ControlWrapper (this); 
		}

		/// <summary>
		/// Gets or sets the underlying control.
		/// </summary>
		[Browsable(true)]
		[Category("Data")]
		[Description ("The System.Windows.Forms.Control object wrapped by this instance.")]
		public Control Control
		{
			get { return control; }
			set
			{
				if (control != null)
				{
					control.Disposed -= new EventHandler(control_Disposed);
				}

				control = value;

				if (control != null)
				{
					control.Disposed += new EventHandler(control_Disposed);
				}
			}
		}

		void control_Disposed(object sender, EventArgs e)
		{
			// Unhooking the handler and clearing the field make DrawCore stop rendering, but any
			// image already cached is still drawn.
			control.Disposed -= new EventHandler(control_Disposed);
			control = null;
		}


		/// <summary>
		/// Gets or sets the border of the control.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[Description ("The border of the wrapped control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Border Border
		{
			get { return this.border; }
			set { this.border = value; }
		}
		private Border border;
		private bool ShouldSerializeBorder ()
		{
			return !border.IsEmpty;
		}
		private void ResetBorder ()
		{
			border.MakeEmpty ();
		}

		/// <summary>
		/// Gets/sets an image corresponding to the size of the contents of the ControlWrapper.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Image Image
		{
			get { return image; }
			set 
			{ 
				if (image != null)
				{
					// The item owns its image and disposes the previous one when it is replaced.
					image.Dispose ();
				}

				image = value;
			}
		}

		/// <summary>
		/// Gets/sets the dimensions multipliers used while rendering the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public SizeF ScaleDimensions
		{
			get { return scaleDims; }
			set { scaleDims = value; }
		}

		private System.Drawing.Image image;
		private Control control;
		private SizeF scaleDims;
	}

}
