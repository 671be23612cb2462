/*
 * Measures a set of diagram objects and splits the free area around them into rectangular empty
 * spaces for the orthogonal layout. AdditionalGraphProperty gathers size and extent statistics
 * from the objects' bounds, then derives a preferred area and a current area. It then makes two
 * passes, width-wise and then height-wise, in which each obstacle cuts the spaces it overlaps
 * through Obstacle; Obstacle also records the pieces on the node under "Right", "Down", "Left" and
 * "Top". A space that is cut is swapped for its pieces in the node runtime-data lists named by
 * OrthogonalLayoutKeys, and each pass's sorted result goes to LayoutTensor. LinkInfo summarises a
 * link's end segments, and the comparers order rectangles, InfoArrays and nodes by surface, size
 * or rounded position.
 */
using System;
using System.Collections;
using System.Windows;
using System.Collections.Generic;

namespace IxvoTran.Layout
{
	/// <summary>
	///  Used for storing information about empty space in the diagram
	/// </summary>
	internal class AdditionalGraphProperty
	{
		#region AdditionalGraphProperty.Definition

		#endregion AdditionalGraphProperty.Definition

		#region AdditionalGraphProperty.Constructor

		/// <summary>
		/// Builds an empty instance with all statistics at zero and no objects. No areas or empty
		/// spaces are computed, so PreferedArea and CurrentArea stay Rect.Empty until they are set.
		/// </summary>
		public AdditionalGraphProperty()
		{
			_maxSurfase = 0;
			_minSurfase = 0;
			_maxWidth = 0;
			_minWidth = 0;
			_maxHeight = 0;
			_minHeight = 0;
			_maxX = 0;
			_minX = 0;
			_maxY = 0;
			_minY = 0;
			_emptySpaces = new ArrayList();
			_objectsBounds = new ArrayList();
			_objects = new NodeCollection();
            _commonHeight = 0;
			_commonWidth = 0;
			_minNodeDistance = 0;
            _allEmptySpaces = new ArrayList();
			// Field initializers run before the constructor body, so orthKeys is already filled
			// here and its ten names become the editable OrthogonalLayoutKeys list.
			_orthKeys.AddRange(orthKeys);
		}

		/// <summary>
		/// The size is not used as a diagram size: its Width and Height are passed on as the
		/// horizontal and vertical gaps used to size the preferred area.
		/// </summary>
		public AdditionalGraphProperty(NodeCollection objects, Size size)
		{
			_maxSurfase = 0;
			_minSurfase = 0;
			_maxWidth = 0;
			_minWidth = 0;
			_maxHeight = 0;
			_minHeight = 0;
			_maxX = 0;
			_minX = 0;
			_maxY = 0;
			_minY = 0;
			_emptySpaces = new ArrayList();
			_objectsBounds = new ArrayList();
            _allEmptySpaces = new ArrayList();
			_objects = objects;
            _commonHeight = 0;
			_commonWidth = 0;
			_minNodeDistance = 0;
			_orthKeys.AddRange(orthKeys);
			// All computation happens inside the constructor, so it writes to the default
			// LayoutTensor of this instance; a tensor assigned later through LayoutTensor does not
			// receive these results.
			CalculAddtnlGraphProp(_objects, size.Width, size.Height);
		}

		#endregion AdditionalGraphProperty.Constructor

		#region AdditionalGraphProperty.Calculation
		/// <summary>
		/// Gives the smallest gap between either edge of one interval and either edge of the other
		/// on one axis. For [0,10] and [15,30] the four gaps are 15, 30, 5 and 20, so the result is
		/// 5.
		/// </summary>
		private double ShortestCornerDistance(double rc1X, double rc1MaxX, double rc2X, double rc2MaxX)
		{
			return Math.Min(Math.Min(Math.Abs(rc1X - rc2X), Math.Abs(rc1X - rc2MaxX)), Math.Min(Math.Abs(rc1MaxX - rc2X), Math.Abs(rc1MaxX - rc2MaxX)));
		}

		/// <summary>
		/// Returns the smaller of the horizontal and vertical edge gaps. The value is a plain
		/// distance with no squaring, so (0,0,10,10) and (15,3,5,5) give min(5, 3) = 3.
		/// </summary>
		private double ShortestCornerDistanceSq(Rect bounds1, Rect bounds2)
		{
			var a = ShortestCornerDistance(bounds1.X, bounds1.Right, bounds2.X, bounds2.Right);
			var b = ShortestCornerDistance(bounds1.Y, bounds1.Bottom, bounds2.Y, bounds2.Bottom);

			return Math.Min(a, b);
		}

