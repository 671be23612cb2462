namespace A{internal static class DefaultExtent{public const double Value=150d;}}
