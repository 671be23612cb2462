/*
 * Stores an integer rectangle as a corner plus width and height. Right and Bottom are derived as X
 * + Width and Y + Height, and every edge test, union and intersection works on those sums.
 * Contains and IntersectsWith treat the right and bottom edges as outside, while the Inclusive
 * variants count them as inside. Instance methods such as Inflate, Intersect, Offset and the
 * Extend methods mutate the struct in place, so calling them on a copy leaves the original
 * unchanged. The static Inflate and Intersect return new values instead.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace A {
  internal struct IntRect {
    /// <summary>
    /// Default value with all four fields zero; IsEmpty is true only for this exact value.
    /// </summary>
    public static readonly IntRect Empty = new IntRect();
    private int x;
    private int y;
    private int width;
    private int height;

    public IntRect(int x, int y, int width, int height) {
      this.x = x;
      this.y = y;
      this.width = width;
      this.height = height;
    }

    public override bool Equals(object obj) {
      if (!(obj is IntRect)) {
        return false;
      }
      IntRect other = (IntRect) obj;
      return other.X == this.X && other.Y == this.Y && (other.Width == this.Width && other.Height == this.Height);
    }

    public override int GetHashCode() {
      // Y, Width and Height are each rotated by a different bit count before the XOR, so equal
      // values in different fields do not cancel out. For example, X = Y = 5 gives 5 ^ (5 << 13)
      // rather than 0.
      return this.X ^ (this.Y << 13 | this.Y >> 19) ^ (this.Width << 26 | this.Width >> 6) ^ (this.Height << 7 | this.Height >> 25);
    }

    public override string ToString() {
      return ERZ.U(44217) + this.X.ToString((IFormatProvider) CultureInfo.CurrentCulture) + ERZ.U(44224) + this.Y.ToString((IFormatProvider) CultureInfo.CurrentCulture) + ERZ.U(44231) + this.Width.ToString((IFormatProvider) CultureInfo.CurrentCulture) + ERZ.U(44246) + this.Height.ToString((IFormatProvider) CultureInfo.CurrentCulture) + ERZ.U(20429);
    }

    public static IntRect FromLTRB(int left, int top, int right, int bottom) {
      // Converts edges to a size: FromLTRB(2, 3, 10, 7) gives X 2, Y 3, Width 8, Height 4. A right
      // smaller than left yields a negative width.
      return new IntRect(left, top, right - left, bottom - top);
    }

    [SpecialName]
    public static bool AreEqual(IntRect first, IntRect second) {
      return first.X == second.X && first.Y == second.Y && (first.Width == second.Width && first.Height == second.Height);
    }

    [SpecialName]
    public static bool AreNotEqual(IntRect first, IntRect second) {
      return !IntRect.AreEqual(first, second);
    }

    /// <summary>
    /// Moves the corner to the smaller end of each axis and makes the size positive: X 10 with
    /// Width -4 becomes X 6 with Width 4.
    /// </summary>
    public IntRect Normalize() {
      IntRect result = new IntRect();
      result.X = System.Math.Min(this.X, this.X + this.Width);
      result.Width = System.Math.Abs(this.Width);
      result.Y = System.Math.Min(this.Y, this.Y + this.Height);
      result.Height = System.Math.Abs(this.Height);
      return result;
    }

    /// <summary>
    /// Half-open test: for X 0 and Width 5, px 0 through 4 are inside and px 5 is not.
    /// </summary>
    public bool Contains(int px, int py) {
      if (this.X <= px && px < this.X + this.Width && (this.Y <= py)) {
        return py < this.Y + this.Height;
      }
      return false;
    }

    public bool ContainsInclusive(int px, int py) {
      if (this.X <= px && px <= this.X + this.Width && (this.Y <= py)) {
        return py <= this.Y + this.Height;
      }
      return false;
    }

    /// <summary>
    /// The bounds comparisons assume both rectangles have non-negative width and height, as
    /// Normalize produces. An equal rectangle counts as contained.
    /// </summary>
    public bool Contains(IntRect rect) {
      if (this.X <= rect.X && rect.X + rect.Width <= this.X + this.Width && (this.Y <= rect.Y)) {
        return rect.Y + rect.Height <= this.Y + this.Height;
      }
      return false;
    }

    /// <summary>
    /// Grows the rectangle by dx on both left and right and by dy on both top and bottom, so (10,
    /// 10, 5, 5) inflated by 2, 2 becomes (8, 8, 9, 9). Negative amounts shrink it.
    /// </summary>
    public void Inflate(int dx, int dy) {
      this.X = this.X - dx;
      this.Y = this.Y - dy;
      this.Width = this.Width + 2 * dx;
      this.Height = this.Height + 2 * dy;
    }

    public static IntRect Inflate(IntRect rect, int dx, int dy) {
      IntRect result = rect;
      result.Inflate(dx, dy);
      return result;
    }

    public void Intersect(IntRect rect) {
      // Delegates to the static Intersect, whose result does not depend on argument order, and
      // copies the result back field by field.
      IntRect result = IntRect.Intersect(rect, this);
      this.X = result.X;
      this.Y = result.Y;
      this.Width = result.Width;
      this.Height = result.Height;
    }

    public static IntRect Intersect(IntRect first, IntRect second) {
      int left = System.Math.Max(first.X, second.X);
      int right = System.Math.Min(first.X + first.Width, second.X + second.Width);
      int top = System.Math.Max(first.Y, second.Y);
      int bottom = System.Math.Min(first.Y + first.Height, second.Y + second.Height);
      // Touching rectangles pass this test with a zero size: (0,0,5,5) and (5,0,5,5) give
      // (5,0,0,5) rather than Empty. Only rectangles separated by a gap return Empty.
      if (right >= left && bottom >= top) {
        return new IntRect(left, top, right - left, bottom - top);
      }
      return IntRect.Empty;
    }

    /// <summary>
    /// Moves the left edge outward by amount while Right stays fixed, since X drops by as much as
    /// Width grows.
    /// </summary>
    public void ExtendLeft(int amount) {
      this.X = this.X - amount;
      this.Width = this.Width + amount;
    }

    public void ExtendTop(int amount) {
      this.Y = this.Y - amount;
      this.Height = this.Height + amount;
    }

    public void ExtendRight(int amount) {
      this.Width = this.Width + amount;
    }

    public void ExtendBottom(int amount) {
      this.Height = this.Height + amount;
    }

    public bool IntersectsWithInclusive(IntRect rect) {
      if (rect.X <= this.X + this.Width && this.X <= rect.X + rect.Width && rect.Y <= this.Y + this.Height) {
        return this.Y <= rect.Y + rect.Height;
      }
      return false;
    }

    /// <summary>
    /// Strict version: rectangles that only share an edge, such as (0,0,5,5) and (5,0,5,5), do not
    /// intersect here, whereas IntersectsWithInclusive reports them as intersecting.
    /// </summary>
    public bool IntersectsWith(IntRect rect) {
      if (rect.X < this.X + this.Width && this.X < rect.X + rect.Width && rect.Y < this.Y + this.Height) {
        return this.Y < rect.Y + rect.Height;
      }
      return false;
    }

    /// <summary>
    /// Returns the bounding box of both, including any gap: (0,0,2,2) and (5,5,1,1) give (0,0,6,6).
    /// An all-zero argument still pulls the result to the origin.
    /// </summary>
    public static IntRect Union(IntRect first, IntRect second) {
      int left = System.Math.Min(first.X, second.X);
      int right = System.Math.Max(first.X + first.Width, second.X + second.Width);
      int top = System.Math.Min(first.Y, second.Y);
      int bottom = System.Math.Max(first.Y + first.Height, second.Y + second.Height);
      return new IntRect(left, top, right - left, bottom - top);
    }

    /// <summary>
    /// Only the first argument is checked. A first rectangle with zero width or height is dropped
    /// and second is returned as is, but a zero-sized second is still merged in.
    /// </summary>
    public static IntRect UnionNonEmpty(IntRect first, IntRect second) {
      if (first.Width == 0 || first.Height == 0) {
        return second;
      }
      return IntRect.Union(first, second);
    }

    public void Offset(int dx, int dy) {
      this.X = this.X + dx;
      this.Y = this.Y + dy;
    }

    public int X {
      get {
        return this.x;
      }
      set {
        this.x = value;
      }
    }

    public int Y {
      get {
        return this.y;
      }
      set {
        this.y = value;
      }
    }

    public int Width {
      get {
        return this.width;
      }
      set {
        this.width = value;
      }
    }

    public int Height {
      get {
        return this.height;
      }
      set {
        this.height = value;
      }
    }

    public int Left {
      get {
        return this.X;
      }
    }

    public int Top {
      get {
        return this.Y;
      }
    }

    public int Right {
      get {
        return this.X + this.Width;
      }
    }

    public int Bottom {
      get {
        return this.Y + this.Height;
      }
    }

    /// <summary>
    /// True only when all four fields are zero, so a zero-width rectangle away from the origin,
    /// such as (3, 4, 0, 5), is not empty here.
    /// </summary>
    public bool IsEmpty {
      get {
        if (this.X == 0 && this.Y == 0 && this.Width == 0) {
          return this.Height == 0;
        }
        return false;
      }
    }
  }
}
