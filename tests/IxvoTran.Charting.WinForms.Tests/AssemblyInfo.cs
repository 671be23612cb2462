using Xunit;

// The charts draw through GDI+ and WinForms, which Mono's libgdiplus does not run from several
// threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
