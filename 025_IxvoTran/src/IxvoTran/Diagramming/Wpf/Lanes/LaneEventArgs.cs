using System;

namespace IxvoTran.Diagramming.Wpf.Lanes
{

	/// <summary>
	/// Provides information about an header event.
	/// </summary>
	public class HeaderEventArgs: EventArgs
	{
		internal HeaderEventArgs(Header header)
		{
			this.header = header;
		}

		Header header;

		/// <summary>
		/// Retrieves the header that was affected by the event.
		/// </summary>
		public Header Header
		{
			get { return header; }
			// Unlike the other argument types here, this setter is public, so a handler can
			// replace the header that the event refers to.
			set { header = value; }
		}
	}

	/// <summary>
	/// Provides information about an event triggered when adding a header.
	/// </summary>
	public class HeaderValidationEventArgs: HeaderEventArgs
	{
		/// <param name="header">The header to be validated.</param>
		public HeaderValidationEventArgs(Header header) :
			base(header)
		{
			// The header is added unless a handler sets Cancel to true. Setting the default here
			// keeps that rule explicit.
			Cancel = false;
		}

		bool cancel;

		/// <summary>
		/// Gets or sets a value indicating whether the header should be added.
		/// </summary>
		public bool Cancel
		{
			get  { return cancel; }
			set  { cancel = value; }
		}
	}

	/// <summary>
	/// Provides information for an event that is triggered when editing a header.
	/// </summary>
	public class EditHeaderTextEventArgs: HeaderEventArgs
	{
		/// <param name="header">The header being edited.</param>
		/// <param name="oldText">The current text.</param>
		/// <param name="newText">The new text.</param>
		public EditHeaderTextEventArgs(Header header, string oldText, string newText) :
			base(header)
		{
			OldText = oldText;
			NewText = newText;
		}

		string oldText;

		/// <summary>
		/// Gets the old text.
		/// </summary>
		public string OldText
		{
			get { return oldText; }
			// Only the constructor assigns either text, so handlers can inspect the edit but
			// cannot change the proposed text through these arguments.
			private set { oldText = value; }
		}

		string newText;

		/// <summary>
		/// Gets the new text.
		/// </summary>
		public string NewText
		{
			get { return newText; }
			private set { newText = value; }
		}
	}


	/// <summary>
	/// Provides information about a cell being resized.
	/// </summary>
	public class CellBoundsEventArgs: EventArgs
	{
		internal CellBoundsEventArgs(ICell cell, System.Windows.Rect oldBounds, System.Windows.Rect newBounds)
		{
			this.cell = cell;
			// Rect is a value type, so both bounds are stored as copies. Later changes to the cell
			// do not alter them, and these arguments offer no way to change the resize.
			this.oldBounds = oldBounds;
			this.newBounds = newBounds;
		}

		ICell cell;

		/// <summary>
		/// Gets the cell being validated.
		/// </summary>
		public ICell Cell
		{
			get { return cell; }
		}

        System.Windows.Rect oldBounds;

		/// <summary>
		/// Gets the old bounds of the cell.
		/// </summary>
		public System.Windows.Rect OldBounds
		{
			get { return oldBounds; }
		}

        System.Windows.Rect newBounds;

		/// <summary>
		/// Gets the new bounds of the cell.
		/// </summary>
		public System.Windows.Rect NewBounds
		{
			get { return newBounds; }
		}
	}

	/// <summary>
	/// Provides information for an event that is triggered when an object
	/// is being painted.
	/// </summary>
	public class DrawHeaderEventArgs : EventArgs
	{
		internal DrawHeaderEventArgs(
			System.Windows.Media.DrawingContext graphics,
			Header header,
			System.Windows.Rect bounds)
		{
			target = graphics;
			this.header = header;
			this.bounds = bounds;
		}

        System.Windows.Media.DrawingContext target;

		/// <summary>
		/// Gets the object that receives drawing operations.
		/// </summary>
        public System.Windows.Media.DrawingContext Target
		{
			get { return target; }
		}

		Header header;

		/// <summary>
		/// Returns the header being painted.
		/// </summary>
		public Header Header
		{
			get { return header; }
		}

        System.Windows.Rect bounds;

		/// <summary>
		/// Gets the bounds of the area containing the header label.
		/// </summary>
		public System.Windows.Rect Bounds
		{
			get { return bounds; }
		}
	}
}
