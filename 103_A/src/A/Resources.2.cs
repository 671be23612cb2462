using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace A {
  [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  [DebuggerNonUserCode]
  internal class Resources {
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal Resources() {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager {
      get {
        if (object.ReferenceEquals((object) Resources.resourceManager, (object) null)) {
          ResourceManager manager = new ResourceManager(ERZ.U(44206), typeof (Resources).Assembly);
          Resources.resourceManager = manager;
        }
        return Resources.resourceManager;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo Culture {
      get {
        return Resources.resourceCulture;
      }
      set {
        Resources.resourceCulture = value;
      }
    }
  }
}
