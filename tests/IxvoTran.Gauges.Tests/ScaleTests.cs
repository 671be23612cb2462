using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using IxvoTran.Gauges;
using Xunit;

namespace IxvoTran.Gauges.Tests
{
	/// <summary>
	/// Scales laid out on their own, as a gauge lays them out, without the gauge around them: every
	/// element inside a gauge asks its container for inherited values through the hidden string
	/// table, which has no resource (see README), so whole gauges stop there.
	/// </summary>
	public class ScaleTests
	{
		static T Layout<T>(T scale, float width, float height) where T : BaseScale
		{
			scale.Measure(new SizeF(width, height));
			scale.RenderSize = new SizeF(width, height);
			scale.Arrange();
			return scale;
		}

		static System.Collections.Generic.List<Tick> Ticks(BaseScale scale)
		{
			return scale.Children.OfType<Tick>().ToList();
		}

		static PointF Apply(Matrix matrix, float x, float y)
		{
			PointF[] points = { new PointF(x, y) };
			matrix.TransformPoints(points);
			return points[0];
		}

		static PointF OnCircle(float angle, float radius)
		{
			double a = angle * Math.PI / 180;
			return new PointF(100 + (float)(radius * Math.Cos(a)), 100 + (float)(radius * Math.Sin(a)));
		}

		static Pointer NewPointer()
		{
			// Set here: a pointer on a scale asks for its default size through the hidden table.
			return new Pointer { PointerWidth = new Length(80, LengthType.Relative), PointerHeight = new Length(20, LengthType.Relative) };
		}

		[Fact]
		public void OvalScaleMapsValuesToAnglesAndPlacesTicksAndPointer()
		{
			OvalScale scale = new OvalScale();
			Pointer pointer = NewPointer();
			scale.Pointers.Add(pointer);
			pointer.Value = 25;
			Layout(scale, 200, 200);

			// 0..100 over 120..420 degrees: 50 straight up, 75 at 345 degrees; points in the gap
			// below the center snap to the nearer end.
			Assert.Equal(50, scale.GetValueFromPoint(new PointF(100, 10)), 3);
			Assert.Equal(75, scale.GetValueFromPoint(OnCircle(345, 60)), 3);
			Assert.Equal(0, scale.GetValueFromPoint(OnCircle(100, 60)), 3);
			Assert.Equal(100, scale.GetValueFromPoint(OnCircle(80, 60)), 3);

			// Major ticks every 10 with one minor tick between them.
			float[] major = Ticks(scale).Where(t => t.Settings.TickType == TickType.Major).Select(t => t.RawValue).ToArray();
			Assert.Equal(Enumerable.Range(0, 11).Select(i => i * 10f), major);
			Assert.Equal(10, Ticks(scale).Count(t => t.Settings.TickType == TickType.Minor));

			// The 10x10 tick at 50 stands inside the scale's 5 wide band, straight above the center.
			Tick tick = Ticks(scale).First(t => t.RawValue == 50);
			PointF tickCenter = Apply(tick.Transform, 5, 5);
			Assert.Equal(100, tickCenter.X, 2);
			Assert.Equal(10, tickCenter.Y, 2);

			// The pointer turns about the center: its tip points at the angle of 25 (195 degrees).
			PointF pivot = Apply(pointer.Transform, 10, 10);
			PointF tip = Apply(pointer.Transform, 80, 10);
			Assert.Equal(100, pivot.X, 2);
			Assert.Equal(100, pivot.Y, 2);
			double angle = Math.Atan2(tip.Y - pivot.Y, tip.X - pivot.X) * 180 / Math.PI;
			Assert.Equal(-165, angle, 2);

			// A new value moves it: 75 is at 345 degrees.
			pointer.Value = 75;
			scale.Arrange();
			tip = Apply(pointer.Transform, 80, 10);
			Assert.Equal(-15, Math.Atan2(tip.Y - 100, tip.X - 100) * 180 / Math.PI, 2);
		}

		[Fact]
		public void DraggingOnAScaleSetsOnlyInteractivePointers()
		{
			OvalScale scale = new OvalScale();
			Pointer interactive = NewPointer();
			interactive.IsInteractive = true;
			Pointer fixedPointer = NewPointer();
			scale.Pointers.Add(interactive);
			scale.Pointers.Add(fixedPointer);
			Layout(scale, 200, 200);

			float changed = -1;
			interactive.ValueChanged += (sender, e) => changed = e.NewValue;

			// Press on the band at 50, drag to 75, release; then a move without a press.
			Send(scale, MouseAction.MouseDown, OnCircle(270, 97));
			Assert.Equal(50, interactive.Value, 3);
			Send(scale, MouseAction.MouseMove, OnCircle(345, 97));
			Send(scale, MouseAction.MouseUp, OnCircle(345, 97));
			Send(scale, MouseAction.MouseMove, OnCircle(200, 97));

			Assert.Equal(75, interactive.Value, 3);
			Assert.Equal(75, changed, 3);
			Assert.Equal(0, fixedPointer.Value);
		}

		static void Send(BaseScale scale, MouseAction action, PointF point)
		{
			InputPoint input = new InputPoint { Action = action, X = point.X, Y = point.Y };
			scale.CollectHits(input, point);
		}

