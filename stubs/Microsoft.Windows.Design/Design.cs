// Stand-in for Visual Studio's WPF designer host (not served): the toolbox attribute.
using System;

namespace Microsoft.Windows.Design
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ToolboxBrowsableAttribute : Attribute
	{
		public static readonly ToolboxBrowsableAttribute Yes = new ToolboxBrowsableAttribute(true);
		public static readonly ToolboxBrowsableAttribute No = new ToolboxBrowsableAttribute(false);

		public ToolboxBrowsableAttribute(bool browsable)
		{
			Browsable = browsable;
		}

		public bool Browsable { get; private set; }
	}
}
