/*
 * Exposes the columns of a DataRowView by name through TypeDescriptor, with V testing for a column
 * and U reading its value.
 */
using System.Data;
using System.ComponentModel;

namespace A
{
class DataRowViewSource : GWY
{
private DataRowView rowView;

public DataRowViewSource(DataRowView rowView)
{
this.rowView = rowView;
}

public bool V(string name)
{
PropertyDescriptorCollection properties =
TypeDescriptor.GetProperties(this.rowView);

return properties.Find(name, false) != null;
}

public object U(string name)
{
PropertyDescriptorCollection properties =
TypeDescriptor.GetProperties(this.rowView);

// The indexer yields null for an unknown name, so callers check with V first.
return properties[name].GetValue(this.rowView);
}
}
}
