namespace Converters {
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class LocalizedResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizedResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringTable.GetString(14449), typeof(LocalizedResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap ArrowDown {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(8847), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ArrowLeft {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(8866), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ArrowLeftFast {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(8885), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ArrowRight {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(8912), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ArrowRightFast {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(8933), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ArrowUp {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(8962), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Calendar {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(14550), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Clock {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(8977), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DarkClock {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(8988), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ExAboveHighBound {
            get {
                return ResourceManager.GetString(StringTable.GetString(8768), resourceCulture);
            }
        }
        
        internal static string ExArrayLength {
            get {
                return ResourceManager.GetString(StringTable.GetString(8801), resourceCulture);
            }
        }
        
        internal static string ExBadType {
            get {
                return ResourceManager.GetString(StringTable.GetString(8828), resourceCulture);
            }
        }
        
        internal static string ExBelowLowBound {
            get {
                return ResourceManager.GetString(StringTable.GetString(7990), resourceCulture);
            }
        }
        
        internal static string ExNullArgument {
            get {
                return ResourceManager.GetString(StringTable.GetString(895), resourceCulture);
            }
        }
        
        internal static string ExOutOfRange {
            get {
                return ResourceManager.GetString(StringTable.GetString(8142), resourceCulture);
            }
        }
        
        internal static string NextMonthButtonToolTip {
            get {
                return ResourceManager.GetString(StringTable.GetString(14567), resourceCulture);
            }
        }
        
        internal static string NextYearButtonToolTip {
            get {
                return ResourceManager.GetString(StringTable.GetString(14612), resourceCulture);
            }
        }
        
        internal static string PreviousMonthButtonToolTip {
            get {
                return ResourceManager.GetString(StringTable.GetString(14655), resourceCulture);
            }
        }
        
        internal static string PreviousYearButtonToolTip {
            get {
                return ResourceManager.GetString(StringTable.GetString(14708), resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap IxvotranScheduling {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(14759), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Minus {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(9007), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MoreDown {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(9018), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MoreLeft {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(9035), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MoreRight {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(9052), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MoreUp {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(9071), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Plus {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(9084), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Recurrence {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(9093), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RecurrenceEx {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(9114), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Reminder {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(9178), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
