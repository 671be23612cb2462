namespace A{internal static class DefaultDpi{public const double Value=96d;}}
