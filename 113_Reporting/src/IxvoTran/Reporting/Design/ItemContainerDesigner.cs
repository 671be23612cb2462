/*
 * Designs report items that hold child items. It reads the component's Items list and draws,
 * hit-tests and adorns each child through that child's own ReportItemDesigner. Children are
 * handled in the container's local coordinates, either by translating the Graphics or by pushing
 * an offset on the HitTestInfo by the container's BoundingBox origin. Drawing paints the
 * background, an optional dot grid, the clipped children and then the border. Hit testing gives
 * selected children priority over unselected ones and falls back to the container itself.
 */
namespace IxvoTran.Reporting.Design
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Windows.Forms;
	using IxvoTran.Reporting;
	using System.Drawing.Drawing2D;

	internal class ItemContainerDesigner: RectDesigner
	{
		public ItemContainerDesigner()
		{
		}

		public override bool HitTest(HitTestInfo info)
		{
			PropertyDescriptor property = GetProperty(Component, "Items");
			if (property == null)
				return false;

			IList<ReportItem> items = property.GetValue(Component) as IList<ReportItem>;
			if (items == null)
				return false;

			IDesignerHost host = DesignerHost;
			if (host == null)
				return false;

			ISelectionService service = SelectionService;
			if (service == null)
				return false;

			RectangleF bounds = BoundingBox;
			RectangleF localBounds = DocumentBounds;

			RectangleF clip = localBounds;
			if (!info.Clip.IsEmpty)
				clip = RectangleF.Intersect(localBounds, info.Clip);

			// Three passes set the priority: pass 0 tests only the primary selection, pass 1 the
			// other selected items, and pass 2 the unselected items. Within a pass the list is
			// walked backwards, so later items, which are drawn on top, win.
			for (int pass = 0; pass < 3; pass++)
			{
				for (int i = items.Count - 1; i >= 0; i--)
				{
					ReportItem elem = items[i];

					bool selected = service.GetComponentSelected(elem);
					bool primary = service.PrimarySelection == elem;

					if ((pass == 0) && !primary)
						continue;

					if ((pass == 1) && !(selected && !primary))
						continue;

					if ((pass == 2) && (selected || primary))
						continue;

					IDesigner idesigner = host.GetDesigner(elem);
					ReportItemDesigner designer = idesigner as ReportItemDesigner;
					if (designer == null)
						continue;

					// Place item in its containers coordinates
					info.PushOffset(-bounds.X, -bounds.Y);
					// The child sees the container's local bounds as its clip. Both pushes are
					// popped right after the test, so info is unchanged for the next child.
					info.PushClip(localBounds);

					bool result = designer.HitTest(info);

					info.PopClip();
					info.PopOffset();

					if (result)
					{
						// A hit on an unselected child only counts if the point, converted to
						// document coordinates, falls inside the visible clip. Selected children
						// are accepted even outside it.
						ReportItemDesigner hit = host.GetDesigner(info.HitElement) as ReportItemDesigner;
						if (!hit.IsSelected)
						{
							ITransformService tsrvc = TransformService;
							IxvoTran.Reporting.Location pt = new IxvoTran.Reporting.Location(info.X, info.Y);
							if (tsrvc != null)
								pt = tsrvc.LocalToDocument(this.Component, pt);

							if (!clip.Contains(pt.X, pt.Y))
							{
								info.HitElement = null;
								info.HitGlyph = null;
								result = false;
							}
						}
					}

					if (result)
						return true;
				}
			}

			// Clearing HitElement before the container's own test keeps a rejected child from
			// being reported.
			info.HitElement = null;
			bool select = base.HitTest(info);
			if (select)
			{
				// A locked container can still be selected, but its glyph is dropped so no handle
				// or move action is reported for it.
				if (Locked)
				{
					info.HitElement = Component;
					info.HitGlyph = null;
				}
				return select;
			}

			return false;
		}

		public override void DrawDesign(Graphics graphics, DrawContext context)
		{
			ITransformService ctx = TransformService;
			if (ctx == null)
				return;

			RectangleF rect = Utilities.AlignToDevice(BoundingBox, graphics);

			PropertyDescriptor prop = GetProperty(Component, "Background");
			IxvoTran.Drawing.Brush back = null;
			if (prop != null)
				back = prop.GetValue(Component) as IxvoTran.Drawing.Brush;

			// The Background brush property takes precedence. Without one, the designer's
			// BackgroundColor is used, which subclasses override.
			if (back != null)
				Painter.FillBackground(back, graphics, rect);
			else
			{
				Brush backBrush = new SolidBrush(BackgroundColor);
				graphics.FillRectangle(backBrush, rect);
				backBrush.Dispose();
			}

			RectangleF bounds = BoundingBox;
			SizeF size = bounds.Size;

			System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
			graphics.TranslateTransform(bounds.X, bounds.Y);

			if (ShowGrid)
			{
				System.Drawing.Drawing2D.SmoothingMode smoothingMode = graphics.SmoothingMode;
				graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

				SizeF gs = GridSizeInReportUnits;
				float gw = gs.Width;
				float gh = gs.Height;

				if (gw <= 0f)
					gw = 1f;
				if (gh <= 0f)
					gh = 1f;

				// Grid spacing doubles until at most 200 cells fit per axis. For example, a width
				// of 1000 with spacing 2 goes to 4 and then 8, giving 125 cells. Non-positive
				// sizes are first treated as 1.
				while (size.Width / gw > 200f)
					gw *= 2f;

				while (size.Height / gh > 200f)
					gh *= 2f;

				// Each dot is one client pixel converted to document units, so dots keep the same
				// on-screen size at any zoom.
				float dotSize = ctx.ClientToDocument(1f);
				for (float x = gw; x < size.Width; x += gw)
				{
					for (float y = gh; y < size.Height; y += gh)
						graphics.FillRectangle(GdiObjects.BlackBrush, x, y, dotSize, dotSize);
				}

				graphics.SmoothingMode = smoothingMode;
			}

			System.Drawing.Drawing2D.SmoothingMode smoothMode = graphics.SmoothingMode;
			graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			// Children are clipped to the container's local rectangle, intersected with any clip
			// already on the Graphics, and the old clip is put back afterwards.
			Region clipSel = new Region(new RectangleF(0, 0, (float)size.Width, (float)size.Height));
			Region savedClip = graphics.Clip;
			if (savedClip != null)
				clipSel.Intersect(savedClip);

			graphics.Clip = clipSel;

			IDesignerHost host = DesignerHost;
			if (host != null)
			{
				PropertyDescriptor itemsProp = GetProperty(Component, "Items");
				if (itemsProp != null)
				{
					List<ReportItem> items = itemsProp.GetValue(Component) as List<ReportItem>;

					foreach (ReportItem item in items)
					{
						IDesigner idesigner = host.GetDesigner(item);
						ReportItemDesigner designer = idesigner as ReportItemDesigner;
						if (designer != null)
							designer.DrawDesign(graphics, context);
					}
				}
			}

			// reset clipping region
			graphics.Clip = savedClip;

			clipSel.Dispose();
			if (savedClip != null)
				savedClip.Dispose();
			graphics.SmoothingMode = smoothMode;

			graphics.Restore(state);

			// Border visualization
			{
				PropertyDescriptor borderProp = GetProperty(Component, "Border");
				IxvoTran.Reporting.Border border = null;
				if (borderProp != null)
					border = borderProp.GetValue(Component) as Reporting.Border;

				// A non-empty Border property is painted. Otherwise a zero-width pen draws a
				// one-pixel frame in FrameColor.
				if ((border != null) && !border.IsEmpty)
					Painter.DrawBorder(border, graphics, rect);
				else
				{
					Pen borderPen = new Pen(FrameColor, 0f);
					graphics.DrawRectangle(borderPen, rect.X, rect.Y, rect.Width, rect.Height);
					borderPen.Dispose();
				}

				base.DrawDesign(graphics, context);
			}
		}

		public override void DrawAdornments(Graphics graphics)
		{
			RectangleF bounds = BoundingBox;

			System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
			graphics.TranslateTransform(bounds.X, bounds.Y);

			IDesignerHost host = DesignerHost;
			if (host != null)
			{
				PropertyDescriptor itemsProp = GetProperty(Component, "Items");
				if (itemsProp != null)
				{
					IList<ReportItem> items =itemsProp.GetValue(Component) as IList<ReportItem>;
					if (items != null)
					{
						foreach (ReportItem item in items)
						{
							IDesigner idesigner = host.GetDesigner(item);
							ReportItemDesigner designer = idesigner as ReportItemDesigner;
							if (designer != null)
								designer.DrawAdornments(graphics);
						}
					}
				}
			}

			graphics.Restore(state);

			// Children's adornments are drawn first in local coordinates, and then the container's
			// own on top of them.
			base.DrawAdornments(graphics);
		}

		public override bool IsContainer
		{
			get { return true; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DesignOnly(true)]
		protected bool ShowGrid
		{
			// Reads the root component's ShowGrid property. With no host, or no such property, the
			// grid is shown.
			get
			{
				IDesignerHost host = DesignerHost;
				if (host == null)
					return true;

				PropertyDescriptor prop = GetProperty(host.RootComponent, "ShowGrid");
				if (prop == null)
					return true;

				return (bool)prop.GetValue(host.RootComponent);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DesignOnly(true)]
		protected virtual Color BackgroundColor
		{
			get { return SystemColors.Control; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DesignOnly(true)]
		protected virtual Color FrameColor
		{
			get { return SystemColors.ControlDark; }
		}

		protected override Handles EnabledHandles
		{
			get
			{
				// All eight resize handles are enabled for plain containers.
				return
					Handles.Bottom | Handles.Left | Handles.Right | Handles.Top |
					Handles.LowerLeft | Handles.LowerRight | Handles.UpperLeft | Handles.UpperRight;
			}
		}
	}
}
