// IxvoTran.Common (the GDI+ foundation, 038) is referenced under the alias "common" (see the
// project file): of it the WPF diagram code uses the animations (IxvoTran.Animations), which
// this makes visible to every file as if imported.
extern alias common;

global using common::IxvoTran.Animations;