		/// <summary>
		/// Fills every statistic from the objects' bounds in one pass, then derives the two areas
		/// and the empty spaces. Objects may be INode, InfoArray or a boxed Rect.
		/// </summary>
		private void CalculAddtnlGraphProp(NodeCollection objects, double xGap, double yGap)
		{
			// With no objects, nothing is computed and all statistics keep their zero values.
			if (objects.Count <= 0) return;
			object obj = objects[0];
			// If the first object is of an unrecognised kind, the method stops before any
			// statistic or area is set.
			if (!(obj is Rect) && !(obj is InfoArray) && !(obj is Rect) && !(obj is INode)) return;

            Rect rct;
			if (obj is INode)
				rct = ((INode)obj).Bounds;
			else
			{
				if (obj is InfoArray)
					rct = ((InfoArray)obj).Bounds;
				else
				{
					if (obj is Rect)
						rct = (System.Windows.Rect)obj;
					else
					{
						if (obj is Rect)
							rct = (Rect)obj;
						else
							return;
					}
				}
			}
            // Seeds every minimum, maximum and running sum from the first object, so the loop
            // below starts at index 1 and compares against real values rather than zero.
            _maxSurfase = rct.Width *  rct.Height;
            _minSurfase = rct.Width *  rct.Height;
            _maxWidth = rct.Width;
            _minWidth = rct.Width;
            _maxHeight = rct.Height;
            _minHeight = rct.Height;
            _maxX = rct.X + rct.Width;
            _minX = rct.X;
            _maxY = rct.Y + rct.Height;
            _minY = rct.Y;
            _commonHeight = rct.Height;
			_commonWidth = rct.Width;
			// _minNodeDistance starts at 0 and only grows below, so it ends up holding the largest
			// edge gap found between consecutive objects.
			_minNodeDistance = 0;
            _objects = objects;
            Rect rct1, rct2;
			object objPrev = obj;
			_objectsBounds.Add(rct);
			// Each object is paired with the one before it in collection order, not with its
			// nearest neighbour, so the distance depends on the order of the collection.
			for (int i = 1; i < objects.Count; i++)
			{

				object objCurr = objects[i];
				// The previous object is cast using the current object's kind, so all objects in
				// the collection must be of one kind for these casts to succeed.
				objPrev = objects[i - 1];
				// An unrecognised object ends the method here, with the statistics only partly
				// gathered and no areas or empty spaces computed.
				if (!(objCurr is Rect) && !(objCurr is InfoArray) && !(objCurr is Rect) && !(objCurr is INode))
					return;

				if (objCurr is INode)
				{
					rct1 = ((INode)objCurr).Bounds;
					rct2 = ((INode)objPrev).Bounds;
				}
				else
				{
					if (objCurr is InfoArray)
					{
						rct1 = ((InfoArray)objCurr).Bounds;
						rct2 = ((InfoArray)objPrev).Bounds;
					}
					else
					{
						if (objCurr is Rect)
						{
							rct1 = ((Rect)objCurr);
							rct2 = ((Rect)objPrev);
						}
						else
						{
							if (objCurr is Rect)
							{
								rct1 = ((Rect)objCurr);
								rct2 = ((Rect)objPrev);
							}
							else
								return;
						}
					}

				}
				_objectsBounds.Add(rct1);
				double surfase = rct1.Width * rct1.Height;
				// These are running sums of all widths and heights, first object included; they
				// are divided by the count below to get average sizes.
				_commonWidth += rct1.Width;
				_commonHeight += rct1.Height;
				if (rct1.Width > _maxWidth)
					_maxWidth = rct1.Width;
				if (rct1.Width < _minWidth)
					_minWidth = rct1.Width;
				if (rct1.Height > _maxHeight)
					_maxHeight = rct1.Height;
				if (rct1.Height < _minHeight)
					_minHeight = rct1.Height;

				if ((rct1.X + rct1.Width) > _maxX)
					_maxX = rct1.X + rct1.Width;
				if (rct1.X < _minX)
					_minX = rct1.X;
				if ((rct1.Y + rct1.Height) > _maxY)
					_maxY = rct1.Y + rct1.Height;
				if (rct1.Y < _minY)
					_minY = rct1.Y;
				if (surfase > _maxSurfase)
					_maxSurfase = surfase;
				if (surfase < _minSurfase)
				{
					_minSurfase = surfase;
					rct = rct1;
				}
                // The gap measured is between this object and the one before it in the collection.
                double distance = ShortestCornerDistanceSq(rct1, rct2);
				
                if (_minNodeDistance < distance)
					_minNodeDistance = distance;
			}

			// a and b are the average object width and height.
			double a = _commonWidth / objects.Count;
			double b = _commonHeight / objects.Count;
			// Sizes a square grid with ceil(sqrt(n)) cells per side, each cell an average object
			// plus a gap, and one extra gap at the end. For n = 5, an average width of 40 and xGap
			// 10: ceil(2.236) = 3, so (40+10)*3+10 = 160.
			double c = (a + xGap) * Math.Ceiling(Math.Sqrt(objects.Count)) + xGap;
			double d = (b + yGap) * Math.Ceiling(Math.Sqrt(objects.Count)) + yGap;
			// The area is never narrower or shorter than the largest object.
			double e = Math.Max(_maxWidth, c);
			double f = Math.Max(_maxHeight, d);
			int minR = 1;
			// The preferred area starts at (xGap, yGap), so the gaps also act as its top-left
			// offset.
			_preferedArea = new Rect(xGap, yGap, e, f);
			// Pads the objects' extent by the smallest width or height on each side. With minX 0,
			// maxX 100 and minWidth 20, the area starts at x = -20 with width 140. The size is
			// clamped to at least 1.
			_currentArea = new Rect(_minX - _minWidth, _minY - _minHeight, Math.Max(_maxX + 2 * _minWidth - _minX, minR), Math.Max(_maxY + 2 * _minHeight - _minY, minR));
			CalculEmptySpaces();
		}

