/*
 * Evaluates path expressions that navigate a diagram from a starting item. An expression is split
 * on "foreach" into steps. Each step is a keyword, optionally followed by "[" or "/" and a
 * predicate. The handler registered for the keyword runs on every current item, and the results
 * are merged without duplicates and then fed to the next step. Predicates are compiled as "current
 * <predicate>" and evaluated against each candidate. The dispatcher and the full expression live
 * in static fields that Query and ValidatePath reset on each call.
 */
using System;
using System.Collections.Generic;
 

using IxvoTran.Diagramming;
using IxvoTran.Scripting;

/// <summary>
/// String constants for the query grammar: navigation keywords, the step separator, the predicate
/// delimiters, and the logical and comparison operators used to split predicates.
/// </summary>
internal class QueryTokens
{
    //-------------
    // keywords
    //-------------
    public const string Current = "current";
    public const string ForEach = "foreach";
    public const string Parent = "parent";
    public const string InLinks = "inlinks";
    public const string OutLinks = "outlinks";
    public const string Links = "links";
    public const string Out = "out";
    public const string In = "in";
    public const string Children = "children";
    public const string Origin = "origin";
    public const string Destination = "destination";
    public const string Nodes = "nodes";

    public const string Text = "text";
    public const string Tag = "tag";
    public const string Weight = "weight";

    public const string OpenBracket = "[";
    public const string CloseBracket = "]";
    public const string Slash = "/";


    //------------
    // operators
    //------------
    public const string And = "&&";
    public const string Or = "||";
    public const string Equal = "==";
    public const string LessOrEqual = "<=";
    public const string Arrow = "=>";
    public const string Less = "<";
    public const string Greater = ">";
    public const string NotEqual = "!=";

    //---------
    // groups
    //---------
    public const string OpenParen = "(";
    public const string CloseParen = ")";
}

internal static class NavigationQuery
{
    /// <summary>
    /// A handler receives one item and the raw predicate text. It returns matching items and
    /// reports problems through the out message, and a non-empty message aborts the whole query.
    /// </summary>
    private delegate DiagramItemCollection NavigationHandler(DiagramItem dItem, string predicates, out string mssgbox);

    /// <summary>
    /// Maps each step keyword to its handler. The "current" keyword maps to null and is handled
    /// directly in Evaluate.
    /// </summary>
    static Dictionary<string, NavigationHandler> myDispatcher;
    /// <summary>
    /// Holds the full expression of the running query so that error messages can report an offset
    /// into it.
    /// </summary>
    static string resultString;

    static void InitializeDispatcher()
    {
        // A new dictionary is created on every call, so the Add calls below never see keys left
        // from an earlier run.
        myDispatcher = new Dictionary<string, NavigationHandler>();

        myDispatcher.Add(QueryTokens.OutLinks, GetOutgoingLinks);
        myDispatcher.Add(QueryTokens.InLinks, GetIncomingLinks);
        myDispatcher.Add(QueryTokens.Links, GetAllLinks);
        myDispatcher.Add(QueryTokens.Parent, GetMasterItem);
        myDispatcher.Add(QueryTokens.Children, GetChildNodes);
        myDispatcher.Add(QueryTokens.Origin, GetOriginNode);
        myDispatcher.Add(QueryTokens.Destination, GetDestinationNode);
        myDispatcher.Add(QueryTokens.Nodes, GetEndNodes);
        myDispatcher.Add(QueryTokens.Current, null);
        // The key for this entry comes from StringDecoder.Lookup and is dispatched to GetSelf.
        myDispatcher.Add(StringDecoder.Lookup(41953), GetSelf);
    }

    public static DiagramItemCollection Query(DiagramItem item, string expression, bool selectFinalItems)
    {
         
        InitializeDispatcher();
        resultString = expression;
         


        DiagramItemCollection dItemsToReturn = Evaluate(item, expression);
        // When requested, each item in the final result is marked Selected as a side effect.
        if (selectFinalItems)
        {
            if (dItemsToReturn != null)
            {
                foreach (DiagramItem di in dItemsToReturn)
                    di.Selected = true;
            }
        }
        return dItemsToReturn;
    }

