using Xunit;

// The assembly's types name WPF assemblies that Mono lacks; Mono's type loader has crashed the test
// host when two test classes loaded such types at once, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
