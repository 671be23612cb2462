using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("AgendaSchedule Reporting")]
[assembly: AssemblyDescription("Reporting plugin for printing schedule contents, version 2.0.x")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("IxvoTran")]
[assembly: AssemblyProduct("AgendaSchedule")]
[assembly: AssemblyCopyright("Copyright © 2010-2015 IxvoTran. All Rights Reserved.")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

[assembly: ThemeInfo(
	ResourceDictionaryLocation.None,//where theme specific resource dictionaries are located
						   //(used if a resource is not found in the page, 
						   // or application resource dictionaries)
	ResourceDictionaryLocation.SourceAssembly //where the generic resource dictionary is located
											  //(used if a resource is not found in the page, 
											  // app, or any theme specific resource dictionaries)
)]
