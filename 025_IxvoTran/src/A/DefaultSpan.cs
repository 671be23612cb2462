namespace A{internal static class DefaultSpan{public const double Value=75d;}}
