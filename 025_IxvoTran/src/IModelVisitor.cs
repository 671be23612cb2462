/// <summary>
/// Visitor contract: implementers receive a whole diagram model to process.
/// </summary>
internal interface IModelVisitor
{
	void VisitModel(IDiagramModel model);
}
