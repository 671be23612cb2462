/*
 * Builds the three-dimensional background grid of a surface or bar chart and places it in a
 * caller-supplied Model3DGroup. The grid has three planes: the "X" plane (points at MinZ, spanning
 * X and Y), the "Z" plane (points at MinX, spanning Z and Y) and the floor "F" (points at MinY,
 * spanning X and Z). Each plane holds filled cells, grid-line strips and thin faces along the
 * outer edges and wall tops. CreateGrid3D stores the chart in the shared field that every range
 * property and GetLargeSidePoints read, so it must run first. GetLargeSidePoints turns axis
 * intervals into an array of grid intersections per plane. CreateGrid3D then walks the cells
 * between neighboring intersections and, according to GridType, emits per-cell, per-row or
 * per-column quads through Utilities.FillMeshGeometry3D, each wrapped in a GeometryModel3D with a
 * diffuse material.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// Represents class to draw 3d grid representation.
    /// </summary>
    internal class Grid3D
    {
        /// <summary>
        /// Defines chart object.
        /// </summary>
        AxesChart chart;

        /// <summary>
        /// Default cell fills, used when the chart's GridFills is null or empty. With these two
        /// brushes, the checkerboard and band formulas alternate between the first and second
        /// color. Every index into this list is reduced modulo its count, so a chart may supply a
        /// list of any nonzero length in its place.
        /// </summary>
        List<Brush> fills = new List<Brush>
        {
            new SolidColorBrush(Color.FromArgb(255,244,244,244)),
            new SolidColorBrush(Color.FromArgb(255,255,255,255))
        };

        /// <summary>
        /// Default stroke brush, used when the chart's GridStrokes is null or empty. With a single
        /// entry, every stroke index reduces to 0, so all grid lines share this color unless the
        /// chart provides more brushes.
        /// </summary>
        List<Brush> strokes = new List<Brush>
        {
            new SolidColorBrush(Color.FromArgb(255,230,230,230))
        };

        /// <summary>
        /// Extent used to clamp X. Surface charts return MaxX, bar charts return their own
        /// ModelWidth, and any other chart type returns 0. Only the Vertical floor strips read it,
        /// pulling outer corners that stick out past this value back onto it.
        /// </summary>
        internal double ModelWidth
        {
            get
            {
                if (chart is SurfaceChart)
                {
                    return (chart as SurfaceChart).MaxX;
                }
                else if (chart is BarChart3D)
                {
                    return (chart as BarChart3D).ModelWidth;
                }
                else return 0;
            }
        }

        /// <summary>
        /// Offset passed with every "SmallZ" edge face, minus the wall thickness. Surface charts
        /// return MinX; bar charts and any other chart type return 0.
        /// </summary>
        internal double ZeroWidth
        {
            get
            {
                if (chart is SurfaceChart)
                {
                    return (chart as SurfaceChart).MinX;
                }
                else if (chart is BarChart3D)
                {
                    return 0;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Height of the grid walls. Surface charts return MaxY, and bar charts return their
        /// ModelHeight. The floor pass copies floor points and raises their Y to this value to
        /// place the faces that run along the tops of the two walls.
        /// </summary>
        internal double ModelHeight
        {
            get
            {
                if (chart is SurfaceChart)
                {
                    return (chart as SurfaceChart).MaxY;
                }
                else if (chart is BarChart3D)
                {
                    return (chart as BarChart3D).ModelHeight;
                }
                else return 0;
            }
        }

        /// <summary>
        /// Offset passed with every "SmallY" face (the wall tops), minus the wall thickness.
        /// Surface charts return MinY; every other case returns 0.
        /// </summary>
        internal double ZeroHeight
        {
            get
            {
                if (chart is SurfaceChart)
                {
                    return (chart as SurfaceChart).MinY;
                }
                else if (chart is BarChart3D)
                {
                    return 0;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Extent used to clamp Z. Surface charts return MaxZ and bar charts their ModelDepth. Only
        /// the Vertical floor strips that run along the first and last X lines read it.
        /// </summary>
        internal double ModelDepth
        {
            get
            {
                if (chart is SurfaceChart)
                {
                    return (chart as SurfaceChart).MaxZ;
                }
                else if (chart is BarChart3D)
                {
                    return (chart as BarChart3D).ModelDepth;
                }
                else return 0;
            }
        }

        /// <summary>
        /// Offset passed with every "SmallX" edge face, minus the wall thickness. Surface charts
        /// return MinZ; bar charts and other types return 0.
        /// </summary>
        internal double ZeroDepth
        {
            get
            {
                if (chart is SurfaceChart)
                {
                    return (chart as SurfaceChart).MinZ;
                }
                else if (chart is BarChart3D)
                {
                    return 0;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Upper X bound of the data range. GetLargeSidePoints clamps X grid lines to it, so the
        /// last line sits on MaxX even when the interval does not divide the range evenly. Bar
        /// charts report MaxValueX here, not their ModelWidth.
        /// </summary>
        internal double MaxX
        {
            get
            {
                if (chart is SurfaceChart)
                {
                    return (chart as SurfaceChart).MaxX;
                }
                else if (chart is BarChart3D)
                {
                    return (chart as BarChart3D).MaxValueX;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Start of the X grid lines: line i lies at MinX plus i intervals. It is also the fixed X
        /// of every point on the "Z" plane.
        /// </summary>
        internal double MinX
        {
            get
            {
                if (chart is SurfaceChart)
                {
                    return (chart as SurfaceChart).MinX;
                }
                else if (chart is BarChart3D)
                {
                    return (chart as BarChart3D).MinValueX;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Upper Y bound; Y grid lines on the "X" and "Z" planes are clamped to it.
        /// </summary>
        internal double MaxY
        {
            get
            {
                if (chart is SurfaceChart)
                {
                    return (chart as SurfaceChart).MaxY;
                }
                else if (chart is BarChart3D)
                {
                    return (chart as BarChart3D).MaxValueY;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Start of the Y grid lines and the fixed Y of every floor point, so the floor lies at the
        /// bottom of the data range.
        /// </summary>
        internal double MinY
        {
            get
            {
                if (chart is SurfaceChart)
                {
                    return (chart as SurfaceChart).MinY;
                }
                else if (chart is BarChart3D)
                {
                    return (chart as BarChart3D).MinValueY;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Upper Z bound. Surface charts return MaxZ. Bar charts return one depth unit per series
        /// for column layouts and 1 otherwise, which matches the depth count and the unit Z
        /// interval in GetLargeSidePoints.
        /// </summary>
        internal double MaxZ
        {
            get
            {
                if (chart is SurfaceChart)
                {
                    return (chart as SurfaceChart).MaxZ;
                }
                else if (chart is BarChart3D)
                {
                    var barChart = chart as BarChart3D;
                    // Example: three series with VerticalInColumn give 3, so Z lines fall at 0, 1,
                    // 2 and 3 before normalization. Math.Max keeps a chart with no series at one
                    // unit of depth.
                    if (barChart.BarType3D == BarType3D.VerticalInColumn ||
                        barChart.BarType3D == BarType3D.HorizontalInColumn)
                        return Math.Max(barChart.Series.Count, 1);
                    else
                        return 1;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Start of the Z grid lines and the fixed Z of every "X" plane point. Bar charts always
        /// start depth at 0.
        /// </summary>
        internal double MinZ
        {
            get
            {
                if (chart is SurfaceChart)
                {
                    return (chart as SurfaceChart).MinZ;
                }
                else if (chart is BarChart3D)
                {
                    return 0;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Picks the fill brushes for the current chart. Falling back to the defaults when the
        /// chart's list is null or empty guarantees a positive Count, so the modulo expressions in
        /// CreateGrid3D never divide by zero.
        /// </summary>
        List<Brush> GetFills(AxesChart axesChart)
        {
            if (axesChart.GridFills == null || axesChart.GridFills.Count == 0)
                return fills;
            else
                return axesChart.GridFills;
        }

        /// <summary>
        /// Picks the stroke brushes, with the same fallback rule as GetFills, so `%
        /// GetStrokes(chart).Count` always has a nonzero divisor.
        /// </summary>
        List<Brush> GetStrokes(AxesChart axesChart)
        {
            if (axesChart.GridStrokes == null || axesChart.GridStrokes.Count == 0)
                return strokes;
            else
                return axesChart.GridStrokes;
        }

        /// <summary>
        /// Replaces the contents of wallGroup with a freshly built grid for axesChart. When show is
        /// false, or GridType is None, the group is only emptied. The chart passed in becomes the
        /// shared field that all properties read until the next call.
        /// </summary>
        public void CreateGrid3D(AxesChart axesChart, System.Windows.Media.Media3D.Model3DGroup wallGroup, bool show)
        {
            chart = axesChart;
            // A null chart returns before the clear, so the group keeps whatever it already holds.
            // For chart types that are neither surface nor bar charts, the point arrays are 1 by
            // 1, so no cells are visited and only the clear takes effect.
            if (chart == null) return;

            // Clearing happens before the show test, so calling with show false is how an existing
            // grid gets removed.
            wallGroup.Children.Clear();

            if (show)
            {
                // All three point grids are built up front because the floor pass also reads the
                // last rows of xPoints and zPoints to draw the outer edge faces of those two
                // planes.
                MultiPoint3D[,] zPoints = GetLargeSidePoints("Z");
                MultiPoint3D[,] xPoints = GetLargeSidePoints("X");
                MultiPoint3D[,] floorPoints = GetLargeSidePoints("F");

                // Wall thickness controls how far edge faces extend beyond the grid planes. It
                // stays 1 only for chart types without SideWallThickness, and those produce no
                // cells anyway.
                double thickness = 1;
                if (chart is SurfaceChart)
                    thickness = (chart as SurfaceChart).SideWallThickness;

                if (chart is BarChart3D)
                    thickness = (chart as BarChart3D).SideWallThickness;

                // Half-width of a grid line for the edge faces built here. Example: a
                // GridStrokeThickness of 40 gives 2, and a SideWallThickness of 3 caps it at 1.5.
                // The cap keeps the two insets of a face that is only thickness wide from crossing
                // each other. GetLargeSidePoints computes its own uncapped width.
                double pointWidth = 0;
                if (chart is SurfaceChart)
                {
                    pointWidth = (chart as SurfaceChart).GridStrokeThickness / 20;
                    if (pointWidth > (chart as SurfaceChart).SideWallThickness / 2)
                        pointWidth = (chart as SurfaceChart).SideWallThickness / 2;
                }

                if (chart is BarChart3D)
                {
                    pointWidth = (chart as BarChart3D).GridStrokeThickness / 20;
                    if (pointWidth > (chart as BarChart3D).SideWallThickness / 2)
                        pointWidth = (chart as BarChart3D).SideWallThickness / 2;
                }

                // The indices are declared outside the loops, so they carry their last values
                // between cells. They are read only when a cell actually produced a mesh.
                int fillIndex = 0;
                int strokeIndex = 0;
                // With GridType None no geometry is created at all, but the group has already been
                // cleared above.
                if (chart.GridType != GridType.None)
                {
                    // "Z" plane pass. Rows are Z steps and columns are Y steps, and each cell
                    // spans from point [i,j] to point [i+1,j+1].
                    for (int i = 0; i < zPoints.GetLength(0) - 1; i++)
                    {
                        for (int j = 0; j < zPoints.GetLength(1) - 1; j++)
                        {
                            MeshGeometry3D rectangle = null;
                            MeshGeometry3D stroke = null;

                            // Last valid point indices along each dimension. The band modes use
                            // them to stretch a single quad from the first grid line to the last.
                            int rows = zPoints.GetLength(0) - 1;
                            int column = zPoints.GetLength(1) - 1;
                            if (chart.GridType == GridType.Both)
                            {
                                // Checkerboard coloring. With two fills, cell (0,0) gets 1, (0,1)
                                // gets 0, (1,0) gets 0 and (1,1) gets 1. Strokes cycle per row.
                                fillIndex = j % 2 != 1 ? (i + 1) % GetFills(chart).Count : i % GetFills(chart).Count;
                                strokeIndex = i % GetStrokes(chart).Count;
                                rectangle = new MeshGeometry3D();
                                // The fill uses the corner of each surrounding intersection that
                                // faces into the cell. Under the "Z" corner layout these are
                                // Point1, Point2, Point3 and Point4 of the four neighbors, so the
                                // fill is inset by the point width from every grid line.
                                Utilities.FillMeshGeometry3D(chart, zPoints[i, j].Point1, zPoints[i, j + 1].Point2, zPoints[i + 1, j + 1].Point3, zPoints[i + 1, j].Point4,
                                                               rectangle, "Z", thickness, false);

                                stroke = new MeshGeometry3D();
                                // Four strips, each running from a grid line's center to the
                                // cell's inset edge, all written into one stroke mesh. Every cell
                                // thus paints half of each line around it, and its neighbors paint
                                // the other half; lines on the outer border get only the inner
                                // half.
                                Utilities.FillMeshGeometry3D(chart, zPoints[i, j].Point1, zPoints[i + 1, j].Point4, zPoints[i + 1, j].Center, zPoints[i, j].Center,
                                                                            stroke, "Z", thickness, false);

                                Utilities.FillMeshGeometry3D(chart, zPoints[i + 1, j].Center, zPoints[i + 1, j].Point4, zPoints[i + 1, j + 1].Point3, zPoints[i + 1, j + 1].Center,
                                                                            stroke, "Z", thickness, false);

                                Utilities.FillMeshGeometry3D(chart, zPoints[i + 1, j + 1].Center, zPoints[i + 1, j + 1].Point3, zPoints[i, j + 1].Point2, zPoints[i, j + 1].Center,
                                                                          stroke, "Z", thickness, false);

                                Utilities.FillMeshGeometry3D(chart, zPoints[i, j].Point1, zPoints[i, j].Center, zPoints[i, j + 1].Center, zPoints[i, j + 1].Point2,
                                                                        stroke, "Z", thickness, false);
                            }
                            else if (chart.GridType == GridType.Vertical)
                            {
                                // Vertical mode draws one band per row i, spanning every column.
                                // The band is built only when j is 0, so the remaining columns of
                                // that row add nothing. With two fills, row 0 uses fill 0 and row
                                // 1 uses fill 1.
                                fillIndex = i % GetFills(chart).Count;
                                strokeIndex = i % GetStrokes(chart).Count;

                                if (j == 0)
                                {
                                    rectangle = new MeshGeometry3D();
                                    // Column index `column` is the last Y line, so the band and
                                    // its four outline strips reach across the whole height of the
                                    // plane.
                                    Utilities.FillMeshGeometry3D(chart, zPoints[i, j].Point1, zPoints[i, column].Point2, zPoints[i + 1, column].Point3, zPoints[i + 1, j].Point4,
                                                                           rectangle, "Z", thickness, false);
                                    stroke = new MeshGeometry3D();

                                    Utilities.FillMeshGeometry3D(chart, zPoints[i, j].Point1, zPoints[i + 1, j].Point4, zPoints[i + 1, j].Center, zPoints[i, j].Center,
                                                          stroke, "Z", thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, zPoints[i + 1, j].Center, zPoints[i + 1, j].Point4, zPoints[i + 1, column].Point3, zPoints[i + 1, column].Center,
                                                                          stroke, "Z", thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, zPoints[i + 1, column].Center, zPoints[i + 1, column].Point3, zPoints[i, column].Point2, zPoints[i, column].Center,
                                                                              stroke, "Z", thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, zPoints[i, j].Point1, zPoints[i, j].Center, zPoints[i, column].Center, zPoints[i, column].Point2,
                                                                      stroke, "Z", thickness, false);
                                }
                            }
                            else if (chart.GridType == GridType.Horizontal)
                            {
                                // Horizontal mode mirrors Vertical mode: one band per column j,
                                // built only for row 0 and stretched to the last Z line (`rows`),
                                // with colors alternating by column.
                                fillIndex = j % GetFills(chart).Count;
                                strokeIndex = j % GetStrokes(chart).Count;
                                if (i == 0)
                                {
                                    rectangle = new MeshGeometry3D();
                                    Utilities.FillMeshGeometry3D(chart, zPoints[i, j].Point1, zPoints[i, j + 1].Point2, zPoints[rows, j + 1].Point3, zPoints[rows, j].Point4,
                                                            rectangle, "Z", thickness, false);
                                    stroke = new MeshGeometry3D();

                                    Utilities.FillMeshGeometry3D(chart, zPoints[i, j].Point1, zPoints[rows, j].Point4, zPoints[rows, j].Center, zPoints[i, j].Center,
                                                        stroke, "Z", thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, zPoints[rows, j].Center, zPoints[rows, j].Point4, zPoints[rows, j + 1].Point3, zPoints[rows, j + 1].Center,
                                                                    stroke, "Z", thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, zPoints[rows, j + 1].Center, zPoints[rows, j + 1].Point3, zPoints[i, j + 1].Point2, zPoints[i, j + 1].Center,
                                                              stroke, "Z", thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, zPoints[i, j + 1].Center, zPoints[i, j + 1].Point2, zPoints[i, j].Point1, zPoints[i, j].Center,
                                                stroke, "Z", thickness, false);
                                }
                            }

                            // In the band modes, most cells leave both meshes null and add
                            // nothing. Each added model gets its own DiffuseMaterial wrapping the
                            // chosen brush from the list.
                            if (rectangle != null)
                            {
                                var mesh = new GeometryModel3D(rectangle, null);
                                SetMaterial(mesh, new DiffuseMaterial(GetFills(chart)[fillIndex]));
                                wallGroup.Children.Add(mesh);
                            }

                            if (stroke != null)
                            {
                                var meshStroke = new GeometryModel3D(stroke, null);
                                SetMaterial(meshStroke, new DiffuseMaterial(GetStrokes(chart)[strokeIndex]));
                                wallGroup.Children.Add(meshStroke);
                            }
                        }
                    }

                    // "X" plane pass. It follows the same three modes as the "Z" pass, with rows
                    // as X steps and columns as Y steps.
                    for (int i = 0; i < xPoints.GetLength(0) - 1; i++)
                    {
                        for (int j = 0; j < xPoints.GetLength(1) - 1; j++)
                        {
                            MeshGeometry3D rectangle = null;
                            MeshGeometry3D stroke = null;

                            int rows = xPoints.GetLength(0) - 1;
                            int column = xPoints.GetLength(1) - 1;
                            if (chart.GridType == GridType.Both)
                            {
                                fillIndex = j % 2 != 1 ? (i + 1) % GetFills(chart).Count : i % GetFills(chart).Count;
                                strokeIndex = i % GetStrokes(chart).Count;
                                rectangle = new MeshGeometry3D();
                                // The corner names differ from the "Z" pass because
                                // GetLargeSidePoints lays out the "X" corners differently. Point4
                                // of [i,j] is still the (+X,+Y) corner facing into the cell, so
                                // the fill is inset in the same way.
                                Utilities.FillMeshGeometry3D(chart, xPoints[i, j].Point4, xPoints[i + 1, j].Point1, xPoints[i + 1, j + 1].Point2, xPoints[i, j + 1].Point3, rectangle, "X", thickness, false);

                                stroke = new MeshGeometry3D();
                                // Border strips between line centers and the inset fill edge,
                                // covering half of each surrounding line as in the "Z" pass.
                                Utilities.FillMeshGeometry3D(chart, xPoints[i, j].Center, xPoints[i + 1, j].Center, xPoints[i + 1, j].Point1, xPoints[i, j].Point4,
                                                               stroke, "X", thickness, false);
                                Utilities.FillMeshGeometry3D(chart, xPoints[i + 1, j].Center, xPoints[i + 1, j + 1].Center, xPoints[i + 1, j + 1].Point2, xPoints[i + 1, j].Point1,
                                                               stroke, "X", thickness, false);
                                Utilities.FillMeshGeometry3D(chart, xPoints[i + 1, j + 1].Center, xPoints[i, j + 1].Center, xPoints[i, j + 1].Point3, xPoints[i + 1, j + 1].Point2,
                                                               stroke, "X", thickness, false);
                                Utilities.FillMeshGeometry3D(chart, xPoints[i, j + 1].Center, xPoints[i, j].Center, xPoints[i, j].Point4, xPoints[i, j + 1].Point3,
                                                               stroke, "X", thickness, false);

                            }
                            else if (chart.GridType == GridType.Vertical)
                            {
                                // Vertical bands on this plane are per X step (row i), each
                                // spanning all Y lines, and are emitted only at j equal to 0.
                                fillIndex = i % GetFills(chart).Count;
                                strokeIndex = i % GetStrokes(chart).Count;
                                if (j == 0)
                                {
                                    rectangle = new MeshGeometry3D();
                                    Utilities.FillMeshGeometry3D(chart, xPoints[i, j].Point4, xPoints[i + 1, j].Point1, xPoints[i + 1, column].Point2, xPoints[i, column].Point3,
                                                                            rectangle, "X", thickness, false);
                                    stroke = new MeshGeometry3D();

                                    Utilities.FillMeshGeometry3D(chart, xPoints[i, j].Center, xPoints[i + 1, j].Center, xPoints[i + 1, j].Point1, xPoints[i, j].Point4,
                                                          stroke, "X", thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, xPoints[i + 1, j].Center, xPoints[i + 1, column].Center, xPoints[i + 1, column].Point2, xPoints[i + 1, j].Point1,
                                                                          stroke, "X", thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, xPoints[i + 1, column].Center, xPoints[i, column].Center, xPoints[i, column].Point3, xPoints[i + 1, column].Point2,
                                                                              stroke, "X", thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, xPoints[i, column].Center, xPoints[i, j].Center, xPoints[i, j].Point4, xPoints[i, column].Point3,
                                                                      stroke, "X", thickness, false);
                                }
                            }
                            else if (chart.GridType == GridType.Horizontal)
                            {
                                // Horizontal bands are per Y step (column j), each spanning from
                                // the first to the last X line, and are emitted only for row 0.
                                fillIndex = j % GetFills(chart).Count;
                                strokeIndex = j % GetStrokes(chart).Count;

                                if (i == 0)
                                {
                                    rectangle = new MeshGeometry3D();
                                    Utilities.FillMeshGeometry3D(chart, xPoints[i, j].Point4, xPoints[rows, j].Point1, xPoints[rows, j + 1].Point2, xPoints[i, j + 1].Point3,
                                                            rectangle, "X", thickness, false);
                                    stroke = new MeshGeometry3D();

                                    Utilities.FillMeshGeometry3D(chart, xPoints[i, j].Center, xPoints[rows, j].Center, xPoints[rows, j].Point1, xPoints[i, j].Point4,
                                                        stroke, "X", thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, xPoints[rows, j].Center, xPoints[rows, j + 1].Center, xPoints[rows, j + 1].Point2, xPoints[rows, j].Point1,
                                                                    stroke, "X", thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, xPoints[rows, j + 1].Center, xPoints[i, j + 1].Center, xPoints[i, j + 1].Point3, xPoints[rows, j + 1].Point2,
                                                              stroke, "X", thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, xPoints[i, j + 1].Center, xPoints[i, j].Center, xPoints[i, j].Point4, xPoints[i, j + 1].Point3,
                                                stroke, "X", thickness, false);
                                }
                            }

                            // Adds this cell's models to the group, if it produced any, using the
                            // same brush lookup as the "Z" pass.
                            if (rectangle != null)
                            {
                                var mesh = new GeometryModel3D(rectangle, null);
                                SetMaterial(mesh, new DiffuseMaterial(GetFills(chart)[fillIndex]));
                                wallGroup.Children.Add(mesh);
                            }

                            if (stroke != null)
                            {
                                var meshStroke = new GeometryModel3D(stroke, null);
                                SetMaterial(meshStroke, new DiffuseMaterial(GetStrokes(chart)[strokeIndex]));
                                wallGroup.Children.Add(meshStroke);
                            }
                        }
                    }

                    // Floor pass. Rows are X steps and columns are Z steps. Besides the cells,
                    // this pass adds the thin faces that show thickness at the floor's outer
                    // sides, at the tops of both walls and at the walls' far vertical edges. Each
                    // is attached to a first-row or first-column cell so it is emitted once.
                    for (int i = 0; i < floorPoints.GetLength(0) - 1; i++)
                    {
                        for (int j = 0; j < floorPoints.GetLength(1) - 1; j++)
                        {
                            MeshGeometry3D rectangle = null;
                            MeshGeometry3D stroke = null;

                            int rows = floorPoints.GetLength(0) - 1;
                            int column = floorPoints.GetLength(1) - 1;
                            if (chart.GridType == GridType.Both)
                            {
                                fillIndex = j % 2 != 1 ? (i + 1) % GetFills(chart).Count : i % GetFills(chart).Count;
                                strokeIndex = i % GetStrokes(chart).Count;
                                rectangle = new MeshGeometry3D();
                                // Under the floor corner layout, Point3 of [i,j] is the (+X,+Z)
                                // corner facing into the cell. The four inset corners are passed
                                // with the "Y" tag.
                                Utilities.FillMeshGeometry3D(chart, floorPoints[i, j].Point3, floorPoints[i, j + 1].Point4, floorPoints[i + 1, j + 1].Point1, floorPoints[i + 1, j].Point2, rectangle, "Y", thickness, false);

                                stroke = new MeshGeometry3D();
                                Utilities.FillMeshGeometry3D(chart, floorPoints[i, j].Center, floorPoints[i, j].Point3, floorPoints[i + 1, j].Point2, floorPoints[i + 1, j].Center,
                                                               stroke, "Y", thickness, false);
                                Utilities.FillMeshGeometry3D(chart, floorPoints[i + 1, j].Center, floorPoints[i + 1, j].Point2, floorPoints[i + 1, j + 1].Point1, floorPoints[i + 1, j + 1].Center,
                                                               stroke, "Y", thickness, false);
                                Utilities.FillMeshGeometry3D(chart, floorPoints[i + 1, j + 1].Center, floorPoints[i + 1, j + 1].Point1, floorPoints[i, j + 1].Point4, floorPoints[i, j + 1].Center,
                                                               stroke, "Y", thickness, false);
                                Utilities.FillMeshGeometry3D(chart, floorPoints[i, j + 1].Center, floorPoints[i, j + 1].Point4, floorPoints[i, j].Point3, floorPoints[i, j].Center,
                                                               stroke, "Y", thickness, false);


                                // Once per X step (column 0): the side face along the last Z line,
                                // below the floor, and the top face of the "X" plane wall above
                                // it. Both reuse this cell's meshes and colors.
                                if (j == 0)
                                {
                                    // Centers of the last Z line at X_i and X_{i+1}. The copies
                                    // lowered by thickness in Y make a face thickness tall,
                                    // hanging below the floor edge.
                                    Point3D smallCenter = floorPoints[i, column].Center;
                                    Point3D smallxCenter = floorPoints[i + 1, column].Center;

                                    Point3D smallxLower = new Point3D(smallxCenter.X, smallxCenter.Y - thickness, smallxCenter.Z);
                                    Point3D smallLower = new Point3D(smallCenter.X, smallCenter.Y - thickness, smallCenter.Z);

                                    // Inner points are inset by pointWidth from both X ends and
                                    // from the top and bottom. The inner quad goes into the fill
                                    // mesh and four border strips into the stroke mesh, so the
                                    // face repeats the cell look of fill plus line.
                                    Point3D smallxLowerInner = new Point3D(smallxCenter.X - pointWidth, smallxCenter.Y - pointWidth, smallxCenter.Z);
                                    Point3D smallLowerInner = new Point3D(smallCenter.X + pointWidth, smallCenter.Y - pointWidth, smallCenter.Z);
                                    Point3D smallxUpperInner = new Point3D(smallxLower.X - pointWidth, smallxLower.Y + pointWidth, smallxLower.Z);
                                    Point3D smallUpperInner = new Point3D(smallLower.X + pointWidth, smallLower.Y + pointWidth, smallLower.Z);


                                    // Each edge-face quad is tagged "SmallX" and given ZeroDepth
                                    // minus the thickness, rather than the plain thickness the
                                    // plane quads receive.
                                    Utilities.FillMeshGeometry3D(chart, smallLowerInner, smallUpperInner, smallxUpperInner, smallxLowerInner,
                                                                            rectangle, "SmallX", ZeroDepth - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallCenter, smallLowerInner, smallxLowerInner, smallxCenter,
                                                                              stroke, "SmallX", ZeroDepth - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallxCenter, smallxLowerInner, smallxUpperInner, smallxLower,
                                                                             stroke, "SmallX", ZeroDepth - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallxLower, smallxUpperInner, smallUpperInner, smallLower,
                                                                            stroke, "SmallX", ZeroDepth - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallLower, smallUpperInner, smallLowerInner, smallCenter,
                                                                            stroke, "SmallX", ZeroDepth - thickness, false);

                                    // Point3D is a value type, so setting Y to ModelHeight changes
                                    // only these local copies. At column 0 the floor points lie on
                                    // the first Z line, so this builds the top face of the "X"
                                    // plane wall between X_i and X_{i+1}.
                                    smallCenter = floorPoints[i, j].Center;
                                    smallCenter.Y = this.ModelHeight;
                                    smallxCenter = floorPoints[i + 1, j].Center;
                                    smallxCenter.Y = this.ModelHeight;

                                    // The top face extends thickness behind the wall in Z, and its
                                    // inset runs in X and Z because the face lies flat in the X-Z
                                    // plane.
                                    smallxLower = new Point3D(smallxCenter.X, smallxCenter.Y, smallxCenter.Z - thickness);
                                    smallLower = new Point3D(smallCenter.X, smallCenter.Y, smallCenter.Z - thickness);

                                    smallxLowerInner = new Point3D(smallxCenter.X - pointWidth, smallxCenter.Y, smallxCenter.Z - pointWidth);
                                    smallLowerInner = new Point3D(smallCenter.X + pointWidth, smallCenter.Y, smallCenter.Z - pointWidth);
                                    smallxUpperInner = new Point3D(smallxLower.X - pointWidth, smallxLower.Y, smallxLower.Z + pointWidth);
                                    smallUpperInner = new Point3D(smallLower.X + pointWidth, smallLower.Y, smallLower.Z + pointWidth);


                                    Utilities.FillMeshGeometry3D(chart, smallLowerInner, smallxLowerInner, smallxUpperInner, smallUpperInner,
                                                                            rectangle, "SmallY", ZeroHeight - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallCenter, smallxCenter, smallxLowerInner, smallLowerInner,
                                                                              stroke, "SmallY", ZeroHeight - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallxCenter, smallxLower, smallxUpperInner, smallxLowerInner,
                                                                             stroke, "SmallY", ZeroHeight - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallxLower, smallLower, smallUpperInner, smallxUpperInner,
                                                                            stroke, "SmallY", ZeroHeight - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallLower, smallCenter, smallLowerInner, smallUpperInner,
                                                                            stroke, "SmallY", ZeroHeight - thickness, false);
                                }

                                // Once per Z step (row 0): the side face along the last X line,
                                // and the top face of the "Z" plane wall. Both are built in the
                                // same fill-plus-border style.
                                if (i == 0)
                                {
                                    Point3D smallCenter = floorPoints[rows, j].Center;
                                    Point3D smallxCenter = floorPoints[rows, j + 1].Center;

                                    Point3D smallxLower = new Point3D(smallxCenter.X, smallxCenter.Y - thickness, smallxCenter.Z);
                                    Point3D smallLower = new Point3D(smallCenter.X, smallCenter.Y - thickness, smallCenter.Z);

                                    // This face lies along Z, so the inset is applied in Z instead
                                    // of X; the Y inset trims it from the top and bottom.
                                    Point3D smallxLowerInner = new Point3D(smallxCenter.X, smallxCenter.Y - pointWidth, smallxCenter.Z - pointWidth);
                                    Point3D smallLowerInner = new Point3D(smallCenter.X, smallCenter.Y - pointWidth, smallCenter.Z + pointWidth);
                                    Point3D smallxUpperInner = new Point3D(smallxLower.X, smallxLower.Y + pointWidth, smallxLower.Z - pointWidth);
                                    Point3D smallUpperInner = new Point3D(smallLower.X, smallLower.Y + pointWidth, smallLower.Z + pointWidth);

                                    Utilities.FillMeshGeometry3D(chart, smallLowerInner, smallxLowerInner, smallxUpperInner, smallUpperInner,
                                                                            rectangle, "SmallZ", ZeroWidth - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallCenter, smallxCenter, smallxLowerInner, smallLowerInner,
                                                                              stroke, "SmallZ", ZeroWidth - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallxCenter, smallxLower, smallxUpperInner, smallxLowerInner,
                                                                             stroke, "SmallZ", ZeroWidth - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallxLower, smallLower, smallUpperInner, smallxUpperInner,
                                                                            stroke, "SmallZ", ZeroWidth - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallLower, smallCenter, smallLowerInner, smallUpperInner,
                                                                            stroke, "SmallZ", ZeroWidth - thickness, false);

                                    // Floor points on the first X line, raised to ModelHeight,
                                    // form the top of the "Z" plane wall. The wall extends
                                    // thickness in the negative X direction.
                                    smallCenter = floorPoints[i, j].Center;
                                    smallCenter.Y = this.ModelHeight;
                                    smallxCenter = floorPoints[i, j + 1].Center;
                                    smallxCenter.Y = this.ModelHeight;

                                    smallxLower = new Point3D(smallxCenter.X - thickness, smallxCenter.Y, smallxCenter.Z);
                                    smallLower = new Point3D(smallCenter.X - thickness, smallCenter.Y, smallCenter.Z);

                                    smallxLowerInner = new Point3D(smallxCenter.X - pointWidth, smallxCenter.Y, smallxCenter.Z - pointWidth);
                                    smallLowerInner = new Point3D(smallCenter.X - pointWidth, smallCenter.Y, smallCenter.Z + pointWidth);
                                    smallxUpperInner = new Point3D(smallxLower.X + pointWidth, smallxLower.Y, smallxLower.Z - pointWidth);
                                    smallUpperInner = new Point3D(smallLower.X + pointWidth, smallLower.Y, smallLower.Z + pointWidth);

                                    Utilities.FillMeshGeometry3D(chart, smallLowerInner, smallUpperInner, smallxUpperInner, smallxLowerInner,
                                                                            rectangle, "SmallY", ZeroHeight - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallCenter, smallLowerInner, smallxLowerInner, smallxCenter,
                                                                              stroke, "SmallY", ZeroHeight - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallxCenter, smallxLowerInner, smallxUpperInner, smallxLower,
                                                                             stroke, "SmallY", ZeroHeight - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallxLower, smallxUpperInner, smallUpperInner, smallLower,
                                                                            stroke, "SmallY", ZeroHeight - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallLower, smallUpperInner, smallLowerInner, smallCenter,
                                                                            stroke, "SmallY", ZeroHeight - thickness, false);
 
                                }

                                // Runs once for the whole grid: the vertical faces at the far ends
                                // of the two walls, one quad set per Y step. These exist only if
                                // the floor has at least one cell, since they hang off cell (0,0).
                                if (i == 0 && j == 0)
                                {
                                    for (int k = 0; k < xPoints.GetLength(1) - 1; k++)
                                    {
                                        // Last X line of the "X" plane at Y steps k and k+1. The
                                        // face extends thickness in negative Z, matching the
                                        // wall's depth.
                                        Point3D smallCenter = xPoints[xPoints.GetLength(0) - 1, k].Center;
                                        Point3D smallxCenter = xPoints[xPoints.GetLength(0) - 1, k + 1].Center;

                                        Point3D smallxLower = new Point3D(smallxCenter.X, smallxCenter.Y, smallxCenter.Z - thickness);
                                        Point3D smallLower = new Point3D(smallCenter.X, smallCenter.Y, smallCenter.Z - thickness);

                                        Point3D smallxLowerInner = new Point3D(smallxCenter.X, smallxCenter.Y - pointWidth, smallxCenter.Z - pointWidth);
                                        Point3D smallLowerInner = new Point3D(smallCenter.X, smallCenter.Y + pointWidth, smallCenter.Z - pointWidth);
                                        Point3D smallxUpperInner = new Point3D(smallxLower.X, smallxLower.Y - pointWidth, smallxLower.Z + pointWidth);
                                        Point3D smallUpperInner = new Point3D(smallLower.X, smallLower.Y + pointWidth, smallLower.Z + pointWidth);


                                        Utilities.FillMeshGeometry3D(chart, smallLowerInner, smallUpperInner, smallxUpperInner, smallxLowerInner,
                                                                                rectangle, "SmallZ", ZeroWidth - thickness, false);
                                        Utilities.FillMeshGeometry3D(chart, smallCenter, smallLowerInner, smallxLowerInner, smallxCenter,
                                                                                  stroke, "SmallZ", ZeroWidth - thickness, false);
                                        Utilities.FillMeshGeometry3D(chart, smallxCenter, smallxLowerInner, smallxUpperInner, smallxLower,
                                                                                 stroke, "SmallZ", ZeroWidth - thickness, false);
                                        Utilities.FillMeshGeometry3D(chart, smallxLower, smallxUpperInner, smallUpperInner, smallLower,
                                                                                stroke, "SmallZ", ZeroWidth - thickness, false);
                                        Utilities.FillMeshGeometry3D(chart, smallLower, smallUpperInner, smallLowerInner, smallCenter,
                                                                                stroke, "SmallZ", ZeroWidth - thickness, false);
                                    }

                                    // Last Z line of the "Z" plane at Y steps k and k+1. The face
                                    // extends thickness in negative X.
                                    for (int k = 0; k < zPoints.GetLength(1) - 1; k++)
                                    {
                                        Point3D smallCenter = zPoints[zPoints.GetLength(0) - 1, k].Center;
                                        Point3D smallxCenter = zPoints[zPoints.GetLength(0) - 1, k + 1].Center;

                                        Point3D smallxLower = new Point3D(smallxCenter.X - thickness, smallxCenter.Y, smallxCenter.Z);
                                        Point3D smallLower = new Point3D(smallCenter.X - thickness, smallCenter.Y, smallCenter.Z);

                                        Point3D smallxLowerInner = new Point3D(smallxCenter.X - pointWidth, smallxCenter.Y - pointWidth, smallxCenter.Z);
                                        Point3D smallLowerInner = new Point3D(smallCenter.X - pointWidth, smallCenter.Y + pointWidth, smallCenter.Z);
                                        Point3D smallxUpperInner = new Point3D(smallxLower.X + pointWidth, smallxLower.Y - pointWidth, smallxLower.Z);
                                        Point3D smallUpperInner = new Point3D(smallLower.X + pointWidth, smallLower.Y + pointWidth, smallLower.Z);

                                        Utilities.FillMeshGeometry3D(chart, smallLowerInner, smallxLowerInner, smallxUpperInner, smallUpperInner,
                                                                                rectangle, "SmallX", ZeroDepth - thickness, false);
                                        Utilities.FillMeshGeometry3D(chart, smallCenter, smallxCenter, smallxLowerInner, smallLowerInner,
                                                                                  stroke, "SmallX", ZeroDepth - thickness, false);
                                        Utilities.FillMeshGeometry3D(chart, smallxCenter, smallxLower, smallxUpperInner, smallxLowerInner,
                                                                                 stroke, "SmallX", ZeroDepth - thickness, false);
                                        Utilities.FillMeshGeometry3D(chart, smallxLower, smallLower, smallUpperInner, smallxUpperInner,
                                                                                stroke, "SmallX", ZeroDepth - thickness, false);
                                        Utilities.FillMeshGeometry3D(chart, smallLower, smallCenter, smallLowerInner, smallUpperInner,
                                                                                stroke, "SmallX", ZeroDepth - thickness, false);
                                    }
                                }
                            }
                            else if (chart.GridType == GridType.Vertical)
                            {
                                // In Vertical mode every floor model uses the first fill and first
                                // stroke brush, so the floor itself is never banded.
                                fillIndex = 0;
                                strokeIndex = 0;
                                // Only the two outer lines running along X are stroked (the first
                                // and last Z lines between X_i and X_{i+1}); interior floor lines
                                // are left out.
                                if (j == 0)
                                {
                                    stroke = new MeshGeometry3D();
                                    Point3D smallxLower = floorPoints[i + 1, j].Point3;
                                    // Corners past ModelWidth are pulled back onto it. Example:
                                    // ModelWidth 10 and pointWidth 0.1 turn an outer corner at
                                    // 10.1 into 10, while interior corners such as 5.1 stay
                                    // unchanged.
                                    smallxLower.X = Math.Min(smallxLower.X, ModelWidth);
                                    Point3D smallxUpper = floorPoints[i + 1, column].Point4;
                                    smallxUpper.X = Math.Min(smallxUpper.X, ModelWidth);

                                    Utilities.FillMeshGeometry3D(chart, floorPoints[i, j].Center, floorPoints[i, j].Point3, smallxLower, floorPoints[i + 1, j].Center,
                                                                           stroke, "Y", thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, floorPoints[i + 1, column].Center, smallxUpper, floorPoints[i, column].Point4, floorPoints[i, column].Center,
                                                                          stroke, "Y", thickness, false);

                                    // Plain edge faces with no inset or border: the floor side
                                    // along the last Z line, and the top of the "X" plane wall.
                                    rectangle = new MeshGeometry3D();

                                    Point3D smallLower = floorPoints[i, column].Center;
                                    Point3D smallxLower2 = floorPoints[i + 1, column].Center;

                                    Point3D smallxUpper2 = new Point3D(smallxLower2.X, smallxLower2.Y - thickness, smallxLower2.Z);
                                    Point3D smallUpper2 = new Point3D(smallLower.X, smallLower.Y - thickness, smallLower.Z);

                                    Utilities.FillMeshGeometry3D(chart, smallLower, smallUpper2, smallxUpper2, smallxLower2,
                                                                              rectangle, "SmallX", ZeroDepth - thickness, false);

                                    smallLower = floorPoints[i, j].Center;
                                    smallLower.Y = this.ModelHeight;
                                    smallxLower2 = floorPoints[i + 1, j].Center;
                                    smallxLower2.Y = this.ModelHeight;

                                    smallxUpper2 = new Point3D(smallxLower2.X, smallxLower2.Y, smallxLower2.Z - thickness);
                                    smallUpper2 = new Point3D(smallLower.X, smallLower.Y, smallLower.Z - thickness);

                                    Utilities.FillMeshGeometry3D(chart, smallLower, smallxLower2, smallxUpper2, smallUpper2,
                                                                              rectangle, "SmallY", ZeroHeight - thickness, false);
                                }

                                // Row 0 strokes the two outer lines running along Z (the first and
                                // last X lines between Z_j and Z_{j+1}), with Z clamped to
                                // ModelDepth in the same way as X above.
                                if (i == 0)
                                {
                                    // Cell (0,0) enters both the column-0 and row-0 branches.
                                    // Reusing an existing mesh keeps the strips from the first
                                    // branch instead of discarding them.
                                    if (stroke == null)
                                        stroke = new MeshGeometry3D();
                                    Point3D smallxLower = floorPoints[rows, j + 1].Point2;
                                    smallxLower.Z = Math.Min(smallxLower.Z, ModelDepth);
                                    Point3D smallxUpper = floorPoints[i, j + 1].Point3;
                                    smallxUpper.Z = Math.Min(smallxUpper.Z, ModelDepth);

                                    Utilities.FillMeshGeometry3D(chart, floorPoints[rows, j].Center, floorPoints[rows, j].Point2, smallxLower, floorPoints[rows, j + 1].Center,
                                                                           stroke, "Y", thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, floorPoints[i, j + 1].Center, smallxUpper, floorPoints[i, j].Point3, floorPoints[i, j].Center,
                                                                          stroke, "Y", thickness, false);

                                    // The same reuse rule applies to the fill mesh that received
                                    // the column-0 edge faces.
                                    if (rectangle == null)
                                        rectangle = new MeshGeometry3D();

                                    // Side face along the last X line, then the top of the "Z"
                                    // plane wall, both as plain quads.
                                    Point3D smallLower = floorPoints[rows, j].Center;
                                    Point3D smallxLower2 = floorPoints[rows, j + 1].Center;

                                    Point3D smallxUpper2 = new Point3D(smallxLower2.X, smallxLower2.Y - thickness, smallxLower2.Z);
                                    Point3D smallUpper2 = new Point3D(smallLower.X, smallLower.Y - thickness, smallLower.Z);

                                    Utilities.FillMeshGeometry3D(chart, smallLower, smallxLower2, smallxUpper2, smallUpper2,
                                                                              rectangle, "SmallZ", ZeroWidth - thickness, false);

                                    smallLower = floorPoints[i, j].Center;
                                    smallLower.Y = this.ModelHeight;
                                    smallxLower2 = floorPoints[i, j + 1].Center;
                                    smallxLower2.Y = this.ModelHeight;

                                    smallxUpper2 = new Point3D(smallxLower2.X - thickness, smallxLower2.Y, smallxLower2.Z);
                                    smallUpper2 = new Point3D(smallLower.X - thickness, smallLower.Y, smallLower.Z);

                                    Utilities.FillMeshGeometry3D(chart, smallLower, smallUpper2, smallxUpper2, smallxLower2,
                                                                              rectangle, "SmallY", ZeroHeight - thickness, false);
                                }

                                // Cell (0,0) also adds one fill covering the whole floor, plus the
                                // full-height far edges of both walls.
                                if (i == 0 && j == 0)
                                {
                                    if (rectangle == null)
                                        rectangle = new MeshGeometry3D();

                                    // The inset corners of the four outer intersections are each
                                    // moved 0.01 outward in X and Z. Example: the (+X,+Z) corner
                                    // of [0,0] moves toward lower X and Z, and the corner of
                                    // [rows,column] moves toward higher X and Z, so the single
                                    // fill reaches 0.01 past the inset on every side.
                                    Point3D smallLower = floorPoints[i, j].Point3;
                                    smallLower.X -= 0.01;
                                    smallLower.Z -= 0.01;
                                    Point3D smallUpper = floorPoints[i, column].Point4;
                                    smallUpper.X -= 0.01;
                                    smallUpper.Z += 0.01;

                                    Point3D smallUpper2 = floorPoints[rows, column].Point1;
                                    smallUpper2.X += 0.01;
                                    smallUpper2.Z += 0.01;

                                    Point3D smallLower2 = floorPoints[rows, j].Point2;
                                    smallLower2.X += 0.01;
                                    smallLower2.Z -= 0.01;

                                    Utilities.FillMeshGeometry3D(chart, smallLower, smallUpper, smallUpper2, smallLower2,
                                                                              rectangle, "Y", thickness, false);

                                    // The vertical edge of the "Z" plane wall at the last Z line,
                                    // from floor level up to ModelHeight, thickness deep in
                                    // negative X.
                                    smallLower = floorPoints[i, column].Center;
                                    smallUpper = new Point3D(smallLower.X, ModelHeight, smallLower.Z);
                                    smallUpper2 = new Point3D(smallLower.X - thickness, ModelHeight, smallLower.Z);
                                    smallLower2 = new Point3D(smallLower.X - thickness, smallLower.Y, smallLower.Z);

                                    Utilities.FillMeshGeometry3D(chart, smallLower, smallUpper, smallUpper2, smallLower2,
                                                                              rectangle, "SmallX", ZeroDepth - thickness, false);

                                    // The matching edge of the "X" plane wall at the last X line,
                                    // thickness deep in negative Z. Its corners are listed in a
                                    // different order, which reverses the winding relative to the
                                    // face above.
                                    smallLower = floorPoints[rows, j].Center;
                                    smallUpper = new Point3D(smallLower.X, ModelHeight, smallLower.Z);
                                    smallUpper2 = new Point3D(smallLower.X, ModelHeight, smallLower.Z - thickness);
                                    smallLower2 = new Point3D(smallLower.X, smallLower.Y, smallLower.Z - thickness);

                                    Utilities.FillMeshGeometry3D(chart, smallLower, smallLower2, smallUpper2, smallUpper,
                                                                               rectangle, "SmallZ", ZeroWidth - thickness, false);
                                }
                            }
                            else if (chart.GridType == GridType.Horizontal)
                            {
                                // In Horizontal mode the whole floor is built in cell (0,0): one
                                // fill, one outline, and plain edge faces, all with the first
                                // brushes.
                                fillIndex = 0;
                                strokeIndex = 0;
                                if (i == 0 && j == 0)
                                {
                                    rectangle = new MeshGeometry3D();

                                    // Inset corners of the four outer intersections span the
                                    // entire floor in a single quad.
                                    Utilities.FillMeshGeometry3D(chart, floorPoints[i, j].Point3, floorPoints[i, column].Point4, floorPoints[rows, column].Point1, floorPoints[rows, j].Point2, rectangle, "Y", thickness, false);

                                    stroke = new MeshGeometry3D();

                                    // The outline is four strips along the floor's outer lines
                                    // only: the first X line, the last Z line, the last X line and
                                    // the first Z line.
                                    Utilities.FillMeshGeometry3D(chart, floorPoints[i, j].Center, floorPoints[i, j].Point3, floorPoints[rows, j].Point2, floorPoints[rows, j].Center,
                                                                          stroke, "Y", thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, floorPoints[rows, j].Center, floorPoints[rows, j].Point2, floorPoints[rows, column].Point1, floorPoints[rows, column].Center,
                                                                   stroke, "Y", thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, floorPoints[rows, column].Center, floorPoints[rows, column].Point1, floorPoints[i, column].Point4,
                                                                floorPoints[i, column].Center, stroke, "Y", thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, floorPoints[i, column].Center, floorPoints[i, column].Point4, floorPoints[i, j].Point3, floorPoints[i, j].Center,
                                                                   stroke, "Y", thickness, false);


                                    // The floor's side face along the last Z line, full length
                                    // from the first to the last X line.
                                    Point3D smallCenter = floorPoints[i, column].Center;
                                    Point3D smallxCenter = floorPoints[rows, column].Center;

                                    Point3D smallxLower = new Point3D(smallxCenter.X, smallxCenter.Y - thickness, smallxCenter.Z);
                                    Point3D smallLower = new Point3D(smallCenter.X, smallCenter.Y - thickness, smallCenter.Z);

                                    Utilities.FillMeshGeometry3D(chart, smallCenter, smallLower, smallxLower, smallxCenter,
                                                                           rectangle, "SmallX", ZeroDepth - thickness, false);

                                    // The floor's side face along the last X line, full length in
                                    // Z.
                                    smallCenter = floorPoints[rows, j].Center;
                                    smallxCenter = floorPoints[rows, column].Center;

                                    smallxLower = new Point3D(smallxCenter.X, smallxCenter.Y - thickness, smallxCenter.Z);
                                    smallLower = new Point3D(smallCenter.X, smallCenter.Y - thickness, smallCenter.Z);

                                    Utilities.FillMeshGeometry3D(chart, smallCenter, smallxCenter, smallxLower, smallLower,
                                                                           rectangle, "SmallZ", ZeroWidth - thickness, false);

                                    // Top of the "Z" plane wall, running along the first X line
                                    // from the last Z line back to the first, thickness deep in
                                    // negative X.
                                    smallCenter = floorPoints[i, column].Center;
                                    smallCenter.Y = this.ModelHeight;
                                    smallxCenter = floorPoints[i, j].Center;
                                    smallxCenter.Y = this.ModelHeight;

                                    smallxLower = new Point3D(smallxCenter.X - thickness, smallxCenter.Y, smallxCenter.Z);
                                    smallLower = new Point3D(smallCenter.X - thickness, smallCenter.Y, smallCenter.Z);

                                    Utilities.FillMeshGeometry3D(chart, smallCenter, smallxCenter, smallxLower, smallLower,
                                                                         rectangle, "SmallY", ZeroHeight - thickness, false);

                                    // Top of the "X" plane wall, running along the first Z line
                                    // from the first to the last X line, thickness deep in
                                    // negative Z.
                                    smallCenter = floorPoints[i, j].Center;
                                    smallCenter.Y = this.ModelHeight;
                                    smallxCenter = floorPoints[rows, j].Center;
                                    smallxCenter.Y = this.ModelHeight;

                                    smallxLower = new Point3D(smallxCenter.X, smallxCenter.Y, smallxCenter.Z - thickness);
                                    smallLower = new Point3D(smallCenter.X, smallCenter.Y, smallCenter.Z - thickness);
                                    Utilities.FillMeshGeometry3D(chart, smallCenter, smallxCenter, smallxLower, smallLower,
                                                                        rectangle, "SmallY", ZeroHeight - thickness, false);

                                    // Far vertical edge of the "X" plane wall, one plain quad per
                                    // Y step.
                                    for (int k = 0; k < xPoints.GetLength(1) - 1; k++)
                                    {
                                        smallCenter = xPoints[xPoints.GetLength(0) - 1, k].Center;
                                        smallxCenter = xPoints[xPoints.GetLength(0) - 1, k + 1].Center;

                                        smallxLower = new Point3D(smallxCenter.X, smallxCenter.Y, smallxCenter.Z - thickness);
                                        smallLower = new Point3D(smallCenter.X, smallCenter.Y, smallCenter.Z - thickness);
                                        Utilities.FillMeshGeometry3D(chart, smallCenter, smallLower, smallxLower, smallxCenter,
                                                                               rectangle, "SmallZ", ZeroWidth - thickness, false);
                                    }

                                    // Far vertical edge of the "Z" plane wall, one plain quad per
                                    // Y step.
                                    for (int k = 0; k < zPoints.GetLength(1) - 1; k++)
                                    {
                                        smallCenter = zPoints[zPoints.GetLength(0) - 1, k].Center;
                                        smallxCenter = zPoints[zPoints.GetLength(0) - 1, k + 1].Center;

                                        smallxLower = new Point3D(smallxCenter.X - thickness, smallxCenter.Y, smallxCenter.Z);
                                        smallLower = new Point3D(smallCenter.X - thickness, smallCenter.Y, smallCenter.Z);
                                        Utilities.FillMeshGeometry3D(chart, smallCenter, smallxCenter, smallxLower, smallLower,
                                                                              rectangle, "SmallX", ZeroDepth - thickness, false);
                                    }
                                }
                            }

                            // After the mode-specific work, cell (0,0) adds three
                            // thickness-by-thickness corner squares where the edge faces meet.
                            // Both mode gives them an inset fill and border; the other modes use
                            // plain fills.
                            if (i == 0 && j == 0)
                            {
                                if (chart.GridType == GridType.Both)
                                {
                                    // Existing meshes are reused so the quads already added for
                                    // this cell are kept and share its brush.
                                    if (rectangle == null)
                                        rectangle = new MeshGeometry3D();
                                    if (stroke == null)
                                        stroke = new MeshGeometry3D();

                                    // Corner square at (MinX, MinY, last Z), lying in the X-Y
                                    // plane and extending thickness in negative X and negative Y
                                    // below the two edge faces that meet there.
                                    Point3D smallCenter = floorPoints[i, column].Center;
                                    Point3D smallxCenter = new Point3D(smallCenter.X - thickness, smallCenter.Y, smallCenter.Z);
                                    Point3D smallxLower = new Point3D(smallCenter.X - thickness, smallCenter.Y - thickness, smallCenter.Z);
                                    Point3D smallLower = new Point3D(smallCenter.X, smallCenter.Y - thickness, smallCenter.Z);

                                    Point3D smallxLowerInner = new Point3D(smallxCenter.X + pointWidth, smallxCenter.Y - pointWidth, smallxCenter.Z);
                                    Point3D smallLowerInner = new Point3D(smallCenter.X - pointWidth, smallCenter.Y - pointWidth, smallCenter.Z);
                                    Point3D smallxUpperInner = new Point3D(smallxLower.X + pointWidth, smallxLower.Y + pointWidth, smallxLower.Z);
                                    Point3D smallUpperInner = new Point3D(smallLower.X - pointWidth, smallLower.Y + pointWidth, smallLower.Z);

                                    Utilities.FillMeshGeometry3D(chart, smallLowerInner, smallxLowerInner, smallxUpperInner, smallUpperInner,
                                                                          rectangle, "SmallX", ZeroDepth - thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, smallCenter, smallxCenter, smallxLowerInner, smallLowerInner,
                                                                                            stroke, "SmallX", ZeroDepth - thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, smallxCenter, smallxLower, smallxUpperInner, smallxLowerInner,
                                                                                             stroke, "SmallX", ZeroDepth - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallxLower, smallLower, smallUpperInner, smallxUpperInner,
                                                                                            stroke, "SmallX", ZeroDepth - thickness, false);
                                    Utilities.FillMeshGeometry3D(chart, smallLower, smallCenter, smallLowerInner, smallUpperInner,
                                                                                            stroke, "SmallX", ZeroDepth - thickness, false);



                                    // Corner square at (last X, MinY, MinZ), lying in the Y-Z
                                    // plane and extending thickness in negative Y and negative Z.
                                    smallCenter = floorPoints[rows, j].Center;
                                    smallxCenter = new Point3D(smallCenter.X, smallCenter.Y, smallCenter.Z - thickness);
                                    smallxLower = new Point3D(smallCenter.X, smallCenter.Y - thickness, smallCenter.Z - thickness);
                                    smallLower = new Point3D(smallCenter.X, smallCenter.Y - thickness, smallCenter.Z);

                                    smallxLowerInner = new Point3D(smallxCenter.X, smallxCenter.Y - pointWidth, smallxCenter.Z + pointWidth);
                                    smallLowerInner = new Point3D(smallCenter.X, smallCenter.Y - pointWidth, smallCenter.Z - pointWidth);
                                    smallxUpperInner = new Point3D(smallxLower.X, smallxLower.Y + pointWidth, smallxLower.Z + pointWidth);
                                    smallUpperInner = new Point3D(smallLower.X, smallLower.Y + pointWidth, smallLower.Z - pointWidth);

                                    Utilities.FillMeshGeometry3D(chart, smallLowerInner, smallUpperInner, smallxUpperInner, smallxLowerInner,
                                                                          rectangle, "SmallZ", ZeroWidth - thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, smallCenter, smallLowerInner, smallxLowerInner, smallxCenter,
                                                                                            stroke, "SmallZ", ZeroWidth - thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, smallxCenter, smallxLowerInner, smallxUpperInner, smallxLower,
                                                                                             stroke, "SmallZ", ZeroWidth - thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, smallxLower, smallxUpperInner, smallUpperInner, smallLower,
                                                                                            stroke, "SmallZ", ZeroWidth - thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, smallLower, smallUpperInner, smallLowerInner, smallCenter,
                                                                                            stroke, "SmallZ", ZeroWidth - thickness, false);

                                    // Corner square at the top where the two walls meet, at
                                    // ModelHeight, extending thickness in negative X and negative
                                    // Z.
                                    smallCenter = floorPoints[i, j].Center;
                                    smallCenter.Y = this.ModelHeight;
                                    smallxCenter = new Point3D(smallCenter.X, smallCenter.Y, smallCenter.Z - thickness);
                                    smallxLower = new Point3D(smallCenter.X - thickness, smallCenter.Y, smallCenter.Z - thickness);
                                    smallLower = new Point3D(smallCenter.X - thickness, smallCenter.Y, smallCenter.Z);

                                    smallxLowerInner = new Point3D(smallxCenter.X - pointWidth, smallxCenter.Y, smallxCenter.Z + pointWidth);
                                    smallLowerInner = new Point3D(smallCenter.X - pointWidth, smallCenter.Y, smallCenter.Z - pointWidth);
                                    smallxUpperInner = new Point3D(smallxLower.X + pointWidth, smallxLower.Y, smallxLower.Z + pointWidth);
                                    smallUpperInner = new Point3D(smallLower.X + pointWidth, smallLower.Y, smallLower.Z - pointWidth);

                                    Utilities.FillMeshGeometry3D(chart, smallLowerInner, smallxLowerInner, smallxUpperInner, smallUpperInner,
                                                                          rectangle, "SmallY", ZeroHeight - thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, smallCenter, smallxCenter, smallxLowerInner, smallLowerInner,
                                                                                            stroke, "SmallY", ZeroHeight - thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, smallxCenter, smallxLower, smallxUpperInner, smallxLowerInner,
                                                                                             stroke, "SmallY", ZeroHeight - thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, smallxLower, smallLower, smallUpperInner, smallxUpperInner,
                                                                                            stroke, "SmallY", ZeroHeight - thickness, false);

                                    Utilities.FillMeshGeometry3D(chart, smallLower, smallCenter, smallLowerInner, smallUpperInner,
                                                                                            stroke, "SmallY", ZeroHeight - thickness, false);
                                }
                                else
                                {
                                    // Vertical and Horizontal modes reach this point with a fill
                                    // mesh already created for cell (0,0), so the three corner
                                    // squares are added to it as plain quads.
                                    if (rectangle == null)
                                        rectangle = new MeshGeometry3D();

                                    Point3D smallCenter = floorPoints[i, column].Center;
                                    Point3D smallxCenter = new Point3D(smallCenter.X - thickness, smallCenter.Y, smallCenter.Z);
                                    Point3D smallxLower = new Point3D(smallCenter.X - thickness, smallCenter.Y - thickness, smallCenter.Z);
                                    Point3D smallLower = new Point3D(smallCenter.X, smallCenter.Y - thickness, smallCenter.Z);

                                    Utilities.FillMeshGeometry3D(chart, smallCenter, smallxCenter, smallxLower, smallLower, rectangle, "SmallX", ZeroDepth - thickness, false);

                                    smallCenter = floorPoints[rows, j].Center;
                                    smallxCenter = new Point3D(smallCenter.X, smallCenter.Y, smallCenter.Z - thickness);
                                    smallxLower = new Point3D(smallCenter.X, smallCenter.Y - thickness, smallCenter.Z - thickness);
                                    smallLower = new Point3D(smallCenter.X, smallCenter.Y - thickness, smallCenter.Z);

                                    Utilities.FillMeshGeometry3D(chart, smallCenter, smallLower, smallxLower, smallxCenter, rectangle, "SmallZ", ZeroWidth - thickness, false);

                                    smallCenter = floorPoints[i, j].Center;
                                    smallCenter.Y = this.ModelHeight;
                                    smallxCenter = new Point3D(smallCenter.X, smallCenter.Y, smallCenter.Z - thickness);
                                    smallxLower = new Point3D(smallCenter.X - thickness, smallCenter.Y, smallCenter.Z - thickness);
                                    smallLower = new Point3D(smallCenter.X - thickness, smallCenter.Y, smallCenter.Z);

                                    Utilities.FillMeshGeometry3D(chart, smallCenter, smallxCenter, smallxLower, smallLower, rectangle, "SmallY", ZeroHeight - thickness, false);
                                }
                            }

                            // Floor models use the index chosen for the cell; in Vertical and
                            // Horizontal modes this is always 0.
                            if (rectangle != null)
                            {
                                var mesh = new GeometryModel3D(rectangle, null);
                                SetMaterial(mesh, new DiffuseMaterial(GetFills(chart)[fillIndex]));
                                wallGroup.Children.Add(mesh);
                            }

                            if (stroke != null)
                            {
                                var meshStroke = new GeometryModel3D(stroke, null);
                                SetMaterial(meshStroke, new DiffuseMaterial(GetStrokes(chart)[strokeIndex]));
                                wallGroup.Children.Add(meshStroke);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets 3d grid points on particular axis.
        /// </summary>
        /// <param name="axis">Type of axis. Valid values: X, Z, F</param>
        /// <returns>Grid points in 3d space.</returns>
        MultiPoint3D[,] GetLargeSidePoints(string axis)
        {
            // Half-width of a grid line, uncapped here. Example: a GridStrokeThickness of 2 gives
            // 0.1, so each corner point sits 0.1 from its center along both in-plane axes.
            double pointWidth = chart.GridStrokeThickness / 20d;
            double zGridInterval = 0;
            double yGridInterval = 0;
            double xGridInterval = 0;
            int rows = 0;
            int columns = 0;
            int depths = 0;
            int pRows = 0;
            int pColumns = 0;

            // Surface charts derive the counts from the model extents. Charts of any other type
            // keep all counts at 0, which gives 1-by-1 arrays and no cells.
            if (chart is SurfaceChart)
            {
                var surfaceChart = chart as SurfaceChart;
                // A zero interval is replaced by 5. zGridInterval, taken from the X axis settings,
                // steps X coordinates; xGridInterval, taken from the Z axis settings, steps Z
                // coordinates.
                zGridInterval = chart.XAxisSettings.Interval == 0 ? 5 : chart.XAxisSettings.Interval;

                // Example: ModelWidth 12 with interval 5 gives 2.4, so rows is 2, then 3 after the
                // remainder test. The X branch then places lines at MinX plus 0, 5, 10 and 15,
                // each clamped to MaxX.
                double rgr = surfaceChart.ModelWidth / zGridInterval;
                rows = (int)rgr;
                // A whole quotient such as 3.0 leaves a remainder of 0 and stays 3. A quotient
                // below 1 (including 0) truncates to 0, and x % 0 is NaN, which compares unequal
                // to 0, so the count becomes 1.
                if ((rgr % (int)rgr) != 0d)
                    rows++;

                yGridInterval = chart.YAxisSettings.Interval == 0 ? 5 : chart.YAxisSettings.Interval;
                double cgr = surfaceChart.ModelHeight / yGridInterval;
                columns = (int)cgr;
                if ((cgr % (int)cgr) != 0d)
                    columns++;

                xGridInterval = surfaceChart.ZAxisSettings.Interval == 0 ? 5 : surfaceChart.ZAxisSettings.Interval;
                double dgr = surfaceChart.ModelDepth / xGridInterval;
                depths = (int)dgr;
                if ((dgr % (int)dgr) != 0d)
                    depths++;
            }
            else if (chart is BarChart3D)
            {
                // Bar charts count cells over the data range between the min and max values, using
                // the axis intervals as given.
                var barChart = chart as BarChart3D;

                double rangeX = barChart.MaxValueX - barChart.MinValueX;
                double rangeY = barChart.MaxValueY - barChart.MinValueY;

                // Truncation plus a remainder test rounds the count up. Example: range 100 with
                // interval 30 gives 3, then 4, so the last line lands at MaxValueX after clamping.
                rows = (int)(rangeX / barChart.XAxisSettings.Interval);
                if ((rangeX % barChart.XAxisSettings.Interval) != 0d)
                    rows++;

                columns = (int)(rangeY / barChart.YAxisSettings.Interval);
                if ((rangeY % barChart.YAxisSettings.Interval) != 0d)
                    columns++;

                // Column layouts get one depth cell per series (at least 1); any other bar type
                // gets a single depth cell.
                if (barChart.BarType3D == BarType3D.VerticalInColumn ||
                    barChart.BarType3D == BarType3D.HorizontalInColumn)
                    depths = Math.Max(barChart.Series.Count, 1);
                else
                    depths = 1;

                // Depth lines are one unit apart, so with the depth counts above, Z runs from MinZ
                // (0) to MaxZ in whole steps.
                zGridInterval = barChart.XAxisSettings.Interval;
                yGridInterval = barChart.YAxisSettings.Interval;
                xGridInterval = 1d;
            }

            // The tag selects the array shape: "X" is X steps by Y steps, "Z" is Z steps by Y
            // steps, and "F" is X steps by Z steps. Any other tag leaves a 1-by-1 array whose
            // element stays null.
            if (axis == "X")
            {
                pRows = rows;
                pColumns = columns;
            }
            else if (axis == "Z")
            {
                pRows = depths;
                pColumns = columns;
            }
            else if (axis == "F")
            {
                pRows = rows;
                pColumns = depths;
            }

            // One more point than cells in each dimension, because n cells are bounded by n+1 grid
            // lines.
            MultiPoint3D[,] pp = new MultiPoint3D[pRows + 1, pColumns + 1];
            if (axis == "X")
            {
                for (int i = 0; i < pp.GetLength(0); i++)
                {
                    for (int j = 0; j < pp.GetLength(1); j++)
                    {
                        // "X" plane point: X and Y step from their minimums and are clamped to
                        // their maximums, and Z is fixed at MinZ.
                        Point3D p = new Point3D(Math.Min((MinX + zGridInterval * i), MaxX), Math.Min((MinY + yGridInterval * j), MaxY), MinZ);
                        if (chart is BarChart3D)
                        {
                            var barChart = chart as BarChart3D;
                            // Bar chart points go through Normalize3DPoint before the corners are
                            // built, so the pointWidth offsets are applied in the coordinates that
                            // call returns.
                            p = barChart.Normalize3DPoint(p);
                        }
                        pp[i, j] = new MultiPoint3D();
                        pp[i, j].Center = p;
                        // Corner layout for "X": Point1 is (-X,+Y), Point2 (-X,-Y), Point3 (+X,-Y)
                        // and Point4 (+X,+Y). CreateGrid3D relies on this layout to pick each
                        // cell's inward-facing corners.
                        pp[i, j].Point1 = new Point3D(p.X - pointWidth, p.Y + pointWidth, p.Z);
                        pp[i, j].Point2 = new Point3D(p.X - pointWidth, p.Y - pointWidth, p.Z);
                        pp[i, j].Point3 = new Point3D(p.X + pointWidth, p.Y - pointWidth, p.Z);
                        pp[i, j].Point4 = new Point3D(p.X + pointWidth, p.Y + pointWidth, p.Z);
                    }
                }
            }
            else if (axis == "Z")
            {
                for (int i = 0; i < pp.GetLength(0); i++)
                {
                    for (int j = 0; j < pp.GetLength(1); j++)
                    {
                        // "Z" plane point: X is fixed at MinX, Y steps by yGridInterval and Z
                        // steps by xGridInterval, each clamped to its maximum.
                        Point3D p = new Point3D(MinX, Math.Min((MinY + yGridInterval * j), MaxY), Math.Min((MinZ + xGridInterval * i), MaxZ));
                        if (chart is BarChart3D)
                        {
                            var barChart = chart as BarChart3D;
                            p = barChart.Normalize3DPoint(p);
                        }
                        pp[i, j] = new MultiPoint3D();
                        pp[i, j].Center = p;
                        // Corner layout for "Z": Point1 is (+Y,+Z), Point2 (-Y,+Z), Point3 (-Y,-Z)
                        // and Point4 (+Y,-Z). X stays unchanged because the plane is fixed at
                        // MinX.
                        pp[i, j].Point1 = new Point3D(p.X, p.Y + pointWidth, p.Z + pointWidth);
                        pp[i, j].Point2 = new Point3D(p.X, p.Y - pointWidth, p.Z + pointWidth);
                        pp[i, j].Point3 = new Point3D(p.X, p.Y - pointWidth, p.Z - pointWidth);
                        pp[i, j].Point4 = new Point3D(p.X, p.Y + pointWidth, p.Z - pointWidth);

                    }
                }
            }
            else if (axis == "F")
            {
                for (int i = 0; i < pp.GetLength(0); i++)
                {
                    for (int j = 0; j < pp.GetLength(1); j++)
                    {
                        // Floor point: Y is fixed at MinY, X steps by zGridInterval and Z by
                        // xGridInterval, both clamped to their maximums.
                        Point3D p = new Point3D(Math.Min((MinX + zGridInterval * i), MaxX), MinY, Math.Min((MinZ + xGridInterval * j), MaxZ));
                        if (chart is BarChart3D)
                        {
                            var barChart = chart as BarChart3D;
                            p = barChart.Normalize3DPoint(p);
                        }
                        pp[i, j] = new MultiPoint3D();
                        pp[i, j].Center = p;
                        // Corner layout for "F": Point1 is (-X,-Z), Point2 (-X,+Z), Point3 (+X,+Z)
                        // and Point4 (+X,-Z). Y is unchanged, so the corners lie flat on the
                        // floor.
                        pp[i, j].Point1 = new Point3D(p.X - pointWidth, p.Y, p.Z - pointWidth);
                        pp[i, j].Point2 = new Point3D(p.X - pointWidth, p.Y, p.Z + pointWidth);
                        pp[i, j].Point3 = new Point3D(p.X + pointWidth, p.Y, p.Z + pointWidth);
                        pp[i, j].Point4 = new Point3D(p.X + pointWidth, p.Y, p.Z - pointWidth);

                    }
                }
            }
            // The caller indexes this array by grid step in each dimension, with [0,0] at the
            // minimums of the plane.
            return pp;
        }

        /// <summary>
        /// Sets material to particular 3d geometry component.
        /// </summary>
        /// <param name="geometry">Geometry to add meterial to.</param>
        /// <param name="material">Material to add.</param>
        void SetMaterial(GeometryModel3D geometry, DiffuseMaterial material)
        {
            // Only the front Material is set and BackMaterial stays unassigned, so WPF draws each
            // quad only from its front side as given by its winding.
            geometry.Material = material;
        }
    }
}
