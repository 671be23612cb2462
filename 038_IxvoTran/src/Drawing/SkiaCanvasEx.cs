/*
 * Converts MAUI drawing calls onto a SkiaSharp canvas: scaling goes straight to the Skia canvas,
 * the current transformation can be read or replaced as a Matrix3x2, and the current state's font
 * paint can be read or given a new typeface. Filling and stroking first turn a PathF into an
 * SKPath by walking its segment types, then draw it with the current state's fill or stroke paint.
 * Each SKPath is built per call and disposed right after drawing.
 */
using System.Numerics;

using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Skia;
using SkiaSharp;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Extends the base SkiaCanvas with 
	/// support for scaling, changing the Matrix,
	/// setting the Typeface and accessing
	/// the canvas Paint.
	/// </summary>
	public class SkiaCanvasEx : SkiaCanvas
	{
		/// <summary>
		/// Scaling factors:
		///		x (xFactor)
		///		y (yFactor)
		/// </summary>
		protected override void PlatformScale(float xFactor, float yFactor)
		{
			// The scale is applied to the Skia canvas itself, so it combines with whatever matrix
			// is already in effect.
			Canvas.Scale(xFactor, yFactor);
		}

		#region Matrix

		/// <summary>
		/// Used to overwrite the default transformation matrix.
		/// </summary>
		internal void SetStateMatrix(Matrix3x2 value)
		{
			var matrix = value.AsMatrix();
			// SetMatrix replaces the canvas transformation instead of combining with it, so any
			// earlier scale or translation is discarded.
			this.Canvas.SetMatrix(matrix);
		}

		/// <summary>
		/// Allows retrieving the canvas state (transformation) matrix.
		/// </summary>
		internal Matrix3x2 GetStateMatrix()
		{
			var matrix = Canvas.TotalMatrix;
			// SKMatrix fields map to M11=ScaleX, M12=SkewY, M21=SkewX, M22=ScaleY, M31=TransX,
			// M32=TransY; a pure translation by (10, 20) gives the identity with M31=10 and
			// M32=20.
			return new Matrix3x2(
				matrix.ScaleX, matrix.SkewY,
				matrix.SkewX, matrix.ScaleY,
				matrix.TransX, matrix.TransY);
		}

		#endregion

		#region Font and Paint

		/// <summary>
		/// Provides the capability to set a specific Typeface.
		/// </summary>
		internal void SetTypeface(SKTypeface value)
		{
			// Only the current state's font paint changes, so the typeface applies to text drawn
			// afterwards with this state.
			CurrentState.FontPaint.Typeface = value;
		}

		/// <summary>
		/// Allows retrieving the canvas Paint.
		/// </summary>
		internal SKPaint GetCanvasFontPaint()
		{
			return this.CurrentState.FontPaint;
		}
      #endregion

      public override void FillPath(PathF path, WindingMode windingMode)
      {
         var platformPath = ToSKPath(path);
         // NonZero maps to Skia's Winding rule, and every other winding mode falls back to
         // EvenOdd.
         platformPath.FillType = windingMode == WindingMode.NonZero 
            ? SKPathFillType.Winding 
            : SKPathFillType.EvenOdd;

         Canvas.DrawPath(platformPath, CurrentState.FillPaintWithAlpha);

         platformPath.Dispose();
      }

      protected override void PlatformDrawPath(PathF path)
      {
         var platformPath = ToSKPath(path);

         Canvas.DrawPath(platformPath, CurrentState.StrokePaintWithAlpha);

         platformPath.Dispose();
      }

      private static SKPath ToSKPath(PathF path)
      {
         return ToSKPath(path, 1);
      }

      private static SKPath ToSKPath(PathF path, float scale)
      {
         return ToSKPath(path, scale, 0, 0, 1, 1);
      }

      /// <summary>
      /// Each coordinate becomes offset + value × scale × axis scale; the shorter overloads pass
      /// scale 1 and offset 0, so points go through unchanged.
      /// </summary>
      private static SKPath ToSKPath(PathF path, float scale, float offsetX, float offsetY, float scaleX, float scaleY)
      {
         var platformPath = new SKPath();
         var factorX = scale * scaleX;
         var factorY = scale * scaleY;
         // Three independent cursors are kept because points, arc angles and arc direction flags
         // are stored in separate lists; every arc consumes two points, two angles and one flag.
         var pointIndex = 0;
         var arcAngleIndex = 0;
         var arcClockwiseIndex = 0;

         foreach (var operation in path.SegmentTypes)
         {
            if (operation == PathOperation.Move)
            {
               var point = path[pointIndex++];
               platformPath.MoveTo(offsetX + point.X * factorX, offsetY + point.Y * factorY);
            }
            else if (operation == PathOperation.Line)
            {
               var endPoint = path[pointIndex++];
               platformPath.LineTo(offsetX + endPoint.X * factorX, offsetY + endPoint.Y * factorY);
            }
            else if (operation == PathOperation.Quad)
            {
               var controlPoint = path[pointIndex++];
               var endPoint = path[pointIndex++];
               platformPath.QuadTo(
                  offsetX + controlPoint.X * factorX, offsetY + controlPoint.Y * factorY,
                  offsetX + endPoint.X * factorX, offsetY + endPoint.Y * factorY);
            }
            else if (operation == PathOperation.Cubic)
            {
               var controlPoint1 = path[pointIndex++];
               var controlPoint2 = path[pointIndex++];
               var endPoint = path[pointIndex++];
               platformPath.CubicTo(
                  offsetX + controlPoint1.X * factorX, offsetY + controlPoint1.Y * factorY,
                  offsetX + controlPoint2.X * factorX, offsetY + controlPoint2.Y * factorY,
                  offsetX + endPoint.X * factorX, offsetY + endPoint.Y * factorY);
            }
            else if (operation == PathOperation.Arc)
            {
               var topLeft = path[pointIndex++];
               var bottomRight = path[pointIndex++];
               var startAngle = path.GetArcAngle(arcAngleIndex++);
               var endAngle = path.GetArcAngle(arcAngleIndex++);
               var clockwise = path.GetArcClockwise(arcClockwiseIndex++);

               // Angles are brought to non-negative degrees before the sweep is computed, so -90
               // becomes 270.
               while (startAngle < 0)
                  startAngle += 360;

               while (endAngle < 0)
                  endAngle += 360;

               var rect = new SKRect(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
               var sweep = GeometryUtil.GetSweep(startAngle, endAngle, clockwise);

               // Skia measures angles clockwise in y-down space, so the start angle is negated and
               // counterclockwise arcs get a negative sweep.
               startAngle *= -1;
               if (!clockwise)
                  sweep *= -1;

               // With forceMoveTo false, Skia joins the arc to the previous point with a line
               // instead of starting a new contour.
               platformPath.ArcTo(rect, startAngle, sweep, false);
            }
            else if (operation == PathOperation.Close)
            {
               platformPath.Close();
            }
         }

         return platformPath;
      }
   }
}
