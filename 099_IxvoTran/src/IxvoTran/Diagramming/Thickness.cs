using System.ComponentModel;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Defines the thickness of a border of a DiagramNode object.
    /// </summary>
    [TypeConverterAttribute(typeof(ThicknessConverter))]
    public struct Thickness
    {
        /// <summary>
        /// Each side is stored separately; no side is checked or clamped, so negative values are
        /// kept as given.
        /// </summary>
        private float l, t, r, b;

        /// <summary>
        /// Initialized a new instance of Thickness class.
        /// </summary>
        /// <param name="uniformLength">Specifies the thickness of each border.</param>
        public Thickness(float uniformLength)
        {
            // All four sides share one value, so Thickness(2) gives Width 4 and Height 4.
            l = uniformLength;
            t = uniformLength;
            r = uniformLength;
            b = uniformLength;
        }

        /// <summary>
        /// Initialized a new instance of Thickness class.
        /// </summary>
		/// <param name="left">Specifies the thickness of the left border.</param>
		/// <param name="top">Specifies the thickness of the top border.</param>
		/// <param name="right">Specifies the thickness of the right border.</param>
		/// <param name="bottom">Specifies the thickness of the bottom border.</param>
        public Thickness(float left, float top, float right, float bottom)
        {
            // Arguments run left, top, right, bottom, in that order.
            l = left;
            t = top;
            r = right;
            b = bottom;
        }

        /// <summary>
        /// Gets or sets the thickness of the left border.
        /// </summary>
        public float Left
        {
            get { return l; }
            set { l = value; }
        }

        /// <summary>
        /// Gets or sets the thickness of the top border.
        /// </summary>
        public float Top
        {
            get { return t; }
            set { t = value; }
        }

        /// <summary>
        /// Gets or sets the thickness of the right border.
        /// </summary>
        public float Right
        {
            get { return r; }
            set { r = value; }
        }

        /// <summary>
        /// Gets or sets the thickness of the bottom border.
        /// </summary>
        public float Bottom
        {
            get { return b; }
            set { b = value; }
		}

		/// <summary>
		/// Gets the total width.
		/// </summary>
		public float Width
		{
			// Derived on every read from the current sides, so it follows later setter changes:
			// Left 1 and Right 3 give Width 4.
			get { return Left + Right; }
		}

		/// <summary>
		/// Gets the total height.
		/// </summary>
		public float Height
		{
			// Derived the same way from Top and Bottom: Top 2 and Bottom 5 give Height 7.
			get { return Top + Bottom; }
		}
	}
}
