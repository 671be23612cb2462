/*
 * Computes one Label per pie sector. Each label has a link that starts at the ellipse and a text
 * box placed by the link's end. The constructor adds 90 to the rotation, builds an EllipseInfo
 * from radii, center, division and rotation, then runs SetLabelInfo, whose result Labels exposes.
 * SetLabelInfo accepts either sector widths or cumulative end angles and derives the other form.
 * It aims each link at the sector's mid angle through CommonMethod.CalcPntEnd. It then tries to
 * pull each box toward the center, keeping a shift only if no box corner enters the ellipse.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Shapes;

namespace IxvoTran.Charting.Wpf
{
    internal class PieChartInfo
    {
        private double[] _degree;               //start and end angle
        private double[,] _labelSize;           //labl width and height 
        private Point _ellipseCenter;           //center of ellipse
        private double _radiusA;                //Ellipse's X radius 
        private double _radiusB;                //Ellipse's Y radius 
        private float _division;                //Projection of points on Ellipse
        private float _rotation;                //ellipse rotation
        private float _lineLength;              //length of Link
        private EllipseInfo _eInfo;
        private List<Label> _lbls;


        /// <summary>
        /// Produces an empty label list and a zero-size ellipse. Only the other constructor
        /// computes labels.
        /// </summary>
        public PieChartInfo()
        {
            _degree = new double[1];
            _degree[0] = 0;
            _labelSize = new double[1, 1];
            _labelSize[0, 0] = 0;
            _ellipseCenter = new Point(0, 0);
            _radiusA = 0;
            _radiusB = 0;
            _division = 0;
            _rotation = 0;
            _lineLength = 0;
            _eInfo = new EllipseInfo();
            _lbls = new List<Label>();
        }

        /// <summary>
        /// When the degree values sum to exactly 360, SetLabelInfo rewrites the caller's array in
        /// place as cumulative end angles.
        /// </summary>
        public PieChartInfo(double[] degree, double[,] labelSize, Point EllipseCenter, double RadiusA,
               double RadiusB, float Division, float Rotation, float lineLength)
        {
            _degree = degree;
            _labelSize = labelSize;
            _ellipseCenter = EllipseCenter;
            _radiusA = RadiusA;
            _radiusB = RadiusB;
            _division = Division;
            _rotation = Rotation + 90;
            _lineLength = lineLength;
            _eInfo = new EllipseInfo(_radiusA, _radiusB, _ellipseCenter, _division, _rotation);
            _lbls = SetLabelInfo(_degree, _labelSize, _lineLength, _eInfo);
        }

        private List<Label> SetLabelInfo(double[] degree, double[,] labelSize, float lineLength, EllipseInfo ei)
        {
            List<Label> ls = new List<Label>();
            Pointer intlLnk = new Pointer();
            double[] sectorAngles = new double[degree.Length];
            double sum = 0;
            foreach (double i in degree)
            {
                sum += i;
            }

            // An empty degree array throws at the first index below. A total other than exactly
            // 360, such as {90, 200, 360}, is read as end angles and converted to widths {90, 110,
            // 160}. A total of exactly 360, such as {90, 110, 160}, is read as widths.
            if (sum != 360)
            {
                sectorAngles[0] = degree[0];
                for (int i = 1; i < degree.Length; i++)
                {
                    sectorAngles[i] = degree[i] - degree[i - 1];
                }
            }
            else
            {
                // This copies degree, so sectorAngles keeps the widths while degree becomes end
                // angles.
                sectorAngles = (double[])degree.Clone();
                double argTmp = 0;
                for (int i = 0; i < degree.Length; i++)
                {
                    argTmp += sectorAngles[i];
                    degree[i] = argTmp;
                }
            }

            for (int i = 0; i < degree.Length; i++)
            {
                // The mid angle is the sector's end minus half its width: end 200 with width 110
                // gives 145.
                double nDeg = degree[i] - sectorAngles[i] / 2;       //新的 label 的角度
                // labelSize needs at least degree.Length columns: row 1 holds widths and row 0
                // holds heights.
                double w = labelSize[1, i];                          //width
                double h = labelSize[0, i];                          //height

                double shiftx1 = 0;

                double shifty1 = 0;
                




                // pt1 and pt2 differ only in whether lineLength is passed. Together they form the
                // link handed to Pointer below.
                Point pt2 = CommonMethod.CalcPntEnd(nDeg, ei, lineLength);
                Point pt1 = CommonMethod.CalcPntEnd(nDeg, ei);
                // The first sector takes the last sector's end as its start, so nD1 and nD2 bound
                // sector i in the rotated frame.
                int prevIndx;
                if (i == 0)
                    prevIndx = degree.Length - 1;
                else
                    prevIndx = i - 1;

                double nD1 = CommonMethod.RealAngle( degree[prevIndx], ei.Rotation);
                double nD2 = CommonMethod.RealAngle( degree[i], ei.Rotation);

                //if the sector spans the 90 or the 270 degree direction
                if ((nD1 < 260 && nD2 >= 280) || (nD1 < 80 && nD2 >= 100))
                {
                    // The sign is -1 for a sector crossing the 270 band and +1 for the 90 band. It
                    // sets the direction of the replacement link's length, and the box gets a
                    // vertical shift of half its height.
                    int sign = 1;
                    if (nD1 < 260 && nD2 >= 280)
                    {
                        sign = -1;

                    }
                    // Recomputes the ellipse point with half the projection and zero length. The
                    // link endpoints are replaced only if that point lies outside the ellipse.
                    Point p = CommonMethod.CalcPntEnd(nDeg + ei.Rotation, ei.RadiusA, ei.RadiusB, ei.Center, ei.Projection / 2, 0);
                    if (!ei.Contain( p))
                    {
                        pt1 = p;
                        pt2 = CommonMethod.CalcPntEnd(nDeg + ei.Rotation, ei.RadiusA, ei.RadiusB, ei.Center, ei.Projection / 2, (sign) * (lineLength));
                    }
                    shifty1 = h / 2;
                }

                // A sector that straddles 180 in the rotated frame gets a horizontal shift of half
                // the label width.
                if ((nD1 < 180 && nD2 > 180))
                {
                    shiftx1 = w / 2;

                }
                // This second test uses the raw sum of angle and rotation, with 0 as the first
                // sector's start, to catch sectors crossing 0 or 360. Example: rotation 90 and a
                // sector from 250 to 290 give 340 to 380, which crosses 360.
                nD1 = (i == 0 ? 0 : degree[prevIndx]) + ei.Rotation;
                nD2 = degree[i] + ei.Rotation;
                if ((nD1 < 360 && nD2 > 360) || (nD1 < 0 && nD2 > 0))
                {
                    shiftx1 = w / 2;
                }


                intlLnk = new Pointer(new List<Point>(){ pt1, pt2}, nDeg);

                double lblx = intlLnk.endPnt.X;
                double lbly = intlLnk.endPnt.Y;
                int signX;
                int signY;
                signX = -1;
                signY = -1;

                // A link end left of the center puts the box to its left, and an end at or above
                // the center's Y puts the box above it. signX and signY then turn each shift back
                // toward the center, so a shifted box moves nearer the ellipse.
                if (intlLnk.endPnt.X < ei.Center.X)
                {
                    lblx = intlLnk.endPnt.X - w;
                    signX = 1;
                }

                if (intlLnk.endPnt.Y <= ei.Center.Y)
                {

                    lbly = intlLnk.endPnt.Y - h;

                    signY = 1;
                }



                Rect r;

                // Tries the full shift first, then the vertical shift only, then the horizontal
                // shift only. If all of these touch the ellipse, the box keeps its base position
                // with no shift.
                if (!ei.IntersectWith(new Rect(lblx + signX * shiftx1, lbly + signY * shifty1, w, h)))
                {
                    shiftx1 = signX * shiftx1;
                    shifty1 = signY * shifty1;
                }
                else if (!ei.IntersectWith(new Rect(lblx, lbly + signY * shifty1, w, h)))
                {
                    shiftx1 = 0;
                    shifty1 = signY * shifty1;
                }
                else if (!ei.IntersectWith(new Rect(lblx + signX * shiftx1, lbly, w, h)))
                {
                    shiftx1 = signX * shiftx1;
                    shifty1 = 0;
                }
                else
                {
                    shiftx1 = 0;
                    shifty1 = 0;
                }

                // The final box is the base position plus whichever signed shifts were accepted.
                // Its width and height come straight from labelSize.
                r = new Rect(lblx + shiftx1, (lbly) + shifty1, w, h);

                // Every Label keeps its sector width and shares the same EllipseInfo instance.
                Label eachLbl = new Label(r, intlLnk, sectorAngles[i], ei);
                ls.Add(eachLbl);
            }
            return ls;
        }

        public List<Label> Labels
        { get { return _lbls; } }

        /// <summary>
        /// Returns the link length exactly as passed to the constructor.
        /// </summary>
        public float InitLength
        { get { return _lineLength; } }
    }
}
