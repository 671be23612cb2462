using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Base class for all interactive shapes.
	/// </summary>
	public abstract class InteractiveObject : IDisposable
	{
		/// <summary>
		/// Frees resources acquired by the shape.
		/// </summary>
		public void Dispose()
		{
			// Derived classes release their resources in Dispose(bool); this base only drops its
			// worksheet subscription.
			if (worksheet != null)
				worksheet.PropertyChanged -= OnWorksheetPropertyChanged;
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Performs actual resource deallocation;
		/// can be overridden in derived classes.
		/// </summary>
		/// <param name="disposing">Indicates if the shape is disposed from the user code or by GC.</param>
		protected virtual void Dispose(bool disposing)
		{
		}

		#region Properties

		bool suspendChangeNotifications;
		Worksheet worksheet;
		ObjectAnchor anchor;
		ObjectAnchorPosition anchorPosition;
		int fromColumn, fromRow;
		Measure horizontalOffset;
		Measure verticalOffset;
		string title, description;
		Measure width;
		Measure height;
		Color? lineColor;
		Measure lineSize;
		DashStyle? lineStyle;
		bool locked;

		/// <summary>
		/// Gets the worksheet this object is attached to.
		/// </summary>
		public Worksheet Worksheet
		{
			get { return worksheet; }
			private set
			{
				// Unsubscribe from the old sheet before switching, or the old sheet keeps calling
				// OnWorksheetPropertyChanged and keeps this object reachable. Null is accepted and
				// just leaves the object unsubscribed.
				if (worksheet != null)
					worksheet.PropertyChanged -= OnWorksheetPropertyChanged;
				worksheet = value;
				if (worksheet != null)
					worksheet.PropertyChanged += OnWorksheetPropertyChanged;
			}
		}

		/// <summary>
		/// Gets a value indicating whether interacting with the shape is enabled.
		/// </summary>
		internal virtual bool HitTestVisible
		{
			get { return true; }
		}

		/// <summary>
		/// Gets or sets the position of the shape relative to the rectangle which the
		/// <see cref="AnchorPosition"/> property designates.
		/// </summary>
		public virtual ObjectAnchor Anchor
		{
			get { return anchor; }
			set
			{
				if (anchor == value)
					return;

				var oldValue = anchor;
				anchor = value;
				OnPropertyChanged(nameof(Anchor), oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the rectangle, relative to which the <see cref="Anchor"/>
		/// property. The rectangle is built either from page or cell borders.
		/// </summary>
		public ObjectAnchorPosition AnchorPosition
		{
			get { return anchorPosition; }
			set
			{
				if (anchorPosition == value)
					return;

				var oldValue = anchorPosition;
				anchorPosition = value;
				OnPropertyChanged(nameof(AnchorPosition), oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the cell column from which the position of the
		/// shape is measured.
		/// </summary>
		public int FromColumn
		{
			get { return fromColumn; }
			set
			{
				// The range is checked before the equality test, so an out-of-range value always
				// throws. Valid columns run from 0 to MaxColumn - 1.
				if (value < 0 || value >= Constants.MaxColumn)
					throw new ArgumentOutOfRangeException(nameof(FromColumn));

				if (fromColumn == value)
					return;

				var oldValue = fromColumn;
				fromColumn = value;
				OnPropertyChanged(nameof(FromColumn), oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the cell row from which the position of the
		/// shape is measured.
		/// </summary>
		public int FromRow
		{
			get { return fromRow; }
			set
			{
				// Valid rows run from 0 to MaxRow - 1; anything else throws before any change is
				// made.
				if (value < 0 || value >= Constants.MaxRow)
					throw new ArgumentOutOfRangeException(nameof(FromRow));

				if (fromRow == value)
					return;

				var oldValue = fromRow;
				fromRow = value;
				OnPropertyChanged(nameof(FromRow), oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the distance from the from corner to the
		/// shape measured in the horiziontal direction.
		/// </summary>
		public Measure HorizontalOffset
		{
			get { return horizontalOffset; }
			set
			{
				// The offsets may never be null, unlike Width, Height and LineSize, which accept
				// null.
				if (value == null)
					throw new ArgumentNullException(nameof(HorizontalOffset));

				// The static Equals is true when both references are the same or both null, and
				// otherwise defers to Measure's own Equals.
				if (Equals(horizontalOffset, value))
					return;

				var oldValue = horizontalOffset;
				horizontalOffset = value;
				OnPropertyChanged(nameof(HorizontalOffset), oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the distance from the from corner to the
		/// shape measured in the vertical direction.
		/// </summary>
		public Measure VerticalOffset
		{
			get { return verticalOffset; }
			set
			{
				if (value == null)
					throw new ArgumentNullException(nameof(VerticalOffset));

				if (Equals(verticalOffset, value))
					return;

				var oldValue = verticalOffset;
				verticalOffset = value;
				OnPropertyChanged(nameof(VerticalOffset), oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the title of the shape.
		/// </summary>
		public string Title
		{
			get { return title; }
			set
			{
				// Strings compare by value here, and null is allowed for both the old and new
				// title.
				if (title == value)
					return;

				var oldValue = title;
				title = value;
				OnPropertyChanged(nameof(Title), oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the description of the shape.
		/// </summary>
		public string Description
		{
			get { return description; }
			set
			{
				if (description == value)
					return;

				var oldValue = description;
				description = value;
				OnPropertyChanged(nameof(Description), oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the width of the shape.
		/// </summary>
		public Measure Width
		{
			get { return width; }
			set
			{
				if (Equals(width, value))
					return;

				var oldValue = width;
				width = value;
				// The change event is raised before OnResized, so listeners and derived classes
				// both see the new width already stored.
				OnPropertyChanged(nameof(Width), oldValue, value);
				OnResized();
			}
		}

		/// <summary>
		/// Gets or sets the height of the shape.
		/// </summary>
		public Measure Height
		{
			get { return height; }
			set
			{
				if (Equals(height, value))
					return;

				var oldValue = height;
				height = value;
				OnPropertyChanged(nameof(Height), oldValue, value);
				OnResized();
			}
		}

		/// <summary>
		/// Gets or sets the line color for the shape.
		/// </summary>
		public Color? LineColor
		{
			get { return lineColor; }
			set
			{
				if (lineColor == value)
					return;

				var oldValue = lineColor;
				lineColor = value;
				OnPropertyChanged(nameof(LineColor), oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the line width for the shape.
		/// </summary>
		public Measure LineSize
		{
			get { return lineSize; }
			set
			{
				if (Equals(lineSize, value))
					return;

				var oldValue = lineSize;
				lineSize = value;
				OnPropertyChanged(nameof(LineSize), oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the line style for the shape.
		/// </summary>
		public DashStyle? LineStyle
		{
			get { return lineStyle; }
			set
			{
				if (lineStyle == value)
					return;

				var oldValue = lineStyle;
				lineStyle = value;
				OnPropertyChanged(nameof(LineStyle), oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether changing the object properties is disallowed.
		/// </summary>
		public bool Locked
		{
			get { return locked; }
			set
			{
				if (locked == value)
					return;

				var oldValue = locked;
				locked = value;
				OnPropertyChanged(nameof(Locked), oldValue, value);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the object is locked to a cell or to page.
		/// </summary>
		public virtual bool IsLockedToCell
		{
			get { return false; }
		}

		/// <summary>
		/// While true, property setters still store new values but the sheet hears nothing, and
		/// nothing replays the skipped changes afterwards.
		/// </summary>
		internal bool SuspendChangeNotifications
		{
			get { return suspendChangeNotifications; }
			set { suspendChangeNotifications = value; }
		}

		/// <summary>
		/// Returns a value indicating whether the layout region, like the layout bounds of a UML object, could exceed
		/// the InteractiveObject's width and height dimensions.
		/// </summary>
		protected internal virtual bool ExtendsOutsideBounds
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether shape order is changed if a range is merged.
		/// </summary>
		protected internal virtual bool RegardsMergedCells
		{
			get { return false; }
		}
		#endregion

		#region Implementation

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="worksheet">The worksheet the shape will belong to.</param>
		protected internal InteractiveObject(Worksheet worksheet)
		{
			Worksheet = worksheet;

			// Fields are assigned directly rather than through the setters, so construction raises
			// no change events. Only Anchor and the two offsets get defaults; Width, Height and
			// LineSize stay null.
			this.anchor = ObjectAnchor.ToPage;
			this.horizontalOffset = new Measure(0, MeasureUnit.Point);
			this.verticalOffset = new Measure(0, MeasureUnit.Point);
		}

		/// <summary>
		/// Provides derived classes with opportunity to perform
		/// actions when the shape is resized.
		/// </summary>
		protected virtual void OnResized()
		{
		}

		/// <summary>
		/// Notifies the worksheet of a change in one of the shape's properties.
		/// By default the worksheet fires a change event containing this object, the
		/// property name and the old and new values of the changed property.
		/// </summary>
		/// <param name="propertyName">Name of the property whose value changes.</param>
		/// <param name="oldValue">The property value at the time of the call.</param>
		/// <param name="newValue">New value of the property after the call returns.</param>
		internal virtual void OnPropertyChanged(
			string propertyName, object oldValue, object newValue)
		{
			// Worksheet must be non-null here unless notifications are suspended. The field itself
			// is always updated before this call, whether or not the event is raised.
			if (!SuspendChangeNotifications)
				Worksheet.RaiseObjectChanged(this, propertyName, oldValue, newValue);
		}

		internal virtual void OnWorksheetPropertyChanged(object sender, PropertyChangedEventArgs e) { }

		/// <summary>
		/// This overload reports a change on another object, not necessarily this one, while still
		/// honouring this object's suspension flag.
		/// </summary>
		internal virtual void OnPropertyChanged(object target, string propertyName, object oldValue, object newValue)
		{
			if (!SuspendChangeNotifications)
				Worksheet.RaiseObjectChanged(target, propertyName, oldValue, newValue);
		}

		/// <summary>
		/// Provides the object opportunity to perform initialization actions when it is
		/// added to a worksheet.
		/// </summary>
		internal virtual void OnAttach()
		{

		}

		/// <summary>
		/// Provides the object opportunity to perform clean up actions when it is
		/// removed from a worksheet.
		/// </summary>
		internal virtual void OnDetach()
		{

		}

		/// <summary>
		/// Fires an event that notifies the control that displays the worksheet that the shape
		/// should be repainted.
		/// </summary>
		internal void Invalidate()
		{
			// This is raised even while change notifications are suspended, and it needs a
			// non-null Worksheet.
			Worksheet.RaiseObjectUpdated(this);
		}

		/// <summary>
		/// Brings the shape in front of all other shapes in the Drawing collection.
		/// </summary>
		public void BringToFront()
		{
			// The stacking order lives in the sheet's Drawing collection, so the object must be
			// attached to a worksheet.
			Worksheet.Drawing.BringToFront(this);
		}

		/// <summary>
		/// Sends the shape behind all other shapes in the Drawing collection.
		/// </summary>
		public void SendToBack()
		{
			Worksheet.Drawing.SendToBack(this);
		}

		/// <summary>
		/// Brings the shape one step forward in the drawing collection.
		/// </summary>
		public void BringForward()
		{
			Worksheet.Drawing.BringForward(this);
		}

		/// <summary>
		/// Sends the shape one step backward in the drawing collection.
		/// </summary>
		public void SendBackward()
		{
			Worksheet.Drawing.SendBackward(this);
		}

		/// <summary>
		/// Draws the shape or part of it within a given rectangle using the specified render target.
		/// </summary>
		/// <param name="target">Render target used for performing the draw operation.</param>
		/// <param name="context">Context information needed for performing the draw operation.</param>
		/// <param name="rect">Rectangle specifying the area on which to perform the draw operation.</param>
		internal virtual void Draw(IRenderTarget target, RenderContext context, Rectangle rect)
		{
			// With no LineColor, no outline is drawn at all, whatever LineSize or LineStyle hold.
			if (lineColor.HasValue)
			{
				var size = 1;
				if (lineSize != null)
					size = (int)Math.Round(lineSize.ConvertTo(MeasureUnit.Pixel, context).Amount);
				target.DrawRectangle(rect, lineColor.Value, size, lineStyle ?? DashStyle.Solid);
			}
		}

		internal virtual Measure GetActualWidth()
		{
			return this.width;
		}

		internal virtual Measure GetActualHeight()
		{
			return this.height;
		}

		internal void RefactorSheet(string oldName, string newName)
		{
			// The base RefactorReferences visits no references and returns null, so a sheet rename
			// changes nothing unless a derived class overrides it.
			RefactorReferences(cellRef => cellRef.RefactorSheet(oldName, newName));
		}

		internal virtual object RefactorReferences(Func<CellRef, CellRef> func)
		{
			return null;
		}

		internal virtual void RestoreReferences(object state)
		{
		}
		#endregion

		/// <summary>
		/// The handles of an object, as indexed by the grid view's hit test: the corners clockwise
		/// from the top-left, the edge midpoints top, right, bottom, left, then the body.
		/// </summary>
		internal enum Handles
		{
			None = AdjustmentHandles.None,
			Body = AdjustmentHandles.Move
		}
	}
}
