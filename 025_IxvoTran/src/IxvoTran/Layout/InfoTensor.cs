/*
 * Splits an ordered list of layout items into runs of aligned neighbours, each run an InfoArray,
 * and appends the runs to XInfoTensor (from FillCentreXTensor and FillXTensor) or YInfoTensor
 * (from the other two). Each Fill walks the input once, compares the next item with the first item
 * of the current run and starts a new run at the first mismatch, so only adjacent items can share
 * a run and the input order decides the grouping. Runs store item bounds as Rect values, and the
 * TakeCrrnt methods later find the run holding a given Rect by value. Fills never clear the lists,
 * so repeated calls accumulate runs.
 */
using System;
using System.Collections;

namespace IxvoTran.Layout
{	
	//Tensor module is used for storing InfoArrays - vertical and horizontal arrays of 
	//aligned nodes
	internal class InfoTensor
	{
		private ArrayList _xInfoTensor;
		private ArrayList _yInfoTensor;
		public InfoTensor()
		{
			_xInfoTensor = new ArrayList();
			_yInfoTensor = new ArrayList();
		}
		//Access methods
		public ArrayList XInfoTensor
		{
			get
			{
				return _xInfoTensor;
			}
			set
			{
				_xInfoTensor = value;
			}
		}
		public ArrayList YInfoTensor
		{
			get
			{
				return _yInfoTensor;
			}
			set
			{
				_yInfoTensor = value;
			}
		}

		//Fills Tensor with aligned array of elements
		public void FillCentreYTensor(ArrayList array)
		{
			int i = 0, j;
			// i counts items consumed; the inner loop increments it for each item it adds, so the
			// outer loop ends once every item is placed.
			while(i < array.Count)
			{
				System.Windows.Rect _rectObj, _rectObj1;
				InfoArray tmpArr = new InfoArray();
				
				// Get First
				Object obj = array[i];
				// An item that is not a Rect, INode or InfoArray stops the fill at once; runs
				// already added stay in the tensor and the unfinished run is dropped.
				if(!(obj is System.Windows.Rect) && !(obj is InfoArray) && !(obj is System.Windows.Rect) && !(obj is INode))
					return;
				if(obj is INode)
					_rectObj = (obj as INode).Bounds;
				else if(obj is InfoArray)
					_rectObj = (obj as InfoArray).Bounds;
				else if(obj is System.Windows.Rect)
					_rectObj = (System.Windows.Rect)obj;
				else if(obj is System.Windows.Rect)
					_rectObj = (System.Windows.Rect)obj;
				else
					return;

				// Get Second
				for(j = i; j < array.Count; j++)
				{
					obj = array[j];
					if(!(obj is System.Windows.Rect) && !(obj is InfoArray) && !(obj is System.Windows.Rect) && !(obj is INode))
						return;
					if(obj is INode)
						_rectObj1 = (obj as INode).Bounds;
					else if(obj is InfoArray)
						_rectObj1 = (obj as InfoArray).Bounds;
					else if(obj is System.Windows.Rect)
						_rectObj1 = (System.Windows.Rect)obj;
					else if(obj is System.Windows.Rect)
						_rectObj1 = (System.Windows.Rect)obj;
					else
						return;
		
					// Items join while their top edge Y is within 2 * Constants.E of the run's
					// first item. The scan starts at j = i, so the first item always joins itself
					// with difference 0 and i always advances. E.g. tops 10, 10, 30 with 2 *
					// Constants.E below 20 give runs [10, 10] and [30].
					if(Math.Abs(_rectObj.Y - _rectObj1.Y) > 2 * Constants.E)
						break;
					else
					{
						// The Rect bounds are stored, not the original item, so a later
						// TakeCrrntYVctr lookup has to pass a Rect.
						tmpArr.InfoArrayList.Add(_rectObj1);
						i++;
					}
				}
				if(tmpArr.InfoArrayList.Count != 0)
					YInfoTensor.Add(tmpArr);
			}
		}

		//Fills Tensor with aligned array of elements
		public void FillCentreXTensor(ArrayList array)
		{
			int i = 0, j;
			while(i < array.Count)
			{
				System.Windows.Rect _rectObj, _rectObj1;
				InfoArray tmpArr = new InfoArray();
				
				// Get First
				Object obj = array[i];
				if(!(obj is System.Windows.Rect) && !(obj is InfoArray) && !(obj is System.Windows.Rect) && !(obj is INode))
					return;
				if(obj is INode)
					_rectObj = (obj as INode).Bounds;
				else if(obj is InfoArray)
					_rectObj = (obj as InfoArray).Bounds;
				else if(obj is System.Windows.Rect)
					_rectObj = (System.Windows.Rect)obj;
				else if(obj is System.Windows.Rect)
					_rectObj = (System.Windows.Rect)obj;
				else
					return;

				// Get Second
				for(j = i; j < array.Count; j++)
				{
					obj = array[j];
					if(!(obj is System.Windows.Rect) && !(obj is InfoArray) && !(obj is System.Windows.Rect) && !(obj is INode))
						return;
					if(obj is INode)
						_rectObj1 = (obj as INode).Bounds;
					else if(obj is InfoArray)
						_rectObj1 = (obj as InfoArray).Bounds;
					else if(obj is System.Windows.Rect)
						_rectObj1 = (System.Windows.Rect)obj;
					else if(obj is System.Windows.Rect)
						_rectObj1 = (System.Windows.Rect)obj;
					else
						return;
		
					// Same rule as FillCentreYTensor but on left edges X, with runs going to
					// XInfoTensor.
					if(Math.Abs(_rectObj.X - _rectObj1.X) > 2 * Constants.E)
						break;
					else
					{
						tmpArr.InfoArrayList.Add(_rectObj1);
						i++;
					}
				}
				if(tmpArr.InfoArrayList.Count != 0)
					XInfoTensor.Add(tmpArr);
			}
		}

