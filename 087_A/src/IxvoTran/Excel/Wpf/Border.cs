using System;
using System.Xml.Linq;

namespace IxvoTran.Excel.Wpf
{
    /// <summary>
    /// Represents set of borders (top, bottom, left, right, horizontal, vertical, and diagonal).
    /// </summary>
    public class Border
    {
        #region Members

        private BorderSide Left_;
        private BorderSide Top_;
        private BorderSide Right_;
        private BorderSide Bottom_;
        private BorderSide Horizontal_;
        private BorderSide Vertical_;
        private BorderSide Diagonal_;
        private bool? diagonalUp;
        private bool? diagonalDown;
        private bool? outline;

        #endregion

        #region Creation

        /// <summary>
        /// Initializes a new instance of the <see cref="Border"/> class.
        /// </summary>
        public Border()
        {
            // Horizontal and Vertical are not created here and stay null. That way a new border
            // writes only the left, right, top, bottom and diagonal children, and leaves out the
            // horizontal and vertical elements entirely.
            this.Left = new BorderSide();
            this.Top = new BorderSide();
            this.Right = new BorderSide();
            this.Bottom = new BorderSide();
            this.Diagonal = new BorderSide();
        }

        #endregion

        #region Interface

        /// <summary>
        /// Gets or sets the left border.
        /// </summary>
        public BorderSide Left
        {
            get { return Left_; }
            set { Left_ = value; }
        }

        /// <summary>
        /// Gets or sets the top border.
        /// </summary>
        public BorderSide Top
        {
            get { return Top_; }
            set { Top_ = value; }
        }

        /// <summary>
        /// Gets or sets the right border.
        /// </summary>
        public BorderSide Right
        {
            get { return Right_; }
            set { Right_ = value; }
        }

        /// <summary>
        /// Gets or sets the bottom border.
        /// </summary>
        public BorderSide Bottom
        {
            get { return Bottom_; }
            set { Bottom_ = value; }
        }

        /// <summary>
        /// Gets or sets the horizontal borders between rows.
        /// </summary>
        public BorderSide Horizontal
        {
            get { return Horizontal_; }
            set { Horizontal_ = value; }
        }

        /// <summary>
        /// Gets or sets the vertical borders between columns.
        /// </summary>
        public BorderSide Vertical
        {
            get { return Vertical_; }
            set { Vertical_ = value; }
        }

        /// <summary>
        /// Gets or sets the diagonal lines within a cell.
        /// </summary>
        public BorderSide Diagonal
        {
            get { return Diagonal_; }
            set { Diagonal_ = value; }
        }

        /// <summary>
        /// Gets or sets value for diagonals from bottom left to top right.
        /// </summary>
        public bool? DiagonalUp
        {
            get { return diagonalUp; }
            set { diagonalUp = value; }
        }

        /// <summary>
        /// Gets or sets value for diagonals from top left to bottom right.
        /// </summary>
        public bool? DiagonalDown
        {
            get { return diagonalDown; }
            set { diagonalDown = value; }
        }

        /// <summary>
        /// Gets or sets outline or gray color.
        /// </summary>
        public bool? Outline
        {
            get { return outline; }
            set { outline = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a hash code for this set of borders. 
        /// </summary>
        public override int GetHashCode()
        {
            // A missing side hashes as -1 rather than zero, so a null side and a side whose own
            // hash is zero do not look alike. The sides are XORed without any shift, which means
            // that swapping two sides, such as left and right, gives the same hash. That is
            // acceptable only because Equals still tells such borders apart.
            return (Left != null ? Left.GetHashCode() : -1) ^
                (Top != null ? Top.GetHashCode() : -1) ^
                (Right != null ? Right.GetHashCode() : -1) ^
                (Bottom != null ? Bottom.GetHashCode() : -1) ^
                (Diagonal != null ? Diagonal.GetHashCode() : -1) ^
                (Horizontal != null ? Horizontal.GetHashCode() : -1) ^
                (Vertical != null ? Vertical.GetHashCode() : -1) ^
                (DiagonalUp.GetHashCode()) ^
                (DiagonalDown.GetHashCode() << 1) ^
                (Outline.GetHashCode() << 2);
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        public override bool Equals(object obj)
        {
            // Sides are compared with Object.Equals, so two sides match when both are null or when
            // their values are equal, not only when they are the same instance.
            Border border = obj as Border;
            if (border == (Border)null)
                return false;

            return
                Object.Equals(Left, border.Left) &&
                Object.Equals(Top, border.Top) &&
                Object.Equals(Right, border.Right) &&
                Object.Equals(Bottom, border.Bottom) &&
                Object.Equals(Diagonal, border.Diagonal) &&
                Object.Equals(Horizontal, border.Horizontal) &&
                Object.Equals(Vertical, border.Vertical) &&
                (DiagonalUp == border.DiagonalUp) &&
                (DiagonalDown == border.DiagonalDown) &&
                (Outline == border.Outline);
        }

        #endregion

        #region Internal methods

        internal XElement Save(XElement parent, WriteContext serializer)
        {
            return WriteXmlElement(parent, XmlNamespaces.Main + "border", serializer);
        }

        /// <summary>
        /// The flags are written as attributes before any child element is added. The sides are
        /// then written in the fixed order left, right, top, bottom, diagonal, horizontal,
        /// vertical, regardless of the order of the properties. Keep this sequence if you change
        /// the method.
        /// </summary>
        internal XElement WriteXmlElement(XElement parent, XName name, WriteContext serializer)
        {
            XElement fragment = new XElement(name);

            if (this.DiagonalUp != null)
                fragment.Add(new XAttribute("diagonalUp", this.DiagonalUp.Value));
            if (this.DiagonalDown != null)
                fragment.Add(new XAttribute("diagonalDown", this.DiagonalDown.Value));
            if (this.Outline != null)
                fragment.Add(new XAttribute("outline", this.Outline.Value));

            // A null side is skipped entirely, while a side that exists but has no settings still
            // produces an empty element.
            if (Left != null)
                Left.WriteXmlElement(fragment, XmlNamespaces.Main + "left", serializer);
            if (Right != null)
                Right.WriteXmlElement(fragment, XmlNamespaces.Main + "right", serializer);
            if (Top != null)
                Top.WriteXmlElement(fragment, XmlNamespaces.Main + "top", serializer);
            if (Bottom != null)
                Bottom.WriteXmlElement(fragment, XmlNamespaces.Main + "bottom", serializer);
            if (Diagonal != null)
                Diagonal.WriteXmlElement(fragment, XmlNamespaces.Main + "diagonal", serializer);
            if (Horizontal != null)
                Horizontal.WriteXmlElement(fragment, XmlNamespaces.Main + "horizontal", serializer);
            if (Vertical != null)
                Vertical.WriteXmlElement(fragment, XmlNamespaces.Main + "vertical", serializer);

            parent.Add(fragment);
            return fragment;
        }

        #endregion
    }
}
