/*
 * A struct holding two values of independent types, set by the constructor and exposed read-only
 * through First and Second.
 */
namespace IxvoTran.Reporting.Design
{
    struct Pair<TFirst, TSecond>
    {
        public Pair(TFirst first, TSecond second)
        {
            this.first = first;
            this.second = second;
        }

        public TFirst First
        {
            get { return first;  }
        }

        public TSecond Second
        {
            get { return second; }
        }
        
        private TFirst first;
        private TSecond second;
    }
}
