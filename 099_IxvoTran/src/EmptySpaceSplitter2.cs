/*
 * Cuts a free rectangle (EmptySpace) around an occupied rectangle inside it (Bounds) into at most
 * four free strips, one per side. Each kept strip is also recorded in a per-side list in the given
 * node's runtime data. Callers set Bounds and EmptySpace before calling a split method; both start
 * as RectangleF.Empty. The vertical split lets the left and right strips span the full free
 * height, while the horizontal split lets the above and below strips span the full free width.
 * LayoutSpace.SplitEmptySpaces replaces each free rectangle it splits with the returned strips.
 */
using System;
using System.Collections;
using System.Drawing;

internal class EmptySpaceSplitter2
{
    #region Vars

    private RectangleF bounds;
    private RectangleF emptySpace;

    #endregion

    #region Constructor

    public EmptySpaceSplitter2()
    {
        EmptySpace = RectangleF.Empty;
        Bounds = RectangleF.Empty;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns the kept strips in the order right, below, left, above. A strip survives only when
    /// both of its sides exceed emptySs; Math.Max raises a negative or tiny gap to exactly emptySs,
    /// which then fails the strict &gt; test. Example with emptySs 1, EmptySpace (0,0,100,50) and
    /// Bounds (20,10,40,20): right (60,0,40,50), below (20,30,40,20), left (0,0,20,50), above
    /// (20,0,40,10).
    /// </summary>
    public ArrayList SplitEmptySpaceVertical(ILayoutNode item, float emptySs)
    {
        object collection;
        ArrayList tempList = new ArrayList();
        ArrayList newObjectsCollection = new ArrayList();

        RectangleF spaceOne = new RectangleF(Bounds.Right, EmptySpace.Y, System.Math.Max(emptySs, EmptySpace.Right - Bounds.Right), EmptySpace.Height);

        if (spaceOne.Width > emptySs && spaceOne.Height > emptySs)
        {
            newObjectsCollection.Add(spaceOne);
            // Reads the node's list for this side, or starts a new list when none is stored. A
            // stored value that is not an ArrayList makes the cast throw InvalidCastException.
            if (!RuntimeDataAccess.TryGetRuntimeData(item, "Bottom", out collection)) tempList = new ArrayList();
            else tempList = (ArrayList)collection;

            // ArrayList.Contains uses RectangleF value equality, so the same strip is not listed
            // twice. The list is then written back so that a newly created list is kept.
            if (tempList.Count == 0 || !tempList.Contains(spaceOne))
            {
                tempList.Add(spaceOne);
            }

            RuntimeDataAccess.TrySetRuntimeData(item, "Bottom", tempList);
        }

        // The strip below covers only the occupied width; in this split the corner areas belong to
        // the full-height side strips.
        RectangleF spaceTwo = new RectangleF(Bounds.X, Bounds.Bottom, Bounds.Width, System.Math.Max(emptySs, EmptySpace.Bottom - Bounds.Bottom));
        if (spaceTwo.Height > emptySs && spaceTwo.Width > emptySs)
        {
            newObjectsCollection.Add(spaceTwo);
            if (!RuntimeDataAccess.TryGetRuntimeData(item, "Right", out collection)) tempList = new ArrayList();
            else tempList = (ArrayList)collection;

            if (tempList.Count == 0 || !tempList.Contains(spaceTwo))
            {
                tempList.Add(spaceTwo);
            }

            RuntimeDataAccess.TrySetRuntimeData(item, "Right", tempList);
        }

        RectangleF spaceThree = new RectangleF(EmptySpace.X, EmptySpace.Y, System.Math.Max(emptySs, Bounds.Left - EmptySpace.X), EmptySpace.Height);
        if (spaceThree.Width > emptySs && spaceThree.Height > emptySs)
        {
            newObjectsCollection.Add(spaceThree);
            if (!RuntimeDataAccess.TryGetRuntimeData(item, "Top", out collection)) tempList = new ArrayList();
            else tempList = (ArrayList)collection;

            if (tempList.Count == 0 || !tempList.Contains(spaceThree))
            {
                tempList.Add(spaceThree);
            }

            RuntimeDataAccess.TrySetRuntimeData(item, "Top", tempList);
        }

        RectangleF spaceFour = new RectangleF(Bounds.X, EmptySpace.Y, Bounds.Width, System.Math.Max(emptySs, Bounds.Top - EmptySpace.Y));
        if (spaceFour.Height > emptySs && spaceFour.Width > emptySs)
        {
            newObjectsCollection.Add(spaceFour);
            if (!RuntimeDataAccess.TryGetRuntimeData(item, "Left", out collection)) tempList = new ArrayList();
            else tempList = (ArrayList)collection;

            if (tempList.Count == 0 || !tempList.Contains(spaceFour))
            {
                tempList.Add(spaceFour);
            }

            RuntimeDataAccess.TrySetRuntimeData(item, "Left", tempList);
        }
        return newObjectsCollection;
    }

    /// <summary>
    /// Builds the same four strips with the corner areas moved: the right and left strips cover
    /// only the occupied height, while the below and above strips cover the full free width. With
    /// the earlier example this gives right (60,10,40,20), below (0,30,100,20), left (0,10,20,20)
    /// and above (0,0,100,10). The strips are recorded under the keys ending in Tensor.
    /// </summary>
    public ArrayList SplitEmptySpaceHorizontal(ILayoutNode item, float emptySs)
    {
        object collection;
        ArrayList tempList = new ArrayList();
        ArrayList newObjectsCollection = new ArrayList();

        RectangleF spaceOne = new RectangleF(Bounds.Right, Bounds.Y, System.Math.Max(emptySs, EmptySpace.Right - Bounds.Right), Bounds.Height);

        if (spaceOne.Width > emptySs && spaceOne.Height > emptySs)
        {
            newObjectsCollection.Add(spaceOne);
            if (!RuntimeDataAccess.TryGetRuntimeData(item, "BottomTensor", out collection)) tempList = new ArrayList();
            else tempList = (ArrayList)collection;

            if (tempList.Count == 0 || !tempList.Contains(spaceOne))
            {
                tempList.Add(spaceOne);
            }

            RuntimeDataAccess.TrySetRuntimeData(item, "BottomTensor", tempList);
        }

        RectangleF spaceTwo = new RectangleF(EmptySpace.X, Bounds.Bottom, EmptySpace.Width, System.Math.Max(emptySs, EmptySpace.Bottom - Bounds.Bottom));
        if (spaceTwo.Height > emptySs && spaceTwo.Width > emptySs)
        {
            newObjectsCollection.Add(spaceTwo);
            if (!RuntimeDataAccess.TryGetRuntimeData(item, "RightTensor", out collection)) tempList = new ArrayList();
            else tempList = (ArrayList)collection;

            if (tempList.Count == 0 || !tempList.Contains(spaceTwo))
            {
                tempList.Add(spaceTwo);
            }

            RuntimeDataAccess.TrySetRuntimeData(item, "RightTensor", tempList);
        }

        RectangleF spaceThree = new RectangleF(EmptySpace.X, Bounds.Y, System.Math.Max(emptySs, Bounds.Left - EmptySpace.X), Bounds.Height);
        if (spaceThree.Width > emptySs && spaceThree.Height > emptySs)
        {
            newObjectsCollection.Add(spaceThree);
            if (!RuntimeDataAccess.TryGetRuntimeData(item, "TopTensor", out collection)) tempList = new ArrayList();
            else tempList = (ArrayList)collection;

            if (tempList.Count == 0 || !tempList.Contains(spaceThree))
            {
                tempList.Add(spaceThree);
            }

            RuntimeDataAccess.TrySetRuntimeData(item, "TopTensor", tempList);
        }

        RectangleF spaceFour = new RectangleF(EmptySpace.X, EmptySpace.Y, EmptySpace.Width, System.Math.Max(emptySs, Bounds.Top - EmptySpace.Y));
        if (spaceFour.Height > emptySs && spaceFour.Width > emptySs)
        {
            newObjectsCollection.Add(spaceFour);
            if (!RuntimeDataAccess.TryGetRuntimeData(item, "LeftTensor", out collection)) tempList = new ArrayList();
            else tempList = (ArrayList)collection;

            if (tempList.Count == 0 || !tempList.Contains(spaceFour))
            {
                tempList.Add(spaceFour);
            }

            RuntimeDataAccess.TrySetRuntimeData(item, "LeftTensor", tempList);
        }
        return newObjectsCollection;
    }


    #endregion

    #region Properties

    /// <summary>
    /// Bounds is the occupied rectangle and EmptySpace the free rectangle it lies in. A side where
    /// Bounds reaches or passes the EmptySpace edge gets a clamped gap and produces no strip.
    /// </summary>
    public RectangleF Bounds { get => bounds; set => bounds = value; }
    public RectangleF EmptySpace { get => emptySpace; set => emptySpace = value; }

    #endregion

}