    static DiagramItemCollection Evaluate(DiagramItem dItem, string correctExpr)
    {
         
        DiagramItemCollection dItemsToReturn = new DiagramItemCollection();
        // The single start item is wrapped in a one-element collection so the recursive evaluator
        // works on collections only.
        Evaluate(new DiagramItemCollection { dItem }, correctExpr, ref dItemsToReturn);
        return dItemsToReturn;
    }

    static void Evaluate(DiagramItemCollection items, string predicates, ref DiagramItemCollection itemsToReturn)
    {
         

        // Once no steps remain, recursion stops and the caller keeps whatever it put into
        // itemsToReturn.
        predicates = predicates.Trim();
        
        if (itemsToReturn == null)
            itemsToReturn = new DiagramItemCollection();

        if (string.IsNullOrEmpty(predicates) || items.Count == 0)
            return;
        
        string properties;
        string final;
        string prop = string.Empty;
        string actualPredicates;

        
        // The first segment becomes the current step, and later segments are rejoined with
        // "foreach" into the remaining expression. For example, segments "a", "b" and "c" leave
        // "bforeachc". Empty segments are dropped.
        string[] splitted = predicates.Split(new string[] { QueryTokens.ForEach }, StringSplitOptions.RemoveEmptyEntries);

        if (splitted.Length > 1)
        {
            actualPredicates = splitted[0];
            predicates = string.Empty;
            for (int i = 1; i < splitted.Length - 1; i++)
            {
                predicates += splitted[i] + QueryTokens.ForEach;
            }
            predicates += splitted[splitted.Length - 1];


        }
        else
        {
            actualPredicates = predicates;
            predicates = string.Empty;
        }

        // Splitting on "[" or "/" yields the keyword first and the predicate text second, and any
        // further pieces are ignored. For example, "children/weight > 1" gives keyword "children"
        // and predicate "weight > 1".
        string[] m = actualPredicates.Split(new string[] { QueryTokens.OpenBracket, QueryTokens.Slash }, StringSplitOptions.RemoveEmptyEntries);
        
        if (m.Length > 0)
        {
            properties = m[0];
        }
        else
        {
            properties = actualPredicates;
        }

        if (m.Length > 1)
        {
            prop = m[1];
        }

        // An empty or unknown keyword stops the query with an ArgumentException that names it.
        if (string.IsNullOrEmpty(properties) || !myDispatcher.ContainsKey(properties))
        {
            final = "Invalid expression. Wrong keyword: " + properties;
            throw new ArgumentException(final);
        }
        // With "current" on more than one item, control falls through and the null handler is
        // rejected with an error.
        if (properties == QueryTokens.Current && items.Count == 1)
        {
            // A single item under "current" passes through unchanged, and evaluation continues
            // with the remaining steps.
            itemsToReturn = new DiagramItemCollection();
            foreach (DiagramItem l in items)
            {
                itemsToReturn.Add(l);
            }
            Evaluate(items, predicates, ref itemsToReturn);
            return;
        }
	    
        NavigationHandler currentItemsHandler = myDispatcher[properties];
        if (currentItemsHandler == null)
        {
            final = "Invalid expression. Keyword requires a single item: " + properties;
            throw new ArgumentException(final);
        }
        DiagramItemCollection itemsFound = new DiagramItemCollection();

        foreach (DiagramItem item in items)
        {
            DiagramItemCollection items2 = new DiagramItemCollection();


            object extractedItems = null;
            try
            {
                extractedItems = currentItemsHandler.Invoke(item, prop, out final);
            }
            catch (ArgumentException)
            {
                throw;
            }
            if (extractedItems!=null && extractedItems is DiagramItemCollection)
                items2 = (DiagramItemCollection)extractedItems;

            // The error offset is the position of the remaining steps in the full expression, or
            // its full length on the last step. For "linksforeachorigin", a failure in the "links"
            // step reports 12.
            if (!string.IsNullOrEmpty(final)) //if we have some problem the function will return an error
            {
                int d = string.IsNullOrEmpty(predicates) ? resultString.Length : resultString.IndexOf(predicates);
                final += " string: " + d.ToString();
                itemsToReturn = null;
                throw new ArgumentException(final);
            }

            // Merging skips items already found, so two nodes that share a link contribute that
            // link once.
            itemsFound = CollectionMerger.MergeItems(itemsFound, items2);
        }
        
        
        // When a step finds nothing, the empty collection is returned and the remaining steps are
        // skipped.
        itemsToReturn = itemsFound;
        if (itemsFound.Count > 0)
            Evaluate(itemsFound, predicates, ref itemsToReturn);
    }

