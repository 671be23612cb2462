// The expression lexer and the evaluator keep static caches that are not thread-safe, so the tests
// run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
