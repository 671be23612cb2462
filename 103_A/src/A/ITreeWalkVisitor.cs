/*
 * Declares a tree visitor: O's result decides descent into children, and K runs afterwards.
 */
using System.Windows;

namespace         A
{
    internal interface ITreeWalkVisitor<W>
    {
        bool O(W item);

        void K(W item);

    }    
}
