using System.Collections;

namespace IxvoTran.Layout;
/// <summary>
/// Invokes a delegate for each <see cref="TreeNode"/> in a tree structure
/// </summary>
[Access(AccessType.Internal)]
internal class MethodCallVisitor : ITreeNodeVisitor
{
	private VisitOperation _operation;
	private VisitLinkOperation _linkOperation;

	private Hashtable _data;

	public MethodCallVisitor(VisitOperation operation) : this(operation, null)
	{
	}

	public MethodCallVisitor(VisitOperation operation, VisitLinkOperation linkOperation)
	{
		_operation = operation;
		_linkOperation = linkOperation;

		_data = new Hashtable();
	}

	/// <summary>
	/// Applies the delegate to the specified tree node
	/// </summary>
	public virtual void Visit(TreeNode node)
	{
		if (_operation != null)
		{
			// Passes this visitor so the delegate can share state through GetData and SetData
			// during the walk.
			_operation(node, this);
		}
	}

	/// <summary>
	/// Applies the delegate to the specified link
	/// </summary>
	public virtual void Visit(ILink link)
	{
		if (_linkOperation != null)
		{
			_linkOperation(link, this);
		}
	}

	public object GetData(object key)
	{
		// Yields null for a key never set, so a missing key and a stored null look the same.
		return _data[key];
	}

	public void SetData(object key, object data)
	{
		_data[key] = data;
	}
}
