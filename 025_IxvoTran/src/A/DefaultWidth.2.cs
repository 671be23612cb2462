namespace A{internal static class DefaultWidth{public const double Value=75d;}}
