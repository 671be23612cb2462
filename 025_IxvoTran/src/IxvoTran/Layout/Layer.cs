/*
 * Holds an ordered group of NodeLayout entries through List's inherited members.
 */
using System.Collections.Generic;
using System.Windows;

using IxvoTran.Graphs;
using IxvoTran.Common;

namespace IxvoTran.Layout
{
    internal class Layer : List<NodeLayout> { }
}
