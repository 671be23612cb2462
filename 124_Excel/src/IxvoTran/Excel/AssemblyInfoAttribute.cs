/*
 * Declares an internal attribute whose constructor accepts a string but stores nothing.
 */
using System;

namespace IxvoTran.Excel
{
	internal class AssemblyInfoAttribute : Attribute {
		public AssemblyInfoAttribute(string str) {
		}
	}
}
