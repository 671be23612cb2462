/*
 * An edge in a band: a column position O, a flag U and an untyped J slot. BandRegion reads each
 * band's edge list in pairs, and each pair is a half-open span.
 */
namespace A
{
    internal class BandEdge
    {
        public int O;

        public bool U;

        public object J;

        public BandEdge(int position, bool inside)
        {
            this.O = position;

            this.U = inside;
        }

        public override string ToString()
        {
            if (U)
            {
                return string.Format(ERZ.U(44184), O);
            }
            return string.Format(ERZ.U(44195), O);
        }

        /// <summary>
        /// Compares position and flag only; J is ignored.
        /// </summary>
        public bool I(BandEdge other)
        {
            return this.O == other.O && U == other.U;
        }

        public BandEdge V()
        {
            return new BandEdge(O, U);
        }
    }
}