		//Fills Tensor with aligned array of elements
		public void FillYTensor(ArrayList array)
		{
			int i = 0, j;
			while(i < array.Count)
			{
				System.Windows.Rect _rectObj, _rectObj1;
				InfoArray tmpArr = new InfoArray();
				
				// Get First
				Object obj = array[i];
				if(!(obj is System.Windows.Rect) && !(obj is InfoArray) && !(obj is System.Windows.Rect) && !(obj is INode))
					return;
				if(obj is INode)
					_rectObj = (obj as INode).Bounds;
				else if(obj is InfoArray)
					_rectObj = (obj as InfoArray).Bounds;
				else if(obj is System.Windows.Rect)
					_rectObj = (System.Windows.Rect)obj;
				else if(obj is System.Windows.Rect)
					_rectObj = (System.Windows.Rect)obj;
				else
					return;

				// Get Second
				for(j = i; j < array.Count; j++)
				{
					obj = array[j];
					if(!(obj is System.Windows.Rect) && !(obj is InfoArray) && !(obj is System.Windows.Rect) && !(obj is INode))
						return;
					if(obj is INode)
						_rectObj1 = (obj as INode).Bounds;
					else if(obj is InfoArray)
						_rectObj1 = (obj as InfoArray).Bounds;
					else if(obj is System.Windows.Rect)
						_rectObj1 = (System.Windows.Rect)obj;
					else if(obj is System.Windows.Rect)
						_rectObj1 = (System.Windows.Rect)obj;
					else
						return;
		
					// Items join while they intersect the run's first rect; a rect touching only a
					// later member starts a new run. The inequality test lets the first item join
					// itself even when it is Rect.Empty, which intersects nothing, so i still
					// advances.
					if(_rectObj != _rectObj1 && _rectObj.IntersectsWith(_rectObj1) == false)
						break;
					else
					{
						tmpArr.InfoArrayList.Add(_rectObj1);
						i++;
					}
				}
				if(tmpArr.InfoArrayList.Count != 0)
					YInfoTensor.Add(tmpArr);
			}
		}

		//Fills Tensor with aligned array of elements
		public void FillXTensor(ArrayList array)
		{	
			int i = 0, j;
			while(i < array.Count)
			{
				System.Windows.Rect _rectObj, _rectObj1;
				InfoArray tmpArr = new InfoArray();
				
				// Get First
				Object obj = array[i];
				if(!(obj is System.Windows.Rect) && !(obj is InfoArray) && !(obj is System.Windows.Rect) && !(obj is INode))
					return;
				if(obj is INode)
					_rectObj = (obj as INode).Bounds;
				else if(obj is InfoArray)
					_rectObj = (obj as InfoArray).Bounds;
				else if(obj is System.Windows.Rect)
					_rectObj = (System.Windows.Rect)obj;
				else if(obj is System.Windows.Rect)
					_rectObj = (System.Windows.Rect)obj;
				else
					return;
				
				// Get Second
				for(j = i; j < array.Count; j++)
				{
					obj = array[j];
					if(!(obj is System.Windows.Rect) && !(obj is InfoArray) && !(obj is System.Windows.Rect) && !(obj is INode))
						return;
					if(obj is INode)
						_rectObj1 = (obj as INode).Bounds;
					else if(obj is InfoArray)
						_rectObj1 = (obj as InfoArray).Bounds;
					else if(obj is System.Windows.Rect)
						_rectObj1 = (System.Windows.Rect)obj;
					else if(obj is System.Windows.Rect)
						_rectObj1 = (System.Windows.Rect)obj;
					else
						return;
					
					// Same rule as FillYTensor; runs go to XInfoTensor.
					if(_rectObj != _rectObj1 && _rectObj.IntersectsWith(_rectObj1) == false)
						break;
					else
					{
						tmpArr.InfoArrayList.Add(_rectObj1);
						i++;
					}
				}
				if(tmpArr.InfoArrayList.Count != 0)
					XInfoTensor.Add(tmpArr);
			}
		}

		//Takes a current element in X-tensor
		public bool TakeCrrntXVctr(object obj, out InfoArray nIa)
		{
			// On a miss nIa is a new empty InfoArray, not null, and the result is false. The first
			// run containing obj wins, and since Contains uses Equals a boxed Rect matches any
			// stored Rect with equal X, Y, Width and Height.
			nIa = new InfoArray();
			InfoArray _IA = new InfoArray();
			for(int i = 0; i < _xInfoTensor.Count; i++)
			{
				_IA = (InfoArray)(_xInfoTensor[i]);
				if(_IA.InfoArrayList.Contains(obj))
				{
					nIa = _IA;
					return true;
				}
			}
			return false;
		}
		
		//Takes a current element in Y-tensor
		public bool TakeCrrntYVctr(object obj, out InfoArray nIa)
		{
			// Mirror of TakeCrrntXVctr over the Y runs.
			nIa = new InfoArray();
			InfoArray _IA = new InfoArray();
			for(int i = 0; i < _yInfoTensor.Count; i++)
			{
				_IA = (InfoArray)(_yInfoTensor[i]);
				if(_IA.InfoArrayList.Contains(obj))
				{
					nIa = _IA;
					return true;
				}
			}
			return false;
		}
	};
}