		/// <summary>
		/// Calculate empty space in diagram
		/// </summary>
		private void CalculEmptySpaces()
		{
			// First pass: obstacles cut spaces into horizontal bands (see
			// RecalculEmptySpacesWidth), and the result is ordered with YBoundsComparer.
			CalculEmptySpacesByDirections("Width", 1);
			_emptySpaces.Sort(new IxvoTran.Layout.YBoundsComparer(IxvoTran.Layout.YBoundsComparer.SortOrder.Ascending));
			// AllEmptySpaces collects the results of both passes, so one rectangle can appear in
			// it twice.
			_allEmptySpaces.AddRange(_emptySpaces);
            InfoArray ia = new InfoArray();
            // _emptySpaces gets a fresh list at the start of every pass, so the list handed over
            // here is not refilled by the second pass.
            ia.InfoArrayList = _emptySpaces;
            LayoutTensor.YInfoTensor.Add(ia);
			// Second pass: obstacles cut spaces into vertical strips (see
			// RecalculEmptySpacesHeight), and the result goes to XInfoTensor.
			CalculEmptySpacesByDirections("Height", 1);
			_emptySpaces.Sort(new IxvoTran.Layout.XBoundsComparer(IxvoTran.Layout.XBoundsComparer.SortOrder.Ascending));
			_allEmptySpaces.AddRange(_emptySpaces);
            ia = new InfoArray();
            ia.InfoArrayList = _emptySpaces;
            LayoutTensor.XInfoTensor.Add(ia);
		}

        /// <summary>
        /// Calculates empty spaces by space direction.
        /// </summary>
        /// <param name="flag">Space direction.</param>
        /// <param name="restiction">The minimum space size to be taken into account.</param>
        /// <returns>A value indicating if the empty spaces are calculated.</returns>
        private bool CalculEmptySpacesByDirections(string flag, double restiction)
		{
			// Each pass restarts from one empty space covering the whole current area and cuts it
			// down obstacle by obstacle. tmpSpaces maps each space to the nodes that touch it.
			_emptySpaces = new ArrayList();
			_emptySpaces.Add(_currentArea);
			System.Collections.Hashtable tmpSpaces = new System.Collections.Hashtable();
			ArrayList rcList = new ArrayList();
            ArrayList intersectSpaces = new ArrayList();
            bool runtimeChanged = false;
			// Both lists are sorted so that index i pairs a bounds rectangle with its node. This
			// depends on Bounds and GetLayoutBounds giving the two sorts the same order.
			_objectsBounds.Sort(new IxvoTran.Layout.YBoundsComparer(IxvoTran.Layout.YBoundsComparer.SortOrder.Ascending));
			_objects.Sort(new IxvoTran.Layout.YBoundsNodeComparer(IxvoTran.Layout.YBoundsNodeComparer.SortOrder.Ascending));

			for (int i = 0; i < _objectsBounds.Count; i++)
			{
				Rect rct = (Rect)_objectsBounds[i];
				ArrayList tmp1 = new ArrayList();

				// Only spaces that exist before this obstacle is handled are scanned, because the
				// split pieces are added after this loop ends.
				foreach (Rect item in _emptySpaces)
				{
					Rect newRect = item;
					newRect.Intersect(rct);
					if (!newRect.IsEmpty)
					{
						// Rect.Intersect leaves an empty Rect when there is no overlap. A
						// zero-by-zero result means the two only touch at a corner and is skipped,
						// but touching along an edge still counts.
						if (newRect.Width == 0 && newRect.Height == 0) continue;
						// Rect is a value type with value equality, so equal rectangles share one
						// Hashtable entry; the node is added to that space's list of touching
						// nodes.
						tmp1.Add(item);
                        if(tmpSpaces.Contains(item))
                            rcList = (ArrayList)tmpSpaces[item];
                        else
                            rcList = new ArrayList();
						rcList.Add(_objects[i]);
						tmpSpaces[item] = rcList;
					}
				}
				foreach (Rect item in tmp1)
				{

					Rect newRect = rct;
					newRect.Intersect(item);
					// The obstacle is only the part of the object inside this space, so the pieces
					// are measured against the space's own edges.
					Obstacle ob = new IxvoTran.Layout.Obstacle();
					ob.Bounds = newRect;
					if (newRect.IsEmpty && newRect.Width < restiction && newRect.Height < restiction)
						continue;
					ob.EmptySpace = item;
					// The cut space is removed before its pieces are added, so it cannot be cut
					// twice by the same obstacle.
					_emptySpaces.Remove(ob.EmptySpace);
                    // Any flag other than "Width" or "Height" makes the method return false,
                    // leaving _emptySpaces partly updated.
                    if(flag == "Width")
                       intersectSpaces = ob.RecalculEmptySpacesWidth(_objects[i], restiction);
                    else if (flag == "Height")
                       intersectSpaces = ob.RecalculEmptySpacesHeight(_objects[i], restiction);
                    else
                       return false;
					// A piece already in _emptySpaces is not added twice, but the current node is
					// still recorded against it.
					foreach (Rect tmp in intersectSpaces)
					{
						if (!_emptySpaces.Contains(tmp))
						{
							_emptySpaces.Add(tmp);
						}
                        if (tmpSpaces.Contains(tmp))
                            rcList = (ArrayList)tmpSpaces[tmp];
						else rcList = new ArrayList();
						if (!rcList.Contains(_objects[i])) 
							rcList.Add(_objects[i]);
						tmpSpaces[tmp] = rcList;
					}
					// Nodes that touched the space being replaced have it in their runtime-data
					// lists; those lists are rewritten below so they point at the new pieces
					// instead.
					if (tmpSpaces.Contains(item))
					{
                        runtimeChanged = false;
						rcList = (ArrayList)tmpSpaces[item];
						for (int k = 0; k < rcList.Count; k++)
						{
                            if (rcList[k] is INode)
                            {
                                // RuntimeData is copied into a new Hashtable before the loop, so
                                // writing back a list under a key further down does not disturb
                                // the enumeration.
                                System.Collections.IDictionary runtimeData = ((INode)rcList[k]).RuntimeData;
                                Rect rNode = ((INode)rcList[k]).Bounds;
                                foreach (System.Collections.DictionaryEntry item1 in 
                                    new System.Collections.Hashtable(runtimeData))
                                {                                   
                                   // Only keys in OrthogonalLayoutKeys are rewritten, and their
                                   // values must be ArrayLists for the cast below.
                                   if (OrthogonalLayoutKeys.Contains(item1.Key))
                                   {
                                       ArrayList list = (ArrayList)item1.Value;
                                       if (list.Contains(item))
                                       {
                                           bool listChanged = false;
                                           foreach (Rect rct1 in intersectSpaces)
                                           {
                                               Rect intersection = rct1;
                                               // Grows the node by restriction to the left and top
                                               // only; the right and bottom edges stay where they
                                               // are. Node (10,10,20,20) with restriction 1 becomes
                                               // (9,9,21,21), whose right edge is still 30.
                                               Rect rct2 = new Rect(rNode.X - restiction, rNode.Y - restiction, rNode.Width + restiction, rNode.Height + restiction);
                                               intersection.Intersect(rct2);
                                               if (intersection.IsEmpty)
                                                   continue;
                                               // A piece that only touches the grown node at a
                                               // corner is not linked to it, matching the test used
                                               // for obstacles above.
                                               if (intersection.Width == 0 && intersection.Height == 0) continue;
                                               if (!list.Contains(rct1))
                                               {
                                                   list.Add(rct1);
                                                   runtimeChanged = true;
                                                   listChanged = true;
                                                   ArrayList temp2;
                                                   if (tmpSpaces.Contains(rct1))
                                                       temp2 = (ArrayList)tmpSpaces[rct1];
                                                   else temp2 = new ArrayList();
                                                   // Records the node against the new piece so that a
                                                   // later cut of that piece updates this node's list
                                                   // as well.
                                                   if (!(temp2.Count != 0 && temp2.Contains(rcList[k])))
                                                   {
                                                       temp2.Add(rcList[k]);
                                                       tmpSpaces[rct1] = temp2;
                                                   }
                                               }
                                           }
                                           // The old space is dropped from the list only if at
                                           // least one piece took its place; otherwise the node
                                           // keeps referring to it.
                                           if (listChanged)
                                           {
                                               list.Remove(item);
                                               if (rcList[k] is INode)
                                               {
                                                   ((INode)rcList[k]).RuntimeData[item1.Key] = list;
                                               }
                                           }
                                           
                                       }
                                   }
                                }
                            }
						}
                        // runtimeChanged is true if any node's list changed for this space, and
                        // then the space's entry is removed from tmpSpaces.
                        if (runtimeChanged)
						    tmpSpaces.Remove(item);
					}
					else runtimeChanged = false;
				}
			}
            // True means both the obstacle loop and the per-flag cuts completed; CalculEmptySpaces
            // does not read this result.
            return true;
		}

