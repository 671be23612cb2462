/*
 * Holds one input and many outputs of a hit test. The constructor sets every output to a miss:
 * result Nowhere, DateTime.MinValue for all dates, empty rectangles, null item and resource, empty
 * text, and -1 for both index and lane. The code doing the test overwrites whichever values it
 * finds, and ShouldStop is a flag it can raise and read back. TestItems is fixed at construction
 * and is the only value that cannot be changed afterwards.
 */
using System;
using System.Drawing;


internal class HitTestContext
{
    HitTestResult result;

    DateTime date;
    DateTime endDate;
    DateTime exactDate;
    IxvoTran.Scheduling.Item item;
    Rectangle bounds;
    bool globalItemBounds;
    Rectangle itemBounds;
    Rectangle itemBoundsNoBands;
    IxvoTran.Scheduling.Resource resource;
    ResourceCollection2 resourcePath;
    string text;
    int index;
    bool stop;
    bool testItems;
    int listLane;

    /// <summary>
    /// The parameterless form turns item testing on.
    /// </summary>
    public HitTestContext() : this(true)
    {
    }

    public HitTestContext(bool testItems)
    {
        date = DateTime.MinValue;
        endDate = DateTime.MinValue;
        exactDate = DateTime.MinValue;
        item = null;
        result = HitTestResult.Nowhere;
        bounds = Rectangle.Empty;
        globalItemBounds = false;
        itemBounds = Rectangle.Empty;
        itemBoundsNoBands = Rectangle.Empty;
        resource = null;
        resourcePath = null;
        // Text starts as an empty string, not null, so readers can use it without a null check.
        text = "";
        // -1 marks "no index" and "no lane". Once a lane is set, the ListLane setter cannot bring
        // it back to -1.
        index = -1;
        listLane = -1;
        
        stop = false;
        this.testItems = testItems;
    }

    public HitTestResult Result
    {
        get { return result; }
        set { result = value; }
    }

    public DateTime Date
    {
        get { return date; }
        set { date = value; }
    }

    public DateTime EndDate
    {
        get { return endDate; }
        set { endDate = value; }
    }

    public DateTime ExactDate
    {
        get { return exactDate; }
        set { exactDate = value; }
    }

    public IxvoTran.Scheduling.Item Item
    {
        get { return item; }
        set { item = value; }
    }

    public bool GlobalItemBounds
    {
        get { return globalItemBounds; }
        set { globalItemBounds = value; }
    }

    public Rectangle Bounds
    {
        get { return bounds; }
        set { bounds = value; }
    }

    public Rectangle ItemBounds
    {
        get { return itemBounds; }
        set { itemBounds = value; }
    }

    public Rectangle ItemBoundsNoBands
    {
        get { return itemBoundsNoBands; }
        set { itemBoundsNoBands = value; }
    }

    public IxvoTran.Scheduling.Resource Resource
    {
        get { return resource; }
        set { resource = value; }
    }

    public ResourceCollection2 ResourcePath
    {
        get { return resourcePath; }
        set { resourcePath = value; }
    }

    public string Text
    {
        get { return text; }
        set { text = value; }
    }

    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    public bool ShouldStop
    {
        get { return stop; }
        set { stop = value; }
    }

    /// <summary>
    /// Read-only, so the choice made in the constructor holds for the whole life of the context.
    /// </summary>
    public bool TestItems
    {
        get
        {
            return testItems;
        }
    }

    public int ListLane
    {
        get { return listLane; }
        // Negative values are ignored rather than stored. For example, setting 3 and then -1
        // leaves 3, so a lane, once found, can only be replaced by another non-negative lane.
        set
        {
            if (value < 0)
                return;
            listLane = value;
        }
    }
}
