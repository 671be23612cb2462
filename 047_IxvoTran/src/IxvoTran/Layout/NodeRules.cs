/*
 * Exposes node-level layout traits as typed properties over a rules table passed in at
 * construction. FlowLayoutRules gives the same table to ConnectorRules, so both read and write one
 * store there. ID lists are copied into fresh ArrayLists on set. The orientation, connector ID and
 * alignment flags are stored as given and read back with a fallback when the entry is missing or
 * holds another type.
 */
using System.Collections;

namespace IxvoTran.Layout;

/// <summary>
/// Encapsulates traits exclusive to nodes. 
/// </summary>
public class NodeRules : LayoutRules
{
    internal NodeRules(Hashtable rules)
    {
        this.rules = rules;
    }

    /// <summary>
    /// IDs of the nodes which will be the roots of the layout.
    /// </summary>
    public object FirstGroupLevelPositive
    {
        get
        {
            // Only an ArrayList or a string[] is returned; a stored value of any other type reads
            // as null, the same as a missing key.
            if (GetLayoutRule("FirstGroupLevelPstv", out object value))
            {
                if (value is ArrayList)   
                    return (ArrayList)value;
                if (value is string[])   
                    return (string[])value;
              return null;
             }          
             return null;
        }


        set
        {
            // The setter copies the elements into a fresh ArrayList, so later edits to the
            // caller's array or list do not reach the stored rule. A string, null or any other
            // type stores nothing and keeps the old value.
            ArrayList rr = new();
            if (value is string[] strArr)
            {
                rr.AddRange(strArr);
                AddLayoutRule("FirstGroupLevelPstv", rr);
            }
            else if (value is ArrayList arrList)
            {
                rr.AddRange(arrList);
                AddLayoutRule("FirstGroupLevelPstv", rr);
            }
        }
    }

    /// <summary>
    /// IDs of the nodes which will be the destinations of the layout. 
    /// </summary>
    public object FirstGroupLevelNegative
    {
        get
        {
            if (GetLayoutRule("FirstGroupLevelNgtv", out object value))
            {
                if (value is ArrayList)   
                    return (ArrayList)value;
                if (value is string[])   
                    return (string[])value;
              return null;
             }          
             return null;
        }


        set
        {
            ArrayList rr = new();
            if (value is string[] strArr)
            {
                rr.AddRange(strArr);
                AddLayoutRule("FirstGroupLevelNgtv", rr);
            }
            else if (value is ArrayList arrList)
            {
                rr.AddRange(arrList);
                AddLayoutRule("FirstGroupLevelNgtv", rr);
            }
        }
    }

    /// <summary>
    /// Same pattern as the two properties above, under the EndGroupNode key.
    /// </summary>
    public object GroupEndNodes
    {
        get
        {
            if (GetLayoutRule("EndGroupNode", out object value))
            {
                if (value is ArrayList)   
                    return (ArrayList)value;
                if (value is string[])   
                    return (string[])value;
              return null;
             }          
             return null;
        }


        set
        {
            ArrayList rr = new();
            if (value is string[] strArr)
            {
                rr.AddRange(strArr);
                AddLayoutRule("EndGroupNode", rr);
            }
            else if (value is ArrayList arrList)
            {
                rr.AddRange(arrList);
                AddLayoutRule("EndGroupNode", rr);
            }
        }
    }


    /// <summary>
    /// Same pattern again under StartGroupNode; for example, setting {"a","b"} stores a new
    /// two-item ArrayList, which the getter then returns.
    /// </summary>
    public object GroupStartNodes
    {
        get
        {
            if (GetLayoutRule("StartGroupNode", out object value))
            {
                if (value is ArrayList)
                    return (ArrayList)value;
                if (value is string[])
                    return (string[])value;
                return null;
            }
            return null;
        }

        set
        {
            ArrayList rr = new();

            if (value is string[] strArr)
            {
                rr.AddRange(strArr);
                AddLayoutRule("StartGroupNode", rr);
            }

            else if (value is ArrayList arrList)
            {
                rr.AddRange(arrList);
                AddLayoutRule("StartGroupNode", rr);
            }
        }
    }

    public SimpleOrientation MainConnectorOrientation
    {
        get
        {
            // In the table FlowLayoutRules shares, this key is also written by
            // ConnectorRules.HorizontalBendOrientation with TopToBottom or LeftToRight. A value
            // that is not a SimpleOrientation, or no entry at all, reads as None.
            if (GetLayoutRule("MainConnectorOrientation",
                out object value) && value is SimpleOrientation orientation)
                return orientation;
            return SimpleOrientation.None;
        }

        set { AddLayoutRule("MainConnectorOrientation", value); }
    }

    public string MainConnectorId
    {
        get
        {
            // Only a stored string is returned; anything else, or a missing entry, gives null.
            if (GetLayoutRule("MainGroupConnector", out object value) &&
                value is string id)
                return id;
            return null;
        }

        set { AddLayoutRule("MainGroupConnector", value); }

    }

public bool VerticalSubgroupsAlignment
    {
        get
        {
            // Reads true unless a bool false is stored: a missing key or a non-bool value both
            // give true. For example, never set gives true, and set to false gives false.
            return !this.GetLayoutRule(FlowLayoutTraits.SubgroupsOrientation, out object value) || !(value is bool) || (bool)value;
        }
        set
        {
            this.AddLayoutRule(FlowLayoutTraits.SubgroupsOrientation, value);
        }
    }

    public bool VerticalDisconnectedGroupsAlignment {
        get
        {
            // Same fallback under the SpaceDisconnectedGroups key: only a stored false makes this
            // false.
            return !this.GetLayoutRule(FlowLayoutTraits.SpaceDisconnectedGroups, out object value) || !(value is bool) || (bool)value;
        }
        set
        {
            this.AddLayoutRule(FlowLayoutTraits.SpaceDisconnectedGroups, value);
        }
    }
}
