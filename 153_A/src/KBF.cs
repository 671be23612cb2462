using System.Collections.Generic; using System.Windows.Media; using System.Linq; using System.
Windows; using System.Windows.Automation.Peers; using
System; using IxvoTran.Reporting.Wpf; namespace A { internal sealed class KBF { internal static uint
O (string value) { uint hash = default (uint); unchecked { if (value != null) { hash = (uint) 2166136261; foreach
(char ch in value) { hash = (ch ^ hash) * (uint) 16777619; } } } return hash; } } }
