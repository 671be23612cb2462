using System;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents a visitor, which executes a method when visiting a TreeNode.
	/// </summary>
	[Access(AccessType.Internal)]
	internal class MethodCallVisitor : ITreeNodeVisitor
	{
		/// <summary>
		/// Either delegate may be null, and the matching Visit then does nothing. The one-argument
		/// constructor therefore makes link visits no-ops.
		/// </summary>
		private VisitOperation _operation;
		private VisitLinkOperation _linkOperation;
		/// <summary>
		/// One table per visitor, shared by every node and link it visits.
		/// </summary>
		private IxvoTran.Diagramming.Hashtable _data;

		/// <summary>
		/// Initializes a new instance of a MethodCallVisitor class.
		/// </summary>
		/// <param name="operation">Operation to call when visiting a node.</param>
		public MethodCallVisitor(VisitOperation operation)
			: this(operation, null)
		{}

		/// <summary>
		/// Initializes a new instance of a MethodCallVisitor class.
		/// </summary>
		/// <param name="operation">Operation to call when visiting a node.</param>
		/// <param name="linkOperation">Operation to call when visiting a link.</param>
		public MethodCallVisitor(VisitOperation operation, VisitLinkOperation linkOperation)
		{
			_operation = operation;
			_linkOperation = linkOperation;
			_data = new IxvoTran.Diagramming.Hashtable();
		}

		/// <summary>
		/// Implements visiting of a node.
		/// </summary>
		/// <param name="node">TreeNode</param>
		public virtual void Visit(TreeNode node)
		{
			// The visitor passes itself so the operation can keep state across visits through
			// GetData and SetData.
			if (_operation != null)
				_operation(node, this);
		}

		/// <summary>
		/// Implements visiting of a link.
		/// </summary>
		/// <param name="link">ILink</param>
		public virtual void Visit(ILink link)
		{
			if (_linkOperation != null)
				_linkOperation(link, this);
		}

		/// <summary>
		/// Gets a value associated with the Visitor.
		/// </summary>
		/// <returns>The value as Object.</returns>
		public object GetData(object key)
		{
			return _data[key];
		}

		/// <summary>
		/// Sets a new value to the Visitor.
		/// </summary>
		public void SetData(object key, Object data)
		{
			_data[key] = data;
		}
	}
}
