/*
 * Builds flow-layout bend rules in one rules table, each mapping a key of node type, link type, an
 * optional direction marker and an optional second node type to a list of OrderDirection values.
 * Every public AddBendRule, AddIncomingBendRule and AddOutgoingBendRule overload only forwards to
 * one of three private builders. Each builder normalises its single-value or array arguments
 * through GetValues, walks every combination and stores the directions under a key made by nested
 * BuildKey calls. NodeRules and ConnectorRules are built over this same table. PreferredRules
 * stores which of those two sets is preferred.
 */
using IxvoTran.Diagramming;
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Layout;

/// <summary>
/// A flow layout rule set.
/// </summary>
public class FlowLayoutRules : LayoutRules
{
    /// <summary>
    /// Node-level traits, created in the constructor over this object's rules table.
    /// </summary>
    NodeRules nodeCollection;
    ConnectorRules linkCollection;

    public FlowLayoutRules()
    {
        // Both helpers receive this object's rules table rather than their own. A trait written
        // through NodeRules.MainConnectorOrientation or ConnectorRules.HorizontalBendOrientation
        // therefore lands in the same table as the bend rules below.
        nodeCollection = new NodeRules(rules);
        linkCollection = new ConnectorRules(rules);

        // Writes the preference into the table explicitly, so GetLayoutRule finds a stored value
        // from the start instead of the getter falling back.
        this.PreferredRules = IxvoTran.Layout.PreferredRules.ConnectorRules;
    }

    /// <summary>
    /// Stores the argument as given, so passing true records true under the trait key.
    /// </summary>
    public bool UseRuleManagedLinkBend(bool ruleManaged)
    {
        // Returns whatever AddLayoutRule reports for this write; nothing else is checked here.
        return AddLayoutRule(FlowLayoutTraits.UseRuleManagedLinkBend, ruleManaged);
    }

    #region LayoutRules

    #region AddBendRules

    /// <summary>
    /// All six AddBendRule overloads pass their arguments straight to AddBendRuleImpl, which stores
    /// one entry per node-type/link-type pair with no direction marker. For example, ("A",
    /// {"L1","L2"}, Downward) stores BuildKey("A","L1") and BuildKey("A","L2"), both mapped to a
    /// list holding Downward.
    /// </summary>
    public bool AddBendRule(string nodeType, string linkType, OrderDirection direction)
    {
        return AddBendRuleImpl(nodeType, linkType, direction);
    }

    public bool AddBendRule(string nodeType, string linkType, OrderDirection[] directions)
    {
        return AddBendRuleImpl(nodeType, linkType, directions);
    }

    public bool AddBendRule(string[] nodeTypes, string linkType, OrderDirection direction)
    {
        return AddBendRuleImpl(nodeTypes, linkType, direction);
    }

    public bool AddBendRule(string[] nodeTypes, string linkType, OrderDirection[] directions)
    {
        return AddBendRuleImpl(nodeTypes, linkType, directions);
    }

    public bool AddBendRule(string nodeType, string[] linkTypes, OrderDirection direction)
    {
        return AddBendRuleImpl(nodeType, linkTypes, direction);
    }

    public bool AddBendRule(string nodeType, string[] linkTypes, OrderDirection[] directions)
    {
        return AddBendRuleImpl(nodeType, linkTypes, directions);
    }

    /// <summary>
    /// Incoming overloads pass true, so AddLinkConstraintImpl nests each node/link key inside
    /// FlowLayoutTraits.DestType, recording the given node type as the link's destination. These
    /// forms add no origin node type to the key.
    /// </summary>
    public bool AddIncomingBendRule(string destNodeType, string linkType, OrderDirection direction)
    {
        return AddLinkConstraintImpl(true, destNodeType, linkType, direction);
    }

    public bool AddIncomingBendRule(string destNodeType, string linkType, OrderDirection[] directions)
    {
        return AddLinkConstraintImpl(true, destNodeType, linkType, directions);
    }

