/*
 * Fills the base rule table for a simple start-to-end layout: start and end node types, the main
 * connector, its orientation, first-group-level node types, and which node types may connect. Each
 * property setter stores its value and mirrors it into the table under the matching SimpleKeys
 * name. Each constructor sets properties first and then calls InitializeRules, which adds defaults
 * for missing rules and always adds the connection rules.
 */
using System;
using System.Collections;

namespace IxvoTran.Layout
{
	public class SimpleRules : LayoutRules
	{
		private ArrayList startNodes;

		private ArrayList endNodes;

		private string mainConnector;

		private SimpleOrientation mainConnectorOrientation;

		private ArrayList negativeLevelTypes;

		private ArrayList positiveLevelTypes;

		public SimpleRules(ArrayList strtSubGroupNodeType_ls, ArrayList endSubGroupNodeType_ls, string mainConnector, SimpleOrientation mainConnectorOrdrDrctn)
		{
			this.StartSubgproupNode = strtSubGroupNodeType_ls;
			this.EndSubgproupNode = endSubGroupNodeType_ls;
			this.MainSubgproupConnector = mainConnector;
			this.MainConnectorOrientation = mainConnectorOrdrDrctn;
			this.InitializeRules();
		}

		public SimpleRules(ArrayList strtSubGroupNodeType_ls, ArrayList endSubGroupNodeType_ls, string mainConnector)
		{
			this.StartSubgproupNode = strtSubGroupNodeType_ls;
			this.EndSubgproupNode = endSubGroupNodeType_ls;
			this.MainSubgproupConnector = mainConnector;
			this.InitializeRules();
		}

		/// <summary>
		/// Defaults to "Start" and "End" node types and the "Master" connector; the orientation is
		/// set by InitializeRules.
		/// </summary>
		public SimpleRules()
		{
			ArrayList arrayList = new ArrayList();
			arrayList.Add("Start");
			this.StartSubgproupNode = arrayList;
			arrayList = new ArrayList();
			arrayList.Add("End");
			this.EndSubgproupNode = arrayList;
			this.MainSubgproupConnector = "Master";
			this.InitializeRules();
		}

		public ArrayList StartSubgproupNode
		{
			get
			{
				return this.startNodes;
			}
			set
			{
				this.startNodes = value;
				this.AddLayoutRule("StartGroupNode", this.startNodes);
			}
		}

		public ArrayList EndSubgproupNode
		{
			get
			{
				return this.endNodes;
			}
			set
			{
				this.endNodes = value;
				this.AddLayoutRule("EndGroupNode", this.endNodes);
			}
		}

		public string MainSubgproupConnector
		{
			get
			{
				return this.mainConnector;
			}
			set
			{
				this.mainConnector = value;
				this.AddLayoutRule("MainGroupConnector", this.mainConnector);
			}
		}

		public SimpleOrientation MainConnectorOrientation
		{
			get
			{
				return this.mainConnectorOrientation;
			}
			set
			{
				this.mainConnectorOrientation = value;
				this.AddLayoutRule("MainConnectorOrientation", this.mainConnectorOrientation);
			}
		}

		internal void InitializeRules()
		{
			this.negativeLevelTypes = new ArrayList();
			this.negativeLevelTypes.Add("NotSpecified");
			this.positiveLevelTypes = new ArrayList();
			this.positiveLevelTypes.Add("Start");
			this.positiveLevelTypes.Add("Action");
			this.positiveLevelTypes.Add("End");
			object rule;
			// Keeps an orientation stored before this call, as the four-argument constructor does.
			// Otherwise, or when the stored value is not a SimpleOrientation, it sets LeftToRight.
			if (!this.GetLayoutRule("MainConnectorOrientation", out rule) || !(rule is SimpleOrientation))
			{
				this.mainConnectorOrientation = SimpleOrientation.LeftToRight;
				this.AddLayoutRule("MainConnectorOrientation", this.mainConnectorOrientation);
			}
			else
			{
				this.mainConnectorOrientation = (SimpleOrientation)rule;
			}
			if (!this.GetLayoutRule("FirstGroupLevelNgtv", out rule))
			{
				this.AddLayoutRule("FirstGroupLevelNgtv", this.negativeLevelTypes);
			}
			if (!this.GetLayoutRule("FirstGroupLevelPstv", out rule))
			{
				this.AddLayoutRule("FirstGroupLevelPstv", this.positiveLevelTypes);
			}
			// Neither part is an ITreeMapNode, so the key is a Pair of the Pair and
			// "Possible_Connection". The rules mark "Start" to "Action", and "Action" to the list
			// holding "Start" and "End", as true.
			Pair startPair = new Pair("Start", "Action");
			object key = this.BuildKey(startPair, "Possible_Connection");
			this.AddLayoutRule(key, true);
			ArrayList arrayList = new ArrayList();
			arrayList.Add("Start");
			arrayList.Add("End");
			Pair actionPair = new Pair("Action", arrayList);
			object actionKey = this.BuildKey(actionPair, "Possible_Connection");
			this.AddLayoutRule(actionKey, true);
			SimpleLinkLogic simpleLinkLogic = new SimpleLinkLogic();
			// A fresh SimpleLinkLogic is read once, so the stored list holds exactly the three
			// link roles.
			this.AddLayoutRule("Possible_ConnectorRules", simpleLinkLogic.LinkTypes);
		}
	}
}
