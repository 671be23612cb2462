using System.Windows;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents a collection of parameters for a tree arangement.
	/// </summary>
	[Access(AccessType.Public)]
	internal class TreeLayoutInfo
	{
		/// <summary>
		/// Defaults are top to bottom, 10 between levels and between nodes, margins of 5, and a
		/// stretch of 1.
		/// </summary>
		private TreeLayoutDirections _direction = TreeLayoutDirections.TopToBottom;
		private double _levelDistance = 10;
		private double _nodeDistance = 10;
		private bool _keepRootPosition;
		private Size _margins = new Size(5, 5);

		private double _stretch = 1;

		private TreeLayoutBalance _balance;
		/// <summary>
		/// This is null unless set.
		/// </summary>
		private System.Comparison<INode> _balanceFunction;

		private bool _enableAssistants;
		private bool _compactAssistants;


		/// <summary>
		/// Creates a new instance of a TreeLayoutInfo class.
		/// </summary>
		public TreeLayoutInfo()
		{
		}


		/// <summary>
		/// Creates a new instance of a TreeLayoutInfo class.
		/// </summary>
		/// <param name="direction">The direction of the tree growth.</param>
		/// <param name="levelDistance">Minimum distance between nodes in different levels.</param>
		/// <param name="nodeDistance">Minimum distance between nodes in a level.</param>
		/// <param name="keepRootPosition">Whether the root node should be kept at its current place.</param>
		/// <param name="margins">The offset of the tree arrangement.</param>
		public TreeLayoutInfo(TreeLayoutDirections direction, double levelDistance, double nodeDistance,
			bool keepRootPosition, Size margins)
		{
			_direction = direction;
			_levelDistance = levelDistance;
			_nodeDistance = nodeDistance;
			_keepRootPosition = keepRootPosition;
			_margins = margins;
			// Balance is set explicitly here, while the parameterless constructor leaves it at the
			// enum's default value.
			_balance = TreeLayoutBalance.Original;
		}


		/// <summary>
		/// The direction of the tree growth.
		/// </summary>
		public TreeLayoutDirections Direction
		{
			get { return _direction; }
			set { _direction = value; }
		}


		/// <summary>
		/// Gets a value indicating whether the layout is horizontal.
		/// </summary>
		public bool IsHorizontal
		{
			// For any value other than the four checked here, both IsHorizontal and IsVertical are
			// false.
			get { return (_direction == TreeLayoutDirections.LeftToRight) || (_direction == TreeLayoutDirections.RightToLeft); }
		}

		/// <summary>
		/// Gets a value indicating whether the layout is vertical.
		/// </summary>
		public bool IsVertical
		{
			get { return (_direction == TreeLayoutDirections.TopToBottom) || (_direction == TreeLayoutDirections.BottomToTop); }
		}


		/// <summary>
		/// Gets or sets the minimum distance between nodes in different levels.
		/// </summary>
		public double LevelDistance
		{
			get { return _levelDistance; }
			set { _levelDistance = value; }
		}


		/// <summary>
		/// Gets or sets the minimum distance between nodes in a level.
		/// </summary>
		public double NodeDistance
		{
			get { return _nodeDistance; }
			set { _nodeDistance = value; }
		}


		/// <summary>
		/// Gets or sets whether the root node should be kept at its current place.
		/// </summary>
		public bool KeepRootPosition
		{
			get { return _keepRootPosition; }
			set { _keepRootPosition = value; }
		}


		/// <summary>
		/// Gets or sets the offset of the tree arrangement.
		/// </summary>
		public Size Margins
		{
			get { return _margins; }
			set { _margins = value; }
		}


		/// <summary>
		/// Gets or sets the coefficient of stretching the tree.
		/// 3.0 triples the distance towards the direction of the tree.
		/// -3.0 triples distance towards the opposite direction.
		/// </summary>
		public double StretchFactor
		{
			get { return _stretch; }
			set { _stretch = value; }
		}

		/// <summary>
		/// Gets or sets the way in which children of every node are placed below it.
		/// </summary>
		public TreeLayoutBalance Balance
		{
			get { return _balance; }
			set { _balance = value; }
		}


		/// <summary>
		/// Gets or sets a comparer function which determines the process
		/// of aligning branches in which the nodes are to be balanced.
		/// If value is 1, then the subtree aligned first is placed towards the positive
		/// direction of the largest flow axes. If -1, towards the negative direction.
		/// If 0, direction is decided by the layout object.
		/// </summary>
		public System.Comparison<INode> BalanceFunction
		{
			get { return _balanceFunction; }
			set { _balanceFunction = value; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether assistant nodes are layouted.
		/// </summary>
		public bool EnableAssistants
		{
			get { return _enableAssistants; }
			set { _enableAssistants = value; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether positions of assistant nodes are to be normalized.
		/// </summary>
		public bool CompactAssistants
		{
			get { return _compactAssistants; }
			set { _compactAssistants = value; }
		}


		/// <summary>
		/// Gets or sets whether the method honors initial node disposition
		/// and doesn't fix the node positions.
		/// </summary>
		public bool HonorInitialNodeDisposition
		{
			get { return _honorInitialNodeDisposition; }
			set { _honorInitialNodeDisposition = value; }
		}


		/// <summary>
		/// Whether the links are to be shaped out of their two segments (BendLinks == true)
		/// or their control points are to be adjusted in a manner which yields better bezier curves (BendLinks == false).
		/// </summary>
		public bool BendLinks
		{
			get { return _bendLinks; }
			set { _bendLinks = value; }
		}


		/// <summary>
		/// Defaults to 0.
		/// </summary>
		public double LinkOffset { get; set; }

		private bool _honorInitialNodeDisposition;
		/// <summary>
		/// Field initializers run before either constructor body, so BendLinks starts true with
		/// both constructors.
		/// </summary>
		private bool _bendLinks = true;
	}
}
