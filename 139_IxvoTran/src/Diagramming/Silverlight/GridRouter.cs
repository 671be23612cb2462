using System.Windows;

namespace IxvoTran.Diagramming.Silverlight
{
    /// <summary>
    /// Routes link to avoid obstacles.
    /// </summary>
    /// <remarks>
    /// This class does not route links, but is the default router and thus when links are attempted to route using it, they maintain their current direct route.
    /// </remarks>
    public class GridRouter : ILinkRouter 
    {
        /// <summary>
        /// Attempts to route a single link.
        /// </summary>
        /// <param name="link">The link to route.</param>
        /// <returns>True if the link was routed; otherwise false.</returns>
        public bool RouteLink(DiagramLink link)
		{
			// Never reroutes a single link; callers always get false and the link keeps its
			// current path.
			return false;
		}

        /// <summary>
        /// Attempts to route a collection of links.
        /// </summary>
        /// <param name="links">Collection of DiagramLinks to attempt to route.</param>
        public void RouteLinks(DiagramLinkCollection links)
		{
			foreach (DiagramLink link in links)
			{
				// AutoRoute is saved and restored around DoRoute so the link's own setting
				// survives routing.
				bool autoRoute = link.AutoRoute;
				// SilentAutoRoute is forced on only for the duration of this one routing call.
				link.SilentAutoRoute = true;
				link.DoRoute();
				link.SilentAutoRoute = autoRoute;
			}
		}

        /// <summary>
        /// Suspend any link animation which is currently underway, while the diagram is being transforms.
        /// </summary>
        public void Suspend() 
        { 
        }

        /// <summary>
        /// Resumes link animation after diagram transformation (optionally after all links are routed).
        /// </summary>
        /// <param name="routeDeferredLinks">True if links deffered during a transofmration operation should be routed.</param>
        public void Resume(bool routeDeferredLinks) 
        { 
        }
    }
}
