/*
 * Option enums for ordering, partitioning, rule preference, orientation and the spring method.
 */
namespace IxvoTran.Layout;

#pragma warning disable CS1591

public enum OrderDirection
{
  Leftward = 0,
  Rightward = 1,
  Upward = 2,
  Downward = 3,
  NotSpecified = 4
}

public enum PartitionMethod
{
  BiconnectedComponents = 0,
  ShortestPath = 1,
  Custom = 2,
  LinkDensity = 3
}

public enum PreferredRules
{
  ConnectorRules = 0,
  NodeRules = 1
}

public enum SimpleOrientation
{
  LeftToRight = 0,
  RightToLeft = 1,
  BottomToTop = 2,
  TopToBottom = 3,
  None = 4
}

/// <summary>
/// Chooses between the classic spring model and the Fruchterman–Reingold variant.
/// </summary>
public enum SpringLayoutMethod
{
  Classic = 0,
  FruchtermanReingold = 1
}
