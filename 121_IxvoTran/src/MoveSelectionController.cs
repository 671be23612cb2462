/*
 * Moves the current selection as one drag. A press starts an InteractionState on Diagram.Selection
 * with the Move handle. Each move validates the point, sets the cursor, and then either updates
 * the drag or cancels it. Release completes the move when the interaction allows the point.
 * OnCancel and a drag cancel both go through InteractionState.Cancel, clear the state and repaint.
 */
using System.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using IxvoTran.Diagramming.WinForms;
using IxvoTran.Diagramming.WinForms.Controllers;
using Pen = System.Drawing.Pen;
using SolidBrush = System.Drawing.SolidBrush;

class MoveSelectionController : SinglePointerController
{
	#region Constructor

	public MoveSelectionController(Diagram diagram)
	{
		Diagram = diagram;
		firstPoint = new PointF();
	}

	#endregion

	#region Overrides

	public override void OnPointerDown(PointerInfo info)
	{
		base.OnPointerDown(info);

		PointF docPoint = info.CurrentPoint;

		this.firstPoint = docPoint;

		mInteraction = new InteractionState(
			Diagram.Selection, NodeAdjustmentHandle.Move,
			Action.Modify);
		mInteraction.Start(docPoint, Diagram);
	}

	public override void OnPointerMove(PointerInfo info)
	{
		base.OnPointerMove(info);

		if (isCancelled || mInteraction == null)
			return;

		Diagram diag = this.Diagram;
		PointF docPoint = info.CurrentPoint;

		mInteraction.ValidateAndSetCursor(docPoint, Diagram);

		// Once the drag is cancelled, mInteraction is null, so the null check above makes every
		// later move and the release return early.
		if (mInteraction.ShouldCancelDrag())
		{
			mInteraction.Cancel(diag);
			mInteraction = null;
			diag.Invalidate();
			return;
		}

		mInteraction.Update(docPoint, diag);
	}

	/// <summary>
	/// Overrides PointerController.OnPointerUp.
	/// Performs operations that finalize current interaction.
	/// </summary>
	/// <param name="info">Information about user's input.</param>
	public override void OnPointerUp(PointerInfo info)
	{
		base.OnPointerUp(info);

		if (isCancelled || mInteraction == null)
			return;

		PointF currPoint = info.CurrentPoint;

		// A release point the interaction does not allow cancels it rather than completing the
		// move.
		if (!mInteraction.IsAllowed(currPoint))
		{
			mInteraction.Cancel(Diagram);
			return;
		}

		mInteraction.Complete(currPoint, Diagram);
	}

	public override void OnCancel(PointerInfo info)
	{
		base.OnCancel(info);
		// The null check makes a second cancel, or a cancel after a drag cancel, do nothing.
		if (mInteraction != null)
		{
			mInteraction.Cancel(Diagram);
			mInteraction = null;
			Diagram.Invalidate();
		}
	}

	public override void DrawInteraction(IGraphics graphics)
	{
		base.DrawInteraction(graphics);
	}

	private Diagram Diagram
	{
		get { return diag; }
		set { diag = value; }
	}

	#endregion

	#region Related classes

	/// <summary>
	/// Holds the bounds and colors of a rubber frame and paints it with Draw. A new frame has a
	/// dark slate blue border of thickness 0 and a light steel blue fill at alpha 100 of 255, so
	/// the diagram shows through the fill.
	/// </summary>
	class SelectionFrame
	{
		#region properties

		/// <summary>
		/// Coordinates of the rubber frame.
		/// </summary>
		public RectangleF Bounds
		{
			get { return frameBounds; }
			set { frameBounds = value; }
		}

		/// <summary>
		/// Thickness of the rubber frame border.
		/// </summary>
		public float StrokeThickness
		{
			get { return strokeThickness; }
			set { strokeThickness = value; }
		}

		/// <summary>
		/// Color of the rubber frame's border.
		/// </summary>
		public Color StrokeColor
		{
			get { return strokeColor; }
			set { strokeColor = value; }
		}

		/// <summary>
		/// Color with which the rubber frame is filled. 
		/// </summary>
		public Color FillColor
		{
			get { return fillColor; }
			set { fillColor = value; }
		}

		#endregion

		#region Variables

		RectangleF frameBounds;
		float strokeThickness;
		Color strokeColor;
		Color fillColor;

		#endregion

		#region Constructor		

		public SelectionFrame()
		{
			this.StrokeColor = Color.DarkSlateBlue;
			this.FillColor = Color.FromArgb(100, Color.LightSteelBlue);
			this.StrokeThickness = 0;
		}

		#endregion

		internal void Draw(IGraphics g)
		{
			// The pen and brush are created on each call and disposed by the using blocks. The
			// fill is drawn first, so the border is painted over it.
			using (Pen stroke = new Pen(StrokeColor, StrokeThickness))
			using (SolidBrush fill = new SolidBrush(FillColor))
			{
				g.FillRectangle(fill, Bounds);
				g.DrawRectangle(stroke, Bounds);
			}
		}
	}

	#endregion

	#region Variables
	/// <summary>
	/// Diagram object associated with this controller.
	/// </summary>
	private Diagram diag;
	PointF firstPoint;
	InteractionState mInteraction;

	#endregion
}
