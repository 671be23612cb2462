/*
 * Holds two objects as a pair that can be compared and hashed. Equality and hashing go by member
 * values. CompareTo first returns 0 for identical references and otherwise orders with the default
 * comparer. PairElements lists both members only for pairs made with the two-argument constructor.
 */
namespace IxvoTran.Layout
{
    using System;
    using System.Collections;

    public class Pair : IComparable
    {
        private object first;

        private object second;

        /// <summary>
        /// Filled once, by the two-argument constructor. The empty constructor leaves it empty, and
        /// the FirstObject and SecondObject setters do not update it.
        /// </summary>
        private ArrayList elements;

        public ArrayList PairElements => this.elements;

        public object FirstObject
        {
            get
            {
                return this.first;
            }
            set
            {
                this.first = value;
            }
        }

        public object SecondObject
        {
            get
            {
                return this.second;
            }
            set
            {
                this.second = value;
            }
        }

        public Pair()
        {
            this.first = null;
            this.second = null;
            this.elements = new ArrayList();
        }

        public Pair(object obj1, object obj2)
        {
            this.first = obj1;
            this.second = obj2;
            this.elements = new ArrayList();
            this.elements.Add(this.first);
            this.elements.Add(this.second);
        }

        /// <summary>
        /// Returns 0 when both members are the same references; otherwise orders by the first
        /// member, then by the second, with the default comparer.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Pair)
            {
                Pair pair = (Pair)obj;
                if (this.first == pair.first && this.second == pair.second)
                {
                    return 0;
                }
                // Comparer.Default places null before any value and throws ArgumentException when
                // a member is not IComparable.
                int result = Comparer.Default.Compare(this.first, pair.first);
                return result != 0 ? result : Comparer.Default.Compare(this.second, pair.second);
            }
            // Any argument that is not a Pair, null included, compares as equal.
            return 0;
        }

        /// <summary>
        /// Uses member equality; null members are equal only to null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (this.GetType() != obj.GetType())
            {
                return false;
            }
            Pair pair = (Pair)obj;
            return object.Equals(this.first, pair.first) && object.Equals(this.second, pair.second);
        }

        public override int GetHashCode()
        {
            // Sum of the member hashes, with null members adding 0. So (a, b) and (b, a) share a
            // hash but are not equal.
            return (this.first == null ? 0 : this.first.GetHashCode()) + (this.second == null ? 0 : this.second.GetHashCode());
        }
    }
}
