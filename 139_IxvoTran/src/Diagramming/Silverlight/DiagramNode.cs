/*
 * Implements a diagram node: it keeps its bounding rectangle and rotation angle in dependency
 * properties, tracks the links that start and end at it, and turns pointer drags on its adjustment
 * handles into new bounds. A drag runs StartDrag, which captures the node-to-diagram transform,
 * then UpdateDrag on each move, which calls UpdateRect and then SetBounds. SetBounds calls
 * OnBoundsChanged, which refreshes the element, the anchor visuals, the attached link geometry and
 * the expand button, in that order. Anchor point visuals live in the Adorner panel and are kept
 * parallel, by index, to the anchor pattern's points. Expanding and collapsing walk the links to
 * show or hide reachable nodes, and node state is snapshotted for undo and written to and read
 * from XML.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// This class represents node items that may contain nested diagram items and control containers.
	/// </summary>
	public class DiagramNode : DiagramItem
	{
		#region Creation and destruction

		/// <summary>
		/// Creates a new instance of the DiagramNode class.
		/// </summary>
		public DiagramNode()
			: base()
		{
			// Both link collections must exist before SetBounds runs, because OnBoundsChanged
			// calls UpdatePosFromOrgAndDest, which enumerates them; a null collection there would
			// throw.
			outgoingLinks = new DiagramLinkCollection();
			incomingLinks = new DiagramLinkCollection();

			// SetBounds calls OnBoundsChanged directly, so visuals, anchors and links are
			// refreshed even though 0,0,50,50 equals the property's default value and setting it
			// raises no property-changed callback.
			SetBounds(new Rect(0, 0, 50, 50), true);
			expanded = true;
			// Every handle except Rotate is enabled. CanModify tests bit i of this mask for handle
			// index i, so the rotation handle at index 9 is refused, and AddHandlesToCanvas draws
			// no rotation ellipse for it.
			enabledHandles = AdjustmentHandles.ResizeTopLeft |
				AdjustmentHandles.ResizeTopRight |
				AdjustmentHandles.ResizeBottomRight |
				AdjustmentHandles.ResizeBottomLeft |
				AdjustmentHandles.ResizeTopCenter |
				AdjustmentHandles.ResizeMiddleRight |
				AdjustmentHandles.ResizeBottomCenter |
				AdjustmentHandles.ResizeMiddleLeft |
				AdjustmentHandles.Move;
			// The constructors set obstacle to true, which overrides the false field initializer.
			obstacle = true;
			allowOutgoingLinks = true;
			allowIncomingLinks = true;

			expandButtonBrush = Brushes.White;
		}

		/// <summary>
		/// Creates a new instance of the DiagramNode class.
		/// </summary>
		public DiagramNode(Diagram parent)
			: base(parent)
		{
			outgoingLinks = new DiagramLinkCollection();
			incomingLinks = new DiagramLinkCollection();

			SetBounds(new Rect(0, 0, 50, 50), true);
			expanded = true;
			enabledHandles = AdjustmentHandles.ResizeTopLeft |
				AdjustmentHandles.ResizeTopRight |
				AdjustmentHandles.ResizeBottomRight |
				AdjustmentHandles.ResizeBottomLeft |
				AdjustmentHandles.ResizeTopCenter |
				AdjustmentHandles.ResizeMiddleRight |
				AdjustmentHandles.ResizeBottomCenter |
				AdjustmentHandles.ResizeMiddleLeft |
				AdjustmentHandles.Move;
			obstacle = true;
			allowOutgoingLinks = true;
			allowIncomingLinks = true;

			// A node created without a diagram falls back to a white button brush. Otherwise it
			// inherits the diagram's button brush and NodesExpandable setting, and assigning
			// Expandable through the property creates the expand button when that setting is true.
			if (parent == null)
				expandButtonBrush = Brushes.White;
			else
			{
				expandButtonBrush = parent.ExpandButtonBrush;
				Expandable = parent.NodesExpandable;
			}
		}

		/// <summary>
		/// Creates a new instance of the DiagramNode class.
		/// </summary>
		/// <param name="prototype">An existing instance to have its properties copied.</param>
		public DiagramNode(DiagramNode prototype)
			: base(prototype)
		{
			outgoingLinks = new DiagramLinkCollection();
			incomingLinks = new DiagramLinkCollection();

			// Assigning through the property builds this node's own anchor visuals. The pattern
			// object itself is the same reference the prototype holds; it is not cloned.
			this.AnchorPattern = prototype.AnchorPattern;
			SetBounds(prototype.Bounds, true);
			expanded = prototype.Expanded;
			expandButtonBrush = prototype.expandButtonBrush;

			obstacle = prototype.obstacle;
			allowIncomingLinks = prototype.AllowIncomingLinks;
			allowOutgoingLinks = prototype.AllowOutgoingLinks;
			enabledHandles = prototype.enabledHandles;
			Expandable = prototype.expandable;
			// The constraints are cloned so that later edits to this node's constraints do not
			// change the prototype; Expandable is assigned through the property so that the button
			// is created here when needed.
			constraints = (NodeConstraints)prototype.constraints.Clone();
		}

		/// <summary>
		/// Creates an instance of the appropriate for the node type ConnectionPoint.
		/// </summary>
		/// <returns>A ConnectionPoint object.</returns>
		protected internal virtual ConnectionPoint CreateConnectionPoint(DiagramLink link, Point point, bool incoming)
		{
			// The connection point carries this node's anchor pattern, and the requested point is
			// stored as a diagram-space location relative to this node.
			ConnectionPoint result = new ConnectionPoint(this, link, incoming);
			result.AnchorPointDetails.AnchorPattern = anchorPattern;
			result.AnchorPointDetails.SetDiagramLocation(this, point);
			return result;
		}

		//flag to avoid redundant safety check 
		//when calling OnBoundsChanged from DependencyProperty callback
		private bool settingBoundsStorage;

		/// <summary>
		/// A link that is added twice is still stored once. The Remove methods remove without
		/// checking whether the link is present.
		/// </summary>
		internal void AddIncomingLink(DiagramLink link)
		{
			if (!incomingLinks.Contains(link))
				incomingLinks.Add(link);
		}

		internal void AddOutgoingLink(DiagramLink link)
		{
			if (!outgoingLinks.Contains(link))
				outgoingLinks.Add(link);
		}

		internal virtual void RemoveIncomingLink(DiagramLink link)
		{
			incomingLinks.Remove(link);
		}

		internal virtual void RemoveOutgoingLink(DiagramLink link)
		{
			outgoingLinks.Remove(link);
		}

		/// <summary>
		/// Nothing happens for a node that is not in a diagram.
		/// </summary>
		internal virtual void DeleteLinks()
		{
			if (this.Diagram == null)
				return;

			// Incoming and outgoing links are gathered into a separate collection, so the removal
			// loop does not iterate the node's own lists. GetAll* skip duplicates, so a reflexive
			// link, which sits in both lists, is removed once.
			DiagramLinkCollection links = new DiagramLinkCollection();
			GetAllIncomingLinks(links);
			GetAllOutgoingLinks(links);
			foreach (DiagramLink link in links)
				this.Diagram.RemoveItem(link);
		}

		#endregion
		#region Adjustment handles

		/// <summary>
		/// Computes the rectangle for a Move drag: the starting rectangle shifted by how far the
		/// pointer has travelled since the drag began, with its size unchanged.
		/// </summary>
		private Rect UpdateRectMove(
			Rect rc,
			Point point,
			InteractionState ist)
		{
			// Example: rc at (100,40), StartPoint (10,10) and pointer (25,18) give a top-left of
			// (115,48), which is then snapped to the grid.
			Point offset = this.Diagram.AlignPointToGrid(
				Utilities.Add(Utilities.TopLeft(rc),
				Utilities.Subtract(point, ist.StartPoint)));

			// delta is measured from the current Bounds, not from rc, because the corners tested
			// below are the node's present corners pushed forward by the step still to be applied.
			Vector delta = Utilities.Subtract(offset, Utilities.TopLeft(Bounds));

			// The corners are taken through the item-to-diagram transform, so a rotated node is
			// tested by its real corners rather than by its axis-aligned rectangle.
			var this2diag = ItemToDiagram();
			var itemRect = Utilities.ToRect(Utilities.Size(Bounds));
			Point p1 = this2diag.Transform(Utilities.TopLeft(itemRect)) + delta;
			Point p2 = this2diag.Transform(Utilities.TopRight(itemRect)) + delta;
			Point p3 = this2diag.Transform(Utilities.BottomRight(itemRect)) + delta;
			Point p4 = this2diag.Transform(Utilities.BottomLeft(itemRect)) + delta;

			// If any moved corner would leave the container, the current Bounds are returned and
			// the node stays where it is.
			if (!CheckKeepInsideParent(p1, p2, p3, p4))
				return Bounds;

			return new Rect(offset, Utilities.Size(rc));
		}

		/// <summary>
		/// Called by the system when the user drags the node's adjustment handle.
		/// </summary>
		/// <param name="original">Node location when the mouse drag started.</param>
		/// <param name="current">Current node location, according to the last mouse move.</param>
		/// <param name="point">New pointer position.</param>
		/// <param name="ist">Ineraction state object.</param>
		/// <remarks>
		/// The system sequently updates the node location by resizing, 
		/// rotating and moving it. Each time new location is computed
		/// UpdateRect is called with original and current locations 
		/// that are the result of the previous call to UpdateRect. Pointer 
		/// position is also passed in.
		/// </remarks>
		private Rect UpdateRect(
			Rect original,
			Rect current,
			Point point,
			InteractionState ist)
		{
			// Resizing is worked out in diagram space. The handle opposite the dragged one stays
			// fixed, and the pointer decides where the diagonally opposite corner of the new
			// rectangle lies.
			AdjustmentHandles h = AdjustmentHandleFromIndex(ist.AdjustmentHandle.Index);
			if (h == AdjustmentHandles.Move)
				return UpdateRectMove(original, point, ist);

			// compute rect sides directions
			Point p = oldToDiagram.Transform(new Point());
			// p, q, r and s are the top-left, top-right, bottom-left and bottom-right corners at
			// drag start, taken through oldToDiagram, which StartDrag captures. HandleCenter takes
			// them in the order p, q, s, r.
			Point q = oldToDiagram.Transform(new Point(original.Width, 0));
			Point r = oldToDiagram.Transform(new Point(0, original.Height));
			Point s = oldToDiagram.Transform(new Point(original.Width, original.Height));

			var to_diag = ItemToDiagram();
			Point p1 = to_diag.Transform(new Point());
			Point q1 = to_diag.Transform(new Point(original.Width, 0));
			Point r1 = to_diag.Transform(new Point(0, original.Height));
			Point s1 = to_diag.Transform(new Point(original.Width, original.Height));

			// toRight is the unit vector along the node's rotated x axis. toBottom is that vector
			// turned by Utilities.Right, and these two directions define every side line used
			// below.
			Vector toRight = Utilities.UnitVector(RotationAngle);
			Vector toBottom = Utilities.Right(toRight);
			// The pointer is snapped to the grid once here; later steps read the snapped point
			// mplPt, and only the flip tests above use the raw point.
			Point mplPt = this.Diagram.AlignPointToGrid(point);

			// The opposite handle is the anchor of the resize. For example, dragging
			// ResizeBottomRight keeps the top-left corner p in place as oppositePt.
			AdjustmentHandles oppositeHandle = OppositeHandle(h);
			Point oppositePt = HandleCenter(oppositeHandle, p, q, s, r);
			Point movedPt = HandleCenter(h, p, q, s, r);
			bool widthResize = !((h & AdjustmentHandles.WidthHandles) == 0);
			bool heightResize = !((h & AdjustmentHandles.HeightHandles) == 0);

			// The width is flipped when the pointer has crossed the line through the fixed handle
			// along toBottom, so that it lies on the other side from where the dragged handle
			// started.
			bool negativeWidth = widthResize && !Utilities.SameSide(oppositePt, oppositePt + toBottom, movedPt, point);
			// The height flip test uses the line through the fixed handle along toRight. A
			// reference point one unit toward the dragged side is picked from whether the fixed
			// handle is a top handle.
			bool negativeHeight = heightResize && !Utilities.SameSide(oppositePt, oppositePt + toRight, oppositePt + ((oppositeHandle & AdjustmentHandles.TopHandles) != 0 ? toBottom : -toBottom), point);

			// find the handle which is not related to the moved handle
			// and transform all handles to match the constraints 
			AdjustmentHandles unrelatedPt;
			AdjustmentHandles widthPt;
			AdjustmentHandles heightPt, heightPt1;

			bool keepRatio = constraints.KeepRatio;
			Point fixedPos, Mid2Pos;
			Point Mid2Fixed, Mid2Mplp, MplpE;
			bool InMiddleHandles = !((h & AdjustmentHandles.MiddleHandles) == 0);
			Vector widthDir, heightDir;
			Point mplpPoint, fixedPoint;

			// A middle handle changes one dimension. widthDir is the axis being resized and
			// heightDir is the axis perpendicular to it.
			if (InMiddleHandles)
			{
				widthDir = widthResize ? toRight : toBottom;
				heightDir = Utilities.Perpendicular(widthDir);
				mplpPoint = HandleCenter(h, p1, q1, s1, r1);
				// For a middle handle, fixedPos is a corner chosen by GetUnrelatedCornerHandle
				// from the fixed middle handle, and Mid2Pos is the corner opposite it.
				unrelatedPt = GetUnrelatedCornerHandle(oppositeHandle);
				widthPt = OppositeHandle(unrelatedPt);
				heightPt = OppositeHandle(widthPt, !widthResize, widthResize);
				heightPt1 = OppositeHandle(heightPt);
				fixedPos = HandleCenter(unrelatedPt, p, q, s, r);
				Mid2Pos = HandleCenter(widthPt, p, q, s, r);
				if (keepRatio)
				{
					// With the ratio kept, a line through the pointer along heightDir cuts the
					// lines from the fixed middle handle toward two corners. This gives new corner
					// positions whose width and height scale together.
					Mid2Fixed = Utilities.LineIntersect(oppositePt, fixedPos, mplPt, mplPt + heightDir);
					Mid2Fixed = ApplyConstraints(oppositePt, toRight, Mid2Fixed, fixedPos, point, h, negativeWidth, negativeHeight);
					MplpE = HandleCenter(heightPt1, p, q, s, r);
					Mid2Mplp = Utilities.LineIntersect(oppositePt, MplpE, mplPt, mplPt + heightDir);
					Mid2Mplp = ApplyConstraints(oppositePt, toRight, Mid2Mplp, MplpE, point, h, negativeWidth, negativeHeight);
					mplpPoint = Utilities.LineIntersect(Mid2Pos, Mid2Pos + heightDir, Mid2Mplp, Mid2Mplp + widthDir);
				}
				else
				{
					// Without the ratio, Mid2Fixed is the pointer projected onto the side line
					// through fixedPos along widthDir, so only the dragged dimension changes.
					Mid2Fixed = Utilities.LineIntersect(fixedPos, fixedPos + widthDir, mplPt, mplPt + heightDir);
					Mid2Fixed = ApplyConstraints(oppositePt, toRight, Mid2Fixed, fixedPos, point, h, negativeWidth, negativeHeight);
					// The corner at Mid2Pos stays put, and Mid2Fixed becomes its diagonal partner
					// in the new rectangle.
					mplpPoint = Mid2Pos;
				}
			}
			else
			{

				// For a corner handle, fixedPos is the dragged corner's starting position, and
				// mplpPoint is the fixed opposite corner that the new rectangle grows from.
				unrelatedPt = h;
				fixedPos = HandleCenter(unrelatedPt, p, q, s, r);
				widthPt = OppositeHandle(unrelatedPt);
				mplpPoint = oppositePt;
				Mid2Pos = HandleCenter(widthPt, p, q, s, r);
				// Keeping the ratio projects the pointer onto the diagonal from Mid2Pos through
				// the dragged corner. Example: with the fixed corner at (0,0), the corner at
				// (100,50) and the pointer at (120,40), t is (12000+2000)/12500 = 1.12, which
				// gives (112,56), still 2:1.
				if (keepRatio)
				{
					fixedPoint = fixedPos;
					if (negativeHeight)
						fixedPoint = Utilities.GetSymmetricPoint(Mid2Pos, Mid2Pos + toRight, fixedPoint);
					if (negativeWidth)
						fixedPoint = Utilities.GetSymmetricPoint(Mid2Pos, Mid2Pos + toBottom, fixedPoint);
					// The second line goes through the pointer, perpendicular to the diagonal, so
					// the intersection is the foot of the perpendicular. The corner is first
					// mirrored across the node's axes when a flip was detected, so the diagonal
					// points toward the pointer's side.
					Mid2Fixed = Utilities.LineIntersect(Mid2Pos, fixedPoint, mplPt,
						mplPt + Utilities.Perpendicular(Utilities.Subtract(Mid2Pos, fixedPoint)));
					Mid2Fixed = ApplyConstraints(oppositePt, toRight, Mid2Fixed, fixedPos, point, h, negativeWidth, negativeHeight);
				}
				else
				{
					// Without the ratio, the snapped pointer itself becomes the corner diagonally
					// opposite mplpPoint.
					Mid2Fixed = ApplyConstraints(oppositePt, toRight, mplPt, fixedPos, point, h, negativeWidth, negativeHeight);
				}
			}


			// p2 and p3 complete the rectangle from the diagonal mplpPoint to Mid2Fixed. Example:
			// unrotated, with mplpPoint (0,0) and Mid2Fixed (80,30), p2 is (0,30), so the width is
			// 80 and the height is 30.
			Point p2 = Utilities.LineIntersect(mplpPoint, mplpPoint + toBottom, Mid2Fixed, Mid2Fixed + toRight);
			Point p3 = Utilities.LineIntersect(mplpPoint, mplpPoint + toRight, Mid2Fixed, Mid2Fixed + toBottom);

			// Any new corner outside the container cancels this step, and the current Bounds are
			// kept.
			if (!CheckKeepInsideParent(mplpPoint, Mid2Fixed, p2, p3))
				return Bounds;

			// The width and height come from distances between rotated corners, so they are the
			// node's unrotated size whatever RotationAngle is.
			original.Width = Utilities.Distance(Mid2Fixed, p2);
			original.Height = Utilities.Distance(mplpPoint, p2);

			Point topLeft, bottomRight;
			GetTopLeft(widthPt, mplpPoint, Mid2Fixed, toRight, out topLeft, out bottomRight);

			// The corner that must stay on oppositePt is the opposite handle itself, mirrored on
			// each axis that has flipped.
			var unrelatedCorner = OppositeHandle(oppositeHandle, negativeWidth, negativeHeight);
			// The pivot is the center of the new size, the same center that UpdateRotateTransform
			// rotates the element around.
			Point pivot = GetPivot(Utilities.Size(original));
			Point unrelatedPos = HandleCenter(unrelatedCorner,
				Utilities.ToRect(Utilities.Size(original)));
			Point rotatedCornerPos = Utilities.RotatePoint(unrelatedPos, pivot, RotationAngle);
			// The rectangle's X and Y are chosen so that, after rotation about its center, the
			// pinned corner lands exactly on oppositePt. Example: unrotated, with a size of 80 by
			// 30 and a pinned top-left at (200,100), the offset is (200,100).
			var offset = Utilities.Subtract(oppositePt, rotatedCornerPos);

			original.X = offset.X;
			original.Y = offset.Y;

			return original;
		}

		/// <summary>
		/// Returns true when KeepInsideParent is off or the node has no container. Otherwise each
		/// diagram-space corner is mapped into the container's item space and must lie within (0,0)
		/// to the container's size.
		/// </summary>
		private bool CheckKeepInsideParent(Point corner1, Point corner2, Point corner3, Point corner4)
		{
			if (!constraints.KeepInsideParent || container == null)
				return true;

			Rect parentRect = new Rect(new Point(0, 0), Utilities.Size(container.Bounds));
			bool outside = !parentRect.Contains(container.TransformDiagramToItem(corner1)) ||
				!parentRect.Contains(container.TransformDiagramToItem(corner2)) ||
				!parentRect.Contains(container.TransformDiagramToItem(corner3)) ||
				!parentRect.Contains(container.TransformDiagramToItem(corner4));
			return !outside;
		}

		/// <summary>
		/// Each axis picks the left, right, top or bottom edge from the handle's side groups, or
		/// the center when the handle is in neither group. Example: on (10,20,100,40), a handle in
		/// RightHandles but in neither TopHandles nor BottomHandles gives (110,40).
		/// </summary>
		internal Point HandleCenter(AdjustmentHandles h, Rect r)
		{
			Point topLeft = new Point();
			if ((h & AdjustmentHandles.LeftHandles) != 0)
				topLeft.X = r.X;
			else
				if ((h & AdjustmentHandles.RightHandles) != 0)
					topLeft.X = r.Right;
				else
					topLeft.X = r.X + r.Width / 2.0;
			if ((h & AdjustmentHandles.TopHandles) != 0)
				topLeft.Y = r.Y;
			else
				if ((h & AdjustmentHandles.BottomHandles) != 0)
					topLeft.Y = r.Bottom;
				else
					topLeft.Y = r.Y + r.Height / 2.0;
			return topLeft;
		}

		private static void GetTopLeft(AdjustmentHandles handle, Point handlePos, Point oppositeHandlePos, Vector dir, out Point topLeft, out Point bottomRight)
		{
			if (handle == AdjustmentHandles.ResizeTopLeft)
			{
				topLeft = handlePos;
				bottomRight = oppositeHandlePos;
			}
			else
				if (handle == AdjustmentHandles.ResizeBottomRight)
				{
					topLeft = oppositeHandlePos;
					bottomRight = handlePos;
				}
				else
				{
					Vector leftDir = Utilities.Left(dir);
					Vector handleDir;
					if ((handle & AdjustmentHandles.TopHandles) != 0)
						handleDir = dir;
					else
						handleDir = leftDir;
					Vector oppHandleDir = Utilities.Left(handleDir);
					topLeft = Utilities.LineIntersect(handlePos, handlePos + handleDir, oppositeHandlePos, oppositeHandlePos + oppHandleDir);
					bottomRight = Utilities.LineIntersect(handlePos, handlePos + oppHandleDir, oppositeHandlePos, oppositeHandlePos + handleDir);
				}
		}

		/// <summary>
		/// The pivot is the center of a rectangle placed at the origin, which matches the
		/// item-space center that RotateRect gets from Utilities.ToRect(Size).
		/// </summary>
		internal static Point GetPivot(Size s)
		{
			return new Point(s.Width / 2, s.Height / 2);
		}

		private Point ApplyConstraint(Point staticPoint,
				Vector constraintDir,
				Point point,
				Point unalingedPoint,
				AdjustmentHandles movedHandle,
				double constraintValue,
				bool isWidthConstraint,
				bool isMin, bool negativeWidth, bool negativeHeight)
		{
			if (constraintValue <= 0)
				return point;

			Point newPoint = point;
			Vector toBottom = Utilities.Perpendicular(constraintDir);

			bool middleResize = (movedHandle &
				AdjustmentHandles.MiddleHandles) != AdjustmentHandles.None;
			bool widthResize = !((movedHandle & AdjustmentHandles.WidthHandles) == 0);

			double factor =
				middleResize &&
				isWidthConstraint != widthResize ? 0.5 : 1.0;
			Vector dir = Utilities.SameSide(staticPoint, staticPoint + toBottom, staticPoint + constraintDir, unalingedPoint) ?
				constraintDir : -constraintDir;
			Point p1 = Utilities.Add(staticPoint, dir * factor * constraintValue),
				p2 = p1 + toBottom;
			if (isMin == Utilities.SameSide(p1, p2, staticPoint, point))
			{
				if (constraints.KeepRatio)
					newPoint = Utilities.LineIntersect(p1, p2, point, staticPoint);
				else
					newPoint = Utilities.LineIntersect(p1, p2, point, point + constraintDir);
			}
			return newPoint;
		}

		private Point ApplyConstraints(Point staticPoint,
				Vector toRight,
				Point point,
				Point oldPoint,
				Point unalingedPoint,
				AdjustmentHandles movedHandle, bool negativeWidth, bool negativeHeight)
		{
			Point newPoint;
			Vector toBottom = Utilities.Perpendicular(toRight);
			newPoint = point;
			return newPoint;
		}

		/// <summary>
		/// With both flags false the handle keeps its own sides, and each true flag mirrors one
		/// axis. The result is the intersection of the chosen horizontal and vertical side groups,
		/// restricted to corner or middle handles to match the kind of the input.
		/// </summary>
		internal static AdjustmentHandles OppositeHandle(AdjustmentHandles handle, bool swapX, bool swapY)
		{
			AdjustmentHandles oppXHandle;
			if ((handle & AdjustmentHandles.LeftHandles) != 0)
				oppXHandle = swapX ?
					AdjustmentHandles.RightHandles : AdjustmentHandles.LeftHandles;
			else
				if ((handle & AdjustmentHandles.RightHandles) != 0)
					oppXHandle = swapX ?
						AdjustmentHandles.LeftHandles : AdjustmentHandles.RightHandles;
				else
					oppXHandle = AdjustmentHandles.MiddleHandles;

			// A handle on neither the top nor the bottom keeps the middle group on the vertical
			// axis.
			AdjustmentHandles oppYHandle;
			if ((handle & AdjustmentHandles.TopHandles) != 0)
				oppYHandle = oppXHandle &
					(swapY ? AdjustmentHandles.BottomHandles : AdjustmentHandles.TopHandles);
			else
				if ((handle & AdjustmentHandles.BottomHandles) != 0)
					oppYHandle = oppXHandle &
						(swapY ? AdjustmentHandles.TopHandles : AdjustmentHandles.BottomHandles);
				else
					oppYHandle = oppXHandle & AdjustmentHandles.MiddleHandles;

			if ((handle & AdjustmentHandles.CornerHandles) != 0)
				return oppYHandle & AdjustmentHandles.CornerHandles;
			else return oppYHandle & AdjustmentHandles.MiddleHandles;
		}

		/// <summary>
		/// A left width handle yields ResizeTopRight and any other width handle ResizeTopLeft. A
		/// top height handle yields ResizeBottomLeft and any other height handle ResizeTopLeft.
		/// </summary>
		internal static AdjustmentHandles GetUnrelatedCornerHandle(AdjustmentHandles middleHandle)
		{
			if ((middleHandle & AdjustmentHandles.WidthHandles) != 0)
				return (middleHandle & AdjustmentHandles.LeftHandles) != 0 ?
					AdjustmentHandles.ResizeTopRight : AdjustmentHandles.ResizeTopLeft;
			else
				return (middleHandle & AdjustmentHandles.TopHandles) != 0 ?
					AdjustmentHandles.ResizeBottomLeft : AdjustmentHandles.ResizeTopLeft;
		}

		/// <summary>
		/// Corner handles return the matching point and middle handles the midpoint of their side,
		/// so this works on rotated corners taken from a transform.
		/// </summary>
		internal Point HandleCenter(AdjustmentHandles h, Point topLeft, Point topRight, Point bottomRight, Point bottomLeft)
		{
			Point result = new Point();
			switch (h)
			{
				case AdjustmentHandles.ResizeTopLeft:
					result = topLeft;
					break;
				case AdjustmentHandles.ResizeTopRight:
					result = topRight;
					break;
				case AdjustmentHandles.ResizeBottomRight:
					result = bottomRight;
					break;
				case AdjustmentHandles.ResizeBottomLeft:
					result = bottomLeft;
					break;
				case AdjustmentHandles.ResizeTopCenter:
					result = Utilities.Mid(topLeft, topRight);
					break;
				case AdjustmentHandles.ResizeMiddleRight:
					result = Utilities.Mid(topRight, bottomRight);
					break;
				case AdjustmentHandles.ResizeBottomCenter:
					result = Utilities.Mid(bottomLeft, bottomRight);
					break;
				case AdjustmentHandles.ResizeMiddleLeft:
					result = Utilities.Mid(topLeft, bottomLeft);
					break;
				// Move, Rotate and any other value fall through and return (0,0).
				default:
					break;
			}
			return result;
		}

		/// <summary>
		/// Both axes are mirrored, and a middle axis stays middle, so a corner maps to the diagonal
		/// corner and a middle handle to the middle of the far side.
		/// </summary>
		internal static AdjustmentHandles OppositeHandle(AdjustmentHandles handle)
		{
			AdjustmentHandles oppXHandle;
			if ((handle & AdjustmentHandles.LeftHandles) != 0)
				oppXHandle = AdjustmentHandles.RightHandles;
			else
				if ((handle & AdjustmentHandles.RightHandles) != 0)
					oppXHandle = AdjustmentHandles.LeftHandles;
				else
					oppXHandle = AdjustmentHandles.MiddleHandles;

			AdjustmentHandles oppYHandle;
			if ((handle & AdjustmentHandles.TopHandles) != 0)
				oppYHandle = oppXHandle & AdjustmentHandles.BottomHandles;
			else
				if ((handle & AdjustmentHandles.BottomHandles) != 0)
					oppYHandle = oppXHandle & AdjustmentHandles.TopHandles;
				else
					oppYHandle = oppXHandle & AdjustmentHandles.MiddleHandles;

			return oppYHandle;
		}

		#endregion
		#region Internal positioning utils

		/// <summary>
		/// percentPoint is a position given as percent of the node's size, so the result is in item
		/// space with its origin at the node's top-left.
		/// </summary>
		internal Point TransformPercentToItem(Point percentPoint)
		{
			return Utilities.RectPtFromPercent(percentPoint, Utilities.ToRect(Utilities.Size(Bounds)));
		}

		internal Point TransformPercentToDiagram(Point percentPoint)
		{
			return TransformItemToDiagram(TransformPercentToItem(percentPoint));
		}

		/// <summary>
		/// This is the inverse of TransformPercentToDiagram: the point is mapped into item space,
		/// then expressed as percent of the node's size.
		/// </summary>
		internal Point TransformDiagramToPercent(Point diagramPoint)
		{
			return Utilities.GetRectPtPercent(TransformDiagramToItem(diagramPoint), Utilities.ToRect(Utilities.Size(Bounds)));
		}
		#endregion
		#region Drawing

		/// <summary>
		/// Handle shapes are added to the diagram's DocumentPlane, not to the node, and are tracked
		/// in handles so that UpdateHandlePositions and ResetHandles can reach them.
		/// </summary>
		protected internal override void AddHandlesToCanvas()
		{
			AddHandlesToCanvas(GetHandlePositions());
		}

		protected override void AddHandlesToCanvas(IList<Point> positions)
		{
			// Add handles to document canvas.
			handles = new List<Shape>();

			// Create dash frame where user can move and drag node
			if (handlesStyle == HandlesStyle.DashFrame || handlesStyle == HandlesStyle.HatchFrame ||
				handlesStyle == HandlesStyle.HatchHandles ||
				handlesStyle == HandlesStyle.HatchHandles2 ||
				handlesStyle == HandlesStyle.HatchHandles3 || handlesStyle == HandlesStyle.MoveOnly)
			{
				// The frame rectangle covers Bounds in document coordinates. It takes the node's
				// RenderTransform when rotated, which rotates about the center of the size, so the
				// frame turns about the same point as the node.
				Rectangle rect = new Rectangle();
				Utilities.SetRect(rect, Bounds);
				Canvas.SetZIndex(rect, 32766);
				this.Diagram.DocumentPlane.Children.Add(rect);
				handles.Add(rect);

				if (RotationAngle != 0)
					rect.RenderTransform = RenderTransform;
				else
					rect.ClearValue(UIElement.RenderTransformProperty);
			}

			// Create handles
			// Creates the corner and middle handles
			if (handlesStyle == HandlesStyle.SquareHandles ||
				handlesStyle == HandlesStyle.SquareHandles2 ||
				handlesStyle == HandlesStyle.HatchHandles ||
				handlesStyle == HandlesStyle.HatchHandles2 ||
				handlesStyle == HandlesStyle.HatchHandles3 || handlesStyle == HandlesStyle.EasyMove)
			{
				// Indexes 0 to 7 are the resize handles and index 8 is the move handle. Each Tag
				// records the index, which matches the order in positions and
				// allAdjustmentHandles.
				for (int i = 0; i < 9; i++)
				{
					Rect rc;
					Shape handle;
					// In EasyMove style the center handle is an ellipse 1.5 times the usual size.
					// Its index is -1, which AdjustmentHandleFromIndex maps to None.
					if (handlesStyle == HandlesStyle.EasyMove && i == 8)
					{
						rc = Utilities.NewRect(positions[i], 1.5 * this.Diagram.AdjustmentHandlesSize);
						handle = new Ellipse() { Tag = new AdjustmentHandle(this, -1) };
					}
					else
					{
						rc = Utilities.NewRect(positions[i], (double)this.Diagram.AdjustmentHandlesSize);
						handle = new Rectangle() { Tag = new AdjustmentHandle(this, i) };
					}

					Utilities.SetRect(handle, rc);
					Canvas.SetZIndex(handle, 32766);

					this.Diagram.DocumentPlane.Children.Add(handle);
					handles.Add(handle);
				}
			}

			// Creates the rotation handle
			if ((handlesStyle != HandlesStyle.InvisibleMove &&
				handlesStyle != HandlesStyle.None) &&
				(enabledHandles & AdjustmentHandles.Rotate) != 0)
			{
				Rect rc = Utilities.NewRect(positions[9], (double)this.Diagram.AdjustmentHandlesSize);
				Shape handle = new Ellipse() { Tag = new AdjustmentHandle(this, 9) };
				Utilities.SetRect(handle, rc);
				Canvas.SetZIndex(handle, 32766);
				this.Diagram.DocumentPlane.Children.Add(handle);
				handles.Add(handle);
			}

			UpdateHandleColors();
		}

		/// <summary>
		/// Returns the ten handle points in document coordinates, in the order of
		/// allAdjustmentHandles. The points are already rotated, so the handle shapes need no
		/// transform of their own.
		/// </summary>
		private Point[] GetHandlePositions()
		{
			Rect rect = Bounds;
			Point topLeft = Utilities.TopLeft(rect);
			Point bottomRight = Utilities.BottomRight(rect);
			Point center = Utilities.Center(rect);

			// The positions of the 10 handles
			Point[] result = new Point[]{
				/* ResizeTopLeft     */ topLeft,
				/* ResizeTopRight    */ Utilities.TopRight(rect),
				/* ResizeBottomRight */ bottomRight,
				/* ResizeBottomLeft  */ Utilities.BottomLeft(rect),
				/* ResizeTopCenter   */ new Point(center.X, topLeft.Y),
				/* ResizeMiddleRight */ new Point(bottomRight.X, center.Y),
				/* ResizeBottomCenter*/ new Point(center.X, bottomRight.Y),
				/* ResizeMiddleLeft  */ new Point(topLeft.X, center.Y),
				/* Move              */ center,
				/* Rotate            */ new Point(center.X, topLeft.Y - Constants.GetMillimeter(MeasureUnit) * 6)
			};

			// If node has rotation angle the handles should be rotated around the center of the node
			if (RotationAngle != 0)
			{
				// The rotation is about the center of Bounds, the same document-space point the
				// node appears to turn around.
				RotateTransform rotate = RotateRect(rect);
				for (int i = 0; i < result.Length; i++)
					result[i] = rotate.Transform(result[i]);
			}

			return result;
		}

		private RotateTransform RotateRect(Rect rect)
		{
			Point center = Utilities.Center(rect);
			return new RotateTransform()
			{
				CenterX = center.X,
				CenterY = center.Y,
				Angle = RotationAngle
			};
		}

		/// <summary>
		/// Uses the same index layout as GetHandlePositions for a single handle, and an index
		/// outside 0 to 9 gives the center. UpdateDrag passes the drag-start bounds here rather
		/// than the current ones.
		/// </summary>
		private Point GetHandlePosition(int i, Rect rect)
		{
			Point result = NonRotatedHandlePosition(i, rect);
			if (RotationAngle != 0)
				result = RotateRect(rect).Transform(result);
			return result;
		}

		/// <summary>
		/// The rotation handle sits six millimeters, in the node's measure unit, above the middle
		/// of the top edge.
		/// </summary>
		private Point NonRotatedHandlePosition(int i, Rect rect)
		{
			Point topLeft = Utilities.TopLeft(rect);
			Point bottomRight = Utilities.BottomRight(rect);
			Point center = Utilities.Center(rect);

			switch (i)
			{
				case 0:	//  ResizeTopLeft
					return topLeft;
				case 1:	//  ResizeTopRight
					return new Point(bottomRight.X, topLeft.Y);
				case 2:	//  ResizeBottomRight
					return bottomRight;
				case 3:	//  ResizeBottomLeft
					return new Point(topLeft.X, bottomRight.Y);
				case 4:	//  ResizeTopCenter
					return new Point(center.X, topLeft.Y);
				case 5:	//  ResizeMiddleRight
					return new Point(bottomRight.X, center.Y);
				case 6:	//  ResizeBottomCenter
					return new Point(center.X, bottomRight.Y);
				case 7:	//  ResizeMiddleLeft
					return new Point(topLeft.X, center.Y);
				case 8:	//  Move
					return center;
				case 9:	//  Rotate 
					return new Point(center.X, topLeft.Y - Constants.GetMillimeter(MeasureUnit) * 6);
				default:
					return center;
			}
		}

		/// <summary>
		/// Reports a handle position on the node's current Bounds.
		/// </summary>
		internal override Point GetHandlePosition(int handle)
		{
			return GetHandlePosition(handle, Bounds);
		}

		/// <summary>
		/// The element's rectangle is updated before the handles are moved and the base refresh
		/// runs.
		/// </summary>
		protected internal override void UpdateVisuals()
		{
			Utilities.SetRect(this, Bounds);
			UpdateHandlePositions();
			base.UpdateVisuals();
		}

		/// <summary>
		/// Refreshes after a pure move. The element is repositioned on the canvas, attached links
		/// are updated and handles are moved only if they are shown. Anchor visuals are not touched
		/// because they are laid out from the size alone.
		/// </summary>
		private void UpdateLocation()
		{
			Rect rect = Bounds;
			Canvas.SetLeft(this, rect.Left);
			Canvas.SetTop(this, rect.Top);

			UpdatePosFromOrgAndDest();

			if (handles != null)
				UpdateHandlePositions();

			base.UpdateVisuals();
		}

		internal override void UpdateHandlePositions()
		{
			UpdateHandlePositions(GetHandlePositions());
		}

		#endregion
		#region Interaction

		/// <summary>
		/// Links attached to the node join the interaction, and the container is registered as an
		/// affected item because its child changes.
		/// </summary>
		internal override void OnStartInteraction(InteractionState ist)
		{
			base.OnStartInteraction(ist);

			foreach (DiagramLink link in GetAllLinks())
				link.OnStartInteraction(ist);

			if (container != null)
				ist.RegisterAffectedItem(container);
		}

		/// <summary>
		/// oldToDiagram must be captured here, because UpdateRect reads it on every pointer move to
		/// find the drag-start corners.
		/// </summary>
		protected internal override void StartDrag(InteractionState ist)
		{
			base.StartDrag(ist);

			oldToDiagram = ItemToDiagram();

			// Only a Modify action on handle 8, the move handle, registers the node as moved.
			if (ist.Action == Action.Modify && ist.AdjustmentHandle.Index == 8)
				ist.RegisterMovedNode(this);

			// Each link's location is saved under the link's key so that CancelDrag can put it
			// back.
			foreach (DiagramLink link in GetAllLinks())
				ist.OriginalStates[link] = link.SaveLocationState();
		}

		protected internal override void UpdateDrag(InteractionState ist)
		{
			int handleIdx = ist.AdjustmentHandle.Index;

			// For the rotation handle, the pointer's polar angle around the bounds center becomes
			// RotationAngle = 90 - angle, and no bounds change.
			if (handleIdx == 9)
			{
				double angle = 0;
				double distance = 0;
				IxvoTran.Geometry2D.Convert.DekartToPolar(Utilities.GetCenter(GetBounds()), ist.CurrentPoint, ref angle, ref distance);
				RotationAngle = 90 - angle;
				return;
			}

			// Without a saved DiagramNodeState for this node the drag has nothing to start from,
			// and the move is ignored.
			DiagramNodeState state = ist.OriginalStates[this] as DiagramNodeState;
			if (state == null)
				return;

			// compute a local location/size state for the node
			// by modifying the original state by delta
			Rect original = state.bounds;
			Point currentPos = ist.CurrentPoint;

			// Skip the point transformation if user is moving a node
			if (handleIdx != 8)
			{
				// transform dragged point to parent space
				currentPos = GetHandlePosition(handleIdx, original);
				currentPos = Utilities.Add(currentPos, ist.Delta);
				// Grid snapping here happens only for rotated nodes; UpdateRect snaps the point
				// again in every case.
				if (RotationAngle != 0)
					currentPos = this.Diagram.AlignPointToGrid(currentPos);
			}

			// update bounds, based on pointer position
			Rect bounds = UpdateRect(original, Bounds, currentPos, ist);
			// Links are not rerouted while dragging (SetBounds passes updateChildren false). The
			// rotate transform is rebuilt because its center depends on the new size.
			SetBounds(bounds, false);
			UpdateRotateTransform();
		}

		protected internal override void EndDrag(InteractionState ist)
		{
			// Rerouting all of the node's links happens once, when the drag ends.
			this.Diagram.RouteAllLinks(this);
			if (Container != null)
			{
				// The container learns which kind of handle changed its child; the index is mapped
				// to a handle kind, so the EasyMove handle's -1 arrives as None.
				Container.OnChildModified(this,
					AdjustmentHandleFromIndex(ist.AdjustmentHandle.Index));
			}
		}

		/// <summary>
		/// The base restores the node, and then every link is restored from the state StartDrag
		/// saved for it.
		/// </summary>
		protected internal override void CancelDrag(InteractionState ist)
		{
			base.CancelDrag(ist);

			foreach (DiagramLink link in GetAllLinks())
			{
				// Each link must have an entry in OriginalStates, which StartDrag created for
				// every link the node had when the drag began.
				link.RestoreLocationState(ist.OriginalStates[link]);
			}
		}

		/// <summary>
		/// Maps a handle index to its kind; a negative or out-of-range index yields None.
		/// </summary>
		internal static AdjustmentHandles AdjustmentHandleFromIndex(int index)
		{
			if (0 <= index && index < allAdjustmentHandles.Length)
				return allAdjustmentHandles[index];
			return AdjustmentHandles.None;
		}

		/// <summary>
		/// Bit i of the enabled mask gates handle i. For example, handle 9 tests 1 &lt;&lt; 9,
		/// which is 512.
		/// </summary>
		internal override bool CanModify(int handle)
		{
			return ((int)enabledHandles & (1 << handle)) != 0;
		}

		#endregion
		#region Links

		/// <summary>
		/// Retrieves all the links which start at this node.
		/// </summary>
		/// <param name="links">A reference to an existing link collection where the 
		/// retrieved links should be appended to.</param>
		/// <remarks>
		/// The routine skips links that are already present in the collection.
		/// </remarks>
		internal virtual void GetAllOutgoingLinks(DiagramLinkCollection links)
		{
			// Links already in the target collection are skipped, so one collection can gather
			// links from several calls or nodes without duplicates.
			foreach (DiagramLink link in outgoingLinks)
			{
				if (!links.Contains(link))
					links.Add(link);
			}
		}

		/// <summary>
		/// Retrieves all the links which end at this node.
		/// </summary>
		/// <param name="links">A reference to an existing link collection where the 
		/// retrieved links should be appended to.</param>
		/// <remarks>
		/// The routine skips links that are already present in the collection.
		/// </remarks>
		internal virtual void GetAllIncomingLinks(DiagramLinkCollection links)
		{
			foreach (DiagramLink link in incomingLinks)
			{
				if (!links.Contains(link))
					links.Add(link);
			}
		}

		/// <summary>
		/// Retrieves all the links which is either starting or ending at this node.
		/// </summary>
		/// <remarks>
		/// The routine skips links that are already present in the collection.
		/// </remarks>
		public DiagramLinkCollection GetAllLinks()
		{
			// Incoming links are added first, then outgoing; a reflexive link therefore appears
			// once, at its incoming position.
			DiagramLinkCollection links = new DiagramLinkCollection();
			GetAllIncomingLinks(links);
			GetAllOutgoingLinks(links);
			return links;
		}

		internal virtual void VisitLinks(ItemVisitor visitor)
		{
			VisitLinks(visitor, visitor);
		}

		/// <summary>
		/// Outgoing links are visited before incoming ones. A reflexive link is visited by both
		/// visitors, since it is in both collections.
		/// </summary>
		internal virtual void VisitLinks(ItemVisitor outgVstr, ItemVisitor incmVstr)
		{
			foreach (DiagramLink link in outgoingLinks)
				outgVstr.Accept(link);

			foreach (DiagramLink link in incomingLinks)
				incmVstr.Accept(link);
		}

		/// <summary>
		/// The item is cast without a check, so only links may be passed in; VisitLinks supplies
		/// only links.
		/// </summary>
		internal static void AV_UpdateOutgoing(DiagramItem item)
		{
			DiagramLink link = item as DiagramLink;
			link.UpdatePosFromOrgAndDest();
		}

		internal static void AV_UpdateIncoming(DiagramItem item)
		{
			DiagramLink link = item as DiagramLink;
			// Reflexive links are skipped here because AV_UpdateOutgoing has already updated them
			// through the outgoing collection.
			if (!link.IsReflexive())
				link.UpdatePosFromOrgAndDest();
		}

		/// <summary>
		/// Updates the position of all links dependent on this node.
		/// </summary>
		/// <remarks>
		/// If a node is moved, we need to update the position of all its 
		/// emanant and incoming links. UpdatePosFromOrgAndDest calculates
		/// links' position based on the end points of the link.
		/// </remarks>
		internal void UpdatePosFromOrgAndDest()
		{
			// Each link recomputes its geometry from its end points, which are tied to this node's
			// new bounds.
			VisitLinks(new MethodCallVisitor(AV_UpdateOutgoing),
				new MethodCallVisitor(AV_UpdateIncoming));
		}

		/// <summary>
		/// Creates a snapshot of the node position and size.
		/// </summary>
		public override DiagramItemState SaveLocationState()
		{
			return SaveLocationState(Bounds);
		}

		/// <summary>
		/// Creates a location state that holds the specified rectangle as node position.
		/// </summary>
		internal DiagramNodeState SaveLocationState(Rect rect)
		{
			// The snapshot holds only the bounds; rotation and other settings belong to SaveState.
			DiagramNodeState state = new DiagramNodeState();
			state.bounds = rect;
			return state;
		}

		/// <summary>
		/// Restores node location from a previously saved state.
		/// </summary>
		/// <param name="state">An instance of the SaveLocationState class.</param>
		public override void RestoreLocationState(DiagramItemState state)
		{
			DiagramNodeState nodeState = state as DiagramNodeState;
			if (nodeState != null)
			{
				// SetBoundsStorage suppresses the property callback, so the refresh steps run here
				// instead. Link geometry is not recomputed; CancelDrag restores links from their
				// own saved states.
				SetBoundsStorage(nodeState.bounds);
				UpdateVisuals();
				UpdateAnchorPositions();
				UpdateExpandButton();
			}
		}

		#endregion
		#region Nearest Intersection

		/// <summary>
		/// Tests if a specified line segment intersects the node outline and 
		/// computes the point of intersection.
		/// </summary>
		internal virtual bool IntersectsLineSegment(
			Point p1, Point p2,
			bool diagramCoordinates, ref Point intersection)
		{
			return IntersectsLineSegmentPolyLine(p1, p2, diagramCoordinates, 
				ref intersection);
		}

		private bool IntersectsLineSegmentPolyLine(
			Point p1, Point p2,
			bool diagramCoordinates, ref Point intersection)
		{
			Point p1Item, p2Item;
			// When diagramCoordinates is false, p1 and p2 are taken as already in item space.
			if (diagramCoordinates)
			{
				p1Item = TransformDiagramToItem(p1);
				p2Item = TransformDiagramToItem(p2);
			}
			else
			{
				p1Item = p1;
				p2Item = p2;
			}

			Point intrItem = new Point();
			// The outline polygon is in item space. The intersection is mapped back to diagram
			// space only when the inputs came from there, and it is written only when a hit is
			// found.
			bool result = Utilities.GetPathIntersection(GetOutlinePoly(),
				p1Item, p2Item, ref intrItem);
			if (result)
				intersection = diagramCoordinates ? TransformItemToDiagram(intrItem) : intrItem;
			return result;
		}

		/// <summary>
		/// Indicates if the specified rectangle overlaps with the node
		/// interior in diagram coordinates.
		/// </summary>
		/// <param name="rect">The rectangle to test.</param>
		/// <returns>True if the rectangle overlaps the node interior, false otherwise.</returns>
		internal override bool Intersects(Rect rect)
		{
			// Uses the axis-aligned box around the rotated node, so a rotated node can report an
			// overlap in its empty corner areas.
			Rect bounds = GetRotatedBounds();
			return Utilities.IntersectsWith(bounds, rect);
		}

		#endregion
		#region Properties

		/// <summary>
		/// Gets a collection of the links that start at this node.
		/// </summary>
		/// <remarks>
		/// The collection also contains the reflexive links. Use the GetAllLinks 
		/// function to retrieve all links of the node.
		/// </remarks>
		public DiagramLinkCollection OutgoingLinks
		{
			get { return outgoingLinks; }
		}

		/// <summary>
		/// Gets a collection of the links that end at this node.
		/// </summary>
		/// <remarks>
		/// The collection also contains the reflexive links. Use the GetAllLinks 
		/// function to retrieve all links of the node.
		/// </remarks>
		public DiagramLinkCollection IncomingLinks
		{
			get { return incomingLinks; }
		}

		private static void OnBoundsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramNode node = (DiagramNode)d;
			// While SetBoundsStorage is writing the value, this callback returns at once, because
			// the caller refreshes the node itself.
			if (node.settingBoundsStorage)
				return;

			// A direct set of Bounds, as in LoadFromXml, arrives here. The value is already
			// stored, so updateStorage is false to avoid writing it again.
			node.OnBoundsChanged(
				(Rect)e.OldValue,
				(Rect)e.NewValue, true, false);
		}

		internal void SetBoundsStorage(Rect rect)
		{
			// The flag is raised only for the duration of SetValue, so the callback is suppressed
			// only for this write.
			settingBoundsStorage = true;
			SetValue(BoundsProperty, rect);
			settingBoundsStorage = false;
		}

		/// <summary>
		/// Gets or sets the bounding rectangle of the node.
		/// </summary>
		/// <remarks>
		/// The rectangle is expressed in the specified coordinate space of the parent container.
		/// </remarks>
		public Rect Bounds
		{
			get { return (Rect)GetValue(BoundsProperty); }
			set { SetValue(BoundsProperty, value); }
		}

		/// <summary>
		/// Gets or sets an angle to rotate the node by.
		/// </summary>
		public double RotationAngle
		{
			get
			{
				return (double)GetValue(RotationAngleProperty);
			}
			set
			{
				SetValue(RotationAngleProperty, value);
			}
		}

		private static void RotationAngleChanged(
			DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The property is registered with DiagramItem as owner, so the cast is checked and
			// other owners are ignored.
			DiagramNode item = d as DiagramNode;
			if (item != null)
				item.OnRotationAngleChanged();
		}

		private void OnRotationAngleChanged()
		{
			UpdateRotateTransform();
			// Links and handles are updated only once the node has a Parent; before that only the
			// render transform changes.
			if (Parent != null)
			{
				UpdatePosFromOrgAndDest();
				if (handles != null)
					UpdateHandlePositions();
			}
		}

		private void UpdateRotateTransform()
		{
			// The pivot is the center of a rectangle at the origin with the node's size, because
			// RenderTransform works in the element's own coordinates.
			if (RotationAngle != 0)
				RenderTransform = RotateRect(Utilities.ToRect(Utilities.Size(Bounds)));
			else
				ClearValue(RenderTransformProperty);
		}

		public void SetBounds(Rect newRect, bool updateChildren)
		{
			// This is the only path that both writes the storage and refreshes; updateStorage is
			// true here.
			OnBoundsChanged(Bounds, newRect, updateChildren, true);
		}

		bool isChangeBounds = false;

		public virtual void OnBoundsChanged(Rect oldRect, Rect newRect, bool updateChildren, bool updateStorage)
		{
			if (updateStorage)
				SetBoundsStorage(newRect);

			// isChangeBounds tells UpdateExpandButton to only move the button during a bounds
			// change and skip restyling it.
			isChangeBounds = true;

			// The element is refreshed first, then anchor visuals, then attached links, then the
			// expand button.
			UpdateVisuals();

			UpdateAnchorPositions();
			UpdatePosFromOrgAndDest();
			UpdateExpandButton();

			isChangeBounds = false;
		}

		#endregion

		#region Persistence support

		/// <summary>
		/// Saves the state of the DiagramNode object to an XML element.
		/// </summary>
		/// <param name="xmlElement">An XElement that will receive the object data.</param>
		/// <param name="context">Context for the save operation.</param>
		protected internal override void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);

			// Writes the bounds, anchors, constraints, link flags, enabled handles and expand
			// state under fixed element names, which LoadFromXml reads back by the same names.
			context.WriteRectangleF(Bounds, "Bounds", xmlElement);
			context.WriteAnchorPattern(anchorPattern, "AnchorPattern", xmlElement);
			context.WriteNodeConstraints(constraints, "Constraints", xmlElement);
			context.WriteBool(obstacle, "Obstacle", xmlElement);
			context.WriteBool(AllowIncomingLinks, "AllowIncomingLinks", xmlElement);
			context.WriteBool(AllowOutgoingLinks, "AllowOutgoingLinks", xmlElement);
			context.WriteEnum(enabledHandles, "EnabledHandles", xmlElement);
			context.WriteBool(expanded, "Expanded", xmlElement);
			context.WriteBool(expandable, "Expandable", xmlElement);

			// The rotation is written only when it is not zero.
			if (RotationAngle != 0)
				context.WriteFloat(RotationAngle, "RotationAngle", xmlElement);
		}

		/// <summary>
		/// Loads the state of the DiagramNode object from an XML element.
		/// </summary>
		/// <param name="xmlElement">An XElement with saved DiagramNode state. </param>
		/// <param name="context">Context for the load operation.</param>
		protected internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);

			// Assigning Bounds goes through the property-changed callback, which refreshes
			// visuals, anchors, links and the button.
			Bounds = context.ReadRectangleF("Bounds", xmlElement);
			this.AnchorPattern = context.ReadAnchorPattern("AnchorPattern", xmlElement);
			// Going through the property turns a null read into a fresh NodeConstraints.
			Constraints = context.ReadNodeConstraints("Constraints", xmlElement);
			obstacle = context.ReadBool("Obstacle", xmlElement);
			AllowIncomingLinks = context.ReadBool("AllowIncomingLinks", xmlElement);
			AllowOutgoingLinks = context.ReadBool("AllowOutgoingLinks", xmlElement);
			// The current mask is passed as the default, so a missing element leaves the enabled
			// handles unchanged.
			EnabledHandles = (AdjustmentHandles)context.ReadInt("EnabledHandles", xmlElement, (int)EnabledHandles);
			expanded = context.ReadBool("Expanded", xmlElement);
			Expandable = context.ReadBool("Expandable", xmlElement);
			RotationAngle = context.ReadFloat("RotationAngle", xmlElement);
			// expanded was written to the field directly, so the button icon is synced explicitly.
			ChangeButtonIcon();
		}

		protected void SetIncomingLinks(DiagramLinkCollection links)
		{
			// Replaces the collection reference outright, so earlier references to the old
			// collection no longer see this node's links.
			incomingLinks = links;
		}

		protected internal void SetOutgoingLinks(DiagramLinkCollection links)
		{
			outgoingLinks = links;
		}

		#endregion
		#region Shape

		/// <summary>
		/// Returns the node center point.
		/// </summary>
		public Point GetCenter()
		{
			return Utilities.Center(Bounds);
		}

		public override Rect GetBounds()
		{
			return Bounds;
		}

		public override Rect GetRotatedBounds()
		{
			if (RotationAngle == 0)
				return Bounds;
			return GetRotatedBounds(Bounds, GetCenter(), RotationAngle);
		}

		protected Rect GetRotatedBounds(Rect rect, Point center, double angle)
		{
			// Each corner is rotated about center and the box of the results is returned. Example:
			// 100x50 at the origin rotated 90 degrees about (50,25) gives a box from (25,-25) to
			// (75,75), which is 50 by 100.
			Point[] pts = new Point[] {
				new Point(rect.Left, rect.Top), 
				new Point(rect.Right, rect.Top),
				new Point(rect.Right, rect.Bottom), 
				new Point(rect.Left, rect.Bottom) 
			};

			Utilities.RotatePointsAt(pts, center, angle);

			double minX = System.Math.Min(pts[0].X, System.Math.Min(pts[1].X, System.Math.Min(pts[2].X, pts[3].X)));
			double minY = System.Math.Min(pts[0].Y, System.Math.Min(pts[1].Y, System.Math.Min(pts[2].Y, pts[3].Y)));
			double maxX = System.Math.Max(pts[0].X, System.Math.Max(pts[1].X, System.Math.Max(pts[2].X, pts[3].X)));
			double maxY = System.Math.Max(pts[0].Y, System.Math.Max(pts[1].Y, System.Math.Max(pts[2].Y, pts[3].Y)));

			return Utilities.FromLTRB(minX, minY, maxX, maxY);
		}

		/// <summary>
		/// These attached properties tag each anchor visual with the pattern and the anchor point
		/// it shows.
		/// </summary>
		private static DependencyProperty AnchorPatternProperty =
			DependencyProperty.RegisterAttached(
				"AnchorPattern",
				typeof(AnchorPattern),
				typeof(DiagramNode), null);
		private static DependencyProperty AnchorPointProperty =
			DependencyProperty.RegisterAttached(
				"AnchorPoint",
				typeof(AnchorPoint),
				typeof(DiagramNode), null);

		/// <summary>
		/// Gets or sets the anchor pattern of a diagram node.
		/// </summary>
		/// <returns>The anchor pattern assigned in the diagram node.</returns>
		public AnchorPattern AnchorPattern
		{
			get
			{
				return anchorPattern;
			}
			set
			{
				// The old visuals are removed first. Setting the pattern to null therefore leaves
				// the node with no anchor visuals.
				if (anchorPattern != null)
					RemoveAnchorPointVisuals(anchorPointVisuals);

				anchorPattern = value;
				// New visuals are built and positioned, and then shown or hidden according to the
				// diagram's anchor display rules.
				if (anchorPattern != null)
				{
					AddAnchorPointVisuals(anchorPattern, anchorPointVisuals, true);
					UpdateAnchorVisibility();
				}
			}
		}

		internal virtual AnchorPattern RealAnchorPattern
		{
			get
			{
				return anchorPattern;
			}
		}

		protected internal virtual void AddAnchorPointVisuals(
			AnchorPattern аnchorPattern,
			List<Path> pointVisuals, bool updatePositions)
		{
			if (аnchorPattern == null)
				return;

			foreach (AnchorPoint aPoint in аnchorPattern.Points)
			{
				// One visual is created per point, in order, which keeps pointVisuals parallel to
				// the pattern's points by index.
				Path visual = CreateAnchorPointVisual(aPoint);
				// With left and top alignment, the Margin that UpdateAnchorPosition sets acts as
				// the visual's position.
				visual.HorizontalAlignment = HorizontalAlignment.Left;
				visual.VerticalAlignment = VerticalAlignment.Top;
				this.SetAnchorPattern(visual, аnchorPattern);
				this.SetAnchorPoint(visual, aPoint);
				pointVisuals.Add(visual);
			}

			// Without an adorner, the visuals are only kept in the list; OnApplyTemplate adds them
			// once the template supplies one.
			Panel adorner = Adorner;
			if (adorner != null)
				Utilities.AddAll(adorner.Children, pointVisuals);

			if (updatePositions)
				UpdateAnchorPositions();
		}

		internal Rect GetAnchorRect()
		{
			return Utilities.ToRect(Utilities.Size(Bounds));
		}

		private AnchorPattern GetAnchorPattern(DependencyObject o)
		{
			return (AnchorPattern)o.GetValue(AnchorPatternProperty);
		}

		private void SetAnchorPattern(DependencyObject o, AnchorPattern value)
		{
			o.SetValue(AnchorPatternProperty, value);
		}

		internal AnchorPoint GetAnchorPoint(DependencyObject o)
		{
			return (AnchorPoint)o.GetValue(AnchorPointProperty);
		}

		internal void SetAnchorPoint(DependencyObject o, AnchorPoint value)
		{
			o.SetValue(AnchorPointProperty, value);
		}

		/// <summary>
		/// Updates one anchor's visual.
		/// </summary>
		/// <param name="apt">The anchor point.</param>
		/// <param name="anchorRect">The node rectangle in local coordinates.</param>
		/// <param name="pointVisual">The visual visualizing the anchor point.</param>
		internal void UpdateAnchorPosition(
			AnchorPoint apt,
			Rect anchorRect, Path pointVisual)
		{
			// The anchor's X and Y are treated as percent of anchorRect.
			Point percent = new Point(apt.X, apt.Y);
			Point position = Utilities.RectPtFromPercent(percent, anchorRect);
			// A visual without geometry, which MarkStyle.None produces, is treated as one unit
			// wide.
			double size = (double)(pointVisual.Data == null ? 1 : pointVisual.Data.Bounds.Width);
			Rect rc = Utilities.NewRect(position, size);
			// The Margin is set from the rectangle that Utilities.NewRect builds around the
			// position.
			pointVisual.Margin = new Thickness() { Left = rc.X, Top = rc.Y };
		}

		/// <summary>
		/// Updates all anchor visuals.
		/// </summary>
		internal virtual void UpdateAnchorPositions()
		{
			if (anchorPattern == null)
				return;
			AnchorPointCollection points = anchorPattern.Points;
			var anchorRect = GetAnchorRect();
			// anchorPointVisuals is read with the same index as the pattern's points, so the two
			// lists must stay the same length and order.
			for (int i = 0, n = points.Count; i < n; i++)
			{
				AnchorPoint apt = points[i];
				Path pointVisual = anchorPointVisuals[i];
				UpdateAnchorPosition(apt, anchorRect, pointVisual);
			}
		}

		/// <summary>
		/// Creates an identifying visual for the specified anchor point.
		/// </summary>
		/// <param name="point">The AnchorPoint object that should be visualized.</param>
		protected internal virtual Path CreateAnchorPointVisual(AnchorPoint point)
		{
			// The geometry is drawn in a size-by-size box starting at the origin; the Path is
			// stroked and not filled.
			double size = point.Size;
			double halfSize = size / 2;

			Geometry geom = null;
			switch (point.MarkStyle)
			{
				case MarkStyle.Circle:
					geom = new EllipseGeometry()
					{
						Center = new Point(halfSize, halfSize),
						RadiusX = halfSize,
						RadiusY = halfSize
					};
					break;
				case MarkStyle.Cross:
					geom = new GeometryGroup()
					{
						Children = new GeometryCollection()
						{
							new LineGeometry()
							{
								StartPoint = new Point(0, halfSize),
								EndPoint = new Point(size, halfSize)
							},
							new LineGeometry()
							{
								StartPoint = new Point(halfSize, 0),
								EndPoint = new Point(halfSize, size)
							}
						}
					};
					break;
				case MarkStyle.X:
					geom = new GeometryGroup()
					{
						Children = new GeometryCollection()
						{
							new LineGeometry()
							{
								StartPoint = new Point(0, 0),
								EndPoint = new Point(size, size)
							},
							new LineGeometry()
							{
								StartPoint = new Point(0, size),
								EndPoint = new Point(size, 0)
							}
						}
					};
					break;
			}

			// A mark style that is not None and has no case above gets a square. None gets no
			// geometry at all.
			if (point.MarkStyle != MarkStyle.None && geom == null)
			{
				geom = new RectangleGeometry()
				{
					Rect = new Rect(0, 0, size, size)
				};
			}

			Path result = new Path(); result.Data = geom;
			result.Stroke = point.Brush;

			return result;
		}

		/// <summary>
		/// Given a certain point p, finds the nearest anchor to
		/// it and returns its coordinates
		/// </summary>
		internal virtual Point GetAnchor(
			Point pt, DiagramLink link, bool incm, ref int idx)
		{
			return GetNearestAnchor(pt, link, incm, ref idx);
		}

		internal virtual AnchorPointDetails GetAnchor(Point pt, bool isDiagramCoordinate,
			DiagramLink link, bool incm)
		{
			return GetNearestAnchor(pt, anchorPattern, isDiagramCoordinate,
				link, incm);
		}

		internal virtual Point GetNearestAnchor(Point pt, DiagramLink link, bool incoming, ref int anchorIdx)
		{
			// An index of -1 means no anchor was chosen, and then the input point is returned
			// unchanged.
			anchorIdx = -1;

			if (RealAnchorPattern == null)
				return pt;

			// The point is turned back into the unrotated frame so it can be compared with anchor
			// positions on the axis-aligned bounds; the winner is rotated forward again at the
			// end.
			if (RotationAngle != 0)
				pt = Utilities.RotatePoint(pt, GetCenter(), -RotationAngle);

			Point newPt = pt;
			Rect anchorRect = GetBounds();
			// Anchors farther than twice the larger side are ignored. For example, on a 100 by 50
			// node the search limit is 200.
			double dist = 2 * System.Math.Max(anchorRect.Width, anchorRect.Height);

			for (int i = 0; i < RealAnchorPattern.Points.Count; i++)
			{
				AnchorPoint aPoint = RealAnchorPattern.Points[i];

				if (incoming && !aPoint.AllowIncoming)
					continue;
				if (!incoming && !aPoint.AllowOutgoing)
					continue;

				// Anchor positions come from GetBounds, so they are in the same space as pt, and
				// anchors that refuse this link direction are skipped.
				Point aPtPos = aPoint.GetPosition(anchorRect);
				double absX = aPtPos.X - pt.X;
				double absY = aPtPos.Y - pt.Y;
				double newDist = (double)System.Math.Sqrt(absX * absX + absY * absY);

				if (newDist < dist)
				{
					dist = newDist;
					newPt = aPtPos;
					anchorIdx = i;
				}
			}

			if (RotationAngle != 0)
				newPt = Utilities.RotatePoint(newPt, GetCenter(), RotationAngle);

			return newPt;
		}

		internal bool TestAnchorPoint(
			 Point center, AnchorPattern pattern, Rect anchorRect,
			 int testedAnchorIndex, DiagramLink link, bool incoming,
			 ref double nearestDistanceSq, AnchorPointDetails details)
		{
			// Compares squared distances to avoid a square root. Only a strictly nearer anchor
			// replaces the current best, so on a tie the anchor tested first wins.
			AnchorPoint testedAnchor = pattern.Points[testedAnchorIndex];
			bool anchorAccepts = incoming ?
				testedAnchor.AllowIncoming : testedAnchor.AllowOutgoing;
			if (!anchorAccepts)
				return false;

			Point anchorPos = testedAnchor.GetPosition(anchorRect);
			double distSq = Utilities.DistanceSq(center, anchorPos);
			// On a win, details record the pattern, point, index and position as percent of the
			// node's size, and the shared best distance is lowered for later tests.
			if (distSq < nearestDistanceSq)
			{
				nearestDistanceSq = distSq;
				details.AnchorPattern = pattern;
				details.AnchorPoint = testedAnchor;
				details.Index = testedAnchorIndex;
				details.SetRelativeLocation(this,
					Utilities.GetRectPtPercent(anchorPos, Utilities.ToRect(Utilities.Size(Bounds))));
				return true;
			}
			return false;
		}

		internal AnchorPointDetails GetNearestAnchor(Point pt, 
			AnchorPattern anchorPattern, bool isDiagramCoordinate,
			DiagramLink link, bool incoming)
		{
			// The search runs in item space, and anchorRect is the node's size placed at the
			// origin.
			if (isDiagramCoordinate)
				pt = TransformDiagramToItem(pt);

			Rect anchorRect = Utilities.ToRect(Size);
			double nearestDistanceSq = double.PositiveInfinity;
			AnchorPointDetails result = new AnchorPointDetails();
			// The result starts as the queried point itself, so if no anchor accepts the link it
			// carries only that location.
			result.SetDiagramLocation(this, TransformItemToDiagram(pt));

			// Because TestAnchorPoint keeps the first of equal distances, walking from the last
			// index down makes the higher-indexed anchor win ties.
			if (anchorPattern != null)
			{
				// by design always test for custom anchors in reverse z-order
				for (int i = anchorPattern.Points.Count - 1; i >= 0; i--)
					TestAnchorPoint(pt, anchorPattern, anchorRect, i, link, incoming,
						ref nearestDistanceSq, result);
			}

			return result;
		}

		protected internal void RemoveAnchorPointVisuals(List<Path> anchorPointVisuals)
		{
			Panel adorner = Adorner;
			UIElementCollection children = adorner == null ? null : adorner.Children;

			// Walking backward lets RemoveAt run without shifting later items, and the list is
			// empty afterward.
			for (int i = anchorPointVisuals.Count - 1; i >= 0; i--)
			{
				Path pointVisual = anchorPointVisuals[i];
				anchorPointVisuals.RemoveAt(i);
				if (children != null)
					children.Remove(pointVisual);
			}
		}

		/// <summary>
		/// Updates the visibility of the anchor points.
		/// </summary>
		internal void UpdateAnchorVisibility()
		{
			// Visibility is updated only when the node is in a diagram and has an adorner to hold
			// the visuals.
			if (this.Diagram != null && Adorner != null)
				UpdateAnchorVisibility(this.Diagram.AutoAnchorsNode);
		}

		internal void UpdateAnchorVisibility(AnchorPattern pat,
			List<Path> visuals, Visibility v)
		{
			if (anchorPattern == null)
				return;

			AnchorPointCollection points = pat.Points;
			for (int i = 0, n = points.Count; i < n; i++)
			{
				AnchorPoint aPoint = points[i];
				Path pointVisual = visuals[i];
				UpdateAnchorVisibility(aPoint, pointVisual, v);
			}
		}

		internal virtual void UpdateAnchorVisibility(Visibility v)
		{
			UpdateAnchorVisibility(anchorPattern, anchorPointVisuals, v);
		}

		internal Visibility CalcAnchorVisibility()
		{
			return CalcAnchorVisibility(this.Diagram.AutoAnchorsNode);
		}

		internal Visibility CalcAnchorVisibility(DiagramNode newAutoAnchorsNode)
		{
			if (this.Diagram == null)
				return Visibility.Collapsed;

			// Anchors show when this node is the diagram's auto-anchors node, when ShowAnchors is
			// Always, or when the node is selected and ShowAnchors is Selected.
			ShowAnchors SA = this.Diagram.ShowAnchors;
			return newAutoAnchorsNode == this || SA == ShowAnchors.Always ||
				(Selected && SA == ShowAnchors.Selected) ?
					Visibility.Visible : Visibility.Collapsed;
		}

		internal void UpdateAnchorVisibility(DiagramNode newAutoAnchorsNode)
		{
			UpdateAnchorVisibility(CalcAnchorVisibility(newAutoAnchorsNode));
		}

		internal virtual void UpdateAnchorVisibility(AnchorPoint ap, Path visual, Visibility v)
		{
			// Overrides can hide individual anchor points; this one applies the same visibility to
			// every point.
			visual.Visibility = v;
		}

		/// <summary>
		/// Assignes link endpoints to nearest anchor points of the node.
		/// </summary>
		public void ReassignAnchorPoints()
		{
			// Without a pattern, link ends are spread along the sides by ReassignUnanchoredLinks
			// instead.
			if (AnchorPattern != null)
			{


				List<Point> anchors = new List<Point>(AnchorPattern.Points.Count);
				List<int> idxs = new List<int>(AnchorPattern.Points.Count);
				int[] resIdxs = null;
				Point[] incomingAnchors = null;

				if (IncomingLinks != null && IncomingLinks.Count > 0)
				{
					// Anchors that accept incoming links are collected with their pattern indexes.
					// Incoming-only anchors go to the front and shared anchors to the back.
					for (int j = 0; j < AnchorPattern.Points.Count; j++)
					{
						if (AnchorPattern.Points[j].AllowIncoming)
						{
							if (AnchorPattern.Points[j].AllowOutgoing)
							{
								anchors.Add(AnchorPattern.Points[j].GetPosition(Bounds));
								idxs.Add(j);
							}
							else
							{
								// Insert(0, ...) reverses the order of the incoming-only anchors
								// among themselves.
								anchors.Insert(0, AnchorPattern.Points[j].GetPosition(Bounds));
								idxs.Insert(0, j);
							}
						}
					}

					// The origins of incoming links are matched to candidate anchors, and a
					// non-negative result becomes that link's DestinationAnchor.
					incomingAnchors = anchors.ToArray();
					Point[] incoming = new Point[IncomingLinks.Count];

					for (int j = 0; j < IncomingLinks.Count; j++)
						incoming[j] = IncomingLinks[j].OriginPoint;

					resIdxs = Utilities.MatchPointsMinLength(incomingAnchors, idxs.ToArray(), incoming, null);

					// A negative entry leaves that link's anchor as it was.
					for (int j = 0; j < resIdxs.Length; j++)
						if (resIdxs[j] >= 0)
							IncomingLinks[j].DestinationAnchor = resIdxs[j];
				}

				if (OutgoingLinks != null && OutgoingLinks.Count > 0)
				{
					// The lists are reused for outgoing candidates, with outgoing-only anchors at
					// the front.
					anchors.Clear();
					idxs.Clear();

					for (int j = 0; j < AnchorPattern.Points.Count; j++)
						if (AnchorPattern.Points[j].AllowOutgoing)
						{
							if (AnchorPattern.Points[j].AllowIncoming)
							{
								anchors.Add(AnchorPattern.Points[j].GetPosition(Bounds));
								idxs.Add(j);
							}
							else
							{
								anchors.Insert(0, AnchorPattern.Points[j].GetPosition(Bounds));
								idxs.Insert(0, j);
							}
						}

					// Anchors picked for incoming links are passed on to the outgoing match as its
					// fourth argument.
					List<int> oldAnchors = null;
					if (resIdxs != null && incomingAnchors != null)
					{
						// When fewer links matched than there are anchors, every incoming pick is
						// passed on.
						if (resIdxs.Length < incomingAnchors.Length)
						{
							if (oldAnchors == null)
								oldAnchors = new List<int>();

							foreach (int x in resIdxs)
								oldAnchors.Add(x);
						}
						else
							if (resIdxs.Length > 0)
							{
								if (oldAnchors == null)
									oldAnchors = new List<int>();
								// Otherwise only the trailing picks are passed. Example: 4 anchors
								// and 6 picks give rest = 4 % 6 = 4, which passes picks 2 through
								// 5; when the counts are equal, rest is 0 and an empty list is
								// passed.
								int rest = incomingAnchors.Length % resIdxs.Length;

								if (rest > 0)
									for (int i = resIdxs.Length - rest; i < resIdxs.Length; i++)
										oldAnchors.Add(resIdxs[i]);
							}
					}



					Point[] actualAnchors = anchors.ToArray();
					Point[] outgoing = new Point[OutgoingLinks.Count];

					for (int j = 0; j < OutgoingLinks.Count; j++)
						outgoing[j] = OutgoingLinks[j].DestinationPoint;

					// Outgoing links are matched by their destination points, and a non-negative
					// result becomes OriginAnchor.
					resIdxs = Utilities.MatchPointsMinLength(actualAnchors, idxs.ToArray(), outgoing, oldAnchors);

					for (int j = 0; j < resIdxs.Length; j++)
						if (resIdxs[j] >= 0)
							OutgoingLinks[j].OriginAnchor = resIdxs[j];
				}
			}
			else
				ReassignUnanchoredLinks();
		}

		private double PointPositionByLine(Point A, Point B, Point point)
		{
			// The sign tells which side of line AB the point is on. Example: with A (100,0), B
			// (0,50) and the point (50,-10), the result is 0.5 + 0.2 = 0.7.
			return (point.X - A.X) / (B.X - A.X) - (point.Y - A.Y) / (B.Y - A.Y);
		}

		public void ReassignUnanchoredLinks()
		{
			// Spreads the ends of links on this node evenly along the four sides, using the node's
			// two diagonals to decide which side each link belongs to.
			if (Bounds.IsEmpty)
				return;

			// AB runs from top-right to bottom-left and CD from top-left to bottom-right; each
			// pair of side tests picks one of the four triangles between them.
			Point pointA = new Point(Bounds.Right, Bounds.Top);
			Point pointB = new Point(Bounds.Left, Bounds.Bottom);
			Point pointC = new Point(Bounds.Left, Bounds.Top);
			Point pointD = new Point(Bounds.Right, Bounds.Bottom);

			List<int> points1 = new List<int>(IncomingLinks.Count);
			List<int> points2 = new List<int>(OutgoingLinks.Count);
			List<Point> oldPoints = new List<Point>();
			List<int> list = new List<int>();

			double dist = 0;

			// An incoming link is classified by its last control point, the end on this node; an
			// outgoing link by its first control point.
			for (int i = 0; i < IncomingLinks.Count; i++)
			{
				if (PointPositionByLine(pointA, pointB, IncomingLinks[i].ControlPoints[IncomingLinks[i].ControlPoints.Count - 1]) > 0 &&
				PointPositionByLine(pointC, pointD, IncomingLinks[i].ControlPoints[IncomingLinks[i].ControlPoints.Count - 1]) >= 0)
					points1.Add(i);
			}

			// Positive for AB and non-negative for CD selects the top triangle; for a 100 by 50
			// node at the origin, (50,-10) scores 0.7 on both.
			for (int i = 0; i < OutgoingLinks.Count; i++)
			{
				if (PointPositionByLine(pointA, pointB, OutgoingLinks[i].ControlPoints[0]) > 0 &&
				PointPositionByLine(pointC, pointD, OutgoingLinks[i].ControlPoints[0]) >= 0)
					points2.Add(i);
			}

			// The slots split the side into equal gaps. Example: a width of 100 with three links
			// gives a gap of 25, so the slots are at 25, 50 and 75 from the left.
			dist = Bounds.Width / (points1.Count + points2.Count + 1);

			List<Point> point1 = new List<Point>(points1.Count + points2.Count);
			List<int> lp1 = new List<int>(points1.Count + points2.Count);

			for (int i = 0; i < points1.Count + points2.Count; i++)
			{
				point1.Add(new Point(pointC.X + dist * (i + 1), pointC.Y));
				lp1.Add(i);
			}

			oldPoints.Clear();

			// Incoming links are matched to slots by their far ends, ControlPoints[0], so each
			// slot goes to the link that comes from nearest to it.
			for (int i = 0; i < points1.Count; i++)
				oldPoints.Add(IncomingLinks[points1[i]].ControlPoints[0]);

			// Slot indexes 0 to n-1 are matched first for incoming links. Their picks are then
			// passed to the outgoing match so that it can take them into account.
			int[] res = Utilities.MatchPointsMinLength(point1.ToArray(), lp1.ToArray(), oldPoints.ToArray(), null);

			for (int i = 0; i < points1.Count; i++)
			{
				// Only the end on this node moves, and UpdateFromPoints rebuilds the link from its
				// changed points.
				IncomingLinks[points1[i]].ControlPoints[IncomingLinks[points1[i]].ControlPoints.Count - 1] = point1[res[i]];
				IncomingLinks[points1[i]].UpdateFromPoints();
			}

			oldPoints.Clear();

			for (int i = 0; i < points2.Count; i++)
				oldPoints.Add(OutgoingLinks[points2[i]].ControlPoints[OutgoingLinks[points2[i]].ControlPoints.Count - 1]);

			foreach (int i in res)
				list.Add(i);

			// Outgoing links are matched by their far ends, their last control points, and their
			// first point is moved to the slot.
			res = Utilities.MatchPointsMinLength(point1.ToArray(), lp1.ToArray(), oldPoints.ToArray(), list);

			for (int i = 0; i < points2.Count; i++)
			{
				OutgoingLinks[points2[i]].ControlPoints[0] = point1[res[i]];
				OutgoingLinks[points2[i]].UpdateFromPoints();
			}

			points1.Clear();

			// Non-positive for AB and positive for CD selects the right triangle, which uses the
			// right edge's slots going down from the top-right corner.
			for (int i = 0; i < IncomingLinks.Count; i++)
			{
				if (PointPositionByLine(pointA, pointB, IncomingLinks[i].ControlPoints[IncomingLinks[i].ControlPoints.Count - 1]) <= 0 &&
			   PointPositionByLine(pointC, pointD, IncomingLinks[i].ControlPoints[IncomingLinks[i].ControlPoints.Count - 1]) > 0)
					points1.Add(i);
			}

			points2.Clear();

			for (int i = 0; i < OutgoingLinks.Count; i++)
			{
				if (PointPositionByLine(pointA, pointB, OutgoingLinks[i].ControlPoints[0]) <= 0 &&
				PointPositionByLine(pointC, pointD, OutgoingLinks[i].ControlPoints[0]) > 0)
					points2.Add(i);
			}


			// The right side divides the height the same way, with its slots placed from pointA
			// downward.
			dist = Bounds.Height / (points1.Count + points2.Count + 1);
			point1 = new List<Point>(points1.Count + points2.Count);
			lp1 = new List<int>(points1.Count + points2.Count);

			for (int i = 0; i < points1.Count + points2.Count; i++)
			{
				point1.Add(new Point(pointA.X, pointA.Y + dist * (i + 1)));
				lp1.Add(i);
			}

			oldPoints.Clear();

			for (int i = 0; i < points1.Count; i++)
				oldPoints.Add(IncomingLinks[points1[i]].ControlPoints[0]);

			res = Utilities.MatchPointsMinLength(point1.ToArray(), lp1.ToArray(), oldPoints.ToArray(), null);

			for (int i = 0; i < points1.Count; i++)
			{
				IncomingLinks[points1[i]].ControlPoints[IncomingLinks[points1[i]].ControlPoints.Count - 1] = point1[res[i]];
				IncomingLinks[points1[i]].UpdateFromPoints();
			}

			oldPoints.Clear();

			for (int i = 0; i < points2.Count; i++)
				oldPoints.Add(OutgoingLinks[points2[i]].ControlPoints[OutgoingLinks[points2[i]].ControlPoints.Count - 1]);

			list.Clear();

			foreach (int i in res)
				list.Add(i);

			res = Utilities.MatchPointsMinLength(point1.ToArray(), lp1.ToArray(), oldPoints.ToArray(), list);

			for (int i = 0; i < points2.Count; i++)
			{
				OutgoingLinks[points2[i]].ControlPoints[0] = point1[res[i]];
				OutgoingLinks[points2[i]].UpdateFromPoints();
			}

			points1.Clear();

			for (int i = 0; i < IncomingLinks.Count; i++)
			{
				// Negative for AB and non-positive for CD selects the bottom triangle, which uses
				// slots along the bottom edge from the bottom-left corner.
				if (PointPositionByLine(pointA, pointB, IncomingLinks[i].ControlPoints[IncomingLinks[i].ControlPoints.Count - 1]) < 0 &&
			   PointPositionByLine(pointC, pointD, IncomingLinks[i].ControlPoints[IncomingLinks[i].ControlPoints.Count - 1]) <= 0)
					points1.Add(i);
			}

			points2.Clear();

			for (int i = 0; i < OutgoingLinks.Count; i++)
			{
				if (PointPositionByLine(pointA, pointB, OutgoingLinks[i].ControlPoints[0]) < 0 &&
				PointPositionByLine(pointC, pointD, OutgoingLinks[i].ControlPoints[0]) <= 0)
					points2.Add(i);
			}

			dist = Bounds.Width / (points1.Count + points2.Count + 1);
			point1 = new List<Point>(points1.Count + points2.Count);
			lp1 = new List<int>(points1.Count + points2.Count);

			for (int i = 0; i < points1.Count + points2.Count; i++)
			{
				point1.Add(new Point(pointB.X + dist * (i + 1), pointB.Y));
				lp1.Add(i);
			}

			oldPoints.Clear();

			for (int i = 0; i < points1.Count; i++)
				oldPoints.Add(IncomingLinks[points1[i]].ControlPoints[0]);

			res = Utilities.MatchPointsMinLength(point1.ToArray(), lp1.ToArray(), oldPoints.ToArray(), null);

			for (int i = 0; i < points1.Count; i++)
			{
				IncomingLinks[points1[i]].ControlPoints[IncomingLinks[points1[i]].ControlPoints.Count - 1] = point1[res[i]];
				IncomingLinks[points1[i]].UpdateFromPoints();
			}

			oldPoints.Clear();

			for (int i = 0; i < points2.Count; i++)
				oldPoints.Add(OutgoingLinks[points2[i]].ControlPoints[OutgoingLinks[points2[i]].ControlPoints.Count - 1]);

			list.Clear();

			foreach (int i in res)
				list.Add(i);

			res = Utilities.MatchPointsMinLength(point1.ToArray(), lp1.ToArray(), oldPoints.ToArray(), list);

			for (int i = 0; i < points2.Count; i++)
			{
				OutgoingLinks[points2[i]].ControlPoints[0] = point1[res[i]];
				OutgoingLinks[points2[i]].UpdateFromPoints();
			}

			points1.Clear();

			for (int i = 0; i < IncomingLinks.Count; i++)
			{
				// Non-negative for AB and negative for CD selects the left triangle, which uses
				// slots down the left edge from the top-left corner.
				if (PointPositionByLine(pointA, pointB, IncomingLinks[i].ControlPoints[IncomingLinks[i].ControlPoints.Count - 1]) >= 0 &&
				PointPositionByLine(pointC, pointD, IncomingLinks[i].ControlPoints[IncomingLinks[i].ControlPoints.Count - 1]) < 0)
					points1.Add(i);
			}

			points2.Clear();

			for (int i = 0; i < OutgoingLinks.Count; i++)
			{
				if (PointPositionByLine(pointA, pointB, OutgoingLinks[i].ControlPoints[0]) >= 0 &&
				PointPositionByLine(pointC, pointD, OutgoingLinks[i].ControlPoints[0]) < 0)
					points2.Add(i);
			}

			dist = Bounds.Height / (points1.Count + points2.Count + 1);
			point1 = new List<Point>(points1.Count + points2.Count);
			lp1 = new List<int>(points1.Count + points2.Count);

			for (int i = 0; i < points1.Count + points2.Count; i++)
			{
				point1.Add(new Point(pointC.X, pointC.Y + dist * (i + 1)));
				lp1.Add(i);
			}

			oldPoints.Clear();

			for (int i = 0; i < points1.Count; i++)
				oldPoints.Add(IncomingLinks[points1[i]].ControlPoints[0]);

			res = Utilities.MatchPointsMinLength(point1.ToArray(), lp1.ToArray(), oldPoints.ToArray(), null);

			for (int i = 0; i < points1.Count; i++)
			{
				IncomingLinks[points1[i]].ControlPoints[IncomingLinks[points1[i]].ControlPoints.Count - 1] = point1[res[i]];
				IncomingLinks[points1[i]].UpdateFromPoints();
			}

			oldPoints.Clear();

			for (int i = 0; i < points2.Count; i++)
				oldPoints.Add(OutgoingLinks[points2[i]].ControlPoints[OutgoingLinks[points2[i]].ControlPoints.Count - 1]);


			list.Clear();

			foreach (int i in res)
				list.Add(i);

			res = Utilities.MatchPointsMinLength(point1.ToArray(), lp1.ToArray(), oldPoints.ToArray(), list);

			for (int i = 0; i < points2.Count; i++)
			{
				OutgoingLinks[points2[i]].ControlPoints[0] = point1[res[i]];
				OutgoingLinks[points2[i]].UpdateFromPoints();
			}
		}

		protected internal override void OnAdd()
		{
			// After the node joins a diagram, its anchors are shown or hidden according to that
			// diagram's settings.
			base.OnAdd();
			UpdateAnchorVisibility();
		}

		/// <summary>
		/// Tests for intersection between bounding rectangles.
		/// </summary>
		internal static bool NodesIntersect(DiagramNode n1, DiagramNode n2)
		{
			Rect r1 = n1.Bounds;
			Rect r2 = n2.Bounds;
			// Only the unrotated bounds are compared.
			if (!Utilities.RectIntersects(r1, r2))
				return false;

			return true;
		}

		// Computes and returns the point of intersection between a line
		// segment and the outline of the node, wherein one of the segment's
		// endpoints is always outside the node interior.
		public virtual Point GetIntersection(Point segmentStart, 
			Point segmentEnd)
		{
			// A zero-length segment returns its start point; the fallback result is the node's
			// center.
			if (segmentStart == segmentEnd)
				return segmentStart;

			Point intr = GetCenter();
			Rect b = Bounds;
			// A node with zero width or height, or a segment lying fully inside it, gives the
			// center. If no crossing is found, intr keeps the center.
			if (b.Width != 0 && b.Height != 0)
			{
				if (Utilities.PointInRect(segmentStart, b) &&
					Utilities.PointInRect(segmentEnd, b))
					return intr;

				IntersectsLineSegment(segmentStart, segmentEnd, true, ref intr);
			}

			return intr;
		}

		public override PointCollection GetOutlinePoly()
		{
			// The outline is in item space with its origin at the node's top-left;
			// IntersectsLineSegmentPolyLine and GetNearestOutlinePt rely on that.
			Rect rc = Bounds;

			PointCollection result = new PointCollection();
			result.Add(new Point(0, 0));
			result.Add(new Point(rc.Width, 0));
			result.Add(new Point(rc.Width, rc.Height));
			result.Add(new Point(0, rc.Height));

			return result;
		}

		// Intersection between the node outline and a vertical line passing through
		// its top edge at horizontal distance specified as percentage.
		internal Point GetTopIntr(double xfactor)
		{
			Rect rc = Bounds;
			// The segment runs from mid-height up to three heights above. Example: on (0,0,100,40)
			// with xfactor 0.25, it goes from (25,20) to (25,-100).
			Point p1 = new Point(rc.Left, (rc.Top + rc.Bottom) / 2);
			p1.X += xfactor * rc.Width;

			Point p2 = new Point(p1.X, p1.Y - 3 * System.Math.Abs(Bounds.Height));
			Point intr = GetIntersection(p2, p1);
			// If the crossing falls outside the bounds, the point on the top edge at the same
			// fraction is used instead.
			if (!rc.Contains(intr))
				intr = new Point(rc.Left + rc.Width * xfactor, rc.Top);

			return intr;
		}

		// Intersection between the shape outline and the top
		// middle anchor point
		internal Point GetTopMiddleIntr()
		{
			// Working in item space and then transforming makes the point follow the node's
			// rotation.
			Point p1 = new Point(Width / 2, 0);
			return TransformItemToDiagram(p1);
		}

		/// <summary>
		/// Indicates whether the layout algorithms are allowed to change node position.
		/// </summary>
		internal bool Frozen
		{
			// Hidden nodes and nodes marked IgnoreLayout count as frozen.
			get { return this.IgnoreLayout || !Visible; }
		}

		public virtual void MoveWith(double dx, double dy)
		{
			// Only the storage is written, so OnBoundsChanged does not run. UpdateLocation then
			// repositions the element, links and handles without a full refresh.
			SetBoundsStorage(Utilities.Offset(Bounds, dx, dy));
			UpdateLocation();
		}

		internal Point GetAnchor(AnchorPosition anchor, bool useRotation)
		{
			// A point just outside the chosen side is joined to the center, and the crossing with
			// the outline becomes the anchor.
			Point center = new Point(Size.Width / 2, Size.Height / 2);
			Point res = center;
			double objWidth = Width;
			double objHeight = Height;

			switch (anchor)
			{
				case AnchorPosition.LeftCenter:
					// Example: a 100 by 50 node gives center (50,25) and LeftCenter (-60,25), and
					// the crossing unrotated is (0,25). Any other AnchorPosition leaves res at the
					// center, and GetIntersection then returns it unchanged.
					res.X -= objWidth + 10;
					break;
				case AnchorPosition.TopCenter:
					res.Y -= objHeight + 10;
					break;
				case AnchorPosition.RightCenter:
					res.X += objWidth + 10;
					break;
				case AnchorPosition.BottomCenter:
					res.Y += objHeight + 10;
					break;
			}
			// Both points go to diagram space because GetIntersection works there, and the result
			// is brought back into item space.
			return TransformDiagramToItem(GetIntersection(
				TransformItemToDiagram(res), TransformItemToDiagram(center)));
		}
		#endregion
		#region Update from owner
		internal override void RaiseClicked(Point mousePosition, MouseButton mouseButton)
		{
			// Clicks are reported to the diagram with the node, the mouse button and the position.
			this.Diagram.OnNodeClicked(new NodeEventArgs(this, mouseButton, mousePosition));
		}
		#endregion
		#region New structure

		internal Point GetNearestOutlinePt(Point diagramPt)
		{
			Point itemPt = TransformDiagramToItem(diagramPt);
			PointCollection poly = GetOutlinePoly();
			// Repeating the first point makes the last edge, back to the start, part of the
			// polyline.
			poly.Add(poly[0]); // complete the ring
			int segIdx = 0;
			// Only segIdx is used from this call. It picks the segment nearest the point, and the
			// nearest point on that segment is then computed and mapped to diagram space.
			Utilities.DistToPolyline(itemPt, poly, poly.Count, ref segIdx);
			Point dummy = Utilities.DistancePoint(itemPt, poly[segIdx], poly[segIdx + 1]);
			return TransformItemToDiagram(dummy);
		}

		internal void Expand(DiagramNode startNode, bool reverse, bool recursive)
		{
			// On a recursive expand, a hidden node is shown and the walk continues along incoming
			// links when reverse is true, otherwise along outgoing links.
			if (recursive && !Visible)
			{
				if (startNode != this)
					Visible = true;

				if (reverse)
					foreach (DiagramLink link in incomingLinks)
						link.Expand(startNode, true, recursive);
				else
					foreach (DiagramLink link in outgoingLinks)
						link.Expand(startNode, false, recursive);
			}

			// The start node's own visibility is never changed; every other node reached is made
			// visible.
			if (startNode != this && !Visible)
				Visible = true;

			// Only a recursive expand marks the node expanded. A node reached without recursion is
			// shown but keeps a collapsed state.
			expanded = recursive;
			ChangeButtonIcon();
		}

		internal void Collapse(DiagramNode startNode, bool reverse)
		{

			// A visible node is hidden, unless it is the start node, and the walk continues along
			// one link direction. An already hidden node stops the walk.
			if (Visible)
			{
				if (startNode != this)
					Visible = false;

				if (reverse)
					foreach (DiagramLink link in incomingLinks)
						link.Collapse(startNode, true);
				else
					foreach (DiagramLink link in outgoingLinks)
						link.Collapse(startNode, false);
			}

			if (startNode != this && Visible)
				Visible = false;

			// Every node reached, the start node included, ends up marked collapsed.
			expanded = false;
			ChangeButtonIcon();
		}

		public virtual bool Expanded
		{
			get
			{
				return expanded;
			}

			set
			{
				// Nothing happens when the value does not change. DoExpand and DoCollapse set the
				// field and walk the links.
				if (expanded != value)
				{
					if (value)
						DoExpand();
					else
						DoCollapse();

					ChangeButtonIcon();

					if (this.Diagram != null)
					{
						this.Diagram.Invalidate();
						// The diagram is told whether the change came from the button. The flag is
						// then cleared, so later programmatic changes report false.
						this.Diagram.ExpandButtonClick(this, isExpandButtonClicked);
					}

					isExpandButtonClicked = false;
				}
			}
		}

		protected internal void AddExpandButton()
		{
			// Calling this again while a button exists does nothing.
			if (expandButton != null)
				return;

			expandButton = new ExpandButton();

			if (this.Diagram != null)
			{
				if (this.Diagram.ExpandButtonTemplate != null)
					expandButton.Template = this.Diagram.ExpandButtonTemplate;
			}

			// The handler is attached once per button; RemoveExpandButton detaches it before
			// dropping the button.
			expandButton.Click += new RoutedEventHandler(gr_Click);

			// Without an adorner, OnApplyTemplate adds the button later.
			if (Adorner != null)
				Adorner.Children.Add(expandButton);

			// A tooltip is attached in the collapsed state.
			ToolTip tip = new ToolTip();

			tip.Visibility = System.Windows.Visibility.Collapsed;
			ToolTipService.SetToolTip(expandButton, tip);

			UpdateExpandButton();
		}

		private void RemoveExpandButton()
		{
			if (expandButton == null)
				return;

			expandButton.Click -= new RoutedEventHandler(gr_Click);

			if (Adorner != null)
				Adorner.Children.Remove(expandButton);

			expandButton = null;
		}

		void gr_Click(object sender, RoutedEventArgs e)
		{
			// The toggle runs between StartTotalChange and CommitCompositeOperation, so the
			// diagram records it as one composite change.
			if (this.Diagram != null)
				this.Diagram.StartTotalChange();

			// The flag is set before toggling so that the Expanded setter reports a button click
			// to the diagram.
			isExpandButtonClicked = true;
			Expanded = !Expanded;

			if (this.Diagram != null)
				this.Diagram.CommitCompositeOperation();
		}

		internal virtual void UpdateExpandButton()
		{

			if (expandButton != null)
			{
				// The button sits at the position for the diagram's ExpandButtonPosition, shifted
				// right by two points converted to the node's measure unit.
				Point p0 = GetExpandButtonPos();

				var scale = GraphicsUnit.WpfPoint.Convert(1, MeasureUnit);
				expandButton.Margin = new Thickness(p0.X + 2 * scale, p0.Y, 0, 0);

				// During a bounds change only the position is updated; border, background and icon
				// are refreshed at other times.
				if (!isChangeBounds)
				{
					var lineWidth = GraphicsUnit.WpfPoint.Convert(1, MeasureUnit);
					expandButton.BorderBrush = Brushes.Black;
					expandButton.BorderThickness = new Thickness(lineWidth);
					expandButton.Background = this.Diagram != null ?
						this.Diagram.ExpandButtonBrush : new SolidColorBrush(Color.FromArgb(240, 200, 200, 200));

					ChangeButtonIcon();
				}
			}

		}

		private void ChangeButtonIcon()
		{
			if (expandButton == null)
				return;

			// Copies the node's expand state onto the button so it shows the matching icon.
			expandButton.Expanded = Expanded;
		}

		internal virtual void DoExpand()
		{
			// Runs only when collapsed, and sets the flag before walking links.
			if (!expanded)
			{
				expanded = true;

				// ExpandOnIncoming walks backward along incoming links; otherwise the walk goes
				// forward along outgoing links. RecursiveExpand decides whether it continues past
				// the neighbors.
				if (this.Diagram != null && this.Diagram.ExpandOnIncoming)
				{
					for (int i = 0; i < IncomingLinks.Count; i++)
					{
						IncomingLinks[i].Expand(
							this,
							true,
							this.Diagram.RecursiveExpand);
					}
				}
				else
				{
					for (int i = 0; i < OutgoingLinks.Count; i++)
					{
						OutgoingLinks[i].Expand(
							this,
							false,
							this.Diagram.RecursiveExpand);
					}
				}

				// The layout of the adorner is updated at once, so its children reflect the new
				// state.
				if (Adorner != null)
					Adorner.UpdateLayout();
			}
		}

		public bool Expandable
		{
			get { return expandable; }
			set
			{
				// The button exists only while the node is expandable.
				if (expandable != value)
				{
					expandable = value;

					if (expandable)
						AddExpandButton();
					else
						RemoveExpandButton();
				}
			}
		}

		internal virtual void DoCollapse()
		{
			// Runs only when expanded. It clears the flag and walks one link direction, chosen by
			// ExpandOnIncoming as in DoExpand.
			if (expanded)
			{
				expanded = false;

				if (this.Diagram != null && this.Diagram.ExpandOnIncoming)
				{
					for (int i = 0; i < IncomingLinks.Count; i++)
					{
						IncomingLinks[i].Collapse(
							this,
							true);
					}
				}
				else
				{
					for (int i = 0; i < OutgoingLinks.Count; i++)
					{
						OutgoingLinks[i].Collapse(
						  OutgoingLinks[i].Origin,
						  false);
					}
				}

				if (Adorner != null)
					Adorner.UpdateLayout();
			}
		}

		public AdjustmentHandles EnabledHandles
		{
			get { return enabledHandles; }
			set
			{
				// When handles are currently drawn, they are rebuilt so the shown set matches the
				// new mask.
				if (enabledHandles != value)
				{
					enabledHandles = value;

					if (handles != null)
						ResetHandles();
				}
			}
		}

		public bool Obstacle
		{
			get { return obstacle; }
			set
			{
				if (obstacle != value)
				{
					obstacle = value;
				}
			}
		}

		public override bool ContainsPoint(Point point)
		{
			// A node outside a diagram contains no point.
			if (this.Diagram != null)
			{
				// The point is converted to root coordinates for the visual-tree hit test. The
				// geometry test receives the original point and is tried when the tree finds
				// nothing.
				Point p = Utilities.ToRoot(this.Diagram.DocumentPlane, point);
				return System.Windows.Media.VisualTreeHelper.FindElementsInHostCoordinates(p, this).GetEnumerator().MoveNext() || GeometryContainsPoint(point);
			}

			return false;
		}

		internal virtual bool GeometryContainsPoint(Point point)
		{
			// The base geometry is the unrotated bounds rectangle.
			return Bounds.Contains(point);
		}

		public bool AllowIncomingLinks
		{
			get { return allowIncomingLinks; }
			set { allowIncomingLinks = value; }
		}

		public bool AllowOutgoingLinks
		{
			get { return allowOutgoingLinks; }
			set { allowOutgoingLinks = value; }
		}

		/// <summary>
		/// Determines whether links of the specified type are
		/// accepted by the node.
		/// </summary>
		public virtual bool AcceptLinks(bool outgoing)
		{
			// outgoing true checks AllowOutgoingLinks and false checks AllowIncomingLinks.
			if (outgoing && !AllowOutgoingLinks)
				return false;
			else if (!outgoing && !AllowIncomingLinks)
				return false;

			return true;
		}

		/// <summary>
		/// Called by the Diagram software during an 
		/// item drag operation.
		/// </summary>
		public virtual bool OnDragOver(DiagramItem item)
		{
			// By default the node does not react to items dragged over it.
			return false;
		}

		/// <summary>
		/// Called by the Diagram software during an 
		/// item drag operation.
		/// </summary>
		public virtual void OnDragOut(DiagramItem item)
		{

		}

		/// <summary>
		/// Called by the Diagram software during an 
		/// item drag and drop operation.
		/// </summary>
		public virtual bool OnDropOver(DiagramItem item)
		{
			return false;
		}

		public ContainerNode Container
		{
			// The setter is internal, so only code in this assembly attaches a node to a
			// container.
			get { return container; }
			internal set { container = value; }
		}

		public override bool HitTestHandle(Point pt, ref int handle)
		{
			// Without a Parent no handle can be hit.
			if (Parent == null)
				return false;

			// Hit testing uses the current bounds, rotation, enabled mask and handle style, and
			// the diagram's handle size and unit.
			return Utilities.PointInHandle(pt, ref handle, Bounds,
				RotationAngle, EnabledHandles, 0,
				handlesStyle, this.Diagram.AdjustmentHandlesSize, this.Diagram.MeasureUnit);
		}

		private Point GetExpandButtonPos()
		{
			Rect r = Bounds;
			Rect r1 = new Rect(0, 0, r.Width, r.Height);

			// Without a button, (0,0) is returned and no size is set.
			if (expandButton == null)
				return new Point(0, 0);

			// The button is square, and its side length is set here in the node's measure unit.
			double length = Constants.GetExpandButtonSize(MeasureUnit);
			expandButton.Width = length;
			expandButton.Height = length;

			Point p = new Point(0, 0);

			// Without a diagram, the position falls back to enum value 0. A value not listed below
			// leaves the button at (0,0).
			switch ((ExpandButtonPosition)
				(this.Diagram != null ? (int)this.Diagram.ExpandButtonPosition : (int)0))
			{
				case ExpandButtonPosition.OuterRight:

					// Example: for a 100 by 40 node and a length of 12, OuterRight gives X = 100 +
					// 4 = 104 and Y = 20 - 6 = 14.
					p.X = r1.Right + length / 3;
					p.Y = r1.Top + r1.Height / 2 - length / 2;
					break;

				case ExpandButtonPosition.OuterLowerRight:

					p.X = r1.Right + length / 3;
					p.Y = r1.Bottom - length;
					break;

				case ExpandButtonPosition.OuterUpperRight:

					p.X = r1.Right + length / 3;
					p.Y = r1.Top;
					break;

				case ExpandButtonPosition.OuterBottom:

					p.X = r1.Left + r1.Width / 2 - length / 2;
					p.Y = r1.Bottom + length / 3;
					break;

				case ExpandButtonPosition.OuterLeft:

					p.X = r1.Left - length / 3 - length;
					p.Y = r1.Top + r1.Height / 2 - length / 2;
					break;

				case ExpandButtonPosition.OuterLowerLeft:

					p.X = r1.Left - length / 3 - length;
					p.Y = r1.Bottom - length;
					break;

				case ExpandButtonPosition.OuterUpperLeft:

					p.X = r1.Left - length / 3 - length;
					p.Y = r1.Top;
					break;

				case ExpandButtonPosition.OuterTop:

					p.X = r1.Left + r1.Width / 2 - length / 2;
					p.Y = r1.Top - length / 3 - length;
					break;

			}// switch

			return p;
		}

		protected internal override void OnMeasureUnitChanged()
		{
			UpdateExpandButton();
		}
		#endregion
		#region Deletion

		protected internal override void OnRemove()
		{
			base.OnRemove();

			// Removing the node also takes it out of its container's children and clears the back
			// reference.
			if (container != null)
			{
				container.Children.Remove(this);
				container = null;
			}
		}

		#endregion
		#region Constraints

		/// <summary>
		/// Returns the constraints on the node size.
		/// </summary>
		public NodeConstraints Constraints
		{
			get { return constraints; }
			// A null value is replaced by a default instance, so constraints is never null;
			// UpdateRect and CheckKeepInsideParent read it without a check.
			set { constraints = value == null ? new NodeConstraints() : value; }
		}

		private static Rect MakeRect(double x1, double y1, double x2, double y2)
		{
			return Utilities.FromLTRB(x1, y1, x2, y2);
		}

		private bool ShouldKeepInsideParent()
		{
			bool result = false;

			if (constraints.KeepInsideParent && container != null)
			{
				DiagramNode owner = container;
				if (owner != null && owner.KeepChildrenInside())
					result = true;
			}

			return result;
		}

		internal virtual bool KeepChildrenInside()
		{
			// Containers may override this; the base node always answers true.
			return true;
		}

		#endregion
		#region Template support

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			Panel adorner = Adorner;
			// Anchor visuals and the expand button created before the template existed are placed
			// into the adorner now, and anchor visibility is recomputed.
			if (adorner != null)
			{
				// Anchors
				Utilities.AddAllSafe(adorner.Children, anchorPointVisuals);
				UpdateAnchorVisibility();

				// ExpandButton
				if (expandButton != null)
					Utilities.EnsureChild(expandButton, adorner);
			}
		}

		protected internal override DiagramItemState SaveState()
		{
			// SaveState casts the base result to DiagramNodeState, so CreateState must keep
			// returning that type.
			DiagramNodeState state = (DiagramNodeState)base.SaveState();
			state.bounds = Bounds;
			state.anchorPattern = anchorPattern;
			state.expanded = expanded;
			state.expandable = expandable;
			state.enabledHandles = enabledHandles;
			state.obstacle = obstacle;
			state.allowIncomingLinks = allowIncomingLinks;
			state.allowOutgoingLinks = allowOutgoingLinks;
			// The snapshot gets its own copy of the constraints, so later edits do not change it.
			state.constraints = Constraints.Clone() as NodeConstraints;
			state.rotationAngle = RotationAngle;

			return state;
		}

		protected internal override void RestoreState(DiagramItemState itemState)
		{
			base.RestoreState(itemState);

			// The restored values go first into storage and fields; RestoreLocationState then
			// refreshes visuals, anchors and button in one pass.
			DiagramNodeState state = (DiagramNodeState)itemState;

			SetBoundsStorage(state.bounds);
			// Setting the pattern through the property rebuilds the anchor visuals for the
			// restored pattern.
			this.AnchorPattern = state.anchorPattern;
			// Expandable is set through the property, before the expanded field, so that the
			// button exists when ChangeButtonIcon runs at the end.
			Expandable = state.expandable;
			expanded = state.expanded;
			enabledHandles = state.enabledHandles;
			obstacle = state.obstacle;
			allowIncomingLinks = state.allowIncomingLinks;
			allowOutgoingLinks = state.allowOutgoingLinks;
			constraints = state.constraints.Clone() as NodeConstraints;
			// Setting RotationAngle through the property raises its callback when the value
			// changes, which rebuilds the render transform.
			RotationAngle = state.rotationAngle;

			// state is a DiagramNodeState, so this refreshes visuals, anchors and the expand
			// button from its bounds.
			RestoreLocationState(state);

			ChangeButtonIcon();
		}

		protected internal override DiagramItemState CreateState()
		{
			// Returns the node's own state type, which SaveState and RestoreState cast to.
			return new DiagramNodeState();
		}

		#endregion

		#region Reflexive link creation

		/// <summary>
		/// Initializes a link to be reflexive, that is, having the same origin and
		/// destination node.
		/// </summary>
		/// <param name="action">Indicates whether the link belongs to a linking
		/// interaction and has not yet been fully initialized. When this parameter
		/// is false, the method acts as a normal link initializer.</param>
		/// <param name="link">The link to be initialized.</param>
		protected internal virtual void SetReflexive(Action action, DiagramLink link)
		{
			// Change style
			link.Style = LinkStyle.Bezier;
			// A one-segment Bezier has four control points: both ends sit at the top-middle of the
			// origin node and the two inner points shape the loop.
			link.SegmentCount = 1;

			// The geometry is based on the origin node; for a reflexive link that is also the
			// destination.
			DiagramNode node = link.OriginConnection.Node;

			// Set the new source and destination
			Point topIntr = node.GetTopMiddleIntr();

			// Both ends sit on the top-middle outline point, which follows the node's rotation.
			link.ControlPoints[0] = link.ControlPoints[3] = topIntr;

			// Reconstruct the reflexive link
			Vector node2dia = Utilities.UnitVector(node.RotationAngle);
			double hgt = Constants.GetReflHth();
			// pt0 lies hgt away from the top point along Utilities.Left of the node's rotated x
			// axis, and the two inner control points are spread width2 to either side of it.
			Point pt0 = Utilities.Forward(topIntr, Utilities.Left(node2dia), hgt);
			double width2 = Constants.GetReflWth2();
			Point pt2 = Utilities.Forward(pt0, node2dia, width2);
			Point pt1 = Utilities.Forward(pt0, -node2dia, width2);

			// The inner points are assigned in the order pt2 then pt1, one on each side of pt0
			// along the node's x axis.
			link.ControlPoints[1] = pt2;
			link.ControlPoints[2] = pt1;
		}

		// node has items.
		internal virtual bool HasItems
		{
			// The base node reports no nested items.
			get { return false; }
		}

		#endregion
		#region Data members

		/// <summary>
		/// Links that start here; a reflexive link is in both this and incomingLinks.
		/// </summary>
		private DiagramLinkCollection outgoingLinks;
		private DiagramLinkCollection incomingLinks;
		private AnchorPattern anchorPattern;
		private bool expanded;
		private ExpandButton expandButton;
		private bool expandable;
		private AdjustmentHandles enabledHandles;
		private bool allowIncomingLinks;
		private bool allowOutgoingLinks;
		private ContainerNode container;
		private Brush expandButtonBrush;
		/// <summary>
		/// The item-to-diagram transform at drag start; UpdateRect reads it for the original
		/// corners on every move.
		/// </summary>
		private Matrix oldToDiagram;
		/// <summary>
		/// The Path visuals for the anchor pattern's points, in the same order as the points.
		/// </summary>
		private List<Path> anchorPointVisuals = new List<Path>();

		/// <summary>
		/// True only while a button click toggles Expanded, so the diagram can tell clicks from
		/// programmatic changes.
		/// </summary>
		private bool isExpandButtonClicked = false;

		/// <summary>
		/// Index i here is the handle index used in Tags, GetHandlePositions and CanModify's bit
		/// test.
		/// </summary>
		static AdjustmentHandles[] allAdjustmentHandles =
			new AdjustmentHandles[] {
				AdjustmentHandles.ResizeTopLeft,
				AdjustmentHandles.ResizeTopRight,
				AdjustmentHandles.ResizeBottomRight,
				AdjustmentHandles.ResizeBottomLeft,
				AdjustmentHandles.ResizeTopCenter,
				AdjustmentHandles.ResizeMiddleRight,
				AdjustmentHandles.ResizeBottomCenter,
				AdjustmentHandles.ResizeMiddleLeft,
				AdjustmentHandles.Move,
				AdjustmentHandles.Rotate
			};

		/// <summary>
		/// The default 0,0,50,50 matches what the constructors set, and OnBoundsChanged runs for
		/// direct sets of Bounds.
		/// </summary>
		public static DependencyProperty BoundsProperty =
			DependencyProperty.Register("Bounds", typeof(Rect), typeof(DiagramNode),
			new PropertyMetadata(new Rect(0, 0, 50, 50), OnBoundsChanged));
		/// <summary>
		/// The owner type is DiagramItem, which is why RotationAngleChanged checks that the object
		/// is a DiagramNode.
		/// </summary>
		public static readonly DependencyProperty RotationAngleProperty =
			DependencyProperty.Register("RotationAngle", typeof(double), typeof(DiagramItem),
			new PropertyMetadata((double)0, RotationAngleChanged));

		/// <summary>
		/// The constructors set this to true or copy it, so false is only the value before they
		/// run.
		/// </summary>
		bool obstacle = false;

		/// <summary>
		/// Starts with a default instance; the prototype constructor and RestoreState replace it
		/// with clones.
		/// </summary>
		NodeConstraints constraints = new NodeConstraints();

		#endregion
	}
}
