/*
 * Names the rule keys of a simple layout. ValidateRules checks by exact lookup that a LayoutRules
 * holds every key in AllKeys and stops at the first missing one. "Possible_Connection" is not
 * among those keys; SimpleRules uses it inside composite keys.
 */
using System.Collections;

namespace IxvoTran.Layout
{
	public class SimpleKeys
	{
		public SimpleKeys()
		{
			this.keys.Add("StartGroupNode");
			this.keys.Add("EndGroupNode");
			this.keys.Add("MainGroupConnector");
			this.keys.Add("MainConnectorOrientation");
			this.keys.Add("FirstGroupLevelPstv");
			this.keys.Add("FirstGroupLevelNgtv");
			this.keys.Add("Possible_ConnectorRules");
		}

		public bool ValidateRules(LayoutRules lr)
		{
			bool result = true;
			foreach (string key in this.AllKeys)
			{
				object value;
				if (!lr.GetLayoutRule(key, out value))
				{
					result = false;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the list itself, so a caller's changes alter what ValidateRules checks.
		/// </summary>
		public ArrayList AllKeys
		{
			get
			{
				return this.keys;
			}
		}

		public const string GroupStartNodes = "StartGroupNode";

		public const string GroupEndNodes = "EndGroupNode";

		public const string MainSubgroupConnector = "MainGroupConnector";

		public const string MainConnectorOrientation = "MainConnectorOrientation";

		public const string FirstGroupLevelPositive = "FirstGroupLevelPstv";

		public const string FirstGroupLevelNegative = "FirstGroupLevelNgtv";

		public const string PossibleConnection = "Possible_Connection";

		public const string ConnectorTypes = "Possible_ConnectorRules";

		private ArrayList keys = new ArrayList();
	}
}
