using System.Windows;

using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	internal interface IFactory
	{
        /// <summary>
        /// The same option flags are passed to both CreateNode and CreateLink, so nodes and links
        /// for one graph are built under one consistent set of rules.
        /// </summary>
        INode CreateNode(object node, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks);
        ILink CreateLink(object link, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks);

        NodeCollection Nodes { get; }
        LinkCollection Links { get; }

        System.Collections.IDictionary Items { get; }
        System.Collections.Generic.List<ILink> IgnoredLinks { get; }
        System.Collections.Generic.Dictionary<ILink, System.Collections.Generic.List<ILink>> IgnoredLinksMap { get; }

        /// <summary>
        /// Called once all nodes and links exist, so objects that need the whole graph can finish
        /// setting up here.
        /// </summary>
        void FinalizeCreation(bool replaceRoundedLinks);
	}

	/// <summary>
	/// Provides a framewotk for creating objects that participate in the
	/// generation of diagram layout graph.
	/// </summary>
	internal interface IFactoryObject
	{
		/// <summary>
		/// Gives the object a chance to perform additional setup after all
		/// nodes have been created.
		/// </summary>
		/// <param name="factory">The active layout factory.</param>
		void Finalize(IFactory factory);
	}
}
