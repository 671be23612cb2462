using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	// The base of the node manipulators (expanders, scrollers, resizers): it stands in no WPF
	// copy; ported from 099's WinForms Manipulator onto WPF points, rects and DrawingContext,
	// with the members the manipulators of 025 override and their callers use.
	/// <summary>
	/// Base class for the interactive parts that diagram items show over their content, such as
	/// expand buttons, scroll bars and column resizers.
	/// </summary>
	public abstract class Manipulator
	{
		/// <summary>
		/// Draws the manipulator.
		/// </summary>
		public abstract void Draw(DrawingContext graphics);

		/// <summary>
		/// Adds the area the manipulator draws over to the specified rectangle.
		/// </summary>
		public abstract void AddToRepaintRect(ref Rect rect);

		/// <summary>
		/// Called when the manipulator is clicked.
		/// </summary>
		public abstract void OnClick(Point point);

		/// <summary>
		/// Returns whether the specified point lies over the manipulator.
		/// </summary>
		public abstract bool HitTest(Point pt);

		/// <summary>
		/// Returns whether the manipulator is clipped by its item's bounds.
		/// </summary>
		public abstract bool SupportClipping();

		#region Keyboard and mouse

		/// <summary>
		/// Called when a mouse button is pressed over a manipulator that asks for mouse messages.
		/// </summary>
		public virtual void OnMouseDown(Point mousePosition)
		{
		}

		/// <summary>
		/// Called when the mouse moves while the manipulator gets mouse messages.
		/// </summary>
		public virtual void OnMouseMove(Point mousePosition)
		{
		}

		/// <summary>
		/// Called when the mouse button is released while the manipulator gets mouse messages.
		/// </summary>
		public virtual void OnMouseUp(Point mousePosition)
		{
		}

		/// <summary>
		/// Called when IsEnabled changes.
		/// </summary>
		protected virtual void OnIsEnabledChanged()
		{
			// Disabling drops focus in the IsEnabled setter before the state changes, because the
			// IsFocused setter returns early while disabled. Re-enabling also reaches this call.
			if (IsFocused)
				IsFocused = false;
		}

		/// <summary>
		/// Returns whether a press at the specified point starts a mouse interaction with this
		/// manipulator, which then gets OnMouseDown, OnMouseMove and OnMouseUp.
		/// </summary>
		public virtual bool NeedsMouseMessages(Point point)
		{
			return false;
		}

		/// <summary>
		/// Returns the cursor to show over the specified point.
		/// </summary>
		public virtual CursorHint SetMouseCursor(Point point)
		{
			return CursorHint.DontChange;
		}

		/// <summary>
		/// Called when a key is pressed while the manipulator has the focus.
		/// </summary>
		public virtual bool OnKeyDown(Key key, ModifierKeys modifiers)
		{
			return false;
		}

		/// <summary>
		/// Called when text is typed while the manipulator has the focus.
		/// </summary>
		public virtual void OnKeyPress(char keyChar)
		{
		}

		/// <summary>
		/// Called when the manipulator gets the focus.
		/// </summary>
		public virtual void OnGotFocus()
		{
		}

		/// <summary>
		/// Called when the manipulator loses the focus.
		/// </summary>
		public virtual void OnLostFocus()
		{
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the Manipulator class.
		/// </summary>
		protected Manipulator(DiagramItem item)
		{
			this.item = item;
			this.isEnabled = true;
		}

		/// <summary>
		/// Called when the zoom factor of the view changes.
		/// </summary>
		public virtual void OnZoomChanged()
		{
		}

		/// <summary>
		/// Returns whether the manipulator works in the coordinates of its node; Apply then
		/// converts diagram points to them.
		/// </summary>
		public virtual bool DrawsInLocalCoordinates()
		{
			return true;
		}

		/// <summary>
		/// Cancels a mouse interaction with the manipulator.
		/// </summary>
		public virtual void Cancel()
		{
		}

		/// <summary>
		/// Gets the item the manipulator belongs to.
		/// </summary>
		public DiagramItem Item
		{
			get { return item; }
		}

		#region Implementation

		/// <summary>
		/// Gets or sets whether the manipulator has the focus of its diagram.
		/// </summary>
		protected internal bool IsFocused
		{
			get
			{
				if (item == null || item.Parent == null)
					return false;
				return item.Parent.FocusedManipulator == this;
			}
			set
			{
				if (item == null || item.Parent == null)
					return;
				if (IsFocused == value)
					return;
				if (!isEnabled || !focusable)
					return;

				item.Parent.FocusedManipulator = value ? this : null;
			}
		}

		/// <summary>
		/// Gets or sets whether the manipulator responds to the user.
		/// </summary>
		public bool IsEnabled
		{
			get { return isEnabled; }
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
		/// Gets or sets whether the manipulator can get the focus.
		/// </summary>
		public bool Focusable
		{
			get { return focusable; }
			set
			{
				if (focusable != value)
				{
					// Focus is cleared before the field changes, because the IsFocused setter
					// returns early while the manipulator is not focusable.
					if (!value && IsFocused)
						IsFocused = false;
					focusable = value;
				}
			}
		}

		/// <summary>
		/// Clicks the manipulator at a point given in diagram coordinates.
		/// </summary>
		public void Apply(Point diagramCoord)
		{
			Point apply = diagramCoord;

			DiagramNode node = Item as DiagramNode;
			if (DrawsInLocalCoordinates() && node != null)
				apply = node.TransformDiagramToItem(apply);

			OnClick(apply);
		}

		private DiagramItem item;
		private bool focusable;
		private bool isEnabled;

		#endregion
	}
}
