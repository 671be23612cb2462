/*
 * Gives a rectangular report item its design-time editing: hit testing of the selection frame and
 * grab handles, cursor choice, moving, resizing and rotating by drag, and drawing of the selection
 * adornments and the drag outline. HitTest stores the glyph under the mouse, which is one of the
 * static hit objects or the base HitMove. GetCursor, DrawDragFeedback and Drag then receive that
 * object, and the last two turn the mouse delta into new bounds through AdjustBounds. For a
 * rotated item the delta is first rotated into the item's own axes, and the result is re-centred
 * before use. The BoundingBox property converts between the item's Location and Size, which may be
 * percentages of the parent's width, and absolute rectangles. A "Design Border" verb edits a copy
 * of the Border property in a dialog.
 */
namespace IxvoTran.Reporting.Design
{
	using System;
	using System.Reflection;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Design;
	using System.Runtime.CompilerServices;

	using IxvoTran.Geometry.Geometry2D;

	internal class RectDesigner : ReportItemDesigner
	{
		/// <summary>
		/// Identity tokens handed back through HitTestInfo.HitGlyph; they carry no data and are
		/// only ever compared by reference.
		/// </summary>
		static readonly object HitBottom = new object();
		static readonly object HitLeft = new object();
		static readonly object HitRight = new object();
		static readonly object HitTop = new object();
		static readonly object HitLowerLeft = new object();
		static readonly object HitLowerRight = new object();
		static readonly object HitUpperLeft = new object();
		static readonly object HitUpperRight = new object();
		static readonly object HitRotate = new object();

		/// <summary>
		/// Bit mask of the handles a derived designer allows; HitTest only reports, and
		/// DrawAdornments only draws, a handle whose bit is set in EnabledHandles.
		/// </summary>
		[Flags]
		protected enum Handles
		{
			None = 0,
			Bottom = 1,
			Left = 2,
			Right = 4,
			Top = 8,
			LowerLeft = 16,
			LowerRight = 32,
			UpperLeft = 64,
			UpperRight = 128,
			Move = 256,
			Rotate = 512,
			/// <summary>
			/// Every bit above combined, 1023, so nothing is masked out.
			/// </summary>
			All = Bottom | Left | Right | Top | 
				LowerLeft | LowerRight | UpperLeft | UpperRight | Move | Rotate
		}

		#region SurrogateImplementation

		public RectDesigner()
			: base()
		{}

		/// <summary>
		/// The base designer is initialised first, since Verbs and the host services it provides
		/// are used afterwards.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			DesignerVerb verb;

			verb = new DesignerVerb(
				"Design &Border...",
				new EventHandler(OnDesignBorderVerb),
				MenuCommands.DesignBorder);
			verb.Properties["Image"] = Resources.Border;
			verb.Description = "Design the report item border.";
			this.Verbs.Add(verb);
		}

		/// <summary>
		/// Each precondition fails silently: with no designer host, no root component or no Border
		/// property on the component, the verb does nothing.
		/// </summary>
		void OnDesignBorderVerb(object sender, EventArgs e)
		{
			IDesignerHost designer;
			PropertyDescriptor border;
			BorderDialog dialog;
			Reporting.Border itemBorder;
			IUIService ui;
			IWin32Window parent = null;

			designer = this.DesignerHost;
			if (designer == null)
				return;

			if (designer.RootComponent == null)
				return;

			border = this.GetProperty(this.Component, "Border");
			if (border == null)
				return;

			dialog = new BorderDialog();
			// The dialog edits a clone, so cancelling leaves the item's border untouched; a null
			// border starts the dialog from a new default Border.
			itemBorder = border.GetValue(this.Component) as Reporting.Border;
			dialog.Border = itemBorder != null ?
				itemBorder.Clone() as Reporting.Border :
				new Reporting.Border();

			// The owner window is optional; without an IUIService, ShowDialog gets a null parent.
			ui = designer.GetService(typeof(IUIService)) as IUIService;
			if (ui != null)
				parent = ui.GetDialogOwnerWindow();

			using (dialog)
			{
				// The result is written back through the property descriptor rather than assigned
				// to the object directly, and only on OK.
				if (dialog.ShowDialog(parent) == DialogResult.OK)
					border.SetValue(this.Component, dialog.Border);
			}
		}

