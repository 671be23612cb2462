/*
 * Represents a chart line element that holds drawing defaults and per-line computed state. The
 * constructor sets a red solid brush and a black pen. The internal fields (original, intermediate
 * and converted data lists, sum, maximum, logarithm flag, second data column, last start and end)
 * are open to the assembly to fill in. Sum, MaxNum and SecondDataIndex read three of them back.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using IxvoTran.Charting.Design;



namespace IxvoTran.Charting
{
	/// <summary>
	/// Specifies a single line for visualization.
	/// </summary>
    public sealed class Line : ChartElement
    {
        internal IxvoTran.Drawing.Brush brush;
        internal IxvoTran.Drawing.Pen pen;
        internal PointF[] bounds = new PointF[1];
        internal double base_sum = 0.0;
        /// <summary>
        /// Starts at Double.MinValue, which MaxNum reports until the field is assigned.
        /// </summary>
        internal Double maxNum = Double.MinValue;
        internal bool logarithm = false;
        internal ArrayList OrigDataValues = new ArrayList();
        internal ArrayList MediateValues = new ArrayList();
        internal ArrayList ConvertedDataValues = new ArrayList();
        /// <summary>
        /// Stays at -1 until set; SecondDataIndex returns it.
        /// </summary>
        internal int secondDataColumn = -1;
        internal double lastStart = 0.0f;
        internal double lastEnd = 0.0f;

        /// <summary>
        /// Creates a Line instance and initializes its properties.
        /// </summary>
        public Line()
            : base()
        {
            // default values
            brush = new IxvoTran.Drawing.SolidBrush(Color.Red);
            pen = new IxvoTran.Drawing.Pen(Color.Black);
        }

        public double Sum
        {
            get { return base_sum; }
        }

        public double MaxNum
        {
            get { return maxNum; }
        }

        public int SecondDataIndex
        {
            get { return secondDataColumn; }
        }
    }
}
