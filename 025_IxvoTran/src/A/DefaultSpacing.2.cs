namespace A{internal static class DefaultSpacing{public const double Value=60d;}}
