/*
 * Holds two values of independent types, set through the constructor or later through the First
 * and Second properties.
 */
namespace App.MultiCalendarCells
{
    internal class Pair<TFirst, TSecond>
    {
        private TFirst first;
        private TSecond second;

        /// <summary>
        /// Leaves both fields at their type defaults until they are set.
        /// </summary>
        public Pair()
        {
        }

        public Pair(TFirst first, TSecond second)
        {
            this.first = first;
            this.second = second;
        }

        public TFirst First
        {
            get { return first; }
            set { first = value; }
        }

        public TSecond Second
        {
            get { return second; }
            set { second = value; }
        }
    }
}