    public bool AddIncomingBendRule(string[] destNodeTypes, string linkType, OrderDirection direction)
    {
        return AddLinkConstraintImpl(true, destNodeTypes, linkType, direction);
    }

    public bool AddIncomingBendRule(string[] destNodeTypes, string linkType, OrderDirection[] directions)
    {
        return AddLinkConstraintImpl(true, destNodeTypes, linkType, directions);
    }

    public bool AddIncomingBendRule(string destNodeType, string[] linkTypes, OrderDirection direction)
    {
        return AddLinkConstraintImpl(true, destNodeType, linkTypes, direction);
    }

    public bool AddIncomingBendRule(string destNodeType, string[] linkTypes, OrderDirection[] directions)
    {
        return AddLinkConstraintImpl(true, destNodeType, linkTypes, directions);
    }

    /// <summary>
    /// With arrays on both sides the key count is the product: two destination types and three link
    /// types give six keys, all holding the same direction list.
    /// </summary>
    public bool AddIncomingBendRule(string[] destNodeTypes, string[] linkTypes, OrderDirection direction)
    {
        return AddLinkConstraintImpl(true, destNodeTypes, linkTypes, direction);
    }

    public bool AddIncomingBendRule(string[] destNodeTypes, string[] linkTypes, OrderDirection[] directions)
    {
        return AddLinkConstraintImpl(true, destNodeTypes, linkTypes, directions);
    }

    /// <summary>
    /// Forms that also take an origin node type go to AddDualConstraintImpl, which nests one more
    /// level: BuildKey(BuildKey(BuildKey(dest, link), DestType), origin).
    /// </summary>
    public bool AddIncomingBendRule(string destNodeType, string linkType, string originNodeType,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(true, destNodeType, linkType, originNodeType, direction);
    }

    public bool AddIncomingBendRule(string destNodeType, string linkType, string originNodeType,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(true, destNodeType, linkType, originNodeType, directions);
    }

    public bool AddIncomingBendRule(string[] destNodeTypes, string linkType, string originNodeType,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(true, destNodeTypes, linkType, originNodeType, direction);
    }

    public bool AddIncomingBendRule(string[] destNodeTypes, string linkType, string originNodeType,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(true, destNodeTypes, linkType, originNodeType, directions);
    }

    public bool AddIncomingBendRule(string destNodeType, string[] linkTypes, string originNodeType,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(true, destNodeType, linkTypes, originNodeType, direction);
    }

    public bool AddIncomingBendRule(string destNodeType, string[] linkTypes, string originNodeType,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(true, destNodeType, linkTypes, originNodeType, directions);
    }

    public bool AddIncomingBendRule(string[] destNodeTypes, string[] linkTypes, string originNodeType,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(true, destNodeTypes, linkTypes, originNodeType, direction);
    }

    public bool AddIncomingBendRule(string[] destNodeTypes, string[] linkTypes, string originNodeType,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(true, destNodeTypes, linkTypes, originNodeType, directions);
    }

    public bool AddIncomingBendRule(string destNodeType, string linkType, string[] originNodeTypes,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(true, destNodeType, linkType, originNodeTypes, direction);
    }

    public bool AddIncomingBendRule(string destNodeType, string linkType, string[] originNodeTypes,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(true, destNodeType, linkType, originNodeTypes, directions);
    }

    public bool AddIncomingBendRule(string[] destNodeTypes, string linkType, string[] originNodeTypes,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(true, destNodeTypes, linkType, originNodeTypes, direction);
    }

    public bool AddIncomingBendRule(string[] destNodeTypes, string linkType, string[] originNodeTypes,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(true, destNodeTypes, linkType, originNodeTypes, directions);
    }

    public bool AddIncomingBendRule(string destNodeType, string[] linkTypes, string[] originNodeTypes,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(true, destNodeType, linkTypes, originNodeTypes, direction);
    }

    public bool AddIncomingBendRule(string destNodeType, string[] linkTypes, string[] originNodeTypes,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(true, destNodeType, linkTypes, originNodeTypes, directions);
    }