		[Fact]
		public void LinearScaleMapsPositionsBothWays()
		{
			// Horizontal: 80% of 200 from x = 20 at y = 50.
			LinearScale horizontal = new LinearScale
			{
				Left = new Length(10, LengthType.Relative),
				Top = new Length(50, LengthType.Relative),
				Orientation = Orientation.Horizontal
			};
			Pointer pointer = NewPointer();
			horizontal.Pointers.Add(pointer);
			pointer.Value = 25;
			Layout(horizontal, 200, 100);
			Assert.Equal(50, horizontal.GetValueFromPoint(new PointF(100, 50)), 3);
			Assert.Equal(100, horizontal.GetValueFromPoint(new PointF(190, 50)), 3);
			// The pointer is centered on its value: 20 + 160 * 25%.
			PointF center = Apply(pointer.Transform, pointer.DesiredSize.Width / 2, 0);
			Assert.Equal(60, center.X, 2);

			// Vertical: values grow upwards from the bottom end at y = 10 + 160.
			LinearScale vertical = new LinearScale
			{
				Left = new Length(50, LengthType.Relative),
				Top = new Length(5, LengthType.Relative),
				Orientation = Orientation.Vertical
			};
			Layout(vertical, 100, 200);
			Assert.Equal(0, vertical.GetValueFromPoint(new PointF(50, 170)), 3);
			Assert.Equal(75, vertical.GetValueFromPoint(new PointF(50, 50)), 3);
		}

		[Fact]
		public void RangeCoversItsValuesOnly()
		{
			OvalScale scale = new OvalScale();
			IxvoTran.Gauges.Range range = new IxvoTran.Gauges.Range { MinValue = 80, MaxValue = 100, Alignment = Alignment.OuterInside };
			scale.Ranges.Add(range);
			Layout(scale, 200, 200);

			// 5 wide inside the outer edge, from 80 (360 degrees) to 100 (420 degrees).
			using (GraphicsPath path = scale.ArrangeRange(range).CreatePath(false, false))
			{
				Assert.True(path.IsVisible(OnCircle(390, 97.5f)));
				Assert.False(path.IsVisible(OnCircle(270, 97.5f)));
				Assert.False(path.IsVisible(OnCircle(390, 90)));
			}
		}

		[Fact]
		public void ShowMaxValueTickAddsOrDropsTheTickAtTheMaximum()
		{
			OvalScale scale = new OvalScale { MaxValue = 95 };
			scale.MajorTickSettings.Step = 10;
			// Steps of 10 end at 90: Auto leaves it there, Always adds 95.
			Assert.Equal(90, Ticks(scale).Where(t => t.Settings.TickType == TickType.Major).Max(t => t.RawValue));
			scale.MajorTickSettings.ShowMaxValueTick = DisplayType.Always;
			Assert.Equal(95, Ticks(scale).Last().RawValue);

			// Never drops a tick standing on the maximum.
			scale.MaxValue = 100;
			scale.MajorTickSettings.ShowMaxValueTick = DisplayType.Never;
			Assert.Equal(90, Ticks(scale).Where(t => t.Settings.TickType == TickType.Major).Max(t => t.RawValue));
		}

		[Fact]
		public void MiddleTicksStandBetweenMajorTicksAndMinorTicksBetweenThem()
		{
			OvalScale scale = new OvalScale();
			scale.MiddleTickSettings.Count = 2;
			scale.MinorTickSettings.Count = 5;
			var ticks = Ticks(scale);
			// Majors every 10, a middle tick in each major interval, 4 minors in each half: the
			// minor step is a fifth of the middle interval, not of the major one.
			Assert.Equal(11, ticks.Count(t => t.Settings.TickType == TickType.Major));
			Assert.Equal(Enumerable.Range(0, 10).Select(i => i * 10 + 5f),
				ticks.Where(t => t.Settings.TickType == TickType.Middle).Select(t => t.RawValue));
			Assert.Equal(80, ticks.Count(t => t.Settings.TickType == TickType.Minor));
			Assert.Equal(1, ticks.First(t => t.Settings.TickType == TickType.Minor).RawValue, 3);
		}

		[Fact]
		public void PathDataDrawsPolylinesAndClosesOnZ()
		{
			// The tick rectangle: M, then L with one point each, closed by z.
			PathFigure rectangle = new PathFigure("M -0.5, -0.5 L 0.5, -0.5 L 0.5, 0.5 L -0.5, 0.5z");
			Assert.True(rectangle.IsClosed);
			Assert.Equal(3, rectangle.Segments.Count);

			// The needle: L with two points makes a triangle, stretched over the element's box;
			// points after M are lines too.
			PathFigure needle = new PathFigure("M 0,0.5 L 6,1 6,0 Z");
			needle.RenderSize = new SizeF(80, 20);
			Assert.Equal(2, needle.Segments.Count);
			using (GraphicsPath path = needle.CreatePath(false, false))
				Assert.Equal(new RectangleF(0, 0, 1, 1), path.GetBounds());
			using (GraphicsPath path = needle.CreatePath(true, true))
				Assert.Equal(new RectangleF(0, 0, 80, 20), path.GetBounds());
			Assert.Equal(3, new PathFigure("M 0,0 8,0 8,8 0,8 Z").Segments.Count);
		}
	}
}
