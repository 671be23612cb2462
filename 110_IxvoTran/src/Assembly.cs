global using System;
global using System.ComponentModel;
global using System.Diagnostics;
global using System.Text;
global using System.Runtime.Serialization;
global using System.Data;