        /// <summary>
        /// Runtime-data keys whose lists of spaces are rewritten when a space is cut; by default
        /// the ten names in orthKeys, which include the four directions written by Obstacle.
        /// </summary>
        public ArrayList OrthogonalLayoutKeys
        {
            get { return _orthKeys; }
            set { _orthKeys = value; }
        }
        /// <summary>
        /// Both passes' sorted results, the width pass first.
        /// </summary>
        public ArrayList AllEmptySpaces
        {
            get { return _allEmptySpaces; }
            set { _allEmptySpaces = value; }
        }
        /// <summary>
        /// Receives one InfoArray per pass when the areas are calculated.
        /// </summary>
        public InfoTensor LayoutTensor
        {
            get { return _tensor; }
            set { _tensor = value; }
        }
		/// <summary>
		/// The objects' bounds in collection order, until each empty-space pass re-sorts them with
		/// YBoundsComparer.
		/// </summary>
		public ArrayList ObjectsBounds
		{
			get { return _objectsBounds; }
			set { _objectsBounds = value; }
		}
		public Rect PreferedArea
		{
			get { return _preferedArea; }
			set { _preferedArea = value; }
		}

		public Rect CurrentArea
		{
			get { return _currentArea; }
			set { _currentArea = value; }
		}

        /// <summary>
        /// Holds the largest edge gap between consecutive objects, despite the name.
        /// </summary>
        public double MinNodeDistance
        {
            get { return _minNodeDistance; }
            set { _minNodeDistance = value; }
        }

		public double MaxRectSurface
		{
			get { return _maxSurfase; }
			set { _maxSurfase = value; }
		}
		public double MinRectSurface
		{
			get { return _minSurfase; }
			set { _minSurfase = value; }
		}
		public double MaxRectWidth
		{
			get { return _maxWidth; }
			set { _maxWidth = value; }
		}
		public double MinRectWidth
		{
			get { return _minWidth; }
			set { _minWidth = value; }
		}
		public double MaxRectHeight
		{
			get { return _maxHeight; }
			set { _maxHeight = value; }
		}
		public double MinRectHeight
		{
			get { return _minHeight; }
			set { _minHeight = value; }
		}
		public double MaxRectX
		{
			get { return _maxX; }
			set { _maxX = value; }
		}
		public double MinRectX
		{
			get { return _minX; }
			set { _minX = value; }
		}
		public double MaxRectY
		{
			get { return _maxY; }
			set { _maxY = value; }
		}
		public double MinRectY
		{
			get { return _minY; }
			set { _minY = value; }
		}

		/// <summary>
		/// Sum of the heights of all objects, not an average.
		/// </summary>
		public double CommonHeigth
		{
			get { return _commonHeight; }
			set { _commonHeight = value; }
		}

		public double CommonWidth
		{
			get { return _commonWidth; }
			set { _commonWidth = value; }
		}
		#endregion AdditionalGraphProperty.Calculation
		#region AdditionalGraphProperty.Private_Fields

