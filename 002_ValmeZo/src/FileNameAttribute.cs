/*
 * Attribute holding one name string given to its constructor, readable or replaceable afterward
 * through Name.
 */
using System;

namespace ValmeZo;

public class FileNameAttribute : Attribute
{
    private string _Name;

    public string Name
    {
        get { return _Name; }
        set { _Name = value; }
    }

    public FileNameAttribute(string name)
    {
        Name = name;
    }
}
