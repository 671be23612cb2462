/*
 * Base for visitors that receive diagram items one at a time through Visit.
 */
using IxvoTran.Diagramming;

/// <exclude/>
internal abstract class DiagramItemVisitor
{
	public abstract void Visit(DiagramItem item);
}
