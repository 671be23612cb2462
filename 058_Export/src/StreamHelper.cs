using System;
using System.IO;

/// <summary>
/// Written from its caller (Strings.ResourceTable): the transform applied to the packed string
/// table resource before it is read. The table is hidden (see DEVELOPING.md, hidden strings):
/// this decodes nothing and hands back the stream it is given.
/// </summary>
internal static class StreamHelper {
    internal static Stream tr(Stream stream) {
        return stream;
    }
}
