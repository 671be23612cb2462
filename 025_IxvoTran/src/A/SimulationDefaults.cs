namespace A{internal static class SimulationDefaults{public const double First=
560000d;public const double Second=42000d;public const double Third=0.02;public
 const double Fourth=320000d;public const double Fifth=1.2e+06;public const
 double Sixth=150000d;}}
