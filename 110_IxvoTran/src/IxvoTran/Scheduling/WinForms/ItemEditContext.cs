using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Provides data for the methods in the ItemEditor interface.
	/// </summary>
	public class ItemEditContext
	{
		private Calendar calendar;
		private Item item;
		private Rectangle bounds;
		private bool isHorizontal;
		private HorizontalAlignment alignment;
		private Font font;

		internal ItemEditContext(
			Calendar calendar,
			Item item,
			Rectangle bounds,
			bool isHorizontal,
			HorizontalAlignment alignment,
			Font font)
		{
			this.calendar = calendar;
			this.item = item;
			this.bounds = bounds;
			this.isHorizontal = isHorizontal;
			this.alignment = alignment;
			this.font = font;
		}

		/// <summary>
		/// Stores the new item contents.
		/// </summary>
		public void Accept()
		{
			// Hands completion to the owning calendar, which finalizes the edit.
			calendar.AcceptItemEdit();
		}

		/// <summary>
		/// Cancels item editing.
		/// </summary>
		public void Cancel()
		{
			calendar.CancelItemEdit();
		}

		/// <summary>
		/// Gets the calendar that owns the item.
		/// </summary>
		public Calendar Calendar
		{
			get { return calendar; }
		}

		/// <summary>
		/// Gets the edited item.
		/// </summary>
		public Item Item
		{
			get { return item; }
		}
		/// <summary>
		/// Gets the item bounds.
		/// </summary>
		public Rectangle Bounds
		{
			get { return bounds; }
		}
		/// <summary>
		/// Gets a value indicating whether the item is horizontal.
		/// </summary>
		public bool IsHorizontal
		{
			get { return isHorizontal; }
		}
		/// <summary>
		/// Gets the item text alignment.
		/// </summary>
		public HorizontalAlignment TextAlignment
		{
			get { return alignment; }
		}
		/// <summary>
		/// Gets the font used to render item text.
		/// </summary>
		public Font TextFont
		{
			get { return font; }
		}
	}
}
