using IxvoTran.Charting.ThreeD;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Defines an object that builds the 3D models of a scene.
    /// </summary>
    public interface Renderer3D
    {
        /// <summary>
        /// Adds the models for this renderer's content to the scene using the current render
        /// context.
        /// </summary>
        void BuildModels(Scene3D scene, RenderContext context);
    }
}