		private double _maxSurfase;
		private double _minSurfase;
		private double _maxWidth;
		private double _minWidth;
		private double _maxHeight;
		private double _minHeight;
		private double _maxX;
		private double _minX;
		private double _maxY;
		private double _minY;
        private double _commonHeight;
		private double _commonWidth;
		private double _minNodeDistance;
        private ArrayList _orthKeys = new ArrayList();
        /// <summary>
        /// Key names for runtime-data lists; the constructors copy them into _orthKeys.
        /// </summary>
        private string[] orthKeys = { "InitialAllSpaces", "Down", "InitialDown", "Right", "Left", "Top", "AllSpaces", "InitialTop", "InitialRight", "InitialLeft" };
		private NodeCollection _objects;
        private ArrayList _allEmptySpaces;
		/// <summary>
		/// Stays Rect.Empty if no areas are calculated.
		/// </summary>
		private Rect _preferedArea = Rect.Empty;
		private Rect _currentArea = Rect.Empty;
		private ArrayList _emptySpaces = new ArrayList();
		private ArrayList _objectsBounds = new ArrayList();
        /// <summary>
        /// Each instance starts with its own tensor, so results are shared only if the same tensor
        /// is assigned to several instances.
        /// </summary>
        private InfoTensor _tensor = new InfoTensor();
		#endregion AdditionalGraphProperty.Private_Fields

	}

	/// <summary>
	/// Holds the part of an object that lies inside one empty space, and splits that space into up
	/// to four pieces around it, saving each piece on the node.
	/// </summary>
	internal class Obstacle
	{
		#region Obstacle.Definition
		#endregion Obstacle.Definition

		#region Obstacle.Constructor

		public Obstacle()
		{
			emptySpace = Rect.Empty;
			obstacle = Rect.Empty;
		}

		#endregion Obstacle.Constructor
		#region Obstacle.Calculation

        /// <summary>
        /// Cuts the space into vertical strips: Right and Left run the full height of the space,
        /// while Down and Top match the obstacle's width. For space (0,0,100,50), obstacle
        /// (30,10,20,20) and restriction 1 this gives (50,0,50,50), (30,30,20,20), (0,0,30,50) and
        /// (30,0,20,10).
        /// </summary>
        public ArrayList RecalculEmptySpacesHeight(INode node, double restriction)
        {
            object temp;
            ArrayList tmp = new ArrayList();
            ArrayList intersectingEmptySpaces = new ArrayList();
            // Math.Max keeps the width from going negative, so the Rect constructor does not throw
            // when the obstacle reaches past the space's edge. Such a piece comes out exactly
            // restriction wide and the next test drops it.
            Rect newRect = new Rect(this.Bounds.X + this.Bounds.Width, this.EmptySpace.Y, Math.Max(restriction, this.EmptySpace.X + this.EmptySpace.Width - (this.Bounds.X + this.Bounds.Width)), this.EmptySpace.Height);
            // A piece is kept only if both its sides are larger than restriction.
            if (!(newRect.Width <= restriction || newRect.Height <= restriction))
            {
                intersectingEmptySpaces.Add(newRect);

                // Appends the piece to the node's "Right" list, starting a new list if there is
                // none yet. The list is stored back even if the piece was already in it.
                if (!DataOperations.Get(node, "Right", out temp))
                    tmp = new ArrayList();
                else
                    tmp = (ArrayList)temp;

                if (tmp.Count == 0 || !tmp.Contains(newRect))
                    tmp.Add(newRect);
                DataOperations.Set(node, "Right", tmp);               
            }
            // The strip below the obstacle, as wide as the obstacle and reaching down to the
            // bottom of the space.
            newRect = new Rect(this.Bounds.X, this.Bounds.Y + this.Bounds.Height, this.Bounds.Width, Math.Max(restriction, this.EmptySpace.Y + this.EmptySpace.Height - (this.Bounds.Y + this.Bounds.Height)));
            if (!(newRect.Height <= restriction || newRect.Width <= restriction))
            {
                intersectingEmptySpaces.Add(newRect);

                if (!DataOperations.Get(node, "Down", out temp))
                    tmp = new ArrayList();
                else
                    tmp = (ArrayList)temp;

                if (tmp.Count == 0 || !tmp.Contains(newRect))
                    tmp.Add(newRect);
                DataOperations.Set(node, "Down", tmp);
            }
            // The strip from the space's left edge to the obstacle, running the full height of the
            // space.
            newRect = new Rect(this.EmptySpace.X, this.EmptySpace.Y, Math.Max(restriction, this.Bounds.X - this.EmptySpace.X), this.EmptySpace.Height);
            if (!(newRect.Width <= restriction || newRect.Height <= restriction))
            {
                intersectingEmptySpaces.Add(newRect);

                if (!DataOperations.Get(node, "Left", out temp))
                    tmp = new ArrayList();
                else
                    tmp = (ArrayList)temp;

                if (tmp.Count == 0 || !tmp.Contains(newRect))
                    tmp.Add(newRect);
                DataOperations.Set(node, "Left", tmp);
            }
            // The strip above the obstacle, as wide as the obstacle and reaching up to the top of
            // the space.
            newRect = new Rect(this.Bounds.X, this.EmptySpace.Y, this.Bounds.Width, Math.Max(restriction, this.Bounds.Y - this.EmptySpace.Y));
            if (!(newRect.Height <= restriction || newRect.Width <= restriction))
            {
                intersectingEmptySpaces.Add(newRect);

                if (!DataOperations.Get(node, "Top", out temp))
                    tmp = new ArrayList();
                else
                    tmp = (ArrayList)temp;

                if (tmp.Count == 0 || !tmp.Contains(newRect))
                    tmp.Add(newRect);
                DataOperations.Set(node, "Top", tmp);
            }

            return intersectingEmptySpaces;
        }

