/*
 * Holds one node group: its member nodes, a start node and a list of end nodes, with the members'
 * bounding box computed on demand.
 */
using System.Collections;
using System.Drawing;
using IxvoTran.Diagramming;

	internal class NodeGroup
	{
		System.Collections.ArrayList m_AlignmentNodes = new System.Collections.ArrayList();
    System.Collections.ArrayList m_EndGroupNodes = new System.Collections.ArrayList();
		ILayoutNode m_StartNode = null;

		public NodeGroup()
		{
			m_StartNode = null;
			m_EndGroupNodes = new System.Collections.ArrayList();
			m_AlignmentNodes = new System.Collections.ArrayList();
		}
		
    /// <summary>
    /// Derives the group from its members. The start node must be found first because
    /// CollectEndGroupNodes excludes it. The third argument, not diagonalLinks, is the ID list that
    /// marks end nodes, and AlignNodes must not be empty.
    /// </summary>
    public NodeGroup(System.Collections.ArrayList AlignNodes, System.Collections.ArrayList diagonalLinks, System.Collections.ArrayList AllLaneNodes)
		{
			m_AlignmentNodes = AlignNodes;
      m_StartNode = GroupUtils.FindStartNode(m_AlignmentNodes, diagonalLinks);
			m_EndGroupNodes = GroupUtils.CollectEndGroupNodes(m_StartNode, m_AlignmentNodes, AllLaneNodes);
		}
		
    public NodeGroup(ILayoutNode firstNode, System.Collections.ArrayList EndNodes, System.Collections.ArrayList AlignmentNodes)
		{
			m_StartNode = firstNode;
			m_EndGroupNodes = EndNodes;
			m_AlignmentNodes = AlignmentNodes;
		}
		public System.Collections.ArrayList EndGroupNodes
		{
			get
			{
				return m_EndGroupNodes;
			}
			set
			{
				m_EndGroupNodes = value; 
			}
		}
	
		public ILayoutNode StartGroupNode
		{
			get
			{
				return m_StartNode;
			}
			set
			{
				m_StartNode = value; 
			}
		}
		
		public System.Collections.ArrayList Nodes
		{
			get
			{
				return m_AlignmentNodes;
			}
			set
			{
				m_AlignmentNodes = value; 
			}
		}

    /// <summary>
    /// Recomputed from Nodes on every read, so it follows changes to the list; an empty group gives
    /// the zero rectangle.
    /// </summary>
    public RectangleF Bounds
    {
      get
      {
        return GroupUtils.GetBoundingBox(m_AlignmentNodes);
      }
    }
	}
