using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

using System.Xml;
using System.Resources;

using IxvoTran.Drawing;
using IxvoTran.Geometry.Geometry2D;

namespace IxvoTran.Charting {
/* ================ PieChart ================ */
/// <summary>
/// Represents pie charts.
/// </summary>
///
public class PieChart : Chart {
    /// <summary>
    /// Constructs a pie chart with specified pie style.
    /// </summary>
    ///
    /// <param name="type">Pie style.</param>
    ///
    public PieChart(PieType type) {
        setChartType(ChartTypes.Pie);
        pieType = type;
        outerLabels = new ArrayList(1);
        innerLabels = new ArrayList(1);
        charting = new PieCharter(this);
        structsCreater = new PieStructsCreater(this);
        pieces = new ArrayList(3);
        percents = new ArrayList(3);
        topLeft = new PointF(5.0f, 5.0f);
        labelTopLeft = PointF.Empty;
        data = new ArrayList();
        pieceOutIndex = -1;
        prevDivisionCoef = Double.NaN;
        divisionLabel = "";
        innerLabelPosition = 50;
        pieMargins = -1;
        lineLength = 10;
        hitTestAngleOffset = 3;
        outerLabelType = LabelType.Empty;
        innerLabelType = LabelType.Empty;
        height3D = 20;
        tension = 30;
        pieceOutPercent = 30;
        doughnutThickness = 50;
        innerLabelFormat = NumberFormat.Fixed_point;
        innerLabelCustomFormat = "0.00";
        labelFormat = NumberFormat.Fixed_point;
        labelCustomFormat = "0.00";
        labelSuffix = "";
        labelPrefix = "";
        innerLabelBorder = Border.None;
        innerLabelBorderMargin = 3;
        innerLabelOutline = Chart.EmptyPen;
        innerLabelBackground = Chart.EmptyBrush;
        outerLabelBorder = Border.None;
        outerLabelBorderMargin = 3;
        outerLabelOutline = Chart.EmptyPen;
        outerLabelBackground = Chart.EmptyBrush;
    }


    /// <summary>
    /// Creates a chart from the same class.
    /// </summary>
    ///
    /// <remarks>The returned chart is in an arbitrary state.</remarks>
    ///
    protected override Chart CreateChart() {
        return new PieChart(PieType);
    }


    internal override void ResetPropVavlues() {
        base.ResetPropVavlues();
        pieces = new ArrayList(data.Count);
        percents = new ArrayList(data.Count);
        topLeft = new PointF(5.0f, 5.0f);
        labelTopLeft = PointF.Empty;
    }


    /// <summary>
    /// Clears the data of the chart.
    /// </summary>
    ///
    /// <remarks>Removes all data, including values, colors and labels.</remarks>
    ///
    public override void ClearData() {
        base.ClearData();
        ClearCollections();
    }


    internal override void initDataElements() {
        base.initDataElements();
        ClearCollections();
    }


    internal override void ClearCollections() {
        data.Clear();
        innerLabels.Clear();
        outerLabels.Clear();
        pieces.Clear();
        percents.Clear();
        topLeft = new PointF(5.0f, 5.0f);
        labelTopLeft = PointF.Empty;
    }


    /// <summary>
    /// Calculates the extents of the chart rectangle.
    /// </summary>
    ///
    public override SizeF CalculateSize() {
        DrawChart();
        return size;
    }


    internal override void createChartElements() {
        createChartRect();
        drawPieces();
        // Labels are drawn after the pieces so they sit on top of them.
        if (innerLabelType != LabelType.Empty || outerLabelType != LabelType.Empty) {
            drawLabels();
        }
        createDataRect();
        // Label limit checks run only when the values list has entries.
        if(values.Count > 0) {
            checkLabelOutLimits();
        }
    }

    internal override void applyPenAndBrush (int dataIndex) {
        IxvoTran.Drawing.Brush pieceData = getBrush(dataIndex);
        IxvoTran.Drawing.Pen customPen = getPenOrOutlineFrom(dataIndex);
        getCurrentPen (dataIndex, customPen, pieceData);
    }


    /// <summary>
    /// Converts the values to numbers and fills in empty values.
    /// </summary>
    ///
    internal override void checkupCollection() {
        // Leave removes empty entries entirely, so the indices of later values shift down.
        HandleEmptyValue opt = this.HandleEmptyValue;
        if (opt == HandleEmptyValue.Leave)
            data = Utilities.FilterEmptyValues(data);

        bool hasEmptyValues = false;
        for (int i = 0; (i < data.Count); i++) {
            double result = 0.0;
            if (data[i] == null) {
                hasEmptyValues = true;
                continue;
            }
            // try to convert if it's not double atm
            if (Double.TryParse(data[i].ToString(), out result))
                data[i] = result;
        }

        // When nothing was null, the second pass is skipped.
        if (!hasEmptyValues)
            return;

        // translate missing values
        for (int i = 0; i < data.Count; i++) {
            if (data[i] == null) {
                // Modes other than AsZero pass the neighbouring values to the shared handler. The
                // previous neighbour has already been filled by this loop. A neighbour that is
                // missing or not a number is passed as NaN.
                if (this.HandleEmptyValue != HandleEmptyValue.AsZero) {
                    double prev = Double.NaN;
                    double next = Double.NaN;
                    if (i != 0 && data[i - 1] is double)
                        prev = (double)data[i - 1];
                    if (i < data.Count - 1 && data[i + 1] is double)
                        next = (double)data[i + 1];
                    data[i] = Utilities.ApplyEmptyValuesHandling(this.HandleEmptyValue, prev, next);
                }
                else
                    data[i] = 0.0;
            }
        }
    }


    SizeF getMeasuredString(string labelString, Border labelBorder, float labelMargin) {

        // The margin only matters when a border is drawn around the label.
        SizeF textSize = ChartMeasurer.MeasureRawString(labelString, LabelFont);
        if (labelBorder != Border.None)
            textSize = SpaceCalculator.calculateSizeOfDecoratedRect(textSize, labelBorder, labelMargin);

        return textSize;
    }


    internal void createLabelRects() {
        if (data.Count > 0) {
            calculateDegrees();
        }

        pieces = new ArrayList(percents.Count);
        for (int i = 0; (i < percents.Count); i++) {
            PiePiece currentPiece = new PiePiece();
            currentPiece.dataIndex = i;

            // An index at or past the piece count marks every piece as pulled out, not just one;
            // -1 (the default) never matches, so no piece is pulled out.
            if (pieceOutIndex == i || pieceOutIndex >= percents.Count) {
                currentPiece.pieceOut = true;
                currentPiece.IsHit = true;
            }
            currentPiece.CustomBrush = getBrush(i);
            currentPiece.CustomPen = getPenOrOutlineFrom(i);
            // Each fraction becomes a sweep in degrees. For data 1 and 3 the fractions are 0.25
            // and 0.75, giving 90 and 270 degrees.
            currentPiece.angle = 360 * (double)percents[i];

            switch (outerLabelType) {
                case LabelType.CustomText:
                    if (outerLabels.Count > i)
                        currentPiece.outerLabel = outerLabels[i].ToString();
                    break;
                case LabelType.Data:
                    // NaN means no divisor, so the raw value is shown. A coefficient above 1
                    // divides the value; any other value leaves the label as it was.
                    if (Double.IsNaN(prevDivisionCoef))
                        currentPiece.outerLabel = ApplyNumberFormatting ((double)data[i], labelFormat, labelCustomFormat, labelPrefix, labelSuffix);
                    else if (prevDivisionCoef > 1)
                        currentPiece.outerLabel = ApplyNumberFormatting ((double)data[i] / prevDivisionCoef, labelFormat, labelCustomFormat, labelPrefix, labelSuffix);
                    break;
                case LabelType.Percents:
                    double value = (double)percents[i];
                    string percentStr = ApplyNumberFormatting (value * 100.0, labelFormat, labelCustomFormat, labelPrefix, labelSuffix);
                    // The percent sign goes after the suffix. A fraction of 0.25 with the default
                    // "0.00" format and no suffix reads "25.00%".
                    percentStr = percentStr.Insert(percentStr.Length, "%");
                    currentPiece.outerLabel = percentStr;
                    break;
            }

            // Only non-empty labels are measured. Empty labels keep their default rectangle size
            // and take no layout space.
            if (currentPiece.outerLabel.Length > 0) {
                currentPiece.OuterLabelRect.Size = getMeasuredString(currentPiece.OuterLabel, this.OuterLabelBorder, outerLabelBorderMargin);
            }

            switch (innerLabelType) {
                case LabelType.CustomText:
                    if (innerLabels.Count > i)
                        currentPiece.innerLabel = innerLabels[i].ToString();
                    break;
                case LabelType.Data:
                    if (Double.IsNaN(prevDivisionCoef))
                        currentPiece.innerLabel = ApplyNumberFormatting ((double)data[i], innerLabelFormat, innerLabelCustomFormat, labelPrefix, labelSuffix);
                    else if (prevDivisionCoef > 1)
                        currentPiece.innerLabel = ApplyNumberFormatting ((double)data[i] / prevDivisionCoef, innerLabelFormat, innerLabelCustomFormat, labelPrefix, labelSuffix);
                    break;
                case LabelType.Percents:
                    double innerPercentValue = (double)percents[i];
                    string innerPercentStr = ApplyNumberFormatting (innerPercentValue * 100, innerLabelFormat, innerLabelCustomFormat, labelPrefix, labelSuffix);
                    // Inner percent labels share the outer labels' prefix and suffix but use their
                    // own number format.
                    innerPercentStr = innerPercentStr.Insert(innerPercentStr.Length, "%");
                    currentPiece.innerLabel = innerPercentStr;
                    break;
            }

            if (currentPiece.innerLabel.Length > 0) {
                currentPiece.InnerLabelRect.Size = getMeasuredString(currentPiece.InnerLabel, InnerLabelBorder, innerLabelBorderMargin);
            }

            pieces.Add(currentPiece);
        }
    }


