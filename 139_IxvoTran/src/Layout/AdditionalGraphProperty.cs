/*
 * Gathers size and position statistics over a set of nodes, InfoArrays or Rects, then divides the
 * area they occupy into empty-space rectangles. The two-argument constructor drives everything.
 * CalculAddtnlGraphProp fills the min, max and sum fields and the two areas, then
 * CalculEmptySpaces runs CalculEmptySpacesByDirections twice, first width-first and then
 * height-first. Each pass splits spaces around every object with Obstacle, records which nodes
 * touch which space, and rewrites the per-direction space lists kept in node RuntimeData. Each
 * pass's sorted result goes into LayoutTensor, the first pass into the Y list and the second into
 * the X list, and both are appended to AllEmptySpaces.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming;
using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
	internal class AdditionalGraphProperty
	{
		#region Fields

		/// <summary>
		/// Keys whose RuntimeData lists CalculEmptySpacesByDirections may rewrite. Both
		/// constructors copy the names from orthKeys into it, and OrthogonalLayoutKeys can replace
		/// it.
		/// </summary>
		private List<object> _orthKeys = new List<object>();

		/// <summary>
		/// These extremes and sums, and MinNodeDistance, stay 0 unless CalculAddtnlGraphProp finds
		/// a first object of an accepted type.
		/// </summary>
		private double _maxSurfase = 0;
		private double _minSurfase = 0;
		private double _maxWidth = 0;
		private double _minWidth = 0;

		private double _maxHeight = 0;
		private double _minHeight = 0;
		private double _maxX = 0;
		private double _minX = 0;

		private double _maxY = 0;
		private double _minY = 0;
		private double _commonHeight = 0;
		private double _commonWidth = 0;
		private double _minNodeDistance = 0;

		/// <summary>
		/// Both areas remain Rect.Empty after the default constructor, or when
		/// CalculAddtnlGraphProp returns before its final steps.
		/// </summary>
		private Rect _preferedArea = Rect.Empty;
		private Rect _currentArea = Rect.Empty;

		/// <summary>
		/// Holds the spaces of the current pass only. Each pass starts a new list, so the InfoArray
		/// built from an earlier pass is handed a different list object.
		/// </summary>
		private List<object> _emptySpaces = new List<object>();
		private List<object> _allEmptySpaces;

		/// <summary>
		/// Bounds are added in the same order as _objects, so index j names the same object in both
		/// lists. Both lists are later re-sorted by matching Y-then-X rules to keep that pairing.
		/// </summary>
		private List<object> _objectsBounds = new List<object>();
		private NodeCollection _objects;

		private InfoTensor _tensor = new InfoTensor();
        private string[] orthKeys =new string[] {"InitialAllSpaces", "Down", "InitialDown", "Right", "Left", "Top", "AllSpaces", "InitialTop", "InitialRight", "InitialLeft" };

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every statistic at 0 and both areas empty, and computes no empty spaces.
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
			_emptySpaces = new List<object>();
			_objectsBounds = new List<object>();
			_objects = new NodeCollection();
			_commonHeight = 0;
			_commonWidth = 0;
			_minNodeDistance = 0;
			_allEmptySpaces = new List<object>();

            _orthKeys.AddRange(orthKeys);
        }

		/// <summary>
		/// The size argument supplies the horizontal and vertical gaps used for PreferedArea; it is
		/// not a size of the objects.
		/// </summary>
		public AdditionalGraphProperty(NodeCollection objects, System.Windows.Size size)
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
			_emptySpaces = new List<object>();
			_objectsBounds = new List<object>();
			_allEmptySpaces = new List<object>();

			_objects = objects;
			_commonHeight = 0;
			_commonWidth = 0;
			_minNodeDistance = 0;
            _orthKeys.AddRange(orthKeys);
            CalculAddtnlGraphProp(_objects, size.Width, size.Height);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns the smallest gap between any end of one interval and any end of the other. For
		/// [0,10] and [15,30], the four distances are 15, 30, 5 and 20, giving 5.
		/// </summary>
		private double ShortestCornerDistance(
			double rc1X, double rc1MaxX,
			double rc2X, double rc2MaxX)
		{
			return Math.Min(
				Math.Min(Math.Abs(rc1X - rc2X), Math.Abs(rc1X - rc2MaxX)),
				Math.Min(Math.Abs(rc1MaxX - rc2X), Math.Abs(rc1MaxX - rc2MaxX)));
		}

		/// <summary>
		/// Takes the corner gap along X and along Y and returns the smaller one; the value is not
		/// squared.
		/// </summary>
		private double ShortestCornerDistanceSq(
			Rect bounds1,
			Rect bounds2)
		{
			double dx = ShortestCornerDistance(
				bounds1.X, bounds1.Right,
				bounds2.X, bounds2.Right);

			double dy = ShortestCornerDistance(
				bounds1.Y, bounds1.Bottom,
				bounds2.Y, bounds2.Bottom);

			return Math.Min(dx, dy);
		}

		/// <summary>
		/// Seeds every statistic from the first object's bounds, then updates them from each later
		/// object in list order. After the loop it derives the preferred and current areas and
		/// computes the empty spaces.
		/// </summary>
		private void CalculAddtnlGraphProp(NodeCollection objects, double xGap, double yGap)
		{
			// An empty list leaves all statistics at 0, both areas empty and no empty spaces.
			if (objects.Count <= 0)
				return;

			object obj = objects[0];		
			// A first object of any other type also returns with nothing computed.
			if(!(obj is Rect)&& !(obj is InfoArray) &&!(obj is Rect) && !(obj is INode))
				return;

			Rect bounds;

			if(obj is INode)
				bounds = (obj as INode).Bounds;
			else if(obj is InfoArray)
				bounds = (obj as InfoArray).Bounds;
			else if (obj is Rect)
				bounds = (Rect)obj;
			else if(obj is Rect)
				bounds = (Rect)obj;		
			else
				return;

			_maxSurfase = bounds.Width *bounds.Height;
			_minSurfase = bounds.Width *bounds.Height;
			_maxWidth = bounds.Width;
			_minWidth = bounds.Width;
			_maxHeight = bounds.Height;
			_minHeight = bounds.Height;
			_maxX = bounds.Right;
			_minX = bounds.X;
			_maxY = bounds.Bottom;
			_minY = bounds.Y;
			_commonHeight = bounds.Height;
			_commonWidth = bounds.Width;
			_minNodeDistance = 0;			
			_objects = objects;

			Rect bounds1, bounds2;
			_objectsBounds.Add(bounds);

            // Each later object is compared with the one before it, and the previous object is
            // read through the same type test as the current one.
            object otherObj =obj;
            for (int i = 1; i < objects.Count; i++)
			{
                otherObj = objects[i];
				obj = objects[i-1];		
				// An object of an unaccepted type stops the method here. The statistics gathered
				// so far are kept, but the areas and empty spaces are left uncomputed.
				if(!(otherObj is Rect)&& !(otherObj is InfoArray) &&!(otherObj is Rect) && !(otherObj is INode))
					return;

				if(otherObj is INode)
				{
					bounds1 = (otherObj as INode).Bounds;
					bounds2 = (obj as INode).Bounds;
				}
				else if(otherObj is InfoArray)
				{
					bounds1 = (otherObj as InfoArray).Bounds;
					bounds2 = (obj as InfoArray).Bounds;
				}
				else if (otherObj is Rect)
				{
					bounds1 =(Rect)otherObj;
					bounds2 =(Rect)obj;		
				}
				else if(otherObj is Rect)
				{
					bounds1 =(Rect)otherObj;
					bounds2 =(Rect)obj;		
				}
				else
					return;

				_objectsBounds.Add(bounds1);

				double surface = bounds1.Width * bounds1.Height;
				// The sums are seeded with the first object, so only the later objects are added
				// here to CommonWidth and CommonHeight.
				_commonWidth+= bounds1.Width;
				_commonHeight+= bounds1.Height;

				if (bounds1.Width >_maxWidth)
					_maxWidth = bounds1.Width;

				if (bounds1.Width <_minWidth)
					_minWidth = bounds1.Width;

				if (bounds1.Height >_maxHeight)
					_maxHeight = bounds1.Height;

				if (bounds1.Height <_minHeight)
					_minHeight = bounds1.Height;

				if (bounds1.Right >_maxX)
					_maxX = bounds1.Right;

				if (bounds1.X <_minX)
					_minX = bounds1.X;

				if (bounds1.Bottom >_maxY)
					_maxY = bounds1.Bottom;

				if (bounds1.Y <_minY)
					_minY = bounds1.Y;

				if (surface >_maxSurfase)
					_maxSurfase = surface;

				if (surface <_minSurfase)
				{
					_minSurfase = surface;
					bounds = bounds1;
				}

				// Keeps the largest gap seen between consecutive objects, starting from 0.
				double neighborDistSq = ShortestCornerDistanceSq(bounds1, bounds2);
				if (_minNodeDistance < neighborDistSq)
					_minNodeDistance = neighborDistSq;
			}

			// PreferedArea fits a square grid of average-sized cells with gaps. For 9 objects
			// averaging 40 by 20 with gaps of 10, ceil(sqrt 9) = 3, so curX = (40 + 10) * 3 + 10 =
			// 160 and curY = (20 + 10) * 3 + 10 = 100. The result is (10, 10, 160, 100) unless the
			// widest or tallest object is larger.
			double curWidth = _commonWidth / objects.Count;
			double curHeight = _commonHeight / objects.Count;
			double sqrtcount = Math.Sqrt(objects.Count);
			double curX = (curWidth + xGap) * Math.Ceiling(sqrtcount) + xGap;
			double curY = (curHeight + yGap) * Math.Ceiling(sqrtcount) + yGap;
			double maxWidthPref = Math.Max(_maxWidth, (double)curX);
			double maxHeightPref = Math.Max(_maxHeight, (double)curY);
			double eps = 1;

			_preferedArea = new Rect(xGap, yGap, maxWidthPref, maxHeightPref);

			// CurrentArea pads the objects' extent by the smallest width and height on each side.
			// With minX 0, maxX 100 and minWidth 20, it starts at -20 with width 100 + 40 - 0 =
			// 140, reaching 120. The eps value keeps each side at least 1.
			_currentArea = new Rect(
				_minX - _minWidth,
				_minY - _minHeight,
				Math.Max(_maxX + 2 * _minWidth - _minX, eps),
				Math.Max(_maxY + 2 * _minHeight - _minY,eps));

			CalculEmptySpaces();
		}

		/// <summary>
		/// Runs the width pass, then the height pass. Each result is sorted (Y then X for the
		/// first, X then Y for the second), appended to AllEmptySpaces and wrapped in an InfoArray
		/// for LayoutTensor.
		/// </summary>
		private void CalculEmptySpaces()
		{
			CalculEmptySpacesByDirections("Width", 1);
			
			_emptySpaces.Sort(new YBoundsComparer(YBoundsComparer.SortOrder.Ascending));
			_allEmptySpaces.AddRange(_emptySpaces);

			InfoArray obj = new InfoArray();
			obj.InfoArrayList = _emptySpaces;
			LayoutTensor.YInfoTensor.Add(obj);
			

			CalculEmptySpacesByDirections("Height", 1);
			_emptySpaces.Sort(new XBoundsComparer(XBoundsComparer.SortOrder.Ascending));
			_allEmptySpaces.AddRange(_emptySpaces);

			obj = new InfoArray();
			obj.InfoArrayList = _emptySpaces;

			LayoutTensor.XInfoTensor.Add(obj);
		}

		/// <summary>
		/// Starts from CurrentArea as a single empty space. For each object in Y-then-X order, it
		/// splits every space the object overlaps into the pieces Obstacle returns. emptySpTable
		/// maps each space Rect to the objects touching it; because Rect compares by value, equal
		/// coordinates share an entry. The flag selects the Obstacle split, and restiction is the
		/// size a piece must exceed. Returns false only for an unknown flag.
		/// </summary>
		private bool CalculEmptySpacesByDirections(string flag, double restiction)
		{
			Rect clone;
			Rect restrictionRect;
			Rect bounds;
			Obstacle obstacle;

			_emptySpaces = new List<object>();
			_emptySpaces.Add(_currentArea);

			Hashtable emptySpTable = new Hashtable();
			List<object> curSpaces = new List<object>();
			List<object> newCurSpaces = new List<object>();
			
			bool isModify = false;

			// Both lists get the same Y-then-X order so that _objectsBounds[j] and _objects[j]
			// stay the same object, which the _objects[j] lookups below rely on.
			_objectsBounds.Sort(new YBoundsComparer(YBoundsComparer.SortOrder.Ascending));

			_objects.Sort(new YBoundsNodeComparer(YBoundsNodeComparer.SortOrder.Ascending));

			for (int j = 0; j < _objectsBounds.Count; j++)
			{
				bounds = (Rect)_objectsBounds[j];
				// Matches are gathered first because _emptySpaces is changed below, and a List
				// cannot be modified while foreach enumerates it.
				List<object> lstIntersectedEmptySpace = new List<object>();
				foreach (Rect rctEmptySpace in _emptySpaces)
				{
					clone = rctEmptySpace;
					clone.Intersect(bounds);

					// A space that only touches the object along an edge gives a zero-width or
					// zero-height intersection, which still counts here. Only an empty or
					// zero-by-zero result is skipped.
					if (!clone.IsEmpty && !(clone.Width == 0 && clone.Height == 0))
					{
						lstIntersectedEmptySpace.Add(rctEmptySpace);
						if (emptySpTable.Contains(rctEmptySpace))
							curSpaces = (List<object>)emptySpTable[rctEmptySpace];
						else
							curSpaces = new List<object>();

						curSpaces.Add(_objects[j]);
						emptySpTable[rctEmptySpace] = curSpaces;  
					}
				}
				foreach (Rect emptyspace in lstIntersectedEmptySpace)
				{
					restrictionRect = bounds;
					restrictionRect.Intersect(emptyspace);
					obstacle = new Obstacle();
					obstacle.Bounds = restrictionRect;
					// The overlap is recomputed, and the space is skipped only when that overlap
					// is empty and smaller than restiction in both directions.
					if ((restrictionRect.IsEmpty == true) && ((restrictionRect.Width < restiction) && (restrictionRect.Height < restiction)))
						continue;

					obstacle.EmptySpace = emptyspace;
					// Remove drops the first Rect equal by value to the space being split.
					_emptySpaces.Remove(obstacle.EmptySpace);

					// An unknown flag returns false immediately, after the space has already been
					// removed.
					if (flag == "Width")
						newCurSpaces = obstacle.RecalculEmptySpacesWidth(_objects[j], restiction);
					else if (flag == "Height")
						newCurSpaces = obstacle.RecalculEmptySpacesHeight(_objects[j], restiction);
					else
						return false;

					// Each new piece is added to _emptySpaces once and mapped to the object that
					// caused the split.
					foreach (Rect curSpace in newCurSpaces)
					{
						if (!_emptySpaces.Contains(curSpace))
							_emptySpaces.Add(curSpace);

						if (emptySpTable.Contains(curSpace))
							curSpaces = (List<object>)emptySpTable[curSpace];
						else
							curSpaces = new List<object>();
						if (!curSpaces.Contains(_objects[j]))
							curSpaces.Add(_objects[j]);
						emptySpTable[curSpace] = curSpaces;
					}

					// Objects that were mapped to the split space earlier get their direction
					// lists updated below.
					if (emptySpTable.Contains(emptyspace))
					{
						isModify = false;
						curSpaces = (List<object>)emptySpTable[(emptyspace)];
						
						for (int k = 0; k < curSpaces.Count; k++)
						{
							if (!(curSpaces[k] is INode))
								continue;

							IDictionary<object, object> objRunTime = (curSpaces[k] as INode).RuntimeData;
							Rect objBounds = (curSpaces[k] as INode).Bounds;
							// The loop iterates over a copy of RuntimeData, so writing
							// RuntimeData[pair.Key] below does not change the collection being
							// enumerated.
							IDictionary<object, object> hTable = new Hashtable(objRunTime);

							foreach (KeyValuePair<object, object> pair in hTable)
							{
								bool keyModify = false;
								if (!OrthogonalLayoutKeys.Contains(pair.Key))
									continue;

								// Values under these keys are cast to List<object>, so any key in
								// OrthogonalLayoutKeys that is present must hold such a list.
								List<object> emptyspaces = (List<object>)pair.Value; 
								if (emptyspaces.Contains(emptyspace) == false)
									continue;

								foreach (Rect newCurSpace in newCurSpaces)
								{									
									clone = newCurSpace;
									// Moving the box up and left by restiction while growing its
									// size by the same amount extends only the left and top edges.
									// For example, bounds (10, 10, 20, 20) with restiction 1 give
									// (9, 9, 21, 21), still ending at 30.
									Rect newrestrictionRect = new Rect(objBounds.X - restiction,objBounds.Y - restiction,objBounds.Width + restiction,objBounds.Height + restiction);
									clone.Intersect(newrestrictionRect);
									if ((clone.IsEmpty == true) || ((clone.Width == 0) && (clone.Height == 0)))
										continue;

									if (emptyspaces.Contains(newCurSpace) == false)
									{
										emptyspaces.Add(newCurSpace);
										isModify = true;
										keyModify = true;

										List<object> lst;

										if (emptySpTable.Contains(newCurSpace))
											lst = (List<object>)emptySpTable[newCurSpace];
										else
											lst = new List<object>();

										if ((lst.Count == 0) || !lst.Contains(curSpaces[k]))
										{
											lst.Add(curSpaces[k]);
											emptySpTable[newCurSpace] = lst;
										}
									}
								}

								// The old space is dropped from this list and the list stored back
								// only when a replacement piece was added.
								if (keyModify == true)
								{
									emptyspaces.Remove(emptyspace);

									if (curSpaces[k] is INode)
										(curSpaces[k] as INode).RuntimeData[pair.Key] = emptyspaces;
								}
							}
						}

						// isModify is reset for each split space, and the space leaves the table
						// once any node list was rewritten.
						if (isModify)
							emptySpTable.Remove(emptyspace);
					}
					else
						isModify = false;
				}
			}
			return true;
		}
		#endregion

		#region Properties

		public List<object> OrthogonalLayoutKeys
		{
			get { return _orthKeys; }
			set { _orthKeys = value; }
		}				

		/// <summary>
		/// Holds the width-pass spaces followed by the height-pass spaces.
		/// </summary>
		public List<object> AllEmptySpaces
		{
			get { return _allEmptySpaces; }
			set { _allEmptySpaces = value; }
		}

		public InfoTensor LayoutTensor
		{
			get { return _tensor; }
			set { _tensor = value; }
		}

		public List<object> ObjectsBounds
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
		/// Holds the largest corner gap found between consecutive objects in list order.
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
		/// Holds the sum of all object heights; CalculAddtnlGraphProp divides it by the count to
		/// get an average.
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
		#endregion
	}
}
