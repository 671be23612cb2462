using IxvoTran.Geometry2D;
using IxvoTran.Graphs;
using System.Windows;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Represents the spin tree layout algorithm.
	/// </summary>
	[GraphLayoutAlgorithm(LayoutAlgorithmCategory.Hierarchical)]
	class SpinTreeLayout : GraphLayoutAlgorithm
	{
		private const int _alphaFrom = 0;
		private const int _alphaTo = 1;
		private const int _angle = 2;

		private const int _dx = 1;
		private const int _dy = 2;
		private const int _bounds = 0;

		private const int _data_stretch_origin = 1;
		private const int _data_stretch_factor = 0;

		private TreeStructure tree;

		#region Interface GraphLayoutAlgorithm

		/// <summary>
		/// Executes the layout algorithm on an instance of <see cref="LayoutGraph"/>.
		/// </summary>
		/// <param name="graph">The graph that should be layouted by the algorithm.</param>
		/// <returns>True if the layout was successful, false otherwise.</returns>
		public bool Layout(LayoutGraph graph, GraphLayout properties)
		{
			return Layout(graph, properties, null);
		}

		/// <summary>
		/// Executes the layout algorithm on an instance of <see cref="LayoutGraph"/>.
		/// </summary>
		/// <param name="graph">The graph that should be layouted by the algorithm.</param>
		/// <param name="progress">Invoked before each phase in the layout procedure.</param>
		/// <returns>True if the layout was successful, false otherwise.</returns>
		public bool Layout(LayoutGraph graph, GraphLayout properties, LayoutProgressEventHandler progress)
		{
			var bounds = graph.Bounds;

			tree = new TreeStructure(properties.Balance, properties.BalanceFunction);
			if (!tree.Build(graph))
				return false;

			var root = tree.Root;
			// Levels are built around the origin and moved into place at the end, after the whole
			// tree has been measured.
			root.Center = new Point(0, 0);

			double alpha = 0;
			// Angles are in degrees and y is negated when positions are computed, so 90 points up
			// on screen. The root's full circle starts at the direction given here.
			switch (properties.Direction)
			{
				case LayoutDirectionType.Up:
					alpha = 270;
					break;

				case LayoutDirectionType.Down:
					alpha = 90;
					break;

				case LayoutDirectionType.Right:
					alpha = 180;
					break;

				case LayoutDirectionType.Left:
					alpha = 0;
					break;

				default:
					break;
			}

			// Start angle
			root.SetData(_alphaFrom, alpha);

			// End angle
			root.SetData(_alphaTo, alpha + 360);

			var total = tree.TreeLevels.Count;
			var phase = 0;

			if (progress != null)
				progress(phase++, total);

			// The last level has no children to place, so it is never processed; total counts each
			// remaining level plus the start.
			for (int i = 0; i < tree.TreeLevels.Count - 1; ++i)
			{
				if (progress != null)
					progress(phase++, total);

				ComputeLevel(i, properties);
			}

			var offset = new Point();

			if (properties.KeepRootPosition)
			{
				// Sets the offset that moves the root's corner back to the corner of the original
				// graph bounds.
				offset.X = bounds.Left - root.Bounds.Left;
				offset.Y = bounds.Top - root.Bounds.Top;
			}
			else
			{
				// Compute the whole tree bounds
				var data = new TreeNodeCustomData(MeasureBounds);
				tree.Traverse(root, data);
				var r = (Rect)data.GetData(_bounds);

				// Offset bounds calculations by desired margin
				offset.X = -r.Left + properties.Margins.Width;
				offset.Y = -r.Top + properties.Margins.Height;
			}

			var translation = new TreeNodeCustomData(Translate);
			translation.SetData(_dx, offset.X);
			translation.SetData(_dy, offset.Y);
			tree.Traverse(root, translation);

			// Stretching runs after translation, so the origin is given in final coordinates: the
			// root's center, or the margin corner.
			var stretch = new TreeNodeCustomData(Stretch);
			stretch.SetData(_data_stretch_factor, properties.StretchFactor);
			if (properties.KeepRootPosition)
				stretch.SetData(_data_stretch_origin, tree.Root.Center);
			else
				stretch.SetData(_data_stretch_origin, new Point(
					properties.Margins.Width, properties.Margins.Height));

			tree.Traverse(root, stretch);

			tree.Traverse(tree.Root, new TreeNodeCustomData(new TreeTraversalOperation(SetNodePosition)));

			if (progress != null)
				progress(total, total);

			return true;
		}

		#endregion

		private void ComputeLevel(int index, GraphLayout properties)
		{
			var radius = Rho(index + 1, properties);
			var nextRho = Rho(index + 2, properties);
			// Half the angle that the previous ring takes up when seen from the next ring: 90
			// minus asin(r/R) in degrees. With r=100 and R=200 that is 60. Child sectors are
			// clamped to childAngle ± beta.
			var beta = 90 - System.Math.Asin(radius / nextRho) * 180 / System.Math.PI;

			var level = tree.TreeLevels[index];

			foreach (var node in level)
			{
				var children = node.Children;

				if (children.Count == 0)
					continue;

				var from = (double)node.GetData(_alphaFrom);
				var to = (double)node.GetData(_alphaTo);
				double delta;

				// process root node in a special case
				if (index > 0)
				{
					// An only child below the first level takes its parent's angle, so it stays on
					// the parent's ray.
					if (children.Count == 1)
					{
						delta = 0;
						var newAlpha = (double)node.GetData(_angle);
						var child = children[0];
						var x = radius * System.Math.Cos(System.Math.PI * newAlpha / 180);
						var y = -radius * System.Math.Sin(System.Math.PI * newAlpha / 180);
						child.Center = new Point(x, y);
						child.SetData(_angle, newAlpha);
					}
					else
					{
						// how the two new angles will difer
						delta = (to - from) / children.Count;

						// the angle of the first child to be positioned
						var newAlpha = from + delta / 2;

						foreach (var child in children)
						{
							// the actual position of the child, used to check the angle
							// ( since the angle can not store directly and precisely )
							var x = radius * System.Math.Cos(System.Math.PI * newAlpha / 180);
							var y = -radius * System.Math.Sin(System.Math.PI * newAlpha / 180);
							child.Center = new Point(x, y);
							child.SetData(_angle, newAlpha);
							newAlpha += delta;
						}
					}
				}
				else
				{
					// how the two new angles will difer
					delta = (to - from) / children.Count;

					// the angle of the first child to be positioned
					var newAlpha = from;
					foreach (var child in children)
					{
						// the actual position of the child, used to check the angle
						// ( since the angle can not store directly and precisely )
						var x = radius * System.Math.Cos(System.Math.PI * newAlpha / 180);
						var y = -radius * System.Math.Sin(System.Math.PI * newAlpha / 180);
						child.Center = new Point(x, y);
						child.SetData(_angle, newAlpha);
						newAlpha += delta;
					}
				}
			}

			if (index == tree.TreeLevels.Count - 1)
				return;

			for (int j = 0; j < level.Count; ++j)
			{
				var parent = level[j];

				for (int k = 0; k < parent.Children.Count; ++k)
				{
					// adjust angles so that children nodes do not intersect
					TreeNode left = null;
					TreeNode right = null;

					var child = parent.Children[k];
					var nextLevel = tree.TreeLevels[index + 1];
					// Neighbours are searched on the child's level in ring order, skipping leaves.
					// Running past either end wraps around, and the 360 correction below keeps the
					// bounds on the correct side of the child's angle.
					var indexOfChild = nextLevel.IndexOf(child);

					var j1 = indexOfChild - 1;
					var k1 = indexOfChild + 1;

					if (child.Children.Count > 0)
					{
						bool isInFirstCircle = false;
						bool isInLastCircle = false;

						// left node
						do
						{
							if (j1 < 0)
							{
								j1 = nextLevel.Count - 1;
								isInFirstCircle = true;
							}
							left = nextLevel[j1--];
						} while (left.Children.Count == 0);

						// right node
						do
						{
							if (k1 >= nextLevel.Count)
							{
								k1 = 0;
								isInLastCircle = true;
							}
							right = nextLevel[k1++];
						} while (right.Children.Count == 0);

						var leftBound = (double)left.GetData(_angle);
						var childAngle = (double)child.GetData(_angle);
						var rightBound = (double)right.GetData(_angle);

						// when on the first circle
						if (isInFirstCircle)
						{
							leftBound -= 360;
						}

						// when on the last circle
						if (isInLastCircle)
						{
							rightBound += 360;
						}

						var angleFrom = (leftBound + childAngle) / 2;
						var angleTo = (childAngle + rightBound) / 2;

						if (nextRho > 0)
						{
							var lowerBeta = childAngle - beta;
							var upperBeta = childAngle + beta;

							if (parent.Children.Count == 1 && index == 0)
							{
								angleFrom = lowerBeta;
								angleTo = upperBeta;
							}
							else
							{
								// find a maximal angle interval so that the node doesn't step into this beta interval
								angleFrom = System.Math.Max(angleFrom, lowerBeta);
								angleTo = System.Math.Min(angleTo, upperBeta);
							}

							if (left == child && 0 != k)
								angleFrom = lowerBeta;

							if (child == right)
								angleTo = upperBeta;

							// Narrowed slightly so neighbouring sectors never share an edge.
							angleFrom += 0.001;
							angleTo -= 0.001;
						}

						// Stored as min and max, since wrapping or clamping can leave angleFrom
						// greater than angleTo.
						child.SetData(_alphaFrom, System.Math.Min(angleFrom, angleTo));
						child.SetData(_alphaTo, System.Math.Max(angleFrom, angleTo));
					}
				}
			}
		}

		// recursively gets the levels radius
		double Rho(int index, GraphLayout properties)
		{
			if (index >= tree.TreeLevels.Count)
				return properties.LevelDistance;

			if (index - 1 < 0)
				return 0;

			double biggestRadius = 0;
			double previousLevelBiggestRadius = 0;

			// get the previous levels biggest radius
			foreach (var node in tree.TreeLevels[index - 1])
			{
				var bounds = node.Bounds;
				var max = System.Math.Max(bounds.Width, bounds.Height);
				var radius = max / 2;
				biggestRadius = System.Math.Max(biggestRadius, radius);
			}

			// get the this level biggest radius
			foreach (var node in tree.TreeLevels[index])
			{
				var bounds = node.Bounds;
				var max = System.Math.Max(bounds.Width, bounds.Height);
				var radius = max / 2;
				previousLevelBiggestRadius = System.Math.Max(previousLevelBiggestRadius, radius);
			}

			return biggestRadius + previousLevelBiggestRadius + properties.LevelDistance + Rho(index - 1, properties);
		}

		private void SetNodePosition(TreeNode node, TreeNodeCustomData data)
		{
			node.Node.Bounds = node.Bounds;
		}

		private void MeasureBounds(TreeNode node, TreeNodeCustomData data)
		{
			var current = data.GetData(_bounds);
			Rect bounds;
			if (current == null)
				bounds = node.Bounds;
			else
				bounds = Rect.Union((Rect)current, node.Bounds);

			data.SetData(_bounds, bounds);
		}

		private void Translate(TreeNode node, TreeNodeCustomData data)
		{
			var offsetX = (double)data.GetData(_dx);
			var offsetY = (double)data.GetData(_dy);
			var bounds = node.Bounds;
			bounds.Offset(offsetX, offsetY);
			node.Bounds = bounds;
		}

		/// <summary>
		/// Scales only the horizontal distance from origin by factor, leaving Y unchanged. With
		/// factor 2 a node 50 right of the origin moves to 100.
		/// </summary>
		private void Stretch(TreeNode node, TreeNodeCustomData data)
		{
			var factor = (double)data.GetData(_data_stretch_factor);
			var origin = (System.Windows.Point)data.GetData(_data_stretch_origin);
			var nodeCenter = node.Center;
			var length = (nodeCenter.X - origin.X) * factor;
			node.Center = new Point(origin.X + length, nodeCenter.Y);
		}
	}
}
