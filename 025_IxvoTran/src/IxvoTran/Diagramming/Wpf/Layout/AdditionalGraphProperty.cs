/*
 * Collects size statistics over a list of node rectangles and derives a preferred layout area from
 * them. CalculAddtnlGraphProp scans the rectangles once for the largest and smallest width, height
 * and area, and for running totals of width and height with gaps added. It then sizes an area for
 * a roughly square grid of average-sized cells. The results sit in fields behind settable
 * properties. They hold zero, and an empty preferred area, until the calculation runs with at
 * least one rectangle.
 */
namespace IxvoTran.Diagramming.Wpf.Layout
{
    using System;
    using System.Collections;
    using System.Windows;

    ///<summary>
    ///  AdditionalGraphProperty class. Contains additionly graph properties which will be used during calculation of the most optimal source graph ration.
    ///</summary>    
    internal class AdditionalGraphProperty
    {
        private double _maxSurfase;
        private double _minSurfase;

        private double _maxWidth;
        private double _minWidth;
        private double _maxHeight;
        private double _minHeight;
        private double _commonHeight;
        private double _commonWidth;

        private Rect _preferedArea = Rect.Empty;

        public AdditionalGraphProperty()
        {
            _maxSurfase = 0;
            _minSurfase = 0;
            _maxWidth = 0;
            _minWidth = 0;
            _maxHeight = 0;
            _minHeight = 0;
            _commonHeight = 0;
            _commonWidth = 0;
        }

        /// <summary>
        /// Every item in nodes must be a boxed Rect, or the casts throw. An empty list leaves all
        /// values unchanged.
        /// </summary>
        public void CalculAddtnlGraphProp(ArrayList nodes, double xGap, double yGap)
        {
            if (nodes.Count > 0)
            {
                // The first rectangle seeds the minimums and maximums; the loop visits it again,
                // which does not change them.
                Rect firstRect = (Rect)nodes[0];
                _maxSurfase = firstRect.Width * firstRect.Height;
                _minSurfase = firstRect.Width * firstRect.Height;
                _maxWidth = firstRect.Width;
                _minWidth = firstRect.Width;
                _maxHeight = firstRect.Height;
                _minHeight = firstRect.Height;
                _commonHeight = 0;
                _commonWidth = 0;

                foreach (Rect r in nodes)
                {
                    double surfase = r.Width * r.Height;
                    // Each rectangle adds its size plus one gap, so the totals carry one gap per
                    // node.
                    _commonWidth += r.Width + xGap;
                    _commonHeight += r.Height + yGap;
                    if (r.Width > _maxWidth)
                        _maxWidth = r.Width;
                    if (r.Width < _minWidth)
                        _minWidth = r.Width;
                    if (r.Height > _maxHeight)
                        _maxHeight = r.Height;
                    if (r.Height < _minHeight)
                        _minHeight = r.Height;
                    if (surfase > _maxSurfase)
                        _maxSurfase = surfase;
                    if (surfase < _minSurfase)
                    {
                        _minSurfase = surfase;
                        firstRect = r;
                    }
                }

                // Because the totals include the gaps, these averages are the mean size plus one
                // gap.
                double avrgWidth = _commonWidth / nodes.Count;
                double avrgHeight = _commonHeight / nodes.Count;

                // Cells are laid out in ceil(sqrt(n)) columns and rows, with one extra gap at the
                // end. Five rectangles 10 wide with xGap 2 give a total of 60, an average of 12,
                // three columns and (12 + 2) * 3 + 2 = 44.
                double summOfWidht = (avrgWidth + xGap) * Math.Ceiling(Math.Sqrt(nodes.Count)) + xGap;
                double summOfHeight = (avrgHeight + yGap) * Math.Ceiling(Math.Sqrt(nodes.Count)) + yGap;

                // The area is never narrower or lower than the largest single node.
                double maxWidht = Math.Max(_maxWidth, summOfWidht);
                double maxHeight = Math.Max(_maxHeight, summOfHeight);

                // The area starts one gap from the origin and is twice the computed height. Five
                // rectangles 20 high with yGap 2 give (22 + 2) * 3 + 2 = 74, which becomes 148.
                _preferedArea = new Rect(xGap, yGap, maxWidht, maxHeight * 2);
            }
        }

        public Rect PreferedArea
        {
            get
            {
                return _preferedArea;
            }
            set
            {
                _preferedArea = value;
            }
        }

        public double MaxNodeSurface
        {
            get
            {
                return _maxSurfase;
            }
            set
            {
                _maxSurfase = value;
            }
        }

        public double MinNodeSurface
        {
            get
            {
                return _minSurfase;
            }
            set
            {
                _minSurfase = value;
            }
        }

        public double MaxNodeWidth
        {
            get
            {
                return _maxWidth;
            }
            set
            {
                _maxWidth = value;
            }
        }

        public double MinNodeWidth
        {
            get
            {
                return _minWidth;
            }
            set
            {
                _minWidth = value;
            }
        }

        public double MaxNodeHeight
        {
            get
            {
                return _maxHeight;
            }
            set
            {
                _maxHeight = value;
            }
        }

        public double MinNodeHeight
        {
            get
            {
                return _minHeight;
            }
            set
            {
                _minHeight = value;
            }
        }

        /// <summary>
        /// Sum of each rectangle's height plus yGap from the last calculation.
        /// </summary>
        public double CommonHeigth
        {
            get { return _commonHeight; }
            set { _commonHeight = value; }
        }

        /// <summary>
        /// Sum of each rectangle's width plus xGap from the last calculation.
        /// </summary>
        public double CommonWidth
        {
            get { return _commonWidth; }
            set { _commonWidth = value; }
        }
    }
}
