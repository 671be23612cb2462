using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using AssemblyMetadata;

[assembly:AssemblyTitle("IxvoTran.Reporting.dll")]
[assembly:AssemblyDescription("Reporting for .NET Framework 2.0 - 4.8")]
[assembly:AssemblyConfiguration("")]
[assembly:AssemblyCompany("IxvoTran")]
[assembly:AssemblyProduct("IxvoTran.Reporting")]
[assembly:AssemblyCopyright("@ 2010-2024 IxvoTran Ltd.")]
[assembly:AssemblyTrademark("")]
[assembly:AssemblyCulture("")]		

[assembly:AssemblyVersion("2.5.5.450")]
[assembly:AssemblyInfo("support@vendor.example")]

namespace AssemblyMetadata
{
	class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str) { }
	}
}
