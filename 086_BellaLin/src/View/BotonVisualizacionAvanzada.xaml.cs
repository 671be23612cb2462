namespace BellaLin.View
{
    public partial class BotonVisualizacionAvanzada : BotonesPanelType
    {
        /// <summary>
        /// All of its checking and restore behavior comes from BotonesPanelType.
        /// </summary>
        public BotonVisualizacionAvanzada()
        {
            InitializeComponent();
        }
    }
}
