namespace QuanoRex;

partial class Ribbon1
{
    private System.ComponentModel.IContainer components = null;

    public Ribbon1(System.ComponentModel.IContainer container)
        : this()
    {
        if (container != null)
            container.Add(this);
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && components != null)
                components.Dispose();
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ribbon1));
        this.Tab1 = this.Factory.CreateRibbonTab();
        this.Group2 = this.Factory.CreateRibbonGroup();
        this.btnEditarConsulta = this.Factory.CreateRibbonButton();
        this.btnActualizarTodo1 = this.Factory.CreateRibbonSplitButton();
        this.btnActualizarTodo2 = this.Factory.CreateRibbonButton();
        this.btnActualizarConsulta = this.Factory.CreateRibbonButton();
        this.btnExecuteLoads = this.Factory.CreateRibbonButton();
        this.Separator1 = this.Factory.CreateRibbonSeparator();
        this.btnWorkbookProperties = this.Factory.CreateRibbonButton();
        this.Tab1.SuspendLayout();
        this.Group2.SuspendLayout();
        this.SuspendLayout();
        //
        // Tab1
        //
        this.Tab1.Groups.Add(this.Group2);
        this.Tab1.Label = "SYDADEX";
        this.Tab1.Name = "Tab1";
        //
        // Group2
        //
        this.Group2.Items.Add(this.btnEditarConsulta);
        this.Group2.Items.Add(this.btnActualizarTodo1);
        this.Group2.Items.Add(this.btnExecuteLoads);
        this.Group2.Items.Add(this.Separator1);
        this.Group2.Items.Add(this.btnWorkbookProperties);
        this.Group2.Label = "QuanoRex";
        this.Group2.Name = "Group2";
        //
        // btnEditarConsulta
        //
        this.btnEditarConsulta.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
        this.btnEditarConsulta.Enabled = false;
        this.btnEditarConsulta.Image = (System.Drawing.Image)resources.GetObject("btnEditarConsulta.Image");
        this.btnEditarConsulta.Label = "Editar consulta";
        this.btnEditarConsulta.Name = "btnEditarConsulta";
        this.btnEditarConsulta.ShowImage = true;
        this.btnEditarConsulta.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnConsulta_Click);
        //
        // btnActualizarTodo1
        //
        this.btnActualizarTodo1.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
        this.btnActualizarTodo1.Enabled = false;
        this.btnActualizarTodo1.Image = (System.Drawing.Image)resources.GetObject("btnActualizarTodo1.Image");
        this.btnActualizarTodo1.Items.Add(this.btnActualizarTodo2);
        this.btnActualizarTodo1.Items.Add(this.btnActualizarConsulta);
        this.btnActualizarTodo1.Label = "Actualizar todo";
        this.btnActualizarTodo1.Name = "btnActualizarTodo1";
        this.btnActualizarTodo1.Click += (sender, e) => this.ActualizarTodo();
        //
        // btnActualizarTodo2
        //
        this.btnActualizarTodo2.Enabled = false;
        this.btnActualizarTodo2.Image = (System.Drawing.Image)resources.GetObject("btnActualizarTodo2.Image");
        this.btnActualizarTodo2.Label = "Actualizar todo";
        this.btnActualizarTodo2.Name = "btnActualizarTodo2";
        this.btnActualizarTodo2.ShowImage = true;
        this.btnActualizarTodo2.Click += (sender, e) => this.ActualizarTodo();
        //
        // btnActualizarConsulta
        //
        this.btnActualizarConsulta.Image = (System.Drawing.Image)resources.GetObject("btnActualizarConsulta.Image");
        this.btnActualizarConsulta.Label = "Actualizar consulta";
        this.btnActualizarConsulta.Name = "btnActualizarConsulta";
        this.btnActualizarConsulta.ShowImage = true;
        this.btnActualizarConsulta.Click += (sender, e) => this.ActualizarConsultaActual();
        //
        // btnExecuteLoads
        //
        this.btnExecuteLoads.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
        this.btnExecuteLoads.Enabled = false;
        this.btnExecuteLoads.Image = (System.Drawing.Image)resources.GetObject("btnExecuteLoads.Image");
        this.btnExecuteLoads.Label = "Ejecutar cargas";
        this.btnExecuteLoads.Name = "btnExecuteLoads";
        this.btnExecuteLoads.ShowImage = true;
        this.btnExecuteLoads.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnExecuteLoads_Click);
        //
        // Separator1
        //
        this.Separator1.Name = "Separator1";
        //
        // btnWorkbookProperties
        //
        this.btnWorkbookProperties.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
        this.btnWorkbookProperties.Enabled = false;
        this.btnWorkbookProperties.Image = (System.Drawing.Image)resources.GetObject("btnWorkbookProperties.Image");
        this.btnWorkbookProperties.Label = "Propiedades";
        this.btnWorkbookProperties.Name = "btnWorkbookProperties";
        this.btnWorkbookProperties.ShowImage = true;
        this.btnWorkbookProperties.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnWorkbookProperties_Click);
        //
        // Ribbon1
        //
        this.Name = "Ribbon1";
        this.RibbonType = "Microsoft.Excel.Workbook";
        this.Tabs.Add(this.Tab1);
        this.Tab1.ResumeLayout(false);
        this.Tab1.PerformLayout();
        this.Group2.ResumeLayout(false);
        this.Group2.PerformLayout();
        this.ResumeLayout(false);
    }

    internal Microsoft.Office.Tools.Ribbon.RibbonTab Tab1;
    internal Microsoft.Office.Tools.Ribbon.RibbonGroup Group2;
    internal Microsoft.Office.Tools.Ribbon.RibbonButton btnEditarConsulta;
    internal Microsoft.Office.Tools.Ribbon.RibbonButton btnActualizarConsulta;
    internal Microsoft.Office.Tools.Ribbon.RibbonSplitButton btnActualizarTodo1;
    internal Microsoft.Office.Tools.Ribbon.RibbonButton btnActualizarTodo2;
    internal Microsoft.Office.Tools.Ribbon.RibbonSeparator Separator1;
    internal Microsoft.Office.Tools.Ribbon.RibbonButton btnWorkbookProperties;
    internal Microsoft.Office.Tools.Ribbon.RibbonButton btnExecuteLoads;
}