		/// <summary>
		/// Adjusts the bounds based on a glyph.
		/// </summary>
		RectangleF AdjustBounds(object hitObject, RectangleF bounds, float x, float y, out bool adjusted)
		{
			// The smallest allowed width or height, in client units; it is converted to document
			// units below.
			const float MinSize = 8f;

			RectangleF rc = bounds;
			SizeF grid = this.GridSizeInReportUnits;

			adjusted = false;

			// Left-side handles and a move shift X. Snapping goes through Align with the grid
			// width only when SnapToGrid is on.
			if (hitObject == HitLeft || hitObject == HitUpperLeft || hitObject == HitLowerLeft ||
				hitObject == ReportItemDesigner.HitMove)
			{
				adjusted = true;
				rc.X += x;

				if (this.SnapToGrid)
					rc.X = Reporting.Utilities.Align(rc.X, grid.Width);
			}

			// Same as for X: top-side handles and a move shift Y.
			if (hitObject == HitTop || hitObject == HitUpperLeft || hitObject == HitUpperRight ||
				hitObject == ReportItemDesigner.HitMove)
			{
				adjusted = true;
				rc.Y += y;

				if (this.SnapToGrid)
					rc.Y = Reporting.Utilities.Align(rc.Y, grid.Height);
			}

			// The right edge stays fixed, so width is the old right minus the new left. Example:
			// X=10, W=50, x=5 gives X=15, W=45, and the right edge stays at 60. A move never
			// reaches this block, so it keeps its size.
			if (hitObject == HitLeft || hitObject == HitUpperLeft || hitObject == HitLowerLeft)
			{
				adjusted = true;
				rc.Width = bounds.Right - rc.Left;
			}

			// Right-side handles grow the width directly; when snapping, the width is aligned, not
			// the right edge.
			if (hitObject == HitRight || hitObject == HitUpperRight || hitObject == HitLowerRight)
			{
				adjusted = true;
				rc.Width += x;

				if (this.SnapToGrid)
					rc.Width = Reporting.Utilities.Align(rc.Width, grid.Width);
			}

			// Mirrors the left case: the bottom edge stays fixed while the top moves.
			if (hitObject == HitTop || hitObject == HitUpperLeft || hitObject == HitUpperRight)
			{
				adjusted = true;
				rc.Height = bounds.Bottom - rc.Top;
			}

			if (hitObject == HitBottom || hitObject == HitLowerLeft || hitObject == HitLowerRight)
			{
				adjusted = true;
				rc.Height += y;

				if (this.SnapToGrid)
					rc.Height = Reporting.Utilities.Align(rc.Height, grid.Height);
			}

			// With no transform service the floor is one document unit; otherwise it is 8 client
			// units expressed in document units.
			float minsize = 1;
            ITransformService xformService = TransformService;
			if (xformService != null)
				minsize = xformService.ClientToDocument(MinSize);

			// Right-side handles simply clamp the width, because X does not move.
			if (
				hitObject == HitUpperRight || 
				hitObject == HitRight || 
				hitObject == HitLowerRight)
			{
				rc.Width = Math.Max(rc.Width, minsize);
			}
			else if (
				hitObject == HitUpperLeft || 
				hitObject == HitLeft || 
				hitObject == HitLowerLeft)
			{
				// Left-side handles keep the right edge fixed when clamping. Example, with bounds
				// X=10, W=50 and minsize 2: x=49 gives X=59, W=1, which becomes X=58, W=2. Rotate
				// and unknown hit objects fall through with adjusted still false.
				if (rc.Width < minsize)
				{
					rc.X = rc.Right - minsize;
					rc.Width = minsize;
				}
					
			}

			if (
				hitObject == HitLowerLeft || 
				hitObject == HitBottom || 
				hitObject == HitLowerRight)
			{
				rc.Height = Math.Max(rc.Height, minsize);
			}
			else if (
				hitObject == HitUpperLeft || 
				hitObject == HitTop || 
				hitObject == HitUpperRight)
			{
				if (rc.Height < minsize)
				{
					rc.Y = rc.Bottom - minsize;
					rc.Height = minsize;
				}
			}

			return rc;
		}
		
		#endregion

		#region IDesigner Members

