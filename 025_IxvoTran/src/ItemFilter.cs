/*
 * Synchronous delegate returning a yes-or-no verdict on a document's element list.
 */
#region Using Directives


#endregion

[Marker(ItemKind.Standard)]
internal delegate bool ItemFilter(IDiagramDocument document, ElementList elements);
