/// <summary>
/// Spacing constants for the layout engine. They are declared as const, so every use is copied into
/// the calling code when it is compiled, and changing a value means recompiling those callers too.
/// </summary>
static internal class NodeSpacing
{
    public const float HorizontalSpacing = 10;
    public const float VerticalSpacing = 10;
}

/// <summary>
/// Timing values. The other delays range from 3000 to 120000; Ratio is a plain fraction (0.25), not
/// a delay.
/// </summary>
static internal class TimingDefaults
{
    public const double MaxDelay = 40000;
    public const double ShortDelay = 3000;
    public const double Ratio = 0.25;
    public const double MediumDelay = 20000;
    public const double LongDelay = 120000;
    public const double BaseDelay = 15000;
}

/// <summary>
/// Threshold is a double, unlike the float margin beside it, so a comparison against it widens any
/// float operand to double.
/// </summary>
static internal class MarginDefaults
{
    public const float Margin = 30;
    public const double Threshold = 150;
    public const bool Enabled = true;
}

#if !MAUI // the MAUI flavour builds 047's copy
static internal class PaddingDefaults
{
    public const float PaddingX = 25;
    public const float PaddingY = 20;
}
#endif

#if !MAUI // the MAUI flavour builds 047's copy
static internal class OffsetDefaults
{
    public const float OffsetX = 20;
    public const float OffsetY = 25;
}
#endif

static internal class SizeDefaults
{
    public const float Width = 15;
    public const float Height = 10;
}

static internal class RadiusDefaults
{
    public const float Radius = 20;
}

static internal class GapDefaults
{
    public const float Gap = 15;
}

static internal class WidthDefaults
{
    public const float LineWidth = 40;
}

static internal class HeightDefaults
{
    public const float LineHeight = 60;
}

static internal class DepthDefaults
{
    public const float Depth = 25;
}

#if !MAUI // the MAUI flavour builds 047's copy
static internal class ArrowDefaults
{
    public const float ArrowLength = 100;
    public const float ArrowWidth = 25;
    public const float ArrowInset = 20;
}
#endif

static internal class IconDefaults
{
    public const float IconSize = 12;
    public const float IconPadding = 4;
    public const float IconOffset = 20;
}
