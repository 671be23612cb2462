/*
 * Attribute for fields only, storing the name given at construction.
 */
using System;

namespace IxvoTran.Excel
{

[AttributeUsage(AttributeTargets.Field)]
internal class visible : Attribute
{
	public visible(string name)
	{
		Name = name;
	}

	public string Name { get; set; }
}

}
