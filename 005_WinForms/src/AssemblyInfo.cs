using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyDescription("WinForms gauge controls")]
[assembly: AssemblyProduct("IxvoTran.Gauges.WinForms.dll")]
[assembly: AssemblyCopyright("")]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("AB11B464-9E21-435d-9C69-1EB7616F913B")]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("1.0.2.8")]

[assembly: CLSCompliant(true)]

[assembly: Dependency("IxvoTran.Drawing, Version=1.0.2.11, Culture=neutral, PublicKeyToken=0f498bc96fbdaf25", LoadHint.Sometimes)]
[assembly: Dependency("IxvoTran.FlowChart.WinForms, Version=3.2.11.2, Culture=neutral, PublicKeyToken=0f498bc96fbdaf25", LoadHint.Sometimes)]
