/*
 * Delegate for an asynchronous yes-or-no test on a document's element list.
 */
#region Using Directives


#endregion

internal delegate System.Threading.Tasks.Task<bool> AsyncItemFilter(IDiagramDocument document, ElementList elements);
