using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using IxvoTran.Scripting;

namespace IxvoTran.Diagramming
{
    #region Query Keys
    /// <summary>
    /// GQuery String Keys definitions.
    /// </summary>
    class GQueryKeys
    {
        public const string current = "current";
        public const string parent = "parent";
        public const string inlinks = "inlinks";
        public const string outlinks = "outlinks";
        public const string links = "links";
        public const string predicatOut = "out";
        public const string predicatIn = "in";
        public const string children = "children";
        public const string origin = "origin";
        public const string destination = "destination";
        public const string nodes = "nodes";

        public const string predicatText = "text";
        public const string predicatTag = "tag";
        public const string predicatWeight = "weight";

        public const string predicatStart = "[";
        public const string predicatEnd = "]";
        public const string querySeparator = "/";
        public const string logicalAND = "&&";
        public const string logicalOR = "||";
        public const string operatorEqual = "==";
        public const string operatorLessOREqual = "<=";
        public const string operatorGreatOREqual = ">=";
        public const string operatorLess = "<";
        public const string operatorGreat = ">";
        public const string operatorDifferent = "!=";
        public const string parenthesisOpen = "(";
        public const string parenthesisClose = ")";

    }
    #endregion

    /// <summary>
    /// GQuery language implementation.
    /// </summary>
    internal static class GQuery
    {

        #region GQuery Methods
        /// <summary>
        /// Query execution delegate.
        /// </summary>
        /// <param name="dItem">DiagramItem Source.</param>
        /// <param name="predicates">Predicates if any.
        /// If more than one is provided we assume that it is a compound predicates without parenthesis,
        /// SUCH AS: text==a || text==b && text==c, ... .
        /// </param>
        /// <param name="mssgbox">if something is wrong it contains an updated Error MSSGBox.</param>
        /// <returns>Null if any Error or the result of the query to_be_executed.</returns>
        private delegate DiagramItemCollection QueryMethod(DiagramItem dItem, string predicates, out string mssgbox);
        
        /// <summary>
        /// GQuery call back delegate handler.
        /// </summary>
        private static Dictionary<string, QueryMethod> GQueriesHash;

        /// <summary>
        /// Initialization of GQuery call-back methods.
        /// </summary>
        private static void InitializeQueryKeys()
        {
            // Rebuilt on every Query and CompileQuery call. "current" maps to null and must be
            // handled before any lookup is invoked.
            GQueriesHash = new Dictionary<string, QueryMethod>();
            GQueriesHash.Add(GQueryKeys.inlinks, new QueryMethod(IncomingLinks));
            GQueriesHash.Add(GQueryKeys.outlinks, new QueryMethod(OutgoingLinks));
            GQueriesHash.Add(GQueryKeys.links, new QueryMethod(Links));
            GQueriesHash.Add(GQueryKeys.parent, new QueryMethod(Parent));
            GQueriesHash.Add(GQueryKeys.children, new QueryMethod(Children));
            GQueriesHash.Add(GQueryKeys.origin, new QueryMethod(Origin));
            GQueriesHash.Add(GQueryKeys.destination, new QueryMethod(Destination));
            GQueriesHash.Add(GQueryKeys.nodes, new QueryMethod(Nodes));
            GQueriesHash.Add(GQueryKeys.current, null);

        }

        /// <summary>
        /// Holds the full query text so an error in a later step can report its position in the
        /// whole string.
        /// </summary>
        private static string WholeQuery;
        /// <summary>
        /// GQuery Interface.
        /// </summary>
        /// <param name="dItem">DiagramItem Source.</param>
        /// <param name="queryText">GQuery sintax according to http://code.google.com/p/glee-query/wiki/GQLSYNTAX </param>
        /// <param name="select">does it change the selection </param>
        /// <returns>Diagram Items selection computed from the query.</returns>
        public static DiagramItemCollection Query(DiagramItem dItem, string queryText, bool select)
        {
            InitializeQueryKeys();
            WholeQuery = queryText;
            DiagramItemCollection items = ExequteQuery(dItem, queryText);

            if (select && items != null)
            {
                foreach (DiagramItem di in items) di.Selected = true;
            }
            return items;
        }

