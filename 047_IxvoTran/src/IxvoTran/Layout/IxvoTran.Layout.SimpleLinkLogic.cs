/*
 * Names three link roles. LinkTypes adds these names to the instance's list and returns that list.
 */
using System.Collections;

namespace IxvoTran.Layout
{
	public class SimpleLinkLogic
	{
		public const string Master = "Master";

		public const string Slave = "Slave";

		public const string NotSpecified = "NotSpecified";

		private ArrayList types = new ArrayList();

		internal ArrayList LinkTypes
		{
			get
			{
				this.types.Add("Master");
				this.types.Add("Slave");
				this.types.Add("NotSpecified");
				return this.types;
			}
		}
	}
}