        /// <summary>
        /// Cuts the space into horizontal bands: Down and Top run the full width of the space,
        /// while Right and Left match the obstacle's height. The example used for the height cut
        /// gives (50,10,50,20), (0,30,100,20), (0,10,30,20) and (0,0,100,10).
        /// </summary>
        public ArrayList RecalculEmptySpacesWidth(INode node, double restriction)
        {
            object temp;
            ArrayList tmp = new ArrayList();
            ArrayList intersectingEmptySpaces = new ArrayList();
            // To the right of the obstacle, only as tall as the obstacle; the Max clamp and the
            // size test work as in the height cut.
            Rect newRect = new Rect(this.Bounds.X + this.Bounds.Width, this.Bounds.Y, Math.Max(restriction, this.EmptySpace.X + this.EmptySpace.Width - (this.Bounds.X + this.Bounds.Width)), this.Bounds.Height);
            if (!(newRect.Width <= restriction || newRect.Height <= restriction))
            {
                intersectingEmptySpaces.Add(newRect);

                if (!DataOperations.Get(node, "Right", out temp))
                    tmp = new ArrayList();
                else
                    tmp = (ArrayList)temp;

                if (tmp.Count == 0 || !tmp.Contains(newRect))
                    tmp.Add(newRect);
                DataOperations.Set(node, "Right", tmp);               
            }
            // The band below the obstacle across the whole width of the space.
            newRect = new Rect(this.EmptySpace.X, this.Bounds.Y + this.Bounds.Height, this.EmptySpace.Width, Math.Max(restriction, this.EmptySpace.Y + this.EmptySpace.Height - (this.Bounds.Y + this.Bounds.Height)));
            if (!(newRect.Height <= restriction || newRect.Width <= restriction))
            {
                intersectingEmptySpaces.Add(newRect);

                if (!DataOperations.Get(node, "Down", out temp))
                    tmp = new ArrayList();
                else
                    tmp = (ArrayList)temp;

                if (tmp.Count == 0 || !tmp.Contains(newRect))
                    tmp.Add(newRect);
                DataOperations.Set(node, "Down", tmp);
            }
            // To the left of the obstacle, only as tall as the obstacle.
            newRect = new Rect(this.EmptySpace.X, this.Bounds.Y, Math.Max(restriction, this.Bounds.X - this.EmptySpace.X), this.Bounds.Height);
            if (!(newRect.Width <= restriction || newRect.Height <= restriction))
            {
                intersectingEmptySpaces.Add(newRect);

                if (!DataOperations.Get(node, "Left", out temp))
                    tmp = new ArrayList();
                else
                    tmp = (ArrayList)temp;

                if (tmp.Count == 0 || !tmp.Contains(newRect))
                    tmp.Add(newRect);
                DataOperations.Set(node, "Left", tmp);
            }
            // The band above the obstacle across the whole width of the space.
            newRect = new Rect(this.EmptySpace.X, this.EmptySpace.Y, this.EmptySpace.Width, Math.Max(restriction, this.Bounds.Y - this.EmptySpace.Y));
            if (!(newRect.Height <= restriction || newRect.Width <= restriction))
            {
                intersectingEmptySpaces.Add(newRect);

                if (!DataOperations.Get(node, "Top", out temp))
                    tmp = new ArrayList();
                else
                    tmp = (ArrayList)temp;

                if (tmp.Count == 0 || !tmp.Contains(newRect))
                    tmp.Add(newRect);
                DataOperations.Set(node, "Top", tmp);
            }

            return intersectingEmptySpaces;
        }



		#endregion Obstacle.Calculation
		#region Obstacle.Private_Fields

		private Rect obstacle;

		private Rect emptySpace;

		#endregion Obstacle.Private_Fields
		#region Obstacle.Properties

		/// <summary>
		/// The obstacle's part inside EmptySpace; both must be set before a recalculation method is
		/// called.
		/// </summary>
		public Rect Bounds
		{
			get { return obstacle; }
			set { obstacle = value; }
		}
		public Rect EmptySpace
		{
			get { return emptySpace; }
			set { emptySpace = value; }
		}

		#endregion Obstacle.Properties
	}

    /// <summary>
    /// Used for storing information about link
    /// </summary>
    internal class LinkInfo
    {
		#region LinkInfo.Definition
		#endregion LinkInfo.Definition
		#region LinkInfo.Initialization

        public ILink _link;
        public string _flag;
        /// <summary>
        /// xFirst is 1 when the first segment changes X, otherwise 0. xLast is Count-1 when the
        /// last segment changes X, otherwise Count. The y fields follow the same rule for Y.
        /// </summary>
        public int xFirst;
        public int yFirst;
        public int xLast;
        public int yLast;
        public bool IsSingleSideReflexive;
        public string SingleSide;

		#endregion LinkInfo.Initialization
		#region LinkInfo.Constructor

