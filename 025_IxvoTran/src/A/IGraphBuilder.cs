/*
 * Declares building LJ vertices and RJ edges from items, each call taking five flags.
 */
namespace A{internal interface IGraphBuilder{LJ CreateVertex(object item,bool
 option1,bool option2,bool option3,bool option4,bool option5);RJ CreateEdge(
object item,bool option1,bool option2,bool option3,bool option4,bool option5);
void Complete(bool flag);WT Nodes{get;}XT Links{get;}System.Collections.
IDictionary Items{get;}System.Collections.Generic.List<RJ>IgnoredLinks{get;}
/// <summary>
/// Maps each RJ key to a list of RJ values.
/// </summary>
System.Collections.Generic.Dictionary<RJ,System.Collections.Generic.List<RJ>>
IgnoredLinksMap{get;}}}
