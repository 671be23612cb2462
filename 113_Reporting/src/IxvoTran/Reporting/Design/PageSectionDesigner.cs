/*
 * Designs a page section drawn as a collapsible header strip above its content area, with the
 * header sitting HeaderSize above BoundingBox.Y. The header height is 24 client pixels converted
 * to document units, cached until the notify service reports a zoom, scroll or measure unit
 * change. Clicking the expander icon toggles Expanded. Dragging the header, when HeaderMoving
 * handlers confirm it, resizes the previous component rather than this one. While collapsed, the
 * content and its children are not hit-tested, drawn or adorned.
 */
namespace IxvoTran.Reporting.Design
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using IxvoTran.Reporting;

	internal class PageSectionDesigner: ItemContainerDesigner
	{
		public const int HeaderHeight = 24;

		public PageSectionDesigner()
		{
			this.expanded = true;
			this.title = "";
			this.includeName = false;
		}

		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{
			base.PreFilterProperties (properties);

			// Expanded and HeaderSize are added to the component's property list while being
			// backed by this designer.
			properties["Expanded"] = TypeDescriptor.CreateProperty(GetType(), "Expanded", typeof(bool));
			properties["HeaderSize"] = TypeDescriptor.CreateProperty(GetType(), "HeaderSize", typeof(float));
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize (component);

			INotifyService n = NotifyService;
			// If the notify service exists now, the handlers subscribe at once. Otherwise they
			// wait for the host's LoadComplete and subscribe then.
			if (n != null)
			{
				n.ZoomFactorChanged += new EventHandler(OnZoomFactorChanged);
				n.ScrollChanged += new EventHandler(OnScrollChanged);
				n.MeasureUnitChanged += new EventHandler(OnMeasureUnitChanged);
				return;
			}

			IDesignerHost host = DesignerHost;
			if (host != null)
				host.LoadComplete += new EventHandler(OnLoadComplete);
		}

		void OnLoadComplete(object sender, EventArgs e)
		{
			IDesignerHost host = DesignerHost;
			// The handler unhooks itself, so the late subscription happens only once.
			if (host != null)
				host.LoadComplete -= new EventHandler(OnLoadComplete);

			INotifyService n = NotifyService;
			if (n != null)
			{
				n.ZoomFactorChanged += new EventHandler(OnZoomFactorChanged);
				n.ScrollChanged += new EventHandler(OnScrollChanged);
				n.MeasureUnitChanged += new EventHandler(OnMeasureUnitChanged);
			}
		}

		void OnZoomFactorChanged(object sender, EventArgs e)
		{
			// Clearing the cache makes HeaderSize recompute the 24-pixel height in document units
			// on its next use.
			this.headerHeight = null;
		}

		void OnScrollChanged(object sender, EventArgs e)
		{
			this.headerHeight = null;
		}

		void OnMeasureUnitChanged(object sender, EventArgs e)
		{
			this.headerHeight = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Both the LoadComplete hook and the notify-service handlers are released, since
				// Initialize may have attached either.
				IDesignerHost host = DesignerHost;
				if (host != null)
					host.LoadComplete -= new EventHandler(OnLoadComplete);

				INotifyService n = NotifyService;
				if (n != null)
				{
					n.ZoomFactorChanged -= new EventHandler(OnZoomFactorChanged);
					n.ScrollChanged -= new EventHandler(OnScrollChanged);
					n.MeasureUnitChanged -= new EventHandler(OnMeasureUnitChanged);
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Drags a given location with the specified horizontal and vertical offsets
		/// </summary>
		/// <param name="hitObject">Hit part of the object</param>
		/// <param name="xoffset">X offset</param>
		/// <param name="yoffset">Y offset</param>
		/// <param name="x">New X coordinate</param>
		/// <param name="y">New Y coordinate</param>
		public override void Drag(object hitObject, float xoffset, float yoffset, float x, float y)
		{
			// A header drag changes the height of the previous component by yoffset, snapped to
			// the grid when enabled. For example, a height of 100 dragged by 7 becomes 107 before
			// alignment. The new box is set inside a designer transaction and committed as one
			// step.
			if (hitObject == HitHeader)
			{
				IDesignerHost host = DesignerHost;
				if (host == null)
					return;

				IComponent component = GetPreviousComponent(Component);
				if (component == null)
					return;

				PropertyDescriptor prop = GetProperty(component, "BoundingBox");
				if (prop == null)
					return;

				RectangleF r = (RectangleF)prop.GetValue(component);
				r.Height += yoffset;

				if (SnapToGrid)
				{
					SizeF gs = GridSizeInReportUnits;
					r.Height = Utilities.Align(r.Height, gs.Height);
				}

				DesignerTransaction transaction = null;
				if (hitObject == ReportItemDesigner.HitMove)
					transaction = host.CreateTransaction("Move " + Component.Site.Name);
				else
					transaction = host.CreateTransaction("Resize " + Component.Site.Name);

				using (transaction)
				{
					prop.SetValue(component, r);
					transaction.Commit();
				}

				return;
			}
			else if (hitObject == ReportItemDesigner.HitMove)
				return;
			
			// Move drags were ignored above. The remaining glyphs, such as resize handles, go to
			// the base designer.
			base.Drag (hitObject, xoffset, yoffset, x, y);
		}

		protected virtual IComponent GetPreviousComponent(IComponent current)
		{
			IDesignerHost host = DesignerHost;
			if (host == null)
				return null;

			// Asks the parent's designer. If that designer is not a PageSectionDesigner, there is
			// no previous component.
			PageSectionDesigner designer = host.GetDesigner(this.Parent) as PageSectionDesigner;
			if (designer == null)
				return null;

			return designer.GetPreviousComponent(current);
		}

		/// <summary>
		/// Checks whether mouse is on the  object.
		/// </summary>
		/// <param name="info">Hit test info.</param>
		/// <returns>True if item is hit.</returns>
		public override bool HitTest(HitTestInfo info)
		{
			float headerHeight = HeaderSize;

			// Content is tested only when expanded, and before the header, so children take
			// priority.
			if (this.expanded)
			{
				if (base.HitTest(info))
					return true;
			}

			// The header spans the content width starting at Position, which is HeaderSize above
			// BoundingBox.Y.
			RectangleF headerPart = new RectangleF(
				0, this.Position, this.ContentSize.Width, headerHeight);
			if (headerPart.Contains(info.X, info.Y))
			{
				Image image = Resources.Plus;
				if (this.expanded)
					image = Resources.Minus;

				// The expander sits 8 client pixels from the left and is vertically centred,
				// matching where DrawDesign paints it.
				float space = info.ClientToDocument(8);
				SizeF size = new SizeF(
					info.ClientToDocument(image.Width),
					info.ClientToDocument(image.Height));
				PointF loc = new PointF(space, headerHeight / 2f - size.Height / 2f);

				RectangleF icon = new RectangleF(
					loc.X, this.Position + loc.Y, size.Width, size.Height);
				if (icon.Contains(info.X, info.Y))
				{
					info.HitGlyph = HitExpander;
					info.HitElement = Component;
					return true;
				}

				// Any other header hit marks the section, but counts only when HeaderMoving
				// handlers confirm it. A locked section gets no HitHeader glyph, so it cannot be
				// dragged. When the hit is not confirmed, HitElement stays set but false is
				// returned.
				info.HitElement = Component;
				if (ConfirmHeaderMoving())
				{
					if (!Locked)
						info.HitGlyph = HitHeader;

					return true;
				}
			}

			return false;
		}

		public override bool Interact(object glyph)
		{
			if (glyph == HitExpander)
			{
				PropertyDescriptor prop = GetProperty(Component, "Expanded");
				if (prop == null)
					return false;

				// Toggles Expanded through the property descriptor rather than the field.
				prop.SetValue(
					Component, !(bool)prop.GetValue(Component));
				return true;
			}

			return false;
		}

		public override System.Windows.Forms.Cursor GetCursor(object hitObject)
		{
			if (hitObject == HitHeader)
				return Cursors.SizeNS;
			if (hitObject == HitExpander)
				return Cursors.Hand;

			return base.GetCursor (hitObject);
		}

		public override void DrawDesign(Graphics graphics, DrawContext context)
		{
			ITransformService ctx = TransformService;
			if (ctx == null)
				return;

			GraphicsState state = graphics.Save();

			float headerHeight = HeaderSize;

			// push section coordinate system
			graphics.TranslateTransform(0, this.Position + headerHeight);

			Brush shadowBrush = new SolidBrush(Color.FromArgb(50, Color.Black));
			// Shadows are 5 client pixels wide in document units and are painted to the right of
			// and below the content.
			float shadowOffset = ctx.ClientToDocument(5f);

			if (expanded)
			{
				SizeF contentSize = ContentSize;

				// draw shadows for the content part
				RectangleF contentShadow1 = new RectangleF(
					contentSize.Width, shadowOffset, shadowOffset, contentSize.Height);
				RectangleF contentShadow2 = new RectangleF(
					shadowOffset, contentSize.Height, contentSize.Width - shadowOffset, shadowOffset);
				graphics.FillRectangle(shadowBrush, contentShadow1);
				graphics.FillRectangle(shadowBrush, contentShadow2);

				// draw section content
				graphics.TranslateTransform(0, -this.Position - headerHeight);
				base.DrawDesign(graphics, context);
				graphics.TranslateTransform(0, this.Position + headerHeight);
			}

			// offset for the header part
			graphics.TranslateTransform(0, -headerHeight);
			{
				// The origin now sits at Position, the top of the header.
				SizeF contentSize = ContentSize;

				RectangleF headerShadow = new RectangleF(
					contentSize.Width, shadowOffset, shadowOffset, headerHeight);
				graphics.FillRectangle(shadowBrush, headerShadow);

				// A collapsed section shows no content, so the bottom shadow is drawn under the
				// header instead.
				if (!this.expanded)
				{
					RectangleF headerShadow2 = new RectangleF(
						shadowOffset, headerHeight, contentSize.Width - shadowOffset, shadowOffset);
					graphics.FillRectangle(shadowBrush, headerShadow2);
				}

				Pen pen = new Pen(SystemColors.ControlDark, 0f);

				RectangleF header = new RectangleF(0, 0, contentSize.Width, headerHeight);
				header = Utilities.AlignToDevice(header, graphics);
				// Device alignment can shrink the header to nothing, in which case the gradient
				// and frame are skipped.
				if (header.Width > 0 && header.Height > 0)
				{
					LinearGradientBrush bkBrush = new LinearGradientBrush(header,
						Utilities.BrightenColor(SystemColors.Control, 0.75f), SystemColors.Control, 90.0f);
					graphics.FillRectangle(bkBrush, 0, 0, header.Width, headerHeight);
					graphics.DrawRectangle(pen, 0, 0, header.Width, headerHeight);
					bkBrush.Dispose();
				}

				pen.Dispose();

				// draw expander
				Image image = Resources.Plus;
				if (this.expanded)
					image = Resources.Minus;

				float space = ctx.ClientToDocument(8);
				SizeF size = new SizeF(
					ctx.ClientToDocument(image.Width),
					ctx.ClientToDocument(image.Height));
				PointF loc = new PointF(space, headerHeight / 2f - size.Height / 2f);
				loc = Utilities.AlignToDevice(loc, graphics);
				graphics.DrawImage(image, loc.X, loc.Y, size.Width, size.Height);

				// draw header text
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				
				// The caption font is scaled by 1.35 and converted to document units in World
				// units, so the header text follows the zoom.
				Font f = new Font(
					SystemFonts.CaptionFont.Name,
					ctx.ClientToDocument(SystemFonts.CaptionFont.Size * 1.35f),
					SystemFonts.CaptionFont.Style,
					GraphicsUnit.World);

				// With IncludeName, the component name follows the title in brackets, as "Title
				// [Name]".
				string text = IncludeName
					? string.Format("{0} [{1}]", title, this.Name)
					: string.Format("{0}", title);

				graphics.DrawString(
					text, f, SystemBrushes.ControlText,
					new RectangleF(space + size.Width, 0, contentSize.Width, headerHeight), sf);

				f.Dispose();
				sf.Dispose();

				shadowBrush.Dispose();

				// Restoring the saved state undoes every translation made in this method.
				graphics.Restore(state);
			}
		}

		public override void DrawAdornments(Graphics graphics)
		{
			// Children's adornments are hidden along with the collapsed content.
			if (!this.expanded)
				return;

			base.DrawAdornments (graphics);
		}

		public override void DrawDragFeedback(System.Drawing.Graphics graphics,
			object hitGlyph, PointF mouseOffset, PointF mouse)
		{
			ITransformService ctx = TransformService;
			if (ctx == null)
				return;

			// During a header drag, a bar HeaderSize high is drawn at the new bottom of the
			// previous component, computed the same way as in Drag.
			if (hitGlyph == HitHeader && ctx != null)
			{
				IComponent component = GetPreviousComponent(Component);
				if (component == null)
					return;

				PropertyDescriptor prop = GetProperty(component, "BoundingBox");
				if (prop == null)
					return;

				// Get bounding box of the previous component
				RectangleF r = (RectangleF)prop.GetValue(component);
				r.Height += mouseOffset.Y;

				if (SnapToGrid)
				{
					SizeF gs = GridSizeInReportUnits;
					r.Height = Utilities.Align(r.Height, gs.Height);
				}

				graphics.FillRectangle(
					ReportItemDesigner.DragBrush, r.Left, r.Bottom, r.Width, HeaderSize);
				return;
			}
			else if (hitGlyph == ReportItemDesigner.HitMove)
				return;

			base.DrawDragFeedback (graphics, hitGlyph, mouseOffset, mouse);
		}

		public event EventHandler<ConfirmEventArgs> HeaderMoving;

		protected virtual void OnHeaderMoving(ConfirmEventArgs e)
		{
			if (HeaderMoving != null)
				HeaderMoving(this, e);
		}

		bool ConfirmHeaderMoving()
		{
			// With no handlers attached, the result is ConfirmEventArgs' initial Confirm value.
			ConfirmEventArgs args = new ConfirmEventArgs();
			OnHeaderMoving(args);
			return args.Confirm;
		}

		/// <summary>
		/// These sentinel objects are compared by reference to identify the header and expander
		/// glyphs.
		/// </summary>
		protected static readonly object HitHeader = new object();
		protected static readonly object HitExpander = new object();

		protected override Handles EnabledHandles
		{
			get
			{
				// Sections can be resized only from the bottom and right edges.
				return 
					Handles.Bottom | Handles.Right | Handles.LowerRight;
			}
		}

		[Browsable(false)]
		[DefaultValue(true)]
		[DesignOnly(true)]
		public bool Expanded
		{
			get { return expanded; }
			set
			{
				if (expanded == value)
					return;

				expanded = value;
			}
		}

		[Browsable(false)]
		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		[Browsable(false)]
		public bool IncludeName
		{
			get { return includeName; }
			set { includeName = value; }
		}

		[Browsable(false)]
		[DesignOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected float HeaderSize
		{
			get
			{
				// The value is cached in document units. Without a transform service, the raw 24
				// is returned and nothing is cached, so a later call can still convert it.
				if (this.headerHeight == null)
				{
					ITransformService ctx = TransformService;
					if (ctx == null)
						return HeaderHeight;

					this.headerHeight = ctx.ClientToDocument(HeaderHeight);
				}

				return (float)this.headerHeight;
			}
		}

		protected override Color BackgroundColor
		{
			get { return Color.White; }
		}

		[Browsable(false)]
		[DesignOnly(true)]
		float Position
		{
			get
			{
				// This is the header top, BoundingBox.Y minus HeaderSize. For example, Y of 120
				// with a header of 24 gives 96.
				return this.BoundingBox.Y - this.HeaderSize;
			}
		}

		[Browsable(false)]
		[DesignOnly(true)]
		SizeF ContentSize
		{
			get
			{
				return this.BoundingBox.Size;
			}
		}

		private float? headerHeight;
		private string title;
		private bool includeName;
		private bool expanded;
	}
}
