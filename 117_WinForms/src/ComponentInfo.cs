/*
 * Holds a data source, a name, a component and a binding source together as a plain bag of
 * settable fields, with no validation or logic.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;

/// <summary>
/// Every property reads or writes its backing field directly; all four start as null, and nothing
/// checks that they are set.
/// </summary>
class ComponentInfo
{
    object dataSource;
    string name;
    IComponent component;
    BindingSource bindingSource;

    public ComponentInfo()
    {
    }

    public object DataSource
    {
        get { return dataSource; }
        set { dataSource = value; }
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public IComponent Component
    {
        get { return component; }
        set { component = value; }
    }

    public BindingSource BindingSource
    {
        get { return bindingSource; }
        set { bindingSource = value; }
    }
}
