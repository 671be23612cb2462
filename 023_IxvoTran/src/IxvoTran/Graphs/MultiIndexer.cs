/*
 * Steps an index tuple like an odometer through every combination below the given dimensions.
 * Increment raises the last position and carries leftwards on wrap, returning false once every
 * position wraps to zero; dims {2,2} go 00, 01, 10, 11.
 */
namespace IxvoTran.Graphs
{
    internal class MultiIndexer
    {
        private int[] dimensions;
        private int[] current;

        public MultiIndexer(int[] dimensions)
        {
            this.dimensions = dimensions;
            current = new int[dimensions.Length];
        }

        public bool Increment()
        {
            int i = dimensions.Length;
            do
            {
                i--;
                current[i]++;
                if (current[i] >= dimensions[i])
                    current[i] = 0;
                else
                    return true;
            } while (i > 0);

            return false;
        }

        public int[] Current
        {
            get { return current; }
        }
    }
}
