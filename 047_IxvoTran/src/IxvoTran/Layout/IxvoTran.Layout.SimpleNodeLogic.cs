/*
 * Names four node roles. NodeTypes adds the four names to the instance's list and returns that
 * list itself.
 */
using System;
using System.Collections;

namespace IxvoTran.Layout
{
	public class SimpleNodeLogic
	{
		public const string Start = "Start";

		public const string End = "End";

		public const string Action = "Action";

		public const string NotSpecified = "NotSpecified";

		internal ArrayList NodeTypes
		{
			get
			{
				this.types.Add("Start");
				this.types.Add("End");
				this.types.Add("Action");
				this.types.Add("NotSpecified");
				return this.types;
			}
		}

		private ArrayList types = new ArrayList();
	}
}