    /// <summary>
    /// Checks keywords and the shape of predicates segment by segment without evaluating against
    /// any item. It returns true with an empty description when every segment passes.
    /// </summary>
    public static bool ValidatePath(string expression, out string descriptionString)
    {
         

        descriptionString = string.Empty;
        if (string.IsNullOrEmpty(expression))
        {
            descriptionString = "The expression is empty";
            return false;
        }

        InitializeDispatcher();
        string checkExpression = string.Empty;

        string[] predicates = expression.Split(new string[] { QueryTokens.ForEach }, StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < predicates.Length; i++)
        {
            // The separator is appended even after the last segment. For "linksforeachbogus", the
            // failing second segment reports 24, the length of "linksforeachbogusforeach".
            checkExpression = checkExpression + predicates[i] + QueryTokens.ForEach;

            string[] currentPredicates = predicates[i].Split(new string[] { QueryTokens.OpenBracket, QueryTokens.Slash }, StringSplitOptions.RemoveEmptyEntries);

            if (currentPredicates.Length == 0 || !myDispatcher.ContainsKey(currentPredicates[0]))
            {
                descriptionString = "Incorrect or unknown keyword: " + (currentPredicates.Length > 0 ? currentPredicates[0] : predicates[i]);
                int strIndex = checkExpression.Length;
                descriptionString = descriptionString + "Last correct part of expr: " + strIndex.ToString();
                return false;
            }

            if (currentPredicates.Length > 1)
            {
                // Only the description string decides the outcome here; the boolean result is not
                // read.
                IsLogicExpression(currentPredicates[1], out descriptionString);
                if (!string.IsNullOrEmpty(descriptionString))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// An empty predicate matches everything. Otherwise the predicate is compiled again for each
    /// candidate. A compile failure, an evaluation failure, a null result, or a result whose text
    /// does not parse as a bool all count as no match, so a malformed predicate filters out every
    /// item without an error.
    /// </summary>
    static bool EvaluateAtomaryPredicate(object item, string predicates)
    {
         

        if (string.IsNullOrEmpty(predicates))
            return true;

        string finalPredicate = string.Format("current {0}", predicates);

        ByteCode code = null;
        
        // compile predicate
        try
        {
            code = Compiler.Compile(finalPredicate, false);
        }
        catch
        {
            return false;
        }

        object result = null;


        try
        {
            result = code.Evaluate(new EvaluationContext(item));

            if (result == null)
                return false;
        }
        catch
        {
            return false;
        }

        try
        {
            return bool.Parse(result.ToString());
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Splits the predicate on "&amp;&amp;" and "||" and requires each part to split into exactly
    /// two non-empty sides around a comparison operator. For example, "a &lt; b &lt; c" yields
    /// three sections and produces a message. The outcome is reported through descriptionString.
    /// </summary>
    static bool IsLogicExpression(string predicates, out string descriptionString)
    {
        descriptionString = string.Empty;

        string[] splitted = predicates.Split(new string[] { QueryTokens.And, QueryTokens.Or }, StringSplitOptions.RemoveEmptyEntries);

        foreach (string atomaryExpr in splitted)
        {
            // At overlapping positions String.Split uses the separator listed first, so "<=" is
            // consumed as one operator before "<" is tried.
            string[] sections = atomaryExpr.Split(new string[] { QueryTokens.Equal, QueryTokens.LessOrEqual, QueryTokens.Arrow, QueryTokens.Less, 
                                                                        QueryTokens.Greater, QueryTokens.NotEqual }, StringSplitOptions.RemoveEmptyEntries);
            if (sections.Length != 2)
            {
                descriptionString = "Couldn't evaluate expression because of this predicate: " + atomaryExpr;
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// A non-node item sets a message and returns null, which Evaluate turns into an exception.
    /// Otherwise each incoming link that satisfies the predicate is kept.
    /// </summary>
    public static DiagramItemCollection GetIncomingLinks(DiagramItem a, string b, out string c)
    {
        c = string.Empty;
        
        if (!string.IsNullOrEmpty(c))
            return null;

        DiagramNode node = a as DiagramNode;
        if (node == null)
        {
            c = "Last link collection was not completed. The last object was not DiagramNode";
            return null;
        }

        DiagramItemCollection dItemsToReturn = new DiagramItemCollection();
        foreach (DiagramLink link in node.GetAllIncomingLinks())
        {
            if (EvaluateAtomaryPredicate(link, b))
                dItemsToReturn.Add(link);
        }

        return dItemsToReturn;
    }

    public static DiagramItemCollection GetOutgoingLinks(DiagramItem a, string b, out string c)
    {
        c = string.Empty;
       
        DiagramNode node = a as DiagramNode;
        if (node == null)
        {
            c = "Last links collection was not completed. The last object was not DiagramNode";
            return null;
        }
        
        DiagramItemCollection dItemsToReturn = new DiagramItemCollection();
        // Same pattern as GetIncomingLinks, applied to outgoing links.
        foreach (DiagramLink link in node.GetAllOutgoingLinks())
        {
            if (EvaluateAtomaryPredicate(link, b))
                dItemsToReturn.Add(link);
        }
        return dItemsToReturn;
    }
    
    public static DiagramItemCollection GetAllLinks(DiagramItem a, string b, out string c)
    {
        c = string.Empty;
        
        DiagramNode node = a as DiagramNode;
        if (node == null)
        {
            c = "Last links collection was not completed. The last object was not DiagramNode";
            return null;
        }

        DiagramItemCollection dItemsToReturn = new DiagramItemCollection();
        // Same pattern again, using every link attached to the node.
        foreach (DiagramLink link in node.GetAllLinks())
        {
            if (EvaluateAtomaryPredicate(link, b))
                dItemsToReturn.Add(link);
        }
        return dItemsToReturn;
    }

    /// <summary>
    /// On a non-node this returns an empty collection together with the message. The predicate text
    /// is not applied to the master item.
    /// </summary>
    public static DiagramItemCollection GetMasterItem(DiagramItem a, string b, out string c)
    {
        c = string.Empty;
         
        if (!string.IsNullOrEmpty(c))
            return null;

        DiagramNode node = a as DiagramNode;
        DiagramItemCollection dItemsToReturn = new DiagramItemCollection();
        if (node == null)
        {
            c = "Last links collection was not completed. The last object was not DiagramNode";
            return dItemsToReturn;
        }

        if (node.MasterItem != null)
            dItemsToReturn.Add(node.MasterItem);

        return dItemsToReturn;
    }

    /// <summary>
    /// Items that are neither containers nor have a subordinate group yield an empty result with no
    /// message. Container children come first, followed by nodes attached to the item's subordinate
    /// group.
    /// </summary>
    public static DiagramItemCollection GetChildNodes(DiagramItem a, string b, out string c)
    {
        c = string.Empty;
        DiagramItemCollection dItemsToReturn = new DiagramItemCollection();
        ContainerNode containerNode = a as ContainerNode;
        if (containerNode != null)
        {
            foreach (DiagramNode nodeChild in containerNode.Children)
            {
                if (EvaluateAtomaryPredicate(nodeChild, b))
                    dItemsToReturn.Add(nodeChild);
            }
        }

        if (a.SubordinateGroup == null)
            return dItemsToReturn;

        foreach (DiagramNode nodeChild in a.SubordinateGroup.AttachedNodes)
        {
            if (EvaluateAtomaryPredicate(nodeChild, b))
                dItemsToReturn.Add(nodeChild);
        }

        return dItemsToReturn;
    }

    /// <summary>
    /// The predicate is tested on the link's origin node, which is returned only if it matches.
    /// </summary>
    public static DiagramItemCollection GetOriginNode(DiagramItem a, string b, out string c)
    {
        c = string.Empty;
        DiagramLink link = a as DiagramLink;
        if (link == null)
        {
            c = "Last links collection was not completed. The last object was not DiagramLink";
            return null;
        }

        DiagramItemCollection dItemsToReturn = new DiagramItemCollection();
        if (EvaluateAtomaryPredicate(link.Origin, b))
            dItemsToReturn.Add(link.Origin);

        return dItemsToReturn;
    }

    public static DiagramItemCollection GetDestinationNode(DiagramItem a, string b, out string c)
    {
        c = string.Empty;
        DiagramLink link = a as DiagramLink;
        if (link == null)
        {
            // Like the other link handlers, this path sets a message before returning null.
            c = "Last links collection was not completed. The last object was not DiagramLink";
            return null;
        }

        DiagramItemCollection dItemsToReturn = new DiagramItemCollection();
        if (EvaluateAtomaryPredicate(link.Destination, b))
            dItemsToReturn.Add(link.Destination);

        return dItemsToReturn;
    }

    /// <summary>
    /// Destination is checked before origin. A link whose two ends are the same node adds that node
    /// twice here, and MergeItems in Evaluate removes the repeat.
    /// </summary>
    public static DiagramItemCollection GetEndNodes(DiagramItem a, string b, out string c)
    {
        c = string.Empty;
        
        DiagramLink link = a as DiagramLink;
        
        if (link == null)
        {
            c = "Last links collection was not completed. The last object was not DiagramLink";
            return null;
        }

        DiagramItemCollection finalItems = new DiagramItemCollection();

        DiagramNodeCollection relatedNodes = new DiagramNodeCollection();
        relatedNodes.Add(link.Destination);
        relatedNodes.Add(link.Origin);

        foreach (DiagramNode node in relatedNodes)
        {
            if (EvaluateAtomaryPredicate(node, b))
                finalItems.Add(node);
        }

        return finalItems;
    }
  
    /// <summary>
    /// Keeps the item itself whenever it satisfies the predicate, whatever its type.
    /// </summary>
    public static DiagramItemCollection GetSelf(DiagramItem a, string b, out string c)
    {
        c = string.Empty;
        DiagramItemCollection m = new DiagramItemCollection();

        if (EvaluateAtomaryPredicate(a, b))
            m.Add(a);

        return m;
    }
}

/// <summary>
/// Each method appends the items of the second collection that the first does not already contain.
/// It mutates the first collection, returns it, and keeps its existing order.
/// </summary>
internal static class CollectionMerger
{
    public static DiagramItemCollection MergeItems(DiagramItemCollection itemsList, DiagramItemCollection additionalItems)
    {
        foreach (DiagramItem ditem in additionalItems)
        {
            if (!itemsList.Contains(ditem))
                itemsList.Add(ditem);
        }
        return itemsList;
    }

	public static DiagramLinkCollection MergeLinks(DiagramLinkCollection linkToMerge, DiagramLinkCollection addedLinks)
    {
        foreach (DiagramLink link in addedLinks)
        {
            if (!linkToMerge.Contains(link))
                linkToMerge.Add(link);
        }
        return linkToMerge;
    }

    public static DiagramNodeCollection MergeNodes(DiagramNodeCollection nodesToMerge, DiagramNodeCollection additionalNodes)
    {
        foreach (DiagramNode node in additionalNodes)
        {
            if (!nodesToMerge.Contains(node))
                nodesToMerge.Add(node);
        }
        return nodesToMerge;
    }
}