        /// <summary>
        /// The link must have at least two points, because indexes 1 and Count-2 are read.
        /// </summary>
        public LinkInfo(ILink link, string flag)
        {
            _link = link;
            _flag = flag;
            int pointscount = link.Points.Count;
            xFirst = 0;
            yFirst = 0;
            xLast = pointscount;
            yLast = pointscount;
            // For points (0,0) then (10,0), X changes and Y does not, so xFirst becomes 1 and
            // yFirst stays 0.
            if (_link.Points[0].X != _link.Points[1].X)
                xFirst = 1;
            if (_link.Points[0].Y != _link.Points[1].Y)
                yFirst = 1;
            if (_link.Points[_link.Points.Count - 1].X != _link.Points[_link.Points.Count - 2].X)
                xLast = pointscount - 1;
            if (_link.Points[_link.Points.Count - 1].Y != _link.Points[_link.Points.Count - 2].Y)
                yLast = pointscount - 1;
            // For a link that starts and ends on the same node, the fixed side is read for each
            // end. If both match, the link is marked as leaving and returning on one side, and
            // that side is kept.
            if (link.Origin == link.Destination)
            {
                object sideFrom = null;
                object sideTo = null;
                OrthogonalBendLinks.GetFixedSide(link, true, out sideFrom);
                OrthogonalBendLinks.GetFixedSide(link, false, out sideTo);
                if (sideFrom == sideTo)
                {
                    IsSingleSideReflexive = true;
                    // sideFrom must be a string or null for this cast to succeed.
                    SingleSide = (string)sideFrom;
                }
            }
        }

		#endregion LinkInfo.Constructor
		#region LinkInfo.Calculation

        /// <summary>
        /// Returns the X coordinate (for "X") or the Y coordinate (for any other flag) of the first
        /// link point inside rect. Interior points are tried first in order, then the end point,
        /// then the start point.
        /// </summary>
        public double GetDisplacement(Rect rect, string flag)
        {
            Point p1;
            for (int i = 1; i < _link.Points.Count - 1; i++)
            {
                p1 = _link.Points[i];
                if (RectangleOperations.ContainsPointF(rect, p1))
                {
                    if (flag == "X")
                        return p1.X;
                    else 
                        return p1.Y;
                }
            }
            // end point
            p1 = _link.Points[_link.Points.Count - 1];
            if (RectangleOperations.ContainsPointF(rect, p1))
            {
                if (flag == "X")
                    return p1.X;
                else 
                    return p1.Y;
            }
            // start point
            p1 = _link.Points[0];
            if (RectangleOperations.ContainsPointF(rect, p1))
            {
                if (flag == "X")
                    return p1.X;
                else
                    return p1.Y;
            }
            // 0 is returned both when no point is inside rect and when the matching coordinate is
            // itself 0.
            return 0;
        }
		#endregion LinkInfo.Calculation
    }

	/// <summary>
	/// Orders rectangles, InfoArrays or nodes by area, width or height. Null sorts first, and an
	/// unrecognised object on either side makes the result -1.
	/// </summary>
	internal class MaxBoundsComparer : IComparer
	{
		#region MaxBoundsComparer.Definition
		public enum SortOrder
		{
			AscendingSurface,
			DescendingSurface,
			AscendingWidth,
			DescendingWidth,
			AscendingHeight,
			DescendingHeight,
		}
		#endregion MaxBoundsComparer.Definition
		#region MaxBoundsComparer.Initialization
			/// <summary>
			/// Selects the key; any value after DescendingHeight falls through to the final height
			/// comparison.
			/// </summary>
			private SortOrder _sortOrder;
			#endregion MaxBoundsComparer.Initialization
		#region MaxBoundsComparer.Constructor
			public MaxBoundsComparer()
			{
				_sortOrder = SortOrder.AscendingSurface;
			}

			public MaxBoundsComparer(SortOrder sortOrder)
			{
				_sortOrder = sortOrder;
			}
		#endregion MaxBoundsComparer.Constructor
		#region MaxBoundsComparer.Calculation
			/// <summary>
			///  Compare two objects
			/// </summary>
			public int Compare(object x, object y) 
			{
				if( x == y ) return 0;
				if( x == null ) return -1;
				if( y == null ) return 1;

				// Any such object gives -1 whichever side it is on, before any size is compared.
				if (!(y is Rect) && !(y is InfoArray) && !(y is Rect) && !(y is INode)) return -1;
				if (!(x is Rect) && !(x is InfoArray) && !(x is Rect) && !(x is INode))	return -1;

				// rct1 is taken from y and rct2 from x, so each comparison's direction depends on
				// which of these is passed first.
				Rect rct1; 
				if (y is INode)
					rct1 = (y as INode).Bounds;
				else
				{
					if (y is InfoArray)
						rct1 = (y as InfoArray).Bounds;
					else
					{
						if (y is Rect)
							rct1 = (Rect)y;
						else
						{
							if (y is Rect)
								rct1 = (Rect)y;
							else
								rct1 = Rect.Empty;
						}
					}
				}

				Rect rct2;
				if (x is INode)
					rct2 = (x as INode).Bounds;
				else
				{
					if (x is InfoArray)
						rct2 = (x as InfoArray).Bounds;
					else
					{
						if (x is Rect)
							rct2 = (Rect)x;
						else
						{
							if (x is Rect)
								rct2 = (Rect)x;
							else
								rct2 = Rect.Empty;
						}
					}
				}
				double rct1Surface = rct1.Width * rct1.Height;
				double rct2Surface = rct2.Width * rct2.Height;

				// Compares x's area to y's area, which puts smaller areas first; DescendingSurface
				// reverses this.
				if (this._sortOrder == SortOrder.AscendingSurface)
				return Comparer.Default.Compare(rct2Surface, rct1Surface);

				if (_sortOrder == SortOrder.DescendingSurface)
					return Comparer.Default.Compare(rct1Surface, rct2Surface);

				// Compares y's width to x's width, which puts wider rectangles first;
				// DescendingWidth puts narrower ones first. The height orders follow the same
				// pattern.
				if (_sortOrder == SortOrder.AscendingWidth)
					return Comparer.Default.Compare(rct1.Width, rct2.Width);

				if (_sortOrder == SortOrder.DescendingWidth)
					return Comparer.Default.Compare(rct2.Width, rct1.Width);

				if (_sortOrder == SortOrder.AscendingHeight)
					return Comparer.Default.Compare(rct1.Height, rct2.Height);

				return Comparer.Default.Compare(rct2.Height, rct1.Height);
			}
		#endregion MaxBoundsComparer.Calculation
	}

