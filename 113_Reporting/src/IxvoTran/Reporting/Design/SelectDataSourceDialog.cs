/*
 * Lets the user pick a data source and fields from the designer's components, then generates a
 * DataRange bound to them and holding one item per chosen field. The constructor fills a checkbox
 * tree from the BindingSource and DataSet components in the host container, and tags each node
 * with the object it stands for. treeView_AfterCheck keeps the checks consistent.
 * CreateFromSelection reads the checked nodes and passes them to CreateDataRange and CreateItems.
 * Each property is set through its PropertyDescriptor between OnComponentChanging and
 * OnComponentChanged, so the designer's change listeners see every edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Reporting;

namespace IxvoTran.Reporting.Design
{
	internal class SelectDataSourceDialog : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private ImageList imageList;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.Label lbInfo;
		private System.Windows.Forms.CheckBox chkGenerateHeader;

		/// <summary>
		/// Creates a new instance of the SelectDataSourceDialog class.
		/// </summary>
		/// <param name="host">The designer host.</param>
		public SelectDataSourceDialog(IDesignerHost host)
		{
			this.InitializeComponent();
			this.host = host;
			this.processing = false;

			this.InitializeTree();
		}

		/// <summary>
		/// Builds the tree once. Components of other types get no node, and a null host leaves the
		/// tree empty.
		/// </summary>
		private void InitializeTree()
		{
			if (host == null)
				return;

			BindingSource	bindingSource;
			DataSet			dataset;

			foreach(IComponent component in host.Container.Components)
			{
				bindingSource = component as BindingSource;
				if (bindingSource != null)
					AddBindingSource(bindingSource);
				else
				{
					dataset = component as DataSet;
					if (dataset != null)
						AddDataSet(dataset);
				}
			}
		}

		private void AddBindingSource(BindingSource bindingSource)
		{
			// Image indexes follow the key order of imageList set in InitializeComponent. The root
			// is tagged with the BindingSource itself, which CreateFromSelection tests for.
			TreeNode rootNode = new TreeNode(
				bindingSource.GetListName(null), 3, 3);
			rootNode.Tag = bindingSource;
			this.treeView.Nodes.Add(rootNode);

			///
			/// Add its properties.
			///

			PropertyDescriptorCollection properties =
				bindingSource.GetItemProperties(null);

			TreeNode propertyNode;

			// Each child is tagged with the PropertyDescriptor of a list item property, whose Name
			// later becomes the item's DataField or header text.
			foreach(PropertyDescriptor property in properties)
			{
				propertyNode = new TreeNode(
					property.Name, 4, 4);
				propertyNode.Tag = property;
				rootNode.Nodes.Add(propertyNode);
			}
		}

		private void AddDataSet(DataSet dataSet)
		{
			TreeNode rootNode = new TreeNode(dataSet.Site.Name, 0, 0);
			rootNode.Tag = dataSet;
			this.treeView.Nodes.Add(rootNode);

			//
			//	Add the data tables and the data columns.
			//
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(dataSet);

			///
			/// First add the data tables.
			///

			TreeNode propertyNode;
			PropertyDescriptorCollection dataTableProps;
			foreach(PropertyDescriptor property in properties)
			{
				// Only properties declared as DataTable or a subclass produce table nodes. Their
				// tag is the table instance read from the DataSet, and their text later becomes
				// the DataMember.
				if (property.PropertyType.IsSubclassOf(typeof(DataTable)) ||
					property.PropertyType == typeof(DataTable))
				{
					propertyNode = new TreeNode(
						property.Name, 1, 1);
					propertyNode.Tag = property.GetValue(rootNode.Tag);
					rootNode.Nodes.Add(propertyNode);

					///
					/// Add any data columns.
					///

					dataTableProps = TypeDescriptor.GetProperties(property.PropertyType);
					// Column properties are read from the table's declared type and their values
					// from the table instance. Each column node is tagged with its DataColumn.
					foreach(PropertyDescriptor dataTableProp in dataTableProps)
					{
						if (dataTableProp.PropertyType.IsSubclassOf(typeof(DataColumn)) ||
							dataTableProp.PropertyType == typeof(DataColumn))
						{
							DataColumn column = dataTableProp.GetValue(propertyNode.Tag) as DataColumn;
							TreeNode dataColumnNode = new TreeNode(
								column.ColumnName, 2, 2);
							dataColumnNode.Tag = dataTableProp.GetValue(propertyNode.Tag);
							propertyNode.Nodes.Add(dataColumnNode);
						}
					}
				}
			}
		}

		/// <summary>
		/// Forces the check box to stay in a correct state.
		/// </summary>
		private void treeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// Setting Checked below raises AfterCheck again, so the flag stops those nested calls
			// from running this logic.
			if (this.processing)
				return;
			this.processing = true;

			// Checking a node checks all its ancestors. Then, walking up from the node, every node
			// that has children clears its siblings and their subtrees. For example, checking a
			// column of table T1 in DataSet D checks T1 and D, unchecks D's other tables and their
			// columns, and unchecks every other root. So one source and one table stay checked,
			// while several fields of that table can be checked.
			if (e.Node.Checked)
			{
				//
				//	Check all the parent nodes.
				//
				TreeNode parent = e.Node.Parent;
				while(parent != null)
				{
					parent.Checked = true;
					parent = parent.Parent;
				}

				//
				//	If the checked node is has children, uncheck all the siblings.
				//	
				TreeNode current = e.Node;
				while(current != null)
				{
					if (current.Nodes.Count > 0)
					{
						parent = current.Parent;
						if (parent != null)
						{	
							// uncheck all the siblings
							foreach(TreeNode sibling in parent.Nodes)
								if (sibling != current)
								{
									sibling.Checked = false;
									this.UncheckAll(sibling.Nodes);
								}
						}
					}
					current = current.Parent;
				}
			}
			else
			{
				//
				//	The node is unchecked - uncheck all the child nodes.
				//
				this.UncheckAll(e.Node.Nodes);
			}

			this.processing = false;
		}

		/// <summary>
		/// Recursively clears every node in the collection and below it. It is used both for an
		/// unchecked node's children and for siblings displaced by a new check.
		/// </summary>
		private void UncheckAll(TreeNodeCollection nodes)
		{
			foreach(TreeNode node in nodes)
			{
				node.Checked = false;
				this.UncheckAll(node.Nodes);
			}
		}
		
		/// <summary>
		/// Returns null when there is no host, no checked root, or a root that is neither a
		/// BindingSource nor a DataSet. For a BindingSource, the root's children supply the fields.
		/// For a DataSet, the first checked table supplies them, and the DataSet node is passed as
		/// the parent.
		/// </summary>
		public DataRange CreateFromSelection(SizeF gridSize)
		{
			if (host == null)
				return null;

			//
			//	Find the selected data source and data source. 
			//
			TreeNode selectedSource = null;

			foreach(TreeNode node in this.treeView.Nodes)
			{
				if (node.Checked)
				{
					selectedSource = node;
					break;
				}
			}

			if (selectedSource == null)
				return null;

			//
			//	Obtain the selected field.
			//
			if (selectedSource.Tag is BindingSource)
				return this.CreateDataRange(selectedSource, null, gridSize);
			else if (selectedSource.Tag is DataSet)
			{
				// If no table is checked, chosenTable stays null and CreateDataRange returns a
				// DataRange with none of its properties set.
				TreeNode chosenTable = null;

				foreach(TreeNode node in selectedSource.Nodes)
				{
					if (node.Checked)
					{
						chosenTable = node;
						break;
					}
				}

				return this.CreateDataRange(chosenTable, selectedSource, gridSize);
			}

			return null;
		}

		/// <summary>
		/// Sets Size to 100 percent wide and 8 document units tall; this is used for the header
		/// section and for the DataRange itself.
		/// </summary>
		private void ResizeComponent(IComponent parent, IComponentChangeService componentChange)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(parent);
			PropertyDescriptor propSize = properties["Size"];

			if (propSize != null)
			{
				componentChange.OnComponentChanging(parent, propSize);
				propSize.SetValue(parent, new IxvoTran.Reporting.Dimension(100, MeasureUnit.Percent, 8, MeasureUnit.Document));
				componentChange.OnComponentChanged(parent, propSize, null, null);
			}
		}

		/// <summary>
		/// Returns null if the host offers no IComponentChangeService, before any component is
		/// created.
		/// </summary>
		private DataRange CreateDataRange(TreeNode selectedSource, TreeNode sourceParent, SizeF gridSize)
		{
			IComponentChangeService componentChange = host.GetService(typeof(IComponentChangeService)) as
				IComponentChangeService;
			if (componentChange == null)
				return null;

			DataRange dataRange = host.CreateComponent(
				typeof(DataRange)) as DataRange;

			PropertyDescriptorCollection properties =
				TypeDescriptor.GetProperties(dataRange);

			///
			///	Set the data source and data member.
			///	
			if (selectedSource != null)
			{
				PropertyDescriptor propDataSource = properties["DataSource"];
				if (propDataSource != null)
				{
					componentChange.OnComponentChanging(dataRange, propDataSource);
					// Without a parent node, the selected node's tag (a BindingSource) becomes the
					// DataSource. Otherwise the parent's DataSet does, and the table node's text
					// is set as DataMember.
					if (sourceParent == null)
						propDataSource.SetValue(dataRange, selectedSource.Tag);
					else
						propDataSource.SetValue(dataRange, sourceParent.Tag);
					componentChange.OnComponentChanged(dataRange, propDataSource, null, null);
				}

				if (sourceParent != null)
				{
					PropertyDescriptor propDataMember = properties["DataMember"];
					if (propDataMember != null)
					{
						componentChange.OnComponentChanging(dataRange, propDataMember);
						propDataMember.SetValue(dataRange, selectedSource.Text);
						componentChange.OnComponentChanged(dataRange, propDataMember, null, null);
					}
				}

				IComponent section = null;
				// With Generate Header checked, a DataRangeSection is created, assigned to Header,
				// sized and filled with labels that show the field names.
				if (chkGenerateHeader.Checked)
				{
					PropertyDescriptor propHeaderLines = properties["Header"];
					if (propHeaderLines != null)
					{

						section = host.CreateComponent(
							typeof(DataRangeSection));
						componentChange.OnComponentChanging(dataRange, propHeaderLines);
						propHeaderLines.SetValue(dataRange, section);
						componentChange.OnComponentChanged(dataRange, propHeaderLines, null, null);
						this.ResizeComponent(section, componentChange);
						this.CreateItems(section, host, componentChange, selectedSource, gridSize, true);
					}
				}

				PropertyDescriptor propLocation = properties["Location"];
				if (propLocation != null)
				{
					componentChange.OnComponentChanging(dataRange, propLocation);
					// The range is pushed down 8 document units when a header section exists,
					// matching the header height from ResizeComponent; otherwise it starts at 0.
					propLocation.SetValue(dataRange, new IxvoTran.Reporting.Location(0, MeasureUnit.Percent, section == null ? 0 : 8, MeasureUnit.Document));
					componentChange.OnComponentChanged(dataRange, propLocation, null, null);
				}

				this.ResizeComponent(dataRange, componentChange);
				this.CreateItems(dataRange, host, componentChange, selectedSource, gridSize, false);
			}

			return dataRange;
		}

		/// <summary>
		/// Appends one item per checked child of selectedSource to the parent's Items list, laid
		/// out left to right across the full width. For example, three checked fields give
		/// propWidth 100/3 ≈ 33.33 percent, placed at x = 0, 33.33 and 66.67 percent, each 3 grid
		/// heights tall.
		/// </summary>
		private void CreateItems(IComponent parent, IDesignerHost host,
			IComponentChangeService componentChange, TreeNode selectedSource, SizeF gridSize,
			bool header)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(parent);
			PropertyDescriptor propItems = properties["Items"];
			if (propItems == null)
				return;

			IList<ReportItem> items = propItems.GetValue(parent) as IList<ReportItem>;

			///
			/// Sucessfull validation ensures that selectedSource is not null.
			///
			int numSelectedProps = 0;
			foreach(TreeNode tn in selectedSource.Nodes)
			{
				if (tn.Checked)
					++numSelectedProps;
			}

			float propWidth = 1;
			if (numSelectedProps > 0)
				propWidth = 100f/numSelectedProps;

			//
			//	Add all the labels with their bindings.
			//	
			float x = 0;
			foreach(TreeNode tn in selectedSource.Nodes)
			{
				if (tn.Checked)
				{	
					object obj = tn.Tag;
					Type type = GetColumnOrPropertyType(obj);
					string name = GetColumnOrPropertyName(obj);
	
					IComponent item = null;
					// Body fields typed byte[] or Image get a Picture; header items and all other
					// types get a Label.
					if ((type == typeof(byte[]) || type == typeof(System.Drawing.Image)) &&
						!header)
						item = host.CreateComponent(
							typeof(Picture));
					else
						item = host.CreateComponent(
							typeof(Label));
		
					PropertyDescriptorCollection itemProperties =
						TypeDescriptor.GetProperties(item);

					// Body items bind through DataField, while header items show the field name as
					// static Text.
					if (!header)
					{
						PropertyDescriptor itemDataField = itemProperties["DataField"];
						if (itemDataField != null)
						{
							componentChange.OnComponentChanging(item, itemDataField);
							itemDataField.SetValue(item, name);
							componentChange.OnComponentChanged(item, itemDataField, null, null);
						}
					}
					else
					{
						PropertyDescriptor itemText = itemProperties["Text"];
						if (itemText != null)
						{
							componentChange.OnComponentChanging(item, itemText);
							itemText.SetValue(item, name);
							componentChange.OnComponentChanged(item, itemText, null, null);
						}
					}
					
					PropertyDescriptor itemLocation	= itemProperties["Location"];
					PropertyDescriptor itemSize		= itemProperties["Size"];

					if (itemLocation != null && itemSize != null)
					{
						// Set its location.
						componentChange.OnComponentChanging(item, itemLocation);
						itemLocation.SetValue(item,
							new IxvoTran.Reporting.Location(x, MeasureUnit.Percent, 0, MeasureUnit.Document));
						componentChange.OnComponentChanged(item, itemLocation, null, null);

						// Set its size.
						componentChange.OnComponentChanging(item, itemSize);
						itemSize.SetValue(item,
							new IxvoTran.Reporting.Dimension(propWidth, MeasureUnit.Percent, 3*gridSize.Height, MeasureUnit.Document));
						componentChange.OnComponentChanged(item, itemSize, null, null);
					}

					// The list is modified in place, so the addition is wrapped in change
					// notifications for the parent's Items property.
					componentChange.OnComponentChanging(parent, propItems);
					items.Add(item as ReportItem);
					componentChange.OnComponentChanged(parent, propItems, null, null);

					x += propWidth;
				}
			}
		}

		/// <summary>
		/// Gets the type of a DataColumn or a PropertyDescriptor.
		/// </summary>
		private Type GetColumnOrPropertyType(object columnOrProperty)
		{
			// DataColumn tags come from DataSet tables and PropertyDescriptor tags come from
			// BindingSources; any other tag yields null.
			DataColumn column = columnOrProperty as DataColumn;
			if (column != null)
				return column.DataType;

			PropertyDescriptor prop = columnOrProperty as PropertyDescriptor;
			if (prop != null)
				return prop.PropertyType;
		
			return null;
		}

		/// <summary>
		/// Gets the name of a DataColumn or a PropertyDescriptor.
		/// </summary>
		private string GetColumnOrPropertyName(object columnOrProperty)
		{
			DataColumn column = columnOrProperty as DataColumn;
			if (column != null)
				return column.ColumnName;

			PropertyDescriptor prop = columnOrProperty as PropertyDescriptor;
			if (prop != null)
				return prop.Name;

			return null;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Creates and lays out the controls. OK and Cancel close the dialog through their
		/// DialogResult, and the tree's AfterCheck event is wired to treeView_AfterCheck.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectDataSourceDialog));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.treeView = new System.Windows.Forms.TreeView();
			this.lbInfo = new System.Windows.Forms.Label();
			this.chkGenerateHeader = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(225, 372);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(144, 372);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 11;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "DataSource.png");
			this.imageList.Images.SetKeyName(1, "DataTable.png");
			this.imageList.Images.SetKeyName(2, "DataField.png");
			this.imageList.Images.SetKeyName(3, "BindingSource.png");
			this.imageList.Images.SetKeyName(4, "Property.png");
			// 
			// treeView
			// 
			this.treeView.CheckBoxes = true;
			this.treeView.ImageIndex = 0;
			this.treeView.ImageList = this.imageList;
			this.treeView.Location = new System.Drawing.Point(12, 55);
			this.treeView.Name = "treeView";
			this.treeView.SelectedImageIndex = 0;
			this.treeView.Size = new System.Drawing.Size(288, 272);
			this.treeView.TabIndex = 13;
			this.treeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCheck);
			// 
			// lbInfo
			// 
			this.lbInfo.Location = new System.Drawing.Point(12, 20);
			this.lbInfo.Name = "lbInfo";
			this.lbInfo.Size = new System.Drawing.Size(288, 32);
			this.lbInfo.TabIndex = 14;
			this.lbInfo.Text = "Select the data source and the data fields for which to generate report items.";
			// 
			// chkGenerateHeader
			// 
			this.chkGenerateHeader.AutoSize = true;
			this.chkGenerateHeader.Location = new System.Drawing.Point(15, 333);
			this.chkGenerateHeader.Name = "chkGenerateHeader";
			this.chkGenerateHeader.Size = new System.Drawing.Size(108, 17);
			this.chkGenerateHeader.TabIndex = 15;
			this.chkGenerateHeader.Text = "Generate Header";
			this.chkGenerateHeader.UseVisualStyleBackColor = true;
			// 
			// SelectDataSourceDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(312, 407);
			this.Controls.Add(this.chkGenerateHeader);
			this.Controls.Add(this.lbInfo);
			this.Controls.Add(this.treeView);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectDataSourceDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Data Source";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// When null, the tree stays empty and CreateFromSelection returns null.
		/// </summary>
		private IDesignerHost host;

		private bool processing;
	}
}
