/*
 * Stores a video location string on a VideoNode and returns the node, keeping its derived type.
 */
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Fluent
{
	#region VideoNodeExtensions

	public static class VideoNodeExtensions
	{
		public static T VideoLocation<T>(this T videoNode, string value) where T : VideoNode
		{
			videoNode.VideoLocation = value;
			return videoNode;
		}
	}

	#endregion
}
