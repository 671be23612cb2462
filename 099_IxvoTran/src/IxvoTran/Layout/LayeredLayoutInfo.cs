/*
 * Holds the settings for a layered layout: orientation and direction, spacing between layers and
 * nodes, limits on duration and permutation count, link-reversal and layer-ordering switches,
 * optional From and To nodes, and a statistics object. Both constructors give the same defaults
 * for the search options. The second takes orientation and spacing from the caller, while the
 * first uses vertical, 25, 20 and 5 by 5. Each property is a plain get/set over its field, except
 * MaxNumberOfPermutations, which clamps, and Statistics, which has only a getter.
 */
using Windows.Foundation;

namespace IxvoTran.Layout
{
  [Access(AccessType.Internal)]
  internal class LayeredLayoutInfo
  {
    Orientation fOrientation;
    Direction fDirection;
    double fLayerSeparation;
    double fSeparation;
    Size fNodeSeparation;

    bool fCalcSplineControlPoints;
    double fPortionOfLinksToReverse;
    long fMaxDuration;
    int fMaxNumberOfPermutations;
    bool fReverseLinksPartially;
    bool fOrderLayers;
    bool fStartVerticalPasses;
    LayeredLayoutStatistics fStatistics;
    bool fSwitchDirectionAllowed;
    /// <summary>
    /// Neither constructor assigns this field, so it starts as false, the bool default.
    /// </summary>
    bool fSwitchOrientationAllowed;
    /// <summary>
    /// Neither constructor assigns these two fields, so From and To are null until a caller sets
    /// them.
    /// </summary>
    INode fNodeFrom;
    INode fNodeTo;

    public LayeredLayoutInfo()
    {
      fOrientation = Orientation.Vertical;
      fDirection = Direction.TopToBottom;
      fLayerSeparation = 25;
      fSeparation = 20;
      fNodeSeparation = new Size(5, 5);

      fCalcSplineControlPoints = false;
      fPortionOfLinksToReverse = 1;
      fMaxDuration = 10000;
      fMaxNumberOfPermutations = 5;
      fReverseLinksPartially = true;
      fOrderLayers = false;
      fStartVerticalPasses = false;
      fSwitchDirectionAllowed = false;
      // Created once per instance; Statistics has no setter, so this reference cannot be replaced
      // from outside.
      fStatistics = new LayeredLayoutStatistics();
    }

    public LayeredLayoutInfo(
      Orientation orien,
      double layerSep, double sep,
      Size nodeSep)
    {
      fOrientation = orien;
      // Direction is not a constructor parameter, so it starts as TopToBottom even when a
      // horizontal orientation is passed in.
      fDirection = Direction.TopToBottom;
      fLayerSeparation = layerSep;
      fSeparation = sep;
      fNodeSeparation = nodeSep;

      fCalcSplineControlPoints = false;
      fPortionOfLinksToReverse = 1;
      fMaxDuration = 10000;
      fMaxNumberOfPermutations = 5;
      fReverseLinksPartially = true;
      fOrderLayers = false;
      fStartVerticalPasses = false;
      fSwitchDirectionAllowed = false;
      fStatistics = new LayeredLayoutStatistics();
    }

    public Orientation Orientation
    {
      get { return fOrientation; }
      set { fOrientation = value; }
    }

    public Direction Direction
    {
      get { return fDirection; }
      set { fDirection = value; }
    }

    public double LayerSeparation
    {
      get { return fLayerSeparation; }
      set { fLayerSeparation = value; }
    }

    public double Separation
    {
      get { return fSeparation; }
      set { fSeparation = value; }
    }

    public Size NodeSeparation
    {
      get { return fNodeSeparation; }
      set { fNodeSeparation = value; }
    }

    public bool CalcSplineControlPoints
    {
      get { return fCalcSplineControlPoints; }
      set { fCalcSplineControlPoints = value; }
    }

    public int MaxNumberOfPermutations
    {
      get { return fMaxNumberOfPermutations; }
      // Negative values are stored as zero, so setting -3 stores 0; there is no upper bound.
      set { fMaxNumberOfPermutations = value < 0 ? 0 : value; }
    }

    public double PortionOfLinksToReverse
    {
      get { return fPortionOfLinksToReverse; }
      // The value is stored as given, with no range check, unlike MaxNumberOfPermutations.
      set { fPortionOfLinksToReverse = value; }
    }

    public long MaxDuration
    {
      get { return fMaxDuration; }
      // Any long is accepted here, including zero or negative values.
      set { fMaxDuration = value; }
    }

    public bool ReverseLinksPartially
    {
      get { return fReverseLinksPartially; }
      set { fReverseLinksPartially = value; }
    }

    public bool OrderLayers
    {
      get { return fOrderLayers; }
      set { fOrderLayers = value; }
    }

    public LayeredLayoutStatistics Statistics
    {
      get { return fStatistics; }
    }

    public bool SwitchOrientationAllowed
    {
      get { return fSwitchOrientationAllowed; }
      set { fSwitchOrientationAllowed = value; }
    }

    public bool StartVerticalPasses
    {
      get { return fStartVerticalPasses; }
      set { fStartVerticalPasses = value; }
    }

    public bool SwitchDirectionAllowed
    {
      get { return fSwitchDirectionAllowed; }
      set { fSwitchDirectionAllowed = value; }
    }

    public INode From
    {
      get { return fNodeFrom; }
      set { fNodeFrom = value; }
    }

    public INode To
    {
      get { return fNodeTo; }
      set { fNodeTo = value; }
    }
  }
}
