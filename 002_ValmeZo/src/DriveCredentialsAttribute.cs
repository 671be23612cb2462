/*
 * Attribute recording one Type given to its constructor, later readable or replaceable through the
 * Type property.
 */
using System;

namespace ValmeZo;

public class DriveCredentialsAttribute : Attribute
{
    private Type _Type;

    public Type Type
    {
        get { return _Type; }
        set { _Type = value; }
    }

    public DriveCredentialsAttribute(Type t)
    {
        Type = t;
    }
}
