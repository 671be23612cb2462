using System;
using System.Linq;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Coordinates operations that can change the coordinates of 
    /// the control points of a link at multiple places.
    /// </summary>
    /// <remarks>
    /// When a node is being updated and the node has docked links,
    /// limit the number of times the control points of the link
    /// will be updated.
    /// </remarks>
    internal static class ItemUpdateMediator
    {
        /// <summary>
        /// Nesting depth of BeginUpdate/EndUpdate; the shared set resets only at the outermost
        /// level. Calls must be paired or the set is never cleared.
        /// </summary>
        static int reentranceLevel = 0;

        // Every time a node is changed, one or more links may be changed as well.
        // Keep track of the processed links and update them no more than once.
        internal static DiagramLinkCollection TranslatedLinks = new DiagramLinkCollection();

        /// <summary>
        /// Begins modification of the diagram
        /// </summary>
        internal static void BeginUpdate()
        {
            // Cleared on the outermost begin as well, so leftovers from an unbalanced earlier
            // batch are discarded.
            if (reentranceLevel == 0)
            {
                TranslatedLinks.Clear();
            }

            reentranceLevel++;
        }

        /// <summary>
        /// Ends modification of the diagram
        /// </summary>
        internal static void EndUpdate()
        {
            reentranceLevel--;
            if (reentranceLevel == 0)
            {
                TranslatedLinks.Clear();
            }
        }

        internal static void RegisterTranslatedLink(DiagramLink link)
        {
            // Duplicates are ignored so each link is recorded once per batch.
            if (!TranslatedLinks.Contains(link))
            {
                TranslatedLinks.Add(link);
            }
        }
    }
}
