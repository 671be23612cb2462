/*
 * Describes a notation diagram that builds OZ nodes and RZ links from a source object, each call
 * taking five boolean options. It can be refreshed, with a flag to force it. It exposes its node
 * and link collections and an untyped item dictionary. It also keeps a list of ignored RZ links
 * and a map from each RZ to a list of other RZ values.
 */
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Wpf;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace A
{
    internal interface INotationDiagram
    {
        OZ CreateNode(object source, bool option1, bool option2, bool option3, bool option4, bool option5);

        RZ CreateLink(object source, bool option1, bool option2, bool option3, bool option4, bool option5);

        void Refresh(bool force);

        UZ Nodes
        {
            get;
        }

        MZ Links
        {
            get;
        }

        IDictionary Items
        {
            get;
        }

        List<RZ> IgnoredLinks
        {
            get;
        }

        Dictionary<RZ, List<RZ>> IgnoredLinksMap
        {
            get;
        }
    }
}
