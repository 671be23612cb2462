/*
 * An attribute that takes one string argument, which its constructor accepts and discards.
 */
using System;
using System.Runtime.CompilerServices;

namespace MapCacheTool
{
	class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}
