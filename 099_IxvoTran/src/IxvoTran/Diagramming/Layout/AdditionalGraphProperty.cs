/*
 * Summarises a list of rectangles into size statistics and a padded bounding area that serves as
 * the starting free region for placement. CalculateAgma fills every statistic in one pass over the
 * list and then derives Agma from the average padded size. The public properties only read or
 * overwrite those stored values, so they hold zero (or Rect.Empty for Agma) until CalculateAgma
 * runs on a non-empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Diagramming.Layout
{
    internal class AdditionalGraphProperty
    {
        private double _grossestFrame;
        private double _kleinsterFrame;
        /// <summary>
        /// Starts as Rect.Empty and stays so while CalculateAgma only receives empty lists.
        /// </summary>
        private Windows.Foundation.Rect _agma = Windows.Foundation.Rect.Empty;
        private double _maxWidth;
        private double _minWidth;
        private double _maxHeight;
        private double _minHeight;
        private double _summeHeights;
        private double _summeWidths;


        /// <summary>
        ///   Construct a new Instance
        /// </summary>
        public AdditionalGraphProperty()
        {
            _grossestFrame = 0;
            _kleinsterFrame = 0;
            _maxWidth = 0;
            _minWidth = 0;
            _maxHeight = 0;
            _minHeight = 0;
            _summeHeights = 0;
            _summeWidths = 0;
        }

        /// <summary>
        ///   Calculates the agamaRect from a given List
        /// </summary>
        /// <param name="nodesOoctCouploes">
        ///   List containing Rect objects
        /// </param>
        public void CalculateAgma(List<object> nodesOoctCouploes, double W, double H)
        {
            // An empty list leaves every previously stored value untouched; the casts that follow
            // need every item to be a boxed Rect.
            if (nodesOoctCouploes.Count == 0)
                return;

            // Seeding the minima and maxima from the first rect rather than zero lets the minimum
            // checks work; the loop visits the first rect again, which changes nothing.
            Windows.Foundation.Rect prototype = (Windows.Foundation.Rect)nodesOoctCouploes[0];
            _grossestFrame = (prototype.Width * prototype.Height);
            _kleinsterFrame = (prototype.Width * prototype.Height);
            _maxWidth = prototype.Width;
            _minWidth = prototype.Width;
            _maxHeight = prototype.Height;
            _minHeight = prototype.Height;
            _summeHeights = 0;
            _summeWidths = 0;

            foreach (Windows.Foundation.Rect agmaBound in nodesOoctCouploes)
            {
                // Each rect adds its own size plus one gap (W or H) to the sums, so the averages
                // below include that gap.
                _summeWidths += (agmaBound.Width + W);
                _summeHeights += (agmaBound.Height + H);

                if (agmaBound.Width > _maxWidth)
                    _maxWidth = agmaBound.Width;
                if (agmaBound.Width < _minWidth)
                    _minWidth = agmaBound.Width;
                if (agmaBound.Height > _maxHeight)
                    _maxHeight = agmaBound.Height;
                if (agmaBound.Height < _minHeight)
                    _minHeight = agmaBound.Height;

                double kFrame = agmaBound.Width * agmaBound.Height;
                if (kFrame > _grossestFrame)
                    _grossestFrame = kFrame;
                if (kFrame < _kleinsterFrame)
                {
                    _kleinsterFrame = kFrame;
                    prototype = agmaBound;
                }
            }

            // Worked example: rects 10x20 and 30x40 with W=4 and H=6 give sums 48 and 72, so
            // deltaX=24 and deltaY=36.
            double deltaX = _summeWidths / nodesOoctCouploes.Count;
            double deltaY = _summeHeights / nodesOoctCouploes.Count;

            // Sizes a grid of ceil(sqrt(n)) average cells per side with a gap between and around
            // them; in the example ceil(sqrt(2))=2 gives width (24+4)*2+4=60 and height
            // (36+6)*2+6=90.
            double width = (deltaX + W) * Math.Ceiling(Math.Sqrt(nodesOoctCouploes.Count)) + W;
            double height = (deltaY + H) * Math.Ceiling(Math.Sqrt(nodesOoctCouploes.Count)) + H;

            // The area must still be at least as wide and as tall as the largest single rect.
            double my1 = Math.Max(_maxWidth, width);
            double my2 = Math.Max(_maxHeight, height);

            // The area is offset from the origin by one gap and its height is doubled, so the
            // example yields Rect(4, 6, 60, 180).
            _agma = new Windows.Foundation.Rect(W, H, my1, my2 * 2d);
        }

        #region Properties

        public Windows.Foundation.Rect Agma
        {
            set { _agma = value; }
            get { return _agma; }
        }

        public double Grossestframe
        {
            set { _grossestFrame = value; }
            get { return _grossestFrame; }
        }

        public double Kleinsterframe
        {
            set { _kleinsterFrame = value; }
            get { return _kleinsterFrame; }
        }

        public double MaxWidth
        {
            set { _maxWidth = value; }
            get { return _maxWidth; }
        }

        public double MinWidth
        {
            set { _minWidth = value; }
            get { return _minWidth; }
        }

        public double MaxHeight
        {
            set { _maxHeight = value; }
            get { return _maxHeight; }
        }

        public double MinHeight
        {
            set { _minHeight = value; }
            get { return _minHeight; }
        }

        public double SummeHeights
        {
            set { _summeHeights = value; }
            get { return _summeHeights; }
        }

        public double SummeWidths
        {
            set { _summeWidths = value; }
            get { return _summeWidths; }
        }

        #endregion
    }
}
