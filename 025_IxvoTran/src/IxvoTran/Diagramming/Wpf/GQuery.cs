/*
 * Runs path-like queries over a diagram's items, starting from one item and walking a
 * slash-separated chain of steps such as inlinks, origin or children, each optionally filtered by
 * a bracketed predicate. Query rebuilds the step table and stores the full query text, then
 * CollectResult consumes one step at a time: it maps every item of the current set through that
 * step's method, merges the results without duplicates, and recurses on the rest of the text with
 * the merged set. Predicates are compiled and evaluated for each candidate item by the scripting
 * compiler. CompileQuery checks step names and predicate shape without visiting any items, while a
 * failing step during a run surfaces as an ArgumentException.
 */
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Scripting;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Contains the main methods for query parsing.
    /// </summary>
    internal static class GQuery
    {
        /// <summary>
        /// Signature shared by every step method; a non-empty mssgbox on return signals an error,
        /// and CollectResult turns it into an exception.
        /// </summary>
        private delegate DiagramItemCollection QueryMethod(DiagramItem dItem, string predicates, out string mssgbox);
        /// <summary>
        /// Maps each step name to its method; rebuilt by InitializeQueryKeys on every Query and
        /// CompileQuery call.
        /// </summary>
        private static Dictionary<string, QueryMethod> GQueriesHash;

        /// <summary>
        /// Full text of the running query, kept only so error messages can report where the failing
        /// step starts.
        /// </summary>
        private static string WholeQuery;

        #region Initializations

        private static void InitializeQueryKeys()
        {
            GQueriesHash = new Dictionary<string, QueryMethod>();

            // Natural Queries
            GQueriesHash.Add("inlinks", IncomingLinks);
            GQueriesHash.Add("outlinks", OutgoingLinks);
            GQueriesHash.Add("links", Links);

            GQueriesHash.Add("parent", Parent);
            GQueriesHash.Add("children", Children);

            GQueriesHash.Add("origin", Origin);
            GQueriesHash.Add("destination", Destination);
            GQueriesHash.Add("nodes", Nodes);

            // Registered with no method so the name passes the key check; CollectResult handles it
            // before the table lookup.
            GQueriesHash.Add("current", null);
        }

        #endregion

        #region Main query handling

        /// <summary>
        /// Runs the specified query. If <paramref name="select"/> is true, the result is in
        /// <see cref="DiagramItem.Selected">DiagramItem.Selected</see> state.
        /// </summary>
        public static DiagramItemCollection Query(DiagramItem dItem, string queryText, bool select)
        {
            // Must run before CollectResult, which rejects any step name missing from the table.
            InitializeQueryKeys();

            // Set before execution because the error path in CollectResult searches this text.
            WholeQuery = queryText;
            DiagramItemCollection results = ExequteQuery(dItem, queryText);

            // Selection only adds to the current selection; items selected earlier stay selected.
            if (select && results != null)
            {
                foreach (DiagramItem d in results)
                    d.Selected = true;
            }
            return results;
        }

        static DiagramItemCollection ExequteQuery(DiagramItem dItem, string queryText)
        {
            DiagramItemCollection newResults = new DiagramItemCollection();
            // The walk starts from a one-item set, so the first step is applied to dItem alone.
            CollectResult(new DiagramItemCollection { dItem }, queryText, ref newResults);
            return newResults;
        }

        /// <summary>
        /// collectItems ends as the set produced by the last step; if a step yields nothing,
        /// recursion stops and the result is empty.
        /// </summary>
        private static void CollectResult(DiagramItemCollection dItems, string queryText, ref DiagramItemCollection collectItems)
        {
            queryText = queryText.Trim();
            if (collectItems == null)
                collectItems = new DiagramItemCollection();

            if (string.IsNullOrEmpty(queryText) || dItems.Count == 0)
                return;

            string mssgTxt, methodName;
            string parameter = string.Empty;

            // Parse next step
            string syntax;
            // Takes the first step and rejoins the rest, e.g. "inlinks/origin[text==\"A\"]/parent"
            // gives syntax "inlinks" and leaves "origin[text==\"A\"]/parent" for the next call.
            // Empty segments from "//" are dropped.
            string[] splitSyntax = queryText.Split(new[] { "/" },
                                                   System.StringSplitOptions.RemoveEmptyEntries);
            if (splitSyntax.Length > 1)
            {
                syntax = splitSyntax[0];
                queryText = string.Empty;
                for (int i = 1; i < splitSyntax.Length - 1; i++)
                    queryText += splitSyntax[i] + "/";

                queryText += splitSyntax[splitSyntax.Length - 1];
            }
            else
            {
                syntax = queryText;
                queryText = string.Empty;
            }

            // Check for predicates
            string[] stepsArr = syntax.Split(new[] { "[", "]" },
                                             System.StringSplitOptions.RemoveEmptyEntries);
            if (stepsArr.Length > 0)
                methodName = stepsArr[0];
            else
                methodName = syntax;
            if (stepsArr.Length > 1)
                parameter = stepsArr[1];
            // Unknown step names abort the whole query instead of being skipped.
            if (string.IsNullOrEmpty(methodName) || !GQueriesHash.ContainsKey(methodName))
            {
                mssgTxt = "Incorrect query syntax: " + methodName;
                throw new System.ArgumentException(mssgTxt);
            }
            // "current" passes the set through unchanged and never reaches the table lookup.
            if (methodName == "current")
            {
                // The current set is copied so the result of a trailing "current" is exactly the
                // incoming items.
                collectItems = new DiagramItemCollection();
                foreach (DiagramItem d in dItems)
                    collectItems.Add(d);

                // Recurses with the same items and the remaining text, so "current" only changes
                // the result when it is the last step.
                CollectResult(dItems, queryText, ref collectItems);
                return;
            }

            QueryMethod queryMethod = GQueriesHash[methodName];
            DiagramItemCollection nextResults = new DiagramItemCollection();

            #region Result Iteration

            foreach (DiagramItem d in dItems)
            {
                DiagramItemCollection newResults = new DiagramItemCollection();

                object arrResult = null;
                try
                {
                    arrResult = queryMethod(d, parameter, out mssgTxt);
                }
                catch (System.ArgumentException)
                {
                    throw;
                }
                // A null result, as returned by the step methods on a wrong item type, counts as
                // an empty set.
                if (arrResult != null && arrResult is DiagramItemCollection)
                    newResults = (DiagramItemCollection)arrResult;
                // An error from any item aborts the whole query; the position is where the
                // failing step starts in the full query, or -1 if it cannot be found.
                if (!string.IsNullOrEmpty(mssgTxt))
                {
                    // IndexOf finds the first occurrence of the step text, so in
                    // "links/origin/links" a failure at the last step reports position 0.
                    int index = WholeQuery.IndexOf(syntax);
                    mssgTxt += "problem at position: " + index;
                    collectItems = null;
                    throw new System.ArgumentException(mssgTxt);
                }

                // The union skips items already collected, so an item reached from several sources
                // appears once, e.g. the shared origin of two outgoing links.
                nextResults = GQueryCommon.UnionCollections(nextResults, newResults);
            }
            #endregion

            collectItems = nextResults;
            if (nextResults.Count > 0)
                CollectResult(nextResults, queryText, ref collectItems);
        }

        #endregion

        #region Checks

        /// <summary>
        /// Validates the specified query.
        /// </summary>
        public static bool CompileQuery(string txtQuery, out string mssgText)
        {
            // An empty message together with true means the query passed every check.
            mssgText = string.Empty;
            if (string.IsNullOrEmpty(txtQuery))
            {
                mssgText = "No query to be executed.";
                return false;
            }

            InitializeQueryKeys();
            string strError = string.Empty;
            // Splits steps the same way CollectResult does, so both accept the same step names.
            string[] queries = txtQuery.Split(new[] { "/" }, System.StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < queries.Length; i++)
            {
                // Accumulates each step plus a slash; for "inlinks/foo" the failing step gives
                // "inlinks/foo/" and position 12.
                strError += queries[i] + "/";
                string[] stepArr = queries[i].Split(new[] { "[", "]" },
                                                    System.StringSplitOptions.RemoveEmptyEntries);
                string stepName = stepArr.Length > 0 ? stepArr[0] : queries[i];
                if (!GQueriesHash.ContainsKey(stepName))
                {
                    mssgText = "Incorrect query syntax: " + stepName;
                    int index = strError.Length;
                    mssgText += "\nproblem at position: " + index;
                    return false;
                }
                if (stepArr.Length > 1)
                {
                    // The outcome is read from the message, not from the returned bool.
                    CompilePredicates(stepArr[1], out mssgText);
                    if (!string.IsNullOrEmpty(mssgText))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true for every item when no predicate is given; any compile or evaluation
        /// failure, or a result that is not a boolean text, excludes the item rather than raising
        /// an error.
        /// </summary>
        private static bool CheckPredicatesStatement(object diagramItem, string predicates)
        {
            if (string.IsNullOrEmpty(predicates))
                return true;

            // The predicate is wrapped back in the brackets the step parser removed, e.g.
            // "weight>2" becomes "[weight>2]", before it is compiled.
            string statement = string.Format("[{0}]", predicates);

            ByteCode compiledQuery = null;
            try
            {
                compiledQuery = Compiler.Compile(statement, false);
            }
            catch
            {
                return false;
            }

            object result = null;
            try
            {
                result = compiledQuery.Evaluate(new EvaluationContext(diagramItem));
                if (result == null)
                    return false;
            }
            catch
            {
                return false;
            }
            try
            {
                // Accepts the result's text "True" or "false" in any letter case; other values
                // such as numbers fall through to false.
                return System.Boolean.Parse(result.ToString());
            }
            catch
            {
                return false;
            }
        }

        private static bool IsAllowedType(string predicateName)
        {
            return (predicateName == "tag" || predicateName == "text" || predicateName == "weight");
        }

        /// <summary>
        /// Checks only the shape of a predicate: after splitting on &amp;&amp; and ||, each
        /// condition must split into exactly two non-empty sides around a comparison operator. For
        /// "text==A&amp;&amp;weight&gt;2" both conditions pass; "text" alone gives one part and
        /// fails.
        /// </summary>
        private static bool CompilePredicates(string splitSyntax, out string mssgText)
        {
            mssgText = string.Empty;
            string[] conditions = splitSyntax.Split(new[] { "&&", "||" },
                                                    System.StringSplitOptions.RemoveEmptyEntries);

            foreach (string condition in conditions)
            {
                string[] predicate = condition.Split(new[] { "!=", ">=", "<=", "==", "<", ">" },
                                                     System.StringSplitOptions.RemoveEmptyEntries);
                if (predicate.Length != 2)
                {
                    mssgText = "Error in the following part of the query: " + condition;
                    return false;
                }
            }
            return false;
        }
        #endregion

        #region Methods
        public static DiagramItemCollection IncomingLinks(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;
            if (!string.IsNullOrEmpty(mssgbox))
                return null;

            // Only nodes have links; any other item type aborts the query through the message
            // check in CollectResult.
            if (!(dItem is DiagramNode))
            {
                mssgbox = "Wrong sequence: ";
                return null;
            }

            DiagramItemCollection incomingLinks = new DiagramItemCollection();
            DiagramNode node = (DiagramNode)dItem;
            DiagramLinkCollection nodeLinks = new DiagramLinkCollection();
            node.GetAllIncomingLinks(nodeLinks);
            foreach (DiagramLink d in nodeLinks)
            {
                if (CheckPredicatesStatement(d, predicates))
                    incomingLinks.Add(d);
            }
            return incomingLinks;
        }

        public static DiagramItemCollection OutgoingLinks(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;
            if (!(dItem is DiagramNode))
            {
                mssgbox = "Wrong sequence: ";
                return null;
            }

            DiagramItemCollection outLinks = new DiagramItemCollection();
            DiagramNode node = (DiagramNode)dItem;
            DiagramLinkCollection nodeLinks = new DiagramLinkCollection();
            node.GetAllOutgoingLinks(nodeLinks);

            foreach (DiagramLink d in nodeLinks)
            {
                if (CheckPredicatesStatement(d, predicates))
                    outLinks.Add(d);
            }
            return outLinks;
        }

        public static DiagramItemCollection Links(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;
            if (!(dItem is DiagramNode))
            {
                mssgbox = "Wrong sequence: ";
                return null;
            }

            DiagramItemCollection links = new DiagramItemCollection();
            DiagramNode node = (DiagramNode)dItem;

            // Unlike the incoming and outgoing steps, the full link list is returned by the node
            // instead of filled into a collection passed in.
            foreach (DiagramLink d in node.GetAllLinks())
            {
                if (CheckPredicatesStatement(d, predicates))
                    links.Add(d);
            }
            return links;
        }

        /// <summary>
        /// Returns the node's master item with no predicate filtering; a node without a master
        /// yields an empty set and the walk ends there.
        /// </summary>
        public static DiagramItemCollection Parent(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;
            if (!string.IsNullOrEmpty(mssgbox))
                return null;

            DiagramNode nodeParent = dItem as DiagramNode;
            DiagramItemCollection parent = new DiagramItemCollection();
            if (nodeParent == null)
            {
                mssgbox = "Wrong sequence: ";
                return parent;
            }
            if (nodeParent.MasterItem != null)
                parent.Add(nodeParent.MasterItem);

            return parent;
        }

        /// <summary>
        /// Gathers both container children and nodes attached to the item's subordinate group; an
        /// item with neither yields an empty set without an error.
        /// </summary>
        public static DiagramItemCollection Children(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;
            DiagramItemCollection childrenList = new DiagramItemCollection();
            ContainerNode cNode = dItem as ContainerNode;
            if (cNode != null)
            {

                foreach (DiagramNode d in cNode.Children)
                {
                    if (CheckPredicatesStatement(d, predicates))
                        childrenList.Add(d);
                }
            }
            if (dItem.SubordinateGroup == null)
                return childrenList;

            foreach (DiagramNode d in dItem.SubordinateGroup.AttachedNodes)
                if (CheckPredicatesStatement(d, predicates))
                    childrenList.Add(d);

            return childrenList;
        }

        public static DiagramItemCollection Origin(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;
            DiagramLink link = dItem as DiagramLink;
            if (link == null)
            {
                mssgbox = "Wrong sequence: ";
                return null;
            }
            DiagramItemCollection origin = new DiagramItemCollection();
            // The predicate is evaluated against the link's origin node, not the link itself.
            if (CheckPredicatesStatement(link.Origin, predicates))
                origin.Add(link.Origin);

            return origin;
        }

        public static DiagramItemCollection Destination(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;
            DiagramLink link = dItem as DiagramLink;
            // A non-link sets the message, so it raises an error like the other steps.
            if (link == null)
            {
                mssgbox = "Wrong sequence: ";
                return null;
            }

            DiagramItemCollection destination = new DiagramItemCollection();
            if (CheckPredicatesStatement(link.Destination, predicates))
                destination.Add(link.Destination);

            return destination;
        }

        /// <summary>
        /// Yields a link's two end nodes, destination before origin; a link whose ends are the same
        /// node gives that node once after the union in CollectResult.
        /// </summary>
        public static DiagramItemCollection Nodes(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;
            DiagramLink link = dItem as DiagramLink;
            if (link == null)
            {
                mssgbox = "Wrong sequence: ";
                return null;
            }

            DiagramItemCollection nodes = new DiagramItemCollection();
            DiagramNodeCollection linkNodes = new DiagramNodeCollection();
            linkNodes.Add(link.Destination);
            linkNodes.Add(link.Origin);

            foreach (DiagramNode d in linkNodes)
            {
                if (CheckPredicatesStatement(d, predicates))
                    nodes.Add(d);
            }

            return nodes;
        }
        #endregion
    }
}
