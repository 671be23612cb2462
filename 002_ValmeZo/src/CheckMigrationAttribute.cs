/*
 * Attribute holding one description string, passed to the constructor and readable or replaceable
 * afterward through Description.
 */
using System;

namespace ValmeZo;

public class CheckMigrationAttribute : Attribute
{
    private string _Description;

    public string Description
    {
        get { return _Description; }
        set { _Description = value; }
    }

    public CheckMigrationAttribute(string description)
    {
        Description = description;
    }
}