    internal void drawLabels () {

        for (int i = 0; (i < pieces.Count); i++) {
            PiePiece currentPiece = pieces[i] as PiePiece;

            System.Drawing.Brush labelBrush = LabelBrush.CreateGdiBrush(ChartRect);

            // draw the inner background
            if (InnerLabelBorder != Border.None) {
                drawDecoratedRectangle(InnerLabelBorder, currentPiece.InnerLabelLayoutRect, this.InnerLabelOutline, this.InnerLabelBackground);
            }

            //draw the inner label
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            graphic.DrawString(currentPiece.InnerLabel, LabelFont, labelBrush, currentPiece.InnerLabelLayoutRect, format);

            // draw the pointer
            System.Drawing.Pen pointerPen = currentPiece.CustomPen.CreateGdiPen(ChartRect);

            // The brush is switched only after the inner label has been drawn, so only the outer
            // label takes the piece colour.
            if (MultiColoredLabels) {
                labelBrush.Dispose();
                labelBrush = currentPiece.CustomBrush.CreateGdiBrush(ChartRect);
            }

            // The pointer line is drawn before the outer background, so the box covers the end of
            // the line.
            if (currentPiece.OuterLabel.Length > 0)
                graphic.DrawLine (pointerPen, currentPiece.OuterLabelPt, currentPiece.PointerPt);

            // draw the outer background
            if (OuterLabelBorder != Border.None) {
                drawDecoratedRectangle(OuterLabelBorder, currentPiece.OuterLabelLayoutRect, this.OuterLabelOutline, this.OuterLabelBackground);
            }

            // draw the outer label
            if (LabelFont != null) {
                graphic.DrawString(currentPiece.OuterLabel, LabelFont, labelBrush, currentPiece.OuterLabelLayoutRect, format);
            }

            // One brush is disposed per piece. When MultiColoredLabels replaces it, the first one
            // is released at the switch and the replacement here.
            labelBrush.Dispose();
            pointerPen.Dispose();
            format.Dispose();
        }
    }


    internal int drawChartObject () {
        // start point for a piece
        double currentAngle = startAngle;
        int hitIndex = -1;
        // Width is the diameter. Height is squashed by tension only for Pie3D; radius 100 with
        // tension 30 gives a 200x140 ellipse.
        float chartWidth = 2 * radiusLength;
        float chartHeight = radiusLength;
        if (PieType == PieType.Pie3D)
            chartHeight *= (100 - tension) / 100.0f;
        chartHeight *= 2;

        RectangleF chartRectangle = new RectangleF(topLeft, new SizeF(chartWidth, chartHeight));

        if (divisionLabel.Length > 0) {
            System.Drawing.Brush legendColor = LabelBrush.CreateGdiBrush(chartRectangle);
            graphic.DrawString(divisionLabel, LabelFont, legendColor, labelTopLeft);
            legendColor.Dispose();
        }

        int index = 0;
        while (index < pieces.Count) {
            PiePiece currentPiece = pieces[index] as PiePiece;
            GraphicsPath piece = new GraphicsPath();
            if (currentPiece.PieceOut) {
                RectangleF offsetRectangle = new RectangleF(topLeft, new SizeF(chartWidth, chartHeight));

                // calculate the offset rectangle for the piece
                offsetRectangle = getOffsetRectangle(offsetRectangle, pieceOutPercent, (float) currentAngle + (float) currentPiece.Angle / 2);
                piece.AddPie(offsetRectangle.X, offsetRectangle.Y, offsetRectangle.Width, offsetRectangle.Height, (float)currentAngle, (float)currentPiece.Angle);
            }
            else {
                piece.AddPie(chartRectangle.X, chartRectangle.Y, chartRectangle.Width, chartRectangle.Height, (float)currentAngle, (float)currentPiece.Angle);
            }
            AddArea();

            // The invoker reports whether this piece is hit. When several pieces report a hit, the
            // last one wins.
            if (pieceInvoker.Invoke(piece, currentPiece.CustomBrush, currentPiece.CustomPen)) {
                hitIndex = index;
            }

            EndArea();
            piece.Dispose();

            currentAngle += currentPiece.Angle;
            // The running angle is kept within 0..360 after each piece.
            if (currentAngle > 360) currentAngle -= 360;

            index++;
        }

        return hitIndex;
    }


    internal int drawHoleInThePie () {

        // start point for a piece
        double currentAngle = startAngle;
        int hitIndex = -1;
        float chartWidth = 2 * radiusLength;
        float chartHeight = radiusLength;
        float heightRatio = 1;
        if (PieType == PieType.Doughnut3D)
            heightRatio = (100 - tension) / 100.0f;
        chartHeight *= heightRatio;
        chartHeight *= 2;

        // calculate the size of the circle
        float holeRatio = doughnutThickness / 100.0f;
        RectangleF chartRectangle = new RectangleF(topLeft, new SizeF(chartWidth, chartHeight));
        // The hole is inset by radius times the ratio on each side. Radius 100 with thickness 50
        // gives a hole 50 in from the left edge and 100 wide, half the diameter.
        RectangleF innerCircle = new RectangleF(topLeft.X + radiusLength * holeRatio, topLeft.Y + radiusLength * holeRatio * heightRatio, chartWidth * (1 - holeRatio), chartHeight * (1 - holeRatio));

        if (divisionLabel.Length > 0) {
            System.Drawing.Brush legendColor = LabelBrush.CreateGdiBrush(chartRectangle);
            graphic.DrawString(divisionLabel, LabelFont, legendColor, labelTopLeft);
            legendColor.Dispose();
        }

        int index = 0;
        while (index < pieces.Count) {
            PiePiece currentPart = pieces[index] as PiePiece;
            // Before the last piece, an angle that would run past 360 is pulled back by a full
            // turn.
            if (index == pieces.Count - 1) {
                if (currentAngle + currentPart.Angle > 360)
                    currentAngle -= 360;
            }

            AddArea();

            GraphicsPath piece = new GraphicsPath();
            piece.StartFigure();
            if (currentPart.PieceOut == true) {
                // calculate the offset rectangle for the piece
                RectangleF outerRectangle = getOffsetRectangle(chartRectangle, pieceOutPercent, (float)currentAngle + (float)currentPart.Angle / 2);

                // calculate the offset rectangle for the circle
                RectangleF innerRectangle = getOffsetRectangle(innerCircle, pieceOutPercent, (float)currentAngle + (float)currentPart.Angle / 2);

                piece.AddArc(outerRectangle, (float)currentAngle, (float)currentPart.Angle);
                // Reversing the first arc lets the second arc continue from its end, so the two
                // arcs close into a ring segment.
                piece.Reverse();
                piece.AddArc(innerRectangle, (float)currentAngle, (float)currentPart.Angle);
            }
            else {
                piece.AddArc(innerCircle.X, innerCircle.Y, innerCircle.Width, innerCircle.Height, (float)currentAngle, (float)currentPart.Angle);
                piece.Reverse();
                piece.AddArc(chartRectangle, (float)currentAngle, (float)currentPart.Angle);
            }
            piece.CloseFigure();

            if (pieceInvoker.Invoke(piece, currentPart.CustomBrush, currentPart.CustomPen)) {
                hitIndex = index;
            }

            EndArea();

            piece.Dispose();

            currentAngle += currentPart.Angle;
            if (currentAngle > 360) currentAngle -= 360;

            index++;
        }

        return hitIndex;
    }