    public bool AddIncomingBendRule(string[] destNodeTypes, string[] linkTypes, string[] originNodeTypes,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(true, destNodeTypes, linkTypes, originNodeTypes, direction);
    }

    /// <summary>
    /// The widest form stores dest × link × origin keys, so arrays of 2, 2 and 3 items give twelve
    /// entries. An empty array on any side stores none and still returns true.
    /// </summary>
    public bool AddIncomingBendRule(string[] destNodeTypes, string[] linkTypes, string[] originNodeTypes,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(true, destNodeTypes, linkTypes, originNodeTypes, directions);
    }


    /// <summary>
    /// Outgoing overloads pass false, so the marker wrapped around BuildKey(origin, link) is
    /// FlowLayoutTraits.OriginType. This keeps these keys apart from incoming rules on the same
    /// node and link types.
    /// </summary>
    public bool AddOutgoingBendRule(string originNodeType, string linkType, OrderDirection direction)
    {
        return AddLinkConstraintImpl(false, originNodeType, linkType, direction);
    }

    public bool AddOutgoingBendRule(string originNodeType, string linkType, OrderDirection[] directions)
    {
        return AddLinkConstraintImpl(false, originNodeType, linkType, directions);
    }

    public bool AddOutgoingBendRule(string[] originNodeTypes, string linkType, OrderDirection direction)
    {
        return AddLinkConstraintImpl(false, originNodeTypes, linkType, direction);
    }

    public bool AddOutgoingBendRule(string[] originNodeTypes, string linkType, OrderDirection[] directions)
    {
        return AddLinkConstraintImpl(false, originNodeTypes, linkType, directions);
    }

    public bool AddOutgoingBendRule(string originNodeType, string[] linkTypes, OrderDirection direction)
    {
        return AddLinkConstraintImpl(false, originNodeType, linkTypes, direction);
    }

    public bool AddOutgoingBendRule(string originNodeType, string[] linkTypes, OrderDirection[] directions)
    {
        return AddLinkConstraintImpl(false, originNodeType, linkTypes, directions);
    }

    public bool AddOutgoingBendRule(string[] originNodeTypes, string[] linkTypes, OrderDirection direction)
    {
        return AddLinkConstraintImpl(false, originNodeTypes, linkTypes, direction);
    }

    public bool AddOutgoingBendRule(string[] originNodeTypes, string[] linkTypes, OrderDirection[] directions)
    {
        return AddLinkConstraintImpl(false, originNodeTypes, linkTypes, directions);
    }

    /// <summary>
    /// The third type is the destination, added after the OriginType marker:
    /// BuildKey(BuildKey(BuildKey(origin, link), OriginType), dest). As in the incoming forms, the
    /// first node type is the one the marker describes: the destination for incoming rules and the
    /// origin for outgoing ones.
    /// </summary>
    public bool AddOutgoingBendRule(string originNodeType, string linkType, string destNodeType,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(false, originNodeType, linkType, destNodeType, direction);
    }

    public bool AddOutgoingBendRule(string originNodeType, string linkType, string destNodeType,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(false, originNodeType, linkType, destNodeType, directions);
    }

    public bool AddOutgoingBendRule(string[] originNodeTypes, string linkType, string destNodeType,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(false, originNodeTypes, linkType, destNodeType, direction);
    }

    public bool AddOutgoingBendRule(string[] originNodeTypes, string linkType, string destNodeType,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(false, originNodeTypes, linkType, destNodeType, directions);
    }

    public bool AddOutgoingBendRule(string originNodeType, string[] linkTypes, string destNodeType,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(false, originNodeType, linkTypes, destNodeType, direction);
    }

    public bool AddOutgoingBendRule(string originNodeType, string[] linkTypes, string destNodeType,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(false, originNodeType, linkTypes, destNodeType, directions);
    }

    public bool AddOutgoingBendRule(string[] originNodeTypes, string[] linkTypes, string destNodeType,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(false, originNodeTypes, linkTypes, destNodeType, direction);
    }

