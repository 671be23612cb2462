namespace IxvoTran.Layout;

// Written from its callers (LayoutRules, FlowLayoutRules, NodeRules); stands in no other part.
/// <summary>
/// Keys of the flow layout's rules and of the node traits its rules read.
/// </summary>
public enum FlowLayoutTraits
{
  BaseNodeName,
  UseRuleManagedLinkBend,
  OriginType,
  DestType,
  PreferredRules,
  SubgroupsOrientation,
  SpaceDisconnectedGroups
}