    internal int drawDoughnut () {

        DoughnutPie renderer = new DoughnutPie();
        int hitIndex = -1;
        float verticalRadius = radiusLength;
        verticalRadius *= (100 - tension) / 100.0f;
        // The top ellipse is moved down by the 3D thickness, leaving room for the side walls drawn
        // by the renderer.
        RectangleF chartRectangle = new RectangleF(topLeft.X, topLeft.Y + height3D, radiusLength * 2, verticalRadius * 2);
        float holeRatio = doughnutThickness / 100.0f;
        RectangleF innerCircle = new RectangleF(chartRectangle.X + radiusLength * holeRatio, chartRectangle.Y + verticalRadius * holeRatio, chartRectangle.Width * (1 - holeRatio), chartRectangle.Height * (1 - holeRatio));
        float[] angles = new float[this.pieces.Count];
        bool[] piecesOut = new bool[this.pieces.Count];
        IxvoTran.Drawing.Brush[] brushes = new IxvoTran.Drawing.Brush[this.pieces.Count];
        IxvoTran.Drawing.Brush[] backbrushes = new IxvoTran.Drawing.Brush[this.pieces.Count];
        IxvoTran.Drawing.Pen[] pens = new IxvoTran.Drawing.Pen[this.pieces.Count];
        double offsetAngle = startAngle;
        int index = 0;
        while (index < this.pieces.Count) {
            PiePiece currentPart = this.pieces[index] as PiePiece;
            brushes[index] = currentPart.CustomBrush;
            backbrushes[index] = currentPart.CustomBrush;
            pens[index] = currentPart.CustomPen;
            // The renderer gets start angles, not sweeps. Each start is the sum of all earlier
            // sweeps, and these are not wrapped at 360.
            angles[index] = (float)offsetAngle;
            offsetAngle += currentPart.Angle;
            piecesOut[index] = currentPart.PieceOut;
            index++;
        }

        IxvoTran.Drawing.SolidBrush frontIn = new IxvoTran.Drawing.SolidBrush(Color.Gray);
        IxvoTran.Drawing.SolidBrush backIn = new IxvoTran.Drawing.SolidBrush(Color.LightGray);
        
        // pieType is read again, so Doughnut3D reaches DrawDoughnut with the hole rectangle and
        // Pie3D draws a solid pie.
        if (pieType == PieType.Pie3D) {
            hitIndex = renderer.DrawPie(this, pieceInvoker, chartRectangle, angles, brushes, backbrushes, piecesOut, pieceOutPercent, height3D, frontIn, backIn, pens);
        }
        else {
            hitIndex = renderer.DrawDoughnut(this, pieceInvoker, chartRectangle, innerCircle, angles, brushes, brushes, piecesOut, pieceOutPercent, height3D, frontIn, backIn, pens);
        }

        return hitIndex;
    }


    /// <summary>
    /// Drawing also serves as hit testing: the returned index is the piece the invoker reported as
    /// hit, or -1.
    /// </summary>
    int drawPieces () {
        int hitIndex = -1;
        if (pieType == PieType.Pie3D || pieType == PieType.Doughnut3D)
            hitIndex = drawDoughnut();
        if (pieType == PieType.Pie)
            hitIndex = drawChartObject();
        if (pieType == PieType.Doughnut)
            hitIndex = drawHoleInThePie();
        return hitIndex;
    }


    /// <summary>
    /// Fractions use absolute values, so a negative value still gets a piece of its own size. For
    /// -2 and 6 the total is 8, giving 0.25 and 0.75.
    /// </summary>
    void calculateDegrees () {
        double[] percentValues = new double[data.Count];
        double total = 0;
        foreach (double value in data) {
            total += Math.Abs(value);
        }

        if (total > 0) {
            for (int i = 0; i < data.Count; i++) {
                double value = (double)data[i];
                percentValues[i] = Math.Abs(value) / total;
            }
        }
        else {
            for (int i = 0; i < data.Count; i++) {
                percentValues[i] = 1;
            }
        }

        // The fractions are appended, not assigned, so percents must be emptied first. DrawChart
        // does this through ResetPropVavlues before this runs.
        percents.AddRange(percentValues);
    }


    /// <summary>
    /// A one-degree arc ending at the given angle gives a point on the ellipse edge. The rectangle
    /// is then moved by the given percentage of the centre-to-edge vector. Radius 100, 30 percent
    /// and angle 0 shift it 30 units right.
    /// </summary>
    internal RectangleF getOffsetRectangle (RectangleF rect, float percent, float angle) {
        float centerX = rect.X + rect.Width / 2;
        float centerY = rect.Y + rect.Height / 2;
        GraphicsPath path = new GraphicsPath();
        path.AddArc(rect, angle - 1, 1);
        PointF arcPoint = path.GetLastPoint();
        path.Dispose();
        float offsetX = arcPoint.X - centerX;
        float offsetY = arcPoint.Y - centerY;
        rect.Offset(offsetX * percent / 100, offsetY * percent / 100);
        return rect;
    }


    /// <summary>
    /// Draws the pie of the chart.
    /// </summary>
    ///
    public override void DrawChart() {
        base.DrawChart();

        Bitmap bitmap = null;
        System.Drawing.Graphics measureGraphics = null;
        ResetPropVavlues();
        // Data and label lists are copied here and restored at the end. The resizing, filtering
        // and conversions made during layout then never leave this method.
        ArrayList oldData = (((ArrayList)data).Clone() as ArrayList);
        ArrayList oldValues = (values.Clone() as ArrayList);
        ArrayList oldOuterLabels = (outerLabels.Clone() as ArrayList);
        ArrayList oldInnerLabels = (innerLabels.Clone() as ArrayList);
        // size the arrays if necessary
        if (values.Count > 0)
            this.values = AssignPreciseSize(this.values);
        if (outerLabels.Count > 0)
            this.outerLabels = AssignPreciseSize(this.outerLabels);
        if (innerLabels.Count > 0)
            this.innerLabels = AssignPreciseSize(this.innerLabels);

        // Without a target surface, a throwaway 100x100 bitmap supplies a Graphics for measuring.
        // It is dropped again at the end so later drawing does not use it.
        if (graphic == null) {
            bitmap = new Bitmap(100, 100);
            measureGraphics = System.Drawing.Graphics.FromImage(bitmap);
            graphic = new GdiGraphics(measureGraphics);
        }

        // Empty-value handling must run before createLabelRects, which casts every data entry to
        // double.
        checkupCollection();

        if (values.Count > 0) {
            prepareValues();
        }

        // Pieces and label sizes must exist before MeasureChart and ArrangeLabels use them.
        createLabelRects();
        charting.MeasureChart();

        size.Width += legendSize.Width;
        size.Height += legendSize.Height;

        // set the top-left of the pie and legend
        topLeft = new PointF(ChartMargins.Left + TopLeftPosition.X, ChartMargins.Top + TopLeftPosition.Y);

        // The pie is moved down by the legend height so it starts below the legend.
        if (legendSize.Height > 0)
            topLeft.Y += legendSize.Height;

        charting.ArrangeLabels();

        size.Width += ChartMargins.HorizontalMargin;
        size.Height += ChartMargins.Top;
        size.Height += ChartMargins.Bottom;

        // The chart is at least as wide as the legend plus the horizontal margins.
        if (legendSize.Width + ChartMargins.HorizontalMargin > size.Width) {
            size.Width = legendSize.Width + ChartMargins.HorizontalMargin;
        }

        // The final drawing runs only after topLeft and the label layout are settled.
        createChartElements();

        this.data = oldData;
        this.outerLabels = oldOuterLabels;
        this.innerLabels = oldInnerLabels;
        this.values = oldValues;

        if (bitmap != null) {
            graphic = null;
            measureGraphics.Dispose();
            bitmap.Dispose();
        }
    }