		/// <summary>
		/// Hit testing runs in the item's unrotated frame. The rotate handle is tested first
		/// because it lies outside the bounds. Then come the bounds, then the four corner handles,
		/// the four edge midpoints, and finally the move area.
		/// </summary>
		public override bool HitTest(HitTestInfo info)
		{
            float angle = RotationAngle;
            RectangleF bounds = BoundingBox;

            PointF center = new PointF(
                (bounds.X + bounds.Width / 2),
                (bounds.Y + bounds.Height / 2));            

            PointF hitPoint = new PointF(info.X, info.Y);
            // Rotating the mouse point back by the item's angle about its centre lets every test
            // below use axis-aligned rectangles.
            if (angle != 0)
            {
                hitPoint = Reporting.Utilities.RotatePointAt(
                    hitPoint, center, -angle);
            }

			// One client unit in document units; it pads the rectangles so hits on the outline's
			// last pixel still count.
			float offset = info.ClientToDocument(1f);

			float margin = 0;
			// A selected item's grab handles stick out past its edges, so the accepted area grows
			// by 2 units plus half a handle.
			if (this.IsSelected)
			{
				margin = info.ClientToDocument(2 + ReportItemDesigner.AdornmentDimensions.Width / 2);
				bounds.Inflate(margin, margin);
				bounds.Width += offset;
				bounds.Height += offset;
			}

			// The frame the handles are centred on: the bounding box grown by two client units on
			// each side, plus one unit.
			RectangleF tw = this.BoundingBox;
			tw.Inflate(2 * offset, 2 * offset);
			tw.Width += offset;
			tw.Height += offset;

            if (CanRotate && IsSelected) 
            {
                float hw = info.ClientToDocument(ReportItemDesigner.RotateHandleDimensions.Width / 2);
                float hhw = info.ClientToDocument(ReportItemDesigner.RotateHandleDimensions.Width);
                // The rotate handle square is centred 16 client units above the frame's top
                // centre, matching where DrawAdornments paints it.
                float mrg = TransformService.ClientToDocument(16f);

                RectangleF hrc = new RectangleF(
                    tw.X + tw.Width / 2 - hw,
                    tw.Y - mrg - hw,
                    hhw, hhw);

                if (hrc.Contains(hitPoint) && (((int)this.EnabledHandles & (int)Handles.Rotate) > 0))
                {
                    info.HitElement = this.Component;
                    // A locked item still reports HitElement, so it can be selected, but no glyph
                    // is set, so no drag starts.
                    if (!Locked) // can't resize
                        info.HitGlyph = HitRotate;
                    return true;
                }
            }


            if (!bounds.Contains(hitPoint)) 
			{
                return false;
			}

			info.HitElement = this.Component;

			// An unselected item has no handles, so a hit anywhere inside counts as a move when
			// the Move bit is set, and as a plain element hit otherwise.
			if (!IsSelected)
			{
				if ((((int)this.EnabledHandles & (int)Handles.Move) > 0))
				{
					if (!Locked) // can't resize
						info.HitGlyph = ReportItemDesigner.HitMove;
					return true;
				}
                return true;
			}

            float half = info.ClientToDocument(ReportItemDesigner.AdornmentDimensions.Width / 2);
            float redim = info.ClientToDocument(ReportItemDesigner.AdornmentDimensions.Width);

			// A square the size of a handle, moved from corner to corner and then to the edge
			// midpoints by changing only X or Y between tests.
			RectangleF areaControl = new RectangleF(
				tw.X - half, tw.Y - half, redim, redim);

			if (areaControl.Contains(hitPoint)
				&& (((int)this.EnabledHandles & (int)Handles.UpperLeft) > 0))
			{
				if (!Locked) // can't resize
					info.HitGlyph = HitUpperLeft;
				return true;
			}

			areaControl.Y = tw.Bottom - half;
			if (areaControl.Contains(hitPoint)
				&& (((int)this.EnabledHandles & (int)Handles.LowerLeft) > 0))
			{
				if (!Locked) // can't resize
					info.HitGlyph = HitLowerLeft;
				return true;
			}

			areaControl.X = tw.Right - half;
			if (areaControl.Contains(hitPoint)
				&& (((int)this.EnabledHandles & (int)Handles.LowerRight) > 0))
			{
				if (!Locked) // can't resize
					info.HitGlyph = HitLowerRight;
				return true;
			}

			areaControl.Y = tw.Top - half;
			if (areaControl.Contains(hitPoint)
				&& (((int)this.EnabledHandles & (int)Handles.UpperRight) > 0))
			{
				if (!Locked) // can't resize
					info.HitGlyph = HitUpperRight;
				return true;
			}

			areaControl.X = tw.Left + tw.Width / 2 - half;
			if (areaControl.Contains(hitPoint)
				&& (((int)this.EnabledHandles & (int)Handles.Top) > 0))
			{
				if (!Locked) // can't resize
					info.HitGlyph = HitTop;
				return true;
			}

			areaControl.Y = tw.Bottom - half;
			if (areaControl.Contains(hitPoint)
				&& (((int)this.EnabledHandles & (int)Handles.Bottom) > 0))
			{
				if (!Locked) // can't resize
					info.HitGlyph = HitBottom;
				return true;
			}

			areaControl.X = tw.Left - half;
			areaControl.Y = tw.Top + tw.Height / 2 - half;
			if (areaControl.Contains(hitPoint)
				&& (((int)this.EnabledHandles & (int)Handles.Left) > 0))
			{
				if (!Locked) // can't resize
					info.HitGlyph = HitLeft;
				return true;
			}

			areaControl.X = tw.Right - half;
			if (areaControl.Contains(hitPoint)
				&& (((int)this.EnabledHandles & (int)Handles.Right) > 0))
			{
				if (!Locked) // can't resize
					info.HitGlyph = HitRight;
				return true;
			}

			// The hit is inside the bounds but on no enabled handle, so it is a move. It still
			// returns true when Move is disabled, so the item can be selected.
			if ((((int)this.EnabledHandles & (int)Handles.Move) > 0))
			{
				if (!Locked) // can't resize
					info.HitGlyph = ReportItemDesigner.HitMove;
				return true;
			}

			return true;
		}

