/*
 * Designs a data range whose optional header and footer sections stay stacked above and below it.
 * Hidden Header and Footer verbs create or destroy a DataRangeSection inside a designer
 * transaction. Layout then realigns the three parts to one X and one width. Layout runs after
 * load, on each new view, when the report's MeasureUnit changes, and when any part's geometry
 * changes. Hit testing, drawing and adornments go to the header designer first, then this one,
 * then the footer designer. Dispose removes the handlers that Initialize and OnLoadComplete
 * attach.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace IxvoTran.Reporting.Design
{
	class DataRangeDesigner : ItemContainerDesigner
	{
		/// <summary>
		/// Kept in fields so their Checked marks can be refreshed after load, on Header or Footer
		/// changes, and after each toggle.
		/// </summary>
		private DesignerVerb headerVerb;
		private DesignerVerb footerVerb;
		/// <summary>
		/// Set while Layout runs. Setting Location and Size raises change events that lead back
		/// into Layout, and this flag makes those nested calls return at once.
		/// </summary>
		private bool layouting;

		public DataRangeDesigner() : base()
		{
		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize (component);

			headerVerb = new DesignerVerb("&Header", new EventHandler(OnHeaderVerb), MenuCommands.PageHeader);
			headerVerb.Description = "Add or remove the data range header.";
			// Hidden verbs stay in Verbs, so subclasses can still reach them through HeaderVerb
			// and FooterVerb.
			headerVerb.Visible = false;
			Verbs.Add(headerVerb);

			footerVerb = new DesignerVerb("&Footer", new EventHandler(OnFooterVerb), MenuCommands.PageFooter);
			footerVerb.Description = "Add or remove the data range footer.";
			footerVerb.Visible = false;
			Verbs.Add(footerVerb);

			IComponentChangeService service = ComponentChangeService;
			if (service != null)
				service.ComponentRemoved += new ComponentEventHandler(OnComponentRemoved);				
	
			IDesignerHost host = DesignerHost;
			if (host != null)
				host.LoadComplete += new EventHandler(OnLoadComplete);		
		}

		/// <summary>
		/// Lays out the data range again when the view is created.
		/// </summary>
		void OnViewCreated(object sender, EventArgs e)
		{
			Layout(Component);
		}

		void OnLoadComplete(object sender, EventArgs args)
		{
			IDesignerHost host = DesignerHost;
			if (host != null)
				host.LoadComplete -= new EventHandler(OnLoadComplete);

			headerVerb.Checked = GetHeader() != null;
			footerVerb.Checked = GetFooter() != null;

			INotifyService service = NotifyService;
			// ViewCreated is only subscribed once loading has finished, so every later view
			// triggers a relayout.
			if (service != null)
				service.ViewCreated += new EventHandler(OnViewCreated);

			Layout(Component);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				IDesignerHost host = DesignerHost;
				if (host != null)
					host.LoadComplete -= new EventHandler(OnLoadComplete);
	
				IComponentChangeService service = ComponentChangeService;
				if (service != null)
					service.ComponentRemoved -= new ComponentEventHandler(OnComponentRemoved);

				INotifyService notify = NotifyService;
				if (notify != null)
					notify.ViewCreated -= new EventHandler(OnViewCreated);
			}

			base.Dispose (disposing);
		}

		/// <summary>
		/// Uses the changed part as the anchor. All three parts take the anchor's X and width and
		/// keep their own heights, and they are placed one under another from the top edge worked
		/// out from the anchor.
		/// </summary>
		public void Layout(IComponent changed)
		{			
			// avoid recursive relayouting
			if (layouting)
				return;
			layouting = true;

			// Null slots stand for a missing header or footer, so the index order is always
			// header, body, footer.
			List<IComponent> list = new List<IComponent>(new IComponent[] {GetHeader(), Component, GetFooter()});

			// realign the items
			Location newLocation = Location.Empty;
			for (int i = 0; i < list.Count; i++)
				if (list[i] == changed)
				{			
					PropertyDescriptor lp = GetProperty(list[i], "Location");
					if (lp == null)
						break;
					
					newLocation = (Location)lp.GetValue(list[i]);

					// Walks back from the anchor and subtracts each earlier height. For example,
					// with a header of height 1 and a body of height 5, a footer anchor at Y=10
					// gives a top of 4.
					for (int j = i - 1; j >= 0; j--)
						if (list[j] != null)
						{
							PropertyDescriptor sp = GetProperty(list[j], "Size");
							if (sp != null)
							{
								Dimension jsize = (Dimension)(sp.GetValue(list[j]) ??
									Report.DefaultItemSize);
								newLocation.Y -= jsize.Height;								
							}
						}
					break;
				}

			// The width comes from the changed part, so resizing any one part resizes all three.
			PropertyDescriptor sizeProp = GetProperty(changed, "Size");
			if (sizeProp == null)
				 return;
			Dimension size = (Dimension)(sizeProp.GetValue(changed) ??
				Report.DefaultItemSize);

			for (int i = 0; i < list.Count; i++)
			{
				IComponent component = list[i];

				PropertyDescriptor lp = GetProperty(component, "Location");
				if (lp != null)
				{
					Location itemLocation = (Location)lp.GetValue(component);
					PropertyDescriptor sp = GetProperty(component, "Size");
					if (sp != null)
					{
						Dimension itemSize = (Dimension)(sp.GetValue(component) ??
							Report.DefaultItemSize);

						itemLocation.X = newLocation.X;
						itemLocation.XUnit = newLocation.XUnit;
						itemLocation.Y = newLocation.Y;
						itemLocation.YUnit = newLocation.YUnit;
						itemSize.Width = size.Width;
						itemSize.WidthUnit = size.WidthUnit;
						// Y moves on by this part's own height, so the next part starts directly
						// below it.
						newLocation.Y += itemSize.Height;

						(component as ReportItem).Location = itemLocation;
						(component as ReportItem).Size = itemSize;
				}
			}
			}

			layouting = false;
		}

		internal override void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			base.OnComponentChanged (sender, e);

			ArrayList headerFooterItems = new ArrayList(new IComponent[] { 
				GetHeader(), Component, GetFooter() });

			// A MeasureUnit change on the report relays out the stack with the body as the anchor.
			if (e.Component == Report && e.Member != null &&
				e.Member.Name == "MeasureUnit")
			{
				Layout(Component);
			}

			if (headerFooterItems.Contains(e.Component) && e.Member != null)
			{
				if (e.Member.Name == "BoundingBox" ||
					e.Member.Name == "Location" || e.Member.Name == "Size" ||
					e.Member.Name == "ContentSize")
				{
					// The part that moved becomes the anchor, so dragging the header carries the
					// body and footer with it.
					Layout(e.Component as IComponent);
				}
				if (e.Member.Name == "Header" || e.Member.Name == "Footer")
				{
					headerVerb.Checked = GetHeader() != null;
					footerVerb.Checked = GetFooter() != null;
				}
			}
		}

		void OnComponentRemoved(object sender, ComponentEventArgs e)
		{
			// Clears the reference when the header or footer is removed from the design surface.
			if (e.Component == GetHeader())
				SetHeader(null);
			else if (e.Component == GetFooter())
				SetFooter(null);
		}
		
		void OnHeaderVerb(object sender, EventArgs e)
		{
			IDesignerHost host = DesignerHost;
			if (host == null)
				return;
			if (host.RootComponent == null)
				return;

			// Creation or removal and the relayout share one transaction, so they undo as a single
			// step.
			using (DesignerTransaction transaction = 
				host.CreateTransaction())			
			{
				IComponent header = GetHeader();
				if (header == null)
				{
					header = host.CreateComponent(typeof(DataRangeSection));
					SetHeader(header);

					Layout(Component);
				}
				else
					if (UIService != null &&
						UIService.ShowMessage("Are you sure you want to remove the data range header?", Utilities.GetExecutingAssemblyName(),
							MessageBoxButtons.OKCancel) == DialogResult.OK)
					{
						host.DestroyComponent(header);
						SetHeader(null);

						Layout(Component);
					}

				transaction.Commit();
			}
			
			// The check mark follows the actual state afterwards, so a cancelled removal leaves it
			// checked.
			DesignerVerb sourceVerb = sender as DesignerVerb;
			if (sourceVerb != null)
				sourceVerb.Checked = (GetHeader() != null);
		}

		/// <summary>
		/// Mirrors OnHeaderVerb for the footer slot.
		/// </summary>
		void OnFooterVerb(object sender, EventArgs e)
		{
			IDesignerHost host = DesignerHost;
			if (host == null)
				return;
			if (host.RootComponent == null)
				return;

			using (DesignerTransaction transaction = 
				host.CreateTransaction())			
			{
				IComponent footer = GetFooter();
				if (footer == null)
				{
					footer = host.CreateComponent(typeof(DataRangeSection));
					SetFooter(footer);

					Layout(Component);
				}
				else
					if (UIService != null &&
						UIService.ShowMessage("Are you sure you want to remove the data range footer?", Utilities.GetExecutingAssemblyName(),
							MessageBoxButtons.OKCancel) == DialogResult.OK)
					{
						host.DestroyComponent(footer);
						SetFooter(null);
						Layout(Component);
					}

				transaction.Commit();
			}
			
			DesignerVerb sourceVerb = sender as DesignerVerb;
			if (sourceVerb != null)
				sourceVerb.Checked = (GetFooter() != null);
		}


		public override bool HitTest(HitTestInfo info)
		{
			RectangleF bounds = this.BoundingBox;

			// check for move glyph if selected
			if (IsSelected)
			{
				Image moveImage = Resources.Move;

				// Turns the pixel offsets 0, 2 and the image size into document units. The glyph
				// then sits 8 pixels right of the inflated left edge, centred on the inflated top
				// edge, which matches DrawAdornments.
				Location pixel = info.ClientToDocument(new Point(0, 0));
				Location oneone = info.ClientToDocument(new Point(2, 2));
				Location extent = info.ClientToDocument(new Point(moveImage.Width,
					moveImage.Height));

				SizeF sizeOne = new SizeF((float)(oneone.X - pixel.X),
					(float)(oneone.Y - pixel.Y));
				SizeF imageSize = new SizeF((float)(extent.X - pixel.X),
					(float)(extent.Y - pixel.Y));

				bounds.Inflate (sizeOne);
				bounds.Width += sizeOne.Width;
				bounds.Height += sizeOne.Height;

				RectangleF moveArea = new RectangleF(bounds.X + sizeOne.Width * 4,
					bounds.Y - imageSize.Height / 2, imageSize.Width, imageSize.Height);
				if (moveArea.Contains(info.X, info.Y))
				{
					info.HitElement = Component as ReportItem;
					// When locked, the element is still reported but no move glyph is, so the item
					// can be selected but not dragged.
					if (!Locked)
						info.HitGlyph = HitMove;
					return true;
				}
			}

			// check hit on children
			List<ItemContainerDesigner> containers = new List<ItemContainerDesigner>(
				new ItemContainerDesigner[] { GetHeaderDesigner(), this, GetFooterDesigner() });
			
			List<IComponent> references = new List<IComponent>();
			List<object> glyphs = new List<object>();

			// Pass 0 tests selected designers and pass 1 unselected ones, each in header, body,
			// footer order.
			for (int i = 0; i < 2; i++)
				for (int j = 0; j < containers.Count; j++)
				{
					ItemContainerDesigner dsg = containers[j];

					if (dsg == null)
						continue;
					if (i == 0 && !dsg.IsSelected)
						continue;
					if (i == 1 && dsg.IsSelected)
						continue;

					if (dsg == this)
					{
						bool result = base.HitTest(info);
						// Clears a move glyph for the body that comes from the base test, because
						// this designer's own glyph was already tested above.
						if (info.HitElement == Component && info.HitGlyph == HitMove)
							info.HitGlyph = null;

						if (result)
						{
							references.Add(info.HitElement);
							glyphs.Add(info.HitGlyph);
						}
					}
					else
						if (dsg.HitTest(info))
						{
							references.Add(info.HitElement);
							glyphs.Add(info.HitGlyph);
						}
				}

			// return the first selected container in the list
			if (references.Count > 0)
			{
				// Each HitTest call overwrites info, so the chosen hit is written back. The first
				// hit whose designer is selected wins; otherwise the first hit does.
				for (int i = 0; i < references.Count; i++)
				{
					ReportItemDesigner dsg = DesignerHost.GetDesigner(
						references[i]) as ReportItemDesigner;
					if (dsg != null && dsg.IsSelected)
					{
						info.HitElement = references[i];
						info.HitGlyph = glyphs[i];
						return true;
					}
				}
			
				info.HitElement = references[0];
				info.HitGlyph = glyphs[0];
				return true;
			}

			return false;
		}

		public override void DrawDesign(Graphics graphics, DrawContext context)
		{
			ItemContainerDesigner headerDesigner = GetHeaderDesigner();
			if (headerDesigner != null)
				headerDesigner.DrawDesign(graphics, context);

			base.DrawDesign (graphics, context);

			ITransformService ts = TransformService;
			// Without a transform service this returns early, so the dashed border, the ordering
			// number and the footer are not drawn.
			if (ts == null)
				return;

			// draw extra border
			float lineWidth = ts.ClientToDocument(2);
			
			// The dashed border reaches two pixels, in document units, past the right and bottom
			// edges.
			SizeF shadow = BoundingBox.Size;
			shadow.Width += lineWidth;
			shadow.Height += lineWidth;
			
			ControlPaintEx.DrawBorder(graphics,
				new RectangleF(BoundingBox.Location, shadow), Color.Black,
				ButtonBorderStyle.Dashed);

			// draw ordering number
			DrawOrderingNumber(graphics);

			// draw footer
			ItemContainerDesigner footerDesigner = GetFooterDesigner();
			if (footerDesigner != null)
				footerDesigner.DrawDesign(graphics, context);
		}

		public override void DrawAdornments(Graphics graphics)
		{
			ItemContainerDesigner headerDesigner = GetHeaderDesigner();
			if (headerDesigner != null)
				headerDesigner.DrawAdornments(graphics);

			base.DrawAdornments (graphics);

			PointF[] points;
			RectangleF bounds = this.BoundingBox;

			// draw move glyph if selected
			if (!Locked && IsSelected)
			{
				Image moveImage = Resources.Move;
				points = new PointF[]
				{
					new PointF(0,0),
					new PointF(2,2),
					new PointF(moveImage.Width, moveImage.Height)
				};
				// Works out the same glyph geometry as HitTest, but directly in device pixels.
				graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, points);

				SizeF sizeProp = new SizeF(
					points[1].X - points[0].X, points[1].Y - points[0].Y);
				bounds.Inflate (sizeProp);
				bounds.Width += sizeProp.Width;
				bounds.Height += sizeProp.Height;

				SizeF imageSize = new SizeF(
					points[2].X - points[0].X, points[2].Y - points[0].Y);
				PointF imagePositionInView = new PointF(
					bounds.X + sizeProp.Width * 4, bounds.Y - imageSize.Height / 2);

				points = new PointF[] { imagePositionInView };
				// The position is taken to world space, truncated to whole units, and brought back
				// to device space before the image is drawn.
				graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, points);
				points[0].X = (int)points[0].X;
				points[0].Y = (int)points[0].Y;
				graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, points);

				graphics.DrawImage (moveImage, points[0].X, points[0].Y,
					imageSize.Width, imageSize.Height);
			}

			// draw footer glyphs
			ItemContainerDesigner footerDesigner = GetFooterDesigner();
			if (footerDesigner != null)
				footerDesigner.DrawAdornments(graphics);
		}

		/// <summary>
		/// Returns null when the component has no Header property or its value is not an
		/// IComponent.
		/// </summary>
		IComponent GetHeader()
		{
			PropertyDescriptor headerProperty = GetProperty(Component, "Header");
			if (headerProperty != null)
				return headerProperty.GetValue(Component) as IComponent;
			return null;
		}

		void SetHeader(IComponent header)
		{
			PropertyDescriptor headerProperty = GetProperty(Component, "Header");
			if (headerProperty != null)
				headerProperty.SetValue(Component, header);
		}

		/// <summary>
		/// Returns null when there is no host or no header, or when the header's designer is not an
		/// ItemContainerDesigner.
		/// </summary>
		ItemContainerDesigner GetHeaderDesigner()
		{
			IDesignerHost host = DesignerHost;
			if (host == null)
				return null;

			IComponent header = GetHeader();
			if (header == null)
				return null;

			return host.GetDesigner(header) as ItemContainerDesigner;
		}

		IComponent GetFooter()
		{
			PropertyDescriptor footerProperty = GetProperty(Component, "Footer");
			if (footerProperty != null)
				return footerProperty.GetValue(Component) as IComponent;
			return null;
		}

		void SetFooter(IComponent footer)
		{
			PropertyDescriptor footerProperty = GetProperty(Component, "Footer");
			if (footerProperty != null)
				footerProperty.SetValue(Component, footer);
		}

		ItemContainerDesigner GetFooterDesigner()
		{
			IDesignerHost host = DesignerHost;
			if (host == null)
				return null;

			IComponent footer = GetFooter();
			if (footer == null)
				return null;

			return host.GetDesigner(footer) as ItemContainerDesigner;
		}

		/// <summary>
		/// Counts the header and footer as children, in addition to whatever the base designer
		/// reports.
		/// </summary>
		public override bool IsParentOf(IComponent subject)
		{
			if (base.IsParentOf(subject))
				return true;

			if (subject == GetHeader() || subject == GetFooter())
				return true;

			return false;
		}

		/// <summary>
		/// Lets subclasses change the verbs; SideBySideContainerDesigner removes both.
		/// </summary>
		protected DesignerVerb HeaderVerb
		{
			get { return headerVerb; }
		}

		protected DesignerVerb FooterVerb
		{
			get { return footerVerb; }
		}
	}
}