    /// <summary>
    /// Determines which chart element is at a specified position.
    /// </summary>
    ///
    /// <param name="x">Horizontal coordinate of the position.</param>
    /// <param name="y">Vertical coordinate of the position.</param>
    ///
    /// <returns>The found element or null.</returns>
    ///
    public override ChartElement HitTest(int x, int y) {
        base.HitTest(x, y);
        // Hit testing redraws the pieces through pieceInvoker, which base.HitTest sets up for the
        // given point.
        int hitTestResult = drawPieces();
        if (hitTestResult >= 0 && hitTestResult < pieces.Count) {
            return pieces[hitTestResult] as PiePiece;
        }
        return null;
    }


    /// <summary>
    /// Determines which piece is at a specified position.
    /// </summary>
    ///
    /// <param name="x">Horizontal coordinate of the position.</param>
    /// <param name="y">Vertical coordinate of the position.</param>
    ///
    /// <returns>The found piece or null.</returns>
    ///
    public PiePiece HitTestPie(int x, int y) {
        ChartElement element = HitTest(x, y);
        if (element != null)
            return element as PiePiece;
        return null;
    }


    internal override void resetThemeValues() {
        base.resetThemeValues();
        innerLabelOutlinePen = Chart.EmptyPen;
        outerLabelOutlinePen = Chart.EmptyPen;
        innerLabelBackgroundBrush = Chart.EmptyBrush;
        outerLabelBackgroundBrush = Chart.EmptyBrush;
    }


    /// <summary>
    /// Resets the properties that are set by the chart theme.
    /// </summary>
    ///
    public override void ResetThemeProperties() {
        base.ResetThemeProperties();
        resetThemeValues();
    }

    /// <summary>
    /// Determines whether a point is contained in the chart area.
    /// </summary>
    ///
    /// <param name="point">The point to be tested.</param>
    ///
    /// <returns>true if the point lies in the chart area, false otherwise.</returns>
    ///
    /// <remarks>Empty charts contain no points.</remarks>
    ///
    public override bool ContainsPoint(PointF point) {
        // A point counts as contained only when it lies near a border between two pieces, within
        // HitTestAngleOffset degrees and inside the radius. Points in the middle of a piece return
        // false.
        return PieceIsHitted(point) != null;
    }


    /// <summary>
    /// Returns the piece whose end border is near the point, together with the piece after it.
    /// After the last piece comes piece 0. Returns null when no border is near.
    /// </summary>
    PiePiece[] PieceIsHitted(PointF point) {
        double angle = startAngle;
        // The centre uses the squashed vertical radius only for Pie3D, the same way the drawing
        // code sizes the ellipse.
        PointF center = topLeft;
        center.X += radiusLength;
        float yValue = this.radiusLength;
        if (pieType == PieType.Pie3D)
            yValue *= (100 - tension) / 100.0f;
        center.Y += yValue;
        for (int i = 0; i < pieces.Count; i++) {
            PiePiece pPiece = pieces[i] as PiePiece;
            // The angle is the end of piece i, so the test looks at the border between piece i and
            // the next one.
            angle += pPiece.Angle;
            if (angle > 360) angle -= 360;

            float polarAngle = 0, polarRadius = 0;
            IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(
                center, point, ref polarAngle, ref polarRadius);
            polarAngle = InvertAngle(polarAngle);
            if (polarAngle - HitTestAngleOffset < angle &&
                polarAngle + HitTestAngleOffset > angle &&
                polarRadius <= this.radiusLength)
                return new PiePiece[2] { pPiece, i + 1 < pieces.Count ? (pieces[i + 1] as PiePiece) : (pieces[0] as PiePiece) };
        }

        return null;
    }


    /// <summary>
    /// Maps a polar angle, which may be negative and runs counterclockwise, onto GDI's clockwise
    /// 0..360 degrees. -90 becomes 270, which becomes 90.
    /// </summary>
    float InvertAngle(float angle) {
        if (angle < 0)
            angle += 360;
        return 360 - angle;
    }

    /// <summary>
    /// Determines whether the use can drag a specified piece to a specified point.
    /// </summary>
    ///
    /// <param name="clickedPoint">Location where the drag has started.</param>
    /// <param name="currentPoint">Location where the piece is about to be dropped.</param>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool AllowMouseMove(PointF clickedPoint, PointF currentPoint) {
        PointF center = topLeft;
        center.X += radiusLength;
        float yValue = this.radiusLength;
        if (pieType == PieType.Pie3D)
            yValue *= (100 - tension) / 100.0f;
        center.Y += yValue;

        // The start of the first piece plus both sweeps bounds the range the shared border may be
        // dragged within.
        PiePiece[] parts = PieceIsHitted(clickedPoint);
        // get the start angle of the clicked piece segment
        double angle = StartAngle;
        for (int i = 0; i < parts[0].DataIndex; i++) {
            angle += (pieces[i] as PiePiece).Angle;
        }
        if (angle > 360)
            angle -= 360;

        double angleStart = angle;
        double angleEnd = angle + parts[0].Angle + parts[1].Angle;
        if (angleEnd > 360) angleEnd -= 360;
        float maxAngle = (float)Math.Max (angleStart, angleEnd);
        float minAngle = (float)Math.Min (angleStart, angleEnd);

        // calculate the angle of the current point
        float currentAngle = 0;
        float yyy = 0;
        IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(center, currentPoint, ref currentAngle, ref yyy);
        float convertedAngle = InvertAngle(currentAngle);

        // calculate the offset angle (to ellieminate the wrong direction errors)
        if (angleStart > angleEnd) {
            if (convertedAngle > (maxAngle  - HitTestAngleOffset) || convertedAngle < (minAngle + HitTestAngleOffset))
                return true;
        }
        else {
            if ((convertedAngle > (minAngle  - HitTestAngleOffset)) && (convertedAngle < (maxAngle + HitTestAngleOffset))) {
                return true;
            }
        }

        return false;
    }


    public void getUpdateData(PointF clickedPoint, PointF newPoint, ref int index1, ref int index2, ref double newData) {
        PiePiece[] parts = PieceIsHitted(clickedPoint);
        bool flip = false;
        float oldAngle1 = 0.0f;
        float oldAngle2 = 0.0f;
        double totalAngle = parts[0].Angle + parts[1].Angle;
        // The pair wraps when it is the last and first pieces. Dragging that border then moves
        // StartAngle instead of only the two values.
        if ((parts[0].DataIndex == 0 && parts[1].DataIndex == (this.pieces.Count - 1)) || (parts[1].DataIndex == 0 && parts[0].DataIndex == (this.pieces.Count - 1))) {
            flip = true;
        }

        PointF center = topLeft;
        center.X += radiusLength;
        float yValue = this.radiusLength;
        if (pieType == PieType.Pie3D)
            yValue *= (100 - tension) / 100.0f;
        center.Y += yValue;

        // calculate the angle of the current point
        float currentAngle = 0;
        float yyy = 0;
        IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(center, newPoint, ref currentAngle, ref yyy);
        float convertedAngle = InvertAngle(currentAngle);

        // get the start angle of the clicked piece segment
        double angle = StartAngle;
        // In the wrapped case the new start angle is the drop angle. The first piece's share is
        // what remains of the pair's total sweep.
        if (flip && convertedAngle < parts[1].Angle) {
            oldAngle2 = (float) parts[1].Angle - convertedAngle;
            if (oldAngle2 < 0) {
                oldAngle2 += 360;
            }
            oldAngle1 = (float) totalAngle - oldAngle2;
            this.startAngle = convertedAngle;
        }
        else {
            for (int i = 0; i < parts[0].DataIndex; i++) {
                angle += (pieces[i] as PiePiece).Angle;
            }
            if (angle > 360) angle -= 360;
            // The first piece's new sweep is the drop angle minus its start, lifted by 360 when
            // negative. A start of 350 and a drop at 20 give 30 degrees.
            oldAngle1 = convertedAngle - (float) angle;
            if (oldAngle1 < 0) {
                oldAngle1 += 360;
            }
            oldAngle2 = (float)totalAngle - oldAngle1;
        }
        // Only the first piece's new value is returned; updateData derives the second from the
        // pair's total.
        newData = GetDataFromAngle(oldAngle1);
        index1 = parts[0].DataIndex;
        index2 = parts[1].DataIndex;
    }


