using System.Drawing;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.Manipulators
{
	/// <summary>
	/// Base class for custom size/shape indicators.
	/// This class must be inherited by user code to
	/// allow manipulation of individual diagram item.
	/// </summary>
	public abstract class Manipulator
	{
		/// <summary>
		/// Renders manipulator shape when the owner item is selected.
		/// </summary>
		/// <param name="graphics">Target graphics contect.</param>
		public abstract void Draw(IGraphics graphics);

		/// <summary>
		/// Computes a rectangle that must be updated when the manipulator changes.
		/// </summary>
		/// <param name="rect">A rectangle to update the repaint area.</param>
		public abstract void AddToRepaintRect(ref RectangleF rect);

		/// <summary>
		/// Called when the mouse button is pressed and released at some point.
		/// </summary>
		/// <param name="point">Mouse position.</param>
		public abstract void OnClick(PointF point);

		/// <summary>
		/// Should be implemented to determine if a point should be considered
		/// a part of the manipulator, e.g. by testing if the point is inside
		/// a bounding rectangle.
		/// </summary>
		/// <param name="pt">Mouse position.</param>
		/// <returns>True if the point is in the manipulator, false otherwise.</returns>
		public abstract bool HitTest(PointF pt);

		/// <summary>
		/// Called before a manipulator is drawn. If the method returns true, the
		/// diagram control will draw the manipulator only in the margins added by
		/// the manipulator itself to the owner item offsetted from its original
		/// location. This is a performance optimization.
		/// </summary>
		public abstract bool SupportClipping();

		#region Keyboard and mouse

		/// <summary>
		/// Called after a mouse press below a point added by NeedsMouseMessages.
		/// </summary>
		/// <param name="mousePosition">Mouse position.</param>
		public virtual void OnMouseDown(PointF mousePosition)
		{
		}

		/// <summary>
		/// Called after a mouse move below a point added by NeedsMouseMessages.
		/// </summary>
		/// <param name="mousePosition">Mouse position.</param>
		public virtual void OnMouseMove(PointF mousePosition)
		{
		}

		/// <summary>
		/// Called after a mouse release below a point added by NeedsMouseMessages.
		/// </summary>
		/// <param name="mousePosition">Mouse position.</param>
		public virtual void OnMouseUp(PointF mousePosition)
		{
		}

		/// <summary>
		/// Called when the manipulator becomes enabled/disabled.
		/// </summary>
		protected virtual void OnIsEnabledChanged()
		{
			// Disabling drops focus in the IsEnabled setter before the state changes, because the
			// IsFocused setter returns early while disabled. Note that re-enabling also
			// reaches this call, so an enabled manipulator that somehow holds focus loses it.
			if (IsFocused)
				IsFocused = false;
		}

		/// <summary>
		/// Called when mouse position changes.
		/// </summary>
		/// <param name="point">Mouse position.</param>
		/// <returns>True if the mouse message should be handled by the
		/// manipulator, false otherwise.</returns>
		public virtual bool NeedsMouseMessages(PointF point)
		{
			// By default no point requests mouse messages, so the OnMouseDown, OnMouseMove and
			// OnMouseUp overrides are not used unless this is overridden.
			return false;
		}

		/// <summary>
		/// Determines what cursor should be displayed if the mouse is over the manipulator.
		/// </summary>
		/// <param name="point">Mouse position.</param>
		/// <returns>Cursor that will be displayed.</returns>
		public virtual CursorHint SetMouseCursor(PointF point)
		{
			return CursorHint.DontChange;
		}

		/// <summary>
		/// This function will be called when pressing a key when the manipulator has focus.
		/// </summary>
		/// <param name="keyCode">Code of the pressed key.</param>
		/// <param name="modifiers">Combination of modifiers, such as shift and control.</param>
		/// <returns>True if the key is handled by the manipulator, false otherwise.</returns>
		public virtual bool OnKeyDown(Key keyCode, Key modifiers)
		{
			return false;
		}

		/// <summary>
		/// This function will be called when a key is pressed when the manipulator has focus.
		/// </summary>
		/// <param name="keyChar">Character corresponding to the pressed key.</param>
		public virtual void OnKeyPress(char keyChar)
		{
		}

		/// <summary>
		/// This function will be called when the manipulator gains input focus.
		/// </summary>
		public virtual void OnGotFocus()
		{
		}

		/// <summary>
		/// This function will be called when the manipulator looses input focus.
		/// </summary>
		public virtual void OnLostFocus()
		{
		}

		#endregion

		/// <summary>
		/// Called from the owner item's setter of the Manipulator property.
		/// </summary>
		protected Manipulator(DiagramItem item)
		{
			this.item = item;
			// A new manipulator starts enabled but not focusable, because focusable keeps its
			// default of false. It cannot take focus until Focusable is set to true.
			this.isEnabled = true;
		}

		/// <summary>
		/// Tells the manipulator that the view has changed, e.g. it is zoomed in or out.
		/// </summary>
		public virtual void OnZoomChanged()
		{
		}

		/// <summary>
		/// Determines if the manipulator's draw operations are performed
		/// in the local coordinates of the owner node.
		/// </summary>
		/// <returns>By default the function returns true.</returns>
		public virtual bool DrawsInLocalCoordinates()
		{
			// Returning true makes Apply convert click points to the owner node's coordinates.
			// Override it to return false to keep points in diagram coordinates.
			return true;
		}

		/// <summary>
		/// Called when a drag operation is cancelled by pressing escape.
		/// </summary>
		public virtual void Cancel()
		{
		}

		/// <summary>
		/// Gets the owner item of this manipulator.
		/// </summary>
		public DiagramItem Item
		{
			get { return this.item; }
		}

		#region Implementation


		/// <summary>
		/// Determines if the manipulator has input focus.
		/// </summary>
		protected internal bool IsFocused
		{
			get
			{
				// Without an owner item there is no parent to ask, so the manipulator counts as
				// unfocused and ignores attempts to focus it.
				if (this.item == null)
					return false;

				// Focus is read from the parent item's FocusedManipulator, so at most one
				// manipulator per parent reports itself as focused.
				return this.item.Parent.FocusedManipulator == this;
			}
			set
			{
				if (this.item == null)
					return;

				// Returning early when nothing changes avoids reassigning FocusedManipulator.
				// Setting false on a manipulator that isn't focused therefore leaves another
				// manipulator's focus untouched.
				if (this.IsFocused == value)
					return;

				// The enabled and focusable guards also block clearing focus. That is why
				// IsEnabled and Focusable clear focus themselves before or as they change state.
				if (!this.isEnabled)
					return;

				if (!this.focusable)
					return;

				// Focus is tracked on the parent, not per manipulator, so giving focus to this one
				// takes it from whichever manipulator held it before.
				if (value == true)
					this.item.Parent.FocusedManipulator = this;
				else
					this.item.Parent.FocusedManipulator = null;
			}
		}

		/// <summary>
		/// Determines whether the manipulator is enabled.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return isEnabled;
			}
			set
			{
				if (isEnabled != value)
				{
					if (!value && IsFocused)
						IsFocused = false;
					isEnabled = value;
					OnIsEnabledChanged();
				}
			}
		}

		/// <summary>
		/// Determines whether the manipulator can receive focus.
		/// </summary>
		public bool Focusable
		{
			get
			{
				return this.focusable;
			}
			set
			{
				if (this.focusable != value)
				{
					// Focus is cleared before the field changes, because the IsFocused setter
					// returns early while the manipulator is not focusable.
					if (!value)
						if (this.IsFocused)
							this.IsFocused = false;

					this.focusable = value;
				}
			}
		}

		/// <summary>
		/// Transforms the specified diagram point to the local coordinates
		/// of the owner node, if the manipulator draws in local coordinates,
		/// and passes it to OnClick.
		/// </summary>
		/// <param name="diagramCoord">The pointer position in diagram coordinates.</param>
		public void Apply(PointF diagramCoord)
		{
			PointF apply = diagramCoord;

			DiagramNode node = this.Item as DiagramNode;
			// Only DiagramNode can transform to local coordinates. For other item types, or when
			// drawing in diagram coordinates, OnClick receives the diagram point unchanged.
			if (DrawsInLocalCoordinates())
				if (node != null)
					apply = node.TransformPointToNodeCoordinates(apply);

			this.OnClick(apply);
		}

		private DiagramItem item;
		private bool focusable;
		private bool isEnabled;

		#endregion
	}
}
