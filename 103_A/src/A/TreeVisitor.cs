/*
 * Provides an abstract base implementing the tree-walk visitor interface, with O and K left
 * abstract.
 */
using System.Windows;

namespace         A
{
    internal abstract class TreeVisitor<W> : ITreeWalkVisitor<W>
    {
        #region ITreeWalkVisitor<W> Members

        public abstract bool O(W item);

        public abstract void K(W item);

        #endregion        
    }
}
