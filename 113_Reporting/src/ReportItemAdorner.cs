/*
 * Provides the design-time adorner for report items: it draws the selection frame and grab
 * handles, maps mouse positions to handles, turns drags into new bounds or a new rotation angle,
 * and adds a verb that edits the item's border. HitTest stores a handle sentinel, or
 * SentinelObject for the body, in the hit context; GetCursor, DrawConnector and SetBounds then
 * branch on that same object by identity. DrawConnector (live preview) and SetBounds (commit)
 * share CalculateDrag and the same rotation correction, so the outline drawn during a drag matches
 * the result. The mouse is mapped through RotatePoint with the negated angle, so every edge
 * calculation works on the unrotated rectangle. BoundingBox converts Percent and AspectX
 * horizontal units to and from absolute values using the parent's bounds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using IxvoTran.Reporting;
using IxvoTran.Reporting.Design;

/// <summary>
/// Provides a base for building advanced UI-enabled designers for report items.
/// </summary>
/// <remarks>
/// The ReportItem designer provides visual representation of the
/// report item components in design mode. Implements methods used
/// to render the selection handles and resize/move/rotate the item with the mouse.<br />
/// You can extend this designer to provide additional runtime
/// behaviors for the Item.
/// </remarks>
internal class ReportItemAdorner : ReportItemDesigner
{
    /// <summary>
    /// Initializes the designer with the specified component.
    /// </summary>
    /// <param name="component">A reference to a <see cref="T:System.ComponentModel.IComponent"></see> object.</param>
    public override void Initialize(IComponent component)
    {
        // The base designer is initialized first so that Verbs and the component are available
        // before the verb is added.
        base.Initialize(component);

        // The verb runs OnVerbOptions. The image stored under the Msg_VerbImage key and the
        // description travel with the verb for whatever UI displays it.
        DesignerVerb dv = new DesignerVerb(
            ResourceStrings.GetString("Options"), new EventHandler(OnVerbOptions),
            DesignerCommands.CommandZero);
        dv.Properties[ResourceStrings.GetString("Msg_VerbImage")] = Resources.Border;
        dv.Description = ResourceStrings.GetString("Msg_ChangeBorderOptions");
        Verbs.Add(dv);
    }

    #region Member Front-ends
    #region Event Handlers
    /// <summary>
    /// Opens a modal border editor for the component's Border property and writes the result back
    /// only when the dialog returns OK.
    /// </summary>
    void OnVerbOptions(object sender, EventArgs e)
	{
		IDesignerHost dh = DesignerHost;
		// With no designer host or root component there is nothing to edit, so the handler returns
		// silently.
		if (dh == null) return;

        if (dh.RootComponent == null) return;

        // Obtain a reference to property whose value will be edited
        PropertyDescriptor descriptor =
            GetPropertyDescriptor(Component, ResourceStrings.GetString("Prop_Border"));
        // If the component has no property under the Prop_Border key, no dialog is shown.
        if (descriptor == null) return;

        // Create a dialog for editing border appearance
        BorderEditorForm borderForm =
            new BorderEditorForm();

        // Initialize the dialog with the current border property values
        Border border = descriptor.GetValue(Component) as Border;
		// The dialog edits a clone, so cancelling leaves the component's border untouched. A null
		// or non-Border value starts the editor from a new Border.
		borderForm.Border = border != null ? border.Clone() as Border
			: new Border();

        // Display the dialog modally
        IUIService uiService = dh.GetService(
            typeof(IUIService)) as IUIService;
        // owner stays null when no IUIService is available, and ShowDialog then uses its default
        // owner.
        IWin32Window owner = null;
        if (uiService != null)
            owner = uiService.GetDialogOwnerWindow();

        // Setting the value through the property descriptor, instead of on the object itself,
        // makes the change go through the component's property.
        if (borderForm.ShowDialog(owner) == DialogResult.OK)
        {
            // Commit changes
            descriptor.SetValue(Component, borderForm.Border);
        }
        // The form is disposed after the dialog closes, whatever the result.
        borderForm.Dispose();
    }
    #endregion

    #region GHandles Pick, Move & Resize

	/// <summary>
	/// Each handle is a distinct static object that is compared only by reference, as a HitGlyph
	/// token. Static readonly means every adorner instance shares the same tokens.
	/// </summary>
	private static readonly object Handle_Left = new object();
	private static readonly object Handle_Up = new object();
	private static readonly object Handle_Right = new object();
	private static readonly object Handle_Down = new object();
	private static readonly object Handle_BottomRight = new object();
	private static readonly object Handle_BottomLeft = new object();
	private static readonly object Handle_UpLeft = new object();
	private static readonly object Handle_UpRight = new object();
	private static readonly object Handle_Rotate = new object();

    /// <summary>
    /// Each handle has its own bit, so EnabledHandles can switch any subset on or off.
    /// </summary>
    [FlagsAttribute]
    protected enum HandleFlags
    {
        None            = 0x00,
        South           = 0x01,
        West            = 0x02,
        East            = 0x04,
        North           = 0x08,
        SouthWest       = 0x10,
        SouthEast       = 0x20,
        NorthWest       = 0x40,
        NorthEast       = 0x80,
        /// <summary>
        /// Body allows picking the item to move it; Rotate allows the rotation knob above the top
        /// edge.
        /// </summary>
        Body            = 0x100,
        Rotate          = 0x200,

        /// <summary>
        /// 0x3FF sets all ten bits, from South (0x01) to Rotate (0x200).
        /// </summary>
        All             = 0x3FF,
    }

    /// <summary>
    /// HitTest and PaintSelection mask each handle against this value. A disabled handle is neither
    /// drawn nor hit. Derived adorners override it to restrict resizing.
    /// </summary>
    protected virtual HandleFlags EnabledHandles
    {
        get { return HandleFlags.All; }
    }

	/// <summary>
	/// The base returns false; derived adorners may override it.
	/// </summary>
	protected virtual bool ProportionalResize
	{
		get { return false; }
	}

    /// <summary>
    /// Called to check if the specific handle was picked.
    /// </summary>
    /// <param name="hit">Contains description of the mouse position</param>
    /// <returns>true if there's an handle at the specific position.</returns>
    public override bool HitTest(HitTestContext hit)
    {
		// The test point is mapped through RotatePoint by the negated angle about the item's
		// center. This lets the rectangle tests below use the unrotated bounds even when the item
		// is drawn rotated.
		float angle = RotationAngle;
		RectangleF bounds = BoundingBox;
		PointF center = new PointF(
			bounds.X + bounds.Width / 2,
			bounds.Y + bounds.Height / 2);
		PointF testPoint = new PointF(hit.X, hit.Y);
		if (angle != 0)
			testPoint = DrawingHelpers.RotatePoint(testPoint, center, -angle);

		// pickWidth is one screen unit converted by the hit context into document units, used as a
		// tolerance.
		float pickWidth = hit.TransformLength(1);

        // A selected item gets a larger pick zone, so handles that stick out past the edge still
        // count as hits on the item.
        if (IsSelected)
        {
            // inflate bounds by pick zone
            float pickRadius = hit.TransformLength(2 + AdornmentDimensions.Width / 2);
            bounds.Inflate(pickRadius, pickRadius);
            // inflate by half handle width to align handle outer edge with bbox.
            bounds.Width  += pickWidth;
            bounds.Height += pickWidth;
        }

		// itemBounds is the base for handle positions. It is inflated separately from bounds, so
		// the handle rectangles do not depend on the larger pick zone above.
		RectangleF itemBounds = BoundingBox;
		itemBounds.Inflate(2 * pickWidth, 2 * pickWidth);
		itemBounds.Width += pickWidth;
		itemBounds.Height += pickWidth;

		// The rotate knob lies above the top edge and therefore outside bounds. It must be tested
		// before the containment check below, which would otherwise reject it.
		if (CanRotate && IsSelected)
		{
			float rotateAspect = hit.TransformLength(RotateHandleDimensions.Width / 2);
			float rotateRadius = hit.TransformLength(RotateHandleDimensions.Width);

			// The 16-unit offset converted by PtoU matches the offset PaintSelection uses to draw
			// the knob, so the hit area and the drawn knob coincide.
			float offset = TransformService.PtoU(16);
			RectangleF rotateHandle = new RectangleF(
				itemBounds.X + itemBounds.Width / 2 - rotateAspect,
				itemBounds.Y - offset - rotateAspect,
				rotateRadius, rotateRadius);

			// When Locked, HitElement is still set and true is returned, so the item can be
			// selected, but HitGlyph is not set. SetBounds also returns early when Locked.
			if (rotateHandle.Contains(testPoint) && (EnabledHandles & HandleFlags.Rotate) > 0)
			{
				hit.HitElement = Component;
				if (!Locked) hit.HitGlyph = Handle_Rotate;
				return true;
			}
		}

		if (!bounds.Contains(testPoint))
			return false;

        hit.HitElement = Component;
		// An unselected item has no handles, so any point inside counts as the body. It returns
		// true either way; only the glyph depends on the Body flag.
		if (!IsSelected)
		{
			if ((EnabledHandles & HandleFlags.Body) > 0)
			{
				if (!Locked) hit.HitGlyph = SentinelObject;
				return true;
			}
            return true;
		}

		// handle is a square of AdornmentDimensions.Width converted to document units and centered
		// on each anchor point. It is moved in turn: NW, SW, SE, NE corners, then N, S, W, E
		// mid-edges. Corners win where they overlap an edge handle.
		float pickLength = hit.TransformLength(AdornmentDimensions.Width / 2);
		float handleWidth = hit.TransformLength(AdornmentDimensions.Width);
		RectangleF handle = new RectangleF(
			itemBounds.X - pickLength, itemBounds.Y - pickLength,
			handleWidth, handleWidth);

		if (handle.Contains(testPoint) && (EnabledHandles & HandleFlags.NorthWest) > 0)
		{
			if (!Locked) hit.HitGlyph = Handle_UpLeft;
			return true;
		}

		handle.Y = itemBounds.Bottom - pickLength;
		if (handle.Contains(testPoint) && (EnabledHandles & HandleFlags.SouthWest) > 0)
		{
			if (!Locked) hit.HitGlyph = Handle_BottomLeft;
			return true;
		}

		handle.X = itemBounds.Right - pickLength;
		if (handle.Contains(testPoint) && (EnabledHandles & HandleFlags.SouthEast) > 0)
		{
			if (!Locked) hit.HitGlyph = Handle_BottomRight;
			return true;
		}

		handle.Y = itemBounds.Top - pickLength;
		if (handle.Contains(testPoint) && (EnabledHandles & HandleFlags.NorthEast) > 0)
		{
			if (!Locked) hit.HitGlyph = Handle_UpRight;
			return true;
		}

		handle.X = itemBounds.Left + itemBounds.Width / 2 - pickLength;
		if (handle.Contains(testPoint) && (EnabledHandles & HandleFlags.North) > 0)
		{
			if (!Locked) hit.HitGlyph = Handle_Up;
			return true;
		}

		handle.Y = itemBounds.Bottom - pickLength;
		if (handle.Contains(testPoint) && (EnabledHandles & HandleFlags.South) > 0)
		{
			if (!Locked) hit.HitGlyph = Handle_Down;
			return true;
		}

		handle.X = itemBounds.Left - pickLength;
		handle.Y = itemBounds.Top + itemBounds.Height / 2 - pickLength;
		if (handle.Contains(testPoint) && (EnabledHandles & HandleFlags.West) > 0)
		{
			if (!Locked) hit.HitGlyph = Handle_Left;
			return true;
		}

		handle.X = itemBounds.Right - pickLength;
		if (handle.Contains(testPoint) && (EnabledHandles & HandleFlags.East) > 0)
		{
			if (!Locked) hit.HitGlyph = Handle_Right;
			return true;
		}

		// A point inside a selected item that misses every handle is a body hit. It returns true
		// even when Body is disabled, just without a glyph.
		if ((EnabledHandles & HandleFlags.Body) > 0)
		{
			if (!Locked) hit.HitGlyph = SentinelObject;
			return true;
		}

		return true;
	}

	/// <summary>
	/// Gets the value of the BoundingBox property for the attached component.
	/// </summary>
	[Browsable(false), DesignOnly(true), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
	public override RectangleF BoundingBox
	{
		get
		{
			// loc is a copy, so the percent conversion below changes only the returned rectangle,
			// not the component.
			Location loc = (Component as ReportItem).Location;

			// For Percent or AspectX, X is stored as a percentage of the parent's width. Example:
			// parent width 200 and X 25 give X = 200 * 25 / 100 = 50.
			if (loc.XUnit == MeasureUnit.Percent || loc.XUnit == MeasureUnit.AspectX)
			{
				IComponent parent = Parent;
				if (parent != null)
				{
					PropertyDescriptor parentBounds = GetPropertyDescriptor(parent, ResourceStrings.GetString("Prop_Bounds"));
					if (parentBounds != null)
					{
						RectangleF rcParentBounds = (RectangleF)parentBounds.GetValue(parent);
						loc.X = rcParentBounds.Width * loc.X / 100;
					}
				}
			}

			Dimension? dim = (Component as ReportItem).Size;
			// A null Size falls back to Report.DefaultItemSize, the same default the setter uses
			// when comparing.
			Dimension size = dim.HasValue ? dim.GetValueOrDefault() : Report.DefaultItemSize;
			if (size.WidthUnit == MeasureUnit.Percent)
			{
				IComponent parent = Parent;
				if (parent != null)
				{
					PropertyDescriptor parentBounds = GetPropertyDescriptor(parent, ResourceStrings.GetString("Prop_Bounds"));
					if (parentBounds != null)
					{
						RectangleF rcParentBounds = (RectangleF)parentBounds.GetValue(parent);
						// Percent width is a share of the parent's full width. Example: parent 200
						// and width 30 give 60.
						size.Width = rcParentBounds.Width * size.Width / 100;
					}
				}
			}
			else if (size.WidthUnit == MeasureUnit.AspectX)
			{
				IComponent parent = Parent;
				if (parent != null)
				{
					PropertyDescriptor parentBounds = GetPropertyDescriptor(parent, ResourceStrings.GetString("Prop_Bounds"));
					if (parentBounds != null)
					{
						RectangleF rcParentBounds = (RectangleF)parentBounds.GetValue(parent);
						// AspectX width is a percentage of the space left to the right of the
						// already converted X. Example: parent 200, X 50 and width 40 give (200 -
						// 50) * 40 / 100 = 60.
						size.Width = (rcParentBounds.Width - loc.X) * size.Width / 100;
					}
				}
			}

			return new RectangleF(loc, size);
		}
		set
		{
			// The setter reverses the getter's conversions, so values dragged in absolute units
			// are stored back in the units the item already used.
			PropertyDescriptor locationProperty = GetPropertyDescriptor(Component, ResourceStrings.GetString("Prop_Location"));
			if (locationProperty != null)
			{
				// Only a property of type Location is updated; any other type leaves the location
				// unchanged.
				if (locationProperty.PropertyType == typeof(Location))
				{
                    Location newLocation = new Location(value.X, value.Y);
					Location oldLocation = (Location)locationProperty.GetValue(Component);

					if (oldLocation.XUnit == MeasureUnit.Percent || oldLocation.XUnit == MeasureUnit.AspectX)
					{
						IComponent parent = ResizeParentRef;
						if (parent != null)
						{
							PropertyDescriptor parentBounds = GetPropertyDescriptor(parent, ResourceStrings.GetString("Prop_Bounds.Width"));
							if (parentBounds != null)
							{
								RectangleF rcParentBounds = (RectangleF)parentBounds.GetValue(parent);
								// Inverse of the getter: an absolute X of 50 in a parent 200 wide
								// is stored as 50 * 100 / 200 = 25, keeping the old XUnit.
								newLocation.X = newLocation.X * 100 / rcParentBounds.Width;
								newLocation.XUnit = oldLocation.XUnit;
							}
						}
					}

					// The vertical unit is always carried over unchanged; only X gets a
					// conversion.
					newLocation.YUnit = oldLocation.YUnit;

					// The value is written only when it differs, so a drag that produced no change
					// does not set the property.
					if (oldLocation != newLocation)
						locationProperty.SetValue(Component, newLocation);
				}
			}

			PropertyDescriptor sizeProperty = GetPropertyDescriptor(Component, ResourceStrings.GetString("Prop_Size"));
			// The size property is handled only when its type is Dimension?; null old values are
			// compared against Report.DefaultItemSize.
			if (sizeProperty != null && sizeProperty.PropertyType == typeof(Dimension?))
			{
				Dimension newDimension = new Dimension(value.Width, value.Height);
				Dimension? oldDimension = (Dimension?)sizeProperty.GetValue(Component);
				if (!oldDimension.HasValue)
					oldDimension = Report.DefaultItemSize;

				Dimension dims = oldDimension.Value;
				if (dims.WidthUnit == MeasureUnit.Percent)
				{
					IComponent parent = ResizeParentRef;
					if (parent != null)
					{
						PropertyDescriptor parentBounds = GetPropertyDescriptor(parent, ResourceStrings.GetString("Prop_Bounds.Width"));
						if (parentBounds != null)
						{
							RectangleF rcParentBounds = (RectangleF)parentBounds.GetValue(parent);
							// Percent: a width of 60 in a parent 200 wide is stored as 60 * 100 /
							// 200 = 30.
							newDimension.Width = newDimension.Width * 100 / rcParentBounds.Width;

							dims = oldDimension.Value;
							newDimension.WidthUnit = dims.WidthUnit;
						}
					}
				}
				else if (dims.WidthUnit == MeasureUnit.AspectX)
				{
					IComponent parent = ResizeParentRef;
					if (parent != null)
					{
						PropertyDescriptor parentBounds = GetPropertyDescriptor(parent, ResourceStrings.GetString("Prop_Bounds.Width"));
						if (parentBounds != null)
						{
							RectangleF rcParentBounds = (RectangleF)parentBounds.GetValue(parent);
							// AspectX divides by the space right of the new X. Example: width 60,
							// X 50 and parent 200 give 60 * 100 / 150 = 40. If X equals the parent
							// width, the width is stored as 0 instead of dividing by zero.
							if (rcParentBounds.Width - value.X != 0)
							{
								newDimension.Width = newDimension.Width * 100 / (rcParentBounds.Width - value.X);
							}
							else
								newDimension.Width = 0;

							dims = oldDimension.Value;
							newDimension.WidthUnit = dims.WidthUnit;
						}
					}
				}

				dims = oldDimension.Value;
				// As with YUnit, the height unit is always kept from the old value.
				newDimension.HeightUnit = dims.HeightUnit;

				if (oldDimension != newDimension)
					sizeProperty.SetValue(Component, newDimension);
			}
		}
	}

	/// <summary>
	/// Used by the BoundingBox setter to find the parent whose width the percentages refer to. The
	/// getter uses Parent directly, so an override changes only how dragged values are stored.
	/// </summary>
	protected virtual IComponent ResizeParentRef
	{
		get { return Parent; }
	}

	/// <summary>
	/// True if the component exposes a rotation angle property.
	/// </summary>
	private bool CanRotate
	{
		// Rotation is offered only when the component exposes a property under the
		// Prop_RotationAngle key; it controls the rotate knob in HitTest and PaintSelection.
		get { return GetComponentProperty(ResourceStrings.GetString("Prop_RotationAngle")) != null; }
	}

    /// <summary>
    /// Applies a drag of (dx, dy) to source according to which handle is held. ok reports whether
    /// the glyph moved any edge; the rotate handle and unknown glyphs leave it false.
    /// </summary>
    private RectangleF CalculateDrag(
        object hitGlyph, RectangleF source, float dx, float dy,
        out bool ok)
    {
        RectangleF result = source;
        SizeF grid = GridSizeInReportUnits;

		ok = false;

        // Left-side handles and the body move the left edge. With snapping, the new X is rounded
        // to the grid before the width is derived from it.
        if (hitGlyph == Handle_Left || hitGlyph == Handle_UpLeft || hitGlyph == Handle_BottomLeft || hitGlyph == SentinelObject)
        {
            ok = true;
            result.X += dx;
            if (SnapToGrid)
                result.X = DrawingHelpers.RoundToGrid(result.X, grid.Width);
        }

        if (hitGlyph == Handle_Up || hitGlyph == Handle_UpLeft || hitGlyph == Handle_UpRight || hitGlyph == SentinelObject)
        {
            ok = true;
            result.Y += dy;
            if (SnapToGrid)
                result.Y = DrawingHelpers.RoundToGrid(result.Y, grid.Height);
        }

        // Left handles keep the right edge fixed. Example: X 10 and width 100 dragged by dx 5 give
        // X 15 and width 110 - 15 = 95.
        if (hitGlyph == Handle_Left || hitGlyph == Handle_UpLeft || hitGlyph == Handle_BottomLeft)
        {
            ok = true;
            result.Width = source.Right - result.Left;
        }

        // Right-side handles grow the width directly and snap the width, not the right edge, to
        // the grid.
        if (hitGlyph == Handle_Right || hitGlyph == Handle_UpRight || hitGlyph == Handle_BottomRight)
        {
            ok = true;
            result.Width += dx;
            if (SnapToGrid)
                result.Width = DrawingHelpers.RoundToGrid(result.Width, grid.Width);
        }

        // Top handles keep the bottom edge fixed by deriving the height from the already moved Y.
        if (hitGlyph == Handle_Up || hitGlyph == Handle_UpLeft || hitGlyph == Handle_UpRight)
        {
            ok = true;
            result.Height = source.Bottom - result.Top;
        }

        if (hitGlyph == Handle_Down || hitGlyph == Handle_BottomLeft || hitGlyph == Handle_BottomRight)
        {
            ok = true;
            result.Height += dy;
            if (SnapToGrid)
                result.Height = DrawingHelpers.RoundToGrid(result.Height, grid.Height);
        }

        // The minimum size is 8 display units converted by PtoU, or 1 when no transform service
        // exists. This keeps a drag from collapsing or inverting the rectangle.
        float minItemSize = 1;
        IReportView
            transformService = TransformService;
        if (transformService != null)
            minItemSize = transformService.PtoU(8);

        // Right handles just clamp the width. Left handles also move X back to Right - min, so the
        // fixed right edge stays where it was.
        if (hitGlyph == Handle_BottomRight || hitGlyph == Handle_Right || hitGlyph == Handle_UpRight)
            result.Width = Math.Max(result.Width, minItemSize);
        else if (hitGlyph == Handle_UpLeft || hitGlyph == Handle_Left || hitGlyph == Handle_BottomLeft)
        {
            if (result.Width < minItemSize)
            {
                result.X = result.Right - minItemSize;
                result.Width = minItemSize;
            }
        }

        // The vertical clamp mirrors the horizontal one: bottom handles clamp the height, and top
        // handles keep the bottom edge fixed.
        if (hitGlyph == Handle_BottomLeft || hitGlyph == Handle_Down || hitGlyph == Handle_BottomRight)
            result.Height = Math.Max(result.Height, minItemSize);
        else if (hitGlyph == Handle_UpLeft || hitGlyph == Handle_Up || hitGlyph == Handle_UpRight)
        {
            if (result.Height < minItemSize)
            {
                result.Y = result.Bottom - minItemSize;
                result.Height = minItemSize;
            }
        }

        return result;
    }

    /// <summary>
    /// Called when the item is dragged to displace, resize or rotate it.
    /// </summary>
    /// <param name="hitGlyph">Specifies which part of the item is picked</param>
    /// <param name="dx">Horizontal mouse displacement from the previous call</param>
    /// <param name="dy">Vertical mouse displacement from the previous call</param>
    /// <param name="x">Current mouse X position</param>
    /// <param name="y">Current mouse Y position</param>
    public override void SetBounds(
        object hitGlyph, float dx, float dy, float x, float y)
    {
		// Locked items ignore drags; HitTest also withholds the glyph for them.
		if (Locked)
			return;

        IDesignerHost host = DesignerHost;
        if (host == null)
            return;

		RectangleF bounds = BoundingBox;
		PointF center = new PointF(
			bounds.X + bounds.Width / 2,
			bounds.Y + bounds.Height / 2);

		// The rotate knob sets the angle from the mouse position relative to the item's center
		// instead of resizing.
		if (hitGlyph == Handle_Rotate)
		{
			// The mouse position is converted through UtoP relative to the parent before the polar
			// conversion, when a transform service is present.
			Location parentLocation = new Location(x, y);
			IReportView transformService = TransformService;
			if (transformService != null)
				parentLocation = transformService.UtoP(Parent, parentLocation);

			float rotation = 0, radius = 0;
			IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(center, (PointF)parentLocation, ref rotation, ref radius);

            // Align zero degrees with up vector
			rotation = 90 - rotation;
            while (rotation < 0) rotation += 360;
            while (rotation > 360) rotation -= 360;

            PropertyDescriptor angle =
                GetComponentProperty(ResourceStrings.GetString("Prop_RotationAngle"));

            // The angle is written only when it changed, inside a named transaction that groups
            // the change as one undoable step.
            if (rotation != RotationAngle && angle != null)
            {
                // Change the rotation of the item
                DesignerTransaction transaction =
                    host.CreateTransaction(ResourceStrings.GetString("Msg_RotateReportItem")
                    + Component.Site.Name);
                try
                {
					angle.SetValue(Component, rotation);
					transaction.Commit();
                }
                finally
                {
                    // Disposing a transaction that was never committed cancels it, so a failing
                    // SetValue leaves no partial change.
                    if (transaction != null) ((IDisposable)transaction).Dispose();
                }
            }

			return;
		}

		// prevPosition is rebuilt from the current position minus the delta, so both ends of this
		// step can be mapped into the item's frame.
		PointF prevPosition = new PointF(x - dx, y - dy);
		
		// For a rotated item, the mouse delta is mapped through RotatePoint by the negated angle,
		// so dragging a handle moves it along the item's own axes. Body moves skip this because
		// they shift the item in document space.
		if (RotationAngle != 0 && hitGlyph != SentinelObject)
		{
			PointF position = new PointF(x, y);
			prevPosition = DrawingHelpers.RotatePoint(prevPosition, center, -RotationAngle);
			position = DrawingHelpers.RotatePoint(position, center, -RotationAngle);
			dx = position.X - prevPosition.X;
			dy = position.Y - prevPosition.Y;
		}
		
		RectangleF newBounds = CalculateDrag(hitGlyph, bounds, dx, dy, out bool ok);

		// The stored bounds are rotated about their own center when drawn. Resizing moves that
		// center, so the corners are rotated about the old center and then mapped back about the
		// new midpoint. This keeps the opposite, unmoved corner in place on screen.
		if (RotationAngle != 0 && hitGlyph != SentinelObject)
		{
			PointF rotAt = center;
			PointF a = new PointF(newBounds.Left, newBounds.Top);
			PointF b = new PointF(newBounds.Right, newBounds.Bottom);
			a = DrawingHelpers.RotatePoint(a, rotAt, RotationAngle);
			b = DrawingHelpers.RotatePoint(b, rotAt, RotationAngle);
			rotAt = new PointF((a.X + b.X) / 2, (a.Y + b.Y) / 2);
			a = DrawingHelpers.RotatePoint(a, rotAt, -RotationAngle);
			b = DrawingHelpers.RotatePoint(b, rotAt, -RotationAngle);
			newBounds = RectangleF.FromLTRB(a.X, a.Y, b.X, b.Y);
		}

		PropertyDescriptor boundsProp =
			GetComponentProperty(ResourceStrings.GetString("Prop_BoundingBox"));

		// Bounds are written only when CalculateDrag moved an edge and the component exposes
		// Prop_BoundingBox. Body moves and resizes get differently named transactions.
		if (ok && boundsProp != null)
		{
			DesignerTransaction transaction = null;

			if (hitGlyph == SentinelObject)
				transaction = host.CreateTransaction(ResourceStrings.GetString("Msg_MoveReportItem")
					+ Component.Site.Name);
			else
				transaction =

				host.CreateTransaction(ResourceStrings.GetString("Msg_ResizeReportItem")
					+ Component.Site.Name);
			// Disposal at the end of the using block cancels the transaction if SetValue throws
			// before Commit.
			using (transaction)
			{
				boundsProp.SetValue(Component, newBounds);
				transaction.Commit();
			}
		}
    }

    /// <summary>
    /// Returns the cursor to display over the specified handle.
    /// </summary>
    public override Cursor GetCursor(object hitGlyph)
    {
        // The body shows the move cursor and the rotate knob its own cursor; resize handles pick a
        // cursor by direction.
        if (hitGlyph == SentinelObject)
            return Cursors.SizeAll;

        if (hitGlyph == Handle_Rotate)
            return CursorResources.Rotate;

        // Each handle gets a direction in degrees, clockwise from east with y pointing down. The
        // item's rotation is added so the arrow follows the rotated edge. Example: Handle_Up (270)
        // on an item rotated 60 gives 330, which lies in 292.5–337.5 and shows SizeNESW.
        float angle = 0;

        if (hitGlyph == Handle_Left)
            angle = 180;
        if (hitGlyph == Handle_Right)
            angle = 0;
        if (hitGlyph == Handle_Up)
            angle = 270;
        if (hitGlyph == Handle_Down)
            angle = 90;
        if (hitGlyph == Handle_UpLeft)
            angle = 225;
        if (hitGlyph == Handle_BottomRight)
            angle = 45;
        if (hitGlyph == Handle_UpRight)
            angle = 315;
        if (hitGlyph == Handle_BottomLeft)
            angle = 135;

        angle += RotationAngle;

        // The loops bring the sum into 0–360; for example 45 + 350 = 395 becomes 35, giving
        // SizeNWSE.
        while (angle < 0)
            angle += 360;
        while (angle > 360)
            angle -= 360;

        // Eight 45-degree sectors centered on the handle directions; opposite sectors share a
        // cursor because the resize cursors are two-headed.
        if (angle >= 337.5f || angle <= 22.5f)
            return Cursors.SizeWE;
        else if (angle >= 22.5f && angle <= 67.5f)
            return Cursors.SizeNWSE;
        else if (angle >= 67.5f && angle <= 112.5f)
            return Cursors.SizeNS;
        else if (angle >= 112.5f && angle <= 157.5f)
            return Cursors.SizeNESW;
        else if (angle >= 157.5f && angle <= 202.5f)
            return Cursors.SizeWE;
        else if (angle >= 202.5f && angle <= 247.5f)
            return Cursors.SizeNWSE;
        else if (angle >= 247.5f && angle <= 292.5f)
            return Cursors.SizeNS;
        else if (angle >= 292.5f && angle <= 337.5f)
            return Cursors.SizeNESW;

        return Cursors.SizeAll;
    }

	/// <summary>
	/// Paints the selection frame and the handles of the item.
	/// </summary>
	/// <param name="g">Graphics to paint on</param>
	public override void PaintSelection(Graphics g)
	{
		// Only selected items get a frame and handles.
		if (!IsSelected)
			return;

		RectangleF bounds = BoundingBox;
		float angle = RotationAngle;

		// Adjust for line width
		PointF[] ptts = { new PointF(0, 0), new PointF(2, 2) };
		// Converts two device pixels into world units, because the point order maps from Device to
		// World. Inflating by that amount keeps the dashed frame just outside the item's own
		// content at any zoom.
		g.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, ptts);
		SizeF szLne = new SizeF(ptts[1].X - ptts[0].X, ptts[1].Y - ptts[0].Y);
		bounds.Inflate(szLne.Width, szLne.Height);

		// Align the rectangle to device pixels
		RectangleF bbox = DrawingHelpers.SnapRectangleToPixels(bounds, g);

		// Apply a rotation transformation matrix
		GraphicsState oldState = g.Save();
		// The rotation is applied between Save and Restore, so it affects only this frame and its
		// handles, not later painting.
		RotateGraphics(g, angle, bounds);

		// Render the block
		Pen p = new Pen(Color.Black, 0);
		p.DashPattern = new float[] { 1.5f, 1.5f };
		SmoothingMode oldMode = g.SmoothingMode;
		g.SmoothingMode = SmoothingMode.AntiAlias;
		g.DrawRectangle(p, bbox.X, bbox.Y, bbox.Width, bbox.Height);
		g.SmoothingMode = oldMode;
		p.Dispose();

		bounds.Width -= szLne.Width / 2;
		bounds.Height -= szLne.Height / 2;

		// Locked items show only the dashed frame, matching HitTest, which returns no handle glyph
		// for them.
		if (!Locked)
		{
			// Draw the handles without antialiasing
			oldMode = g.SmoothingMode;
			// Handles are drawn without antialiasing so their edges stay crisp on pixel
			// boundaries.
			g.SmoothingMode = SmoothingMode.None;

			// locationWithin walks clockwise around the snapped frame from top-left, changing one
			// coordinate at a time. Each handle is drawn only if its EnabledHandles bit is set.
			PointF locationWithin = bbox.Location;

			// Centered icons
			if ((EnabledHandles & HandleFlags.NorthWest) > 0)
				DrawingHelper.DrawHandle(g, locationWithin, AdornmentDimensions, IsPrimary, true);
			locationWithin.X = bbox.X + bbox.Width / 2;
			if ((EnabledHandles & HandleFlags.North) > 0)
				DrawingHelper.DrawHandle(g, locationWithin, AdornmentDimensions, IsPrimary, true);
			locationWithin.X = bbox.Right;
			if ((EnabledHandles & HandleFlags.NorthEast) > 0)
				DrawingHelper.DrawHandle(g, locationWithin, AdornmentDimensions, IsPrimary, true);
			locationWithin.Y = bbox.Y + bbox.Height / 2;
			if ((EnabledHandles & HandleFlags.East) > 0)
				DrawingHelper.DrawHandle(g, locationWithin, AdornmentDimensions, IsPrimary, true);
			locationWithin.Y = bbox.Bottom;
			if ((EnabledHandles & HandleFlags.SouthEast) > 0)
				DrawingHelper.DrawHandle(g, locationWithin, AdornmentDimensions, IsPrimary, true);
			locationWithin.X = bbox.X + bbox.Width / 2;
			if ((EnabledHandles & HandleFlags.South) > 0)
				DrawingHelper.DrawHandle(g, locationWithin, AdornmentDimensions, IsPrimary, true);
			locationWithin.X = bbox.X;
			if ((EnabledHandles & HandleFlags.SouthWest) > 0)
				DrawingHelper.DrawHandle(g, locationWithin, AdornmentDimensions, IsPrimary, true);
			locationWithin.Y = bbox.Y + bbox.Height / 2;
			if ((EnabledHandles & HandleFlags.West) > 0)
				DrawingHelper.DrawHandle(g, locationWithin, AdornmentDimensions, IsPrimary, true);

			if (CanRotate)
			{
                IReportView transformService = TransformService;
                // The knob sits 16 display units above the top edge, the same offset HitTest uses
                // for its hit area.
                float snapOffset = transformService.PtoU(16);

				locationWithin.X = bbox.X + bbox.Width / 2;
				locationWithin.Y = bbox.Y - snapOffset;
				if ((EnabledHandles & HandleFlags.Rotate) > 0)
					DrawingHelper.DrawHandle(g, locationWithin, RotateHandleDimensions, IsPrimary, true);
			}

			g.SmoothingMode = oldMode;
		}

		// Restore global transformation
		g.Restore(oldState);
	}

	/// <summary>
	/// Rotates the graphics around the center of the specified rectangle.
	/// </summary>
	/// <param name="g">Graphics to transform</param>
	/// <param name="angle">Rotation angle in degrees</param>
	/// <param name="bounds">Rectangle whose center is the pivot</param>
	protected void RotateGraphics(Graphics g, float angle, RectangleF bounds)
	{
		// Translating to the center, rotating and translating back turns the drawing about the
		// rectangle's center. Callers bracket this with Save/Restore, as PaintSelection does.
		g.TranslateTransform(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
		g.RotateTransform(angle);
		g.TranslateTransform(-(bounds.X + bounds.Width / 2), -(bounds.Y + bounds.Height / 2));
	}


    /// <summary>
    /// Retrieves the shape in local coordinates for hit-triggered testing.
    /// </summary>
    /// <returns>A Region object that represents the shape of the component.</returns>
    public override Region GetRegion()
    {
		// The region is the bounding box rotated about its center by RotationAngle. The matrix is
		// disposed here; the returned Region belongs to the caller.
		RectangleF bounds = BoundingBox;
        Region region = new Region(bounds);

        float angle = RotationAngle;
        if (angle != 0)
        {
            PointF center = new PointF(
                bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            using (Matrix matrix = new Matrix())
            {
                matrix.RotateAt(angle, center);
                region.Transform(matrix);
            }
        }

        return region;
    }

    #region Rendering
    /// <summary>
    /// Draws the live outline during a drag without changing the component. start is passed to
    /// CalculateDrag as dx and dy, so it carries the drag displacement, while end is the current
    /// mouse position.
    /// </summary>
    public override void DrawConnector(Graphics g, object hitGlyph, PointF start, PointF end)
    {
		if (Locked)
			return;

		RectangleF bounds = BoundingBox;
		PointF center = new PointF(
			bounds.X + bounds.Width / 2,
			bounds.Y + bounds.Height / 2);

		// For a rotated item and a handle drag, the previous position (end - start) and end are
		// both mapped through RotatePoint by the negated angle, and their difference becomes the
		// displacement in the item's frame, as SetBounds does.
		if (RotationAngle != 0)
		{
			if (hitGlyph != SentinelObject)
			{
				// Unrotate the opposing vertices according to the body's rotation angle
				PointF a = new PointF(end.X - start.X, end.Y - start.Y);
				a = DrawingHelpers.RotatePoint(a, center, -RotationAngle);
				PointF b = end;
				b = DrawingHelpers.RotatePoint(b, center, -RotationAngle);
				start = new PointF(b.X - a.X, b.Y - a.Y);
			}
		}

		bool ok;
		RectangleF newBounds = CalculateDrag(hitGlyph, bounds, start.X, start.Y, out ok);

		// The same corner correction as SetBounds, so the preview shows where the item will end up
		// when the drag is committed.
		if (RotationAngle != 0 && hitGlyph != SentinelObject)
		{
			// Recompute bounds so that it will rotate when the user releases the mouse button
			PointF rotAt = center;
			PointF a = new PointF(newBounds.Left, newBounds.Top);
			PointF b = new PointF(newBounds.Right, newBounds.Bottom);
			a = DrawingHelpers.RotatePoint(a, rotAt, RotationAngle);
			b = DrawingHelpers.RotatePoint(b, rotAt, RotationAngle);
			rotAt = new PointF((a.X + b.X) / 2, (a.Y + b.Y) / 2);
			a = DrawingHelpers.RotatePoint(a, rotAt, -RotationAngle);
			b = DrawingHelpers.RotatePoint(b, rotAt, -RotationAngle);
			newBounds = RectangleF.FromLTRB(a.X, a.Y, b.X, b.Y);
		}

		IReportView transformService = TransformService;
		// Without a transform service no aligned rectangle can be computed, so nothing is drawn.
		if (transformService == null)
			return;

		RectangleF safeBounds =
			transformService.GetAlignedItemLocation(
				Component, newBounds);

		// CalculateDrag leaves ok false for the rotate knob, so that case is allowed explicitly to
		// draw the outline turning with the mouse.
		if (ok || (hitGlyph == Handle_Rotate))
		{
			PointF grip =
				new PointF(
					safeBounds.X + safeBounds.Width / 2,
					safeBounds.Y + safeBounds.Height / 2);

			// Draw dragged box
			PointF a = new PointF(safeBounds.Left, safeBounds.Top);
			PointF b = new PointF(safeBounds.Right, safeBounds.Top);
			PointF c = new PointF(safeBounds.Left, safeBounds.Bottom);
			PointF d = new PointF(safeBounds.Right, safeBounds.Bottom);

			// Resizes and moves draw the outline at the item's current angle. The rotate knob uses
			// 90 minus the polar angle from the center to the mouse, the same conversion SetBounds
			// applies when it commits.
			float drawRotateOffset = RotationAngle;
			if (hitGlyph == Handle_Rotate)
			{
				float rotateAngle = 0, radius = 0;
                IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(
                    new PointF(safeBounds.X + safeBounds.Width / 2,
                        safeBounds.Y + safeBounds.Height / 2), end,
                    ref rotateAngle, ref radius);
				drawRotateOffset = 90 - rotateAngle;
			}

			a = DrawingHelpers.RotatePoint(a, grip, drawRotateOffset);
			b = DrawingHelpers.RotatePoint(b, grip, drawRotateOffset);
			c = DrawingHelpers.RotatePoint(c, grip, drawRotateOffset);
			d = DrawingHelpers.RotatePoint(d, grip, drawRotateOffset);

			// The four lines go top-left, top-right, bottom-right, bottom-left and back, which
			// closes the rotated outline.
			PointF src = a, dest = b;
			g.DrawLine(SelectionPen, src, dest);
			src = dest; dest = d;
			g.DrawLine(SelectionPen, src, dest);
			src = dest; dest = c;
			g.DrawLine(SelectionPen, src, dest);
			src = dest; dest = a;
			g.DrawLine(SelectionPen, src, dest);
		}
    }
    #endregion

    #endregion

    #endregion
}
