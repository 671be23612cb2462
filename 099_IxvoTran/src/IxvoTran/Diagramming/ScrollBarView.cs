using System;
using IxvoTran.Drawing;
using Xamarin.Forms;

namespace IxvoTran.Diagramming
{
	// Stands in no part: written from its callers, DiagramView (Color, IsHorizontal, Value, Maximum,
	// LargeStep, Scroll) and the platform renderers (136, 138, 140: Draw, GetThumbRect,
	// ThumbContainsPoint, ScrollThumb, UpdateScroll, Minimum).
	/// <summary>
	/// A scroll bar of the <see cref="DiagramView"/>: a thumb on a track, the thumb's length showing
	/// the visible part (LargeStep) of the range from Minimum to Maximum and its place the Value.
	/// </summary>
	public class ScrollBarView : View
	{
		/// <summary>
		/// Gets or sets the color of the thumb.
		/// </summary>
		public Color Color
		{
			get => color;
			set => Set(ref color, value);
		}

		/// <summary>
		/// Gets or sets whether the bar scrolls horizontally.
		/// </summary>
		public bool IsHorizontal
		{
			get => isHorizontal;
			set => Set(ref isHorizontal, value);
		}

		/// <summary>
		/// Gets or sets the scroll position.
		/// </summary>
		public double Value
		{
			get => value;
			set => Set(ref this.value, value);
		}

		/// <summary>
		/// Gets or sets the smallest scroll position.
		/// </summary>
		public double Minimum
		{
			get => minimum;
			set => Set(ref minimum, value);
		}

		/// <summary>
		/// Gets or sets the largest scroll position.
		/// </summary>
		public double Maximum
		{
			get => maximum;
			set => Set(ref maximum, value);
		}

		/// <summary>
		/// Gets or sets the visible part of the range, which sets the length of the thumb.
		/// </summary>
		public double LargeStep
		{
			get => largeStep;
			set => Set(ref largeStep, value);
		}

		/// <summary>
		/// Raised when the user scrolls with the bar.
		/// </summary>
		public event EventHandler Scroll;

		/// <summary>
		/// Sets the scroll position as the user chose it and raises <see cref="Scroll"/>.
		/// </summary>
		public void UpdateScroll(double newValue)
		{
			Value = Math.Max(Minimum, Math.Min(Maximum, newValue));
			Scroll?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Gets the thumb's rectangle in the bar's own coordinates.
		/// </summary>
		public Rectangle GetThumbRect()
		{
			double track = TrackLength, thumb = ThumbLength;
			double range = Maximum - Minimum;
			double offset = range > 0 ? (Value - Minimum) / range * (track - thumb) : 0;
			offset = Math.Max(0, Math.Min(track - thumb, offset));
			return IsHorizontal ? new Rectangle(offset, 0, thumb, Height) : new Rectangle(0, offset, Width, thumb);
		}

		/// <summary>
		/// Checks whether a point of the bar lies on its thumb.
		/// </summary>
		public bool ThumbContainsPoint(Point point) => GetThumbRect().Contains(point);

		/// <summary>
		/// Drags the thumb: <paramref name="pointer"/> is the pointer's position relative to the
		/// thumb now, <paramref name="pointerRelative"/> where on the thumb it was pressed; the thumb
		/// moves by their difference along the bar.
		/// </summary>
		public void ScrollThumb(Point pointer, Point pointerRelative)
		{
			double moved = IsHorizontal ? pointer.X - pointerRelative.X : pointer.Y - pointerRelative.Y;
			Rectangle thumb = GetThumbRect();
			double free = TrackLength - ThumbLength;
			if (free <= 0)
				return;
			double offset = (IsHorizontal ? thumb.X : thumb.Y) + moved;
			UpdateScroll(Minimum + offset / free * (Maximum - Minimum));
		}

		/// <summary>
		/// Draws the thumb in <see cref="Color"/> within the bar's bounds.
		/// </summary>
		public void Draw(IGraphics graphics, Rectangle bounds)
		{
			Rectangle thumb = GetThumbRect();
			graphics.FillRectangle(new SolidBrush(Color), bounds.X + thumb.X, bounds.Y + thumb.Y, thumb.Width, thumb.Height);
		}

		private void Set<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
		{
			field = value;
			OnPropertyChanged(name);
		}

		private double TrackLength => IsHorizontal ? Width : Height;

		// The visible part's share of the track, at least the bar's thickness so it can be touched.
		private double ThumbLength
		{
			get
			{
				double range = Maximum - Minimum;
				double track = TrackLength;
				double length = range > 0 ? track * Math.Min(1, LargeStep / range) : track;
				return Math.Min(track, Math.Max(length, IsHorizontal ? Height : Width));
			}
		}

		private Color color = Color.Gray;
		private bool isHorizontal;
		private double value;
		private double minimum;
		private double maximum;
		private double largeStep;
	}
}
