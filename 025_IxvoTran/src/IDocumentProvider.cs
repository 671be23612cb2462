/*
 * Contract for any object that can hand out its diagram document.
 */
#region Using Directives


#endregion

[Marker(ItemKind.Standard)]
internal interface IDocumentProvider
{
	IDiagramDocument GetDocument();
}
