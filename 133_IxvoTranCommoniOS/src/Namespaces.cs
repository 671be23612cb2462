// IOSPlatformProvider imports this namespace, which holds nothing that this flavour uses.
namespace IxvoTran.Drawing.XamarinForms { }