    public bool AddOutgoingBendRule(string[] originNodeTypes, string[] linkTypes, string destNodeType,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(false, originNodeTypes, linkTypes, destNodeType, directions);
    }

    public bool AddOutgoingBendRule(string originNodeType, string linkType, string[] destNodeTypes,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(false, originNodeType, linkType, destNodeTypes, direction);
    }

    public bool AddOutgoingBendRule(string originNodeType, string linkType, string[] destNodeTypes,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(false, originNodeType, linkType, destNodeTypes, directions);
    }

    public bool AddOutgoingBendRule(string[] originNodeTypes, string linkType, string[] destNodeTypes,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(false, originNodeTypes, linkType, destNodeTypes, direction);
    }

    public bool AddOutgoingBendRule(string[] originNodeTypes, string linkType, string[] destNodeTypes,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(false, originNodeTypes, linkType, destNodeTypes, directions);
    }

    public bool AddOutgoingBendRule(string originNodeType, string[] linkTypes, string[] destNodeTypes,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(false, originNodeType, linkTypes, destNodeTypes, direction);
    }

    public bool AddOutgoingBendRule(string originNodeType, string[] linkTypes, string[] destNodeTypes,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(false, originNodeType, linkTypes, destNodeTypes, directions);
    }

    public bool AddOutgoingBendRule(string[] originNodeTypes, string[] linkTypes, string[] destNodeTypes,
        OrderDirection direction)
    {
        return AddDualConstraintImpl(false, originNodeTypes, linkTypes, destNodeTypes, direction);
    }

    public bool AddOutgoingBendRule(string[] originNodeTypes, string[] linkTypes, string[] destNodeTypes,
        OrderDirection[] directions)
    {
        return AddDualConstraintImpl(false, originNodeTypes, linkTypes, destNodeTypes, directions);
    }


    /// <summary>
    /// Here linkTypes holds the first argument, which every AddBendRule overload fills with node
    /// types, and nodeTypes holds the second, the link types. Each key is therefore
    /// BuildKey(nodeType, linkType), the same first two parts the constraint builders use.
    /// </summary>
    bool AddBendRuleImpl(object unit1, object unit2, object dirs)
    {
        ArrayList linkTypes = GetValues(unit1);
        object keys;
        ArrayList nodeTypes = GetValues(unit2);
        // One directions list is built, and that same instance is stored under every key in the
        // loops, so changing it later through one entry changes them all.
        ArrayList desirableResult = GetValues(dirs);

        // foreach casts each element to string; string and string[] inputs always satisfy that
        // cast.
        foreach (string n in linkTypes)
        {
            foreach (string lr in nodeTypes)
            {
                keys = BuildKey(n, lr);  //key building
                // Stops at the first write AddLayoutRule rejects and returns false; pairs stored
                // earlier in the loops stay in the table.
                if (!AddLayoutRule(keys, desirableResult))
                    return false;
            }
        }
        // Also reached when either list is empty, in which case nothing was stored.
        return true;
    }


