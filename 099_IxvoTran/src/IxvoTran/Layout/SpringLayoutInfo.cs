using Windows.Foundation;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Contains extended information on the current diagram, which is
	/// used during spring layout calculations.
	/// </summary>
	[AccessAttribute(AccessType.Internal)]
	class SpringLayoutInfo
	{
		/// <summary>
		/// The defaults are an edge length of 200, a spacing of 30 and a node length of 150.
		/// Iterations and FixedNodeSize start at 0 and false, and an empty Bounds means no bounding
		/// rectangle is set.
		/// </summary>
		public SpringLayoutInfo()
		{ edgeLen = 200; vertexDist = 30; unRandomize = false; keepStreets = false; length = 150; nodesGroup = Rect.Empty; }

		public SpringLayoutInfo(int edgeLen, double vertexDist, bool unRandomize, bool keepStreets)
		{
			this.edgeLen = edgeLen;
			this.vertexDist = vertexDist;
			this.unRandomize = unRandomize;
			this.keepStreets = keepStreets;
			this.length = 150;
			this.nodesGroup = Rect.Empty;
		}

		/// <summary>
		/// Gets or sets recommended length of the edges.
		/// </summary>
		public int Interval
		{
			get { return edgeLen; }
			set { edgeLen = value; }
		}

		/// <summary>
		/// Gets or sets the minimum distance between diagram nodes.
		/// </summary>
		public double Spacing
		{
			get { return vertexDist; }
			set { vertexDist = value; }
		}

		/// <summary>
		/// Gets or sets whether the result of the algorithm must be coerced to preserve some of the
		/// orthogonality of the initial diagram layout.
		/// </summary>
		public bool Orthogonal
		{
			get { return this.unRandomize; }
			set { this.unRandomize = value; }
		}

		/// <summary>
		/// Gets or sets whether to keep the layout (and the toplogy) of magnetized links.
		/// </summary>
		public bool KeepMagnetized
		{
			get { return this.keepStreets; }
			set { this.keepStreets = value; }
		}

		/// <summary>
		/// Gets or sets the length of each diagram node.
		/// </summary>
		public double NodeLength
		{
			get { return length; }
			set { length = value; }
		}

		/// <summary>
		/// Gets or sets the layout algorithm iterations.
		/// </summary>
		public int Iterations
		{
			get { return iterations; }
			set { iterations = value; }
		}

		public bool FixedNodeSize
		{
			get { return fixednode; }
			set { fixednode = value; }
		}

		public Rect Bounds
		{
			get { return nodesGroup; }
			set { nodesGroup = value; }
		}

		public SpringLayoutMethod Method
		{
			get { return method; }
			set { method = value; }
		}

		int				edgeLen;
		int				iterations;
		double			vertexDist;
		double			length;
		bool			unRandomize;
		bool			keepStreets;
		bool			fixednode;
		Rect			nodesGroup;
		SpringLayoutMethod method = SpringLayoutMethod.FruchtermanReingold;
    }
	
	/// <summary>
	/// Stores data used during spring layout calculations, associated to a ILink instance.
	/// </summary>
	[AccessAttribute(AccessType.Private)]
	class SpringEdgeData
	{
		double forceConstant = 60;
		int segments;

		public double ForceConstant { get { return forceConstant; } set { forceConstant = value; } }
		public int Segments { get { return segments; } set { segments = value; } }
	};


	/// <summary>
	/// Stores data used during spring layout calculations, associated to a IGraphNode instance.
	/// </summary>
	[AccessAttribute(AccessType.Private)]
	class SpringVertexData
	{
		double displacementX;
		double displacementY;
		double saveX;
		double saveY;
		double newDisplacementX;
		double newDisplacementY;
		int ancestorIndex;
		int spawnIndex;
		internal bool mArranged;
		internal Point mArrangePos;

		public double DisplacementX { get { return displacementX; } set { displacementX = value; } }

		public double DisplacementY { get { return displacementY; } set { displacementY = value; } }

		public double SaveX { get { return saveX; } set { saveX = value; } }

		public double SaveY { get { return saveY; } set { saveY = value; } }

		public double NewDisplacementX { get { return newDisplacementX; } set { newDisplacementX = value; } }

		public double NewDisplacementY { get { return newDisplacementY; } set { newDisplacementY = value; } }

		public int AncestorIndex { get { return ancestorIndex; } set { ancestorIndex = value; } }

		public int SpawnIndex { get { return spawnIndex; } set { spawnIndex = value; } }
	};
}