		/// <summary>
		/// Each handle gets a direction angle, with 0 pointing right and 90 pointing down. The
		/// item's rotation is added, the sum is wrapped into 0..360, and it is mapped to the
		/// closest double-headed cursor. Example: the top handle (270) on an item rotated by 30
		/// gives 300, which selects SizeNESW. Any other hit object keeps 0 and is treated like the
		/// right edge.
		/// </summary>
		public override Cursor GetCursor(object hitObject)
		{
			if (hitObject == ReportItemDesigner.HitMove)
			{
				return Cursors.SizeAll;
			}
			else if (hitObject == HitRotate)
			{
				return CustomCursors.Rotate;
			}

			float angle = 0f;
			if (hitObject == HitLeft)
				angle = 180f;
			if (hitObject == HitRight)
				angle = 0f;
			if (hitObject == HitTop)
				angle = 270f;
			if (hitObject == HitBottom)
				angle = 90f;
			if (hitObject == HitUpperLeft)
				angle = 225;
			if (hitObject == HitLowerRight)
				angle = 45;
			if (hitObject == HitUpperRight)
				angle = 315;
			if (hitObject == HitLowerLeft)
				angle = 135;

			angle += this.RotationAngle;
			while(angle < 0)
				angle += 360;
			while(angle > 360)
				angle -= 360;

			// Each cursor covers a 45-degree sector centred on its direction. Bounds are inclusive
			// on both sides, so the earlier branch wins a tie: exactly 22.5 gives SizeWE.
			if (angle >= 337.5 || angle <= 22.5)
				return Cursors.SizeWE;
			else if (angle >= 22.5 && angle <= 67.5)
				return Cursors.SizeNWSE;
			else if (angle >= 67.5 && angle <= 112.5)
				return Cursors.SizeNS;
			else if (angle >= 112.5 && angle <= 157.5)
				return Cursors.SizeNESW;
			else if (angle >= 157.5 && angle <= 202.5)
				return Cursors.SizeWE;
			else if (angle >= 202.5 && angle <= 247.5)
				return Cursors.SizeNWSE;
			else if (angle >= 247.5 && angle <= 292.5)
				return Cursors.SizeNS;
			else if (angle >= 292.5 && angle <= 337.5)
				return Cursors.SizeNESW;

			return Cursors.SizeAll;
		}

		/// <summary>
		/// Applies one drag step to the component as a move, a resize or a rotation, each inside
		/// its own designer transaction.
		/// </summary>
		public override void Drag(object hitObject, float xoffset, float yoffset, float x, float y)
		{
			if (Locked) // can't move
				return;

			IDesignerHost designer = this.DesignerHost;
			if (designer == null)
				return;

            // The centre of the current, unrotated bounds is the pivot for every rotation
            // conversion below.
            RectangleF rc = BoundingBox;
            PointF center = new PointF(
                (rc.X + rc.Width / 2),
                (rc.Y + rc.Height / 2));            

			if (hitObject != HitRotate)
			{
                // For a resize of a rotated item, the previous and current mouse points are
                // rotated into the item's own axes, so the delta runs along its width and height.
                // A move keeps the raw delta, because translation is unaffected by the item's
                // rotation.
                if (RotationAngle != 0 && hitObject != ReportItemDesigner.HitMove)
                {
                    PointF mousePtPrev = new PointF(x - xoffset, y - yoffset);
                    mousePtPrev = Reporting.Utilities.RotatePointAt(mousePtPrev,
                        center, -RotationAngle);

                    PointF mousePt = new PointF(x, y);
                    mousePt = Reporting.Utilities.RotatePointAt(mousePt,
                        center, -RotationAngle);

                    xoffset = mousePt.X - mousePtPrev.X;
                    yoffset = mousePt.Y - mousePtPrev.Y;
                }

                bool adjusted;
				RectangleF adjustedBounds = 
				AdjustBounds(hitObject, rc, xoffset, yoffset, out adjusted);

                // center may be changed during resizing because of snapping

                if (RotationAngle != 0 && hitObject != ReportItemDesigner.HitMove)
                {
                    PointF centerPt = center;
                    PointF leftTop = new PointF(adjustedBounds.Left, adjustedBounds.Top);
                    PointF rightBottom = new PointF(adjustedBounds.Right, adjustedBounds.Bottom);

                    leftTop = Reporting.Utilities.RotatePointAt(leftTop,
                        centerPt, RotationAngle);
                    rightBottom = Reporting.Utilities.RotatePointAt(rightBottom,
                        centerPt, RotationAngle);

                    centerPt = new PointF(
                        (leftTop.X + rightBottom.X) / 2,
                        (leftTop.Y + rightBottom.Y) / 2);

                    leftTop = Reporting.Utilities.RotatePointAt(leftTop,
                        centerPt, -RotationAngle);
                    rightBottom = Reporting.Utilities.RotatePointAt(rightBottom,
                        centerPt, -RotationAngle);

                    adjustedBounds = RectangleF.FromLTRB(leftTop.X, leftTop.Y,
                        rightBottom.X, rightBottom.Y);

                }

                PropertyDescriptor bounds = this.GetProperty("BoundingBox");
				// Nothing is written when AdjustBounds changed nothing, or when there is no
				// BoundingBox property to write through.
				if (adjusted && bounds != null)
				{
					DesignerTransaction transaction = null;
					if (hitObject == ReportItemDesigner.HitMove)
					{
						transaction = designer.CreateTransaction("Move " + this.Component.Site.Name);
					}
					else
					{
						transaction = designer.CreateTransaction("Resize " + this.Component.Site.Name);
					}

					// Disposing a DesignerTransaction that was not committed cancels it, so a
					// failing SetValue leaves no half-done undo unit.
					using (transaction)
					{
						bounds.SetValue(this.Component, adjustedBounds);
						transaction.Commit();
					}
				}
			} // resize or move
			else
			{
                Location rotatePoint = new Location(x, y);

                // The mouse point is converted into the parent's local space with DocumentToLocal,
                // the space the centre from BoundingBox is compared in.
                ITransformService ts = TransformService;
                if (ts != null)
                    rotatePoint = ts.DocumentToLocal(this.Parent, rotatePoint);

                float angle = 0;
                float radius = 0;

                IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(center, rotatePoint, ref angle, ref radius);

                // The polar angle of the mouse around the centre becomes the stored rotation as 90
                // minus it, and is then wrapped into 0..360.
                angle = 90 - angle;

                while (angle < 0)
                    angle += 360;

                while (angle > 360)
                    angle -= 360;
                
                PropertyDescriptor rotAngle = this.GetProperty("RotationAngle");
                // An unchanged angle opens no transaction, so holding the mouse still adds no
                // empty undo steps.
                if (angle != RotationAngle && rotAngle != null)
                {
                    DesignerTransaction transaction = designer.CreateTransaction(
                        "Rotate " + this.Component.Site.Name);
                    
                    using (transaction) 
                    {
                        rotAngle.SetValue(this.Component, angle);
                        transaction.Commit();
                    }
                }
			}
		}