    /// <summary>
    /// directed true means the node type is the link's destination (incoming rule), and false means
    /// it is the origin (outgoing rule). Only the marker nested into the key differs between the
    /// two.
    /// </summary>
    bool AddLinkConstraintImpl(bool directed, object nodeType, object linkType, object dirs)
    {
        ArrayList linkTypes = GetValues(linkType);
        ArrayList nodeTypes = GetValues(nodeType);
        object keys, finalKey;
        ArrayList desirableResult = GetValues(dirs);

        foreach (string n in nodeTypes)
        {
            foreach (string lr in linkTypes)
            {
                // The inner key pairs node type with link type, for example BuildKey("N","L"); the
                // marker is then nested around it rather than added as a flat third part.
                keys = BuildKey(n, lr);  // key building

                if (directed)
                    finalKey = BuildKey(keys, FlowLayoutTraits.DestType);
                else
                    finalKey = BuildKey(keys, FlowLayoutTraits.OriginType);

                // Same early exit as AddBendRuleImpl: a rejected write returns false, and earlier
                // combinations are kept.
                if (!AddLayoutRule(finalKey, desirableResult))
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// node2Type is the node at the link's other end: the origin for incoming rules, the
    /// destination for outgoing ones.
    /// </summary>
    bool AddDualConstraintImpl(bool directed, object nodeType, object linkType, object node2Type, object dirs)
    {
        ArrayList nodeTypes = GetValues(nodeType);
        object keys, directedKeys, directedKeysOrigin;
        ArrayList linkTypes = GetValues(linkType);
        ArrayList otherNodeTypes = GetValues(node2Type);

        ArrayList desirableResult = GetValues(dirs);

        foreach (string n in nodeTypes)
        {
            foreach (string lr in linkTypes)
            {
                keys = BuildKey(n, lr);  //key building

                if (directed)
                    directedKeys = BuildKey(keys, FlowLayoutTraits.DestType);
                else
                    directedKeys = BuildKey(keys, FlowLayoutTraits.OriginType);

                // Stores one entry per other-end type. For example, origin types {"S1","S2"} under
                // an incoming rule for ("D","L") give BuildKey(k,"S1") and BuildKey(k,"S2"), where
                // k = BuildKey(BuildKey("D","L"), DestType).
                foreach (string key in otherNodeTypes)
                {
                    directedKeysOrigin = BuildKey(directedKeys, key);

                    // Returns false at the first rejected write; combinations stored before it
                    // remain.
                    if (!AddLayoutRule(directedKeysOrigin, desirableResult))
                        return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Turns a single value or an array into an ArrayList so the builders can loop the same way
    /// over both. "A" becomes ["A"], {"A","B"} becomes ["A","B"] and Downward becomes [Downward].
    /// </summary>
    ArrayList GetValues(object values)
    {
        ArrayList valuesAsArray = new ArrayList();

        // An ArrayList argument is returned as the same instance, not copied; none of the later
        // checks can match it, so it passes through unchanged.
        if (values is ArrayList)
            valuesAsArray = (ArrayList)values;
        if (values is string[])
            valuesAsArray.AddRange((string[])values);
        // OrderDirection arrives boxed as object, so the is test matches the enum value itself.
        if (values is string || values is OrderDirection)
            valuesAsArray.Add(values);
        if (values is OrderDirection[])
            valuesAsArray.AddRange((OrderDirection[])values);

        // Null or any other type matches none of the checks and yields an empty list, so the
        // calling builder stores nothing and returns true.
        return valuesAsArray;
    }

    #endregion


    #region Settings

    /// <summary>
    /// Selects which set of rules (Node/Connector) will be observed when both concern a specific <see cref="Node"/>-type/<see cref="Link"/>-type pair. 
    /// </summary>
    public PreferredRules PreferredRules
    {
        get
        {
            // The cast unboxes, so a stored value that cannot be unboxed to PreferredRules throws
            // InvalidCastException instead of falling back.
            if (GetLayoutRule(FlowLayoutTraits.PreferredRules, out object value))
                return (PreferredRules)value;
            // Reached when GetLayoutRule finds nothing; the constructor stores ConnectorRules, so
            // this default matches the initial state.
            return PreferredRules.ConnectorRules;
        }
        // The setter ignores the result of AddLayoutRule.
        set { AddLayoutRule(FlowLayoutTraits.PreferredRules, value); }
    }


    /// <summary>
    /// Gets the node rules.
    /// </summary>
    /// <value>The node rules.</value>
    public NodeRules NodeRules
    {
        get { return nodeCollection; }
        // Replacing the helper only swaps this reference. Traits already written stay in the
        // table, and later reads go through whatever table the new instance was built on.
        set { nodeCollection = value; }
    }

    /// <summary>
    /// Gets the connector rules.
    /// </summary>
    /// <value>The connectors rules.</value>
    public ConnectorRules ConnectorRules
    {
        get { return linkCollection; }
        // As with NodeRules, the setter swaps the reference without copying or clearing stored
        // traits.
        set { linkCollection = value; }
    }

    #endregion
    #endregion
}
