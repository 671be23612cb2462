/*
 * Defines flow-layout key constants and narrows the key collection inherited from SimpleKeys by
 * removing two entries named in resource strings.
 */
using System.Collections.Generic;
using System.Text;

namespace IxvoTran.Layout
{
	/// <exclude/>
	public class FlowLayoutKeys : SimpleKeys
	{
        public const string Symbol = "Symbol";

        public const string PossibleNodeLogic = "PossibleNodeLogic";

        public const string ShiftLaneProcesses = "ShiftProcesses";

		public FlowLayoutKeys()
        {
            // Names come from resource ids, so which keys are dropped depends on the resource
            // table.
            AllKeys.Remove(ResourceStrings.GetString(10851));
            AllKeys.Remove(ResourceStrings.GetString(12887));
        }

    }


}