        /// <summary>
        /// Executes a query.
        /// </summary>
        /// <param name="dItem"> is the called item both for item based queries or diagram base queries</param>
        /// <param name="queryText">contains the query.</param>
        /// <returns></returns>
        private static DiagramItemCollection ExequteQuery(DiagramItem dItem, string queryText)
        {
            DiagramItemCollection diagramItems = new DiagramItemCollection();
            // The search starts from a collection holding only the starting item; each path step
            // replaces the working set with its results.
            CollectResult(new DiagramItemCollection() { dItem }, queryText, ref diagramItems);
            return diagramItems;
        }

        /// <summary>
        /// Wrapper method for collecting Diagram Items from the query.
        /// </summary>
        /// <param name="dItems">is the DiagramItem on which the query is built.</param>
        /// <param name="queryText">is the query.</param>
        /// <param name="collectItems">is the collection onto we store the result.</param>
        private static void CollectResult(DiagramItemCollection dItems, string queryText, ref DiagramItemCollection collectItems)
        {
            queryText = queryText.Trim();
            if (collectItems == null) collectItems = new DiagramItemCollection();
            if (string.IsNullOrEmpty(queryText) || dItems.Count == 0)
                return;

            string methodText;
            string predExpression = string.Empty;
            string currSintax = queryText;
            // Splits off the first step; the remaining steps are joined again with "/" and passed
            // on in the recursive call. For "outlinks/destination[text==a]" this step is
            // "outlinks" and the rest is "destination[text==a]".
            string[] sintaxElement = currSintax.Split(new string[] { GQueryKeys.querySeparator }, StringSplitOptions.RemoveEmptyEntries);
            if (sintaxElement.Length > 1)
            {
                currSintax = sintaxElement[0];
                queryText = string.Empty;
                for (int cnt = 1; cnt < sintaxElement.Length - 1; cnt++)
                    queryText += sintaxElement[cnt] + GQueryKeys.querySeparator;
                queryText += sintaxElement[sintaxElement.Length - 1];
            }
            else
            {
                currSintax = queryText;
                queryText = string.Empty;
            }
            // For "destination[text==a]" the method is "destination" and the predicate is
            // "text==a". Anything after a second bracket pair is dropped.
            string[] splitPrefix = currSintax.Split(new string[] { GQueryKeys.predicatStart, GQueryKeys.predicatEnd }, StringSplitOptions.RemoveEmptyEntries);
            if (splitPrefix.Length > 0) methodText = splitPrefix[0];
            else methodText = currSintax;
            if (splitPrefix.Length > 1) predExpression = splitPrefix[1];
            if (string.IsNullOrEmpty(methodText) || !GQueriesHash.ContainsKey(methodText))
            {
                string MSSGBoxErrors = "Incorrect query sintax: " + methodText;
                throw new ArgumentException(MSSGBoxErrors);
            }

            #region collection logic
            // "current" keeps the set as it is and never reaches the lookup, where the method is null.
            if (GQueryKeys.current == methodText)
            {
                collectItems = new DiagramItemCollection();
                foreach (DiagramItem di in dItems) collectItems.Add(di);
                CollectResult(dItems, queryText, ref collectItems);
            }
            else//query excecution
            {
                QueryMethod qMethod = GQueriesHash[methodText];
                DiagramItemCollection tmpResult = new DiagramItemCollection();
                string MSSGBoxErrors = string.Empty;
                foreach (DiagramItem dItem in dItems)
                {
                    DiagramItemCollection dc = new DiagramItemCollection();
                    object res = null;
                    try
                    {
                        res = qMethod(dItem, predExpression, out MSSGBoxErrors);
                    }
                    catch (ArgumentException ex) { throw ex; }
                    if (res != null && res is DiagramItemCollection)
                        dc = (DiagramItemCollection)res;
                    if (!string.IsNullOrEmpty(MSSGBoxErrors))
                    {
                        // The position is where the failing step first appears in the
                        // whole query, so repeated substrings can report an earlier position.
                        int errorPos = WholeQuery.IndexOf(currSintax);
                        MSSGBoxErrors += "problem at position: " + errorPos;
                        collectItems = null;
                        throw new ArgumentException(MSSGBoxErrors);
                    }
                    // Results from every item are merged without duplicates, so two links that
                    // share a destination add that node only once.
                    tmpResult = GQueryCommon.UnionCollections(tmpResult, dc);
                }
                collectItems = tmpResult;
                // An empty step ends the search early; later steps are not checked, so syntax
                // errors in them are not reported.
                if (tmpResult.Count > 0)
                    CollectResult(tmpResult, queryText, ref collectItems);
                else
                    return;
            }
            #endregion
        }


