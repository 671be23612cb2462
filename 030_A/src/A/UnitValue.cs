/*
 * Holds a number paired with a unit string, both set by the constructor; the private setters keep
 * them from being changed outside the class.
 */
namespace A
{
    /// <summary>
    /// For internal use only.
    /// </summary>
    /// <exclude/>
    internal class UnitValue
    {
        public UnitValue(double value, string unit)
        {
            this.Value = value;
            this.Unit = unit;
        }

        double value;
        public double Value 
        {
            get { return value; }
            private set { this.value = value; }
        }

        string unit;
        public string Unit
        {
            get { return unit; }
            private set { this.unit = value; }
        }
    }
}
