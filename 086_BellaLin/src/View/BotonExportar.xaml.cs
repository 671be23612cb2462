/*
 * Export and print submenu for the bar system. Element and DefaultDocumentName can be set on the
 * item and also on each BotonExportarLink. When the pointer enters a link, the strategy copies
 * that link's values, or the item's values where the link has none, into ActualElement and
 * ActualDocumentName. Setting the item's own properties also writes those fields directly. Each
 * command then prints or exports whatever those two fields hold, so the last link hovered decides
 * what is output.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using Microsoft.VisualBasic.CompilerServices;
using ValmeZo;
using ValmeZo.Formularios;
using ValmeZo.Language;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.DataBinding;
using Application = System.Windows.Application;
using DevExpress.Xpf.Bars;

namespace BellaLin.View
{
    [DesignerGenerated()]
    public partial class BotonExportar: DevExpress.Xpf.Bars.BarSubItem, IComponentConnector
    {
        /// <summary>
        /// The change callback writes the new value straight into ActualElement, so an item with no
        /// link overrides exports this element even before any hover.
        /// </summary>
        public static readonly DependencyProperty ElementProperty = DependencyProperty.Register("Element", typeof(FrameworkElement), typeof(BotonExportar), new FrameworkPropertyMetadata(new PropertyChangedCallback((DependencyObject be, DependencyPropertyChangedEventArgs g) => { OnElementChanged((BotonExportar)be, g); })));
        
        public FrameworkElement Element
        {
            get => (FrameworkElement)GetValue(ElementProperty);
            set => SetValue(ElementProperty, value);
        }

        private static void OnElementChanged(BotonExportar be, DependencyPropertyChangedEventArgs e) => be.ActualElement = (FrameworkElement)e.NewValue;
        
        /// <summary>
        /// Like Element, a change goes straight into ActualDocumentName through the callback.
        /// </summary>
        public static readonly DependencyProperty DefaultDocumentNameProperty = DependencyProperty.Register("DefaultDocumentName", typeof(string), typeof(BotonExportar), new FrameworkPropertyMetadata(new PropertyChangedCallback((DependencyObject be, DependencyPropertyChangedEventArgs g) => { OnDefaultDocumentNameChanged((BotonExportar)be, g); })));
        
        public string DefaultDocumentName
        {
            get => Conversions.ToString(GetValue(DefaultDocumentNameProperty));
            set => SetValue(DefaultDocumentNameProperty, value);
        }

        private static void OnDefaultDocumentNameChanged(BotonExportar be, DependencyPropertyChangedEventArgs e) => be.ActualDocumentName = Conversions.ToString(e.NewValue);

        /// <summary>
        /// Registers the link, link control and strategy types for this item. Without these
        /// registrations the bar system builds base submenu links, and the hover override below is
        /// never reached.
        /// </summary>
        static BotonExportar()
        {
            DevExpress.Xpf.Bars.BarItemLinkCreator.Default.RegisterObject(typeof(BotonExportar), typeof(BotonExportarLink),  x => new BotonExportarLink());
            DevExpress.Xpf.Bars.BarItemLinkControlCreator.Default.RegisterObject(typeof(BotonExportarLink), typeof(BotonExportarLinkControl), x => new BotonExportarLinkControl());
            DevExpress.Xpf.Bars.BarItemLinkControlStrategyCreator.Default.RegisterObject(typeof(BotonExportarLink), typeof(BotonExportarLinkControlStrategy), linkControl => new BotonExportarLinkControlStrategy((DevExpress.Xpf.Bars.IBarItemLinkControl)(linkControl)));
        }

        /// <summary>
        /// Empty subclass that only serves as the control type registered for BotonExportarLink.
        /// </summary>
        private class BotonExportarLinkControl : DevExpress.Xpf.Bars.BarSubItemLinkControl
        {
        }

        public class BotonExportarLinkControlStrategy : DevExpress.Xpf.Bars.BarSubItemLinkControlStrategy
        {
            public BotonExportarLinkControlStrategy(DevExpress.Xpf.Bars.IBarItemLinkControl instance) : base(instance)
            {
            }

            /// <summary>
            /// These casts rely on the registrations above, which give this strategy only
            /// BotonExportar items and BotonExportarLink links.
            /// </summary>
            public BotonExportar BotonExportar => (BotonExportar)this.Item;

            public BotonExportarLink LinkExportar => (BotonExportarLink)this.Link;

            public override bool OnMouseEnter(System.Windows.Input.MouseEventArgs args)
            {
                // The link's value wins unless it is null; only null falls back to the item. For
                // example, link name null and item name "Ventas" gives "Ventas", while an empty
                // link name still wins.
                this.BotonExportar.ActualDocumentName = (this.LinkExportar.DefaultDocumentName == null) ? this.BotonExportar.DefaultDocumentName : this.LinkExportar.DefaultDocumentName;
                // This runs on every mouse enter, so ActualElement tracks the last link hovered,
                // not the link that was first created.
                this.BotonExportar.ActualElement = (this.LinkExportar.Element == null) ? this.BotonExportar.Element : this.LinkExportar.Element;
                return base.OnMouseEnter(args);
            }
        }

        public BotonExportar()
        {
            // Commands are built before InitializeComponent so the XAML loaded there finds them
            // set. These auto-properties raise no change notice, so a later assignment would not
            // reach bindings made at load.
            this.ImprimirCommand = new Comando(a =>
            {
                Exportacion.Imprimir(this.ActualElement, this.ActualDocumentName);
            });

            this.ExportarPDFCommand = new Comando(a =>
            {
                Export(ExportTypes.PDF);
            });

            this.ExportarRTFCommand = new Comando(a =>
            {
                Export(ExportTypes.RTF);
            });

            this.ExportarCSVCommand = new Comando(a =>
            {
                Export(ExportTypes.CSV);
            });

            this.ExportarHTMLCommand = new Comando(a =>
            {
                Export(ExportTypes.HTML);
            });

            this.ExportarXLSXCommand = new Comando(a =>
            {
                Export(ExportTypes.XLSX);
            });

            this.ExportarImagenCommand = new Comando(a =>
            {
                Export(ExportTypes.PNG);
            });

            this.ExportarXPSCommand = new Comando(a =>
            {
                Export(ExportTypes.XPS);
            });

            this.UseLightweightTemplates = false;

            InitializeComponent();
        }

        public Comando ImprimirCommand { get; set; }

        public Comando ExportarPDFCommand { get; set; }

        public Comando ExportarRTFCommand { get; set; }

        public Comando ExportarCSVCommand { get; set; }

        public Comando ExportarHTMLCommand { get; set; }

        public Comando ExportarXLSXCommand { get; set; }

        public Comando ExportarImagenCommand { get; set; }

        public Comando ExportarXPSCommand { get; set; }

        /// <summary>
        /// Written by the Element callback and by the hover strategy; read by every command.
        /// </summary>
        private FrameworkElement ActualElement;

        private string ActualDocumentName;

        /// <summary>
        /// Hands the result of Exportacion.Exportar to ExportRegister.RegisterExport. Printing, by
        /// contrast, calls Exportacion.Imprimir directly and registers nothing.
        /// </summary>
        private void Export(ExportTypes type)
        {
            ValmeZo.ExportRegister.RegisterExport(Exportacion.Exportar(this.ActualElement, type, this.ActualDocumentName, true));
        }
    }
    
}
