/*
 * Holds the options that SwimlaneLayout.Arrange reads. The defaults are vertical orientation and
 * straight direction, with zero distances and margins, every flag off and no grid.
 */
using System.Windows;

namespace IxvoTran.Layout;

[Access(AccessType.Public)]
class SwimlaneLayoutInfo
{
    public SwimlaneLayoutInfo()
    {
        this._orientation = Orientation.Vertical;
        this._direction = Direction.Straight;
    }

    public Orientation Orientation
    {
        get => this._orientation;
        set => this._orientation = value;
    }

    public Direction Direction
    {
        get => this._direction;
        set => this._direction = value;
    }

    public ISwimlaneGrid? SwimlaneGrid
    {
        get => this._swimlaneGrid;
        set => this._swimlaneGrid = value;
    }

    /// <summary>
    /// Width is the left offset and Height the top offset added to every node position; both are
    /// also copied to the grid's margins.
    /// </summary>
    public Size Margins
    {
        get => this._margins;
        set => this._margins = value;
    }

    /// <summary>
    /// Added to each lane's thickness; it is also the thickness given to lanes with no nodes when
    /// they are not collapsed.
    /// </summary>
    public double LaneDistance
    {
        get => this._laneDistance;
        set => this._laneDistance = value;
    }

    /// <summary>
    /// Added to each layer's extent along the lanes.
    /// </summary>
    public double NodeDistance
    {
        get => this._nodeDistance;
        set => this._nodeDistance = value;
    }

    public bool CollapseEmptyLanes
    {
        get => this._collapseEmptyLanes;
        set => this._collapseEmptyLanes = value;
    }

    public bool CompactNodes
    {
        get => this._compactNodes;
        set => this._compactNodes = value;
    }

    /// <summary>
    /// Takes effect only when a grid is set and has a row (horizontal) or column (vertical) for
    /// every lane.
    /// </summary>
    public bool KeepLaneSizes
    {
        get => this._keepLaneSizes;
        set => this._keepLaneSizes = value;
    }

    /// <summary>
    /// True assigns layers with LayerDistributor.ApplyCustomOrder instead of
    /// LayerDistributor.Distribute.
    /// </summary>
    public bool CustomSortOrder
    {
        get => this._customSortOrder;
        set => this._customSortOrder = value;
    }

    private Orientation _orientation;

    private Direction _direction;

    private ISwimlaneGrid? _swimlaneGrid;

    private Size _margins;

    private double _laneDistance;

    private double _nodeDistance;

    private bool _collapseEmptyLanes;

    private bool _compactNodes;

    private bool _keepLaneSizes;

    private bool _customSortOrder;
}