		/// <summary>
		/// Draws the dashed selection frame and, unless the item is locked, its enabled grab
		/// handles, all rotated with the item.
		/// </summary>
		public override void DrawAdornments(Graphics graphics)
		{
			if (!IsSelected)
				return;

			RectangleF rc = BoundingBox;
            float angle = RotationAngle;            

            // Transforms two device points into world units, so offset is 2 device pixels in
            // document units; the frame is drawn that far outside the item.
            PointF[] origin = new PointF[] { new PointF(0, 0), new PointF(2, 2) };
            graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, origin);
            
            SizeF offset = new SizeF(
                origin[1].X - origin[0].X,
                origin[1].Y - origin[0].Y);

            rc.Inflate(offset.Width, offset.Height);

			RectangleF rb = Reporting.Utilities.AlignToDevice(rc, graphics);
			// The graphics state is saved before rotating and restored at the end, so the rotation
			// does not leak into later drawing.
			GraphicsState state = graphics.Save();
            Rotate(graphics, angle, rc);

			// A pen width of 0 draws one device pixel wide whatever the world transform is.
			Pen rectPen = new Pen(Color.Black, 0);
			rectPen.DashPattern = new float[] {1.5f, 1.5f};

			SmoothingMode sm = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.DrawRectangle(rectPen, rb.X, rb.Y, rb.Width, rb.Height);
			graphics.SmoothingMode = sm;

			rectPen.Dispose();
			rc.Width -= offset.Width / 2;
			rc.Height -= offset.Height / 2;

