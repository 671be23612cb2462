/*
 * Three small data holders: a name, a quantity kept as the text it was written as, and a numeric
 * value paired with a unit string.
 */
using System;

internal class Identifier
{
    private string name;

    public Identifier(string name)
    {
        this.name = name;
    }

    public String Name
    {
        get { return name; }
    }
}

internal class RawQuantity
{
    private string representation;

    public RawQuantity(string representation)
    {
        this.representation = representation;
    }

    public string Representation
    {
        get { return representation; }
    }
}

internal class Quantity
{
    private double value;
    private string unit;

    public Quantity(double value, string unit)
    {
        Value = value;
        Unit = unit;
    }

    public double Value
    {
        get { return value; }
        // The setters are private, so value and unit are fixed once the constructor has run.
        private set { this.value = value; }
    }

    public string Unit
    {
        get { return unit; }
        private set { unit = value; }
    }
}
