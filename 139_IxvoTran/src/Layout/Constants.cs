/*
 * Supplies the shared tolerance E, 0.01, used in size and distance comparisons across the layout
 * code.
 */
namespace IxvoTran.Layout
{
    internal static class Constants {
        public static double E
        {
            get {
                return 0.01;
            }
        }
    }
}
