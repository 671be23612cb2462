/*
 * Groups timing constants. Long evaluates to 120000 and Interval to 15000, while Factor, at 0.25,
 * is the only fractional value.
 */
namespace A
{
    static class TimingValues
    {
        public const double Primary = 40000;
        public const double Short = 3000;
        public const double Factor = 0.25;
        public const double Medium = 20000;
        public const double Long = 120 * 1000;
        public const double Interval = 15 * 1000;
    }
}