        /// <summary>
        /// Check if a given query is correct or not. It also returns the corresponding
        /// error if provided.
        /// </summary>
        /// <param name="txtQuery">Query to be evaluated.</param>
        /// <param name="mssgText">Error messages if any.</param>
        /// <returns>returns false when an error occurs.</returns>
        public static bool CompileQuery(string txtQuery, out string mssgText)
        {
            mssgText = string.Empty;
            if (string.IsNullOrEmpty(txtQuery))
            {
                mssgText = "No query to be executed.";
                return false;
            }
            InitializeQueryKeys();
            string incrementalText = string.Empty;
            string[] splitsintax = txtQuery.Split(new string[] { GQueryKeys.querySeparator }, StringSplitOptions.RemoveEmptyEntries);
            for (int cnt = 0; cnt < splitsintax.Length; cnt++)
            {
                incrementalText = incrementalText + splitsintax[cnt] + GQueryKeys.querySeparator;
                string[] splitPrefix = splitsintax[cnt].Split(new string[] { GQueryKeys.predicatStart, GQueryKeys.predicatEnd }, StringSplitOptions.RemoveEmptyEntries);
                // Only step names are checked here; a step like "[x]" with no name yields the
                // predicate as splitPrefix[0] and is reported as an unknown step.
                string stepName = splitPrefix.Length > 0 ? splitPrefix[0] : splitsintax[cnt];
                if (!GQueriesHash.ContainsKey(stepName))
                {
                    mssgText = "Incorrect query sintax: " + stepName;
                    int errorPos = incrementalText.Length;
                    mssgText += "\nproblem at position: " + errorPos;
                    return false;
                }
                else
                {
                    if (splitPrefix.Length > 1)
                    {
                        CompilePredicates(splitPrefix[1], out mssgText);
                        if (!string.IsNullOrEmpty(mssgText)) return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// All queries may have a condition like this:[text==a || text==c || text==d && tag==blabla ]
        /// Evaluating these kind of predicates is the core business of the present method.
        /// We assume for now that there are not parenthesis. For this reason
        /// we iterate one kind of predicates after the other and we finally 
        /// evaluate them according to the AND/OR sintax. If the query sintax is wrong an exception
        /// must be raised.
        /// </summary>
        /// <param name="diagramItem"></param>
        /// <param name="predicates">in the form [text==bum || tag==blabla] or similar (more predicates)</param>
        /// <returns></returns>
        private static bool CheckPredicatesStatement(object diagramItem, string predicates)
        {
            if (string.IsNullOrEmpty(predicates)) return true;
            // check predicates are well formed query=[text==bshyt || text==lopata && tag==blblblb]
            string sintax = string.Format("[{0}]", predicates);
            ByteCode bcode = null;
            //compile the sintax
            try
            {
                bcode = Compiler.Compile(sintax, false);
            }
            catch { return false; }
            // evalue the statement
            object result = null;
            try
            {
                result = bcode.Evaluate(new EvaluationContext(diagramItem));
                if (result == null) return false;
            }
            catch { return false; }
            // return true or false
            try
            {
                return bool.Parse(result.ToString());
            }
            catch { return false; }
        
        }


        private static bool IsAllowedType(string predicateName)
        {
            return predicateName == GQueryKeys.predicatTag || predicateName == GQueryKeys.predicatText
                || predicateName == GQueryKeys.predicatWeight;
        }

        /// <summary>
        /// Compile predicates, if there is any and return the execution result.
        /// </summary>
        /// <param name="splitSintax">Predicates.</param>
        /// <param name="mssgText">Error message if any.</param>
        /// <returns>True if the execution returns no errors, else will return false.</returns>
        private static bool CompilePredicates(string splitSintax, out string mssgText)
        {
            mssgText = string.Empty;

            //split and sintax hier
            string[] andSintaxes = splitSintax.Split(new string[] { GQueryKeys.logicalAND, GQueryKeys.logicalOR }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string curr in andSintaxes)
            {
                //evaluate the or based on curr

                string[] equalSintax = curr.Split(new string[] { GQueryKeys.operatorDifferent, GQueryKeys.operatorGreatOREqual, GQueryKeys.operatorLessOREqual, GQueryKeys.operatorEqual, GQueryKeys.operatorLess, GQueryKeys.operatorGreat }, StringSplitOptions.RemoveEmptyEntries);
                if (equalSintax.Length != 2)
                {
                    mssgText = "Error in the following part of the query: " + curr;
                    return false;
                }
            }
            return false;
        }

        #region Query help methods
        /// <summary>
        /// Extract the links having as destination the node given
        /// </summary>
        /// <param name="dItem">DiagramItem.</param>
        /// <param name="predicates">Predicates.</param>
        /// <param name="mssgbox">Error message.</param>
        /// <returns>all links having as destination node.</returns>
        public static DiagramItemCollection IncomingLinks(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;

            DiagramNode node = dItem as DiagramNode;
            if (node == null)
            {
                // A non-empty message makes CollectResult raise an ArgumentException that includes
                // the query position.
                mssgbox = "Wrong sequence: ";
                return null;
            }
            DiagramItemCollection resColl = new DiagramItemCollection();
            DiagramLinkCollection tmpColl = new DiagramLinkCollection();
            node.GetAllIncomingLinks(tmpColl);
            foreach (DiagramLink link in tmpColl)
            {
                if (CheckPredicatesStatement(link, predicates))
                    resColl.Add(link);
            }
            return resColl;
        }

        /// <summary>
        /// Extracts the whole links having a node given as original.
        /// </summary>
        /// <param name="dItem">DiagramItem.</param>
        /// <param name="predicates">Predicates.</param>
        /// <param name="mssgbox">Error message.</param>
        /// <returns>All links having as origin a Node.</returns>
        public static DiagramItemCollection OutgoingLinks(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;
            DiagramNode node = dItem as DiagramNode;
            if (node == null)
            {
                mssgbox = "Wrong sequence: ";
                return null;
            }
            DiagramItemCollection resColl = new DiagramItemCollection();
            DiagramLinkCollection tmpColl = new DiagramLinkCollection();
            node.GetAllOutgoingLinks(tmpColl);
            foreach (DiagramLink link in tmpColl)
            {
                if (CheckPredicatesStatement(link, predicates))
                    resColl.Add(link);
            }
            return resColl;
        }

        /// <summary>
        /// All the links of a DiagramNode.
        /// </summary>
        /// <param name="dItem">DiagramItem.</param>
        /// <param name="predicates">Predicates.</param>
        /// <param name="mssgbox">Error message.</param>
        /// <returns>all links of a NODE.</returns>
        public static DiagramItemCollection Links(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;
            DiagramNode node = dItem as DiagramNode;
            if (node == null)
            {
                mssgbox = "Wrong sequence: ";
                return null;
            }
            DiagramItemCollection resColl = new DiagramItemCollection();
            DiagramLinkCollection tmpColl = node.GetAllLinks();
            foreach (DiagramLink link in tmpColl)
            {
                if (CheckPredicatesStatement(link, predicates))
                            resColl.Add(link);
            }
            return resColl;
        }
        /// <summary>
        /// Parent query; not supported.
        /// </summary>
        /// <param name="dItem">DiagramItem.</param>
        /// <param name="predicates">Predicates.</param>
        /// <param name="mssgbox">Error message.</param>
        /// <returns>Always null.</returns>
        public static DiagramItemCollection Parent(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;
            return null;
        }
        
        /// <summary>
        /// Children query; not supported.
        /// </summary>
        /// <param name="dItem">DiagramItem.</param>
        /// <param name="predicates">Predicates.</param>
        /// <param name="mssgbox">Error message.</param>
        /// <returns>Always null.</returns>
        public static DiagramItemCollection Children(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;
            return null;
        }
        /// <summary>
        /// Origin of a DiagramLink.
        /// </summary>
        /// <param name="dItem">DiagramItem.</param>
        /// <param name="predicates">Predicates.</param>
        /// <param name="mssgbox">Error message.</param>
        /// <returns>Collection of the nodes being origin of one link.</returns>
        public static DiagramItemCollection Origin(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;
            DiagramLink link = dItem as DiagramLink;
            if (link == null)
            {
                mssgbox = "Wrong sequence: ";
                return null;
            }
            DiagramItemCollection resColl = new DiagramItemCollection();
            if (CheckPredicatesStatement(link.Origin, predicates))
                resColl.Add(link.Origin);

            return resColl;
        }
        /// <summary>
        /// Destination of a DiagramLink.
        /// </summary>
        /// <param name="dItem">DiagramItem.</param>
        /// <param name="predicates">Predicates.</param>
        /// <param name="mssgbox">Error message.</param>
        /// <returns>Collection of the nodes being destination of one link.</returns>
        public static DiagramItemCollection Destination(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;
            DiagramLink link = dItem as DiagramLink;
            if (link == null)
            {
                // A non-link item sets the message, so it raises an error like the other steps.
                mssgbox = "Wrong sequence: ";
                return null;
            }
            DiagramItemCollection resColl = new DiagramItemCollection();
            if (CheckPredicatesStatement(link.Destination, predicates))
                resColl.Add(link.Destination);

            return resColl;
        }
        /// <summary>
        /// get's all nodes connected by a link (other than current items).
        /// </summary>
        /// <param name="dItem">DiagramItem.</param>
        /// <param name="predicates">Predicates.</param>
        /// <param name="mssgbox">Error message.</param>
        /// <returns>only source and destination.</returns>
        public static DiagramItemCollection Nodes(DiagramItem dItem, string predicates, out string mssgbox)
        {
            mssgbox = string.Empty;
            DiagramLink link = dItem as DiagramLink;
            if (link == null)
            {
                mssgbox = "Wrong sequence: ";
                return null;
            }
            DiagramItemCollection resColl = new DiagramItemCollection();
            // Destination is checked before origin; a link that loops back to one node adds it
            // twice, because nothing here removes duplicates.
            foreach (DiagramNode node in new DiagramNodeCollection() { link.Destination, link.Origin })
                if (CheckPredicatesStatement(node, predicates))
                    resColl.Add(node);
            return resColl;
        }
        #endregion

        #endregion
    }

    #region Common Collections Methods

    static class GQueryCommon
    {
        #region Unions of collections
        /// <summary>
        /// Union of two collections.
        /// </summary>
        /// <param name="dc1">First.</param>
        /// <param name="dc2">Second.</param>
        /// <returns>Union of dc1 and dc2 in which there are no doubles.</returns>
        public static DiagramItemCollection UnionCollections(DiagramItemCollection dc1, DiagramItemCollection dc2)
        {
            // Adds to dc1 in place and returns it, so the caller's first collection is changed.
            // Contains makes this quadratic in the size of the collection.
            foreach (DiagramItem item in dc2)
                if (!dc1.Contains(item))
                    dc1.Add(item);
            return dc1;
        }
        /// <summary>
        /// Union of two link collections.
        /// </summary>
        /// <param name="dc1">First.</param>
        /// <param name="dc2">Second.</param>
        /// <returns>Union of dc1 and dc2 in which there are no doubles.</returns>
        public static DiagramLinkCollection UnionCollections(DiagramLinkCollection dc1, DiagramLinkCollection dc2)
        {
            foreach (DiagramLink item in dc2)
                if (!dc1.Contains(item))
                    dc1.Add(item);
            return dc1;
        }
        /// <summary>
        /// Union of two nodes collections.
        /// </summary>
        /// <param name="dc1">First.</param>
        /// <param name="dc2">Second.</param>
        /// <returns>Union of dc1 and dc2 in which there are no doubles.</returns>
        public static DiagramNodeCollection UnionCollections(DiagramNodeCollection dc1, DiagramNodeCollection dc2)
        {
            foreach (DiagramNode item in dc2)
                if (!dc1.Contains(item))
                    dc1.Add(item);
            return dc1;
        }
        #endregion
    }
    #endregion
}
