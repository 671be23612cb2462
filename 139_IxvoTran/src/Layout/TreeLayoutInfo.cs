using System.Windows;
using IxvoTran.Scripting;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Provides control over the features of the tree graph layout.
	/// </summary>
	[Access(AccessType.Public)]
	internal class TreeLayoutInfo
	{
		/// <summary>
		/// Default-constructed value; the five-argument constructor replaces it with Original.
		/// </summary>
		TreeLayoutBalance _balance = new TreeLayoutBalance();
		TreeLayoutDirections _direction = TreeLayoutDirections.TopToBottom;
		double _levelDistance = 10;
		double _nodeDistance = 10;
		bool _keepRootPosition = false;
		/// <summary>
		/// Width and height are kept separately, so the two margins can differ.
		/// </summary>
		Size _margins = new Size(5, 5);
		double _stretch = 1;
		bool _enableAssistants = false;
		bool _compactAssistants = false;
		bool _honorInitialNodeDisposition = false;
		/// <summary>
		/// Link bending is the only flag that starts enabled; every other bool defaults to false.
		/// </summary>
		bool _bendLinks = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeLayoutInfo"/> class.
		/// </summary>
		public TreeLayoutInfo()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeLayoutInfo"/> class.
		/// </summary>
		/// <param name="direction">The direction.</param>
		/// <param name="levelDistance">The level distance.</param>
		/// <param name="nodeDistance">The node distance.</param>
		/// <param name="keepRootPosition">if set to <c>true</c> keeps the root position.</param>
		/// <param name="margins">The margins.</param>
		public TreeLayoutInfo(TreeLayoutDirections direction, double levelDistance, double nodeDistance,
			bool keepRootPosition, Size margins)
		{
			// Stretch factor, assistant, initial-disposition and link-bending settings are not
			// parameters here and keep their field defaults.
			_direction = direction;
			_levelDistance = levelDistance;
			_nodeDistance = nodeDistance;
			_keepRootPosition = keepRootPosition;
			_margins = margins;
			// Unlike the parameterless constructor, which leaves the balance at the default value
			// of TreeLayoutBalance, this one always sets it to Original.
			_balance = TreeLayoutBalance.Original;
		}

		/// <summary>
		/// Gets or sets the layout direction.
		/// </summary>
		public TreeLayoutDirections Direction
		{
			get { return _direction; }
			set { _direction = value; }
		}

		/// <summary>
		/// Gets or sets the level distance.
		/// </summary>
		public double LevelDistance
		{
			get { return _levelDistance; }
			// Stored as given with no range check, so zero or negative distances are accepted;
			// NodeDistance behaves the same.
			set { _levelDistance = value; }
		}

		/// <summary>
		/// Gets or sets the node distance.
		/// </summary>
		public double NodeDistance
		{
			get { return _nodeDistance; }
			set { _nodeDistance = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to keep the root node position.
		/// </summary>
		public bool KeepRootPosition
		{
			get { return _keepRootPosition; }
			set { _keepRootPosition = value; }
		}

		/// <summary>
		/// Gets or sets the margins of the layout.
		/// </summary>
		public Size Margins
		{
			get { return _margins; }
			set { _margins = value; }
		}

		/// <summary>
		/// Gets or sets the layout stretch factor.
		/// </summary>
		public double StretchFactor
		{
			get { return _stretch; }
			// Accepted without validation; the default of 1 is kept unless it is set.
			set { _stretch = value; }
		}

		/// <summary>
		/// Gets or sets the layout balance options.
		/// </summary>
		public TreeLayoutBalance Balance
		{
			get { return _balance; }
			set { _balance = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether assistants are enabled.
		/// </summary>
		public bool EnableAssistants
		{
			get { return _enableAssistants; }
			set { _enableAssistants = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether assistants are compacted.
		/// </summary>
		public bool CompactAssistants
		{
			get { return _compactAssistants; }
			set { _compactAssistants = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to honor the initial node disposition.
		/// </summary>
		public bool HonorInitialNodeDisposition
		{
			get { return _honorInitialNodeDisposition; }
			set { _honorInitialNodeDisposition = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to try to bend links which cross boxes.
		/// </summary>
		public bool BendLinks
		{
			get { return _bendLinks; }
			set { _bendLinks = value; }
		}
	}
} // end of namespace IxvoTran.Layout
