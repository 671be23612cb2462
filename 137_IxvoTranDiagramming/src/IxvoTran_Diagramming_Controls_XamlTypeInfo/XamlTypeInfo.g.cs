#pragma warning disable 1591

namespace IxvoTran.Diagramming.IxvoTran_Diagramming_Controls_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 10.0.18362.1")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal partial class XamlTypeInfoProvider
    {
        private global::System.Collections.Generic.List<global::Windows.UI.Xaml.Markup.IXamlMetadataProvider> _otherProviders;

        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByType(global::System.Type type)
        {
            global::Windows.UI.Xaml.Markup.IXamlType xamlType;
            var _localCache = _xamlTypeCacheByType;
            lock (_localCache)
            {
                if (_xamlTypeCacheByType.TryGetValue(type, out xamlType))
                {
                    return xamlType;
                }
                {
                    int typeIndex = LookupTypeIndexByType(type);
                    if(typeIndex != -1)
                    {
                        xamlType = CreateXamlType(typeIndex);
                    }
                }

                global::Windows.UI.Xaml.Markup.XamlUserType userType = xamlType as global::Windows.UI.Xaml.Markup.XamlUserType;
                if(xamlType == null || ((userType != null) && userType.IsReturnTypeStub && !userType.IsLocalType))
                {
                    global::Windows.UI.Xaml.Markup.IXamlType otherXamlType =
                        CheckOtherMetadataProvidersForType(type);
                    if(otherXamlType != null)
                    {
                        if(otherXamlType.IsConstructible || (xamlType == null))
                        {
                            xamlType = otherXamlType;
                        }
                    }
                }
                if(xamlType != null)
                {
                    _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                    _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
                }
            }
            return xamlType;
        }

        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByName(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }

            global::Windows.UI.Xaml.Markup.IXamlType xamlType;
            var _localCache = _xamlTypeCacheByType;
            lock (_localCache)
            {
                if (_xamlTypeCacheByName.TryGetValue(typeName, out xamlType))
                {
                    return xamlType;
                }
                int typeIndex = LookupTypeIndexByName(typeName);
                if(typeIndex != -1)
                {
                    xamlType = CreateXamlType(typeIndex);
                }

                global::Windows.UI.Xaml.Markup.XamlUserType userType = xamlType as global::Windows.UI.Xaml.Markup.XamlUserType;
                if(xamlType == null || ((userType != null) && userType.IsReturnTypeStub && !userType.IsLocalType))
                {
                    global::Windows.UI.Xaml.Markup.IXamlType otherXamlType =
                        CheckOtherMetadataProvidersForName(typeName);
                    if(otherXamlType != null)
                    {
                        if(otherXamlType.IsConstructible || (xamlType == null))
                        {
                            xamlType = otherXamlType;
                        }
                    }
                }
                if(xamlType != null)
                {
                    _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                    _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
                }
            }
            return xamlType;
        }

        public global::Windows.UI.Xaml.Markup.IXamlMember GetMemberByLongName(string longMemberName)
        {
            if (string.IsNullOrEmpty(longMemberName))
            {
                return null;
            }
            global::Windows.UI.Xaml.Markup.IXamlMember xamlMember;

            var _localCache = _xamlMembers;
            lock (_localCache)
            {
                if (_xamlMembers.TryGetValue(longMemberName, out xamlMember))
                {
                    return xamlMember;
                }

                xamlMember = CreateXamlMember(longMemberName);
                if (xamlMember != null)
                {
                    _xamlMembers.Add(longMemberName, xamlMember);
                }
            }
            return xamlMember;
        }

        string[] _typeNameTable = null;
        global::System.Type[] _typeTable = null;

        private void InitTypeTables()
        {
            _typeNameTable = new string[108];
            _typeNameTable[0] = "IxvoTran.Diagramming.VisibilityConverter";
            _typeNameTable[1] = "Object";
            _typeNameTable[2] = "IxvoTran.Diagramming.NodeListView";
            _typeNameTable[3] = "Windows.UI.Xaml.Controls.ListBox";
            _typeNameTable[4] = "Windows.UI.Xaml.Controls.ItemsControl";
            _typeNameTable[5] = "IxvoTran.Diagramming.OrientationVisibilityConverter";
            _typeNameTable[6] = "IxvoTran.Diagramming.DockToVisibilityConverter";
            _typeNameTable[7] = "IxvoTran.Diagramming.BoolValueConverter";
            _typeNameTable[8] = "IxvoTran.Diagramming.LayerListView";
            _typeNameTable[9] = "Windows.UI.Xaml.Controls.Control";
            _typeNameTable[10] = "Double";
            _typeNameTable[11] = "Boolean";
            _typeNameTable[12] = "IxvoTran.Diagramming.Diagram";
            _typeNameTable[13] = "IxvoTran.Diagramming.DiagramBase";
            _typeNameTable[14] = "Windows.UI.Xaml.Controls.ContentControl";
            _typeNameTable[15] = "IxvoTran.Diagramming.LayerListBoxItem";
            _typeNameTable[16] = "Windows.UI.Xaml.Controls.ListBoxItem";
            _typeNameTable[17] = "Windows.UI.Color";
            _typeNameTable[18] = "ValueType";
            _typeNameTable[19] = "Byte";
            _typeNameTable[20] = "IxvoTran.Diagramming.DiagramTabControl";
            _typeNameTable[21] = "IxvoTran.Diagramming.Dock";
            _typeNameTable[22] = "Enum";
            _typeNameTable[23] = "IxvoTran.Diagramming.TabLayoutMode";
            _typeNameTable[24] = "Int32";
            _typeNameTable[25] = "IxvoTran.Diagramming.TabAlignment";
            _typeNameTable[26] = "IxvoTran.Diagramming.TabRotation";
            _typeNameTable[27] = "IxvoTran.Diagramming.DiagramTabItemButton";
            _typeNameTable[28] = "Windows.UI.Xaml.Controls.Button";
            _typeNameTable[29] = "IxvoTran.Diagramming.DiagramTabItem";
            _typeNameTable[30] = "Windows.UI.Xaml.DataTemplate";
            _typeNameTable[31] = "IxvoTran.Diagramming.TabbedDiagramView";
            _typeNameTable[32] = "IxvoTran.Diagramming.DiagramDocument";
            _typeNameTable[33] = "System.Collections.ObjectModel.ObservableCollection<IxvoTran.Diagramming.DiagramPage>";
            _typeNameTable[34] = "System.Collections.ObjectModel.Collection<IxvoTran.Diagramming.DiagramPage>";
            _typeNameTable[35] = "IxvoTran.Diagramming.DiagramPage";
            _typeNameTable[36] = "String";
            _typeNameTable[37] = "Windows.UI.Xaml.Media.Brush";
            _typeNameTable[38] = "Windows.UI.Xaml.Media.ImageSource";
            _typeNameTable[39] = "IList`1";
            _typeNameTable[40] = "IxvoTran.Diagramming.NodeEffect";
            _typeNameTable[41] = "IxvoTran.Diagramming.Theme";
            _typeNameTable[42] = "Windows.UI.Xaml.Media.DoubleCollection";
            _typeNameTable[43] = "IxvoTran.Diagramming.Pen";
            _typeNameTable[44] = "Windows.UI.Xaml.DependencyObject";
            _typeNameTable[45] = "Windows.UI.Xaml.Controls.ControlTemplate";
            _typeNameTable[46] = "Windows.UI.Xaml.Style";
            _typeNameTable[47] = "Windows.Foundation.Rect";
            _typeNameTable[48] = "Windows.UI.Core.CoreCursor";
            _typeNameTable[49] = "IxvoTran.Diagramming.InteractionState";
            _typeNameTable[50] = "IxvoTran.Diagramming.Shape";
            _typeNameTable[51] = "IxvoTran.Diagramming.Selection";
            _typeNameTable[52] = "IxvoTran.Diagramming.DiagramItem";
            _typeNameTable[53] = "IList`1";
            _typeNameTable[54] = "IxvoTran.Diagramming.Layer";
            _typeNameTable[55] = "IxvoTran.Diagramming.GridStyle";
            _typeNameTable[56] = "IxvoTran.Diagramming.ShowAnchors";
            _typeNameTable[57] = "IxvoTran.Diagramming.Behavior";
            _typeNameTable[58] = "IxvoTran.Diagramming.BehaviorBase";
            _typeNameTable[59] = "IxvoTran.Diagramming.Interaction";
            _typeNameTable[60] = "IxvoTran.Diagramming.DelKeyAction";
            _typeNameTable[61] = "IxvoTran.Diagramming.DiagramItemCollection";
            _typeNameTable[62] = "IxvoTran.Diagramming.ItemCollectionBase<IxvoTran.Diagramming.DiagramItem>";
            _typeNameTable[63] = "IxvoTran.Diagramming.CollectionBase<IxvoTran.Diagramming.DiagramItem, IxvoTran.Diagramming.DiagramItem>";
            _typeNameTable[64] = "Windows.UI.Xaml.Media.PenLineCap";
            _typeNameTable[65] = "Windows.UI.Xaml.Media.PenLineJoin";
            _typeNameTable[66] = "IDictionary`2";
            _typeNameTable[67] = "IxvoTran.Diagramming.HandlesStyle";
            _typeNameTable[68] = "IxvoTran.Diagramming.LinkShape";
            _typeNameTable[69] = "IxvoTran.Diagramming.LinkCrossings";
            _typeNameTable[70] = "IxvoTran.Diagramming.ILinkRouter";
            _typeNameTable[71] = "Type";
            _typeNameTable[72] = "System.Reflection.MemberInfo";
            _typeNameTable[73] = "IxvoTran.Diagramming.DiagramLinkCollection";
            _typeNameTable[74] = "IxvoTran.Diagramming.ItemCollectionBase<IxvoTran.Diagramming.DiagramLink>";
            _typeNameTable[75] = "IxvoTran.Diagramming.CollectionBase<IxvoTran.Diagramming.DiagramLink, IxvoTran.Diagramming.DiagramItem>";
            _typeNameTable[76] = "IxvoTran.Diagramming.DiagramLink";
            _typeNameTable[77] = "IList`1";
            _typeNameTable[78] = "IxvoTran.Diagramming.LinkLabel";
            _typeNameTable[79] = "IxvoTran.Diagramming.RelativeToLink";
            _typeNameTable[80] = "IxvoTran.Diagramming.DiagramNode";
            _typeNameTable[81] = "List`1";
            _typeNameTable[82] = "Windows.Foundation.Point";
            _typeNameTable[83] = "Windows.UI.Xaml.Controls.TextBlock";
            _typeNameTable[84] = "IxvoTran.Diagramming.Orientation";
            _typeNameTable[85] = "IxvoTran.Diagramming.DiagramNodeCollection";
            _typeNameTable[86] = "IxvoTran.Diagramming.ItemCollectionBase<IxvoTran.Diagramming.DiagramNode>";
            _typeNameTable[87] = "IxvoTran.Diagramming.CollectionBase<IxvoTran.Diagramming.DiagramNode, IxvoTran.Diagramming.DiagramItem>";
            _typeNameTable[88] = "IxvoTran.Diagramming.AnchorPattern";
            _typeNameTable[89] = "IxvoTran.Diagramming.AdjustmentHandles";
            _typeNameTable[90] = "IEnumerable`1";
            _typeNameTable[91] = "IxvoTran.Diagramming.NodeConstraints";
            _typeNameTable[92] = "IxvoTran.Diagramming.ContainerNode";
            _typeNameTable[93] = "IxvoTran.Diagramming.ShapeNode";
            _typeNameTable[94] = "IxvoTran.Diagramming.RoutingOptions";
            _typeNameTable[95] = "IxvoTran.Diagramming.GraphicsUnit";
            _typeNameTable[96] = "IxvoTran.Diagramming.HandlesVisualStyle";
            _typeNameTable[97] = "Windows.UI.Xaml.Controls.Panel";
            _typeNameTable[98] = "IxvoTran.Diagramming.ExpandButtonAction";
            _typeNameTable[99] = "IxvoTran.Diagramming.Factory";
            _typeNameTable[100] = "IxvoTran.Diagramming.Lanes.Grid";
            _typeNameTable[101] = "IxvoTran.Diagramming.ModificationStart";
            _typeNameTable[102] = "IxvoTran.Diagramming.HitTestPriority";
            _typeNameTable[103] = "IxvoTran.Diagramming.ExpandButtonPosition";
            _typeNameTable[104] = "IxvoTran.Diagramming.AutoResize";
            _typeNameTable[105] = "IxvoTran.Diagramming.TabHeaderPanel";
            _typeNameTable[106] = "IxvoTran.Diagramming.Clip";
            _typeNameTable[107] = "IxvoTran.Diagramming.LayerListBox";

            _typeTable = new global::System.Type[108];
            _typeTable[0] = typeof(global::IxvoTran.Diagramming.VisibilityConverter);
            _typeTable[1] = typeof(global::System.Object);
            _typeTable[2] = typeof(global::IxvoTran.Diagramming.NodeListView);
            _typeTable[3] = typeof(global::Windows.UI.Xaml.Controls.ListBox);
            _typeTable[4] = typeof(global::Windows.UI.Xaml.Controls.ItemsControl);
            _typeTable[5] = typeof(global::IxvoTran.Diagramming.OrientationVisibilityConverter);
            _typeTable[6] = typeof(global::IxvoTran.Diagramming.DockToVisibilityConverter);
            _typeTable[7] = typeof(global::IxvoTran.Diagramming.BoolValueConverter);
            _typeTable[8] = typeof(global::IxvoTran.Diagramming.LayerListView);
            _typeTable[9] = typeof(global::Windows.UI.Xaml.Controls.Control);
            _typeTable[10] = typeof(global::System.Double);
            _typeTable[11] = typeof(global::System.Boolean);
            _typeTable[12] = typeof(global::IxvoTran.Diagramming.Diagram);
            _typeTable[13] = typeof(global::IxvoTran.Diagramming.DiagramBase);
            _typeTable[14] = typeof(global::Windows.UI.Xaml.Controls.ContentControl);
            _typeTable[15] = typeof(global::IxvoTran.Diagramming.LayerListBoxItem);
            _typeTable[16] = typeof(global::Windows.UI.Xaml.Controls.ListBoxItem);
            _typeTable[17] = typeof(global::Windows.UI.Color);
            _typeTable[18] = typeof(global::System.ValueType);
            _typeTable[19] = typeof(global::System.Byte);
            _typeTable[20] = typeof(global::IxvoTran.Diagramming.DiagramTabControl);
            _typeTable[21] = typeof(global::IxvoTran.Diagramming.Dock);
            _typeTable[22] = typeof(global::System.Enum);
            _typeTable[23] = typeof(global::IxvoTran.Diagramming.TabLayoutMode);
            _typeTable[24] = typeof(global::System.Int32);
            _typeTable[25] = typeof(global::IxvoTran.Diagramming.TabAlignment);
            _typeTable[26] = typeof(global::IxvoTran.Diagramming.TabRotation);
            _typeTable[27] = typeof(global::IxvoTran.Diagramming.DiagramTabItemButton);
            _typeTable[28] = typeof(global::Windows.UI.Xaml.Controls.Button);
            _typeTable[29] = typeof(global::IxvoTran.Diagramming.DiagramTabItem);
            _typeTable[30] = typeof(global::Windows.UI.Xaml.DataTemplate);
            _typeTable[31] = typeof(global::IxvoTran.Diagramming.TabbedDiagramView);
            _typeTable[32] = typeof(global::IxvoTran.Diagramming.DiagramDocument);
            _typeTable[33] = typeof(global::System.Collections.ObjectModel.ObservableCollection<global::IxvoTran.Diagramming.DiagramPage>);
            _typeTable[34] = typeof(global::System.Collections.ObjectModel.Collection<global::IxvoTran.Diagramming.DiagramPage>);
            _typeTable[35] = typeof(global::IxvoTran.Diagramming.DiagramPage);
            _typeTable[36] = typeof(global::System.String);
            _typeTable[37] = typeof(global::Windows.UI.Xaml.Media.Brush);
            _typeTable[38] = typeof(global::Windows.UI.Xaml.Media.ImageSource);
            _typeTable[39] = typeof(global::System.Collections.Generic.IList<global::IxvoTran.Diagramming.NodeEffect>);
            _typeTable[40] = typeof(global::IxvoTran.Diagramming.NodeEffect);
            _typeTable[41] = typeof(global::IxvoTran.Diagramming.Theme);
            _typeTable[42] = typeof(global::Windows.UI.Xaml.Media.DoubleCollection);
            _typeTable[43] = typeof(global::IxvoTran.Diagramming.Pen);
            _typeTable[44] = typeof(global::Windows.UI.Xaml.DependencyObject);
            _typeTable[45] = typeof(global::Windows.UI.Xaml.Controls.ControlTemplate);
            _typeTable[46] = typeof(global::Windows.UI.Xaml.Style);
            _typeTable[47] = typeof(global::Windows.Foundation.Rect);
            _typeTable[48] = typeof(global::Windows.UI.Core.CoreCursor);
            _typeTable[49] = typeof(global::IxvoTran.Diagramming.InteractionState);
            _typeTable[50] = typeof(global::IxvoTran.Diagramming.Shape);
            _typeTable[51] = typeof(global::IxvoTran.Diagramming.Selection);
            _typeTable[52] = typeof(global::IxvoTran.Diagramming.DiagramItem);
            _typeTable[53] = typeof(global::System.Collections.Generic.IList<global::IxvoTran.Diagramming.Layer>);
            _typeTable[54] = typeof(global::IxvoTran.Diagramming.Layer);
            _typeTable[55] = typeof(global::IxvoTran.Diagramming.GridStyle);
            _typeTable[56] = typeof(global::IxvoTran.Diagramming.ShowAnchors);
            _typeTable[57] = typeof(global::IxvoTran.Diagramming.Behavior);
            _typeTable[58] = typeof(global::IxvoTran.Diagramming.BehaviorBase);
            _typeTable[59] = typeof(global::IxvoTran.Diagramming.Interaction);
            _typeTable[60] = typeof(global::IxvoTran.Diagramming.DelKeyAction);
            _typeTable[61] = typeof(global::IxvoTran.Diagramming.DiagramItemCollection);
            _typeTable[62] = typeof(global::IxvoTran.Diagramming.ItemCollectionBase<global::IxvoTran.Diagramming.DiagramItem>);
            _typeTable[63] = typeof(global::IxvoTran.Diagramming.CollectionBase<global::IxvoTran.Diagramming.DiagramItem, global::IxvoTran.Diagramming.DiagramItem>);
            _typeTable[64] = typeof(global::Windows.UI.Xaml.Media.PenLineCap);
            _typeTable[65] = typeof(global::Windows.UI.Xaml.Media.PenLineJoin);
            _typeTable[66] = typeof(global::System.Collections.Generic.IDictionary<object,object>);
            _typeTable[67] = typeof(global::IxvoTran.Diagramming.HandlesStyle);
            _typeTable[68] = typeof(global::IxvoTran.Diagramming.LinkShape);
            _typeTable[69] = typeof(global::IxvoTran.Diagramming.LinkCrossings);
            _typeTable[70] = typeof(global::IxvoTran.Diagramming.ILinkRouter);
            _typeTable[71] = typeof(global::System.Type);
            _typeTable[72] = typeof(global::System.Reflection.MemberInfo);
            _typeTable[73] = typeof(global::IxvoTran.Diagramming.DiagramLinkCollection);
            _typeTable[74] = typeof(global::IxvoTran.Diagramming.ItemCollectionBase<global::IxvoTran.Diagramming.DiagramLink>);
            _typeTable[75] = typeof(global::IxvoTran.Diagramming.CollectionBase<global::IxvoTran.Diagramming.DiagramLink, global::IxvoTran.Diagramming.DiagramItem>);
            _typeTable[76] = typeof(global::IxvoTran.Diagramming.DiagramLink);
            _typeTable[77] = typeof(global::System.Collections.Generic.IList<global::IxvoTran.Diagramming.LinkLabel>);
            _typeTable[78] = typeof(global::IxvoTran.Diagramming.LinkLabel);
            _typeTable[79] = typeof(global::IxvoTran.Diagramming.RelativeToLink);
            _typeTable[80] = typeof(global::IxvoTran.Diagramming.DiagramNode);
            _typeTable[81] = typeof(global::System.Collections.Generic.List<global::Windows.Foundation.Point>);
            _typeTable[82] = typeof(global::Windows.Foundation.Point);
            _typeTable[83] = typeof(global::Windows.UI.Xaml.Controls.TextBlock);
            _typeTable[84] = typeof(global::IxvoTran.Diagramming.Orientation);
            _typeTable[85] = typeof(global::IxvoTran.Diagramming.DiagramNodeCollection);
            _typeTable[86] = typeof(global::IxvoTran.Diagramming.ItemCollectionBase<global::IxvoTran.Diagramming.DiagramNode>);
            _typeTable[87] = typeof(global::IxvoTran.Diagramming.CollectionBase<global::IxvoTran.Diagramming.DiagramNode, global::IxvoTran.Diagramming.DiagramItem>);
            _typeTable[88] = typeof(global::IxvoTran.Diagramming.AnchorPattern);
            _typeTable[89] = typeof(global::IxvoTran.Diagramming.AdjustmentHandles);
            _typeTable[90] = typeof(global::System.Collections.Generic.IEnumerable<global::IxvoTran.Diagramming.DiagramNode>);
            _typeTable[91] = typeof(global::IxvoTran.Diagramming.NodeConstraints);
            _typeTable[92] = typeof(global::IxvoTran.Diagramming.ContainerNode);
            _typeTable[93] = typeof(global::IxvoTran.Diagramming.ShapeNode);
            _typeTable[94] = typeof(global::IxvoTran.Diagramming.RoutingOptions);
            _typeTable[95] = typeof(global::IxvoTran.Diagramming.GraphicsUnit);
            _typeTable[96] = typeof(global::IxvoTran.Diagramming.HandlesVisualStyle);
            _typeTable[97] = typeof(global::Windows.UI.Xaml.Controls.Panel);
            _typeTable[98] = typeof(global::IxvoTran.Diagramming.ExpandButtonAction);
            _typeTable[99] = typeof(global::IxvoTran.Diagramming.Factory);
            _typeTable[100] = typeof(global::IxvoTran.Diagramming.Lanes.Grid);
            _typeTable[101] = typeof(global::IxvoTran.Diagramming.ModificationStart);
            _typeTable[102] = typeof(global::IxvoTran.Diagramming.HitTestPriority);
            _typeTable[103] = typeof(global::IxvoTran.Diagramming.ExpandButtonPosition);
            _typeTable[104] = typeof(global::IxvoTran.Diagramming.AutoResize);
            _typeTable[105] = typeof(global::IxvoTran.Diagramming.TabHeaderPanel);
            _typeTable[106] = typeof(global::IxvoTran.Diagramming.Clip);
            _typeTable[107] = typeof(global::IxvoTran.Diagramming.LayerListBox);

        }

        private int LookupTypeIndexByName(string typeName)
        {
            if (null == _typeNameTable)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeNameTable.Length; i++)
            {
                if (0 == global::System.String.CompareOrdinal(_typeNameTable[i], typeName))
                {
                    return i;
                }
            }
            return -1;
        }

        private int LookupTypeIndexByType(global::System.Type type)
        {
            if (null == _typeTable)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeTable.Length; i++)
            {
                if (type == _typeTable[i])
                {
                    return i;
                }
            }
            return -1;
        }

        private object Activate_0_VisibilityConverter() { return new global::IxvoTran.Diagramming.VisibilityConverter();}
        private object Activate_2_NodeListView() { return new global::IxvoTran.Diagramming.NodeListView();}
        private object Activate_5_OrientationVisibilityConverter() { return new global::IxvoTran.Diagramming.OrientationVisibilityConverter();}
        private object Activate_6_DockToVisibilityConverter() { return new global::IxvoTran.Diagramming.DockToVisibilityConverter();}
        private object Activate_7_BoolValueConverter() { return new global::IxvoTran.Diagramming.BoolValueConverter();}
        private object Activate_8_LayerListView() { return new global::IxvoTran.Diagramming.LayerListView();}
        private object Activate_12_Diagram() { return new global::IxvoTran.Diagramming.Diagram();}
        private object Activate_15_LayerListBoxItem() { return new global::IxvoTran.Diagramming.LayerListBoxItem();}
        private object Activate_20_DiagramTabControl() { return new global::IxvoTran.Diagramming.DiagramTabControl();}
        private object Activate_27_DiagramTabItemButton() { return new global::IxvoTran.Diagramming.DiagramTabItemButton();}
        private object Activate_29_DiagramTabItem() { return new global::IxvoTran.Diagramming.DiagramTabItem();}
        private object Activate_31_TabbedDiagramView() { return new global::IxvoTran.Diagramming.TabbedDiagramView();}
        private object Activate_32_DiagramDocument() { return new global::IxvoTran.Diagramming.DiagramDocument();}
        private object Activate_33_ObservableCollection() { return new global::System.Collections.ObjectModel.ObservableCollection<global::IxvoTran.Diagramming.DiagramPage>();}
        private object Activate_34_Collection() { return new global::System.Collections.ObjectModel.Collection<global::IxvoTran.Diagramming.DiagramPage>();}
        private object Activate_35_DiagramPage() { return new global::IxvoTran.Diagramming.DiagramPage();}
        private object Activate_41_Theme() { return new global::IxvoTran.Diagramming.Theme();}
        private object Activate_43_Pen() { return new global::IxvoTran.Diagramming.Pen();}
        private object Activate_54_Layer() { return new global::IxvoTran.Diagramming.Layer();}
        private object Activate_61_DiagramItemCollection() { return new global::IxvoTran.Diagramming.DiagramItemCollection();}
        private object Activate_62_ItemCollectionBase() { return new global::IxvoTran.Diagramming.ItemCollectionBase<global::IxvoTran.Diagramming.DiagramItem>();}
        private object Activate_63_CollectionBase() { return new global::IxvoTran.Diagramming.CollectionBase<global::IxvoTran.Diagramming.DiagramItem, global::IxvoTran.Diagramming.DiagramItem>();}
        private object Activate_73_DiagramLinkCollection() { return new global::IxvoTran.Diagramming.DiagramLinkCollection();}
        private object Activate_74_ItemCollectionBase() { return new global::IxvoTran.Diagramming.ItemCollectionBase<global::IxvoTran.Diagramming.DiagramLink>();}
        private object Activate_75_CollectionBase() { return new global::IxvoTran.Diagramming.CollectionBase<global::IxvoTran.Diagramming.DiagramLink, global::IxvoTran.Diagramming.DiagramItem>();}
        private object Activate_76_DiagramLink() { return new global::IxvoTran.Diagramming.DiagramLink();}
        private object Activate_78_LinkLabel() { return new global::IxvoTran.Diagramming.LinkLabel();}
        private object Activate_80_DiagramNode() { return new global::IxvoTran.Diagramming.DiagramNode();}
        private object Activate_81_List() { return new global::System.Collections.Generic.List<global::Windows.Foundation.Point>();}
        private object Activate_85_DiagramNodeCollection() { return new global::IxvoTran.Diagramming.DiagramNodeCollection();}
        private object Activate_86_ItemCollectionBase() { return new global::IxvoTran.Diagramming.ItemCollectionBase<global::IxvoTran.Diagramming.DiagramNode>();}
        private object Activate_87_CollectionBase() { return new global::IxvoTran.Diagramming.CollectionBase<global::IxvoTran.Diagramming.DiagramNode, global::IxvoTran.Diagramming.DiagramItem>();}
        private object Activate_88_AnchorPattern() { return new global::IxvoTran.Diagramming.AnchorPattern();}
        private object Activate_91_NodeConstraints() { return new global::IxvoTran.Diagramming.NodeConstraints();}
        private object Activate_92_ContainerNode() { return new global::IxvoTran.Diagramming.ContainerNode();}
        private object Activate_93_ShapeNode() { return new global::IxvoTran.Diagramming.ShapeNode();}
        private object Activate_96_HandlesVisualStyle() { return new global::IxvoTran.Diagramming.HandlesVisualStyle();}
        private object Activate_105_TabHeaderPanel() { return new global::IxvoTran.Diagramming.TabHeaderPanel();}
        private object Activate_106_Clip() { return new global::IxvoTran.Diagramming.Clip();}
        private object Activate_107_LayerListBox() { return new global::IxvoTran.Diagramming.LayerListBox();}
        private void VectorAdd_33_ObservableCollection(object instance, object item)
        {
                var collection = (global::System.Collections.Generic.ICollection<global::IxvoTran.Diagramming.DiagramPage>)instance;
            var typedItem = (global::IxvoTran.Diagramming.DiagramPage)item;
            collection.Add(typedItem);
        }
        private void VectorAdd_34_Collection(object instance, object item)
        {
                var collection = (global::System.Collections.Generic.ICollection<global::IxvoTran.Diagramming.DiagramPage>)instance;
            var typedItem = (global::IxvoTran.Diagramming.DiagramPage)item;
            collection.Add(typedItem);
        }
        private void VectorAdd_39_IList(object instance, object item)
        {
                var collection = (global::System.Collections.Generic.ICollection<global::IxvoTran.Diagramming.NodeEffect>)instance;
            var typedItem = (global::IxvoTran.Diagramming.NodeEffect)item;
            collection.Add(typedItem);
        }
        private void VectorAdd_53_IList(object instance, object item)
        {
                var collection = (global::System.Collections.Generic.ICollection<global::IxvoTran.Diagramming.Layer>)instance;
            var typedItem = (global::IxvoTran.Diagramming.Layer)item;
            collection.Add(typedItem);
        }
        private void VectorAdd_61_DiagramItemCollection(object instance, object item)
        {
                var collection = (global::System.Collections.Generic.ICollection<global::IxvoTran.Diagramming.DiagramItem>)instance;
            var typedItem = (global::IxvoTran.Diagramming.DiagramItem)item;
            collection.Add(typedItem);
        }
        private void VectorAdd_62_ItemCollectionBase(object instance, object item)
        {
                var collection = (global::System.Collections.Generic.ICollection<global::IxvoTran.Diagramming.DiagramItem>)instance;
            var typedItem = (global::IxvoTran.Diagramming.DiagramItem)item;
            collection.Add(typedItem);
        }
        private void VectorAdd_63_CollectionBase(object instance, object item)
        {
                var collection = (global::System.Collections.Generic.ICollection<global::IxvoTran.Diagramming.DiagramItem>)instance;
            var typedItem = (global::IxvoTran.Diagramming.DiagramItem)item;
            collection.Add(typedItem);
        }
        private void MapAdd_66_IDictionary(object instance, object key, object item)
        {
                var dictionary = (global::System.Collections.Generic.IDictionary<object,object>)instance;
            var typedKey = key;
            var typedItem = item;
            dictionary.Add(typedKey, typedItem);
        }
        private void VectorAdd_73_DiagramLinkCollection(object instance, object item)
        {
                var collection = (global::System.Collections.Generic.ICollection<global::IxvoTran.Diagramming.DiagramLink>)instance;
            var typedItem = (global::IxvoTran.Diagramming.DiagramLink)item;
            collection.Add(typedItem);
        }
        private void VectorAdd_74_ItemCollectionBase(object instance, object item)
        {
                var collection = (global::System.Collections.Generic.ICollection<global::IxvoTran.Diagramming.DiagramLink>)instance;
            var typedItem = (global::IxvoTran.Diagramming.DiagramLink)item;
            collection.Add(typedItem);
        }
        private void VectorAdd_75_CollectionBase(object instance, object item)
        {
                var collection = (global::System.Collections.Generic.ICollection<global::IxvoTran.Diagramming.DiagramLink>)instance;
            var typedItem = (global::IxvoTran.Diagramming.DiagramLink)item;
            collection.Add(typedItem);
        }
        private void VectorAdd_77_IList(object instance, object item)
        {
                var collection = (global::System.Collections.Generic.ICollection<global::IxvoTran.Diagramming.LinkLabel>)instance;
            var typedItem = (global::IxvoTran.Diagramming.LinkLabel)item;
            collection.Add(typedItem);
        }
        private void VectorAdd_81_List(object instance, object item)
        {
                var collection = (global::System.Collections.Generic.ICollection<global::Windows.Foundation.Point>)instance;
            var typedItem = (global::Windows.Foundation.Point)item;
            collection.Add(typedItem);
        }
        private void VectorAdd_85_DiagramNodeCollection(object instance, object item)
        {
                var collection = (global::System.Collections.Generic.ICollection<global::IxvoTran.Diagramming.DiagramNode>)instance;
            var typedItem = (global::IxvoTran.Diagramming.DiagramNode)item;
            collection.Add(typedItem);
        }
        private void VectorAdd_86_ItemCollectionBase(object instance, object item)
        {
                var collection = (global::System.Collections.Generic.ICollection<global::IxvoTran.Diagramming.DiagramNode>)instance;
            var typedItem = (global::IxvoTran.Diagramming.DiagramNode)item;
            collection.Add(typedItem);
        }
        private void VectorAdd_87_CollectionBase(object instance, object item)
        {
                var collection = (global::System.Collections.Generic.ICollection<global::IxvoTran.Diagramming.DiagramNode>)instance;
            var typedItem = (global::IxvoTran.Diagramming.DiagramNode)item;
            collection.Add(typedItem);
        }
    }
}

#pragma warning restore 1591