			if (!Locked)
			{
				sm = graphics.SmoothingMode;
				// Smoothing is switched off so the handles render crisply; the previous mode is
				// restored after them.
				graphics.SmoothingMode = SmoothingMode.None;

				// The handle position moves clockwise around the aligned frame rb, from upper-left
				// through the midpoints and corners to the left midpoint, changing one coordinate
				// at each step.
				PointF pt = rb.Location;
				if ((((int)this.EnabledHandles & (int)Handles.UpperLeft) > 0))
				{				
					ControlPaintEx.DrawGrabHandle(graphics, pt, ReportItemDesigner.AdornmentDimensions, 
                        this.IsPrimary, true);
				}

				pt.X = rb.X + rb.Width / 2;
				if ((((int)this.EnabledHandles & (int)Handles.Top) > 0))
				{
					ControlPaintEx.DrawGrabHandle(graphics, pt, ReportItemDesigner.AdornmentDimensions, 
                        this.IsPrimary, true);
				}

				pt.X = rb.Right;
				if ((((int)this.EnabledHandles & (int)Handles.UpperRight) > 0))
				{
					ControlPaintEx.DrawGrabHandle(graphics, pt, ReportItemDesigner.AdornmentDimensions, 
                        this.IsPrimary, true);
				}

				pt.Y = rb.Y + rb.Height / 2;
				if ((((int)this.EnabledHandles & (int)Handles.Right) > 0))
				{
					ControlPaintEx.DrawGrabHandle(graphics, pt, ReportItemDesigner.AdornmentDimensions, 
                        this.IsPrimary, true);
				}

				pt.Y = rb.Bottom;
				if ((((int)this.EnabledHandles & (int)Handles.LowerRight) > 0))
				{
					ControlPaintEx.DrawGrabHandle(graphics, pt, ReportItemDesigner.AdornmentDimensions, 
                        this.IsPrimary, true);
				}

				pt.X = rb.X + rb.Width / 2;
				if ((((int)this.EnabledHandles & (int)Handles.Bottom) > 0))
				{
					ControlPaintEx.DrawGrabHandle(graphics, pt, ReportItemDesigner.AdornmentDimensions, 
                        this.IsPrimary, true);
				}

				pt.X = rb.X;
				if ((((int)this.EnabledHandles & (int)Handles.LowerLeft) > 0))
				{
					ControlPaintEx.DrawGrabHandle(graphics, pt, ReportItemDesigner.AdornmentDimensions, 
                        this.IsPrimary, true);
				}

				pt.Y = rb.Y + rb.Height / 2;
				if ((((int)this.EnabledHandles & (int)Handles.Left) > 0))
				{
					ControlPaintEx.DrawGrabHandle(graphics, pt, ReportItemDesigner.AdornmentDimensions, 
                        this.IsPrimary, true);
				}

                if (this.CanRotate)
                {
                    ITransformService ts = TransformService;
                    // The rotate handle sits 16 client units above the top centre, the same spot
                    // HitTest checks.
                    float margin = ts.ClientToDocument(16);

                    pt.X = rb.X + rb.Width / 2;
                    pt.Y = rb.Y - margin;

                    if ((((int)this.EnabledHandles & (int)Handles.Rotate) > 0))
                    {
                        ControlPaintEx.DrawGrabHandle(graphics, pt,
                            new SizeF(RotateHandleDimensions.Width, RotateHandleDimensions.Height), 
                            this.IsPrimary, true);
                    }
                }

				graphics.SmoothingMode = sm; 
			}

