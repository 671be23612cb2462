#if XAMARIN
// The Xamarin.Forms flavour of the scheduling model imports, beside the WPF and WinForms
// namespaces, those of the WinForms flavour, which hold nothing the model uses in this flavour.
namespace IxvoTran.Scheduling.WinForms { }
namespace IxvoTran.Common { }
#endif
