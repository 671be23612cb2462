using System.Windows;

using System.Windows.Controls;

using System.Windows.Media.Animation;

using IxvoTran.Scheduling.Wpf;

namespace A
{
  internal sealed partial class LDA : CDA
  {
    #region Style storage fields

    /// <summary>
    /// Static private field for storing a style resource.
    /// </summary>
    private static LDA owner_20;

    /// <summary>
    /// Static private field for storing a style resource.
    /// </summary>
    private static LDA owner_21;

    /// <summary>
    /// Static private field for storing a style resource.
    /// </summary>
    private static LDA owner_22;

    /// <summary>
    /// Static private field for storing a style resource.
    /// </summary>
    private static LDA owner_23;

    /// <summary>
    /// Static private field for storing a style resource.
    /// </summary>
    private static LDA owner_24;

    /// <summary>
    /// Static private field for storing a style resource.
    /// </summary>
    private static LDA owner_25;

    /// <summary>
    /// Static private field for storing a style resource.
    /// </summary>
    private static LDA owner_26;

    /// <summary>
    /// Static private field for storing a style resource.
    /// </summary>
    private static LDA owner_27;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_44;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_45;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_46;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_47;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_48;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_49;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_50;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_51;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_52;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_53;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_54;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_55;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_56;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_57;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_58;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_59;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_60;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_61;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_62;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_63;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_13;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_14;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_15;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_16;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_17;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_18;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_19;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_20;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_21;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_22;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_23;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_24;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_25;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_26;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_27;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_28;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_29;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_30;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_31;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_32;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_33;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_34;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_35;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_36;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_37;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_38;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_39;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_40;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_41;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_42;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_43;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_12;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_11;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_10;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_9;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_8;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_7;

    /// <summary>
    /// Private field for storing a reference to a Style resource.
    /// </summary>
    private Style style_6;

    #endregion

    #region Constructors and factory methods

    /// <summary>
    /// Private constructor for supporting default style resource.
    /// </summary>
    private LDA() { }

    /// <summary>
    /// Static constructor; the runtime runs it at most once per application domain, before the
    /// first instance is created or any static member is touched, and blocks other threads until it
    /// finishes. If any call below throws, the type becomes unusable for the rest of the domain:
    /// every later use raises TypeInitializationException and nothing here is retried.
    /// </summary>
    static LDA()
    {
      // The resource initializers run in a fixed sequence, one after another on the initializing
      // thread. Each later call sees whatever the earlier ones have already stored, so reordering
      // them can change what state each one observes.
      InitializeResource_20();
      InitializeResource_21();
      InitializeResource_22();
      InitializeResource_23();
      InitializeResource_24();
      InitializeResource_25();
      // The style initializers run only after all six resource initializers have returned. Moving
      // them earlier would let them observe the static fields before those calls have set them.
      InitializeStyles_Resource_20();
      // This is the last step, so when it returns the type is fully prepared and safe for any
      // caller to use.
      InitializeStyles_Resource_21();
    }

    #endregion
  }
}
