namespace A{internal static class DefaultGap{public const double Value=55d;}}
