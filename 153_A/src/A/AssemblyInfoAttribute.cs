/*
 * Defines an attribute taking one string argument, which its constructor discards.
 */
using System;

namespace A
{
	internal class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(String str)
		{

		}
	}
}
