/*
 * Collects size statistics over a list of Rects in one pass and derives from them the preferred
 * packing area, which RectanglePacker uses as its first free space. Measure must run before the
 * properties are read: until then every figure is 0 and PreferedArea is Rect.Empty. An empty list
 * leaves earlier values untouched.
 */
using System.Collections;
using System.Windows;

namespace A
{
    internal class PackingMetrics
    {
        private double maxSurface;

        private double minSurface;

        private double maxWidth;

        private double minWidth;

        private double maxHeight;

        private double minHeight;

        private double commonHeight;

        private double commonWidth;

        private Rect preferredArea = Rect.Empty;

        public PackingMetrics()
        {
            this.maxSurface = 0.0;
            this.minSurface = 0.0;
            this.maxWidth = 0.0;
            this.minWidth = 0.0;
            this.maxHeight = 0.0;
            this.minHeight = 0.0;
            this.commonHeight = 0.0;
            this.commonWidth = 0.0;
        }

        /// <summary>
        /// Every element of rects must be a boxed Rect, since both the cast and the foreach unbox
        /// it; anything else throws InvalidCastException. The first rect seeds the minimums and
        /// maximums, so they hold real values rather than the constructor's zeros.
        /// </summary>
        public void Measure(ArrayList rects, double spacingX, double spacingY)
        {
            if (rects.Count <= 0)
            {
                return;
            }

            Rect first = (Rect)rects[0];
            this.maxSurface = first.Width * first.Height;
            this.minSurface = first.Width * first.Height;
            this.maxWidth = first.Width;
            this.minWidth = first.Width;
            this.maxHeight = first.Height;
            this.minHeight = first.Height;
            this.commonHeight = 0.0;
            this.commonWidth = 0.0;
            foreach (Rect rect in rects)
            {
                double surface = rect.Width * rect.Height;
                // commonWidth and commonHeight sum each size plus one spacing, so dividing by the
                // count below gives an average that already includes one gap.
                this.commonWidth += rect.Width + spacingX;
                this.commonHeight += rect.Height + spacingY;
                if (rect.Width > this.maxWidth)
                {
                    this.maxWidth = rect.Width;
                }
                if (rect.Width < this.minWidth)
                {
                    this.minWidth = rect.Width;
                }
                if (rect.Height > this.maxHeight)
                {
                    this.maxHeight = rect.Height;
                }
                if (rect.Height < this.minHeight)
                {
                    this.minHeight = rect.Height;
                }
                if (surface > this.maxSurface)
                {
                    this.maxSurface = surface;
                }
                if (surface < this.minSurface)
                {
                    this.minSurface = surface;
                }
            }
            double averageWidth = this.commonWidth / rects.Count;
            double averageHeight = this.commonHeight / rects.Count;
            // A square grid of averaged cells. For 5 rects, ceil(sqrt 5) = 3 columns, so 3 x avg
            // + spacing, the average already holding one spacing.
            double gridWidth = averageWidth * System.Math.Ceiling(System.Math.Sqrt(rects.Count)) + spacingX;
            // Worked example: four rects of 10 x 20 with spacing 2 give commonWidth 48 and
            // commonHeight 88, averages 12 and 22, and ceil(sqrt 4) = 2. That makes gridWidth = 26
            // and gridHeight = 46.
            double gridHeight = averageHeight * System.Math.Ceiling(System.Math.Sqrt(rects.Count)) + spacingY;
            // The area is at least as wide as the widest rect, so that rect always fits its width;
            // in the example, max(10, 26) = 26.
            double width = System.Math.Max(this.maxWidth, gridWidth);
            // The height is at least that of the tallest rect and is then doubled; in the example,
            // max(20, 46) x 2 = 92.
            double height = System.Math.Max(this.maxHeight, gridHeight) * 2.0;
            // The area starts one spacing in from the origin: (2, 2, 26, 92) in the example.
            this.preferredArea = new Rect(spacingX, spacingY, width, height);
        }

        /// <summary>
        /// Public setters let callers overwrite any figure; the next non-empty Measure call
        /// replaces them all again.
        /// </summary>
        public Rect PreferedArea
        {
            get
            {
                return this.preferredArea;
            }
            set
            {
                this.preferredArea = value;
            }
        }

        public double MaxNodeSurface
        {
            get
            {
                return this.maxSurface;
            }
            set
            {
                this.maxSurface = value;
            }
        }

        public double MinNodeSurface
        {
            get
            {
                return this.minSurface;
            }
            set
            {
                this.minSurface = value;
            }
        }

        public double MaxNodeWidth
        {
            get
            {
                return this.maxWidth;
            }
            set
            {
                this.maxWidth = value;
            }
        }

        public double MinNodeWidth
        {
            get
            {
                return this.minWidth;
            }
            set
            {
                this.minWidth = value;
            }
        }

        public double MaxNodeHeight
        {
            get
            {
                return this.maxHeight;
            }
            set
            {
                this.maxHeight = value;
            }
        }

        /// <summary>
        /// ChooseSpace uses half of this value as its height tolerance when picking a space for a
        /// wide item.
        /// </summary>
        public double MinNodeHeight
        {
            get
            {
                return this.minHeight;
            }
            set
            {
                this.minHeight = value;
            }
        }

        public double CommonHeigth
        {
            get
            {
                return this.commonHeight;
            }
            set
            {
                this.commonHeight = value;
            }
        }

        public double CommonWidth
        {
            get
            {
                return this.commonWidth;
            }
            set
            {
                this.commonWidth = value;
            }
        }
    }
}
