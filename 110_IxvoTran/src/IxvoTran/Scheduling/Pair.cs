/*
 * Holds two values of independent types in mutable fields, read and replaced through First and
 * Second; the parameterless constructor leaves both at their type defaults, which is null for
 * reference types and zero for numeric ones.
 */
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace IxvoTran.Scheduling
{
    #region Pair

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Pair<FirstType, SecondType>
    {
        private FirstType fst;
        private SecondType snd;

        public Pair()
        { }

        public Pair(FirstType x, SecondType y)
        {
            fst = x;
            snd = y;
        }

        public FirstType First
        {
            get { return fst; }
            set { fst = value; }
        }

        public SecondType Second
        {
            get { return snd; }
            set { snd = value; }
        }
    }
    #endregion //Pair
}
