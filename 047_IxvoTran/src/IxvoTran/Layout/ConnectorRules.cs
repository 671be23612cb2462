using System.Collections;
using IxvoTran.Diagramming;
namespace IxvoTran.Layout;

/// <summary>
/// Encapsulates traits exclusive to links.
/// </summary>
public class ConnectorRules : LayoutRules
{
    /// <summary>
    /// Shares the owner's rule table. usedKeys only starts empty here; each direction setter
    /// reloads it from the table first.
    /// </summary>
    internal ConnectorRules(Hashtable rules)
    {
        this.rules = rules;
        usedKeys = new ArrayList();
    }

    /// <summary>
    /// This uses the same key as NodeRules.MainConnectorOrientation. The getter reads a stored bool,
    /// or the SimpleOrientation the setter stores; a missing or other value reads as true.
    /// </summary>
    public bool HorizontalBendOrientation
    {
        get
        {
            if (GetLayoutRule("MainConnectorOrientation",
                out object value) && value is bool boolean)
                return boolean;
            if (value is SimpleOrientation orientation)
                return orientation == SimpleOrientation.TopToBottom;
            return true;
        }

        // true stores TopToBottom and false stores LeftToRight, so the key holds a
        // SimpleOrientation rather than the bool that was assigned.
        set
        {
            if (!value)
                AddLayoutRule("MainConnectorOrientation", SimpleOrientation.LeftToRight);
            else
                AddLayoutRule("MainConnectorOrientation", SimpleOrientation.TopToBottom);
        }
    }

    /// <summary>
    /// IDs of links that will be observed for node bending rules of the <see cref="OrderDirection.Downward"/> relative direction.
    /// </summary>
    public object DownOriented
    {
        // A single string may be stored here as well as a list, because the setter stores its
        // value as given.
        get
        {
            if (GetLayoutRule(OrderDirection.Downward, out object value))
            {
                if (value is ArrayList)
                    return (ArrayList)value;
                if (value is string[])
                    return (string[])value;
                if (value is string)
                    return (string)value;
                return null;
            }
            return null;
        }

        // Stores the value under the direction key without copying it. It also maps each link ID
        // back to this direction and records each ID once in "Possible_ConnectorRules". For
        // example, assigning ["a","b"] adds a→Downward and b→Downward and appends a and b to the
        // shared list if absent.
        set
        {
            AddLayoutRule(OrderDirection.Downward, value);
            if (value is string)
            {
                // Initialize a knowledge base of possible connector rules.
                if (GetLayoutRule("Possible_ConnectorRules", out object possible))
                    usedKeys = (ArrayList)possible;

                AddLayoutRule(value, OrderDirection.Downward); // Register the current connector rule.

                // Checking before adding keeps each ID in the list only once, even when several
                // directions name it.
                if (!usedKeys.Contains(value))
                    usedKeys.Add(value); // Add the connector rule to the knowledge base.
            }
            else if (value is string[])
            {
                string[] rules = (string[])value;
                if (GetLayoutRule("Possible_ConnectorRules", out object possible))
                    usedKeys = (ArrayList)possible;

                for (int i = 0; i < rules.Length; i++)
                {
                    AddLayoutRule(rules[i], OrderDirection.Downward);
                    if (!usedKeys.Contains(rules[i]))
                        usedKeys.Add(rules[i]);
                }
            }
            else if (value is ArrayList)
            {
                ArrayList rules = (ArrayList)value;
                if (GetLayoutRule("Possible_ConnectorRules", out object possible))
                    usedKeys = (ArrayList)possible;

                for (int i = 0; i < rules.Count; i++)
                {
                    AddLayoutRule(rules[i], OrderDirection.Downward);
                    if (!usedKeys.Contains(rules[i]))
                        usedKeys.Add(rules[i]);
                }
            }

            // The list is written back even when the value was not a string or a list. In that
            // case only the direction key has changed.
            AddLayoutRule("Possible_ConnectorRules", usedKeys);
        }
    }

    /// <summary>
    /// IDs of links that will be observed for node bending rules of the <see cref="OrderDirection.Leftward"/> relative direction.
    /// </summary>
    public object LeftOriented
    {
        get
        {
            if (GetLayoutRule(OrderDirection.Leftward, out object value))
            {
                if (value is ArrayList)
                    return (ArrayList)value;
                if (value is string[])
                    return (string[])value;
                if (value is string)
                    return (string)value;
                return null;
            }
            return null;
        }

