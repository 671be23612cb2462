/*
 * Lets a processor work on a graph without touching its storage. GetNode returns a CB for an item
 * and GetLink returns a TB, each under five boolean options. The node and link collections and an
 * untyped item dictionary are exposed, with set-aside links listed in IgnoredLinks and grouped per
 * link in IgnoredLinksMap.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal interface IGraphAdapter
    {
        CB GetNode(object item, bool option1, bool option2, bool option3, bool option4, bool option5);

        TB GetLink(object item, bool option1, bool option2, bool option3, bool option4, bool option5);

        void Update(bool flag);

        BB Nodes { get; }

        WB Links { get; }

        IDictionary Items { get; }

        List<TB> IgnoredLinks { get; }

        Dictionary<TB, List<TB>> IgnoredLinksMap { get; }
    }
}
