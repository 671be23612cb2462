/*
 * Wraps a System.Numerics Matrix3x2 as an IMatrix for 2D drawing transforms. Rotate, scale and
 * translate each build a new matrix and prepend it to the stored one, so a later call acts on
 * points first, in the coordinate space left by earlier calls. Points and rectangles are mapped
 * through Vector2.Transform, with doubles narrowed to float on the way in.
 */
using IxvoTran.Drawing;
using System;
using System.Collections.Generic;
using System.Numerics;
using Xamarin.Forms;

namespace IxvoTran.Common.Universal
{
    public class UniversalMatrix : IMatrix
    {
        /// <summary>
        /// This is the only state, and it uses the row-vector convention: a point is multiplied as
        /// v * mat.
        /// </summary>
        private Matrix3x2 mat;

        internal Matrix3x2 NativeMatrix => mat;

        public UniversalMatrix() : this(Matrix3x2.Identity) { }

        public UniversalMatrix(Matrix3x2 native) 
        {
            mat = native;
        }

        public double OffsetX
        {
            get { return mat.Translation.X; }
            // Only the translation row changes, so rotation and scale stay as they are.
            set { mat.Translation = new Vector2((float)value, mat.Translation.Y); }
        }

        public double OffsetY
        {
            get { return mat.Translation.Y; }
            set { mat.Translation = new Vector2(mat.Translation.X, (float)value); }
        }

        public bool IsIdentity
        {
            get { return mat.IsIdentity; }
        }

        public void Dispose()
        {
        }

        public IMatrix Inverse()
        {
            Matrix3x2 inv;

            // Invert fails for a singular matrix, such as one after Scale(0, 1), and the caller
            // then gets null.
            if (!Matrix3x2.Invert(mat, out inv))
                return null;
            return new UniversalMatrix(inv);
        }

        public void Reset()
        {
            mat = Matrix3x2.Identity;
        }

        public void RotateAt(double angle)
        {
            Matrix3x2 rot = Matrix3x2.CreateRotation((float)Utilities.Radians(angle));
            // Putting rot first prepends it, so the rotation acts on points before the existing
            // transform does.
            mat = Matrix3x2.Multiply(rot, mat);
        }

        public void RotateAt(double angle, Point point)
        {
            // Turns about the given point rather than the origin.
            Matrix3x2 rot = Matrix3x2.CreateRotation(
                (float)Utilities.Radians(angle), 
                new Vector2((float)point.X, (float)point.Y));

            mat = Matrix3x2.Multiply(rot, mat);
        }

        public void Scale(double sx, double sy)
        {
            Matrix3x2 scale = Matrix3x2.CreateScale((float)sx, (float)sy);
            mat = Matrix3x2.Multiply(scale, mat);
        }

        public Point TransformPoint(Point point)
        {
            Vector2 pt = Vector2.Transform(
                new Vector2((float)point.X, (float)point.Y),
                mat);

            return new Point(pt.X, pt.Y);
        }

        public void TransformPoints(IList<Point> points)
        {
            // Each element is replaced in place, so the list must be writable; an array works
            // because its length does not change.
            for (int i = 0; i < points.Count; i++) points[i] = TransformPoint(points[i]);
        }

        public Rectangle TransformRect(Rectangle rect)
        {
            Point[] pts = new Point[] {rect.Location, new Point(rect.Right, rect.Bottom),
                new Point(rect.Right, rect.Top), new Point(rect.Left, rect.Bottom) };

            // Example: rect (0,0,10,20) under a quarter-turn rotation maps its corners to (0,0),
            // (-20,10), (0,10) and (-20,0), giving left -20, top 0, right 0 and bottom 10.
            TransformPoints(pts);

            // All four corners are mapped and bounded, so rotation, shear and flips are covered.
            return Rectangle.FromLTRB(
                Math.Min(Math.Min(pts[0].X, pts[1].X), Math.Min(pts[2].X, pts[3].X)),
                Math.Min(Math.Min(pts[0].Y, pts[1].Y), Math.Min(pts[2].Y, pts[3].Y)),
                Math.Max(Math.Max(pts[0].X, pts[1].X), Math.Max(pts[2].X, pts[3].X)),
                Math.Max(Math.Max(pts[0].Y, pts[1].Y), Math.Max(pts[2].Y, pts[3].Y)));
        }

        public void Translate(double dx, double dy)
        {
            Matrix3x2 move = Matrix3x2.CreateTranslation((float)dx, (float)dy);
            // The translation is prepended, the same as rotation and scale.
            mat = Matrix3x2.Multiply(move, mat);
        }

        public IMatrix Clone()
        {
            // Matrix3x2 is a struct, so the clone holds its own copy.
            return new UniversalMatrix(mat);
        }
    }
}
