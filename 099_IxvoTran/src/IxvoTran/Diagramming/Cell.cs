using System.Linq;
using System.Xml.Linq;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Input;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Media.Imaging;
using Windows.Foundation;
using Windows.ApplicationModel.DataTransfer;
using Windows.UI;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Represents a cell in a <see cref="TableNode"/> row.
    /// </summary>
    public class Cell : Control, InplaceEditable
    {
        /// <summary>
        /// Identifies the <see cref="Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(Cell),
                new PropertyMetadata(""));

        /// <summary>
        /// Identifies the <see cref="TextAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(Cell),
                new PropertyMetadata(TextAlignment.Left));

        public Cell(TableNode table)
            : base()
        {
            DefaultStyleKey = typeof(Cell);

            mATable = table;

            // Cell text color follows the table's TextColor through a binding, so changing the
            // table recolors every cell.
            SetBinding(Control.ForegroundProperty, new Binding() { Path = new PropertyPath("TextColor"), Source = table });
        }

        internal void CopyFrom(Cell sample)
        {
            var text = sample.Text;
            Text = text;

            // Only a locally set alignment is copied; otherwise the local value is cleared so the
            // copy falls back to the style default just as the source does.
            if (sample.ReadLocalValue(TextAlignmentProperty) != DependencyProperty.UnsetValue)
                TextAlignment = sample.TextAlignment;
            else
                ClearValue(TextAlignmentProperty);
        }

        internal Cell Clone()
        {
            var newCell = new Cell(this.mATable);
            newCell.CopyFrom(this);

            // The grid position is copied too, so the clone occupies the same row and column.
            Grid.SetRow(newCell, Grid.GetRow(this));
            Grid.SetColumn(newCell, Grid.GetColumn(this));

            return newCell;
        }

        /// <summary>
        /// Saves current object state as an XML object.
        /// </summary>
        /// <param name="xmlElement">An XLinq element that will hold the serialized data.</param>
        /// <param name="context">Serialization context.</param>
        protected internal void SaveToXml(XElement xmlElement, XmlPersistContext context)
        {
            XElement text = context.WriteString(this.Text, "Text", xmlElement);

            // Alignment is written only when it is set locally, so loading restores the style
            // default for cells that never overrode it.
            var ta = this.ReadLocalValue(TextAlignmentProperty);
            if (ta != DependencyProperty.UnsetValue)
                context.WriteEnum(ta, "TextAlignment", xmlElement);
        }

        /// <summary>
        /// Loads object state from XML.
        /// </summary>
        /// <param name="xmlElement">An XLinq element that holds the serialized data.</param>
        /// <param name="context">Serialization context.</param>
        protected internal void LoadFromXml(XElement xmlElement, XmlPersistContext context)
        {
            var txt = context.ReadString("Text", xmlElement);
            Text = txt;

            // A missing TextAlignment element leaves the current alignment unchanged.
            if (xmlElement.Element("TextAlignment") != null)
                TextAlignment = (TextAlignment)(context.ReadEnum("TextAlignment", xmlElement));
        }

        #region InplaceEditable Members

        string InplaceEditable.GetTextToEdit()
        {
            return Text;
        }

        void InplaceEditable.SetEditedText(string newText)
        {
            Text = newText;
        }

        Rect InplaceEditable.GetEditRect(Point mousePosition)
        {
            var cellBounds = mATable.GetCellBounds(this);
            var tableBounds = mATable.Bounds;

            // Cell bounds are relative to the table, so the table's top-left is added to get
            // diagram coordinates for the editor.
            return new Rect(
                tableBounds.Left + cellBounds.X,
                cellBounds.Y + tableBounds.Top,
                ActualWidth, ActualHeight);
        }

        DiagramItem InplaceEditable.GetDiagramItem()
        {
            return mATable;
        }

        #endregion

        #region Text
        /// <summary>
        /// Gets or sets the text that is currently displayed by the cell.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        #endregion

        #region TextAlignment
        /// <summary>
        /// Gets or sets the alignment used when drawing the cell's text.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }
        #endregion

        #region Table

        /// <summary>
        /// Gets the table that the cell belongs to.
        /// </summary>
        public TableNode Table
        {
            get { return mATable; }
            set { mATable = value; }
        }

        #endregion

        private TableNode mATable;
    }
}
