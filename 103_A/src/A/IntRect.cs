/*
 * Integer rectangle stored as a left/top corner plus width and height, with right and bottom
 * derived as X + Width and Y + Height. Every edge test therefore treats the right and bottom edge
 * as one past the last covered unit, unless the method is named Inclusive. Mutating methods change
 * the struct in place, while the static Inflate, Intersect and Union work on copies and return new
 * values. The all-zero default doubles as Empty, which Intersect returns when rectangles do not
 * overlap and which IsEmpty tests for.
 */
namespace A
{
    using System;
    using System.Globalization;

    internal struct IntRect
    {
        /// <summary>
        /// Never assigned, so it holds the default all-zero rectangle; IsEmpty is true only for
        /// this exact value.
        /// </summary>
        public static readonly IntRect Empty;
        private int x;
        private int y;
        private int width;
        private int height;

        public IntRect(int left, int top, int width, int height)
        {
            this.x = left;
            this.y = top;
            this.width = width;
            this.height = height;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is IntRect))
            {
                return false;
            }
            IntRect other = (IntRect) obj;
            return ((((other.X == this.X) && (other.Y == this.Y)) && (other.Width == this.Width)) && (other.Height == this.Height));
        }

        public override int GetHashCode()
        {
            // Mixes the four fields by shifting each left, ORing in its upper bits shifted right,
            // and XORing the results. It reads the same fields Equals compares, so equal
            // rectangles hash alike. For X=1, Y=1, Width=0, Height=0 the result is 1 ^ 8192 =
            // 8193.
            return this.X ^ ((this.Y << 13) | (this.Y >> 19)) ^ ((this.Width << 26) | (this.Width >> 6)) ^ ((this.Height << 7) | (this.Height >> 25));
        }

        public override string ToString()
        {
            // Alternates PTK.P text pieces with the four numbers formatted in the current culture,
            // so the output can differ between locales.
            string[] components = new string[9];
            components[0] = PTK.P(35016);
            components[1] = this.X.ToString(CultureInfo.CurrentCulture);
            components[2] = PTK.P(35023);
            components[3] = this.Y.ToString(CultureInfo.CurrentCulture);
            components[4] = PTK.P(35030);
            components[5] = this.Width.ToString(CultureInfo.CurrentCulture);
            components[6] = PTK.P(35045);
            components[7] = this.Height.ToString(CultureInfo.CurrentCulture);
            components[8] = PTK.P(17277);
            return string.Concat(components);
        }

        public static IntRect FromLTRB(int left, int top, int right, int bottom)
        {
            // Right and bottom are exclusive: FromLTRB(2, 3, 7, 5) gives X=2, Y=3, Width=5,
            // Height=2.
            return new IntRect(left, top, right - left, bottom - top);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public static bool AreEqual(IntRect a, IntRect b)
        {
            // Same four-field test as Equals, without the boxing that Equals(object) needs.
            return ((((a.X == b.X) && (a.Y == b.Y)) && (a.Width == b.Width)) && (a.Height == b.Height));
        }

        [System.Runtime.CompilerServices.SpecialName]
        public static bool AreNotEqual(IntRect a, IntRect b)
        {
            return !AreEqual(a, b);
        }

        public IntRect Normalize()
        {
            // Moves the origin to the smaller edge and makes the size positive: X=10, Width=-4
            // becomes X=6, Width=4. A rectangle whose size is already non-negative comes back
            // unchanged.
            return new IntRect { X = Math.Min(this.X, this.X + this.Width), Width = Math.Abs(this.Width), Y = Math.Min(this.Y, this.Y + this.Height), Height = Math.Abs(this.Height) };
        }

        public bool Contains(int x, int y)
        {
            // Half-open test: for (0,0,2,2) the point (2,0) is outside, whereas ContainsInclusive
            // accepts it.
            return ((((this.X <= x) && (x < (this.X + this.Width))) && (this.Y <= y)) && (y < (this.Y + this.Height)));
        }

        public bool ContainsInclusive(int x, int y)
        {
            return ((((this.X <= x) && (x <= (this.X + this.Width))) && (this.Y <= y)) && (y <= (this.Y + this.Height)));
        }

        public bool Contains(IntRect rect)
        {
            // A rectangle that shares an edge with this one, or equals it, still counts as
            // contained.
            return ((((this.X <= rect.X) && ((rect.X + rect.Width) <= (this.X + this.Width))) && (this.Y <= rect.Y)) && ((rect.Y + rect.Height) <= (this.Y + this.Height)));
        }

        public void Inflate(int dx, int dy)
        {
            // Grows every side by dx and dy, so the size grows twice as much: (5,5,10,10) inflated
            // by (1,2) becomes (4,3,12,14). Negative values shrink it.
            this.X -= dx;
            this.Y -= dy;
            this.Width += 2 * dx;
            this.Height += 2 * dy;
        }

        public static IntRect Inflate(IntRect rect, int dx, int dy)
        {
            // The parameter is a copy of the caller's struct, so inflating it leaves the argument
            // untouched.
            IntRect result = rect;
            result.Inflate(dx, dy);
            return result;
        }

        public void Intersect(IntRect with)
        {
            // Copies the result back field by field; if the rectangles do not overlap, this
            // instance becomes Empty.
            IntRect result = Intersect(with, this);
            this.X = result.X;
            this.Y = result.Y;
            this.Width = result.Width;
            this.Height = result.Height;
        }

        public static IntRect Intersect(IntRect r1, IntRect r2)
        {
            int left = Math.Max(r1.X, r2.X);
            int right = Math.Min(r1.X + r1.Width, r2.X + r2.Width);
            int top = Math.Max(r1.Y, r2.Y);
            int bottom = Math.Min(r1.Y + r1.Height, r2.Y + r2.Height);
            // Only a strictly negative extent counts as no overlap, so rectangles that merely
            // touch yield a zero-sized strip. For example, (0,0,5,5) and (5,0,5,5) give (5,0,0,5),
            // not Empty.
            if ((right < left) || (bottom < top))
            {
                return Empty;
            }
            return new IntRect(left, top, right - left, bottom - top);
        }

        public void GrowLeft(int dx)
        {
            // Moves the left edge outward by dx while Right stays where it was; GrowTop does the
            // same for the top edge.
            this.X -= dx;
            this.Width += dx;
        }

        public void GrowTop(int dy)
        {
            this.Y -= dy;
            this.Height += dy;
        }

        public void GrowWidth(int dw)
        {
            this.Width += dw;
        }

        public void GrowHeight(int dh)
        {
            this.Height += dh;
        }

        public bool IntersectsInclusive(IntRect r)
        {
            // Touching edges count as intersecting here; IntersectsWith below uses strict
            // comparisons, so they do not.
            return ((((r.X <= (this.X + this.Width)) && (this.X <= (r.X + r.Width))) && (r.Y <= (this.Y + this.Height))) && (this.Y <= (r.Y + r.Height)));
        }

        public bool IntersectsWith(IntRect r)
        {
            return ((((r.X < (this.X + this.Width)) && (this.X < (r.X + r.Width))) && (r.Y < (this.Y + this.Height))) && (this.Y < (r.Y + r.Height)));
        }

        public static IntRect Union(IntRect r1, IntRect r2)
        {
            // Bounding box of both rectangles, with zero-sized inputs still included. Empty
            // unioned with (10,10,5,5) gives (0,0,15,15); UnionIfNotEmpty avoids this for r1 only.
            int left = Math.Min(r1.X, r2.X);
            int right = Math.Max(r1.X + r1.Width, r2.X + r2.Width);
            int top = Math.Min(r1.Y, r2.Y);
            return new IntRect(left, top, right - left, Math.Max(r1.Y + r1.Height, r2.Y + r2.Height) - top);
        }

        public static IntRect UnionIfNotEmpty(IntRect r1, IntRect r2)
        {
            // Only r1 is checked; r2 is returned as is, even when it too has no area.
            if ((r1.Width == 0) || (r1.Height == 0))
            {
                return r2;
            }
            return Union(r1, r2);
        }

        public void Offset(int deltaX, int deltaY)
        {
            this.X += deltaX;
            this.Y += deltaY;
        }

        public int X
        {
            get
            {
                return this.x;
            }
            set
            {
                this.x = value;
            }
        }

        public int Y
        {
            get
            {
                return this.y;
            }
            set
            {
                this.y = value;
            }
        }

        public int Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }

        public int Height
        {
            get
            {
                return this.height;
            }
            set
            {
                this.height = value;
            }
        }

        public int Left
        {
            get
            {
                return this.X;
            }
        }

        public int Top
        {
            get
            {
                return this.Y;
            }
        }

        public int Right
        {
            get
            {
                return (this.X + this.Width);
            }
        }

        public int Bottom
        {
            get
            {
                return (this.Y + this.Height);
            }
        }

        public bool IsEmpty
        {
            get
            {
                // Checks all four fields, so a zero-width rectangle away from the origin, such as
                // one Intersect returns for touching rectangles, is not IsEmpty.
                return ((((this.X == 0) && (this.Y == 0)) && (this.Width == 0)) && (this.Height == 0));
            }
        }
    }
}
