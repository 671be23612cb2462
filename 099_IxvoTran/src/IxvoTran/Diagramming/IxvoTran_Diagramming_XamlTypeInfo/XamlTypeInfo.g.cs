namespace IxvoTran.Diagramming.IxvoTran_Diagramming_XamlTypeInfo
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Reflection;
    using global::Windows.UI.Xaml;
    using global::Windows.UI.Xaml.Controls;
    using global::Windows.UI.Xaml.Controls.Primitives;
    using global::Windows.UI.Xaml.Data;
    using global::Windows.UI.Xaml.Input;
    using global::Windows.UI.Xaml.Markup;
    using global::Windows.UI.Xaml.Media;
    using global::Windows.UI.Xaml.Navigation;

    /// <summary>
    /// XamlTypeInfoProvider
    /// </summary>
    internal partial class XamlTypeInfoProvider
    {
        /// <summary>
        /// GetXamlTypeByName(string typeName)
        /// </summary>
        /// 
            private  Dictionary<string, Windows.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByName= new Dictionary<string, IXamlType>();
        private  Dictionary<Type, Windows.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByType= new Dictionary<Type, IXamlType>();

        /// <summary>
        /// GetMemberByLongName(string longMemberName)
        /// </summary>
        /// 
        private  Dictionary<string, Windows.UI.Xaml.Markup.IXamlMember>  _xamlMembers  = new Dictionary<string, IXamlMember> ();
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 10.0.18362.1")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal class XamlSystemBaseType : global::Windows.UI.Xaml.Markup.IXamlType
    {
        string _fullName;
        Type _underlyingType;

        public XamlSystemBaseType(string fullName, Type underlyingType)
        {
            _fullName = fullName;  _underlyingType = underlyingType;
        }

        public string FullName { get { return _fullName; } }

        public Type UnderlyingType{ get{ return _underlyingType;} }

        public virtual IXamlType BaseType { get { throw new global::System.NotImplementedException(); } }

        public virtual IXamlMember ContentProperty { get { throw new global::System.NotImplementedException(); } }

        public virtual IXamlMember GetMember(string name) { throw new global::System.NotImplementedException();}

        public virtual bool IsArray { get { throw new global::System.NotImplementedException(); } }

        public virtual bool IsCollection { get { throw new global::System.NotImplementedException(); } }

        public virtual bool IsConstructible { get { throw new global::System.NotImplementedException(); } }

        public virtual bool IsDictionary { get { throw new global::System.NotImplementedException(); } }

        public virtual bool IsMarkupExtension { get { throw new global::System.NotImplementedException(); } }

        public virtual bool IsBindable { get { throw new global::System.NotImplementedException(); } }

        public virtual bool IsReturnTypeStub { get { throw new global::System.NotImplementedException(); } }

        public virtual bool IsLocalType { get { throw new global::System.NotImplementedException(); } }

        public virtual IXamlType ItemType { get { throw new global::System.NotImplementedException(); } }

        public virtual IXamlType KeyType { get { throw new global::System.NotImplementedException(); } }

        public virtual object ActivateInstance() { throw new global::System.NotImplementedException(); }

        public virtual void AddToMap(object instance, object key, object item) { throw new global::System.NotImplementedException(); }

        public virtual void AddToVector(object instance, object item) { throw new global::System.NotImplementedException(); }

        public virtual void RunInitializer() { throw new global::System.NotImplementedException(); }

        public virtual object CreateFromString(string input) { throw new global::System.NotImplementedException(); }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 10.0.18362.1")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal class XamlUserType : XamlSystemBaseType
    {
        XamlTypeInfoProvider _provider;
        IXamlType _baseType;
        bool _isArray;
        bool _isMarkupExtension;
        bool _isBindable;
        bool _isReturnTypeStub;
        bool _isLocalType;
        string _contentPropertyName;
        string _itemTypeName;
        string _keyTypeName;
        Dictionary<string, string> _memberNames;
        Dictionary<string, object> _enumValues;
        
        public XamlUserType(XamlTypeInfoProvider provider, string fullName, Type fullType, IXamlType baseType)
            : base(fullName, fullType)
        {
            _provider = provider;

            _baseType = baseType;
        }
        

        public override IXamlType BaseType { get{ return _baseType; } }

        public override bool IsArray{ get{ return _isArray; } }

        public override bool IsCollection { get { return CollectionAdd != null; } }

        public override bool IsConstructible { get { return Activator != null; } }

        public override bool IsDictionary { get { return DictionaryAdd != null; } }

        public override bool IsMarkupExtension{ get{ return _isMarkupExtension; } }

        public override bool IsBindable{ get{ return _isBindable; } }

        public override bool IsReturnTypeStub{ get{ return _isReturnTypeStub; } }

        public override bool IsLocalType { get { return _isLocalType; } }

        public override IXamlMember ContentProperty { get { return _provider.GetMemberByLongName(_contentPropertyName); } }

        public override IXamlType ItemType { get { return _provider.GetXamlTypeByName(_itemTypeName); } }

        public override IXamlType KeyType { get { return _provider.GetXamlTypeByName(_keyTypeName); } }

        public override IXamlMember GetMember(string name)
        {
            if (_memberNames != null)
            {
                string longName;
                if (_memberNames.TryGetValue(name, out longName))
                {
                    return _provider.GetMemberByLongName(longName);
                }
            }
            return null;
        }

        public override object ActivateInstance()
        {
            return Activator();
        }

        public override void AddToMap(object instance, object key, object item)
        {
            DictionaryAdd(instance, key, item); 
        }

        public override void AddToVector(object instance, object item)
        {
            CollectionAdd(instance, item);
        }

        public override void RunInitializer()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(UnderlyingType.TypeHandle);
        }

        public override object CreateFromString(string input)
        {
            if (CreateFromStringMethod != null)
            {
                return CreateFromStringMethod(input);
            }
            else if (_enumValues != null)
            {                 
                int value = 0;

                string[] valueParts = input.Split(new char[] { ',' });

                foreach (string valuePart in valueParts)
                {
                    object partValue;
                    int partIntValue = 0;

                    try
                    {
                        if (_enumValues.TryGetValue(valuePart.Trim(), out partValue))
                        {
                            partIntValue = Convert.ToInt32(partValue);
                        }
                        else
                        {
                            try
                            {
                                partIntValue = Convert.ToInt32(valuePart.Trim());
                            }
                            catch (FormatException)
                            {
                                // check if any case ignored comparison matches
                                foreach (string key in _enumValues.Keys)
                                {
                                    if (string.Compare(valuePart.Trim(), key, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        if (_enumValues.TryGetValue(key.Trim(), out partValue))
                                        {
                                            partIntValue = Convert.ToInt32(partValue);
                                            break;
                                        }
                                    }
                                }
                            }                            
                        }

                        value |= partIntValue;
                    }
                    catch (FormatException)
                    {
                        throw new ArgumentException((input), FullName);
                    }
                }


                return value;
            }
            else
            {
                throw new ArgumentException((input), FullName);
            }
       
        }

        public Activator Activator { get; set; }

        public AddToCollection CollectionAdd { get; set; }

        public AddToDictionary DictionaryAdd { get; set; }

        public CreateFromStringMethod CreateFromStringMethod { get; set; }

        public void SetContentPropertyName(string contentPropertyName)
        {
            _contentPropertyName = contentPropertyName;
        }

        public void SetIsArray()
        {
            _isArray = true;
        }

        public void SetIsMarkupExtension()
        {
            _isMarkupExtension = true;
        }

        public void SetIsBindable()
        {
            _isBindable = true;
        }

        public void SetIsReturnTypeStub()
        {
            _isReturnTypeStub = true;
        }

        public void SetIsLocalType()
        {
            _isLocalType = true;
        }

        public void SetItemTypeName(string itemTypeName)
        {
            _itemTypeName = itemTypeName;
        }

        public void SetKeyTypeName(string keyTypeName)
        {
            _keyTypeName = keyTypeName;
        }

        public void AddMemberName(string shortName)
        {
            if (_memberNames == null)
            {
                _memberNames = new Dictionary<string, string>();
            }

            _memberNames.Add(shortName, FullName + "." + shortName);
        }

        public void AddEnumValue(string name, object value)
        {
            if (_enumValues == null)
            {
                _enumValues = new Dictionary<string, object>();
            }

            _enumValues.Add(name, value);
        }
    }
}
