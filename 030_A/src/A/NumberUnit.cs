/*
 * Pairs a double value with a unit string; the constructor sets both once, because the property
 * setters are private.
 */
namespace A {
    internal class NumberUnit
    {
        public NumberUnit(double value, string unit)
        {
            Value = value;
            Unit = unit;
        }

        public double Value
        {
            get => value;
            private set => this.value = value;
        }

        public string Unit
        {
            get => unit;
            private set => unit = value;
        }

        private double value;

        private string unit;
    }
}
