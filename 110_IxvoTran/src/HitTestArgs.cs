/*
 * Holds the values of one hit test in the lane layout: the date range, the exact time, the all-day
 * flag, the mouse point, the resource and its path, and a lane number. Every value is set by a
 * constructor and is read-only afterward.
 */
using System;
using IxvoTran.Scheduling;
using WDrawing = System.Drawing;

/// <summary>
/// Groups hit-test parameters in the lane layout.
/// </summary>
sealed class HitTestArgs
{
    /// <summary>
    /// Stays null when the first constructor is used; only the second constructor sets it.
    /// </summary>
    private HitTestContext info;
    private DateTime date;
    private DateTime endDate;
    private DateTime exactDate;
    private bool allDay;
    private WDrawing.Point mouse;
    private Resource resource;
    private ResourceCollection2 resourcePath;
    private int listLane;

    public HitTestArgs(DateTime date,
        DateTime endDate,
        DateTime exactDate,
        bool allDay,
        WDrawing.Point mouse,
        Resource resource,
        ResourceCollection2 resourcePath,
        int listLane)
    {
        this.date = date;
        this.endDate = endDate;
        this.exactDate = exactDate;
        this.allDay = allDay;
        this.mouse = mouse;
        this.resource = resource;
        this.resourcePath = resourcePath;
        this.listLane = listLane;
    }

    /// <summary>
    /// Chains to the first constructor and then stores the hit-test context through the private
    /// setter.
    /// </summary>
    public HitTestArgs(DateTime date,
        DateTime endDate,
        DateTime exactDate,
        bool allDay,
        WDrawing.Point mouse,
        Resource resource,
        ResourceCollection2 resourcePath,
        int listLane,
        HitTestContext info)
        : this(date, endDate, exactDate, allDay, mouse,
        resource, resourcePath, listLane)
    {
        HitTestInfo = info;
    }

    public DateTime Date
    {
        get { return date; }
    }

    public DateTime EndDate
    {
        get { return endDate; }
    }

    public DateTime ExactDate
    {
        get { return exactDate; }
    }

    public Boolean AllDay
    {
        get { return allDay; }
    }

    public WDrawing.Point Mouse
    {
        get { return mouse; }
    }

    public Resource Resource
    {
        get { return resource; }
    }

    public ResourceCollection2 ResourcePath
    {
        get { return resourcePath; }
    }

    public int ListLane
    {
        get { return listLane; }
    }

    public HitTestContext HitTestInfo
    {
        get { return info; }
        private set { info = value; }
    }
}
