// AndroidDiagramPlatformProvider imports this namespace, which holds nothing that this part uses.
namespace Android.Graphics.Drawables { }
