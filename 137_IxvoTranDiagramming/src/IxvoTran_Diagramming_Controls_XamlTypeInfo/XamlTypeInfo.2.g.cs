using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Navigation;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Controls;
using Windows.UI.Xaml.Markup;

namespace IxvoTran.Diagramming.IxvoTran_Diagramming_Controls_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 10.0.18362.1")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal partial class XamlTypeInfoProvider
    {
        private IXamlMember CreateXamlMember(string longMemberName)
        {
            XamlMember member = null;

            switch (longMemberName)
            {
                case "IxvoTran.Diagramming.Controls.LayerListView.ItemHeight":
                    // Member Name: ItemHeight
                    XamlUserType userType0 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.LayerListView");
                    member = new XamlMember(this, "ItemHeight", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_0_LayerListView_ItemHeight);
                    member.Setter = new Setter(set_0_LayerListView_ItemHeight);
                    break;
                case "IxvoTran.Diagramming.Controls.LayerListView.OverviewWidth":
                    // Member Name: OverviewWidth
                    XamlUserType userType1 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.LayerListView");
                    member = new XamlMember(this, "OverviewWidth", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_1_LayerListView_OverviewWidth);
                    member.Setter = new Setter(set_1_LayerListView_OverviewWidth);
                    break;
                case "IxvoTran.Diagramming.Controls.LayerListView.CheckBoxSize":
                    // Member Name: CheckBoxSize
                    XamlUserType userType2 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.LayerListView");
                    member = new XamlMember(this, "CheckBoxSize", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_2_LayerListView_CheckBoxSize);
                    member.Setter = new Setter(set_2_LayerListView_CheckBoxSize);
                    break;
                case "IxvoTran.Diagramming.Controls.LayerListView.AllowTitleEdit":
                    // Member Name: AllowTitleEdit
                    XamlUserType userType3 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.LayerListView");
                    member = new XamlMember(this, "AllowTitleEdit", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_3_LayerListView_AllowTitleEdit);
                    member.Setter = new Setter(set_3_LayerListView_AllowTitleEdit);
                    break;
                case "IxvoTran.Diagramming.Controls.LayerListView.Diagram":
                    // Member Name: Diagram
                    XamlUserType userType4 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.LayerListView");
                    member = new XamlMember(this, "Diagram", "IxvoTran.Diagramming.Diagram");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_4_LayerListView_Diagram);
                    member.Setter = new Setter(set_4_LayerListView_Diagram);
                    break;
                case "IxvoTran.Diagramming.Controls.LayerListBoxItem.ParentView":
                    // Member Name: ParentView
                    XamlUserType userType5 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.LayerListBoxItem");
                    member = new XamlMember(this, "ParentView", "IxvoTran.Diagramming.Controls.LayerListView");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_5_LayerListBoxItem_ParentView);
                    member.Setter = new Setter(set_5_LayerListBoxItem_ParentView);
                    break;
                case "Windows.UI.Color.A":
                    // Member Name: A
                    XamlUserType userType6 = (XamlUserType)GetXamlTypeByName("Windows.UI.Color");
                    member = new XamlMember(this, "A", "Byte");
                    member.Getter = new Getter(get_6_Color_A);
                    member.Setter = new Setter(set_6_Color_A);
                    break;
                case "Windows.UI.Color.B":
                    // Member Name: B
                    XamlUserType userType7 = (XamlUserType)GetXamlTypeByName("Windows.UI.Color");
                    member = new XamlMember(this, "B", "Byte");
                    member.Getter = new Getter(get_7_Color_B);
                    member.Setter = new Setter(set_7_Color_B);
                    break;
                case "Windows.UI.Color.G":
                    // Member Name: G
                    XamlUserType userType8 = (XamlUserType)GetXamlTypeByName("Windows.UI.Color");
                    member = new XamlMember(this, "G", "Byte");
                    member.Getter = new Getter(get_8_Color_G);
                    member.Setter = new Setter(set_8_Color_G);
                    break;
                case "Windows.UI.Color.R":
                    // Member Name: R
                    XamlUserType userType9 = (XamlUserType)GetXamlTypeByName("Windows.UI.Color");
                    member = new XamlMember(this, "R", "Byte");
                    member.Getter = new Getter(get_9_Color_R);
                    member.Setter = new Setter(set_9_Color_R);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.ShowTabs":
                    // Member Name: ShowTabs
                    XamlUserType userType10 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "ShowTabs", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_10_DiagramTabControl_ShowTabs);
                    member.Setter = new Setter(set_10_DiagramTabControl_ShowTabs);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.TabStripPlacement":
                    // Member Name: TabStripPlacement
                    XamlUserType userType11 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "TabStripPlacement", "IxvoTran.Diagramming.Controls.ShowTabsInPlacement");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_11_DiagramTabControl_TabStripPlacement);
                    member.Setter = new Setter(set_11_DiagramTabControl_TabStripPlacement);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.ShowNavigationButtons":
                    // Member Name: ShowNavigationButtons
                    XamlUserType userType12 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "ShowNavigationButtons", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_12_DiagramTabControl_ShowNavigationButtons);
                    member.Setter = new Setter(set_12_DiagramTabControl_ShowNavigationButtons);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.ShowCloseButtons":
                    // Member Name: ShowCloseButtons
                    XamlUserType userType13 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "ShowCloseButtons", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_13_DiagramTabControl_ShowCloseButtons);
                    member.Setter = new Setter(set_13_DiagramTabControl_ShowCloseButtons);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.ShowCreateNewTab":
                    // Member Name: ShowCreateNewTab
                    XamlUserType userType14 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "ShowCreateNewTab", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_14_DiagramTabControl_ShowCreateNewTab);
                    member.Setter = new Setter(set_14_DiagramTabControl_ShowCreateNewTab);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.AllowReorder":
                    // Member Name: AllowReorder
                    XamlUserType userType15 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "AllowReorder", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_15_DiagramTabControl_AllowReorder);
                    member.Setter = new Setter(set_15_DiagramTabControl_AllowReorder);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.AllowRenamePages":
                    // Member Name: AllowRenamePages
                    XamlUserType userType16 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "AllowRenamePages", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_16_DiagramTabControl_AllowRenamePages);
                    member.Setter = new Setter(set_16_DiagramTabControl_AllowRenamePages);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.TabLayoutMode":
                    // Member Name: TabLayoutMode
                    XamlUserType userType17 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "TabLayoutMode", "IxvoTran.Diagramming.Controls.TabPanelMode");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_17_DiagramTabControl_TabLayoutMode);
                    member.Setter = new Setter(set_17_DiagramTabControl_TabLayoutMode);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.SelectedIndex":
                    // Member Name: SelectedIndex
                    XamlUserType userType18 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "SelectedIndex", "Int32");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_18_DiagramTabControl_SelectedIndex);
                    member.Setter = new Setter(set_18_DiagramTabControl_SelectedIndex);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.SelectedItem":
                    // Member Name: SelectedItem
                    XamlUserType userType19 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "SelectedItem", "Object");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_19_DiagramTabControl_SelectedItem);
                    member.Setter = new Setter(set_19_DiagramTabControl_SelectedItem);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.SelectedContent":
                    // Member Name: SelectedContent
                    XamlUserType userType20 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "SelectedContent", "Object");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_20_DiagramTabControl_SelectedContent);
                    member.Setter = new Setter(set_20_DiagramTabControl_SelectedContent);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.TabAlignment":
                    // Member Name: TabAlignment
                    XamlUserType userType21 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "TabAlignment", "IxvoTran.Diagramming.Controls.TabAlignment");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_21_DiagramTabControl_TabAlignment);
                    member.Setter = new Setter(set_21_DiagramTabControl_TabAlignment);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.TabRotation":
                    // Member Name: TabRotation
                    XamlUserType userType22 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "TabRotation", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_22_DiagramTabControl_TabRotation);
                    member.Setter = new Setter(set_22_DiagramTabControl_TabRotation);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.ScrollOffset":
                    // Member Name: ScrollOffset
                    XamlUserType userType23 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "ScrollOffset", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_23_DiagramTabControl_ScrollOffset);
                    member.Setter = new Setter(set_23_DiagramTabControl_ScrollOffset);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.ScrollStep":
                    // Member Name: ScrollStep
                    XamlUserType userType24 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "ScrollStep", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_24_DiagramTabControl_ScrollStep);
                    member.Setter = new Setter(set_24_DiagramTabControl_ScrollStep);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabControl.ShowAddButtons":
                    // Member Name: ShowAddButtons
                    XamlUserType userType25 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabControl");
                    member = new XamlMember(this, "ShowAddButtons", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_25_DiagramTabControl_ShowAddButtons);
                    member.Setter = new Setter(set_25_DiagramTabControl_ShowAddButtons);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabItemButton.Clickable":
                    // Member Name: Clickable
                    XamlUserType userType26 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabItemButton");
                    member = new XamlMember(this, "Clickable", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_26_DiagramTabItemButton_Clickable);
                    member.Setter = new Setter(set_26_DiagramTabItemButton_Clickable);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabItem.Header":
                    // Member Name: Header
                    XamlUserType userType27 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabItem");
                    member = new XamlMember(this, "Header", "Object");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_27_DiagramTabItem_Header);
                    member.Setter = new Setter(set_27_DiagramTabItem_Header);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabItem.HeaderTemplate":
                    // Member Name: HeaderTemplate
                    XamlUserType userType28 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabItem");
                    member = new XamlMember(this, "HeaderTemplate", "Windows.UI.Xaml.DataTemplate");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_28_DiagramTabItem_HeaderTemplate);
                    member.Setter = new Setter(set_28_DiagramTabItem_HeaderTemplate);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabItem.IsSelected":
                    // Member Name: IsSelected
                    XamlUserType userType29 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabItem");
                    member = new XamlMember(this, "IsSelected", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_29_DiagramTabItem_IsSelected);
                    member.Setter = new Setter(set_29_DiagramTabItem_IsSelected);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabItem.TabStripPlacement":
                    // Member Name: TabStripPlacement
                    XamlUserType userType30 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabItem");
                    member = new XamlMember(this, "TabStripPlacement", "IxvoTran.Diagramming.Controls.ShowTabsInPlacement");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_30_DiagramTabItem_TabStripPlacement);
                    member.Setter = new Setter(set_30_DiagramTabItem_TabStripPlacement);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabItem.TabRotation":
                    // Member Name: TabRotation
                    XamlUserType userType31 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabItem");
                    member = new XamlMember(this, "TabRotation", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_31_DiagramTabItem_TabRotation);
                    member.Setter = new Setter(set_31_DiagramTabItem_TabRotation);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabItem.ShowAddButton":
                    // Member Name: ShowAddButton
                    XamlUserType userType32 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabItem");
                    member = new XamlMember(this, "ShowAddButton", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_32_DiagramTabItem_ShowAddButton);
                    member.Setter = new Setter(set_32_DiagramTabItem_ShowAddButton);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabItem.ShowCloseButton":
                    // Member Name: ShowCloseButton
                    XamlUserType userType33 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabItem");
                    member = new XamlMember(this, "ShowCloseButton", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_33_DiagramTabItem_ShowCloseButton);
                    member.Setter = new Setter(set_33_DiagramTabItem_ShowCloseButton);
                    break;
                case "IxvoTran.Diagramming.Controls.DiagramTabItem.IsDropTarget":
                    // Member Name: IsDropTarget
                    XamlUserType userType34 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.DiagramTabItem");
                    member = new XamlMember(this, "IsDropTarget", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_34_DiagramTabItem_IsDropTarget);
                    member.Setter = new Setter(set_34_DiagramTabItem_IsDropTarget);
                    break;
                case "IxvoTran.Diagramming.Controls.TabbedDiagramView.Document":
                    // Member Name: Document
                    XamlUserType userType35 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabbedDiagramView");
                    member = new XamlMember(this, "Document", "IxvoTran.Diagramming.DiagramDocument");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_35_TabbedDiagramView_Document);
                    member.Setter = new Setter(set_35_TabbedDiagramView_Document);
                    break;
                case "IxvoTran.Diagramming.DiagramDocument.Pages":
                    // Member Name: Pages
                    XamlUserType userType36 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramDocument");
                    member = new XamlMember(this, "Pages", "IxvoTran.Diagramming.Controls.DiagramTabItem");
                    member.Getter = new Getter(get_36_DiagramDocument_Pages);
                    member.Setter = new Setter(set_36_DiagramDocument_Pages);
                    break;
                case "IxvoTran.Diagramming.DiagramPage.Title":
                    // Member Name: Title
                    XamlUserType userType37 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramPage");
                    member = new XamlMember(this, "Title", "String");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_37_DiagramPage_Title);
                    member.Setter = new Setter(set_37_DiagramPage_Title);
                    break;
                case "IxvoTran.Diagramming.DiagramPage.TitleBrush":
                    // Member Name: TitleBrush
                    XamlUserType userType38 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramPage");
                    member = new XamlMember(this, "TitleBrush", "Windows.UI.Xaml.Media.Brush");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_38_DiagramPage_TitleBrush);
                    member.Setter = new Setter(set_38_DiagramPage_TitleBrush);
                    break;
                case "IxvoTran.Diagramming.DiagramPage.Icon":
                    // Member Name: Icon
                    XamlUserType userType39 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramPage");
                    member = new XamlMember(this, "Icon", "Windows.UI.Xaml.Media.ImageSource");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_39_DiagramPage_Icon);
                    member.Setter = new Setter(set_39_DiagramPage_Icon);
                    break;
                case "IxvoTran.Diagramming.Diagram.LicenseKey":
                    // Member Name: LicenseKey
                    XamlUserType userType40 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "LicenseKey", "String");
                    member.Getter = new Getter(get_40_Diagram_LicenseKey);
                    member.Setter = new Setter(set_40_Diagram_LicenseKey);
                    break;
                case "IxvoTran.Diagramming.Diagram.NodeEffects":
                    // Member Name: NodeEffects
                    XamlUserType userType41 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "NodeEffects", "System.Collections.Generic.IList<IxvoTran.Diagramming.Effects.DiagramEffect>");
                    member.Getter = new Getter(get_41_Diagram_NodeEffects);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.Diagram.Theme":
                    // Member Name: Theme
                    XamlUserType userType42 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "Theme", "IxvoTran.Diagramming.Themes.Theme");
                    member.Getter = new Getter(get_42_Diagram_Theme);
                    member.Setter = new Setter(set_42_Diagram_Theme);
                    break;
                case "IxvoTran.Diagramming.Diagram.GridPointSize":
                    // Member Name: GridPointSize
                    XamlUserType userType43 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "GridPointSize", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_43_Diagram_GridPointSize);
                    member.Setter = new Setter(set_43_Diagram_GridPointSize);
                    break;
                case "IxvoTran.Diagramming.Diagram.GridDashArray":
                    // Member Name: GridDashArray
                    XamlUserType userType44 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "GridDashArray", "Windows.UI.Xaml.Media.DoubleCollection");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_44_Diagram_GridDashArray);
                    member.Setter = new Setter(set_44_Diagram_GridDashArray);
                    break;
                case "IxvoTran.Diagramming.Diagram.ZoomFactor":
                    // Member Name: ZoomFactor
                    XamlUserType userType45 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ZoomFactor", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_45_Diagram_ZoomFactor);
                    member.Setter = new Setter(set_45_Diagram_ZoomFactor);
                    break;
                case "IxvoTran.Diagramming.Diagram.AllowMultipleResize":
                    // Member Name: AllowMultipleResize
                    XamlUserType userType46 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "AllowMultipleResize", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_46_Diagram_AllowMultipleResize);
                    member.Setter = new Setter(set_46_Diagram_AllowMultipleResize);
                    break;
                case "IxvoTran.Diagramming.Diagram.AlignmentGuidePen":
                    // Member Name: AlignmentGuidePen
                    XamlUserType userType47 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "AlignmentGuidePen", "IxvoTran.Diagramming.DiagramPen");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_47_Diagram_AlignmentGuidePen);
                    member.Setter = new Setter(set_47_Diagram_AlignmentGuidePen);
                    break;
                case "IxvoTran.Diagramming.Diagram.AdjustmentHandlesSize":
                    // Member Name: AdjustmentHandlesSize
                    XamlUserType userType48 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "AdjustmentHandlesSize", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_48_Diagram_AdjustmentHandlesSize);
                    member.Setter = new Setter(set_48_Diagram_AdjustmentHandlesSize);
                    break;
                case "IxvoTran.Diagramming.Diagram.EnableLanes":
                    // Member Name: EnableLanes
                    XamlUserType userType49 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "EnableLanes", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_49_Diagram_EnableLanes);
                    member.Setter = new Setter(set_49_Diagram_EnableLanes);
                    break;
                case "IxvoTran.Diagramming.Diagram.AllowUnconnectedLinks":
                    // Member Name: AllowUnconnectedLinks
                    XamlUserType userType50 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "AllowUnconnectedLinks", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_50_Diagram_AllowUnconnectedLinks);
                    member.Setter = new Setter(set_50_Diagram_AllowUnconnectedLinks);
                    break;
                case "IxvoTran.Diagramming.Diagram.ExpandButtonTemplate":
                    // Member Name: ExpandButtonTemplate
                    XamlUserType userType51 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ExpandButtonTemplate", "Windows.UI.Xaml.ControlTemplate");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_51_Diagram_ExpandButtonTemplate);
                    member.Setter = new Setter(set_51_Diagram_ExpandButtonTemplate);
                    break;
                case "IxvoTran.Diagramming.Diagram.CanUndo":
                    // Member Name: CanUndo
                    XamlUserType userType52 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "CanUndo", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_52_Diagram_CanUndo);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.Diagram.CanRedo":
                    // Member Name: CanRedo
                    XamlUserType userType53 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "CanRedo", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_53_Diagram_CanRedo);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.Diagram.AutoScroll":
                    // Member Name: AutoScroll
                    XamlUserType userType54 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "AutoScroll", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_54_Diagram_AutoScroll);
                    member.Setter = new Setter(set_54_Diagram_AutoScroll);
                    break;
                case "IxvoTran.Diagramming.Diagram.ScrollZoneSize":
                    // Member Name: ScrollZoneSize
                    XamlUserType userType55 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ScrollZoneSize", "Int32");
                    member.Getter = new Getter(get_55_Diagram_ScrollZoneSize);
                    member.Setter = new Setter(set_55_Diagram_ScrollZoneSize);
                    break;
                case "IxvoTran.Diagramming.Diagram.ShapeNodeStyle":
                    // Member Name: ShapeNodeStyle
                    XamlUserType userType56 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ShapeNodeStyle", "Windows.UI.Xaml.Style");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_56_Diagram_ShapeNodeStyle);
                    member.Setter = new Setter(set_56_Diagram_ShapeNodeStyle);
                    break;
                case "IxvoTran.Diagramming.Diagram.TableNodeStyle":
                    // Member Name: TableNodeStyle
                    XamlUserType userType57 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "TableNodeStyle", "Windows.UI.Xaml.Style");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_57_Diagram_TableNodeStyle);
                    member.Setter = new Setter(set_57_Diagram_TableNodeStyle);
                    break;
                case "IxvoTran.Diagramming.Diagram.ContainerNodeStyle":
                    // Member Name: ContainerNodeStyle
                    XamlUserType userType58 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ContainerNodeStyle", "Windows.UI.Xaml.Style");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_58_Diagram_ContainerNodeStyle);
                    member.Setter = new Setter(set_58_Diagram_ContainerNodeStyle);
                    break;
                case "IxvoTran.Diagramming.Diagram.TreeViewNodeStyle":
                    // Member Name: TreeViewNodeStyle
                    XamlUserType userType59 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "TreeViewNodeStyle", "Windows.UI.Xaml.Style");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_59_Diagram_TreeViewNodeStyle);
                    member.Setter = new Setter(set_59_Diagram_TreeViewNodeStyle);
                    break;
                case "IxvoTran.Diagramming.Diagram.DiagramLinkStyle":
                    // Member Name: DiagramLinkStyle
                    XamlUserType userType60 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "DiagramLinkStyle", "Windows.UI.Xaml.Style");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_60_Diagram_DiagramLinkStyle);
                    member.Setter = new Setter(set_60_Diagram_DiagramLinkStyle);
                    break;
                case "IxvoTran.Diagramming.Diagram.Viewport":
                    // Member Name: Viewport
                    XamlUserType userType61 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "Viewport", "Windows.Foundation.Rect");
                    member.Getter = new Getter(get_61_Diagram_Viewport);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.Diagram.OverrideCursor":
                    // Member Name: OverrideCursor
                    XamlUserType userType62 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "OverrideCursor", "Windows.UI.Core.CoreCursor");
                    member.Getter = new Getter(get_62_Diagram_OverrideCursor);
                    member.Setter = new Setter(set_62_Diagram_OverrideCursor);
                    break;
                case "IxvoTran.Diagramming.Diagram.Interaction":
                    // Member Name: Interaction
                    XamlUserType userType63 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "Interaction", "IxvoTran.Diagramming.DiagramInteraction");
                    member.Getter = new Getter(get_63_Diagram_Interaction);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.Diagram.DefaultShape":
                    // Member Name: DefaultShape
                    XamlUserType userType64 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "DefaultShape", "String");
                    member.Getter = new Getter(get_64_Diagram_DefaultShape);
                    member.Setter = new Setter(set_64_Diagram_DefaultShape);
                    break;
                case "IxvoTran.Diagramming.Diagram.Selection":
                    // Member Name: Selection
                    XamlUserType userType65 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "Selection", "IxvoTran.Diagramming.DiagramItemCollection");
                    member.Getter = new Getter(get_65_Diagram_Selection);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.Diagram.ActiveItem":
                    // Member Name: ActiveItem
                    XamlUserType userType66 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ActiveItem", "IxvoTran.Diagramming.DiagramItem");
                    member.Getter = new Getter(get_66_Diagram_ActiveItem);
                    member.Setter = new Setter(set_66_Diagram_ActiveItem);
                    break;
                case "IxvoTran.Diagramming.Diagram.LinkHeadShape":
                    // Member Name: LinkHeadShape
                    XamlUserType userType67 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "LinkHeadShape", "String");
                    member.Getter = new Getter(get_67_Diagram_LinkHeadShape);
                    member.Setter = new Setter(set_67_Diagram_LinkHeadShape);
                    break;
                case "IxvoTran.Diagramming.Diagram.LinkBaseShape":
                    // Member Name: LinkBaseShape
                    XamlUserType userType68 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "LinkBaseShape", "String");
                    member.Getter = new Getter(get_68_Diagram_LinkBaseShape);
                    member.Setter = new Setter(set_68_Diagram_LinkBaseShape);
                    break;
                case "IxvoTran.Diagramming.Diagram.LinkIntermediateShape":
                    // Member Name: LinkIntermediateShape
                    XamlUserType userType69 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "LinkIntermediateShape", "String");
                    member.Getter = new Getter(get_69_Diagram_LinkIntermediateShape);
                    member.Setter = new Setter(set_69_Diagram_LinkIntermediateShape);
                    break;
                case "IxvoTran.Diagramming.Diagram.LinkHeadShapeSize":
                    // Member Name: LinkHeadShapeSize
                    XamlUserType userType70 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "LinkHeadShapeSize", "Double");
                    member.Getter = new Getter(get_70_Diagram_LinkHeadShapeSize);
                    member.Setter = new Setter(set_70_Diagram_LinkHeadShapeSize);
                    break;
                case "IxvoTran.Diagramming.Diagram.LinkBaseShapeSize":
                    // Member Name: LinkBaseShapeSize
                    XamlUserType userType71 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "LinkBaseShapeSize", "Double");
                    member.Getter = new Getter(get_71_Diagram_LinkBaseShapeSize);
                    member.Setter = new Setter(set_71_Diagram_LinkBaseShapeSize);
                    break;
                case "IxvoTran.Diagramming.Diagram.LinkIntermediateShapeSize":
                    // Member Name: LinkIntermediateShapeSize
                    XamlUserType userType72 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "LinkIntermediateShapeSize", "Double");
                    member.Getter = new Getter(get_72_Diagram_LinkIntermediateShapeSize);
                    member.Setter = new Setter(set_72_Diagram_LinkIntermediateShapeSize);
                    break;
                case "IxvoTran.Diagramming.Diagram.LinkBrush":
                    // Member Name: LinkBrush
                    XamlUserType userType73 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "LinkBrush", "Windows.UI.Xaml.Media.Brush");
                    member.Getter = new Getter(get_73_Diagram_LinkBrush);
                    member.Setter = new Setter(set_73_Diagram_LinkBrush);
                    break;
                case "IxvoTran.Diagramming.Diagram.BackBrush":
                    // Member Name: BackBrush
                    XamlUserType userType74 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "BackBrush", "Windows.UI.Xaml.Media.Brush");
                    member.Getter = new Getter(get_74_Diagram_BackBrush);
                    member.Setter = new Setter(set_74_Diagram_BackBrush);
                    break;
                case "IxvoTran.Diagramming.Diagram.LinkPen":
                    // Member Name: LinkPen
                    XamlUserType userType75 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "LinkPen", "IxvoTran.Diagramming.DiagramPen");
                    member.Getter = new Getter(get_75_Diagram_LinkPen);
                    member.Setter = new Setter(set_75_Diagram_LinkPen);
                    break;
                case "IxvoTran.Diagramming.Diagram.AlignToGrid":
                    // Member Name: AlignToGrid
                    XamlUserType userType76 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "AlignToGrid", "Boolean");
                    member.Getter = new Getter(get_76_Diagram_AlignToGrid);
                    member.Setter = new Setter(set_76_Diagram_AlignToGrid);
                    break;
                case "IxvoTran.Diagramming.Diagram.Layers":
                    // Member Name: Layers
                    XamlUserType userType77 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "Layers", "System.Collections.Generic.IList<IxvoTran.Diagramming.Layer>");
                    member.Getter = new Getter(get_77_Diagram_Layers);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.Layer.ZIndex":
                    // Member Name: ZIndex
                    XamlUserType userType78 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Layer");
                    member = new XamlMember(this, "ZIndex", "Int32");
                    member.Getter = new Getter(get_78_Layer_ZIndex);
                    member.Setter = new Setter(set_78_Layer_ZIndex);
                    break;
                case "IxvoTran.Diagramming.Layer.Visible":
                    // Member Name: Visible
                    XamlUserType userType79 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Layer");
                    member = new XamlMember(this, "Visible", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_79_Layer_Visible);
                    member.Setter = new Setter(set_79_Layer_Visible);
                    break;
                case "IxvoTran.Diagramming.Layer.Locked":
                    // Member Name: Locked
                    XamlUserType userType80 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Layer");
                    member = new XamlMember(this, "Locked", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_80_Layer_Locked);
                    member.Setter = new Setter(set_80_Layer_Locked);
                    break;
                case "IxvoTran.Diagramming.Layer.Title":
                    // Member Name: Title
                    XamlUserType userType81 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Layer");
                    member = new XamlMember(this, "Title", "String");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_81_Layer_Title);
                    member.Setter = new Setter(set_81_Layer_Title);
                    break;
                case "IxvoTran.Diagramming.Layer.Active":
                    // Member Name: Active
                    XamlUserType userType82 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Layer");
                    member = new XamlMember(this, "Active", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_82_Layer_Active);
                    member.Setter = new Setter(set_82_Layer_Active);
                    break;
                case "IxvoTran.Diagramming.Layer.Diagram":
                    // Member Name: Diagram
                    XamlUserType userType83 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Layer");
                    member = new XamlMember(this, "Diagram", "IxvoTran.Diagramming.Diagram");
                    member.Getter = new Getter(get_83_Layer_Diagram);
                    member.Setter = new Setter(set_83_Layer_Diagram);
                    break;
                case "IxvoTran.Diagramming.Diagram.ActiveLayer":
                    // Member Name: ActiveLayer
                    XamlUserType userType84 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ActiveLayer", "Int32");
                    member.Getter = new Getter(get_84_Diagram_ActiveLayer);
                    member.Setter = new Setter(set_84_Diagram_ActiveLayer);
                    break;
                case "IxvoTran.Diagramming.Diagram.ShowGrid":
                    // Member Name: ShowGrid
                    XamlUserType userType85 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ShowGrid", "Boolean");
                    member.Getter = new Getter(get_85_Diagram_ShowGrid);
                    member.Setter = new Setter(set_85_Diagram_ShowGrid);
                    break;
                case "IxvoTran.Diagramming.Diagram.GridColor":
                    // Member Name: GridColor
                    XamlUserType userType86 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "GridColor", "Windows.UI.Color");
                    member.Getter = new Getter(get_86_Diagram_GridColor);
                    member.Setter = new Setter(set_86_Diagram_GridColor);
                    break;
                case "IxvoTran.Diagramming.Diagram.GridSizeX":
                    // Member Name: GridSizeX
                    XamlUserType userType87 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "GridSizeX", "Double");
                    member.Getter = new Getter(get_87_Diagram_GridSizeX);
                    member.Setter = new Setter(set_87_Diagram_GridSizeX);
                    break;
                case "IxvoTran.Diagramming.Diagram.GridSizeY":
                    // Member Name: GridSizeY
                    XamlUserType userType88 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "GridSizeY", "Double");
                    member.Getter = new Getter(get_88_Diagram_GridSizeY);
                    member.Setter = new Setter(set_88_Diagram_GridSizeY);
                    break;
                case "IxvoTran.Diagramming.Diagram.GridOffsetX":
                    // Member Name: GridOffsetX
                    XamlUserType userType89 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "GridOffsetX", "Double");
                    member.Getter = new Getter(get_89_Diagram_GridOffsetX);
                    member.Setter = new Setter(set_89_Diagram_GridOffsetX);
                    break;
                case "IxvoTran.Diagramming.Diagram.GridOffsetY":
                    // Member Name: GridOffsetY
                    XamlUserType userType90 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "GridOffsetY", "Double");
                    member.Getter = new Getter(get_90_Diagram_GridOffsetY);
                    member.Setter = new Setter(set_90_Diagram_GridOffsetY);
                    break;
                case "IxvoTran.Diagramming.Diagram.GridStyle":
                    // Member Name: GridStyle
                    XamlUserType userType91 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "GridStyle", "IxvoTran.Diagramming.GridStyle");
                    member.Getter = new Getter(get_91_Diagram_GridStyle);
                    member.Setter = new Setter(set_91_Diagram_GridStyle);
                    break;
                case "IxvoTran.Diagramming.Diagram.ShowAnchors":
                    // Member Name: ShowAnchors
                    XamlUserType userType92 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ShowAnchors", "Boolean");
                    member.Getter = new Getter(get_92_Diagram_ShowAnchors);
                    member.Setter = new Setter(set_92_Diagram_ShowAnchors);
                    break;
                case "IxvoTran.Diagramming.Diagram.Behavior":
                    // Member Name: Behavior
                    XamlUserType userType93 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "Behavior", "IxvoTran.Diagramming.DiagramBehavior");
                    member.Getter = new Getter(get_93_Diagram_Behavior);
                    member.Setter = new Setter(set_93_Diagram_Behavior);
                    break;
                case "IxvoTran.Diagramming.Diagram.CustomBehavior":
                    // Member Name: CustomBehavior
                    XamlUserType userType94 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "CustomBehavior", "IxvoTran.Diagramming.DiagramBehavior");
                    member.Getter = new Getter(get_94_Diagram_CustomBehavior);
                    member.Setter = new Setter(set_94_Diagram_CustomBehavior);
                    break;
                case "IxvoTran.Diagramming.Diagram.AllowInplaceEdit":
                    // Member Name: AllowInplaceEdit
                    XamlUserType userType95 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "AllowInplaceEdit", "Boolean");
                    member.Getter = new Getter(get_95_Diagram_AllowInplaceEdit);
                    member.Setter = new Setter(set_95_Diagram_AllowInplaceEdit);
                    break;
                case "IxvoTran.Diagramming.Diagram.InplaceEditAcceptOnEnter":
                    // Member Name: InplaceEditAcceptOnEnter
                    XamlUserType userType96 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "InplaceEditAcceptOnEnter", "Boolean");
                    member.Getter = new Getter(get_96_Diagram_InplaceEditAcceptOnEnter);
                    member.Setter = new Setter(set_96_Diagram_InplaceEditAcceptOnEnter);
                    break;
                case "IxvoTran.Diagramming.Diagram.DelKeyAction":
                    // Member Name: DelKeyAction
                    XamlUserType userType97 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "DelKeyAction", "IxvoTran.Diagramming.DelKeyAction");
                    member.Getter = new Getter(get_97_Diagram_DelKeyAction);
                    member.Setter = new Setter(set_97_Diagram_DelKeyAction);
                    break;
                case "IxvoTran.Diagramming.Diagram.AutoAlignNodes":
                    // Member Name: AutoAlignNodes
                    XamlUserType userType98 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "AutoAlignNodes", "Boolean");
                    member.Getter = new Getter(get_98_Diagram_AutoAlignNodes);
                    member.Setter = new Setter(set_98_Diagram_AutoAlignNodes);
                    break;
                case "IxvoTran.Diagramming.Diagram.AutoAlignDistance":
                    // Member Name: AutoAlignDistance
                    XamlUserType userType99 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "AutoAlignDistance", "Double");
                    member.Getter = new Getter(get_99_Diagram_AutoAlignDistance);
                    member.Setter = new Setter(set_99_Diagram_AutoAlignDistance);
                    break;
                case "IxvoTran.Diagramming.Diagram.InplaceEditCancelOnEsc":
                    // Member Name: InplaceEditCancelOnEsc
                    XamlUserType userType100 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "InplaceEditCancelOnEsc", "Boolean");
                    member.Getter = new Getter(get_100_Diagram_InplaceEditCancelOnEsc);
                    member.Setter = new Setter(set_100_Diagram_InplaceEditCancelOnEsc);
                    break;
                case "IxvoTran.Diagramming.Diagram.Items":
                    // Member Name: Items
                    XamlUserType userType101 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "Items", "IxvoTran.Diagramming.DiagramItemCollection");
                    member.Getter = new Getter(get_101_Diagram_Items);
                    member.Setter = new Setter(set_101_Diagram_Items);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.IsMouseOver":
                    // Member Name: IsMouseOver
                    XamlUserType userType102 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "IsMouseOver", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_102_DiagramItem_IsMouseOver);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.DiagramItem.IsMouseDown":
                    // Member Name: IsMouseDown
                    XamlUserType userType103 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "IsMouseDown", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_103_DiagramItem_IsMouseDown);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.DiagramItem.AutoCaptureMouse":
                    // Member Name: AutoCaptureMouse
                    XamlUserType userType104 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "AutoCaptureMouse", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_104_DiagramItem_AutoCaptureMouse);
                    member.Setter = new Setter(set_104_DiagramItem_AutoCaptureMouse);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.Brush":
                    // Member Name: Brush
                    XamlUserType userType105 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "Brush", "Windows.UI.Xaml.Media.Brush");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_105_DiagramItem_Brush);
                    member.Setter = new Setter(set_105_DiagramItem_Brush);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.Stroke":
                    // Member Name: Stroke
                    XamlUserType userType106 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "Stroke", "Windows.UI.Xaml.Media.Brush");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_106_DiagramItem_Stroke);
                    member.Setter = new Setter(set_106_DiagramItem_Stroke);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.StrokeMiterLimit":
                    // Member Name: StrokeMiterLimit
                    XamlUserType userType107 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "StrokeMiterLimit", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_107_DiagramItem_StrokeMiterLimit);
                    member.Setter = new Setter(set_107_DiagramItem_StrokeMiterLimit);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.StrokeThickness":
                    // Member Name: StrokeThickness
                    XamlUserType userType108 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "StrokeThickness", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_108_DiagramItem_StrokeThickness);
                    member.Setter = new Setter(set_108_DiagramItem_StrokeThickness);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.StrokeStartLineCap":
                    // Member Name: StrokeStartLineCap
                    XamlUserType userType109 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "StrokeStartLineCap", "Windows.UI.Xaml.Media.PenLineCap");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_109_DiagramItem_StrokeStartLineCap);
                    member.Setter = new Setter(set_109_DiagramItem_StrokeStartLineCap);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.StrokeEndLineCap":
                    // Member Name: StrokeEndLineCap
                    XamlUserType userType110 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "StrokeEndLineCap", "Windows.UI.Xaml.Media.PenLineCap");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_110_DiagramItem_StrokeEndLineCap);
                    member.Setter = new Setter(set_110_DiagramItem_StrokeEndLineCap);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.StrokeLineJoin":
                    // Member Name: StrokeLineJoin
                    XamlUserType userType111 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "StrokeLineJoin", "Windows.UI.Xaml.Media.PenLineJoin");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_111_DiagramItem_StrokeLineJoin);
                    member.Setter = new Setter(set_111_DiagramItem_StrokeLineJoin);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.StrokeDashOffset":
                    // Member Name: StrokeDashOffset
                    XamlUserType userType112 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "StrokeDashOffset", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_112_DiagramItem_StrokeDashOffset);
                    member.Setter = new Setter(set_112_DiagramItem_StrokeDashOffset);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.StrokeDashCap":
                    // Member Name: StrokeDashCap
                    XamlUserType userType113 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "StrokeDashCap", "Windows.UI.Xaml.Media.PenLineCap");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_113_DiagramItem_StrokeDashCap);
                    member.Setter = new Setter(set_113_DiagramItem_StrokeDashCap);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.StrokeDashArray":
                    // Member Name: StrokeDashArray
                    XamlUserType userType114 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "StrokeDashArray", "Windows.UI.Xaml.Media.DoubleCollection");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_114_DiagramItem_StrokeDashArray);
                    member.Setter = new Setter(set_114_DiagramItem_StrokeDashArray);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.TextBrush":
                    // Member Name: TextBrush
                    XamlUserType userType115 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "TextBrush", "Windows.UI.Xaml.Media.Brush");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_115_DiagramItem_TextBrush);
                    member.Setter = new Setter(set_115_DiagramItem_TextBrush);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.HyperLink":
                    // Member Name: HyperLink
                    XamlUserType userType116 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "HyperLink", "String");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_116_DiagramItem_HyperLink);
                    member.Setter = new Setter(set_116_DiagramItem_HyperLink);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.Diagram":
                    // Member Name: Diagram
                    XamlUserType userType117 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "Diagram", "IxvoTran.Diagramming.Diagram");
                    member.Getter = new Getter(get_117_DiagramItem_Diagram);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.DiagramItem.Id":
                    // Member Name: Id
                    XamlUserType userType118 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "Id", "Object");
                    member.Getter = new Getter(get_118_DiagramItem_Id);
                    member.Setter = new Setter(set_118_DiagramItem_Id);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.Visible":
                    // Member Name: Visible
                    XamlUserType userType119 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "Visible", "Boolean");
                    member.Getter = new Getter(get_119_DiagramItem_Visible);
                    member.Setter = new Setter(set_119_DiagramItem_Visible);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.ToolTip":
                    // Member Name: ToolTip
                    XamlUserType userType120 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "ToolTip", "Object");
                    member.Getter = new Getter(get_120_DiagramItem_ToolTip);
                    member.Setter = new Setter(set_120_DiagramItem_ToolTip);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.IgnoreLayout":
                    // Member Name: IgnoreLayout
                    XamlUserType userType121 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "IgnoreLayout", "Boolean");
                    member.Getter = new Getter(get_121_DiagramItem_IgnoreLayout);
                    member.Setter = new Setter(set_121_DiagramItem_IgnoreLayout);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.Selected":
                    // Member Name: Selected
                    XamlUserType userType122 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "Selected", "Boolean");
                    member.Getter = new Getter(get_122_DiagramItem_Selected);
                    member.Setter = new Setter(set_122_DiagramItem_Selected);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.Locked":
                    // Member Name: Locked
                    XamlUserType userType123 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "Locked", "Boolean");
                    member.Getter = new Getter(get_123_DiagramItem_Locked);
                    member.Setter = new Setter(set_123_DiagramItem_Locked);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.LayoutTraits":
                    // Member Name: LayoutTraits
                    XamlUserType userType124 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "LayoutTraits", "IxvoTran.Diagramming.LayoutTrait");
                    member.Getter = new Getter(get_124_DiagramItem_LayoutTraits);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.DiagramItem.Weight":
                    // Member Name: Weight
                    XamlUserType userType125 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "Weight", "Double");
                    member.Getter = new Getter(get_125_DiagramItem_Weight);
                    member.Setter = new Setter(set_125_DiagramItem_Weight);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.HandlesStyle":
                    // Member Name: HandlesStyle
                    XamlUserType userType126 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "HandlesStyle", "IxvoTran.Diagramming.HandlesStyle");
                    member.Getter = new Getter(get_126_DiagramItem_HandlesStyle);
                    member.Setter = new Setter(set_126_DiagramItem_HandlesStyle);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.ZIndex":
                    // Member Name: ZIndex
                    XamlUserType userType127 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "ZIndex", "Int32");
                    member.Getter = new Getter(get_127_DiagramItem_ZIndex);
                    member.Setter = new Setter(set_127_DiagramItem_ZIndex);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.LayerIndex":
                    // Member Name: LayerIndex
                    XamlUserType userType128 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "LayerIndex", "Int32");
                    member.Getter = new Getter(get_128_DiagramItem_LayerIndex);
                    member.Setter = new Setter(set_128_DiagramItem_LayerIndex);
                    break;
                case "IxvoTran.Diagramming.DiagramItem.RuntimeIndex":
                    // Member Name: RuntimeIndex
                    XamlUserType userType129 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramItem");
                    member = new XamlMember(this, "RuntimeIndex", "Int32");
                    member.Getter = new Getter(get_129_DiagramItem_RuntimeIndex);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.Diagram.ShapeBrush":
                    // Member Name: ShapeBrush
                    XamlUserType userType130 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ShapeBrush", "Windows.UI.Xaml.Media.Brush");
                    member.Getter = new Getter(get_130_Diagram_ShapeBrush);
                    member.Setter = new Setter(set_130_Diagram_ShapeBrush);
                    break;
                case "IxvoTran.Diagramming.Diagram.ShapePen":
                    // Member Name: ShapePen
                    XamlUserType userType131 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ShapePen", "IxvoTran.Diagramming.DiagramPen");
                    member.Getter = new Getter(get_131_Diagram_ShapePen);
                    member.Setter = new Setter(set_131_Diagram_ShapePen);
                    break;
                case "IxvoTran.Diagramming.Diagram.LinkShape":
                    // Member Name: LinkShape
                    XamlUserType userType132 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "LinkShape", "IxvoTran.Diagramming.LinkShapeKind");
                    member.Getter = new Getter(get_132_Diagram_LinkShape);
                    member.Setter = new Setter(set_132_Diagram_LinkShape);
                    break;
                case "IxvoTran.Diagramming.Diagram.LinkSegments":
                    // Member Name: LinkSegments
                    XamlUserType userType133 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "LinkSegments", "Int32");
                    member.Getter = new Getter(get_133_Diagram_LinkSegments);
                    member.Setter = new Setter(set_133_Diagram_LinkSegments);
                    break;
                case "IxvoTran.Diagramming.Diagram.LinkCrossings":
                    // Member Name: LinkCrossings
                    XamlUserType userType134 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "LinkCrossings", "IxvoTran.Diagramming.LinkCrossingsKind");
                    member.Getter = new Getter(get_134_Diagram_LinkCrossings);
                    member.Setter = new Setter(set_134_Diagram_LinkCrossings);
                    break;
                case "IxvoTran.Diagramming.Diagram.CrossingRadius":
                    // Member Name: CrossingRadius
                    XamlUserType userType135 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "CrossingRadius", "Double");
                    member.Getter = new Getter(get_135_Diagram_CrossingRadius);
                    member.Setter = new Setter(set_135_Diagram_CrossingRadius);
                    break;
                case "IxvoTran.Diagramming.Diagram.RouteLinks":
                    // Member Name: RouteLinks
                    XamlUserType userType136 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "RouteLinks", "Boolean");
                    member.Getter = new Getter(get_136_Diagram_RouteLinks);
                    member.Setter = new Setter(set_136_Diagram_RouteLinks);
                    break;
                case "IxvoTran.Diagramming.Diagram.LinkRouter":
                    // Member Name: LinkRouter
                    XamlUserType userType137 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "LinkRouter", "IxvoTran.Diagramming.LinkRouter");
                    member.Getter = new Getter(get_137_Diagram_LinkRouter);
                    member.Setter = new Setter(set_137_Diagram_LinkRouter);
                    break;
                case "IxvoTran.Diagramming.Diagram.DefaultControlType":
                    // Member Name: DefaultControlType
                    XamlUserType userType138 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "DefaultControlType", "Windows.UI.Xaml.Interop.TypeName");
                    member.Getter = new Getter(get_138_Diagram_DefaultControlType);
                    member.Setter = new Setter(set_138_Diagram_DefaultControlType);
                    break;
                case "IxvoTran.Diagramming.Diagram.Links":
                    // Member Name: Links
                    XamlUserType userType139 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "Links", "System.Collections.Generic.IList<IxvoTran.Diagramming.DiagramLink>");
                    member.Getter = new Getter(get_139_Diagram_Links);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.DiagramLink.Labels":
                    // Member Name: Labels
                    XamlUserType userType140 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "Labels", "System.Collections.Generic.IList<IxvoTran.Diagramming.LinkLabel>");
                    member.Getter = new Getter(get_140_DiagramLink_Labels);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.LinkLabel.Link":
                    // Member Name: Link
                    XamlUserType userType141 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.LinkLabel");
                    member = new XamlMember(this, "Link", "IxvoTran.Diagramming.DiagramLink");
                    member.Getter = new Getter(get_141_LinkLabel_Link);
                    member.Setter = new Setter(set_141_LinkLabel_Link);
                    break;
                case "IxvoTran.Diagramming.LinkLabel.Text":
                    // Member Name: Text
                    XamlUserType userType142 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.LinkLabel");
                    member = new XamlMember(this, "Text", "String");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_142_LinkLabel_Text);
                    member.Setter = new Setter(set_142_LinkLabel_Text);
                    break;
                case "IxvoTran.Diagramming.LinkLabel.RelativeTo":
                    // Member Name: RelativeTo
                    XamlUserType userType143 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.LinkLabel");
                    member = new XamlMember(this, "RelativeTo", "IxvoTran.Diagramming.LabelRelativePosition");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_143_LinkLabel_RelativeTo);
                    member.Setter = new Setter(set_143_LinkLabel_RelativeTo);
                    break;
                case "IxvoTran.Diagramming.LinkLabel.Index":
                    // Member Name: Index
                    XamlUserType userType144 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.LinkLabel");
                    member = new XamlMember(this, "Index", "Int32");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_144_LinkLabel_Index);
                    member.Setter = new Setter(set_144_LinkLabel_Index);
                    break;
                case "IxvoTran.Diagramming.LinkLabel.HorizontalOffset":
                    // Member Name: HorizontalOffset
                    XamlUserType userType145 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.LinkLabel");
                    member = new XamlMember(this, "HorizontalOffset", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_145_LinkLabel_HorizontalOffset);
                    member.Setter = new Setter(set_145_LinkLabel_HorizontalOffset);
                    break;
                case "IxvoTran.Diagramming.LinkLabel.VerticalOffset":
                    // Member Name: VerticalOffset
                    XamlUserType userType146 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.LinkLabel");
                    member = new XamlMember(this, "VerticalOffset", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_146_LinkLabel_VerticalOffset);
                    member.Setter = new Setter(set_146_LinkLabel_VerticalOffset);
                    break;
                case "IxvoTran.Diagramming.LinkLabel.EnableWrap":
                    // Member Name: EnableWrap
                    XamlUserType userType147 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.LinkLabel");
                    member = new XamlMember(this, "EnableWrap", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_147_LinkLabel_EnableWrap);
                    member.Setter = new Setter(set_147_LinkLabel_EnableWrap);
                    break;
                case "IxvoTran.Diagramming.LinkLabel.AutoArrange":
                    // Member Name: AutoArrange
                    XamlUserType userType148 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.LinkLabel");
                    member = new XamlMember(this, "AutoArrange", "Boolean");
                    member.Getter = new Getter(get_148_LinkLabel_AutoArrange);
                    member.Setter = new Setter(set_148_LinkLabel_AutoArrange);
                    break;
                case "IxvoTran.Diagramming.LinkLabel.Brush":
                    // Member Name: Brush
                    XamlUserType userType149 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.LinkLabel");
                    member = new XamlMember(this, "Brush", "Windows.UI.Xaml.Media.Brush");
                    member.Getter = new Getter(get_149_LinkLabel_Brush);
                    member.Setter = new Setter(set_149_LinkLabel_Brush);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.HeadBrush":
                    // Member Name: HeadBrush
                    XamlUserType userType150 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "HeadBrush", "Windows.UI.Xaml.Media.Brush");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_150_DiagramLink_HeadBrush);
                    member.Setter = new Setter(set_150_DiagramLink_HeadBrush);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.BaseBrush":
                    // Member Name: BaseBrush
                    XamlUserType userType151 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "BaseBrush", "Windows.UI.Xaml.Media.Brush");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_151_DiagramLink_BaseBrush);
                    member.Setter = new Setter(set_151_DiagramLink_BaseBrush);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.IntermediateBrush":
                    // Member Name: IntermediateBrush
                    XamlUserType userType152 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "IntermediateBrush", "Windows.UI.Xaml.Media.Brush");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_152_DiagramLink_IntermediateBrush);
                    member.Setter = new Setter(set_152_DiagramLink_IntermediateBrush);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.Text":
                    // Member Name: Text
                    XamlUserType userType153 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "Text", "String");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_153_DiagramLink_Text);
                    member.Setter = new Setter(set_153_DiagramLink_Text);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.HeadStroke":
                    // Member Name: HeadStroke
                    XamlUserType userType154 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "HeadStroke", "Windows.UI.Xaml.Media.Brush");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_154_DiagramLink_HeadStroke);
                    member.Setter = new Setter(set_154_DiagramLink_HeadStroke);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.HeadStrokeThickness":
                    // Member Name: HeadStrokeThickness
                    XamlUserType userType155 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "HeadStrokeThickness", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_155_DiagramLink_HeadStrokeThickness);
                    member.Setter = new Setter(set_155_DiagramLink_HeadStrokeThickness);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.AllowMoveStart":
                    // Member Name: AllowMoveStart
                    XamlUserType userType156 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "AllowMoveStart", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_156_DiagramLink_AllowMoveStart);
                    member.Setter = new Setter(set_156_DiagramLink_AllowMoveStart);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.AllowMoveEnd":
                    // Member Name: AllowMoveEnd
                    XamlUserType userType157 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "AllowMoveEnd", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_157_DiagramLink_AllowMoveEnd);
                    member.Setter = new Setter(set_157_DiagramLink_AllowMoveEnd);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.Shape":
                    // Member Name: Shape
                    XamlUserType userType158 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "Shape", "IxvoTran.Diagramming.LinkShapeKind");
                    member.Getter = new Getter(get_158_DiagramLink_Shape);
                    member.Setter = new Setter(set_158_DiagramLink_Shape);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.Origin":
                    // Member Name: Origin
                    XamlUserType userType159 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "Origin", "IxvoTran.Diagramming.DiagramNode");
                    member.Getter = new Getter(get_159_DiagramLink_Origin);
                    member.Setter = new Setter(set_159_DiagramLink_Origin);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.Destination":
                    // Member Name: Destination
                    XamlUserType userType160 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "Destination", "IxvoTran.Diagramming.DiagramNode");
                    member.Getter = new Getter(get_160_DiagramLink_Destination);
                    member.Setter = new Setter(set_160_DiagramLink_Destination);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.ControlPoints":
                    // Member Name: ControlPoints
                    XamlUserType userType161 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "ControlPoints", "Windows.UI.Xaml.Media.PointCollection");
                    member.Getter = new Getter(get_161_DiagramLink_ControlPoints);
                    member.Setter = new Setter(set_161_DiagramLink_ControlPoints);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.Dynamic":
                    // Member Name: Dynamic
                    XamlUserType userType162 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "Dynamic", "Boolean");
                    member.Getter = new Getter(get_162_DiagramLink_Dynamic);
                    member.Setter = new Setter(set_162_DiagramLink_Dynamic);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.DestinationAnchor":
                    // Member Name: DestinationAnchor
                    XamlUserType userType163 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "DestinationAnchor", "Int32");
                    member.Getter = new Getter(get_163_DiagramLink_DestinationAnchor);
                    member.Setter = new Setter(set_163_DiagramLink_DestinationAnchor);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.OriginAnchor":
                    // Member Name: OriginAnchor
                    XamlUserType userType164 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "OriginAnchor", "Int32");
                    member.Getter = new Getter(get_164_DiagramLink_OriginAnchor);
                    member.Setter = new Setter(set_164_DiagramLink_OriginAnchor);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.StartPoint":
                    // Member Name: StartPoint
                    XamlUserType userType165 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "StartPoint", "Windows.Foundation.Point");
                    member.Getter = new Getter(get_165_DiagramLink_StartPoint);
                    member.Setter = new Setter(set_165_DiagramLink_StartPoint);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.EndPoint":
                    // Member Name: EndPoint
                    XamlUserType userType166 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "EndPoint", "Windows.Foundation.Point");
                    member.Getter = new Getter(get_166_DiagramLink_EndPoint);
                    member.Setter = new Setter(set_166_DiagramLink_EndPoint);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.HeadShape":
                    // Member Name: HeadShape
                    XamlUserType userType167 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "HeadShape", "String");
                    member.Getter = new Getter(get_167_DiagramLink_HeadShape);
                    member.Setter = new Setter(set_167_DiagramLink_HeadShape);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.BaseShape":
                    // Member Name: BaseShape
                    XamlUserType userType168 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "BaseShape", "String");
                    member.Getter = new Getter(get_168_DiagramLink_BaseShape);
                    member.Setter = new Setter(set_168_DiagramLink_BaseShape);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.IntermediateShape":
                    // Member Name: IntermediateShape
                    XamlUserType userType169 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "IntermediateShape", "String");
                    member.Getter = new Getter(get_169_DiagramLink_IntermediateShape);
                    member.Setter = new Setter(set_169_DiagramLink_IntermediateShape);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.HeadShapeSize":
                    // Member Name: HeadShapeSize
                    XamlUserType userType170 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "HeadShapeSize", "Double");
                    member.Getter = new Getter(get_170_DiagramLink_HeadShapeSize);
                    member.Setter = new Setter(set_170_DiagramLink_HeadShapeSize);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.BaseShapeSize":
                    // Member Name: BaseShapeSize
                    XamlUserType userType171 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "BaseShapeSize", "Double");
                    member.Getter = new Getter(get_171_DiagramLink_BaseShapeSize);
                    member.Setter = new Setter(set_171_DiagramLink_BaseShapeSize);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.IntermediateShapeSize":
                    // Member Name: IntermediateShapeSize
                    XamlUserType userType172 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "IntermediateShapeSize", "Double");
                    member.Getter = new Getter(get_172_DiagramLink_IntermediateShapeSize);
                    member.Setter = new Setter(set_172_DiagramLink_IntermediateShapeSize);
                    break;
                case "IxvoTran.Diagramming.DiagramLink._TextBlock":
                    // Member Name: _TextBlock
                    XamlUserType userType173 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "_TextBlock", "Windows.UI.Xaml.Controls.TextBlock");
                    member.Getter = new Getter(get_173_DiagramLink_TextBlock);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.DiagramLink.SegmentCount":
                    // Member Name: SegmentCount
                    XamlUserType userType174 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "SegmentCount", "Int32");
                    member.Getter = new Getter(get_174_DiagramLink_SegmentCount);
                    member.Setter = new Setter(set_174_DiagramLink_SegmentCount);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.IsConnected":
                    // Member Name: IsConnected
                    XamlUserType userType175 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "IsConnected", "Boolean");
                    member.Getter = new Getter(get_175_DiagramLink_IsConnected);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.DiagramLink.AutoRoute":
                    // Member Name: AutoRoute
                    XamlUserType userType176 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "AutoRoute", "Boolean");
                    member.Getter = new Getter(get_176_DiagramLink_AutoRoute);
                    member.Setter = new Setter(set_176_DiagramLink_AutoRoute);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.CascadeOrientation":
                    // Member Name: CascadeOrientation
                    XamlUserType userType177 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "CascadeOrientation", "IxvoTran.Diagramming.Orientation");
                    member.Getter = new Getter(get_177_DiagramLink_CascadeOrientation);
                    member.Setter = new Setter(set_177_DiagramLink_CascadeOrientation);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.OriginRow":
                    // Member Name: OriginRow
                    XamlUserType userType178 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "OriginRow", "Int32");
                    member.Getter = new Getter(get_178_DiagramLink_OriginRow);
                    member.Setter = new Setter(set_178_DiagramLink_OriginRow);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.DestinationRow":
                    // Member Name: DestinationRow
                    XamlUserType userType179 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "DestinationRow", "Int32");
                    member.Getter = new Getter(get_179_DiagramLink_DestinationRow);
                    member.Setter = new Setter(set_179_DiagramLink_DestinationRow);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.OriginIndex":
                    // Member Name: OriginIndex
                    XamlUserType userType180 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "OriginIndex", "Int32");
                    member.Getter = new Getter(get_180_DiagramLink_OriginIndex);
                    member.Setter = new Setter(set_180_DiagramLink_OriginIndex);
                    break;
                case "IxvoTran.Diagramming.DiagramLink.DestinationIndex":
                    // Member Name: DestinationIndex
                    XamlUserType userType181 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramLink");
                    member = new XamlMember(this, "DestinationIndex", "Int32");
                    member.Getter = new Getter(get_181_DiagramLink_DestinationIndex);
                    member.Setter = new Setter(set_181_DiagramLink_DestinationIndex);
                    break;
                case "IxvoTran.Diagramming.Diagram.Nodes":
                    // Member Name: Nodes
                    XamlUserType userType182 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "Nodes", "System.Collections.Generic.IList<IxvoTran.Diagramming.DiagramNode>");
                    member.Getter = new Getter(get_182_Diagram_Nodes);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.DiagramNode.Bounds":
                    // Member Name: Bounds
                    XamlUserType userType183 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "Bounds", "Windows.Foundation.Rect");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_183_DiagramNode_Bounds);
                    member.Setter = new Setter(set_183_DiagramNode_Bounds);
                    break;
                case "IxvoTran.Diagramming.DiagramNode.RotationAngle":
                    // Member Name: RotationAngle
                    XamlUserType userType184 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "RotationAngle", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_184_DiagramNode_RotationAngle);
                    member.Setter = new Setter(set_184_DiagramNode_RotationAngle);
                    break;
                case "IxvoTran.Diagramming.DiagramNode.MasterNode":
                    // Member Name: MasterNode
                    XamlUserType userType185 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "MasterNode", "IxvoTran.Diagramming.DiagramNode");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_185_DiagramNode_MasterNode);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.DiagramNode.ShapeOpacity":
                    // Member Name: ShapeOpacity
                    XamlUserType userType186 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "ShapeOpacity", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_186_DiagramNode_ShapeOpacity);
                    member.Setter = new Setter(set_186_DiagramNode_ShapeOpacity);
                    break;
                case "IxvoTran.Diagramming.DiagramNode.OutgoingLinks":
                    // Member Name: OutgoingLinks
                    XamlUserType userType187 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "OutgoingLinks", "System.Collections.Generic.IList<IxvoTran.Diagramming.DiagramLink>");
                    member.Getter = new Getter(get_187_DiagramNode_OutgoingLinks);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.DiagramNode.IncomingLinks":
                    // Member Name: IncomingLinks
                    XamlUserType userType188 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "IncomingLinks", "System.Collections.Generic.IList<IxvoTran.Diagramming.DiagramLink>");
                    member.Getter = new Getter(get_188_DiagramNode_IncomingLinks);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.DiagramNode.AnchorPattern":
                    // Member Name: AnchorPattern
                    XamlUserType userType189 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "AnchorPattern", "IxvoTran.Diagramming.AnchorPattern");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_189_DiagramNode_AnchorPattern);
                    member.Setter = new Setter(set_189_DiagramNode_AnchorPattern);
                    break;
                case "IxvoTran.Diagramming.DiagramNode.Expandable":
                    // Member Name: Expandable
                    XamlUserType userType190 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "Expandable", "Boolean");
                    member.Getter = new Getter(get_190_DiagramNode_Expandable);
                    member.Setter = new Setter(set_190_DiagramNode_Expandable);
                    break;
                case "IxvoTran.Diagramming.DiagramNode.Expanded":
                    // Member Name: Expanded
                    XamlUserType userType191 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "Expanded", "Boolean");
                    member.Getter = new Getter(get_191_DiagramNode_Expanded);
                    member.Setter = new Setter(set_191_DiagramNode_Expanded);
                    break;
                case "IxvoTran.Diagramming.DiagramNode.EnabledHandles":
                    // Member Name: EnabledHandles
                    XamlUserType userType192 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "EnabledHandles", "IxvoTran.Diagramming.NodeHandles");
                    member.Getter = new Getter(get_192_DiagramNode_EnabledHandles);
                    member.Setter = new Setter(set_192_DiagramNode_EnabledHandles);
                    break;
                case "IxvoTran.Diagramming.DiagramNode.Obstacle":
                    // Member Name: Obstacle
                    XamlUserType userType193 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "Obstacle", "Boolean");
                    member.Getter = new Getter(get_193_DiagramNode_Obstacle);
                    member.Setter = new Setter(set_193_DiagramNode_Obstacle);
                    break;
                case "IxvoTran.Diagramming.DiagramNode.AllowIncomingLinks":
                    // Member Name: AllowIncomingLinks
                    XamlUserType userType194 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "AllowIncomingLinks", "Boolean");
                    member.Getter = new Getter(get_194_DiagramNode_AllowIncomingLinks);
                    member.Setter = new Setter(set_194_DiagramNode_AllowIncomingLinks);
                    break;
                case "IxvoTran.Diagramming.DiagramNode.AllowOutgoingLinks":
                    // Member Name: AllowOutgoingLinks
                    XamlUserType userType195 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "AllowOutgoingLinks", "Boolean");
                    member.Getter = new Getter(get_195_DiagramNode_AllowOutgoingLinks);
                    member.Setter = new Setter(set_195_DiagramNode_AllowOutgoingLinks);
                    break;
                case "IxvoTran.Diagramming.DiagramNode.Effects":
                    // Member Name: Effects
                    XamlUserType userType196 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "Effects", "System.Collections.Generic.IList<IxvoTran.Diagramming.Effects.DiagramEffect>");
                    member.Getter = new Getter(get_196_DiagramNode_Effects);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.DiagramNode.AttachedNodes":
                    // Member Name: AttachedNodes
                    XamlUserType userType197 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "AttachedNodes", "System.Collections.Generic.ICollection<IxvoTran.Diagramming.DiagramNode>");
                    member.Getter = new Getter(get_197_DiagramNode_AttachedNodes);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.DiagramNode.Constraints":
                    // Member Name: Constraints
                    XamlUserType userType198 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "Constraints", "Windows.UI.Xaml.Media.DoubleCollection");
                    member.Getter = new Getter(get_198_DiagramNode_Constraints);
                    member.Setter = new Setter(set_198_DiagramNode_Constraints);
                    break;
                case "IxvoTran.Diagramming.DiagramNode.Container":
                    // Member Name: Container
                    XamlUserType userType199 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.DiagramNode");
                    member = new XamlMember(this, "Container", "IxvoTran.Diagramming.ContainerNode");
                    member.Getter = new Getter(get_199_DiagramNode_Container);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.Diagram.RoutingOptions":
                    // Member Name: RoutingOptions
                    XamlUserType userType200 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "RoutingOptions", "IxvoTran.Diagramming.RoutingOptions");
                    member.Getter = new Getter(get_200_Diagram_RoutingOptions);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.Diagram.TableBrush":
                    // Member Name: TableBrush
                    XamlUserType userType201 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "TableBrush", "Windows.UI.Xaml.Media.Brush");
                    member.Getter = new Getter(get_201_Diagram_TableBrush);
                    member.Setter = new Setter(set_201_Diagram_TableBrush);
                    break;
                case "IxvoTran.Diagramming.Diagram.TableCaption":
                    // Member Name: TableCaption
                    XamlUserType userType202 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "TableCaption", "String");
                    member.Getter = new Getter(get_202_Diagram_TableCaption);
                    member.Setter = new Setter(set_202_Diagram_TableCaption);
                    break;
                case "IxvoTran.Diagramming.Diagram.TableCaptionHeight":
                    // Member Name: TableCaptionHeight
                    XamlUserType userType203 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "TableCaptionHeight", "Double");
                    member.Getter = new Getter(get_203_Diagram_TableCaptionHeight);
                    member.Setter = new Setter(set_203_Diagram_TableCaptionHeight);
                    break;
                case "IxvoTran.Diagramming.Diagram.TableColumnCount":
                    // Member Name: TableColumnCount
                    XamlUserType userType204 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "TableColumnCount", "Int32");
                    member.Getter = new Getter(get_204_Diagram_TableColumnCount);
                    member.Setter = new Setter(set_204_Diagram_TableColumnCount);
                    break;
                case "IxvoTran.Diagramming.Diagram.TableColumnWidth":
                    // Member Name: TableColumnWidth
                    XamlUserType userType205 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "TableColumnWidth", "Double");
                    member.Getter = new Getter(get_205_Diagram_TableColumnWidth);
                    member.Setter = new Setter(set_205_Diagram_TableColumnWidth);
                    break;
                case "IxvoTran.Diagramming.Diagram.TableRowCount":
                    // Member Name: TableRowCount
                    XamlUserType userType206 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "TableRowCount", "Int32");
                    member.Getter = new Getter(get_206_Diagram_TableRowCount);
                    member.Setter = new Setter(set_206_Diagram_TableRowCount);
                    break;
                case "IxvoTran.Diagramming.Diagram.TableRowHeight":
                    // Member Name: TableRowHeight
                    XamlUserType userType207 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "TableRowHeight", "Double");
                    member.Getter = new Getter(get_207_Diagram_TableRowHeight);
                    member.Setter = new Setter(set_207_Diagram_TableRowHeight);
                    break;
                case "IxvoTran.Diagramming.Diagram.ContainersFoldable":
                    // Member Name: ContainersFoldable
                    XamlUserType userType208 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ContainersFoldable", "Boolean");
                    member.Getter = new Getter(get_208_Diagram_ContainersFoldable);
                    member.Setter = new Setter(set_208_Diagram_ContainersFoldable);
                    break;
                case "IxvoTran.Diagramming.Diagram.DynamicLinks":
                    // Member Name: DynamicLinks
                    XamlUserType userType209 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "DynamicLinks", "Boolean");
                    member.Getter = new Getter(get_209_Diagram_DynamicLinks);
                    member.Setter = new Setter(set_209_Diagram_DynamicLinks);
                    break;
                case "IxvoTran.Diagramming.Diagram.AutoSnapLinks":
                    // Member Name: AutoSnapLinks
                    XamlUserType userType210 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "AutoSnapLinks", "Boolean");
                    member.Getter = new Getter(get_210_Diagram_AutoSnapLinks);
                    member.Setter = new Setter(set_210_Diagram_AutoSnapLinks);
                    break;
                case "IxvoTran.Diagramming.Diagram.AutoSnapDistance":
                    // Member Name: AutoSnapDistance
                    XamlUserType userType211 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "AutoSnapDistance", "Double");
                    member.Getter = new Getter(get_211_Diagram_AutoSnapDistance);
                    member.Setter = new Setter(set_211_Diagram_AutoSnapDistance);
                    break;
                case "IxvoTran.Diagramming.Diagram.RecursiveExpand":
                    // Member Name: RecursiveExpand
                    XamlUserType userType212 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "RecursiveExpand", "Boolean");
                    member.Getter = new Getter(get_212_Diagram_RecursiveExpand);
                    member.Setter = new Setter(set_212_Diagram_RecursiveExpand);
                    break;
                case "IxvoTran.Diagramming.Diagram.NodesExpandable":
                    // Member Name: NodesExpandable
                    XamlUserType userType213 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "NodesExpandable", "Boolean");
                    member.Getter = new Getter(get_213_Diagram_NodesExpandable);
                    member.Setter = new Setter(set_213_Diagram_NodesExpandable);
                    break;
                case "IxvoTran.Diagramming.Diagram.ExpandOnIncoming":
                    // Member Name: ExpandOnIncoming
                    XamlUserType userType214 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ExpandOnIncoming", "Boolean");
                    member.Getter = new Getter(get_214_Diagram_ExpandOnIncoming);
                    member.Setter = new Setter(set_214_Diagram_ExpandOnIncoming);
                    break;
                case "IxvoTran.Diagramming.Diagram.MeasureUnit":
                    // Member Name: MeasureUnit
                    XamlUserType userType215 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "MeasureUnit", "IxvoTran.Diagramming.MeasureUnit");
                    member.Getter = new Getter(get_215_Diagram_MeasureUnit);
                    member.Setter = new Setter(set_215_Diagram_MeasureUnit);
                    break;
                case "IxvoTran.Diagramming.Diagram.ActiveItemHandlesStyle":
                    // Member Name: ActiveItemHandlesStyle
                    XamlUserType userType216 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ActiveItemHandlesStyle", "IxvoTran.Diagramming.HandlesStyle");
                    member.Getter = new Getter(get_216_Diagram_ActiveItemHandlesStyle);
                    member.Setter = new Setter(set_216_Diagram_ActiveItemHandlesStyle);
                    break;
                case "IxvoTran.Diagramming.Diagram.SelectedItemHandlesStyle":
                    // Member Name: SelectedItemHandlesStyle
                    XamlUserType userType217 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "SelectedItemHandlesStyle", "IxvoTran.Diagramming.HandlesStyle");
                    member.Getter = new Getter(get_217_Diagram_SelectedItemHandlesStyle);
                    member.Setter = new Setter(set_217_Diagram_SelectedItemHandlesStyle);
                    break;
                case "IxvoTran.Diagramming.Diagram.DisabledHandlesStyle":
                    // Member Name: DisabledHandlesStyle
                    XamlUserType userType218 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "DisabledHandlesStyle", "IxvoTran.Diagramming.HandlesStyle");
                    member.Getter = new Getter(get_218_Diagram_DisabledHandlesStyle);
                    member.Setter = new Setter(set_218_Diagram_DisabledHandlesStyle);
                    break;
                case "IxvoTran.Diagramming.Diagram.Bounds":
                    // Member Name: Bounds
                    XamlUserType userType219 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "Bounds", "Windows.Foundation.Rect");
                    member.Getter = new Getter(get_219_Diagram_Bounds);
                    member.Setter = new Setter(set_219_Diagram_Bounds);
                    break;
                case "IxvoTran.Diagramming.Diagram.DocumentPlane":
                    // Member Name: DocumentPlane
                    XamlUserType userType220 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "DocumentPlane", "IxvoTran.Diagramming.DocumentPlane");
                    member.Getter = new Getter(get_220_Diagram_DocumentPlane);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.Diagram.ExpandButtonAction":
                    // Member Name: ExpandButtonAction
                    XamlUserType userType221 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ExpandButtonAction", "IxvoTran.Diagramming.ExpandButtonActionKind");
                    member.Getter = new Getter(get_221_Diagram_ExpandButtonAction);
                    member.Setter = new Setter(set_221_Diagram_ExpandButtonAction);
                    break;
                case "IxvoTran.Diagramming.Diagram.Factory":
                    // Member Name: Factory
                    XamlUserType userType222 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "Factory", "IxvoTran.Diagramming.GridFactory");
                    member.Getter = new Getter(get_222_Diagram_Factory);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.Diagram.LaneGrid":
                    // Member Name: LaneGrid
                    XamlUserType userType223 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "LaneGrid", "IxvoTran.Diagramming.LaneGrid");
                    member.Getter = new Getter(get_223_Diagram_LaneGrid);
                    member.SetIsReadOnly();
                    break;
                case "IxvoTran.Diagramming.Diagram.ModificationStart":
                    // Member Name: ModificationStart
                    XamlUserType userType224 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ModificationStart", "Double");
                    member.Getter = new Getter(get_224_Diagram_ModificationStart);
                    member.Setter = new Setter(set_224_Diagram_ModificationStart);
                    break;
                case "IxvoTran.Diagramming.Diagram.HitTestPriority":
                    // Member Name: HitTestPriority
                    XamlUserType userType225 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "HitTestPriority", "IxvoTran.Diagramming.HitTestPriority");
                    member.Getter = new Getter(get_225_Diagram_HitTestPriority);
                    member.Setter = new Setter(set_225_Diagram_HitTestPriority);
                    break;
                case "IxvoTran.Diagramming.Diagram.ShapeHandlesStyle":
                    // Member Name: ShapeHandlesStyle
                    XamlUserType userType226 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ShapeHandlesStyle", "IxvoTran.Diagramming.HandlesStyle");
                    member.Getter = new Getter(get_226_Diagram_ShapeHandlesStyle);
                    member.Setter = new Setter(set_226_Diagram_ShapeHandlesStyle);
                    break;
                case "IxvoTran.Diagramming.Diagram.ExpandButtonPosition":
                    // Member Name: ExpandButtonPosition
                    XamlUserType userType227 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ExpandButtonPosition", "IxvoTran.Diagramming.ExpandButtonPositionMode");
                    member.Getter = new Getter(get_227_Diagram_ExpandButtonPosition);
                    member.Setter = new Setter(set_227_Diagram_ExpandButtonPosition);
                    break;
                case "IxvoTran.Diagramming.Diagram.ExpandButtonBrush":
                    // Member Name: ExpandButtonBrush
                    XamlUserType userType228 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ExpandButtonBrush", "Windows.UI.Xaml.Media.Brush");
                    member.Getter = new Getter(get_228_Diagram_ExpandButtonBrush);
                    member.Setter = new Setter(set_228_Diagram_ExpandButtonBrush);
                    break;
                case "IxvoTran.Diagramming.Diagram.ScrollX":
                    // Member Name: ScrollX
                    XamlUserType userType229 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ScrollX", "Double");
                    member.Getter = new Getter(get_229_Diagram_ScrollX);
                    member.Setter = new Setter(set_229_Diagram_ScrollX);
                    break;
                case "IxvoTran.Diagramming.Diagram.ScrollY":
                    // Member Name: ScrollY
                    XamlUserType userType230 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "ScrollY", "Double");
                    member.Getter = new Getter(get_230_Diagram_ScrollY);
                    member.Setter = new Setter(set_230_Diagram_ScrollY);
                    break;
                case "IxvoTran.Diagramming.Diagram.UndoEnabled":
                    // Member Name: UndoEnabled
                    XamlUserType userType231 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "UndoEnabled", "Boolean");
                    member.Getter = new Getter(get_231_Diagram_UndoEnabled);
                    member.Setter = new Setter(set_231_Diagram_UndoEnabled);
                    break;
                case "IxvoTran.Diagramming.Diagram.RoundedLinks":
                    // Member Name: RoundedLinks
                    XamlUserType userType232 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "RoundedLinks", "Boolean");
                    member.Getter = new Getter(get_232_Diagram_RoundedLinks);
                    member.Setter = new Setter(set_232_Diagram_RoundedLinks);
                    break;
                case "IxvoTran.Diagramming.Diagram.RoundedLinksRadius":
                    // Member Name: RoundedLinksRadius
                    XamlUserType userType233 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "RoundedLinksRadius", "Double");
                    member.Getter = new Getter(get_233_Diagram_RoundedLinksRadius);
                    member.Setter = new Setter(set_233_Diagram_RoundedLinksRadius);
                    break;
                case "IxvoTran.Diagramming.Diagram.Enabled":
                    // Member Name: Enabled
                    XamlUserType userType234 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "Enabled", "Boolean");
                    member.Getter = new Getter(get_234_Diagram_Enabled);
                    member.Setter = new Setter(set_234_Diagram_Enabled);
                    break;
                case "IxvoTran.Diagramming.Diagram.AutoResize":
                    // Member Name: AutoResize
                    XamlUserType userType235 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Diagram");
                    member = new XamlMember(this, "AutoResize", "IxvoTran.Diagramming.AutoResizeMode");
                    member.Getter = new Getter(get_235_Diagram_AutoResize);
                    member.Setter = new Setter(set_235_Diagram_AutoResize);
                    break;
                case "IxvoTran.Diagramming.Controls.TabbedDiagramView.CurrentPage":
                    // Member Name: CurrentPage
                    XamlUserType userType236 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabbedDiagramView");
                    member = new XamlMember(this, "CurrentPage", "IxvoTran.Diagramming.DiagramPage");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_236_TabbedDiagramView_CurrentPage);
                    member.Setter = new Setter(set_236_TabbedDiagramView_CurrentPage);
                    break;
                case "IxvoTran.Diagramming.Controls.TabbedDiagramView.ShowTabs":
                    // Member Name: ShowTabs
                    XamlUserType userType237 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabbedDiagramView");
                    member = new XamlMember(this, "ShowTabs", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_237_TabbedDiagramView_ShowTabs);
                    member.Setter = new Setter(set_237_TabbedDiagramView_ShowTabs);
                    break;
                case "IxvoTran.Diagramming.Controls.TabbedDiagramView.TabAlignment":
                    // Member Name: TabAlignment
                    XamlUserType userType238 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabbedDiagramView");
                    member = new XamlMember(this, "TabAlignment", "IxvoTran.Diagramming.Controls.ShowTabsInPlacement");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_238_TabbedDiagramView_TabAlignment);
                    member.Setter = new Setter(set_238_TabbedDiagramView_TabAlignment);
                    break;
                case "IxvoTran.Diagramming.Controls.TabbedDiagramView.ShowTabCloseButtons":
                    // Member Name: ShowTabCloseButtons
                    XamlUserType userType239 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabbedDiagramView");
                    member = new XamlMember(this, "ShowTabCloseButtons", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_239_TabbedDiagramView_ShowTabCloseButtons);
                    member.Setter = new Setter(set_239_TabbedDiagramView_ShowTabCloseButtons);
                    break;
                case "IxvoTran.Diagramming.Controls.TabbedDiagramView.ShowTabNavigationButtons":
                    // Member Name: ShowTabNavigationButtons
                    XamlUserType userType240 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabbedDiagramView");
                    member = new XamlMember(this, "ShowTabNavigationButtons", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_240_TabbedDiagramView_ShowTabNavigationButtons);
                    member.Setter = new Setter(set_240_TabbedDiagramView_ShowTabNavigationButtons);
                    break;
                case "IxvoTran.Diagramming.Controls.TabbedDiagramView.ShowCreateNewTab":
                    // Member Name: ShowCreateNewTab
                    XamlUserType userType241 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabbedDiagramView");
                    member = new XamlMember(this, "ShowCreateNewTab", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_241_TabbedDiagramView_ShowCreateNewTab);
                    member.Setter = new Setter(set_241_TabbedDiagramView_ShowCreateNewTab);
                    break;
                case "IxvoTran.Diagramming.Controls.TabbedDiagramView.AllowTabReorder":
                    // Member Name: AllowTabReorder
                    XamlUserType userType242 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabbedDiagramView");
                    member = new XamlMember(this, "AllowTabReorder", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_242_TabbedDiagramView_AllowTabReorder);
                    member.Setter = new Setter(set_242_TabbedDiagramView_AllowTabReorder);
                    break;
                case "IxvoTran.Diagramming.Controls.TabbedDiagramView.TabLayoutMode":
                    // Member Name: TabLayoutMode
                    XamlUserType userType243 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabbedDiagramView");
                    member = new XamlMember(this, "TabLayoutMode", "IxvoTran.Diagramming.Controls.TabPanelMode");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_243_TabbedDiagramView_TabLayoutMode);
                    member.Setter = new Setter(set_243_TabbedDiagramView_TabLayoutMode);
                    break;
                case "IxvoTran.Diagramming.Controls.TabbedDiagramView.AllowRenamePages":
                    // Member Name: AllowRenamePages
                    XamlUserType userType244 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabbedDiagramView");
                    member = new XamlMember(this, "AllowRenamePages", "Boolean");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_244_TabbedDiagramView_AllowRenamePages);
                    member.Setter = new Setter(set_244_TabbedDiagramView_AllowRenamePages);
                    break;
                case "IxvoTran.Diagramming.Controls.TabHeaderPanel.TabStripPlacement":
                    // Member Name: TabStripPlacement
                    XamlUserType userType245 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabHeaderPanel");
                    member = new XamlMember(this, "TabStripPlacement", "IxvoTran.Diagramming.Controls.ShowTabsInPlacement");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_245_TabHeaderPanel_TabStripPlacement);
                    member.Setter = new Setter(set_245_TabHeaderPanel_TabStripPlacement);
                    break;
                case "IxvoTran.Diagramming.Controls.TabHeaderPanel.TabRotation":
                    // Member Name: TabRotation
                    XamlUserType userType246 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabHeaderPanel");
                    member = new XamlMember(this, "TabRotation", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_246_TabHeaderPanel_TabRotation);
                    member.Setter = new Setter(set_246_TabHeaderPanel_TabRotation);
                    break;
                case "IxvoTran.Diagramming.Controls.TabHeaderPanel.TabAlignment":
                    // Member Name: TabAlignment
                    XamlUserType userType247 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabHeaderPanel");
                    member = new XamlMember(this, "TabAlignment", "IxvoTran.Diagramming.Controls.TabAlignment");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_247_TabHeaderPanel_TabAlignment);
                    member.Setter = new Setter(set_247_TabHeaderPanel_TabAlignment);
                    break;
                case "IxvoTran.Diagramming.Controls.TabHeaderPanel.TabLayoutMode":
                    // Member Name: TabLayoutMode
                    XamlUserType userType248 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabHeaderPanel");
                    member = new XamlMember(this, "TabLayoutMode", "IxvoTran.Diagramming.Controls.TabPanelMode");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_248_TabHeaderPanel_TabLayoutMode);
                    member.Setter = new Setter(set_248_TabHeaderPanel_TabLayoutMode);
                    break;
                case "IxvoTran.Diagramming.Controls.TabHeaderPanel.ScrollOffset":
                    // Member Name: ScrollOffset
                    XamlUserType userType249 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabHeaderPanel");
                    member = new XamlMember(this, "ScrollOffset", "Double");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_249_TabHeaderPanel_ScrollOffset);
                    member.Setter = new Setter(set_249_TabHeaderPanel_ScrollOffset);
                    break;
                case "IxvoTran.Diagramming.Controls.TabHeaderPanel.SelectedIndex":
                    // Member Name: SelectedIndex
                    XamlUserType userType250 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.TabHeaderPanel");
                    member = new XamlMember(this, "SelectedIndex", "Int32");
                    member.SetIsDependencyProperty();
                    member.Getter = new Getter(get_250_TabHeaderPanel_SelectedIndex);
                    member.Setter = new Setter(set_250_TabHeaderPanel_SelectedIndex);
                    break;
                case "IxvoTran.Diagramming.Controls.Clip.ToBounds":
                    // Member Name: ToBounds
                    XamlUserType userType251 = (XamlUserType)GetXamlTypeByName("IxvoTran.Diagramming.Controls.Clip");
                    member = new XamlMember(this, "ToBounds", "Boolean");
                    member.SetTargetTypeName("Windows.UI.Xaml.UIElement");
                    member.SetIsAttachable();
                    member.Getter = new Getter(get_251_Clip_ToBounds);
                    member.Setter = new Setter(set_251_Clip_ToBounds);
                    break;
            }

            return member;
        }
    }
}
