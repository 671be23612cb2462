/*
 * Splits an empty-space rectangle around an obstacle rectangle into up to four smaller spaces and
 * stores each kept piece on the node under its direction key. Both methods read Bounds and
 * EmptySpace, which start as Rect.Empty, so the caller sets both first.
 * CalculEmptySpacesByDirections passes the overlap of an object with the space as Bounds, so
 * Bounds lies inside EmptySpace. The Height variant keeps full-height side strips; the Width
 * variant keeps full-width strips above and below.
 */
using System.Windows;
using IxvoTran.Diagramming;
using IxvoTran.Graphs;
using System;
using System.Collections.Generic;

namespace IxvoTran.Layout
{
	internal class Obstacle
	{
		#region Fields

		private Rect obstacle;
		private Rect emptySpace;

		#endregion

		#region Constructors

		public Obstacle()
		{
			emptySpace = Rect.Empty;
			obstacle = Rect.Empty;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Right and Left span the whole height of EmptySpace, while Down and Top span only the
		/// obstacle's width, so with Bounds inside EmptySpace the pieces do not overlap. Each kept
		/// piece is added once to the node's list under its key, and the caller receives all new
		/// pieces.
		/// </summary>
		public List<object> RecalculEmptySpacesHeight(INode node, double restriction)
		{
			#region Right
			object temp;
			List<object> freeces = new List<object>();
			Rect rightSpace;
			List<object> newSpaces = new List<object>();
			// When restriction is not negative, Math.Max stops the width from going negative when
			// there is no room. Such a piece then fails the strict test below: with restriction 1
			// and both right edges at 100, the width becomes 1 and the piece is dropped.
			rightSpace =
				new Rect(this.Bounds.Right,
						 this.EmptySpace.Y,
						 Math.Max(restriction, this.EmptySpace.Right - this.Bounds.Right),
						 this.EmptySpace.Height);
			if((rightSpace.Width > restriction) && (rightSpace.Height > restriction))
			{
				newSpaces.Add(rightSpace);
				// When the node has no Right list yet, a new one is made; an existing value must
				// be a List<object>. The list is written back with Set in both cases.
				if (!DataOperations.Get(node, "Right", out temp))
					freeces = new List<object>();
				else
					freeces = (List<object>)temp;
				if ((freeces.Count == 0) || !freeces.Contains(rightSpace))
					freeces.Add(rightSpace);

				DataOperations.Set(node, "Right", freeces);
			}
			#endregion

			#region Down
			Rect downSpace;
			downSpace =
				new Rect(this.Bounds.X,
						 this.Bounds.Bottom,
						 this.Bounds.Width,
						 Math.Max(restriction, this.EmptySpace.Bottom - this.Bounds.Bottom));
			if((downSpace.Height > restriction) && (downSpace.Width > restriction)) 
			{
				newSpaces.Add(downSpace);
				if(!DataOperations.Get(node, "Down", out temp))
					freeces = new List<object>();
				else
					freeces = (List<object>)temp;
				if((freeces.Count == 0) || !freeces.Contains(downSpace))
					freeces.Add(downSpace);

				DataOperations.Set(node, "Down", freeces);
			}
			#endregion

			#region Left
			Rect leftSpace;
			leftSpace =
				new Rect(this.EmptySpace.X,
						 this.EmptySpace.Y,
						 Math.Max(restriction, this.Bounds.Left - this.EmptySpace.X),
						 this.EmptySpace.Height);
			if((leftSpace.Width > restriction) && (leftSpace.Height > restriction))
			{
				newSpaces.Add(leftSpace);
				if(!DataOperations.Get(node, "Left", out temp))
					freeces = new List<object>();
				else
					freeces = (List<object>)temp;
				if ((freeces.Count == 0) || !freeces.Contains(leftSpace))
					freeces.Add(leftSpace);

				DataOperations.Set(node, "Left", freeces);
			}
			#endregion

			#region Top
			Rect upSpace;
			upSpace =
				new Rect(this.Bounds.X,
						 this.EmptySpace.Y,
						 this.Bounds.Width,
						 Math.Max(restriction, this.Bounds.Top - this.EmptySpace.Y));
			if((upSpace.Height > restriction) && (upSpace.Width > restriction))
			{
				newSpaces.Add(upSpace);
				if (!DataOperations.Get(node, "Top", out temp))
					freeces = new List<object>();
				else
					freeces = (List<object>)temp;
				if ((freeces.Count == 0) || !freeces.Contains(upSpace))
					freeces.Add(upSpace);

				DataOperations.Set(node, "Top", freeces);
			}
			#endregion

			return newSpaces;
		}

		/// <summary>
		/// Swaps the roles used by RecalculEmptySpacesHeight: Top and Bottom span the whole width
		/// of EmptySpace, while Right and Left span only the obstacle's height. An obstacle no
		/// taller than restriction therefore yields no side pieces.
		/// </summary>
		public List<object> RecalculEmptySpacesWidth(INode node, double restriction)
		{
			object temp;
			List<object> freeces = new List<object>();

			#region Right
			Rect rightSpace = new Rect(
				Bounds.Right, Bounds.Y,
				Math.Max(restriction, EmptySpace.Right - Bounds.Right),
				Bounds.Height);

			List<object> newSpaces =new List<object>();
			if(rightSpace.Width > restriction && 
				rightSpace.Height > restriction)
			{
				newSpaces.Add(rightSpace);
				if (!DataOperations.Get(node, "Right", out temp))
					freeces = new List<object>();
				else
					freeces = (List<object>)temp;
				if ((freeces.Count == 0) || !freeces.Contains(rightSpace))
					freeces.Add(rightSpace);

				DataOperations.Set(node, "Right", freeces);
			}
			#endregion
			
			#region Bottom
			// The bottom piece is stored under the key "Down", the same key the Height variant
			// uses.
			Rect downSpace = new Rect(
				EmptySpace.X, Bounds.Bottom, EmptySpace.Width,
				Math.Max(restriction, EmptySpace.Bottom - Bounds.Bottom));

			if(downSpace.Height > restriction && 
				downSpace.Width > restriction) 
			{
				newSpaces.Add(downSpace);
				if (!DataOperations.Get(node, "Down", out temp))
					freeces = new List<object>();
				else
					freeces = (List<object>)temp;
				if ((freeces.Count == 0) || !freeces.Contains(downSpace))
					freeces.Add(downSpace);

				DataOperations.Set(node, "Down", freeces);
			}
			#endregion
			
			#region Left
			Rect leftSpace = new Rect(
				EmptySpace.X, Bounds.Y,
				Math.Max(restriction, Bounds.Left - EmptySpace.X),
				Bounds.Height);

			if(leftSpace.Width > restriction && 
				leftSpace.Height > restriction)
			{
				newSpaces.Add(leftSpace);
				if (!DataOperations.Get(node, "Left", out temp))
					freeces = new List<object>();
				else
					freeces = (List<object>)temp;
				if ((freeces.Count == 0) || !freeces.Contains(leftSpace))
					freeces.Add(leftSpace);

				DataOperations.Set(node, "Left", freeces);
			}
			#endregion
			
			#region Top
			// The top piece starts at the top-left corner of EmptySpace and reaches down to the
			// obstacle.
			Rect upSpace = new Rect(
				EmptySpace.X, EmptySpace.Y, EmptySpace.Width,
				Math.Max(restriction, Bounds.Top - EmptySpace.Y));

			if(upSpace.Height > restriction &&
				upSpace.Width > restriction) 
			{
				newSpaces.Add(upSpace);
				if (!DataOperations.Get(node, "Top", out temp))
					freeces = new List<object>();
				else
					freeces = (List<object>)temp;
				if ((freeces.Count == 0) || !freeces.Contains(upSpace))
					freeces.Add(upSpace);

				DataOperations.Set(node, "Top", freeces);
			}
			#endregion

			return newSpaces;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Holds the obstacle rectangle; both properties start as Rect.Empty.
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


		#endregion
	}
}
