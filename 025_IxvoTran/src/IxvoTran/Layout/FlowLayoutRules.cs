using IxvoTran.Diagramming;
using System;
using System.Collections;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Specialized LayoutRule collection for the node rules of a FlowLayout.
	/// </summary>
	public class NodeRules : LayoutRules
	{
		/// <summary>
		/// Uses the table it is given instead of owning one, so rules set here go into the same
		/// Hashtable as the owning FlowLayoutRules and its ConnectorRules.
		/// </summary>
		internal NodeRules(Hashtable rules)
		{
			RuleTable = rules;
		}

		/// <summary>
		/// Sets the node types that are the first nodes assigned to a non-primary group level.
		/// </summary>
		public object FirstGroupLevelPositive
		{
			get
			{
				object result;

				// Returns null both when no rule is stored and when the stored value is neither an
				// ArrayList nor a string array, so callers cannot tell the two cases apart.
				if (GetLayoutRule(ResourceStrings.GetString(11672), out result))
				{
					if (result is ArrayList)
						return (ArrayList)result;
					if (result is string[])
						return (string[])result;

					return null;
				}
				return null;
			}
			set
			{
				// A fresh list is filled from the value, so later edits to the caller's array or
				// list do not reach the stored rule.
				ArrayList nodes = new ArrayList();
				// Any other value, including null, is ignored and the previous rule stays in
				// place; assigning null does not clear it.
				if (value is string[])
				{
					nodes.AddRange((string[])value);
					AddLayoutRule(ResourceStrings.GetString(12307), nodes);
				}
				else if (value is ArrayList)
				{
					nodes.AddRange((ArrayList)value);
					AddLayoutRule(ResourceStrings.GetString(12307), nodes);
				}
			}
		}

		/// <summary>
		/// Sets the node types that are the first nodes assigned to a negative group level (left or up).
		/// </summary>
		public object FirstGroupLevelNegative
		{
			get
			{
				object result;

				// As with FirstGroupLevelPositive, null covers both a missing rule and a stored
				// value of another type.
				if (GetLayoutRule(ResourceStrings.GetString(12437), out result))
				{
					if (result is ArrayList)
						return (ArrayList)result;
					if (result is string[])
						return (string[])result;

					return null;
				}
				return null;
			}
			set
			{
				// Copies into a new list; values other than a string array or ArrayList, including
				// null, leave the stored rule untouched.
				ArrayList nodes = new ArrayList();
				if (value is string[])
				{
					nodes.AddRange((string[])value);
					AddLayoutRule(ResourceStrings.GetString(12498), nodes);
				}
				else if (value is ArrayList)
				{
					nodes.AddRange((ArrayList)value);
					AddLayoutRule(ResourceStrings.GetString(12498), nodes);
				}
			}
		}

		/// <summary>
		/// Sets the node types that ends a group.
		/// </summary>
		public object GroupEndNodes
		{
			get
			{
				object result;

				// Null when absent or of another type.
				if (GetLayoutRule(ResourceStrings.GetString(12543), out result))
				{
					if (result is ArrayList)
						return (ArrayList)result;
					if (result is string[])
						return (string[])result;

					return null;
				}
				return null;
			}
			set
			{
				// Same copy-and-ignore behaviour as the other node type list setters.
				ArrayList nodes = new ArrayList();
				if (value is string[])
				{
					nodes.AddRange((string[])value);
					AddLayoutRule(ResourceStrings.GetString(12760), nodes);
				}
				else if (value is ArrayList)
				{
					nodes.AddRange((ArrayList)value);
					AddLayoutRule(ResourceStrings.GetString(12760), nodes);
				}
			}
		}

		/// <summary>
		/// Sets the node types that starts a group.
		/// </summary>
		public object GroupStartNodes
		{
			get
			{
				object result;

				// Null when absent or of another type.
				if (GetLayoutRule(ResourceStrings.GetString(12749), out result))
				{
					if (result is ArrayList)
						return (ArrayList)result;
					if (result is string[])
						return (string[])result;

					return null;
				}
				return null;
			}
			set
			{
				// Same copy-and-ignore behaviour as the other node type list setters.
				ArrayList nodes = new ArrayList();
				if (value is string[])
				{
					nodes.AddRange((string[])value);
					AddLayoutRule(ResourceStrings.GetString(12770), nodes);
				}
				else if (value is ArrayList)
				{
					nodes.AddRange((ArrayList)value);
					AddLayoutRule(ResourceStrings.GetString(12770), nodes);
				}
			}
		}

		/// <summary>
		/// Sets the orientation of the connector of the node types that ends a group.
		/// </summary>
		public SimpleOrientation MainConnectorOrientation
		{
			get
			{
				object result;

				// Falls back to SimpleOrientation.None when nothing is stored or the stored value
				// is of another type.
				if (GetLayoutRule(ResourceStrings.GetString(13906), out result))
				{
					if (result is SimpleOrientation)
						return (SimpleOrientation)result;
				}

				return SimpleOrientation.None;
			}
			set
			{
				// Stored without a range check, so values outside the defined SimpleOrientation
				// members are kept as given.
				AddLayoutRule(ResourceStrings.GetString(13547), value);
			}
		}

		/// <summary>
		/// Sets the id of the connector of the node types that ends a group.
		/// </summary>
		public string MainConnectorId
		{
			get
			{
				object result;

				// Null when nothing is stored or the stored value is not a string.
				if (GetLayoutRule(ResourceStrings.GetString(13568), out result))
				{
					if (result is string)
						return (string)result;
				}
				return null;
			}
			set
			{
				// Stored as given with no check, null included.
				AddLayoutRule(ResourceStrings.GetString(13680), value);
			}
		}

		/// <summary>
		/// Specifies whether the subgroups should be vertically aligned in respect to each other.
		/// </summary>
		public bool VerticalSubgroupsAlignment
		{
			get
			{
				object result;

				// Defaults to true, so subgroups stay aligned unless false has been stored
				// explicitly.
				if (GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out result))
				{
					if (result is bool)
						return (bool)result;
				}
				return true;
			}
			set
			{
				AddLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, value);
			}
		}
	}

	/// <summary>
	/// Specialized LayoutRule collection for the connector rules of a FlowLayout.
	/// </summary>
	public class ConnectorRules : LayoutRules
	{
		/// <summary>
		/// Node types gathered by the four direction setters. Each setter reloads it from the table
		/// before adding to it, so entries build up across calls instead of being replaced.
		/// </summary>
		private ArrayList setNodeTypes;

		internal ConnectorRules(Hashtable rules)
		{
			RuleTable = rules;
			// Starts empty; each setter swaps it for the list stored under its own key, or for a
			// new list when none is stored there.
			setNodeTypes = new ArrayList();
		}

		/// <summary>
		/// Specifies whether the connectors should be horizontally oriented as default.
		/// </summary>
		public bool HorizontalBendOrientation
		{
			get
			{
				object result;

				// Yields true when nothing is stored or the stored value is neither a bool nor a
				// SimpleOrientation.
				if (GetLayoutRule(ResourceStrings.GetString(13672), out result))
				{
					if (result is bool)
					{
						if ((bool)result) return true;
						else return false;
					}
					if (result is SimpleOrientation)
						return (SimpleOrientation)result == SimpleOrientation.TopToBottom;
				}

				return true;
			}
			set
			{
				// Stores a SimpleOrientation, not a bool: true is recorded as TopToBottom and
				// false as LeftToRight.
				if (value)
					AddLayoutRule(ResourceStrings.GetString(13703), SimpleOrientation.TopToBottom);
				else
					AddLayoutRule(ResourceStrings.GetString(13703), SimpleOrientation.LeftToRight);
			}
		}

		/// <summary>
		/// Sets the node types whose outgoing links should have a preferred downward orientation.
		/// </summary>
		public object DownOriented
		{
			get
			{
				object result;

				// Returns the value in the shape the setter was given: a string, a string array or
				// an ArrayList; any other stored type gives null.
				if (GetLayoutRule(OrderDirection.Downward, out result))
				{
					if (result is ArrayList)
						return (ArrayList)result;
					if (result is string[])
						return (string[])result;
					if (result is string)
						return (string)result;

					return null;
				}

				return null;
			}
			set
			{
				// The raw value is stored under the direction itself whatever its type; the
				// per-type entries below are added only for the three recognised shapes.
				AddLayoutRule(OrderDirection.Downward, value);
				object current;
				setNodeTypes = GetLayoutRule(ResourceStrings.GetString(13758), out current) && current is ArrayList ? (ArrayList)current : new ArrayList();

				if (value is string)
				{
					object found;

					// Reusing the stored list makes repeated assignments add to the known node
					// types. Anything other than an ArrayList under this key makes the cast throw.
					if (GetLayoutRule(ResourceStrings.GetString(13758), out found))
						setNodeTypes = (ArrayList)found;

					// Reverse entry keyed by the node type string itself, so the direction can be
					// looked up from the type.
					AddLayoutRule(value, OrderDirection.Downward);

					// Contains keeps each type once: setting "A" and then {"A", "B"} leaves the
					// list as A, B.
					if (!setNodeTypes.Contains(value))
						setNodeTypes.Add(value);
				}
				else if (value is string[])
				{
					string[] orientedNodes = (string[])value;
					object found;

					if (GetLayoutRule(ResourceStrings.GetString(13758), out found))
						setNodeTypes = (ArrayList)found;

					// Each element gets its own reverse entry and joins the list at most once.
					for (int i = 0; i < orientedNodes.Length; i++)
					{
						AddLayoutRule(orientedNodes[i], OrderDirection.Downward);

						if (!setNodeTypes.Contains(orientedNodes[i]))
							setNodeTypes.Add(orientedNodes[i]);
					}
				}
				else if (value is ArrayList)
				{
					ArrayList orientedNodes = (ArrayList)value;
					object found;

					if (GetLayoutRule(ResourceStrings.GetString(13758), out found))
						setNodeTypes = (ArrayList)found;

					for (int i = 0; i < orientedNodes.Count; i++)
					{
						// Elements are used as given; non-string entries get reverse entries and
						// list places too.
						AddLayoutRule(orientedNodes[i], OrderDirection.Downward);

						if (!setNodeTypes.Contains(orientedNodes[i]))
							setNodeTypes.Add(orientedNodes[i]);
					}
				}

				// Written back on every assignment. When the value matched none of the shapes, the
				// list is stored exactly as it currently stands.
				AddLayoutRule(ResourceStrings.GetString(13758), setNodeTypes);
			}
		}

		/// <summary>
		/// Sets the node types whose outgoing links should have a preferred leftward orientation.
		/// </summary>
		public object LeftOriented
		{
			get
			{
				object result;

				// Same lookup as DownOriented, keyed by OrderDirection.Leftward.
				if (GetLayoutRule(OrderDirection.Leftward, out result))
				{
					if (result is ArrayList)
						return (ArrayList)result;
					if (result is string[])
						return (string[])result;
					if (result is string)
						return (string)result;

					return null;
				}

				return null;
			}
			set
			{
				// Same pattern as DownOriented: raw value under the direction, a reverse entry per
				// node type, and a growing list under its own key.
				AddLayoutRule(OrderDirection.Leftward, value);
				object current;
				setNodeTypes = GetLayoutRule(ResourceStrings.GetString(13782), out current) && current is ArrayList ? (ArrayList)current : new ArrayList();

				if (value is string)
				{
					object found;

					// The cast throws if something other than an ArrayList is stored under this
					// key.
					if (GetLayoutRule(ResourceStrings.GetString(13782), out found))
						setNodeTypes = (ArrayList)found;

					AddLayoutRule(value, OrderDirection.Leftward);

					if (!setNodeTypes.Contains(value))
						setNodeTypes.Add(value);
				}
				else if (value is string[])
				{
					string[] orientedNodes = (string[])value;
					object found;

					if (GetLayoutRule(ResourceStrings.GetString(13782), out found))
						setNodeTypes = (ArrayList)found;

					for (int i = 0; i < orientedNodes.Length; i++)
					{
						AddLayoutRule(orientedNodes[i], OrderDirection.Leftward);

						if (!setNodeTypes.Contains(orientedNodes[i]))
							setNodeTypes.Add(orientedNodes[i]);
					}
				}
				else if (value is ArrayList)
				{
					ArrayList orientedNodes = (ArrayList)value;
					object found;

					if (GetLayoutRule(ResourceStrings.GetString(13782), out found))
						setNodeTypes = (ArrayList)found;

					for (int i = 0; i < orientedNodes.Count; i++)
					{
						AddLayoutRule(orientedNodes[i], OrderDirection.Leftward);

						if (!setNodeTypes.Contains(orientedNodes[i]))
							setNodeTypes.Add(orientedNodes[i]);
					}
				}

				// Stored even when the value matched no shape.
				AddLayoutRule(ResourceStrings.GetString(13782), setNodeTypes);
			}
		}

		/// <summary>
		/// Sets the node types whose outgoing links should have a preferred rightward orientation.
		/// </summary>
		public object RightOriented
		{
			get
			{
				object result;

				// Same lookup as DownOriented, keyed by OrderDirection.Rightward.
				if (GetLayoutRule(OrderDirection.Rightward, out result))
				{
					if (result is ArrayList)
						return (ArrayList)result;
					if (result is string[])
						return (string[])result;
					if (result is string)
						return (string)result;

					return null;
				}

				return null;
			}
			set
			{
				// Same pattern as DownOriented, with Rightward entries and its own list key.
				AddLayoutRule(OrderDirection.Rightward, value);
				object current;
				setNodeTypes = GetLayoutRule(ResourceStrings.GetString(14900), out current) && current is ArrayList ? (ArrayList)current : new ArrayList();

				if (value is string)
				{
					object found;

					// The cast throws if something other than an ArrayList is stored under this
					// key.
					if (GetLayoutRule(ResourceStrings.GetString(14900), out found))
						setNodeTypes = (ArrayList)found;

					AddLayoutRule(value, OrderDirection.Rightward);

					if (!setNodeTypes.Contains(value))
						setNodeTypes.Add(value);
				}
				else if (value is string[])
				{
					string[] orientedNodes = (string[])value;
					object found;

					if (GetLayoutRule(ResourceStrings.GetString(14900), out found))
						setNodeTypes = (ArrayList)found;

					for (int i = 0; i < orientedNodes.Length; i++)
					{
						AddLayoutRule(orientedNodes[i], OrderDirection.Rightward);

						if (!setNodeTypes.Contains(orientedNodes[i]))
							setNodeTypes.Add(orientedNodes[i]);
					}
				}
				else if (value is ArrayList)
				{
					ArrayList orientedNodes = (ArrayList)value;
					object found;

					if (GetLayoutRule(ResourceStrings.GetString(14900), out found))
						setNodeTypes = (ArrayList)found;

					for (int i = 0; i < orientedNodes.Count; i++)
					{
						AddLayoutRule(orientedNodes[i], OrderDirection.Rightward);

						if (!setNodeTypes.Contains(orientedNodes[i]))
							setNodeTypes.Add(orientedNodes[i]);
					}
				}

				// Stored even when the value matched no shape.
				AddLayoutRule(ResourceStrings.GetString(14900), setNodeTypes);
			}
		}

		/// <summary>
		/// Sets the NodeTypes whose outgoing links should have a preferred upward orientation
		/// </summary>
		public object UpOriented
		{
			get
			{
				object result;

				// Same lookup as DownOriented, keyed by OrderDirection.Upward.
				if (GetLayoutRule(OrderDirection.Upward, out result))
				{
					if (result is ArrayList)
						return (ArrayList)result;
					if (result is string[])
						return (string[])result;
					if (result is string)
						return (string)result;

					return null;
				}

				return null;
			}
			set
			{
				// Same pattern as DownOriented, with Upward entries and its own list key.
				AddLayoutRule(OrderDirection.Upward, value);
				object current;
				setNodeTypes = GetLayoutRule(ResourceStrings.GetString(14918), out current) && current is ArrayList ? (ArrayList)current : new ArrayList();

				if (value is string)
				{
					object found;

					// The cast throws if something other than an ArrayList is stored under this
					// key.
					if (GetLayoutRule(ResourceStrings.GetString(14918), out found))
						setNodeTypes = (ArrayList)found;

					AddLayoutRule(value, OrderDirection.Upward);

					if (!setNodeTypes.Contains(value))
						setNodeTypes.Add(value);
				}
				else if (value is string[])
				{
					string[] orientedNodes = (string[])value;
					object found;

					if (GetLayoutRule(ResourceStrings.GetString(14918), out found))
						setNodeTypes = (ArrayList)found;

					for (int i = 0; i < orientedNodes.Length; i++)
					{
						AddLayoutRule(orientedNodes[i], OrderDirection.Upward);

						if (!setNodeTypes.Contains(orientedNodes[i]))
							setNodeTypes.Add(orientedNodes[i]);
					}
				}
				else if (value is ArrayList)
				{
					ArrayList orientedNodes = (ArrayList)value;
					object found;

					if (GetLayoutRule(ResourceStrings.GetString(14918), out found))
						setNodeTypes = (ArrayList)found;

					for (int i = 0; i < orientedNodes.Count; i++)
					{
						AddLayoutRule(orientedNodes[i], OrderDirection.Upward);

						if (!setNodeTypes.Contains(orientedNodes[i]))
							setNodeTypes.Add(orientedNodes[i]);
					}
				}

				// Stored even when the value matched no shape.
				AddLayoutRule(ResourceStrings.GetString(14918), setNodeTypes);
			}
		}
	}

	/// <summary>
	/// Specialized LayoutRule collection for FlowLayouts.
	/// </summary>
	public class FlowLayoutRules : LayoutRules
	{
		/// <summary>
		/// Both collections are built over this object's RuleTable in the constructor.
		/// </summary>
		private NodeRules  nodeRules;
		private ConnectorRules linkRules;

		/// <summary>
		/// Initializes a new instance of the FlowLayoutRules class.
		/// </summary>
		public FlowLayoutRules() : base()
		{		
			// Passing RuleTable makes the node and connector collections write into the table this
			// class reads, so all three views share one set of rules.
			nodeRules = new NodeRules(RuleTable);
			linkRules = new ConnectorRules(RuleTable);

			// Stores an OrderingRule entry from the start, holding the same value the getter falls
			// back to.
			this.PreferredRules = PreferredRules.ConnectorRules;
		}

		/// <summary>
		/// Specifies whether the layout should apply a standard procedure for placing the link
		/// bends of links, or should do it in accordance with specified rules.
		/// </summary>
		public bool UseRuleManagedLinkBend(bool ruleManaged)
		{
			// Stored negated: passing true records StandardLinkBend as false. The result is
			// whatever AddLayoutRule reports.
			return AddLayoutRule(FlowLayoutTraits.StandardLinkBend, !ruleManaged);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of some
		/// origin node type connected to some destination node type.
		/// </summary>
		/// <param name="nodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddBendRule(
			string nodeType, string linkType,
			OrderDirection direction)
		{
			// The object casts route the call to the private object overload. Without them,
			// overload resolution would choose this same method and it would call itself without
			// end.
			return AddBendRule(
				(object)nodeType, (object)linkType,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of some
		/// origin node type connected to some destination node type.
		/// </summary>
		/// <param name="nodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddBendRule(
			string nodeType, string linkType,
			OrderDirection[] directions)
		{
			// Cast to object for the same reason; the array of directions is kept in the order
			// given.
			return AddBendRule(
				(object)nodeType, (object)linkType,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of some
		/// origin node type connected to some destination node type.
		/// </summary>
		/// <param name="nodeTypes">The types of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddBendRule(
			string[] nodeTypes, string linkType,
			OrderDirection direction)
		{
			// Each node type in the array gets its own entry for the link type.
			return AddBendRule(
				(object)nodeTypes, (object)linkType,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of some
		/// origin node type connected to some destination node type.
		/// </summary>
		/// <param name="nodeTypes">The types of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddBendRule(
			string[] nodeTypes, string linkType,
			OrderDirection[] directions)
		{
			return AddBendRule(
				(object)nodeTypes, (object)linkType,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of some
		/// origin node type connected to some destination node type.
		/// </summary>
		/// <param name="nodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddBendRule(
			string nodeType, string[] linkTypes,
			OrderDirection direction)
		{
			return AddBendRule(
				(object)nodeType, (object)linkTypes,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of some
		/// origin node type connected to some destination node type.
		/// </summary>
		/// <param name="nodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddBendRule(
			string nodeType, string[] linkTypes,
			OrderDirection[] directions)
		{
			return AddBendRule(
				(object)nodeType, (object)linkTypes,
				(object)directions);
		}


		/// <summary>
		/// Directs the layout to use a specific bend direction of all incoming links of a destination node type.
		/// </summary>
		/// <param name="destNodeType">The type of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddIncomingBendRule(
			string destNodeType, string linkType,
			OrderDirection direction)
		{
			// The leading true makes the builder append InLink to each key. The outgoing overloads
			// pass false to reuse the same code with OutLink.
			return AddIncomingBendRule(true,
				(object)destNodeType, (object)linkType,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all incoming links of a destination node type.
		/// </summary>
		/// <param name="destNodeType">The type of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddIncomingBendRule(
			string destNodeType, string linkType,
			OrderDirection[] directions)
		{
			// Directions are kept in the order given, one list shared by every key this call
			// creates.
			return AddIncomingBendRule(true,
				(object)destNodeType, (object)linkType,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all incoming links of a destination node type.
		/// </summary>
		/// <param name="destNodeTypes">The types of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddIncomingBendRule(
			string[] destNodeTypes, string linkType,
			OrderDirection direction)
		{
			// One entry per destination type, all with the same link type and directions.
			return AddIncomingBendRule(true,
				(object)destNodeTypes, (object)linkType,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a destination node type.
		/// </summary>
		/// <param name="destNodeTypes">The types of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddIncomingBendRule(
			string[] destNodeTypes, string linkType,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(true,
				(object)destNodeTypes, (object)linkType,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all incoming links of a destination node type.
		/// </summary>
		/// <param name="destNodeType">The type of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddIncomingBendRule(
			string destNodeType, string[] linkTypes,
			OrderDirection direction)
		{
			return AddIncomingBendRule(true,
				(object)destNodeType, (object)linkTypes,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a destination node type.
		/// </summary>
		/// <param name="destNodeType">The type of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddIncomingBendRule(
			string destNodeType, string[] linkTypes,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(true,
				(object)destNodeType, (object)linkTypes,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a destination node type.
		/// </summary>
		/// <param name="destNodeTypes">The types of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddIncomingBendRule(
			string[] destNodeTypes, string[] linkTypes,
			OrderDirection direction)
		{
			// Stores one entry for every destination and link type pair.
			return AddIncomingBendRule(true,
				(object)destNodeTypes, (object)linkTypes,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a destination node type.
		/// </summary>
		/// <param name="destNodeTypes">The types of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddIncomingBendRule(
			string[] destNodeTypes, string[] linkTypes,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(true,
				(object)destNodeTypes, (object)linkTypes,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeType">The type of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeType">The type of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddIncomingBendRule(
			string destNodeType, string linkType, string originNodeType,
			OrderDirection direction)
		{
			// The origin type adds a third key level, so the rule covers only links arriving from
			// that origin type.
			return AddIncomingBendRule(true,
				(object)destNodeType, (object)linkType, (object)originNodeType,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeType">The type of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeType">The type of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddIncomingBendRule(
			string destNodeType, string linkType, string originNodeType,
			OrderDirection[] directions)
		{
			// Same three-level key, with the direction list kept in the order given.
			return AddIncomingBendRule(true,
				(object)destNodeType, (object)linkType, (object)originNodeType,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeTypes">The types of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeType">The type of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddIncomingBendRule(
			string[] destNodeTypes, string linkType, string originNodeType,
			OrderDirection direction)
		{
			return AddIncomingBendRule(true,
				(object)destNodeTypes, (object)linkType, (object)originNodeType,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeTypes">The types of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeType">The type of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddIncomingBendRule(
			string[] destNodeTypes, string linkType, string originNodeType,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(true,
				(object)destNodeTypes, (object)linkType, (object)originNodeType,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeType">The type of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeType">The type of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddIncomingBendRule(
			string destNodeType, string[] linkTypes, string originNodeType,
			OrderDirection direction)
		{
			return AddIncomingBendRule(true,
				(object)destNodeType, (object)linkTypes, (object)originNodeType,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeType">The type of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeType">The type of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddIncomingBendRule(
			string destNodeType, string[] linkTypes, string originNodeType,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(true,
				(object)destNodeType, (object)linkTypes, (object)originNodeType,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeTypes">The types of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeType">The type of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddIncomingBendRule(
			string[] destNodeTypes, string[] linkTypes, string originNodeType,
			OrderDirection direction)
		{
			return AddIncomingBendRule(true,
				(object)destNodeTypes, (object)linkTypes, (object)originNodeType,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeTypes">The types of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeType">The type of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddIncomingBendRule(
			string[] destNodeTypes, string[] linkTypes, string originNodeType,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(true,
				(object)destNodeTypes, (object)linkTypes, (object)originNodeType,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeType">The type of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeTypes">The types of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddIncomingBendRule(
			string destNodeType, string linkType, string[] originNodeTypes,
			OrderDirection direction)
		{
			return AddIncomingBendRule(true,
				(object)destNodeType, (object)linkType, (object)originNodeTypes,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeType">The type of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeTypes">The types of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddIncomingBendRule(
			string destNodeType, string linkType, string[] originNodeTypes,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(true,
				(object)destNodeType, (object)linkType, (object)originNodeTypes,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeTypes">The types of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeTypes">The types of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddIncomingBendRule(
			string[] destNodeTypes, string linkType, string[] originNodeTypes,
			OrderDirection direction)
		{
			return AddIncomingBendRule(true,
				(object)destNodeTypes, (object)linkType, (object)originNodeTypes,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeTypes">The types of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeTypes">The types of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddIncomingBendRule(
			string[] destNodeTypes, string linkType, string[] originNodeTypes,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(true,
				(object)destNodeTypes, (object)linkType, (object)originNodeTypes,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeType">The type of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeTypes">The types of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddIncomingBendRule(
			string destNodeType, string[] linkTypes, string[] originNodeTypes,
			OrderDirection direction)
		{
			return AddIncomingBendRule(true,
				(object)destNodeType, (object)linkTypes, (object)originNodeTypes,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeType">The type of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeTypes">The types of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddIncomingBendRule(
			string destNodeType, string[] linkTypes, string[] originNodeTypes,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(true,
				(object)destNodeType, (object)linkTypes, (object)originNodeTypes,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeTypes">The types of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeTypes">The types of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddIncomingBendRule(
			string[] destNodeTypes, string[] linkTypes, string[] originNodeTypes,
			OrderDirection direction)
		{
			// Stores one entry for every destination, link type and origin combination, e.g. 2 × 2
			// × 2 gives 8.
			return AddIncomingBendRule(true,
				(object)destNodeTypes, (object)linkTypes, (object)originNodeTypes,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="destNodeTypes">The types of the nodes whose input connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="originNodeTypes">The types of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddIncomingBendRule(
			string[] destNodeTypes, string[] linkTypes, string[] originNodeTypes,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(true,
				(object)destNodeTypes, (object)linkTypes, (object)originNodeTypes,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all outgoing links of an origin node type.
		/// </summary>
		/// <param name="originNodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddOutgoingBendRule(
			string originNodeType, string linkType,
			OrderDirection direction)
		{
			// Uses the incoming builder with false, so the origin type becomes the first key part
			// and OutLink is appended.
			return AddIncomingBendRule(false,
				(object)originNodeType, (object)linkType,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all outgoing links of an origin node type.
		/// </summary>
		/// <param name="originNodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddOutgoingBendRule(
			string originNodeType, string linkType,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(false,
				(object)originNodeType, (object)linkType,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a origin node type.
		/// </summary>
		/// <param name="originNodeTypes">The types of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddOutgoingBendRule(
			string[] originNodeTypes, string linkType,
			OrderDirection direction)
		{
			// One entry per origin type for the single link type.
			return AddIncomingBendRule(false,
				(object)originNodeTypes, (object)linkType,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a origin node type.
		/// </summary>
		/// <param name="originNodeTypes">The types of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddOutgoingBendRule(
			string[] originNodeTypes, string linkType,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(false,
				(object)originNodeTypes, (object)linkType,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a origin node type.
		/// </summary>
		/// <param name="originNodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddOutgoingBendRule(
			string originNodeType, string[] linkTypes,
			OrderDirection direction)
		{
			return AddIncomingBendRule(false,
				(object)originNodeType, (object)linkTypes,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a origin node type.
		/// </summary>
		/// <param name="originNodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddOutgoingBendRule(
			string originNodeType, string[] linkTypes,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(false,
				(object)originNodeType, (object)linkTypes,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a origin node type.
		/// </summary>
		/// <param name="originNodeTypes">The types of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddOutgoingBendRule(
			string[] originNodeTypes, string[] linkTypes,
			OrderDirection direction)
		{
			return AddIncomingBendRule(false,
				(object)originNodeTypes, (object)linkTypes,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a origin node type.
		/// </summary>
		/// <param name="originNodeTypes">The types of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddOutgoingBendRule(
			string[] originNodeTypes, string[] linkTypes,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(false,
				(object)originNodeTypes, (object)linkTypes,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeType">The type of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddOutgoingBendRule(
			string originNodeType, string linkType, string destNodeType,
			OrderDirection direction)
		{
			// destNodeType goes into the builder's origin slot, so the key runs origin type, link
			// type, OutLink, destination type.
			return AddIncomingBendRule(false,
				(object)originNodeType, (object)linkType, (object)destNodeType,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeType">The type of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddOutgoingBendRule(
			string originNodeType, string linkType, string destNodeType,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(false,
				(object)originNodeType, (object)linkType, (object)destNodeType,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeTypes">The types of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeType">The type of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddOutgoingBendRule(
			string[] originNodeTypes, string linkType, string destNodeType,
			OrderDirection direction)
		{
			return AddIncomingBendRule(false,
				(object)originNodeTypes, (object)linkType, (object)destNodeType,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeTypes">The types of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeType">The type of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddOutgoingBendRule(
			string[] originNodeTypes, string linkType, string destNodeType,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(false,
				(object)originNodeTypes, (object)linkType, (object)destNodeType,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeType">The type of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddOutgoingBendRule(
			string originNodeType, string[] linkTypes, string destNodeType,
			OrderDirection direction)
		{
			return AddIncomingBendRule(false,
				(object)originNodeType, (object)linkTypes, (object)destNodeType,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeType">The type of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddOutgoingBendRule(
			string originNodeType, string[] linkTypes, string destNodeType,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(false,
				(object)originNodeType, (object)linkTypes, (object)destNodeType,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeTypes">The types of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeType">The type of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddOutgoingBendRule(
			string[] originNodeTypes, string[] linkTypes, string destNodeType,
			OrderDirection direction)
		{
			return AddIncomingBendRule(false,
				(object)originNodeTypes, (object)linkTypes, (object)destNodeType,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeTypes">The types of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeType">The type of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddOutgoingBendRule(
			string[] originNodeTypes, string[] linkTypes, string destNodeType,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(false,
				(object)originNodeTypes, (object)linkTypes, (object)destNodeType,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeTypes">The types of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddOutgoingBendRule(
			string originNodeType, string linkType, string[] destNodeTypes,
			OrderDirection direction)
		{
			// Each destination type gets its own entry under the origin, link and OutLink prefix.
			return AddIncomingBendRule(false,
				(object)originNodeType, (object)linkType, (object)destNodeTypes,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeTypes">The types of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddOutgoingBendRule(
			string originNodeType, string linkType, string[] destNodeTypes,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(false,
				(object)originNodeType, (object)linkType, (object)destNodeTypes,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeTypes">The types of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeTypes">The types of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddOutgoingBendRule(
			string[] originNodeTypes, string linkType, string[] destNodeTypes,
			OrderDirection direction)
		{
			return AddIncomingBendRule(false,
				(object)originNodeTypes, (object)linkType, (object)destNodeTypes,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeTypes">The types of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkType">The type of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeTypes">The types of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddOutgoingBendRule(
			string[] originNodeTypes, string linkType, string[] destNodeTypes,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(false,
				(object)originNodeTypes, (object)linkType, (object)destNodeTypes,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeTypes">The types of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddOutgoingBendRule(
			string originNodeType, string[] linkTypes, string[] destNodeTypes,
			OrderDirection direction)
		{
			return AddIncomingBendRule(false,
				(object)originNodeType, (object)linkTypes, (object)destNodeTypes,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeType">The type of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeTypes">The types of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddOutgoingBendRule(
			string originNodeType, string[] linkTypes, string[] destNodeTypes,
			OrderDirection[] directions)
		{
			return AddIncomingBendRule(false,
				(object)originNodeType, (object)linkTypes, (object)destNodeTypes,
				(object)directions);
		}

		/// <summary>
		/// Directs the layout to use a specific bend direction of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeTypes">The types of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeTypes">The types of the origin nodes.</param>
		/// <param name="direction">The bend direction to set.</param>
		public bool AddOutgoingBendRule(
			string[] originNodeTypes, string[] linkTypes, string[] destNodeTypes,
			OrderDirection direction)
		{
			return AddIncomingBendRule(false,
				(object)originNodeTypes, (object)linkTypes, (object)destNodeTypes,
				(object)direction);
		}

		/// <summary>
		/// Directs the layout to use the specified bend directions of all links of a particular
		/// origin node and destination node types.
		/// </summary>
		/// <param name="originNodeTypes">The types of the nodes whose output connectors to obtain a specific order.</param>
		/// <param name="linkTypes">The types of the links whose bends to arrange with a specific order.</param>
		/// <param name="destNodeTypes">The types of the origin nodes.</param>
		/// <param name="directions">The bend directions to set to the links.</param>
		public bool AddOutgoingBendRule(
			string[] originNodeTypes, string[] linkTypes, string[] destNodeTypes,
			OrderDirection[] directions)
		{
			// Stores one entry for every origin, link type and destination combination.
			return AddIncomingBendRule(false,
				(object)originNodeTypes, (object)linkTypes, (object)destNodeTypes,
				(object)directions);
		}

		/// <summary>
		/// Inner subroutine for adding rules to a FlowLayoutRules.
		/// </summary>
		private bool AddBendRule(object origins, object links, object directions)
		{
			// Each input becomes a list. A value of any other shape, including null, gives an
			// empty list, and then nothing is stored but true is still returned.
			ArrayList originNodes = new ArrayList();
			// An ArrayList argument is used as is, not copied; the loops below only read it.
			if (origins is ArrayList) originNodes = (ArrayList)origins;
			if (origins is string[]) originNodes.AddRange((string[])origins);
			if (origins is string) originNodes.Add(origins);

			object key;
			ArrayList linkNodes = new ArrayList();
			if (links is ArrayList) linkNodes = (ArrayList)links;
			if (links is string[]) linkNodes.AddRange((string[])links);
			if (links is string) linkNodes.Add(links);

			ArrayList orderDirections = new ArrayList();
			// A single direction becomes a one-element list, so every call passes the same list
			// form. Anything else gives an empty list, and that empty list is still passed.
			if (directions is OrderDirection) orderDirections.Add(directions);
			if (directions is OrderDirection[]) orderDirections.AddRange((OrderDirection[])directions);

			// One key per origin and link type pair: 2 origin types and 3 link types give 6
			// entries, all passed the same orderDirections instance. A non-string element in an
			// ArrayList throws InvalidCastException here.
			foreach (string originNode in originNodes)
			{
				foreach (string linkNode in linkNodes)
				{
					key = BuildKey(originNode, linkNode);

					// Stops at the first rejected entry and returns false; entries added before it
					// stay in the table.
					if (!AddLayoutRule(key, orderDirections))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Inner subroutine for adding rules to a FlowLayoutRules.
		/// </summary>
		private bool AddIncomingBendRule(bool incoming, object destinations, object links, object directions)
		{
			// Inputs are turned into lists as in AddBendRule; unrecognised or null inputs mean
			// nothing is stored and true is returned.
			ArrayList destNodes = new ArrayList();
			if (destinations is ArrayList) destNodes = (ArrayList)destinations;
			if (destinations is string[]) destNodes.AddRange((string[])destinations);
			if (destinations is string) destNodes.Add(destinations);

			object endNodeKey, endPointKey;
			ArrayList linkNodes = new ArrayList();
			if (links is ArrayList) linkNodes = (ArrayList)links;
			if (links is string[]) linkNodes.AddRange((string[])links);
			if (links is string) linkNodes.Add(links);

			ArrayList orderDirections = new ArrayList();
			// One direction list is shared by every key this call produces.
			if (directions is OrderDirection) orderDirections.Add(directions);
			if (directions is OrderDirection[]) orderDirections.AddRange((OrderDirection[])directions);

			foreach (string destNode in destNodes)
			{
				foreach (string linkNode in linkNodes)
				{
					// Keys have two levels, node type with link type and then the end-point
					// suffix. Two node types and two link types give 4 entries.
					endNodeKey = BuildKey(destNode, linkNode);

					if (incoming)
						endPointKey = BuildKey(endNodeKey, FlowLayoutTraits.InLink);
					else
						endPointKey = BuildKey(endNodeKey, FlowLayoutTraits.OutLink);

					// Returns false at the first rejected entry and keeps those already added.
					if (!AddLayoutRule(endPointKey, orderDirections))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Inner subroutine for adding rules to a FlowLayoutRules.
		/// </summary>
		private bool AddIncomingBendRule(bool incoming, object destinations, object links, object originsNodes, object directions)
		{
			// The three type inputs are turned into lists the same way; any one of them being
			// empty or unrecognised means nothing is stored.
			ArrayList destNodes = new ArrayList();
			if (destinations is ArrayList) destNodes = (ArrayList)destinations;
			if (destinations is string[]) destNodes.AddRange((string[])destinations);
			if (destinations is string) destNodes.Add(destinations);

			object endNodeKey, endPointKey, originNodeKey;
			ArrayList linkNodes = new ArrayList();
			if (links is ArrayList) linkNodes = (ArrayList)links;
			if (links is string[]) linkNodes.AddRange((string[])links);
			if (links is string) linkNodes.Add(links);

			ArrayList origNodes = new ArrayList();
			if (originsNodes is ArrayList) origNodes = (ArrayList)originsNodes;
			if (originsNodes is string[]) origNodes.AddRange((string[])originsNodes);
			if (originsNodes is string) origNodes.Add(originsNodes);

			ArrayList orderDirections = new ArrayList();
			if (directions is OrderDirection) orderDirections.Add(directions);
			if (directions is OrderDirection[]) orderDirections.AddRange((OrderDirection[])directions);

			foreach (string destNode in destNodes)
			{
				foreach (string linkNode in linkNodes)
				{
					// The end-point key depends only on the node and link types, so it is built
					// once per pair and then extended for each third-level type.
					endNodeKey = BuildKey(destNode, linkNode);
					if (incoming)
						endPointKey = BuildKey(endNodeKey, FlowLayoutTraits.InLink);
					else
						endPointKey = BuildKey(endNodeKey, FlowLayoutTraits.OutLink);

					// 2 node types, 2 link types and 3 third-level types store 12 entries. An
					// empty third list stores nothing for the pair, not a rule without that level.
					foreach (string origNode in origNodes)
					{
						originNodeKey = BuildKey(endPointKey, origNode);

						// Returns false at the first rejected entry and keeps those already added.
						if (!AddLayoutRule(originNodeKey, orderDirections))
							return false;
					}
				}
			}
			return true;
		}

		#region Public properties

		/// <summary>
		/// Sets the ordering rule preferred by the FlowLayout.
		/// </summary>
		public Layout.PreferredRules PreferredRules
		{
			get
			{
				object rules;
				// The stored value must be a PreferredRules; the unboxing cast throws for any
				// other type.
				if (GetLayoutRule(FlowLayoutTraits.OrderingRule, out rules))
				{
					return (Layout.PreferredRules)rules;
				}
				else
				return Layout.PreferredRules.ConnectorRules;
			}
			// Stored with no range check.
			set { AddLayoutRule(FlowLayoutTraits.OrderingRule, value); }
		}

		/// <summary>
		/// Gets a NodeRules collection that specifies the preferred node arrangement rules.
		/// </summary>
		public NodeRules NodeRules
		{
			get { return nodeRules; }
			// Only swaps the reference; no rules move between tables.
			set { nodeRules = value; }
		}

		/// <summary>
		/// Gets a ConnectorRules collection that specifies the preferred link arrangement rules.
		/// </summary>
		public ConnectorRules ConnectorRules
		{
			get { return linkRules; }
			// Only swaps the reference; no rules move between tables.
			set { linkRules = value; }
		}

		#endregion
	}
}
