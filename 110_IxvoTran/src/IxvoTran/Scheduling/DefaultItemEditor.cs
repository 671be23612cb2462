using System.ComponentModel;

using Xamarin.Forms;

using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Represents a control for editing the subject of calendar items.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class DefaultItemEditor : Editor, IItemEditor
    {
        /// <summary>
        /// Initializes a new instance of the DefaultItemEditor class.
        /// </summary>
        internal DefaultItemEditor()
        {
            // Stays hidden until shown by its owner; created guards EndEdit against calls that
            // come without a prior StartEdit.
            created = false;
            IsVisible = false;
        }

        #region IItemEditor Members

        /// <summary>
        /// Edits the subject of a calendar item.
        /// </summary>
        /// <param name="context">A structure that provides information how to initialize the editor control.</param>
        public void StartEdit(ItemEditContext context)
        {
            created = true;

            // Loads the item's subject and the context's visual settings before taking focus.
            Text = context.Item.HeaderText;
            // TextFont is read through Value, so a context without a font throws here.
            Font = context.TextFont.Value;
            BackgroundColor = context.BackgroundColor;
            ForegroundColor = context.ForegroundColor;
            TextAlignment = context.TextAlignment;

            Focus();
        }

        /// <summary>
        /// Finishes the subject edit process.
        /// </summary>
        /// <param name="context">A structure that provides information whether to keep or discard the 
        /// changes made to the editor.</param>
        /// <param name="accept">A flag determining whether the changes are to be saved or discarded.</param>
        public void EndEdit(ItemEditContext context, bool accept)
        {
            // Repeated or unpaired EndEdit calls do nothing, so Accept or Cancel runs at most once
            // per edit.
            if (!created)
                return;

            created = false;

            if (accept)
            {
                // The subject is written back before Accept is called, so Accept sees the edited
                // text.
                context.Item.HeaderText = Text;
                context.Accept();
            }

            else
                context.Cancel();
        }

        #endregion

        /// <summary>
        /// The text shown in the item editor.
        /// </summary>
        public new string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Identifies the Font bindable property of the item editor.
        /// </summary>
        public static readonly BindableProperty FontProperty = 
            BindableProperty.Create(
                "Font", 
                typeof(Xamarin.Forms.Font), 
                typeof(DefaultItemEditor),
                default(Xamarin.Forms.Font));

        /// <summary>
        /// The font used to render the content of the item editor.
        /// </summary>
        public Xamarin.Forms.Font Font
        {
            get
            {
                return (Xamarin.Forms.Font)GetValue(FontProperty);
            }
            set
            {
                SetValue(FontProperty, value);
            }
        }

        /// <summary>
        /// Identifies the ForegroundColor bindable property of the item editor.
        /// </summary>
        public static readonly BindableProperty ForegroundColorProperty = 
            BindableProperty.Create(
                "Foreground",
                typeof(Xamarin.Forms.Color),
                typeof(DefaultItemEditor),
                Colors.Transparent);

        /// <summary>
        /// The color of the text displayed in the item editor.
        /// </summary>
        public Xamarin.Forms.Color ForegroundColor
        {
            get
            {
                return (Xamarin.Forms.Color)GetValue(ForegroundColorProperty);
            }
            set
            {
                SetValue(ForegroundColorProperty, value);
            }
        }

        /// <summary>
        /// Identifies the TextAlignment bindable property of the item editor.
        /// </summary>
        public static readonly BindableProperty TextAlignmentProperty = 
            BindableProperty.Create(
                "Text alignment",
                typeof(HorizontalAlignment),
                typeof(DefaultItemEditor),
                default(HorizontalAlignment));

        /// <summary>
        /// The horizontal alignment of the text displayed in the item editor.
        /// </summary>
        public HorizontalAlignment TextAlignment
        {
            get
            {
                return (HorizontalAlignment)GetValue(TextAlignmentProperty);
            }
            set
            {
                SetValue(TextAlignmentProperty, value);
            }
        }

        bool created;
    }
}