    [EditorBrowsable(EditorBrowsableState.Never)]
    public void updateData(int index1, int index2, double newValue) {
        if (index1 >= Data.Count || index2 >= Data.Count || index1 < 0 || index2 < 0) {
            return;
        }
        // The two values keep their sum: 30 and 70 with a new value of 40 become 40 and 60. Other
        // pieces are untouched.
        double total = (double)Data[index1] + (double)Data[index2];
        double newData2 = total - newValue;
        Data[index1] = newValue;
        Data[index2] = newData2;
    }


    [EditorBrowsable(EditorBrowsableState.Never)]
    internal double GetDataFromAngle(double angle) {
        double total = 0;
        foreach (double _dbl in data) {
            total += _dbl;
        }
        return total * (angle / 360.0);
    }


    /// <summary>
    /// Projects the point onto a circle around the chart centre. The radius used is the squashed
    /// vertical radius for Pie3D.
    /// </summary>
    public PointF getChartPoint(PointF point) {
        PointF center = topLeft;
        center.X += radiusLength;
        float yValue = this.radiusLength;
        if (pieType == PieType.Pie3D)
            yValue *= (100 - tension) / 100.0f;
        center.Y += yValue;

        float curveAngle = 0;
        float curveRadius = 0;
        IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(center, point, ref curveAngle, ref curveRadius);
        PointF ret = new PointF();
        IxvoTran.Geometry.Geometry2D.Convert.PolarToCartesian(center, curveAngle, yValue, ref ret);

        return ret;
    }


    public PointF getChartCenter() {
        PointF center = topLeft;
        center.X += radiusLength;

        float yValue = this.radiusLength;
        if (pieType == PieType.Pie3D)
            yValue *= (100 - tension) / 100.0f;
        center.Y += yValue;
        return center;
    }

    /// <summary>
    /// Calculates the area of the chart's plot area.
    /// </summary>
    ///
    public override RectangleF CalcPlotAreaRect() {
        // Same box as the flat pie drawing: the diameter wide, and the height squashed by tension
        // only for Pie3D.
        SizeF chartSize = new SizeF(2 * radiusLength, radiusLength);
        if (PieType == PieType.Pie3D)
            chartSize.Height *= (100 - tension) / 100.0f;
        chartSize.Height *= 2;

        RectangleF chartRectangle = new RectangleF(topLeft, chartSize);
        return chartRectangle;
    }


