using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// A binary tree that records how an item was split in two, and each half split again; the
	/// leaves, read from left to right, are the current pieces.
	/// </summary>
	internal class BinaryTree<T>
	{
		private Node root;

		public BinaryTree(T data)
		{
			root = new Node(data);
		}

		public Node Root
		{
			get { return root; }
		}

		/// <summary>
		/// The data of the leaves from left to right.
		/// </summary>
		public List<T> GetLeaves()
		{
			return root.GetLeaves();
		}

		internal class Node
		{
			private T data;
			private Node left;
			private Node right;

			public Node(T data)
			{
				this.data = data;
			}

			public T Data
			{
				get { return data; }
			}

			public Node Left
			{
				get { return left; }
			}

			public Node Right
			{
				get { return right; }
			}

			/// <summary>
			/// Splits this node into a left and a right child.
			/// </summary>
			public void AddChildren(T leftData, T rightData)
			{
				left = new Node(leftData);
				right = new Node(rightData);
			}

			/// <summary>
			/// The data of the leaves under this node from left to right; a leaf gives itself.
			/// </summary>
			public List<T> GetLeaves()
			{
				List<T> result = new List<T>();
				CollectLeaves(result);
				return result;
			}

			private void CollectLeaves(List<T> result)
			{
				if (left == null && right == null)
				{
					result.Add(data);
					return;
				}

				if (left != null)
					left.CollectLeaves(result);
				if (right != null)
					right.CollectLeaves(result);
			}
		}
	}
}
