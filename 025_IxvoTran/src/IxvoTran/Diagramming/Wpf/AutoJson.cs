/*
 * Declares an empty marker attribute that carries no data.
 */
using System;
using System.Runtime.Versioning;
using System.Text.Json;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	public class AutoJson : Attribute
	{
		public AutoJson() 
		{

		}
	}
}
