namespace A{internal static class DefaultLength{public const double Value=225d;}}
