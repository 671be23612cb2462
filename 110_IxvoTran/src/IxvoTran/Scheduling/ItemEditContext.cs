using Xamarin.Forms;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Contains additional data required to handle
    /// the <see cref="Calendar.ItemBeginEdit"/> event of
    /// the <see cref="Calendar"/> class.
    /// </summary>
    public class ItemEditContext
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ItemEditContext"/> class.
        /// </summary>
        /// <param name="parent">Reference to the calendar that raised the event, whose context is created.</param>
        /// <param name="item">The item on which user has double-clicked.</param>
        /// <param name="bounds">The item's bounding rectangle.</param>
        /// <param name="vertical">Whether the time axis of the calendar is vertical (for calendar views).</param>
        /// <param name="textAlignment">The alignment of the item text.</param>
        /// <param name="textFont">The font of the item text.</param>
        internal ItemEditContext(
            Calendar parent, 
            Item item, 
            Rectangle bounds,
            bool vertical,
            HorizontalAlignment textAlignment, 
            Font? textFont)
        {
            // The context only records what the calendar passes in, so its own getters are
            // read-only; only the foreground and background colours stay settable, for the event
            // handler to choose.
            Calendar = parent;
            Item = item;
            Bounds = bounds;
            IsHorizontal = vertical;
            TextAlignment = textAlignment;
            TextFont = textFont;
        }

        /// <summary>
        /// Inserts the user-modified text in calendar item.
        /// </summary>
        public void Accept()
        {
            // Acceptance is left to the owning calendar, so this context keeps no edit state of
            // its own, and calling it after editing has ended does whatever that calendar method
            // does.
            Calendar.AcceptItemEdit();
        }

        /// <summary>
        /// Keeps the previous item text and stops the editing.
        /// </summary>
        /// <remarks>The user may have changed the text of the
        /// calendar item, but this text will be discarded.</remarks>
        public void Cancel()
        {
            // Like Accept, this hands the decision back to the calendar that raised the event; the
            // edited text is dropped there, not here.
            Calendar.CancelItemEdit();
        }

        /// <summary>
        /// Gets a reference to the calendar that raised the event.
        /// </summary>
        public Calendar Calendar { get; private set; }

        /// <summary>
        /// Gets the item which user is currently editing.
        /// </summary>
        public Item Item { get; private set; }

        /// <summary>
        /// Gets the bounding rectangle of the currently edited item.
        /// </summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>
        /// Gets whether the time axis of the calendar is vertical (for calendar views).
        /// </summary>
        public bool IsHorizontal { get; private set; }

        /// <summary>
        /// Gets the alignment of the calendar item text.
        /// </summary>
        public HorizontalAlignment TextAlignment { get; private set; }

        /// <summary>
        /// Gets font of the calendar item text.
        /// </summary>
        public Font? TextFont { get; private set; }

        /// <summary>
        /// Gets or sets the color of the foreground when calendar item is being edited.
        /// </summary>
        public Color ForegroundColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the background when the calendar item is being edited.
        /// </summary>
        public Color BackgroundColor { get; set; }
    }
    
}
