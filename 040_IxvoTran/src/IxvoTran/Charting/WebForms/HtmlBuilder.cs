/*
 * Turns the outline paths recorded on a rendered chart into an HTML image map whose polygon areas
 * post the clicked item back to the page. CreateImageMap sets the viewport-to-client scale
 * factors, builds one outline per path through GetOutline, picks the item and cluster indices by
 * chart type, and wraps each polygon with AreaText. The outline helpers read the scale fields, so
 * they give correct pixels only after CreateImageMap has set them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Charting.WebForms
{
    class HtmlBuilder
    {  
        /// <summary>
        /// Pixels per chart unit, set only in CreateImageMap and shared by both outline helpers.
        /// </summary>
        float coefX, coefY;

        Chart webChart;
        IxvoTran.Charting.Chart chart; 
    
        /// <summary>
        /// HtmlBuilder's constructor.
        /// </summary>
        /// <param name="chart"> chart.</param>
        /// <param name="webChart"> webChart.</param>
        public HtmlBuilder(  IxvoTran.Charting.Chart chart, Chart webChart)
        {
            this.chart = chart;
            this.webChart = webChart;
        }

        /// <summary>
        /// Bar, line and poly charts get a convex hull outline. Pie charts keep the path's own
        /// shape so that slices stay concave. Any other chart type gets an empty string.
        /// </summary>
        private string GetOutline(PointCollection pointCollection)
        {
                   
            string coords="";
            if (chart.ChartType == ChartTypes.Bar || chart.ChartType == ChartTypes.Line || chart.ChartType == ChartTypes.Poly)
            {
                coords = GetConvexOutline(pointCollection);
            }
            else if (chart.ChartType == ChartTypes.Pie)
            {
                coords = GetConcaveOutline(pointCollection);
            }
            return coords;
            
        }

        /// <summary>
        /// Flattening turns curves in the path into straight segments, so arcs of pie slices become
        /// polygon vertices. Points are scaled, cut to whole pixels and kept in path order. A point
        /// that repeats an earlier pixel is dropped. The output is "x1,y1,x2,y2,...". For example,
        /// scaled points (10,5), (20,5) and (10,5) give "10,5,20,5".
        /// </summary>
        private string GetConcaveOutline(PointCollection pointCollection)
        {
            string coords = "";
            GraphicsPath path = new GraphicsPath();
            List<Point> pointsList = new List<Point>();
            foreach (PointF[] collectionBaseElement in pointCollection)
            {
                if (collectionBaseElement.Length > 0)
                {
                    path.AddLines(collectionBaseElement);
                }
            }
            path.Flatten();

            // A collection with no points, or only empty arrays, yields an empty coordinate
            // string.
            if (path.PointCount == 0)
            {
                path.Dispose();
                return coords;
            }

            for (int i = 0; i < path.PathPoints.Length; i++)
            {
                Point p = new Point((int)(path.PathPoints[i].X * coefX), (int)(path.PathPoints[i].Y * coefY));
                if (!pointsList.Contains(p))
                {
                    pointsList.Add(p);
                }
            }

            path.Dispose();

            for (int i = 0; i < pointsList.Count; i++)
            {
                if (i > 0)
                {
                    coords = coords + ',' + pointsList[i].X.ToString();
                }
                else
                {
                    coords += pointsList[i].X.ToString();
                }
                coords = coords + ',' + pointsList[i].Y.ToString();
            }

            return coords;
        }

        /// <summary>
        /// Works like the concave version without flattening the path. The unique scaled pixels are
        /// handed to Convex, and the points it returns are written as "x,y" pairs in the order
        /// returned.
        /// </summary>
        private string GetConvexOutline(PointCollection pointCollection)
        {
            string coords = "";
            GraphicsPath path = new GraphicsPath();
            List<Point> pointsList = new List<Point>();
            foreach (PointF[] collectionBaseElement in pointCollection)
            {
                if (collectionBaseElement.Length > 0)
                {
                    path.AddLines(collectionBaseElement);
                }
            }

            if (path.PointCount == 0)
            {
                path.Dispose();
                return coords;
            }

            for (int i = 0; i < path.PathPoints.Length; i++)
            {
                Point p = new Point((int)(path.PathPoints[i].X * coefX), (int)(path.PathPoints[i].Y * coefY));
                if (!pointsList.Contains(p))
                {
                    pointsList.Add(p);
                }
            }

            path.Dispose();

            Convex convexHull = new Convex(pointsList);
            List<Point> convexhullPoints = new List<Point>();
            convexhullPoints = convexHull.GenerateConvexHull();

            for (int i = 0; i < convexhullPoints.Count; i++)
            {
                if (i > 0)
                {
                    coords = coords + ',' + convexhullPoints[i].X.ToString();
                }
                else
                {
                    coords += convexhullPoints[i].X.ToString();
                }
                coords = coords + ',' + convexhullPoints[i].Y.ToString();
            }            

            return coords;
        }

        /// <summary>
        /// Counts how many earlier entries carry the same series value as the entry at index, which
        /// gives the entry's position within its own series. With serieData [0,0,1,0] and index 3,
        /// the value is 0 and two earlier zeros exist, so the result is 2. Every entry must be a
        /// boxed int.
        /// </summary>
        private int IndexInSerie(int index, ArrayList serieData)
        {
             int count = 0;
             int valueI = (int)serieData[index];

             for (int i = 0; i < index; i++)
             {
                 if ((int)serieData[i] == valueI)
                         count++;
             }

             return count;           
        }




        /// <summary>
        /// Creates the image map for the chart elements.
        /// </summary>
        /// <param name="mapName"> mapName.</param>
        /// <param name="viewport"> viewport.</param>
        /// <param name="clientrect"> clientrect.</param>
        /// <returns>Map</returns>
        public string CreateImageMap(string mapName, RectangleF viewport, RectangleF clientrect)
        {            
            string html = "";
            string area = ""; 

            string[] coords = new string[chart.pathData.Count];

            // For example, a viewport 800 wide drawn into a client rectangle 400 wide gives coefX
            // 0.5, so a path point at x 250 lands on pixel 125.
            this.coefX = clientrect.Width / viewport.Width;
            this.coefY = clientrect.Height / viewport.Height;           

            html += string.Format("<MAP NAME = '{0}'>", mapName);

            for (int i = 0; i < chart.pathData.Count; i++)
            {
                PointCollection pointCollection = chart.pathData.GetAt(i);
                coords[i] = GetOutline(pointCollection);
                // By default an area reports its path index with cluster 0. The branches below
                // replace this for the chart types they handle.
                area = AreaText(mapName, coords[i], i, 0, false);

                if (chart.ChartType == ChartTypes.Poly || chart.ChartType == ChartTypes.Line || chart.ChartType == ChartTypes.Bar)
                {
                    // Series indices are used only when there is a segment entry for every path.
                    // Otherwise the default path index stays. With segmentData [0,0,1], path 2
                    // posts "0:1" (first item of series 1).
                    if (chart.segmentData.Count >= chart.pathData.Count)
                    {
                        area = AreaText(mapName, coords[i], IndexInSerie(i, chart.segmentData), (int)chart.segmentData[i], false);
                    }
                 }

                if (chart.ChartType == ChartTypes.Pie)
                {
                    // A pie chart type requires the web chart to be a PieChart, or this cast
                    // throws.
                    PieChart pieChart = (PieChart)this.webChart;

                    if (pieChart.PieType == PieType.Pie2)
                    {
                        int clIndex = (int)chart.segmentData[i];
                        area = AreaText(mapName, coords[i], clIndex, 0, false);
                    }

                    if (pieChart.PieType == PieType.Pie1)
                    {
                        int clusterIndex = (int)chart.segmentData[i];

                        // In Pie1 the first path gets an area with no link, so clicking it posts
                        // nothing.
                        if (i == 0)
                        {
                            area = AreaText(mapName, coords[i], 0, 0, true);
                        }
                        else
                        {
                            area = AreaText(mapName, coords[i], clusterIndex, 0, false);
                        }
                    }
                }
                html += area;
            }
            html += "</MAP>";
            return html;
        }

        /// <summary>
        /// The link writes "index:clusterIndex" into the hidden field
        /// "_mfusion_&lt;mapName&gt;_ClickedItem". It then calls __doPostBack with the map name as
        /// target and the field name as argument, so the server reads the clicked item from that
        /// field. When nohref is set, the polygon is emitted with no link at all.
        /// </summary>
        private string AreaText(string mapName, string coords, int index, int clusterIndex, bool nohref)
        {
            string html = "";

            string hiddenFieldName = "_mfusion_" + mapName + "_ClickedItem";
            if (nohref)
            {
                html = "<AREA SHAPE='POLY' COORDS='" + coords + "' NOHREF></AREA>"; 
            }
            else
            {
                string javascript = string.Format("javascript:document.getElementById('{0}').value = '{1}:{2}';",
                                                   hiddenFieldName, index.ToString(), clusterIndex.ToString()) + 
                                                   string.Format("__doPostBack('{0}','{1}')", mapName, hiddenFieldName);

                html = "<AREA SHAPE='POLY' COORDS='" + coords + "' HREF=\"" + javascript + "\"></AREA>"; 
            }
            return html;
        }
    }//End of class HtmlBuilder


}//End of namespace IxvoTran.Charting.WebForms
