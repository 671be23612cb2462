/*
 * Declares an attribute that takes one string argument and keeps nothing from it.
 */
using System;

namespace Converters
{
	internal class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute (String str) { }
	}
}
