#if UWP
using System.Collections.Generic;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	// The factory through which the UWP flowchart graph's nodes make their layout nodes and links,
	// and the objects it finishes once all of them exist: a version that stands in no part (025's
	// LayoutFactory.cs is the WPF one), written from the calls of FCNode, VirtualFCNode and the
	// factories in VirtualFactory.cs, only the members called.
	internal interface IFactory
	{
		// The diagram items that take part in the layout (null: no limit).
		IDictionary<object, object> hcn { get; }

		// The layout links made so far.
		LinkCollection hcm { get; }

		// The layout node of a diagram item, made once (null when the item takes no part).
		INode __n2cc80beabc2f430b2bac018e(object item, bool keepGroups, bool undirected, bool ignoreSelfLoops, bool expandContainers, bool extraFlag);

		// The layout link of a diagram link, made once (null when it takes no part).
		ILink __nbb951a866d9b4ec4e9b24c7b(object item, bool keepGroups, bool undirected, bool ignoreSelfLoops, bool expandContainers, bool extraFlag);
	}

	internal interface IFactoryObject
	{
		// Run by the factory once all nodes and links exist (a node collects its links here).
		void __n41f1205f05fa29770b205afe(IFactory factory);
	}
}
#endif
