/*
 * Puts two ways of attaching a node to a container behind one abstract Attach call. Each subclass
 * keeps the argument given at construction and passes it to the matching AttachTo overload.
 */
namespace IxvoTran.Diagramming.Wpf.Commands
{
	internal abstract class AttachHandler
	{
		public abstract void Attach(DiagramNode node, ContainerNode container);
	}

	internal class AnchorHandler : AttachHandler
	{
		/// <summary>
		/// Set once in the constructor, so every Attach call on this instance uses the same styles.
		/// </summary>
		GroupAnchorStyles anchorStyles;

		public AnchorHandler(GroupAnchorStyles anchorStyles)
		{
			this.anchorStyles = anchorStyles;
		}

		public override void Attach(DiagramNode node, ContainerNode container)
		{
			node.AttachTo(container, anchorStyles);
		}
	}

	internal class AttachTypeHandler : AttachHandler
	{
		AttachToNode attachType;

		public AttachTypeHandler(AttachToNode attachType)
		{
			this.attachType = attachType;
		}

		public override void Attach(DiagramNode node, ContainerNode container)
		{
			node.AttachTo(container, attachType);
		}
	}
}
