/*
 * Holds one lane of a grouped layout as plain mutable state: a node list, a role, an associated
 * object, bounds, a flag and an order number. Each is read and written through a matching property
 * with no checks.
 */
using System.Drawing;
using System.Collections;
using IxvoTran.Diagramming;

	/// <summary>
	/// lane for grouped layout
	/// </summary>
	internal class Lane2
	{
		System.Collections.ArrayList m_LaneNodes = new System.Collections.ArrayList();
		Orientation2 m_Role = Orientation2.Unspecified;
		object m_LaneObject = null;
		RectangleF m_Bounds = new RectangleF(0,0,0,0);
		bool m_DocLane = false;
		/// <summary>
		/// Every constructor leaves this at -1 until OrderNumber is set.
		/// </summary>
		int m_iOrderNumber = -1;

		public Lane2()
		{
			m_LaneObject = null;
			m_LaneNodes  = new System.Collections.ArrayList();
			m_Role       = Orientation2.Unspecified;
			m_Bounds     = new RectangleF(0,0,0,0);
			m_DocLane    = false;
			m_iOrderNumber = -1;
		}
		
		/// <summary>
		/// Keeps the given list itself, not a copy, so later changes by the caller show in
		/// LaneNodes. Bounds stays at the empty rectangle from the field initializer.
		/// </summary>
		public Lane2(System.Collections.ArrayList nodes, Orientation2 role, ILayoutNode m_Obj)
		{
			m_LaneObject = m_Obj;
			m_LaneNodes = nodes;
			m_Role  = role;
            m_DocLane = false;
      m_iOrderNumber = -1;
		}

		public Lane2(System.Collections.ArrayList nodes, ILayoutNode m_Obj)
		{
			m_LaneObject = m_Obj;
			m_LaneNodes = nodes;
			m_Role = Orientation2.Unspecified;
			m_DocLane = false;
      m_iOrderNumber = -1;
		}

		/// <summary>
		/// Only this constructor sets Bounds; the node list starts empty and LaneObject is null.
		/// </summary>
		public Lane2(RectangleF bounds)
		{
			m_LaneObject = null;
			m_LaneNodes  = new System.Collections.ArrayList();
			m_Role       = Orientation2.Unspecified;
			m_Bounds     = bounds;
			m_DocLane    = false;
      m_iOrderNumber = -1;
		}

		public System.Collections.ArrayList LaneNodes
		{
			get
			{
				return m_LaneNodes;
			}
			set
			{
				m_LaneNodes = value; 
			}
		}
 
		public Orientation2 Role
		{
			get
			{
				return m_Role;
			}
			set
			{
				m_Role = value;
			}
		}

		public object LaneObject
		{
			get
			{
				return m_LaneObject;
			}
			set
			{
				m_LaneObject = value; 
			}
		}

		public RectangleF Bounds
		{
			get
			{
				return m_Bounds;
			}
			set
			{
				m_Bounds = value; 
			}
		}

		public bool DocLane
		{
			get
			{
				return m_DocLane;
			}
			set
			{
				m_DocLane = value; 
			}
		}

		public int OrderNumber
		{
			get
			{
				return m_iOrderNumber;
			}
			set
			{
				m_iOrderNumber = value; 
			}
		}
	}