	/// <summary>
	/// Orders rectangles, InfoArrays or nodes by rounded Y, then rounded X. Nodes are measured by
	/// GetLayoutBounds, not Bounds.
	/// </summary>
	internal class YBoundsComparer : IComparer
	{
		#region YBoundsComparer.Definition
		public enum SortOrder
		{
			Ascending,
			Descending,
		}
		#endregion YBoundsComparer.Definition
		#region YBoundsComparer.Initialization
			private SortOrder _sortOrder;
			#endregion YBoundsComparer.Initialization
		#region YBoundsComparer.Constructor
			public YBoundsComparer()
			{
				_sortOrder = SortOrder.Ascending;
			}

			public YBoundsComparer( SortOrder sortOrder )
			{
				_sortOrder = sortOrder;
			}
		#endregion YBoundsComparer.Constructor
		#region YBoundsComparer.Calculation

			public int Compare(object x, object y) 
			{

				// Boxed Rects match here only when they are the same box; equal values are handled
				// by the rounded comparison below.
				if( x == y ) return 0;
				if( x == null ) return -1;
				if( y == null ) return 1;

				if (!(y is Rect) && !(y is InfoArray) && !(y is Rect) && !(y is INode)) return -1;
				if (!(x is Rect) && !(x is InfoArray) && !(x is Rect) && !(x is INode)) return -1;

				Rect rct1;
				if (y is INode)
					rct1 = (y as INode).GetLayoutBounds();
				else
				{
					if (y is InfoArray)
						rct1 = (y as InfoArray).Bounds;
					else
					{
						if (y is Rect)
							rct1 = (Rect)y;
						else
						{
							if (y is Rect)
								rct1 = (Rect)y;
							else
								rct1 = Rect.Empty;
						}
					}
				}

				Rect rct2;
				if (x is INode)
					rct2 = (x as INode).GetLayoutBounds();
				else
				{
					if (x is InfoArray)
						rct2 = (x as InfoArray).Bounds;
					else
					{
						if (x is Rect)
							rct2 = (Rect)x;
						else
						{
							if (x is Rect)
								rct2 = (Rect)x;
							else
								rct2 = Rect.Empty;
						}
					}
				}

                // Rounds to two decimals so near-equal positions count as one row: Y 10.004 and
                // 10.001 both become 10.00, and X decides.
                double rct1X = Math.Round(rct1.X, 2);
                double rct2X = Math.Round(rct2.X, 2);
                double rct1Y = Math.Round(rct1.Y, 2);
                double rct2Y = Math.Round(rct2.Y, 2);

				// Ascending compares y's Y to x's Y, which puts larger Y first; Descending puts
				// smaller Y first.
				if (this._sortOrder == SortOrder.Ascending)
                {
                    if (rct1Y == rct2Y)
                        return Comparer.Default.Compare(rct1X, rct2X);
                    return Comparer.Default.Compare(rct1Y, rct2Y);
                }
                // In both orders a tie in Y is broken by comparing y's X to x's X, which puts
                // larger X first.
                if (rct1Y == rct2Y)
                        return Comparer.Default.Compare(rct1X, rct2X);

				return Comparer.Default.Compare(rct2Y, rct1Y);
			}
		#endregion YBoundsComparer.Calculation
	}

	/// <summary>
	/// Same ordering as YBoundsComparer, but typed for INode so it can sort a NodeCollection.
	/// </summary>
	internal class YBoundsNodeComparer : IComparer<INode>
	{
		#region YBoundsNodeComparer.Definition

		public enum SortOrder
		{
			Ascending,
			Descending,
		}
		#endregion YBoundsNodeComparer.Definition
		#region YBoundsNodeComparer.Initialization

			private SortOrder _sortOrder;

		#endregion YBoundsNodeComparer.Initialization
		#region YBoundsNodeComparer.Constructor

			public YBoundsNodeComparer()
			{
				_sortOrder = SortOrder.Ascending;
			}

			public YBoundsNodeComparer( SortOrder sortOrder )
			{
				_sortOrder = sortOrder;
			}

		#endregion YBoundsNodeComparer.Constructor
		#region YBoundsNodeComparer.Calculation

			public int Compare(INode x, INode y) 
			{

				if( x == y ) return 0;
				if( x == null ) return -1;
				if( y == null ) return 1;

				// As in YBoundsComparer, rct1 comes from y, so Ascending puts larger rounded Y
				// first and ties put larger X first.
				Rect rct1 = y.GetLayoutBounds();
				Rect rct2 = x.GetLayoutBounds();

                double rct1X = Math.Round(rct1.X, 2);
                double rct2X = Math.Round(rct2.X, 2);
                double rct1Y = Math.Round(rct1.Y, 2);
                double rct2Y = Math.Round(rct2.Y, 2);

				if (this._sortOrder == SortOrder.Ascending)
                {
                    if (rct1Y == rct2Y)
                        return Comparer.Default.Compare(rct1X, rct2X);
                    return Comparer.Default.Compare(rct1Y, rct2Y);
                }
                if (rct1Y == rct2Y)
                        return Comparer.Default.Compare(rct1X, rct2X);

				return Comparer.Default.Compare(rct2Y, rct1Y);
			}
		#endregion YBoundsNodeComparer.Calculation
	}
}
