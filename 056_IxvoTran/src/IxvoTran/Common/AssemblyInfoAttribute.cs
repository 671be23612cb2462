/*
 * Declares a custom attribute whose constructor takes a string and keeps nothing.
 */
namespace IxvoTran.Common {
	using System;

	class AssemblyInfoAttribute : Attribute {
		public AssemblyInfoAttribute ( string str ) {}
	}
}