    /// <summary>
    /// Determines whether an instance of the PieChart.Outline prperty should be persisted.
    /// </summary>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShouldSerializeOutlinePen() {
        return true;
    }


    /// <summary>
    /// Resets the value of the PieChart.Outline property to default.
    /// </summary>
    /// 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public void ResetOutlinePen() {
    }


    /// <summary>
    /// Gets or sets the distance between the pie and the limits of the chart area.
    /// </summary>
    ///
    public float PieMargins {
        get {return pieMargins;}
        set {
            pieMargins = value;
        }
    }


    /// <summary>
    /// Gets or sets a suffix to be added after each label value.
    /// </summary>
    ///
    public string LabelSuffix {
        get { return labelSuffix; }
        set { labelSuffix = value; }
    }


    /// <summary>
    /// Gets or sets a prefix to be added before each label value.
    /// </summary>
    ///
    public string LabelPrefix {
        get { return labelPrefix; }
        set { labelPrefix = value; }
    }


    /// <summary>
    /// Gets or sets the value format for inner labels.
    /// </summary>
    ///
    public NumberFormat InnerLabelFormat {
        get {return innerLabelFormat;}
        set {innerLabelFormat = value;}
    }
    

    /// <summary>
    /// Gets or sets inner labels’ Custom Format value.
    /// </summary>
    ///
    /// <remarks>Applicable only when InnerLabelFormat is set to NumberFormat.CustomFormat</remarks>
    ///
    public string InnerLabelCustomFormat {
        get{return innerLabelCustomFormat;}
        set {innerLabelCustomFormat = value;}
    }


    /// <summary>
    /// Gets or sets the value format of the outer labels.
    /// </summary>
    ///
    public NumberFormat OuterLabelFormat {
        get {return labelFormat;}
        set {labelFormat = value;}
    }


    /// <summary>
    /// Gets or sets outer labels’ Custom Format value.
    /// </summary>
    ///
    /// <remarks>Applicable only when OuterLabelFormat is set to NumberFormat.CustomFormat</remarks>
    ///
    public string OuterLabelCustomFormat {
        get{return labelCustomFormat;}
        set{labelCustomFormat = value;}
    }


    /// <summary>
    /// Gets or sets the length of the line that links outer labels with their respective piece.
    /// </summary>
    ///
    public float PointerLength {
        get {return lineLength;}
        set {lineLength = value;}
    }

    /// <summary>
    /// Gets or sets the distance of an inner label from the circumference of the pie.
    /// </summary>
    ///
    /// <remarks>The value is expressed in percents and lies between 0 and 50.</remarks>
    ///
    public int InnerLabelPosition {
        get {return innerLabelPosition;}
        set {innerLabelPosition = value;}
    }

    /// <summary>
    /// Gets or sets the zero-based index of the piece which is offset from its original place.
    /// </summary>
    ///
    public int PieceOutIndex {
        get { return this.pieceOutIndex; }
        set { this.pieceOutIndex = value; }
    }
    

    /// <summary>
    /// Gets or sets the the percentage of the diameter of the pie that determines the offset of the offset piece.
    /// </summary>
    ///
    public float PieceOutPercent {
        get { return this.pieceOutPercent; }
        set { this.pieceOutPercent = value; }
    }


    /// <summary>
    /// Gets or sets the height of the containing box of a pie displayed in pseudo-three-dimensions.
    /// </summary>
    ///
    public float Pie3DThickness {
        get {return this.height3D;}
        set {this.height3D = value;}
    }


    /// <summary>
    /// Gets or sets a percent value which transforms a circle into an ellipse.
    /// </summary>
    ///
    public int Pie3DTension {
        get {return this.tension;}
        set {this.tension = value;} 
    }


    /// <summary>
    /// Gets or sets the starting angle of the first piece.
    /// </summary>
    ///
    /// <remarks>The value is expressed in degrees.</remarks>
    ///
    public float StartAngle {
        get {return this.startAngle;}
        set {this.startAngle = value;}
    }


    /// <summary>
    /// Gets or sets the angle (in degrees) used in hit testing.
    /// </summary>
    ///
    public float HitTestAngleOffset {
        get {return this.hitTestAngleOffset;}
        set {this.hitTestAngleOffset = value;}
    }

    
    /// <summary>
    /// Gets or sets the sections to be visualized in the pie.
    /// </summary>
    ///
    public IList Data {
        get {return data;}
        set {
            data = Utilities.NewAListIfInFlux (value);
        }
    }


    /// <summary>
    /// Gets or sets a division operand for all values in the pie.
    /// </summary>
    ///
    public double DivisionCoef {
        get {return prevDivisionCoef;}
        set {
            prevDivisionCoef = value;
        }
    }

    /// <summary>
    /// Gets or sets a text that will be displayed in the center of the pie for all chart graphic types except PieType.Pie.
    /// </summary>
    ///
    public string DivisionLabel {
        get {return divisionLabel;}
        set {
            divisionLabel = value;
        }
    }

    
    /// <summary>
    /// Gets or sets the type of outer labels.
    /// </summary>
    ///
    /// <remarks>Outer labels are displayed over the pieces or in a legend column.</remarks>
    ///
    public LabelType OuterLabelType {
        get {return outerLabelType;}
        set {
            outerLabelType = value;
        }
    }

    /// <summary>
    /// Gets or sets the type of inner labels.
    /// </summary>
    ///
    /// <remarks>Inner labels go within the pie chart area. They can contain either values or texts.</remarks>
    ///
    public LabelType InnerLabelType {
        get {return innerLabelType;}
        set {
            innerLabelType = value;
        }
    }

    /// <summary>
    /// Gets or sets the pie style.
    /// </summary>
    ///
    public PieType PieType {
        get {return pieType;}
        set {
            pieType = value;
            // Changing the style redraws at once, so the layout reflects the new geometry
            // immediately.
            DrawChart();
        }
    }

    /// <summary>
    /// Gets or sets the radius of the pie.
    /// </summary>
    ///
    public float RadiusLength {
        get {return radiusLength;}
        set {
            radiusLength = value;
        }
    }

    /// <summary>
    /// Gets or sets inner labels for each pie segment.
    /// </summary>
    ///
    public IList InnerLabels {
        get {return innerLabels;}
        set {
            innerLabels = Utilities.NewAListIfInFlux (value);
        }
    }

    /// <summary>
    /// Gets or sets outer labels for each pie segment.
    /// </summary>
    ///
    public IList OuterLabels {
        get {return outerLabels;}
        set {
            outerLabels = Utilities.NewAListIfInFlux (value);
        }
    }

    /// <summary>
    /// Gets or sets the width of the doughnut effect.
    /// </summary>
    ///
    /// <remarks>The value is expressed in percents and varies from 0 to 100.</remarks>
    ///
    public int DoughnutThickness {
        get {return doughnutThickness;}
        set {
            doughnutThickness = value;
        }
    }

    /// <summary>
    /// Gets or sets the decoration border style of inner labels.
    /// </summary>
    ///
    public Border InnerLabelBorder {
        get {return innerLabelBorder;}
        set {innerLabelBorder = value;}
    }
    

    /// <summary>
    /// Gets or sets the outline of inner label’s border.
    /// </summary>
    ///
    public IxvoTran.Drawing.Pen InnerLabelOutline {
        get { return innerLabelOutline; }
        set { innerLabelOutline = value; }
    }


    /// <summary>
    /// Lookup order is the explicit pen, then a non-empty theme pen, then black. The theme value is
    /// read on every access.
    /// </summary>
    internal IxvoTran.Drawing.Pen innerLabelOutline {
        get {
            if (!AppearanceExploresToNull(innerLabelOutlinePen))
                return innerLabelOutlinePen;

            if (this.chartTheme != null) {
                if (this.chartTheme.InnerLabelOutline != Chart.EmptyPen)
                    return this.chartTheme.InnerLabelOutline;
            }

            return new IxvoTran.Drawing.Pen(Color.Black);
        }
        set { innerLabelOutlinePen = value; }
    }


    /// <summary>
    /// Determines whether an instance of this.InnerLabelOutline property should be serialized.
    /// </summary>
    ///
    /// <remarks>This method is called at design time only. It is called internally
    /// by the design environment and you should not call it from you code.</remarks>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShouldSerializeInnerLabelOutline() {
        // Only an explicit pen is persisted; theme and default values are not.
        if (AppearanceExploresToNull(innerLabelOutlinePen)) {
            return false;
        }
        else {
            return true;
        }
    }

    /// <summary>
    /// Resets the value of the this.InnerLabelOutline property to default.
    /// </summary>
    ///
    /// <remarks>This method is called at design time only. It is called internally
    /// by the design environment and you should not call it from you code.</remarks>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public void ResetInnerLabelOutline() {
        // Setting the empty pen hands the value back to the theme or the default.
        innerLabelOutline = Chart.EmptyPen;
    }


    /// <summary>
    /// Gets or sets the background drawing style of inner labels.
    /// </summary>
    ///
    ///
    public IxvoTran.Drawing.Brush InnerLabelBackground {
        get { return innerLabelBackground; }
        set { innerLabelBackground = value; }
    }


    /// <summary>
    /// Lookup order is the explicit brush, then a non-empty theme brush, then light blue.
    /// </summary>
    internal IxvoTran.Drawing.Brush innerLabelBackground {
        get {
            if (!Chart.BrushIsEmpty(innerLabelBackgroundBrush))
                return innerLabelBackgroundBrush;

            if (chartTheme != null) {
                IxvoTran.Drawing.Brush innerLabelBackgroundCopy = this.chartTheme.InnerLabelBackground;
                if (innerLabelBackgroundCopy != Chart.EmptyBrush)
                    return this.chartTheme.InnerLabelBackground;
            }

            return new IxvoTran.Drawing.SolidBrush(Color.LightBlue);
        }
        set { innerLabelBackgroundBrush = value; }
    }


    /// <summary>
    /// Determines whether an instance of this.InnerLabelBackground property should be serialized.
    /// </summary>
    ///
    /// <remarks>This method is called at design time only. It is called internally
    /// by the design environment and you should not call it from you code.</remarks>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShouldSerializeInnerLabelBackground() {
        if (Chart.BrushIsEmpty(innerLabelBackgroundBrush)) {
            return false;
        }
        else {
            return true;
        }
    }


    /// <summary>
    /// Resets the value of the this.InnerLabelBackground property to default.
    /// </summary>
    ///
    /// <remarks>This method is called at design time only. It is called internally
    /// by the design environment and you should not call it from you code.</remarks>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public void ResetInnerLabelBackground() {
        innerLabelBackground = Chart.EmptyBrush;
    }


    /// <summary>
    /// Gets or sets the value indicating the distance from inner labels’ text to
    /// the limits of the border.
    /// </summary>
    ///
    public float InnerLabelBorderMargin {
        get {return innerLabelBorderMargin;}
        set {innerLabelBorderMargin = value;}
    }


    /// <summary>
    /// Gets or sets the decoration border style of outer labels.
    /// </summary>
    ///
    public Border OuterLabelBorder {
        get {return outerLabelBorder;}
        set {outerLabelBorder = value;}
    }

    /// <summary>
    /// Gets or sets the outline of outer label’s border.
    /// </summary>
    ///
    public IxvoTran.Drawing.Pen OuterLabelOutline {
        get {return outerLabelOutline;}
        set {outerLabelOutline = value;}
    }

    /// <summary>
    /// Same fallback chain as the inner outline: explicit pen, theme pen, then black.
    /// </summary>
    internal IxvoTran.Drawing.Pen outerLabelOutline {
        get {
            if (!AppearanceExploresToNull(this.outerLabelOutlinePen))
                return this.outerLabelOutlinePen;

            if (this.chartTheme != null) {
                if (this.chartTheme.OuterLabelOutline != Chart.EmptyPen)
                    return this.chartTheme.OuterLabelOutline;
            }

            return new IxvoTran.Drawing.Pen(Color.Black);
        }
        set { outerLabelOutlinePen = value; }
    }


    /// <summary>
    /// Determines whether an instance of this.OuterLabelOutline property should be serialized.
    /// </summary>
    ///
    /// <remarks>This method is called at design time only. It is called internally
    /// by the design environment and you should not call it from you code.</remarks>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShouldSerializeOuterLabelOutline() {
        if (AppearanceExploresToNull(this.outerLabelOutlinePen))
            return false;
        else
            return true;
    }


    /// <summary>
    /// Resets the value of the this.OuterLabelOutline property to default.
    /// </summary>
    ///
    /// <remarks>This method is called at design time only. It is called internally
    /// by the design environment and you should not call it from you code.</remarks>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public void ResetOuterLabelOutline() {
        this.outerLabelOutline = Chart.EmptyPen;
    }


    /// <summary>
    /// Gets or sets the background drawing style of outer labels.
    /// </summary>
    ///
    ///
    public IxvoTran.Drawing.Brush OuterLabelBackground {
        get { return this.outerLabelBackground; }
        set { this.outerLabelBackground = value; }
    }


    /// <summary>
    /// Same fallback chain as the inner background: explicit brush, theme brush, then light blue.
    /// </summary>
    internal IxvoTran.Drawing.Brush outerLabelBackground {
        get {
            if (!Chart.BrushIsEmpty(this.outerLabelBackgroundBrush))
                return this.outerLabelBackgroundBrush;

            if (this.chartTheme != null) {
                IxvoTran.Drawing.Brush outerLabelBackgroundCopy = this.chartTheme.OuterLabelBackground;
                if (outerLabelBackgroundCopy != Chart.EmptyBrush)
                    return this.chartTheme.OuterLabelBackground;
            }

            return new IxvoTran.Drawing.SolidBrush(Color.LightBlue);
        }
        set { this.outerLabelBackgroundBrush = value; }
    }

    /// <summary>
    /// Determines whether an instance of this.OuterLabelBackground property should be serialized.
    /// </summary>
    ///
    /// <remarks>This method is called at design time only. It is called internally
    /// by the design environment and you should not call it from you code.</remarks>
    ///
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeOuterLabelBackground() {
        if (Chart.BrushIsEmpty(this.outerLabelBackgroundBrush)) {
            return false;
        }
        else {
            return true;
        }
    }


    /// <summary>
    /// Resets the value of the this.OuterLabelBackground property to default.
    /// </summary>
    ///
    /// <remarks>This method is called at design time only. It is called internally
    /// by the design environment and you should not call it from you code.</remarks>
    ///
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetOuterLabelBackground() {
        this.outerLabelBackground = Chart.EmptyBrush;
    }


    /// <summary>
    /// Gets or sets the value indicating the distance from outer labels’ text to
    /// the limits of the border.
    /// </summary>
    ///
    public float OuterLabelBorderMargin {
        get {return outerLabelBorderMargin;}
        set {outerLabelBorderMargin = value;}
    }


    public System.Collections.ArrayList GetPiePieces {
        get { return pieces; }
    }


    internal override IxvoTran.Charting.SpaceCalculator SpaceCalculator {
        get { return structsCreater; }
    }


    internal override IxvoTran.Charting.ChartMeasurer ChartMeasurer  {
        get {return charting;}
    }

    /// <summary>
    /// Creates a deep copy of this object.
    /// </summary>
    ///
    public override object Clone() {
        PieChart pieChart;
        pieChart = base.Clone() as PieChart;

        // Lists are copied only when non-empty. Otherwise the clone keeps the lists it was created
        // with.
        if (this.data.Count > 0)
            pieChart.data = Utilities.NewAListIfInFlux (this.data);
        pieChart.prevDivisionCoef = this.prevDivisionCoef;
        pieChart.divisionLabel = this.divisionLabel;

        pieChart.doughnutThickness = this.doughnutThickness;
        pieChart.innerLabelPosition = this.innerLabelPosition;
        pieChart.innerLabelFormat = this.innerLabelFormat;
        pieChart.innerLabelCustomFormat = this.innerLabelCustomFormat;

        if (this.innerLabels.Count > 0)
            pieChart.innerLabels = Utilities.NewAListIfInFlux (this.innerLabels);

        pieChart.innerLabelType = this.innerLabelType;
        // Only explicitly set brushes and pens are carried over, so the clone still follows its
        // theme for the rest.
        if (!Chart.BrushIsEmpty(this.innerLabelBackgroundBrush))
            pieChart.innerLabelBackgroundBrush = this.innerLabelBackgroundBrush;
        pieChart.innerLabelBorder = this.innerLabelBorder;
        pieChart.innerLabelBorderMargin = this.innerLabelBorderMargin;


        if (!AppearanceExploresToNull(this.innerLabelOutlinePen))
            pieChart.innerLabelOutlinePen = this.innerLabelOutlinePen;

        pieChart.labelPrefix = this.labelPrefix;
        pieChart.labelSuffix = this.labelSuffix;

        if (this.outerLabels.Count > 0)
            pieChart.outerLabels = Utilities.NewAListIfInFlux (this.outerLabels);

        pieChart.outerLabelType = this.outerLabelType;
        pieChart.labelFormat = this.labelFormat;
        pieChart.labelCustomFormat = this.labelCustomFormat;
        if (!Chart.BrushIsEmpty(this.outerLabelBackgroundBrush))
             pieChart.outerLabelBackgroundBrush = this.outerLabelBackgroundBrush;
        pieChart.outerLabelBorder = this.outerLabelBorder;
        pieChart.outerLabelBorderMargin = this.outerLabelBorderMargin;

        if (!AppearanceExploresToNull(this.outerLabelOutlinePen))
            pieChart.outerLabelOutline = this.outerLabelOutlinePen;

        pieChart.tension = this.tension;
        pieChart.height3D = this.height3D;
        pieChart.pieceOutIndex = this.pieceOutIndex;
        pieChart.pieceOutPercent = this.pieceOutPercent;
        pieChart.pieMargins = this.pieMargins;

        pieChart.lineLength = this.lineLength;
        pieChart.radiusLength = this.radiusLength;
        pieChart.startAngle = this.startAngle;

        return pieChart;
    }


    /// <summary>
    /// Stores the data of the element into an XML node.
    /// </summary>
    ///
    /// <param name="node">Target node.</param>
    ///
    public override void SaveToXml(System.Xml.XmlNode node) {

        // A node that is not itself a document must belong to one, or writing is impossible.
        XmlDocument doc = node as XmlDocument;
        if (doc == null)
            doc = node.OwnerDocument;

        if (doc == null)
            throw new InvalidOperationException ("Error saving the generated chart markup.");

        // The base settings are written first; pie settings go into their own child element.
        base.SaveToXml (node);

        XmlElement pieElement = Utilities.FindOrCreateChild (node, PieElementName);

        XmlSerializationContext ctx = new XmlSerializationContext (this, doc);

        // Empty data, label lists and unset brushes and pens write no element. Loading then keeps
        // the current values for them.
        if (this.Data.Count > 0) {
            ctx.WriteValueList (data, DataName, pieElement);
        }

        ctx.WriteEnum (this.pieType, PieTypeName, pieElement);
        ctx.WriteDouble (this.prevDivisionCoef, PrevDivisionCoefName, pieElement);

        XmlElement divisionLabelElement = ctx.WriteString (this.divisionLabel, DivisionLabelName, pieElement);
        XmlElement innerHoleSizeElement = ctx.WriteInt (this.doughnutThickness, DoughnutThicknessName, pieElement);
        XmlElement innerLabelPositionElement = ctx.WriteInt (this.innerLabelPosition, InnerLabelPosName, pieElement);
        XmlElement innerLabelFormatElement = ctx.WriteEnum (this.innerLabelFormat, InnerLabelFormatName, pieElement);
        XmlElement innerLabelCustomFormatElement = ctx.WriteEnum (this.innerLabelCustomFormat, InnerLabelCustomFormatName, pieElement);

        if (this.innerLabels.Count > 0) {
            XmlElement innerLabelsElement = ctx.WriteValueList (innerLabels, InnerLabelsName, pieElement);
        }

        XmlElement innerLabelTypeElement = ctx.WriteEnum (this.innerLabelType, InnerLabelTypeName, pieElement);

        if (!Chart.BrushIsEmpty(this.innerLabelBackgroundBrush)) {
            XmlElement innerLabelBrushElement = ctx.WriteBrush (this.innerLabelBackgroundBrush, InnerLabelBrushName, pieElement);
        }

        XmlElement innerLabelBorderElement = ctx.WriteEnum (this.innerLabelBorder, InnerLabelBorderName, pieElement);
        XmlElement innerLabelMarginElement = ctx.WriteFloat (this.innerLabelBorderMargin, InnerLabelMarginName, pieElement);


        if (!AppearanceExploresToNull(this.innerLabelOutlinePen)) {
            XmlElement innerLabelPenElement = ctx.WritePen (this.innerLabelOutlinePen, InnerLabelPenName, pieElement);
        }

        ctx.WriteString (this.labelPrefix, LabelPrefixName, pieElement);
        ctx.WriteString (this.labelSuffix, LabelSuffixName, pieElement);

        if (this.outerLabels.Count > 0) {
            XmlElement outerLabelsElement = ctx.WriteValueList (outerLabels, OuterLabelsName, pieElement);
        }

        XmlElement outerLabelTypeElement = ctx.WriteEnum (this.outerLabelType, OuterLabelTypeName, pieElement);
        XmlElement outerLabelFormatElement = ctx.WriteEnum (this.labelFormat, OuterLabelFormatName, pieElement);
        XmlElement outerLabelCustomFormatElement = ctx.WriteString (this.labelCustomFormat, OuterLabelCustomFormatName, pieElement);

        if (!Chart.BrushIsEmpty(this.outerLabelBackgroundBrush)) {
            XmlElement outerLabelBackgroundElement = ctx.WriteBrush (this.outerLabelBackgroundBrush, OuterLabelBackgroundName, pieElement);
        }

        XmlElement outerLabelBorderElement = ctx.WriteEnum (this.outerLabelBorder, OuterLabelBorderName, pieElement);
        XmlElement outerLabelMarginElement = ctx.WriteFloat (this.outerLabelBorderMargin, OuterLabelMarginName, pieElement);


        if (!AppearanceExploresToNull(this.outerLabelOutlinePen)) {
            XmlElement outerLabelPenElement = ctx.WritePen (this.outerLabelOutlinePen, OuterLabelPenName, pieElement);
        }

        XmlElement tensionElement = ctx.WriteInt (this.tension, TensionName, pieElement);
        XmlElement height3DElement = ctx.WriteFloat (this.height3D, Height3DName, pieElement);

        XmlElement pieceOutIndexElement = ctx.WriteInt (this.pieceOutIndex, PieceOutIndexName, pieElement);
        XmlElement pieceOutPercentElement = ctx.WriteFloat (this.pieceOutPercent, PieceOutPercentName, pieElement);
        XmlElement pieMarginsElement = ctx.WriteFloat (this.pieMargins, PieMarginsName, pieElement);

        XmlElement pointerLengthElement = ctx.WriteFloat (this.lineLength, PointerLengthName, pieElement);

        XmlElement radiusLengthElement = ctx.WriteFloat (this.radiusLength, RadiusLengthName, pieElement);
        XmlElement startAngleElement = ctx.WriteFloat (this.startAngle, StartAngleName, pieElement);
    }


    /// <summary>
    /// Loads the element from an XML node.
    /// </summary>
    ///
    /// <param name="node">Source node.</param>
    ///
    public override void LoadFromXml(System.Xml.XmlNode node) {

        XmlDocument doc = node as XmlDocument;
        if (doc == null)
            doc = node.OwnerDocument;

        if (doc == null)
            throw new InvalidOperationException ("Error loading the generated chart markup.");

        // The base is read first, in the same order as SaveToXml.
        base.LoadFromXml (node);

        XmlElement pieElement = Utilities.FindOrCreateChild (node, PieElementName);

        XmlSerializationContext ctx = new XmlSerializationContext (this, 6, doc);

        if (pieElement[DataName] != null)
            data = ctx.ReadValueList (DataName, pieElement);
        this.pieType = (PieType) ctx.ReadEnum (PieTypeName, pieElement);
        this.prevDivisionCoef = ctx.ReadDouble (PrevDivisionCoefName, pieElement);
        this.divisionLabel = ctx.ReadString (DivisionLabelName, pieElement);

        this.doughnutThickness = ctx.ReadInt (DoughnutThicknessName, pieElement);
        this.innerLabelPosition = ctx.ReadInt (InnerLabelPosName, pieElement);
        this.innerLabelFormat = (NumberFormat) ctx.ReadEnum (InnerLabelFormatName, pieElement);

        XmlElement innerLabelCsutomFormatElement = pieElement[InnerLabelCustomFormatName];
        // A custom format missing from the markup falls back to "0.00", the constructor default.
        if (innerLabelCsutomFormatElement != null)
            this.innerLabelCustomFormat = ctx.ReadString(InnerLabelCustomFormatName, pieElement);
        else
            this.innerLabelCustomFormat = "0.00";

        XmlElement innerLabelsElement = pieElement[InnerLabelsName];
        // Lists, brushes and pens are read only when their element is found; otherwise the current
        // value stays.
        if (innerLabelsElement != null)
            this.innerLabels = ctx.ReadValueList (InnerLabelsName, pieElement);
        this.innerLabelType = (LabelType) ctx.ReadEnum (InnerLabelTypeName, pieElement);

        XmlElement innerLabelBackgroundElement = Utilities.FindOrCreateChild (pieElement, InnerLabelBrushName);
        if (innerLabelBackgroundElement != null)
            this.innerLabelBackground = ctx.ReadBrush (InnerLabelBrushName, pieElement);
        this.innerLabelBorder = (Border) ctx.ReadEnum (InnerLabelBorderName, pieElement);
        this.innerLabelBorderMargin = ctx.ReadFloat (InnerLabelMarginName, pieElement);

        XmlElement innerLabelOutlineElement = Utilities.FindOrCreateChild (pieElement, InnerLabelPenName);
        if (innerLabelOutlineElement != null)
            this.innerLabelOutline = ctx.ReadPen (InnerLabelPenName, pieElement);

        this.labelPrefix = ctx.ReadString (LabelPrefixName, pieElement);
        this.labelSuffix = ctx.ReadString (LabelSuffixName, pieElement);

        if (pieElement[OuterLabelsName] != null)
            this.outerLabels = ctx.ReadValueList (OuterLabelsName, pieElement);
        this.outerLabelType = (LabelType) ctx.ReadEnum (OuterLabelTypeName, pieElement);
        this.labelFormat = (NumberFormat) ctx.ReadEnum (OuterLabelFormatName, pieElement);

        XmlElement customFormatElement = pieElement[OuterLabelCustomFormatName];
        if (customFormatElement != null)
            this.labelCustomFormat = ctx.ReadString(OuterLabelCustomFormatName, pieElement);
        else
            this.labelCustomFormat = "0.00";

        if (Utilities.FindOrCreateChild (pieElement, OuterLabelBackgroundName) != null)
            this.outerLabelBackground = ctx.ReadBrush (OuterLabelBackgroundName, pieElement);
        this.outerLabelBorder = (Border) ctx.ReadEnum (OuterLabelBorderName, pieElement);
        this.outerLabelBorderMargin = ctx.ReadFloat (OuterLabelMarginName, pieElement);

        if (Utilities.FindOrCreateChild (pieElement, OuterLabelPenName) != null)
            outerLabelOutline = ctx.ReadPen (OuterLabelPenName, pieElement);

        this.tension = ctx.ReadInt (TensionName, pieElement);
        this.height3D = ctx.ReadFloat (Height3DName, pieElement);
        this.pieceOutIndex = ctx.ReadInt (PieceOutIndexName, pieElement);
        this.pieceOutPercent = ctx.ReadFloat (PieceOutPercentName, pieElement);
        this.pieMargins = ctx.ReadFloat (PieMarginsName, pieElement);

        this.lineLength = ctx.ReadFloat (PointerLengthName, pieElement);

        this.radiusLength = ctx.ReadFloat (RadiusLengthName, pieElement);
        this.startAngle = ctx.ReadFloat (StartAngleName, pieElement);
    }


    float       pieMargins;
    string    labelSuffix;
    string labelPrefix;
    NumberFormat innerLabelFormat;
    string innerLabelCustomFormat;
    LabelType outerLabelType, innerLabelType;
    PieType pieType;

    int doughnutThickness, innerLabelPosition;


    double prevDivisionCoef;
    string divisionLabel;
    IList data;

    ArrayList outerLabels, innerLabels;
    NumberFormat labelFormat;
    string labelCustomFormat;
    Border innerLabelBorder;
    IxvoTran.Drawing.Pen innerLabelOutlinePen;
    IxvoTran.Drawing.Brush innerLabelBackgroundBrush;


    float innerLabelBorderMargin;
    Border outerLabelBorder;
    IxvoTran.Drawing.Pen outerLabelOutlinePen;
    IxvoTran.Drawing.Brush outerLabelBackgroundBrush;

    float outerLabelBorderMargin;
    int tension;
    float height3D;
    int pieceOutIndex;
    float pieceOutPercent;

    float lineLength;
    float hitTestAngleOffset;


    /// <summary>
    /// Rebuilt by createLabelRects on every draw, one entry per data value, in data order.
    /// </summary>
    internal ArrayList pieces;
    internal PointF topLeft;
    internal PointF labelTopLeft;
    /// <summary>
    /// The radius starts at 100 and is later changed by layout or by RadiusLength.
    /// </summary>
    float radiusLength = 100.0f;
    float startAngle;
    /// <summary>
    /// Fractions of the absolute total, one per data value. They must be cleared before
    /// calculateDegrees appends to them.
    /// </summary>
    ArrayList percents;
    PieCharter charting;
    PieStructsCreater structsCreater;
}

}
