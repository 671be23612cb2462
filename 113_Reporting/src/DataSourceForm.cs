/*
 * Lists the binding sources and data sets in a designer host as a checkable tree and turns the
 * checked items into a new DataRange. The constructor fills the tree once. PostCheck keeps the
 * checks consistent as the user clicks. After the dialog closes, BuildDataRange reads the checked
 * nodes and has the host create the range, an optional header section of labels, and one Label or
 * Picture per checked field. Every property write is bracketed by OnComponentChanging and
 * OnComponentChanged so the designer is told of each change.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Reporting;

/// <summary>
/// Represents a form that allows generating a data range based on a data source.
/// </summary>
/// <remarks>
/// This form builds a DataRange object from a binding source or data set found in the
/// current designer host. The user checks the data source, the table and the fields
/// to be included in the data range. Optionally, a data range section holding
/// labels for the checked fields is generated as well.
/// After calling this form's @Ref System.Windows.Forms.Form.ShowDialog, if it returned
/// <see cref="System.Windows.Forms.DialogResult.OK">OK</see>, you can obtain the newly
/// created data range using the @Ref BuildDataRange.
/// </remarks>
internal class DataSourceForm : Form
{
	/// <summary>
	/// Supplies the components listed in the tree and creates the new ones. When it is null the
	/// tree stays empty and BuildDataRange returns null.
	/// </summary>
	private IDesignerHost host;
	/// <summary>
	/// Set while PostCheck changes Checked on other nodes. Each of those changes raises AfterCheck
	/// again, and the flag stops the nested calls from repeating the propagation.
	/// </summary>
	private bool ignoreAfterCheck;
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Button btnCancel;
	private System.Windows.Forms.Button btnOK;
	private System.Windows.Forms.ImageList imageList1;
	private System.Windows.Forms.TreeView treeDataSource;
	private System.Windows.Forms.Label lblMessage;
	private System.Windows.Forms.CheckBox cbCreateSection;

	/// <summary>
	/// Creates a new instance of the DataSourceForm.
	/// </summary>
	/// <param name="host">The current @Ref System.ComponentModel.Design.IDesignerHost.</param>
	public DataSourceForm(IDesignerHost host)
	{
		InitializeComponent();

		this.host = host;
		this.ignoreAfterCheck = false;
		// Runs after InitializeComponent because it adds nodes to treeDataSource, which must exist
		// by then.
		Populate();
	}

	private void Populate()
	{
		if (host == null)
			return;

		// Each BindingSource and each DataSet becomes one root node; other components are skipped.
		foreach (IComponent comp in host.Container.Components)
		{
			BindingSource bs = comp as BindingSource;
			if (bs != null)
			{
				PopulateWithBindingSource(bs);
				continue;
			}
			DataSet ds = comp as DataSet;
			if (ds != null)
			{
				PopulateWithDataSet(ds);
			}
		}
	}

	void PopulateWithBindingSource(BindingSource bs)
	{
		// The root's Tag holds the BindingSource itself, so BuildDataRange can tell the kind of
		// source by its type. Image indexes 3 and 4 select the binding source and field icons.
		TreeNode tnGroup = new TreeNode(bs.GetListName(null), 3, 3);
		tnGroup.Tag = bs;
		treeDataSource.Nodes.Add(tnGroup);

		System.ComponentModel.PropertyDescriptorCollection pdc =
			bs.GetItemProperties(null);

		// Each item property of the bound list becomes a leaf whose Tag is its PropertyDescriptor.
		// GetPropertyType and GetFieldName later read the type and name from it.
		foreach (PropertyDescriptor pd in pdc)
		{
			TreeNode treeFields = new TreeNode(pd.Name, 4, 4);
			treeFields.Tag = pd;
			tnGroup.Nodes.Add(treeFields);
		}
	}

	private void PopulateWithDataSet(DataSet dataSet)
	{
		TreeNode tnGroup = new TreeNode(dataSet.Site.Name, 0, 0);
		tnGroup.Tag = dataSet;
		treeDataSource.Nodes.Add(tnGroup);

		System.ComponentModel.PropertyDescriptorCollection pdc =
			TypeDescriptor.GetProperties(dataSet);

		foreach (PropertyDescriptor pd in pdc)
		{
			// Only properties typed as DataTable, or a subclass of it, become table nodes. The
			// node's Tag is the table instance read from the data set.
			if (pd.PropertyType.IsSubclassOf(typeof(System.Data.DataTable)) ||
				pd.PropertyType == typeof(System.Data.DataTable))
			{
				TreeNode tnTables = new TreeNode(pd.Name, 1, 1);
				tnTables.Tag = pd.GetValue(tnGroup.Tag);
				tnGroup.Nodes.Add(tnTables);

				System.ComponentModel.PropertyDescriptorCollection cols =
					TypeDescriptor.GetProperties(pd.PropertyType);
				// Columns are the properties of the table's declared type whose type is
				// DataColumn. Each value is read from the table instance; the node text is the
				// column name and the Tag is the DataColumn.
				foreach (PropertyDescriptor col in cols)
				{
					if (col.PropertyType.IsSubclassOf(typeof(System.Data.DataColumn)) ||
						col.PropertyType == typeof(System.Data.DataColumn))
					{
						TreeNode tnFields =
							new TreeNode(((DataColumn)col.GetValue(tnTables.Tag)).ColumnName, 2, 2);
						tnFields.Tag = col.GetValue(tnTables.Tag);
						tnTables.Nodes.Add(tnFields);
					}
				}
			}
		}
	}

	private void PostCheck(object sender, TreeViewEventArgs e)
	{
		if (ignoreAfterCheck)
			return;

		ignoreAfterCheck = true;

		// Checking a node checks all its ancestors. Checking a table, or a field of one, unchecks
		// its sibling tables and their fields, so at most one table per data set stays selected.
		if (e.Node.Checked)
		{
			TreeNode treeParent = e.Node.Parent;
			while (treeParent != null)
			{
				treeParent.Checked = true;
				treeParent = treeParent.Parent;
			}

			// A node with children is taken as the table and a leaf as a field of its parent.
			// Example: checking a column under table T of data set D checks T and D, then unchecks
			// every other table of D and their columns. When the table is a root, as for a binding
			// source, it has no parent, so no siblings are unchecked. Other checked roots also
			// stay checked.
			TreeNode table = e.Node.Nodes.Count > 0 ? e.Node : e.Node.Parent;
			if (table != null)
			{
				treeParent = table.Parent;
				if (treeParent != null)
				{
					foreach (TreeNode node in treeParent.Nodes)
					{
						if (node != table)
						{
							node.Checked = false;
							UncheckAll(node.Nodes);
						}
					}
				}
			}
		}
		else
		{
			// Unchecking a node clears its whole subtree but leaves its ancestors checked.
			UncheckAll(e.Node.Nodes);
		}

		ignoreAfterCheck = false;
	}

	/// <summary>
	/// Recurses depth first. Each Checked change raises AfterCheck, which PostCheck ignores while
	/// its flag is set.
	/// </summary>
	private void UncheckAll(TreeNodeCollection nodes)
	{
		foreach (TreeNode node in nodes)
		{
			node.Checked = false;
			if (node.Nodes.Count == 0)
				continue;

			UncheckAll(node.Nodes);
		}
	}

	/// <summary>
	/// Generates the new DataRange using all checked items
	/// in the current designer session.
	/// </summary>
	/// <remarks>
	/// Returns null, if no components are checked in the dialog.
	/// </remarks>
	/// <returns>The newly created custom data range.</returns>
	public DataRange BuildDataRange(SizeF sizeOfBaseFont)
	{
		if (host == null)
			return null;

		TreeNode nodeRoot = null;
		// The first checked root in tree order wins; any later checked sources are ignored.
		foreach (TreeNode node in treeDataSource.Nodes)
		{
			if (node.Checked)
			{
				nodeRoot = node;
				break;
			}
		}

		if (nodeRoot == null)
			return null;

		// For a binding source the root itself plays the role of the table. Its checked leaves
		// become the fields and no DataMember is set.
		if (nodeRoot.Tag is BindingSource)
			return CreateRangeAndComponents(nodeRoot, null, sizeOfBaseFont);

		if (nodeRoot.Tag is DataSet)
		{
			TreeNode nodeTable = null;
			foreach (TreeNode node in nodeRoot.Nodes)
			{
				if (node.Checked)
				{
					nodeTable = node;
					break;
				}
			}

			// If no table of the data set is checked, nodeTable is null and the result is an empty
			// DataRange with no data source or fields.
			return CreateRangeAndComponents(nodeTable, nodeRoot, sizeOfBaseFont);
		}

		return null;
	}

	/// <summary>
	/// Writes Gap only when the component has that property, setting it to 100 percent plus 8
	/// pixels.
	/// </summary>
	private void InitializeGap(IComponent component, IComponentChangeService changeSvc)
	{
		PropertyDescriptor gapProp = TypeDescriptor.GetProperties(component)["Gap"];

		if (gapProp != null)
		{
			changeSvc.OnComponentChanging(component, gapProp);
			gapProp.SetValue(component,
				new Dimension(100f, MeasureUnit.Percent, 8f, MeasureUnit.Pixel));
			changeSvc.OnComponentChanged(component, gapProp, null, null);
		}
	}

	private DataRange CreateRangeAndComponents(TreeNode tableNode, TreeNode baseNode, SizeF sizeOfBaseFont)
	{
		IComponentChangeService changeSvc = host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
		// Without the change service nothing is created and null is returned, even when items are
		// checked.
		if (changeSvc == null)
			return null;

		// CreateComponent adds the new range to the host's container, so it becomes part of the
		// designed document.
		DataRange newRange = host.CreateComponent(typeof(DataRange)) as DataRange;
		PropertyDescriptorCollection rangeProps = TypeDescriptor.GetProperties(newRange);

		if (tableNode != null)
		{
			PropertyDescriptor propDataSrc = rangeProps["DataSource"];
			if (propDataSrc != null)
			{
				changeSvc.OnComponentChanging(newRange, propDataSrc);
				// A binding source is bound directly; for a data set the range binds to the data
				// set and the table is selected by name through DataMember.
				if (baseNode == null)
					propDataSrc.SetValue(newRange, tableNode.Tag);
				else
					propDataSrc.SetValue(newRange, baseNode.Tag);
				
				changeSvc.OnComponentChanged(newRange, propDataSrc, null, null);
			}

			if (baseNode != null)
			{
				PropertyDescriptor includedColumns = rangeProps["DataMember"];
				if (includedColumns != null)
				{
					changeSvc.OnComponentChanging(newRange, includedColumns);
					includedColumns.SetValue(newRange, tableNode.Text);
					changeSvc.OnComponentChanged(newRange, includedColumns, null, null);
				}
			}

			// Stays null unless the checkbox is ticked and the range has a Section property; the
			// Offset below depends on it.
			IComponent section = null;
			PropertyDescriptor propOffset;
			if (cbCreateSection.Checked)
			{
				PropertyDescriptor propSection = rangeProps["Section"];
				if (propSection != null)
				{
					section = host.CreateComponent(typeof(DataRangeSection));
					changeSvc.OnComponentChanging(newRange, propSection);
					propSection.SetValue(newRange, section);
					changeSvc.OnComponentChanged(newRange, propSection, null, null);

					InitializeGap(section, changeSvc);

					// The section gets a row of labels showing each checked field's name.
					GenerateFieldComponents(section, host, changeSvc, tableNode, sizeOfBaseFont, true);
				}
			}

			// With a section the range is offset by 8 pixels; without one the offset is 0.
			propOffset = rangeProps["Offset"];
			if (propOffset != null)
			{
				changeSvc.OnComponentChanging(newRange, propOffset);
				// add some distance for the data range cell
				propOffset.SetValue(newRange, new Location(0f, MeasureUnit.Percent, section == null ? 0 : 8, MeasureUnit.Pixel));
				changeSvc.OnComponentChanged(newRange, propOffset, null, null);
			}
			
			InitializeGap(newRange, changeSvc);
			// Builds the data row: each checked field becomes a Label or Picture whose DataField
			// is set to the field name.
			GenerateFieldComponents(newRange, host, changeSvc, tableNode, sizeOfBaseFont, false);
		}
		
		return newRange;
	}

	private void GenerateFieldComponents(IComponent parentComponent, IDesignerHost host,
		IComponentChangeService changeSvc, TreeNode tableNode, SizeF sizeOfBaseFont, bool labelMode)
	{
		PropertyDescriptorCollection parentProps =
			TypeDescriptor.GetProperties(parentComponent);
		// A parent without a Controls property gets no fields.
		PropertyDescriptor propControls = parentProps["Controls"];
		if (propControls == null)
			return;
		
		System.Collections.Generic.IList<ReportItem>
			sectionControls = propControls.GetValue(parentComponent) as System.Collections.Generic.IList<ReportItem>;

		// Width is split evenly in percent among the checked children. With 4 checked fields each
		// is 25 percent wide, placed at 0, 25, 50 and 75. When none is checked the loop adds
		// nothing, so the fallback width of 1 is not used.
		int childCount = 0;
		foreach (TreeNode child in tableNode.Nodes)
		{
			if (child.Checked)
				++childCount;
		}
		
		float fieldWidth = 1;
		if (childCount > 0)
			fieldWidth = 100f / childCount;
		float posX = 0;

		foreach (TreeNode child in tableNode.Nodes)
		{
			if (child.Checked)
			{
				object o = child.Tag;
				Type childType = GetPropertyType( o );
				string fieldName = GetFieldName( o );

				IComponent field = null;
				// Byte array and Image fields get a Picture in the data row. Label mode uses a
				// Label for every field, since it only shows the name.
				if ((childType != typeof(byte[]) &&
					childType != typeof(System.Drawing.Image)) ||
					labelMode)
				{
					field = host.CreateComponent(typeof(IxvoTran.Reporting.Label));
				}
				else
					field = host.CreateComponent(typeof(Picture));

				PropertyDescriptorCollection fieldProps =
					TypeDescriptor.GetProperties(field);

				if (labelMode == false)
				{
					// In the data row the field name is written to DataField; in label mode it
					// becomes the visible text.
					PropertyDescriptor propField = fieldProps["DataField"];
					if (propField != null)
					{
						changeSvc.OnComponentChanging(field, propField);
						propField.SetValue(field, fieldName);
						changeSvc.OnComponentChanged(field, propField, null, null);
					}
				}
				else
				{
					PropertyDescriptor propField = fieldProps["Text"];
					if (propField != null)
					{
						changeSvc.OnComponentChanging(field, propField);
						propField.SetValue(field, fieldName);
						changeSvc.OnComponentChanged(field, propField, null, null);
					}
				}

				PropertyDescriptor propLocation = fieldProps["Location"];
				PropertyDescriptor propSize = fieldProps["Size"];
				if (propLocation != null && propSize != null)
				{
					changeSvc.OnComponentChanging(field, propLocation);
					propLocation.SetValue(field, new Location(posX, MeasureUnit.Percent, 0f, MeasureUnit.Pixel));
					changeSvc.OnComponentChanged(field, propLocation, null, null);

					changeSvc.OnComponentChanging(field, propSize);

					// The height is three times the base font height; a height of 13 gives 39
					// pixels.
					propSize.SetValue(field,
						new Dimension(fieldWidth, MeasureUnit.Percent, 3 * sizeOfBaseFont.Height, MeasureUnit.Pixel));
					changeSvc.OnComponentChanged(field, propSize, null, null);
				}

				// The field is added to the list that Controls returns, so the notifications are
				// raised on the parent's Controls property.
				changeSvc.OnComponentChanging(parentComponent, propControls);
				sectionControls.Add(field as ReportItem);
				changeSvc.OnComponentChanged(parentComponent, propControls, null, null);

				posX += fieldWidth;
			}
		}
	}

	/// <summary>
	/// DataColumn tags come from data sets and PropertyDescriptor tags from binding sources; any
	/// other tag yields null.
	/// </summary>
	private Type GetPropertyType(object property)
	{
		DataColumn dataColumn = property as DataColumn;
		if (dataColumn != null)
			return dataColumn.DataType;
		
		PropertyDescriptor localProperty = property as PropertyDescriptor;
		if (localProperty != null)
			return localProperty.PropertyType;
		
		return null;
	}

	/// <summary>
	/// Uses the same type test as GetPropertyType and returns the column name or the property name.
	/// </summary>
	private string GetFieldName(object property)
	{
		DataColumn dataColumn = property as DataColumn;
		if (dataColumn != null)
			return dataColumn.ColumnName;
		
		PropertyDescriptor localProperty = property as PropertyDescriptor;
		if (localProperty != null)
			return localProperty.Name;
		return null;
	}

	#region Component Designer generated code
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if(components != null)
			{
				// components owns imageList1, so disposing it releases the image list.
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSourceForm));
		this.btnCancel = new System.Windows.Forms.Button();
		this.btnOK = new System.Windows.Forms.Button();
		this.imageList1 = new System.Windows.Forms.ImageList(this.components);
		this.treeDataSource = new System.Windows.Forms.TreeView();
		this.lblMessage = new System.Windows.Forms.Label();
		this.cbCreateSection = new System.Windows.Forms.CheckBox();
		this.SuspendLayout();
		// 
		// btnCancel
		// 
		this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom |  System.Windows.Forms.AnchorStyles.Right))); 			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btnCancel.Location = new System.Drawing.Point(225, 372); 			this.btnCancel.Name = "btnCancel";
		this.btnCancel.Size = new System.Drawing.Size(75, 23);
		this.btnCancel.TabIndex = 12;
		this.btnCancel.Text = "Cancel";
		this.btnCancel.UseVisualStyleBackColor = true;
		// 
		// btnOK
		// 
		this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom |  System.Windows.Forms.AnchorStyles.Right))); 			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.btnOK.Location = new System.Drawing.Point(144, 372); 			this.btnOK.Name = "btnOK";
		this.btnOK.Size = new System.Drawing.Size(75, 23);
		this.btnOK.TabIndex = 11;
		this.btnOK.Text = "OK";
		this.btnOK.UseVisualStyleBackColor = true;
		// 
		// imageList1
		// 
		this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
		this.imageList1.TransparentColor = System.Drawing.Color.Transparent; 			this.imageList1.Images.SetKeyName(0, "");
		this.imageList1.Images.SetKeyName(1, "");
		this.imageList1.Images.SetKeyName(2, "");
		this.imageList1.Images.SetKeyName(3, "");
		this.imageList1.Images.SetKeyName(4, "");
		// 
		// treeDataSource
		// 
		this.treeDataSource.CheckBoxes = true;
		this.treeDataSource.ImageIndex = 0;
		this.treeDataSource.ImageList = this.imageList1;
		this.treeDataSource.Location = new System.Drawing.Point(12, 55);
		this.treeDataSource.Name = "treeDataSource";
		this.treeDataSource.SelectedImageIndex = 0;
		this.treeDataSource.Size = new System.Drawing.Size(288, 272);
		this.treeDataSource.TabIndex = 13;
		this.treeDataSource.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.PostCheck);
		// 
		// lblMessage
		// 
		this.lblMessage.Location = new System.Drawing.Point(12, 20);
		this.lblMessage.Name = "lblMessage";
		this.lblMessage.Size = new System.Drawing.Size(288, 32); 			this.lblMessage.TabIndex = 14;
		this.lblMessage.Text = "Select a binding source and the fields you\'d like to bind this range to";
		// 
		// cbCreateSection
		// 
		this.cbCreateSection.AutoSize = true;
		this.cbCreateSection.Location = new System.Drawing.Point(15, 333);
		this.cbCreateSection.Name = "cbCreateSection";
		this.cbCreateSection.Size = new System.Drawing.Size(108, 17);
		this.cbCreateSection.TabIndex = 15;
		this.cbCreateSection.Text = "Create a Section"; 			this.cbCreateSection.UseVisualStyleBackColor = true;
		// 
		// DataSourceForm
		// 
		this.AcceptButton = this.btnOK;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.btnCancel;
		this.ClientSize = new System.Drawing.Size(312, 407);
		this.Controls.Add(this.cbCreateSection);
		this.Controls.Add(this.lblMessage);
		this.Controls.Add(this.treeDataSource);
		this.Controls.Add(this.btnOK);
		this.Controls.Add(this.btnCancel);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "DataSourceForm";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Create Data Range";
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	#endregion
}
