namespace Drarotro.Look.Infrastructure
{
    /// <summary>
    /// A module that registers its types in the container when initialized.
    /// </summary>
    public interface IDrarotroModule
    {
        void Initialize();
    }
}
