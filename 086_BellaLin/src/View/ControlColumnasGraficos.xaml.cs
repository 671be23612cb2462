/*
 * Bar link container for chart columns that stores a DataPanel and a column view-model collection
 * as dependency properties for its XAML content. The constructor only loads that content.
 */
using System.Windows;
using System.Windows.Markup;
using System.Xaml;
using Microsoft.VisualBasic.CompilerServices;
using ValmeZo;
using DorsaVel.Controles;
using DorsaVel.Reports;
using DevExpress.Xpf.Bars;

namespace BellaLin.View
{
    [DesignerGenerated()]
    public partial class ControlColumnasGraficos: DevExpress.Xpf.Bars.BarLinkContainerItem, IComponentConnector
    {
        /// <summary>
        /// Neither property is registered with metadata, so setting one runs no callback and only
        /// stores the value for bindings.
        /// </summary>
        public static readonly DependencyProperty PanelProperty = DependencyProperty.Register(nameof(Panel), typeof(DataPanel), typeof(ControlColumnasGraficos));
        /// <summary>
        /// The property system rejects a value set here that is not a
        /// QueryColumnViewModelCollection.
        /// </summary>
        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register(nameof(ColumnsSource), typeof(QueryColumnViewModelCollection), typeof(ControlColumnasGraficos));

        public ControlColumnasGraficos()
        {
            this.InitializeComponent();
        }

        public DataPanel Panel
        {
            get => (DataPanel)this.GetValue(PanelProperty);
            set => this.SetValue(PanelProperty, value);
        }

        public QueryColumnViewModelCollection ColumnsSource
        {
            get => (QueryColumnViewModelCollection)this.GetValue(ColumnsSourceProperty);
            set => this.SetValue(ColumnsSourceProperty, value);
        }

    }
}
