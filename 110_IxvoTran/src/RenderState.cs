using System.Collections.Generic;

/// <summary>
/// The images the calendar draws with (arrows, clock, recurrence and reminder marks, plus and
/// minus), looked up by name in the resources of the assembly and kept once found.
/// </summary>
internal sealed class RenderState
{
    private readonly Dictionary<string, object> images = new Dictionary<string, object>();

    /// <summary>
    /// Gets the image with the specified name, or null if the resources hold none by that name.
    /// </summary>
    public object this[string name]
    {
        get
        {
            object image;
            if (!images.TryGetValue(name, out image))
            {
                image = IxvoTran.Scheduling.Resources.te(name);
                images[name] = image;
            }
            return image;
        }
    }
}
