using System.Linq;
using System.Xml.Linq;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.Foundation;
using Windows.ApplicationModel.DataTransfer;

using Windows.UI;
using Windows.UI.Xaml.Shapes;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Represents a column in a <see cref="TableNode"/>.
    /// </summary>
    public class Column
    {
        /// <summary>
        /// Creates a new instance of the Column class.
        /// </summary>
        public Column(TableNode tableNode)
        {
            mATableNode = tableNode;
            ColumnDefinition = new ColumnDefinition();
        }

        #region Width
        /// <summary>
        /// Gets or sets the width of the column.
        /// </summary>
        public double Width
        {
            // The width is kept in its own field so SetWidthValue can change it without touching
            // the column definition.
            get { return mWidth; }
            set
            {
                mWidth = value;
                ColumnDefinition.Width = new GridLength(value);
            }
        }

        /// <summary>
        /// Updates only the stored width and leaves the grid column definition as it is.
        /// </summary>
        internal void SetWidthValue(double width)
        {
            mWidth = width;
        }

        #endregion

        #region ColumnDefinition
        internal ColumnDefinition ColumnDefinition
        {
            get { return mColumnDefinition; }
            set { mColumnDefinition = value; }
        }
        #endregion

        /// <summary>
        /// Saves the instance of the class as an <see cref="XElement"/>.
        /// </summary>
        /// <param name="xmlElement">An XLinq element that will hold the serialized data.</param>
        /// <param name="context">Serialization context.</param>
        protected internal void SaveToXml(XElement xmlElement, XmlPersistContext context)
        {
            context.WriteFloat(mWidth, "Width", xmlElement);
        }

        /// <summary>
        /// Initializes an instance of the class from an <see cref="XElement"/>.
        /// </summary>
        /// <param name="xmlElement">An XLinq element that holds the serialized data.</param>
        /// <param name="context">Serialization context.</param>
        protected internal void LoadFromXml(XElement xmlElement, XmlPersistContext context)
        {
            // Loading goes through the Width setter so the grid column is resized too.
            Width = context.ReadFloat("Width", xmlElement);
        }

        internal void CopyFrom(Column sample)
        {
            mWidth = sample.mWidth;
            // The column definition is cloned so the copy does not share a grid definition that is
            // already in use.
            ColumnDefinition = Utilities.CloneColumnDefinition(sample.ColumnDefinition);
        }

        internal Column Clone()
        {
            var newColumn = new Column(this.mATableNode);
            newColumn.CopyFrom(this);

            return newColumn;
        }

        private double mWidth;
        private ColumnDefinition mColumnDefinition;
        private TableNode mATableNode;
    }
}
