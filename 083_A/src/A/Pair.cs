/*
 * Holds two values of independent types as a mutable pair. The parameterless constructor leaves
 * both at their type defaults, and the setters can fill them in later.
 */
namespace A
{
    internal class Pair<T0, T1>
    {
        private T0 first;

        private T1 second;

        public Pair()
        {
        }

        public Pair(T0 first, T1 second)
        {
            this.first = first;
            this.second = second;
        }

        public T0 First
        {
            get { return first; }
            set { first = value; }
        }

        public T1 Second
        {
            get { return second; }
            set { second = value; }
        }
    }
}