			graphics.Restore(state);
		}

        /// <summary>
        /// Composes a rotation about the rectangle's centre onto the current transform: shift the
        /// centre to the origin, rotate, shift back.
        /// </summary>
        protected void Rotate(Graphics g, float angle, RectangleF bounds)
        {
            g.TranslateTransform(
                bounds.X + bounds.Width / 2,
                bounds.Y + bounds.Height / 2);

            g.RotateTransform(angle);

            g.TranslateTransform(
                -(bounds.X + bounds.Width / 2),
                -(bounds.Y + bounds.Height / 2));
        }

		/// <summary>
		/// Previews a drag without changing the component. It uses the same delta rotation,
		/// AdjustBounds and re-centring as Drag, then draws the resulting outline with DragPen.
		/// </summary>
		public override void DrawDragFeedback(Graphics graphics, 
			object hitGlyph, PointF mouseOffset, PointF mouse)
		{
			if (Locked) // cannot move
				return;

			RectangleF rc = BoundingBox;
            PointF center = new PointF(
                (rc.X + rc.Width / 2),
                (rc.Y + rc.Height / 2));            

            if (RotationAngle != 0 && hitGlyph != ReportItemDesigner.HitMove)
            {
                PointF mousePtPrev = new PointF(mouse.X - mouseOffset.X, mouse.Y - mouseOffset.Y);
                mousePtPrev = Reporting.Utilities.RotatePointAt(mousePtPrev,
                    center, -RotationAngle);

                PointF mousePt = mouse;
                mousePt = Reporting.Utilities.RotatePointAt(mousePt,
                    center, -RotationAngle);

                mouseOffset = new PointF(
                    mousePt.X - mousePtPrev.X,
                    mousePt.Y - mousePtPrev.Y);
            }


			bool adjusted;
			RectangleF adjustedBounds = 
				AdjustBounds(hitGlyph, rc, mouseOffset.X, mouseOffset.Y, out adjusted);

            if (RotationAngle != 0 && hitGlyph != ReportItemDesigner.HitMove)
            {
                PointF centerPt = center;
                PointF leftTop = new PointF(adjustedBounds.Left, adjustedBounds.Top);
                PointF rightBottom = new PointF(adjustedBounds.Right, adjustedBounds.Bottom);

                leftTop = Reporting.Utilities.RotatePointAt(leftTop,
                    centerPt, RotationAngle);
                rightBottom = Reporting.Utilities.RotatePointAt(rightBottom,
                    centerPt, RotationAngle);

                centerPt = new PointF(
                    (leftTop.X + rightBottom.X) / 2,
                    (leftTop.Y + rightBottom.Y) / 2);

                leftTop = Reporting.Utilities.RotatePointAt(leftTop,
                    centerPt, -RotationAngle);
                rightBottom = Reporting.Utilities.RotatePointAt(rightBottom,
                    centerPt, -RotationAngle);

                adjustedBounds = RectangleF.FromLTRB(leftTop.X, leftTop.Y,
                    rightBottom.X, rightBottom.Y);

            }

            // Without a transform service the local bounds cannot be placed in document space, so
            // nothing is drawn.
            ITransformService ts = TransformService;
            if (ts == null)
                return;

            RectangleF newBounds = ts.LocalToDocument(Component, adjustedBounds);
            
			// A rotate drag leaves adjusted false, so it is allowed through here explicitly; the
			// outline is then the current bounds at the candidate angle.
			if (adjusted || hitGlyph == HitRotate)
            {
                PointF rcCenter = new PointF(
                    newBounds.X + newBounds.Width / 2,
                    newBounds.Y + newBounds.Height / 2);

                PointF right = new PointF(newBounds.Left, newBounds.Top);

                PointF rightTop = new PointF(newBounds.Right, newBounds.Top);
                PointF rightBottom = new PointF(newBounds.Left, newBounds.Bottom);
                PointF left = new PointF(newBounds.Right, newBounds.Bottom);

                float angle = RotationAngle;

                // For a rotate preview the angle comes from the mouse position around the new
                // bounds' centre, using the same 90-minus conversion as Drag. It is not wrapped,
                // because it only feeds drawing.
                if (hitGlyph == HitRotate)
                {
                    float polarAngle = 0f;
                    float dist = 0f;
                    IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(new PointF(newBounds.X + newBounds.Width / 2, newBounds.Y + newBounds.Height / 2),
                        mouse, ref polarAngle, ref dist);
                    angle = 90 - polarAngle;
                }

                right = Reporting.Utilities.RotatePointAt(right, rcCenter, angle);
                rightTop = Reporting.Utilities.RotatePointAt(rightTop, rcCenter, angle);
                rightBottom = Reporting.Utilities.RotatePointAt(rightBottom, rcCenter, angle);
                left = Reporting.Utilities.RotatePointAt(left, rcCenter, angle);
               			
			    // The lines join the rotated corners in the order top-left, top-right,
			    // bottom-right, bottom-left and back, which closes the outline.
			    PointF from = right;
			    PointF to = rightTop;
			    graphics.DrawLine(DragPen, from, to);

			    from = to;
			    to = left;
			    graphics.DrawLine(DragPen, from, to);

			    from = to;
			    to = rightBottom;
			    graphics.DrawLine(DragPen, from, to);

			    from = to;
			    to = right;
			    graphics.DrawLine(DragPen, from, to);
            }
		}

		/// <summary>
		/// The caller owns the returned region. For a rotated item the rectangle is turned about
		/// its centre, and the matrix is disposed at once.
		/// </summary>
		public override Region CreateHitTestRegion()
		{
			RectangleF rc = this.BoundingBox;
			Region region = new Region(rc);

            float angle = RotationAngle;
            if (angle != 0)
            {
                PointF pt = new PointF(rc.X + rc.Width / 2, rc.Y + rc.Height / 2);
                using (Matrix xform = new Matrix())
                {
                    xform.RotateAt(angle, pt);
                    region.Transform(xform);
                }
            }

			return region;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[DesignOnly(true)]
		public override RectangleF BoundingBox
		{
			// X and Width stored as percentages are resolved against the parent's width; Y and
			// Height are returned unchanged. If there is no parent or no BoundingBox property on
			// it, the raw percentage value is used as is.
			get 
			{
				Reporting.Location xlocation = 
					(this.Component as Reporting.ReportItem).Location;

				// PercentRemainder on X is resolved exactly like Percent. Example: parent width
				// 200 with X at 25 gives X = 50.
				if (xlocation.XUnit == MeasureUnit.Percent ||
					xlocation.XUnit == MeasureUnit.PercentRemainder)
				{
					IComponent parentSection = this.Parent;
					if (parentSection != null)	
					{
						PropertyDescriptor boundsProperty = 
							this.GetProperty(parentSection, "BoundingBox");
						if (boundsProperty != null)
						{
							RectangleF bounds = (RectangleF)boundsProperty.GetValue(parentSection);
							xlocation.X = (bounds.Width * xlocation.X) / 100;
						}
					}
				}

				// An item with no Size of its own uses the report's default item size.
				Reporting.Dimension dim = 
					(this.Component as Reporting.ReportItem).Size ?? this.Report.DefaultItemSize;

				if (dim.WidthUnit == MeasureUnit.Percent)
				{
					IComponent parentSection = this.Parent;
					if (parentSection != null)	
					{
						PropertyDescriptor boundsProperty = 
							this.GetProperty(parentSection, "BoundingBox");
						if (boundsProperty != null)
						{
							RectangleF bounds = (RectangleF)boundsProperty.GetValue(parentSection);
							dim.Width = (bounds.Width * dim.Width) / 100;
						}
					}
				}
				else if (dim.WidthUnit == MeasureUnit.PercentRemainder)
				{
					IComponent parentSection = this.Parent;
					if (parentSection != null)	
					{
						PropertyDescriptor boundsProperty = 
							this.GetProperty(parentSection, "BoundingBox");
						if (boundsProperty != null)
						{
							RectangleF bounds = (RectangleF)boundsProperty.GetValue(parentSection);
							// A remainder width is a share of the space right of the resolved X.
							// Example: parent width 200, X = 50 and width 50 give (200 - 50) * 50
							// / 100 = 75.
							dim.Width = ((bounds.Width - xlocation.X) * dim.Width) / 100;
						}
					}
				}

				return new RectangleF(xlocation, dim);
			}
			// The inverse of the getter: absolute values are turned back into percentages when the
			// current unit is one. Each property is written only when it changes, to avoid
			// redundant change notifications.
			set 
			{
				PropertyDescriptor prp = this.GetProperty(this.Component, "Location");
				if (prp != null && prp.PropertyType == typeof(Reporting.Location))
				{
					Reporting.Location newlocation = new Reporting.Location(value.X, value.Y);

					Reporting.Location currentlocation = (Reporting.Location)prp.GetValue(this.Component);
					if (currentlocation.XUnit == MeasureUnit.Percent ||
						currentlocation.XUnit == MeasureUnit.PercentRemainder)
					{
						// ResizeParentRef, not Parent, supplies the reference width here, so
						// derived designers can choose it.
						IComponent parentSection = this.ResizeParentRef;
						if (parentSection != null)	
						{
							PropertyDescriptor boundsProperty = 
								this.GetProperty(parentSection, "BoundingBox");
							if (boundsProperty != null)
							{
								RectangleF bounds = (RectangleF)boundsProperty.GetValue(parentSection);
								// Example: X = 50 in a parent 200 wide is stored as 25. The unit
								// is copied only when the parent width was found; otherwise the
								// constructor's unit stays.
								newlocation.X = (newlocation.X * 100) / bounds.Width;
								newlocation.XUnit = currentlocation.XUnit;
							}
						}
					}

					// set the same unit as the currentlocation. the y currentlocation is not yet used
					newlocation.YUnit = currentlocation.YUnit;

					if (currentlocation != newlocation)
						prp.SetValue(this.Component, newlocation);
				}

				prp = this.GetProperty(this.Component, "Size");
				if (prp != null && prp.PropertyType == typeof(Reporting.Dimension?))
				{
					Reporting.Dimension newsize;
					newsize = new Reporting.Dimension(value.Width, value.Height);

					Reporting.Dimension? currentsize = (Reporting.Dimension?)prp.GetValue(this.Component);
                    // A null Size is handled like the default size when choosing units, so the new
                    // absolute size can still be expressed in the default's units.
                    if (!currentsize.HasValue)
                        currentsize = Report.DefaultItemSize;

					if (currentsize.Value.WidthUnit == MeasureUnit.Percent)
					{
						IComponent parentSection = this.ResizeParentRef;
						if (parentSection != null)	
						{
							PropertyDescriptor boundsProperty = 
								this.GetProperty(parentSection, "BoundingBox");
							if (boundsProperty != null)
							{
								RectangleF bounds = (RectangleF)boundsProperty.GetValue(parentSection);
								newsize.Width = (newsize.Width * 100) / bounds.Width;
								newsize.WidthUnit = currentsize.Value.WidthUnit;
							}
						}
					}
					else if (currentsize.Value.WidthUnit == MeasureUnit.PercentRemainder)
					{
						IComponent parentSection = this.ResizeParentRef;
						if (parentSection != null)	
						{
							PropertyDescriptor boundsProperty =
								this.GetProperty(parentSection, "BoundingBox");

							if (boundsProperty != null)
							{
								RectangleF bounds = (RectangleF)boundsProperty.GetValue(parentSection);
								
								// The remaining width is measured from the absolute value.X, the
								// new left edge. Example: parent width 200, X = 50 and width 75
								// store 75 * 100 / 150 = 50. A zero remainder stores 0.
								float actualwidth = (bounds.Width - value.X);
								newsize.Width = (actualwidth == 0) ? 0f : ((newsize.Width * 100) / actualwidth);
								newsize.WidthUnit = currentsize.Value.WidthUnit;
							}
						}
					}

					newsize.HeightUnit = currentsize.Value.HeightUnit;

					if (currentsize != newsize)
						prp.SetValue(this.Component, newsize);
				}
			}
		}

        /// <summary>
        /// The component whose BoundingBox width converts absolute values back into percentages in
        /// the BoundingBox setter; it is the parent here.
        /// </summary>
        protected virtual IComponent ResizeParentRef { get { return Parent; } }

		/// <summary>
		/// The handles a derived designer permits; this class allows every handle.
		/// </summary>
		protected virtual Handles EnabledHandles
		{
			get { return Handles.All; }
		}

		protected virtual bool ProportionalResize
		{
			get { return false; }
		}

        /// <summary>
        /// Rotation is offered only when the component exposes a RotationAngle property; this gates
        /// the rotate handle in HitTest and DrawAdornments.
        /// </summary>
        private bool CanRotate
        {
            get { return GetProperty("RotationAngle") != null; }
        }

		#endregion

	}
}
