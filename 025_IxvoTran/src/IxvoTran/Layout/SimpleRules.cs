using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Layout
{
  /// <summary>
  /// Defines a collection of rules, which would describe a graphcal structure to follow.
  /// </summary>
  public class LayoutRules
  {
    internal Hashtable RuleTable;

    /// <summary>
    /// Creates new instance of the LayoutRules class.
    /// </summary>
    public LayoutRules()
    {
      if(RuleTable == null)
      {
        // All members use RuleTable without a null check. The base constructor runs before any
        // derived constructor, so the table exists before the SimpleRules setters add rules.
        RuleTable = new Hashtable();
      }
    }

    /// <summary>
    /// Gets the specified rule.
    /// </summary>
    /// <param name="Key">The key of the rule, which is searched for.</param>
    /// <param name="Value">The result from the search. Returns the specified value or null.</param>
    /// <returns>Returns 'True' if the searched key exists in the Rule collection. In this case the sought after rule is
    ///    returned in the parameter 'Value'.</returns>
    public virtual bool GetLayoutRule(object Key, out object Value)
    {
      // A true result with a null Value means a null rule is stored, not that the key is missing.
      // A null Key makes Hashtable throw ArgumentNullException.
      if(!RuleTable.ContainsKey(Key))
      {
        Value = null;
        return false;
      }
      else
      {
        Value = RuleTable[Key];
        return true;
      }
    }

    /// <summary>
    /// Removes a rule from the collection of rules.
    /// </summary>
    /// <param name="Key">The Key of the rule, which should be removed.</param>
    /// <returns>Returns 'True' if the rule exists and breaks the connection,
    ///   otherwise returns 'False'.</returns>
    public virtual bool RemovetLayoutRule(object Key)
    {
      if(RuleTable.ContainsKey(Key))
      {
        RuleTable.Remove(Key);
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Adds an additional rule to the collection of rules. If the key already exists
    /// in the collection, the value of the existing rule will be changed.
    /// </summary>
    /// <param name="Key">The key of the new rule.</param>
    /// <param name="Value">The value of the new rule.</param>
    /// <returns>Returns 'True' if the rule didnt exist and is added.
    ///    Returns 'True' as well if a rule with the specified key existed, so its value was changed.</returns>
    public bool AddLayoutRule(object Key, object Value)
    {
      if(RuleTable.ContainsKey(Key))
      {
        // SetLayoutRule is reached only for a key already present, so it overwrites the value.
        return SetLayoutRule(Key, Value);
      }
      else
      {
        RuleTable.Add(Key, Value);
        return true;
      }
    }


    /// <summary>
    /// Adds a rule whose key is built from the two given objects.
    /// </summary>
    /// <param name="Object1">The first object of the key.</param>
    /// <param name="Object2">The second object of the key.</param>
    /// <param name="Value">The value of the new rule.</param>
    /// <returns>Returns 'True' if the rule didnt exist and is added, otherwise the result of changing the existing rule.</returns>
    public bool AddLayoutRule(object Object1, object Object2, object Value)
    {
      object key = BuildKey(Object1, Object2);
      return AddLayoutRule(key, Value);
    }

    /// <summary>
    /// Builds a key Object used for layout-rules.
    /// </summary>
    /// <param name="obj1">The Key object of the layout rules, its using the object itself or
    /// its 'LogicID' trait if both objects are nodes that have one.</param>
    /// <param name="obj2">The Key object of the layout rules, its using the object itself or
    /// its 'LogicID' trait if both objects are nodes that have one.</param>
    /// <returns>Returns a 'Pair' object of the two passed parameters.</returns>
    public object BuildKey(object obj1, object obj2)
    {
      if(obj1 is Node2 && obj2 is Node2)
      {
        // String keys are used only when both nodes carry LogicID, so the rules match by logic id
        // rather than by node instance. If only one node has it, both objects are paired as they
        // are.
        if((obj1 as Node2).Traits.Contains(FlowLayoutTraits.LogicID) &&
          (obj2 as Node2).Traits.Contains(FlowLayoutTraits.LogicID))
        {
          return new Pair((obj1 as Node2).Traits[FlowLayoutTraits.LogicID].ToString(),
          (obj2 as Node2).Traits[FlowLayoutTraits.LogicID].ToString());
        }
        else
        {
          return new Pair(obj1, obj2);
        }
      }
      return new Pair(obj1, obj2);
    }


    private bool SetLayoutRule(object a, object b)
    {
      if(!RuleTable.ContainsKey(a))
      {
        return false;
      }
      else
      {
        RuleTable[a] = b;
        return true;
      }
    }

    /// <summary>
    /// Validates the rules regarding this definition class.
    /// </summary>
    /// <param name="KeyList">The keys that must be present in the rules.</param>
    /// <returns>Returns true if all keys in the arraylist are found in the rules.</returns>
    public bool ValidateRules(ArrayList KeyList)
    {
      bool exists = true;
      object disposableObj;
      // Shallow clone, so removing matched keys here never touches RuleTable; each rule key can
      // then satisfy only one required key.
      Hashtable extraKeys = (Hashtable)RuleTable.Clone();
      // An empty KeyList leaves exists true, so validation passes.
      foreach(object key in KeyList)
      {
        if(!exists)
        {
          break;
        }
        // A required key missing by exact match may still count as present if it is a string
        // contained in another unmatched string rule key. For example, "Positive" is satisfied by
        // "FirstGroupLevelPositive". A missing key that is not a string ends the check with false.
        if(!GetLayoutRule(key, out disposableObj))
        {
          exists = false;
          if(!(key is string))
          {
            break;
          }
          //so if it's a string
          foreach(object k in extraKeys.Keys)
          {
            if(k is string)
            {
              string stringK = (string)k;
              int place;
              if(FindSubstringIndex(stringK, (string)key, out place))
              {
                exists = true;
                // Removing and then breaking at once is required, because continuing to enumerate
                // a Hashtable after it changes throws InvalidOperationException.
                extraKeys.Remove(k);
                break;
              }
            }
          }
        }
        else
        {
          extraKeys.Remove(key);
        }
      }
      return exists;
    }

    /// <summary>
    /// SubStr is the text searched in and SearchStr the text looked for. The first match position
    /// is returned in index. When SearchStr is longer than SubStr, the loop never runs and the
    /// result is false.
    /// </summary>
    internal bool FindSubstringIndex(string SubStr, string SearchStr, out int index)
    {
      index = 0;
      bool isSubString = false;
      char[] subStrCharArray = SubStr.ToCharArray();
      // The last start worth trying is SubStr.Length - SearchStr.Length. For example, a 23-char
      // SubStr and an 8-char SearchStr try h = 0..15, matching "Positive" in
      // "FirstGroupLevelPositive" at 15.
      for(int h = 0; h <= subStrCharArray.Length - SearchStr.Length; h++)
      {
        if(MatchesAt(subStrCharArray, SearchStr, h))
        {
          isSubString = true;
          index = h;
          break;
        }
      }
      return isSubString;
    }

    /// <summary>
    /// This is an ordinal, case-sensitive character compare of compString against array starting at
    /// start. A range running past the array end gives false instead of an index error.
    /// </summary>
    internal bool MatchesAt(char[] array, string compString, int start)
    {
      int cmpEnd = start + compString.Length;
      bool exists = true;
      if(array.Length < cmpEnd)
      {
        exists = false;
      }
      else
      {
        for(int h = start; h < cmpEnd; h++)
        {
          if(array[h] != compString[h - start])
          {
            exists = false;
            break;
          }
        }
      }
      return exists;
    }


  }

  /// <summary>
  /// Represents a collection of rules, defining the necessary objects of which a group structure
  /// should consist and how these elements are intended to be connected.
  /// </summary>
  public class SimpleRules : LayoutRules
  {
    private ArrayList strtSubGroupNodeType_ls;
    private ArrayList endSubGroupNodeType_ls;
    private string mainConnector;
    private SimpleOrientation mainConnectorOrientation;
    private ArrayList firstLevelPositiveOrder;
    private ArrayList firstLevelNegativeOrder;

    /// <summary>
    /// Creates a new instance of the SimpleRules class.
    /// </summary>
    /// <param name="strtSubGroupNodeType_ls">The node types that start a subgroup.</param>
    /// <param name="endSubGroupNodeType_ls">The node types that end a subgroup.</param>
    /// <param name="mainConnector">The main subgroup connector.</param>
    /// <param name="mainConnectorOrdrDrctn">The orientation of the main connectors.</param>
    public SimpleRules(ArrayList strtSubGroupNodeType_ls, ArrayList endSubGroupNodeType_ls,
      string mainConnector, SimpleOrientation mainConnectorOrdrDrctn)
    {
      // The node and connector fields are assigned directly, so no StartGroupNode, EndGroupNode or
      // MainGroupConnector rule is stored. The parameterless constructor stores them through the property setters.
      this.strtSubGroupNodeType_ls = strtSubGroupNodeType_ls;
      this.endSubGroupNodeType_ls = endSubGroupNodeType_ls;
      this.mainConnector = mainConnector;
      this.MainConnectorOrientation = mainConnectorOrdrDrctn;
      InitializeRules();
    }

    /// <summary>
    /// Creates a new instance of the SimpleRules class.
    /// </summary>
    /// <param name="strtSubGroupNodeType_ls">The node types that start a subgroup.</param>
    /// <param name="endSubGroupNodeType_ls">The node types that end a subgroup.</param>
    /// <param name="mainConnector">The main subgroup connector.</param>
    public SimpleRules(ArrayList strtSubGroupNodeType_ls, ArrayList endSubGroupNodeType_ls,
      string mainConnector)
    {
      this.strtSubGroupNodeType_ls = strtSubGroupNodeType_ls;
      this.endSubGroupNodeType_ls = endSubGroupNodeType_ls;
      this.mainConnector = mainConnector;
      InitializeRules();
    }

    /// <summary>
    /// Creates a new instance of the SimpleRules class.
    /// </summary>
    public SimpleRules()
    {
      //Initialize first values
      ArrayList root_ls = new ArrayList();
      root_ls.Add("root");
      // The setter also stores the list under "StartGroupNode". The rule holds the same ArrayList
      // reference, so later edits to the list show in the rule.
      this.StartSubgproupNode = root_ls;
      ArrayList leaf_ls = new ArrayList();
      leaf_ls.Add("leaf");
      this.EndSubgproupNode = leaf_ls;
      this.MainSubgproupConnector = "connector";
      this.InitializeRules();
    }

    /// <summary>
    /// Gets or sets the starting subgroup node.
    /// </summary>
    public ArrayList StartSubgproupNode
    {
      get
      {
        return strtSubGroupNodeType_ls;
      }
      set
      {
        strtSubGroupNodeType_ls = value;
        AddLayoutRule("StartGroupNode", strtSubGroupNodeType_ls);
      }
    }

    /// <summary>
    /// Gets/sets the ending subgroup node.
    /// </summary>
    public ArrayList EndSubgproupNode
    {
      get
      {
        return endSubGroupNodeType_ls;
      }
      set
      {
        endSubGroupNodeType_ls = value;
        AddLayoutRule("EndGroupNode", endSubGroupNodeType_ls);
      }
    }

    /// <summary>
    /// Gets or sets the main group connector.
    /// </summary>
    public string MainSubgproupConnector
    {
      get
      {
        return mainConnector;
      }
      set
      {
        mainConnector = value;
        AddLayoutRule("MainGroupConnector", mainConnector);
      }
    }

    /// <summary>
    /// Gets or sets the orientation of the main connectors.
    /// </summary>
    public SimpleOrientation MainConnectorOrientation
    {
      get
      {
        return mainConnectorOrientation;
      }
      set
      {
        mainConnectorOrientation = value;
        AddLayoutRule("MainConnectorOrientation", mainConnectorOrientation);
      }
    }

    internal void InitializeRules()
    {
      firstLevelPositiveOrder = new ArrayList();
      firstLevelPositiveOrder.Add("connector");

      firstLevelNegativeOrder = new ArrayList();
      firstLevelNegativeOrder.Add("root");
      firstLevelNegativeOrder.Add("leaf");
      firstLevelNegativeOrder.Add("dependency");

      object disposableObj;
      // The stored rule takes precedence over the field. Only when no rule exists, or it is not a
      // SimpleOrientation, is the field reset to LeftToRight and stored.
      if(!GetLayoutRule("MainConnectorOrientation", out disposableObj) || !(disposableObj is SimpleOrientation))
      {
        mainConnectorOrientation = SimpleOrientation.LeftToRight;
        AddLayoutRule("MainConnectorOrientation", mainConnectorOrientation);
      }
      else
      {
        mainConnectorOrientation = (SimpleOrientation)disposableObj;
      }

      // Added only when absent, so a list already stored under this key is kept.
      if(!GetLayoutRule(SimpleKeys.FirstGroupLevelPositive, out disposableObj))
      {
        AddLayoutRule(SimpleKeys.FirstGroupLevelPositive, firstLevelPositiveOrder);
      }
      if(!GetLayoutRule(SimpleKeys.FirstGroupLevelNegative, out disposableObj))
      {
        AddLayoutRule(SimpleKeys.FirstGroupLevelNegative, firstLevelNegativeOrder);
      }

      Pair startEndPair = new Pair("root", "leaf");
      // The key is a Pair of the ("root","leaf") Pair and "Possible_Connection", because neither
      // part is a Node2.
      object lastKey = BuildKey(startEndPair, "Possible_Connection");
      AddLayoutRule(lastKey, true);

      ArrayList rootDepends_ls = new ArrayList();
      rootDepends_ls.Add("root");
      rootDepends_ls.Add("dependency");
      // A leaf may be connected to either a root or a dependency, so the partner is a list of
      // both.
      Pair leafPair = new Pair("leaf", rootDepends_ls);
      object lastKey1 = BuildKey(leafPair, "Possible_Connection");
      AddLayoutRule(lastKey1, true);

      // A fresh instance is read once, so the stored list holds the three connector kinds "Same",
      // "Opposite" and "General" a single time.
      SimpleLinkLogic simpleLL = new SimpleLinkLogic();
      AddLayoutRule("Possible_ConnectorRules", simpleLL.PossibleConnectors);
    }

  }

  /// <summary>
  /// Defines constants for the keys of the rules used in the automatic SimpleLayout of subgroups.
  /// </summary>
  public class SimpleKeys
  {
    /// <summary>
    /// Defines a constant for the start node key word used in the rules.
    /// </summary>
    public const string GroupStartNodes = "StartGroupNode";
    /// <summary>
    /// Defines a constant for the end node key word form the rules.
    /// </summary>
    public const string GroupEndNodes = "EndGroupNode";
    /// <summary>
    /// Defines a constant for the main subgroup connector key word in the rules
    /// </summary>
    public const string MainSubgroupConnector = "MainGroupConnector";
    /// <summary>
    /// Defines a constant for the main connector orientation key word in the rules.
    /// </summary>
    public const string MainConnectorOrientation = "MainConnectorOrientation";
    /// <summary>
    /// Defines a constant for the positive connector key world in the rules.
    /// </summary>
    public const string FirstGroupLevelPositive = "FirstGroupLevelPstv";
    /// <summary>
    /// Defines a constant for the negative connector key word in the rules.
    /// </summary>
    public const string FirstGroupLevelNegative = "FirstGroupLevelNgtv";
    /// <summary>
    /// Defines a constant for the possible connection key word in the rules.
    /// </summary>
    public const string PossibleConnection = "Possible_Connection";
    /// <summary>
    /// Defines a constant for the possible connector type key word.
    /// </summary>
    public const string ConnectorTypes = "Possible_ConnectorRules";

    /// <summary>
    /// A List of all awailable keys for the SimpleRules definition class.
    /// </summary>
    ArrayList keyList = new ArrayList();



    /// <summary>
    /// Creates a new instance of the SimpleKeys class.
    /// </summary>
    public SimpleKeys()
    {
      keyList.Add("StartGroupNode");
      keyList.Add("EndGroupNode");
      keyList.Add("MainGroupConnector");
      keyList.Add("MainConnectorOrientation");
      keyList.Add("FirstGroupLevelPstv");
      keyList.Add("FirstGroupLevelNgtv");
      keyList.Add("Possible_ConnectorRules");
    }

    /// <summary>
    /// Returns a value indicating whether all rule keys exist within the LayoutRules.
    /// </summary>
    /// <param name="lr">The rules to check.</param>
    /// <returns>Returns true if every key is found in the rules.</returns>
    public bool ValidateRules(LayoutRules lr)
    {
      bool exists = true;
      object disObj;
      // Every entry of AllKeys is cast to string, so a non-string entry added through AllKeys
      // throws InvalidCastException.
      foreach(string keyword in AllKeys)
      {
        // Only exact keys count here, with no substring fallback as in LayoutRules.ValidateRules.
        // The check stops at the first missing key.
        if(!lr.GetLayoutRule(keyword, out disObj))
        {
          exists = false;
          break;
        }
      }
      return exists;
    }

    /// <summary>
    /// Gets the list of all awailable keys
    /// </summary>
    public ArrayList AllKeys
    {
      get
      {
        // The internal list itself is returned, so changes made by callers alter what
        // ValidateRules checks.
        return keyList;
      }
    }

  }

  /// <summary>
  /// Represents logic rules for the connections between nodes.
  /// </summary>
  public class SimpleLinkLogic
  {
    /// <summary>
    /// A Key for which level this Rule is applicable.
    /// </summary>
    public const string Master = "Master";
    /// <summary>
    /// A Key for which level this Rule is applicable.
    /// </summary>
    public const string Slave = "Slave";
    /// <summary>
    /// Indicates that both nodes can exit on the same face.
    /// </summary>
    public const string NotSpecified = "NotSpecified";

    private ArrayList possibleConnectors = new ArrayList();

    /// <summary>
    /// Creates a new instance of the SimpleLinkLogic class.
    /// </summary>
    public SimpleLinkLogic()
    {

    }

    internal ArrayList PossibleConnectors
    {
      get
      {
        // Each read appends to the same list instead of replacing it.
        possibleConnectors.Add("Same");
        possibleConnectors.Add("Opposite");
        possibleConnectors.Add("General");
        return possibleConnectors;
      }
    }

  }



}
