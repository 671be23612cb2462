#if UWP
using System.Collections.Generic;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	// The UWP layout engine's view of a graph (IxvoTran/Layout), a version that stands in no part
	// (025's LayoutAPI.cs is the WPF one): written from the engine's calls, only the members its
	// built files call.

	[Access(AccessType.Public)]
	internal interface INode
	{
		// A node's bounds (InfoArray read them under the hidden name god).
		Rect Bounds { get; }
	}

	[Access(AccessType.Public)]
	internal interface ILink
	{
		List<Point> Points { get; }
	}

	[Access(AccessType.Public)]
	internal interface ISwimlaneGrid
	{
	}

	[Access(AccessType.Public)]
	internal enum Orientation
	{
		// The values of IxvoTran.Diagramming.Layout.Orientation; the cascade layout's two
		// directions read as these.
		Vertical = 0,
		Horizontal = 1,
		Left2Right = 1
	}

	[Access(AccessType.Public)]
	internal enum Direction
	{
		// Forward is top to bottom or left to right, as the orientation gives it.
		Forward = 0,
		TopToBottom = 0,
		LeftToRight = 0,
		Reverse = 1,
		Either = 2
	}
}
#endif