        // Works the same way as DownOriented, for Leftward. An ID that was already mapped to
        // another direction is remapped to Leftward.
        set
        {
            AddLayoutRule(OrderDirection.Leftward, value);
            if (value is string)
            {
                // Initialize a knowledge base of possible connector rules.
                if (GetLayoutRule("Possible_ConnectorRules", out object possible))
                    usedKeys = (ArrayList)possible;

                AddLayoutRule(value, OrderDirection.Leftward); // Register the current connector rule.

                if (!usedKeys.Contains(value))
                    usedKeys.Add(value); // Add the connector rule to the knowledge base.
            }
            else if (value is string[])
            {
                string[] rules = (string[])value;
                // Loads the shared ID list before appending, so entries from other directions are
                // kept.
                if (GetLayoutRule("Possible_ConnectorRules", out object possible))
                    usedKeys = (ArrayList)possible;

                for (int i = 0; i < rules.Length; i++)
                {
                    AddLayoutRule(rules[i], OrderDirection.Leftward);
                    if (!usedKeys.Contains(rules[i]))
                        usedKeys.Add(rules[i]);
                }
            }
            else if (value is ArrayList)
            {
                ArrayList rules = (ArrayList)value;
                if (GetLayoutRule("Possible_ConnectorRules", out object possible))
                    usedKeys = (ArrayList)possible;

                for (int i = 0; i < rules.Count; i++)
                {
                    AddLayoutRule(rules[i], OrderDirection.Leftward);
                    if (!usedKeys.Contains(rules[i]))
                        usedKeys.Add(rules[i]);
                }
            }

            AddLayoutRule("Possible_ConnectorRules", usedKeys);
        }
    }

    /// <summary>
    /// IDs of links that will be observed for node bending rules of the <see cref="OrderDirection.Rightward"/> relative direction.
    /// </summary>

    public object RightOriented
    {
        get
        {
            if (GetLayoutRule(OrderDirection.Rightward, out object value))
            {
                if (value is ArrayList)
                    return (ArrayList)value;
                if (value is string[])
                    return (string[])value;
                if (value is string)
                    return (string)value;
                return null;
            }
            return null;
        }

        // Works the same way as DownOriented, for Rightward. The most recent setter wins for each
        // ID's reverse mapping.
        set
        {
            AddLayoutRule(OrderDirection.Rightward, value);
            if (value is string)
            {
                // Initialize a knowledge base of possible connector rules.
                if (GetLayoutRule("Possible_ConnectorRules", out object possible))
                    usedKeys = (ArrayList)possible;

                AddLayoutRule(value, OrderDirection.Rightward); // Register the current connector rule.

                if (!usedKeys.Contains(value))
                    usedKeys.Add(value); // Add the connector rule to the knowledge base.
            }
            else if (value is string[])
            {
                string[] rules = (string[])value;
                if (GetLayoutRule("Possible_ConnectorRules", out object possible))
                    usedKeys = (ArrayList)possible;

                for (int i = 0; i < rules.Length; i++)
                {
                    AddLayoutRule(rules[i], OrderDirection.Rightward);
                    if (!usedKeys.Contains(rules[i]))
                        usedKeys.Add(rules[i]);
                }
            }
            else if (value is ArrayList)
            {
                ArrayList rules = (ArrayList)value;
                if (GetLayoutRule("Possible_ConnectorRules", out object possible))
                    usedKeys = (ArrayList)possible;

                for (int i = 0; i < rules.Count; i++)
                {
                    AddLayoutRule(rules[i], OrderDirection.Rightward);
                    if (!usedKeys.Contains(rules[i]))
                        usedKeys.Add(rules[i]);
                }
            }

            AddLayoutRule("Possible_ConnectorRules", usedKeys);
        }
    }

    /// <summary>
    /// IDs of links that will be observed for node bending rules of the <see cref="OrderDirection.Upward"/> relative direction.
    /// </summary>

    public object UpOriented
    {
        get
        {
            if (GetLayoutRule(OrderDirection.Upward, out object value))
            {
                if (value is ArrayList)
                    return (ArrayList)value;
                if (value is string[])
                    return (string[])value;
                if (value is string)
                    return (string)value;
                return null;
            }
            return null;
        }

        // Works the same way as DownOriented, for Upward.
        set
        {
            AddLayoutRule(OrderDirection.Upward, value);
            if (value is string)
            {
                // Initialize a knowledge base of possible connector rules.
                if (GetLayoutRule("Possible_ConnectorRules", out object possible))
                    usedKeys = (ArrayList)possible;

                AddLayoutRule(value, OrderDirection.Upward); // Register the current connector rule.

                if (!usedKeys.Contains(value))
                    usedKeys.Add(value); // Add the connector rule to the knowledge base.
            }
            else if (value is string[])
            {
                string[] rules = (string[])value;
                if (GetLayoutRule("Possible_ConnectorRules", out object possible))
                    usedKeys = (ArrayList)possible;

                for (int i = 0; i < rules.Length; i++)
                {
                    AddLayoutRule(rules[i], OrderDirection.Upward);
                    if (!usedKeys.Contains(rules[i]))
                        usedKeys.Add(rules[i]);
                }
            }
            else if (value is ArrayList)
            {
                ArrayList rules = (ArrayList)value;
                if (GetLayoutRule("Possible_ConnectorRules", out object possible))
                    usedKeys = (ArrayList)possible;

                for (int i = 0; i < rules.Count; i++)
                {
                    AddLayoutRule(rules[i], OrderDirection.Upward);
                    if (!usedKeys.Contains(rules[i]))
                        usedKeys.Add(rules[i]);
                }
            }

            AddLayoutRule("Possible_ConnectorRules", usedKeys);
        }
    }

    /// <summary>
    /// Holds the list of every link ID registered by any direction setter. Its stored copy in the
    /// table is the one that persists.
    /// </summary>
    ArrayList usedKeys;
}
