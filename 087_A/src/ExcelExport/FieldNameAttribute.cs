/*
 * Field-only attribute that stores a name string, passed to the constructor and changeable
 * afterwards.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Threading;

namespace ExcelExport {
[System.AttributeUsage(System.AttributeTargets.Field)] internal class FieldNameAttribute : System.Attribute {
public FieldNameAttribute(string name) {
Name = name;
}
/// <summary>
/// The public setter lets code replace the constructor's name later.
/// </summary>
public string Name {
get;
set;
}
}
}
